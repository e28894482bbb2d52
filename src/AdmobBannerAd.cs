/*
 * Shows a bottom banner ad whenever this component is enabled, unless the persistent noAds flag is
 * set, and destroys it on disable or destroy.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdmobBannerAd : MonoBehaviour {
	
	public BannerView bannerView;

	public AdmobBannerAd()
	{
	}

	private void Start() {
	}
	
	private void Update() {
	}

	private void OnDisable()
	{
		if (bannerView != null) {
			bannerView.Destroy();		
		}
	}

	private void OnEnable()
	{
		loadAd();
	}
	
	private void OnDestroy()
	{
		if (bannerView != null) {
			bannerView.Destroy();		
		}
	}

	private void loadAd() 
	{
		// A missing key reads as 0, so ads show by default.
		int isNoAds = PlayerPrefs.GetInt("noAds", 0);
		if (isNoAds == 0) {
			bannerView = new BannerView(GameUtils.ADMOB_BANNER_ID, AdSize.Banner, AdPosition.Bottom);
			AdRequest request = new AdRequest.Builder().Build();
			bannerView.LoadAd (request);
		}
	}
}
