/*
 * Checks purchases, the video reward, banner and interstitial ads and redeemed offers by raising
 * the libraries' callbacks directly, then reading the prefs, the drawn dialogs and the logged
 * lines. OpenStore opens the store from the menu, and Complete finishes a purchase as billing
 * would.
 */
using System;
using System.Reflection;
using Batch;
using GoogleMobileAds.Api;
using Unibill;
using UnityEngine;
using Xunit;

public class StoreAndAdsTests {
	static void OpenStore() {
		Play.Start("MainMenu");
		Play.Tap("Store");
		Host.Run("wait 0.1");
	}

	/// <summary>
	/// The 0.1 s wait lets the thank-you dialog be drawn before the caller checks it.
	/// </summary>
	static void Complete(string id) {
		Unibiller.onPurchaseCompleteEvent(new PurchaseEvent { PurchasedItem = new PurchasableItem { Id = id } });
		Host.Run("wait 0.1");
	}

	/// <summary>
	/// A banner counts as shown when its last request line comes after its last destroy line; with
	/// neither logged both indexes are -1, so the result is false.
	/// </summary>
	static bool BannerShown() {
		string output = Play.output.ToString();
		return output.LastIndexOf("ads: banner requested") > output.LastIndexOf("ads: banner destroyed");
	}

	[Fact]
	public void UnpaidPurchaseFailsAndAddsNothing() {
		OpenStore();
		// No purchase completes, so the tap ends in a failure dialog that Ok closes, and shields
		// stay at 5.
		Play.Tap("Buy 10 Shields");
		Assert.True(Play.Shows("Purchase failed: \n10 Shields"));
		Assert.Equal(5, PlayerPrefs.GetInt("shields", 5));
		Play.Tap("Ok");
		Host.Run("wait 0.1");
		Assert.False(Play.Shows("Ok"));
	}

	[Fact]
	public void CompletedPurchaseGivesANewPlayersFirstFiveShieldsToMakeTen() {
		OpenStore();
		// A new player's default of 5 shields plus the pack of 5 makes 10.
		Complete("com.mellania.tankboom.shield.pack5");
		Assert.True(Play.Shows("Thanks for purchasing\n5 shields"));
		Assert.Equal(10, PlayerPrefs.GetInt("shields", 5));
	}

	[Fact]
	public void AdFreePurchaseIsMadeOnce() {
		OpenStore();
		Complete("com.mellania.tankboom.noads");
		Assert.Equal(1, PlayerPrefs.GetInt("noAds", 0));
		Play.Tap("Ok");
		Host.Run("wait 0.1");
		Assert.True(Play.Shows("Purchased"));
		// The output is cleared so that only what the next tap logs is checked; the bought ad-free
		// button shows Purchased and starts no billing.
		Play.output.GetStringBuilder().Clear();
		Play.Tap("AdFree");
		Assert.DoesNotContain("billing:", Play.output.ToString());
	}

	[Fact]
	public void VideoRewardAddsShieldsOnlyWhenSent() {
		OpenStore();
		// No video is loaded, so the button reads Unavailable and a tap only shows a retry
		// message.
		Assert.True(Play.Shows("Unavailable"));
		Play.Tap("Watch Video");
		Assert.True(Play.Shows("Ad not loaded \nPlease try again."));
		Assert.Equal(5, PlayerPrefs.GetInt("shields", 5));
		// The reward callback adds its amount: 5 + 3 = 8 shields.
		AdColony.OnV4VCResult(true, "shields", 3);
		Host.Run("wait 0.1");
		Assert.True(Play.Shows("You have unlocked\n 3 shields"));
		Assert.Equal(8, PlayerPrefs.GetInt("shields", 5));
	}

