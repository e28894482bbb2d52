/*
 * Shared static strings holding the AdMob banner and interstitial ad unit IDs.
 */
using UnityEngine;

public class GameUtils {

	static public string ADMOB_BANNER_ID = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";
	static public string ADMOB_INTERSTITIAL_ID = "ca-app-pub-XXXXXXXXXXXXXXXX/YYYYYYYYYY";
	
}
