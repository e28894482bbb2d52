/*
 * Requests one interstitial ad at start unless the noAds flag is set, shows it as soon as it
 * finishes loading, and destroys it when it is closed or when this object is destroyed.
 */
using UnityEngine;
using System;
using GoogleMobileAds.Api;

public class AdmobInterstitialAd : MonoBehaviour {

	private InterstitialAd interstitial;
	
	public AdmobInterstitialAd()
	{
	}

	private void Start()
	{
		// This is the same persistent flag that the Batch offer handler sets to 1.
		int isNoAds = PlayerPrefs.GetInt("noAds", 0);
		if (isNoAds == 0) {
			interstitial = new InterstitialAd(GameUtils.ADMOB_INTERSTITIAL_ID);
			AdRequest request = new AdRequest.Builder().Build();
			interstitial.LoadAd (request);
			interstitial.AdLoaded += HandleAdLoaded;
			interstitial.AdClosed  += HandleAdClosed;
		}
	}

	private void Update()
	{
	}

	public void HandleAdLoaded(object sender, EventArgs args)
	{
		if (interstitial.IsLoaded()) {
			interstitial.Show();
		}
	}
	
	public void HandleAdClosed(object sender, EventArgs args)
	{
		interstitial.Destroy();
	}

	private void OnDestroy()
	{
		if (interstitial != null) {
			interstitial.Destroy();
		}
	}
}