	[Fact]
	public void EscapeReturnsToTheLevelAndTheBannerComesBack() {
		Play.Start("Level1");
		Play.Tap("[shieldStoreTexture]");
		// The store hides the banner; escape closes it, requests the banner again and returns to
		// the HUD at full time scale.
		Assert.False(BannerShown());
		Host.Run("wait 0.1");
		Host.Run("key escape");
		Assert.True(BannerShown());
		Host.Run("wait 0.1");
		Assert.True(Play.Shows("[hudbarTexture]"));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void MenuInterstitialShowsOnceLoadedAndGoesWhenClosed() {
		Play.Start("MainMenu");
		Assert.Contains("ads: interstitial requested", Play.output.ToString());
		AdmobInterstitialAd admob = Play.Find("AdmobInterstitialObject").GetComponent<AdmobInterstitialAd>();
		// The interstitial field is private, so reflection reaches it to raise its events.
		InterstitialAd interstitial = (InterstitialAd) typeof(AdmobInterstitialAd).GetField("interstitial", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(admob);
		// A loaded event while loaded is false shows nothing; after loaded is set the same event
		// shows the ad, and closing it destroys it.
		interstitial.AdLoaded(interstitial, EventArgs.Empty);
		Assert.DoesNotContain("ads: interstitial shown", Play.output.ToString());
		interstitial.loaded = true;
		interstitial.AdLoaded(interstitial, EventArgs.Empty);
		Assert.Contains("ads: interstitial shown", Play.output.ToString());
		interstitial.AdClosed(interstitial, EventArgs.Empty);
		Assert.Contains("ads: interstitial destroyed", Play.output.ToString());
	}

	[Fact]
	public void GameOverRequestsABannerAndAnInterstitial() {
		// Shootout_01 runs out its round by 62.2 s, and the success screen requests both a banner
		// and an interstitial.
		Play.Start("Shootout_01");
		Play.output.GetStringBuilder().Clear();
		Host.Run("wait 62.2");
		Assert.True(Play.Shows("Defend Success"));
		Assert.Contains("ads: banner requested", Play.output.ToString());
		Assert.Contains("ads: interstitial requested", Play.output.ToString());
	}

	[Fact]
	public void NoAdsStopsEveryAdRequest() {
		Play.Start("MainMenu");
		// With noAds set, reloading the menu, then a level, visiting its store and letting its
		// clock run out produces no ad request at all.
		PlayerPrefs.SetInt("noAds", 1);
		Play.output.GetStringBuilder().Clear();
		Host.Start("MainMenu");
		Host.Start("Level1");
		Play.Tap("[shieldStoreTexture]");
		Host.Run("wait 0.1");
		Play.Tap("Back");
		Host.Run("wait 125");
		Assert.True(Play.Shows("Level Failed"));
		Assert.DoesNotContain("requested", Play.output.ToString());
	}

	[Fact]
	public void NoAdsOfferUnlocksAdsAndOtherFeaturesDoNothing() {
		Play.Start("MainMenu");
		Assert.Contains("batch: started with key YOUR_BATCH_DEV_API_KEY", Play.output.ToString());
		BatchPlugin batch = Play.Find("BatchObject").GetComponent<BatchPlugin>();
		Offer other = new Offer();
		other.Features.Add(new Feature { Reference = "SHIELDS" });
		// An offer without the NO_ADS feature changes nothing and opens no dialog.
		batch.RedeemAutomaticOffer(other);
		Host.Run("wait 0.1");
		Assert.Equal(0, PlayerPrefs.GetInt("noAds", 0));
		Assert.False(Play.Shows("Ok"));
		Offer noAds = new Offer();
		noAds.Features.Add(new Feature { Reference = "NO_ADS" });
		// The NO_ADS offer sets noAds and shows a dialog; Ok closes it and stays on the menu.
		batch.RedeemAutomaticOffer(noAds);
		Host.Run("wait 0.1");
		Assert.Equal(1, PlayerPrefs.GetInt("noAds", 0));
		Assert.True(Play.Shows("Ads have been unlocked,\nthanks to AppGratis"));
		Play.Tap("Ok");
		Host.Run("wait 0.1");
		Assert.False(Play.Shows("Ok"));
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}
}
