// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api). There is no ad network: each
// request and destroy is printed, and an interstitial loads and raises its events only from a
// test's own call.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api {

public class AdSize {
	public static AdSize Banner = new AdSize();
}

public enum AdPosition { Bottom }

public class AdRequest {
	public class Builder {
		public AdRequest Build() {
			return new AdRequest();
		}
	}
}

public class BannerView {
	public BannerView(string adUnitId, AdSize adSize, AdPosition position) {
	}

	public void LoadAd(AdRequest request) {
		Debug.Log("ads: banner requested");
	}

	public void Destroy() {
		Debug.Log("ads: banner destroyed");
	}
}

public class InterstitialAd {
	public EventHandler<EventArgs> AdLoaded;
	public EventHandler<EventArgs> AdClosed;
	public bool loaded;

	public InterstitialAd(string adUnitId) {
	}

	public void LoadAd(AdRequest request) {
		Debug.Log("ads: interstitial requested");
	}

	public bool IsLoaded() {
		return loaded;
	}

	public void Show() {
		Debug.Log("ads: interstitial shown");
	}

	public void Destroy() {
		Debug.Log("ads: interstitial destroyed");
	}
}
}
