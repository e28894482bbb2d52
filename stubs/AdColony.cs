// Stand-in for the AdColony video ad plug-in. It keeps the zones it is configured with; no video is
// ever available, and a reward (OnV4VCResult) comes only from a test's own call.
using System;
using UnityEngine;

public static class AdColony {
	public static Action<bool> OnVideoFinished;
	public static Action<bool, string, int> OnV4VCResult;
	public static string[] zoneIds;

	public static void Configure(string appVersion, string appId, params string[] zoneIds) {
		AdColony.zoneIds = zoneIds;
	}

	public static bool IsVideoAvailable(string zoneId) {
		return false;
	}

	public static void ShowV4VC(bool popup, string zoneId) {
		Debug.Log("ads: no video to show in " + zoneId);
	}
}
