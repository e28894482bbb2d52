// Stand-in for the Batch offers plug-in. StartPlugin keeps the config; an offer is redeemed
// (RedeemAutomaticOffer) only from a test's own call.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Batch {

public class Config {
	public string IOSAPIKey;
}

public class Feature {
	public string Reference;
}

public class Offer {
	public List<Feature> Features = new List<Feature>();
}

public class BatchPlugin : MonoBehaviour {
	public Action<Offer> RedeemAutomaticOffer;
	public Config config;

	public void StartPlugin(Config config) {
		this.config = config;
		Debug.Log("batch: started with key " + config.IOSAPIKey);
	}
}
}
