/*
 * Shows the end-of-round results for the timed defense mode: win or loss, kill counts, lifetime
 * totals and the current shield count, with Menu and Retry buttons. Start reads the outcome from
 * the TimerGameController on Main Camera and updates the lifetime counters in PlayerPrefs. It also
 * converts kills into shields at one per ten, carrying the remainder over to later rounds.
 * OnEnable requests AdMob banner and interstitial ads unless noAds is set, and the interstitial
 * shows itself as soon as it loads. OnGUI draws everything in a 653x408 design space scaled to the
 * screen, with a modal prompt for any shield reward.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class TimerGameOverGUI : MonoBehaviour {

	
	public GUISkin tankboomGUISkin;
	public Texture2D backgroundTexture;
	public Texture2D shieldcounterbase;
	public AudioClip beepSound;
	
	/// <summary>
	/// Design size that all Rects in OnGUI are laid out in.
	/// </summary>
	float native_width = 653;
	float native_height = 408;
	
	private bool didWon;
	
	private TimerGameController gameController;
	
	private int nextLevel;
	
	private string rewardText;
	
	private int enemyKilled;
	private int lifetimeEnemyKilled;
	
	private int g_fails;
	private int g_success;
	
	private bool isPrompt;
	
	private string currentLevelName;

	private BannerView bannerView;
    private InterstitialAd interstitial;
	 
	void Start () {
	
		// Missing counters start at 0.
		g_fails = PlayerPrefs.GetInt("g_fails",0);
		g_success = PlayerPrefs.GetInt("g_success",0);
	
		gameController = GameObject.Find("Main Camera").GetComponent<TimerGameController>();
		// Either the player dying or the tower being destroyed counts as a loss; anything else is
		// a win.
		if(gameController.isPlayerDead() || gameController.isTowerDestroyed()){
			didWon = false;
			g_fails++;
			PlayerPrefs.SetInt("g_fails",g_fails);
		}else {
			didWon = true;
			g_success++;
			PlayerPrefs.SetInt("g_success",g_success);
		}
		
		enemyKilled = gameController.getEnemyKillCount();
		
		lifetimeEnemyKilled = PlayerPrefs.GetInt("g_kills",0);
		lifetimeEnemyKilled += enemyKilled;
		PlayerPrefs.SetInt("g_kills",lifetimeEnemyKilled);
		
		// Kills toward the next shield carry over between rounds in temp_kills. Example: 7 carried
		// plus 15 this round gives 22, which rewards 2 shields and leaves 2 in temp_kills.
		int temp_kills = PlayerPrefs.GetInt("temp_kills",0);
		int total_kill = temp_kills + enemyKilled;
		int reward = total_kill/10;
		// With no reward the full count is saved, so kills keep accumulating until they reach 10.
		if(reward > 0){
			isPrompt = true;
			// A missing shields value counts as 5, the same default the store uses.
			int shield = PlayerPrefs.GetInt("shields",5);
			shield += reward;
			PlayerPrefs.SetInt("shields",shield);
			// Picks singular or plural wording for the reward message.
			if(reward > 1){
				rewardText = "You have been rewarded \n"+reward+" shields";
			} else {
				rewardText = "You have been rewarded \n"+reward+" shield";
			}
			PlayerPrefs.SetInt("temp_kills",total_kill%10);
		} else {
			PlayerPrefs.SetInt("temp_kills",total_kill);
		}
		
		// Saved for Retry, which reloads this same level only when it is Shootout_01.
		currentLevelName = Application.loadedLevelName;
			
	}
	
	/// <summary>
	/// Ads are requested each time the screen is enabled and destroyed in OnDisable.
	/// </summary>
	void OnEnable(){
		loadBannerAd();
		loadInterstitialAd();
	}
	
	void OnDisable(){
		if (bannerView != null) {
            bannerView.Destroy();
        }
		if (interstitial != null) {
			interstitial.Destroy();
		}
	}	
	
	private void loadBannerAd(){
		// Any nonzero noAds value skips the request and leaves bannerView null.
		int noAd = PlayerPrefs.GetInt("noAds",0);
	
		if(noAd == 0){
			this.bannerView = new BannerView(GameUtils.ADMOB_BANNER_ID, AdSize.Banner, AdPosition.Bottom);
		    AdRequest request = new AdRequest.Builder().Build();
		    this.bannerView.LoadAd(request);
		}
	}
	
	void OnDestroy() {
        if (bannerView != null) {
            bannerView.Destroy();
        }
    }
	
	private void loadInterstitialAd(){
		int noAd = PlayerPrefs.GetInt("noAds",0);
	
		if(noAd == 0){
			
			interstitial = new InterstitialAd(GameUtils.ADMOB_INTERSTITIAL_ID);
			AdRequest request = new AdRequest.Builder().Build();
			interstitial.LoadAd(request);

			// HandleAdLoaded shows the interstitial as soon as it loads, and HandleAdClosed
			// destroys it.
			interstitial.AdLoaded += HandleAdLoaded;
			interstitial.AdClosed += HandleAdClosed;

		}
	}
	
	public void HandleAdLoaded(object sender, System.EventArgs args)
	{
		if (interstitial.IsLoaded()) {
			interstitial.Show();
		}
    }
	
	public void HandleAdClosed(object sender, System.EventArgs args)
	{
		interstitial.Destroy(); 
    }
	
	
	
	void Update () {
	
	}
	
	
	void beep(){
		bool isSound = PlayerPrefs.GetInt("isSound",1) == 1 ? true : false;
		if(isSound){
			audio.PlayOneShot(beepSound);
		}
	}
	
	void OnGUI(){
		GUI.skin = tankboomGUISkin;
		
		scalingFix();


		GUI.DrawTexture(new Rect(0, 0, native_width, native_height), backgroundTexture);
		GUI.DrawTexture(new Rect(480, 5, 120, 120), shieldcounterbase);
		
		
		//text
		int origFontSize2 = GUI.skin.label.fontSize;
		GUI.skin.label.fontSize = 42;

		GUI.Label(new Rect(475, 10, 120, 120), ""+PlayerPrefs.GetInt("shields",5));

		GUI.skin.label.fontSize = origFontSize2;

		
		
		if(GUI.Button(new Rect(500, 280, 150, 50), "Menu")){
			beep();
			Application.LoadLevel("MainMenu");
		}
		
		if(GUI.Button(new Rect(350, 280, 150, 50), "Retry")){
			beep();
			// Shows the loading screen and hides this one before the scene load starts.
			gameObject.GetComponent<LoadingGUI>().enabled = true;
			enabled = false;
			if(currentLevelName.Equals("Shootout_01")){
				Application.LoadLevel(Application.loadedLevel);
			}else {
				// Any other level retries into a scene named 1, 2 or 3, chosen at random; integer
				// Random.Range excludes its upper bound of 4.
				Application.LoadLevel(Random.Range(1,4).ToString());
			}
		}
		
		
		//stats
		int origFontSize = GUI.skin.label.fontSize;
		GUI.skin.label.fontSize = 32;
		
		GUI.Label(new Rect(10, 60, 350, 50), didWon ? "Defend Success" : "Defend Failed");
		
		
		GUI.Label(new Rect(40, 150, 150, 50), ""+lifetimeEnemyKilled);
		GUI.Label(new Rect(250, 150, 150, 50), ""+g_success);
		GUI.Label(new Rect(450, 150, 150, 50), ""+g_fails);
		
		GUI.Label(new Rect(40, 248, 150, 50), ""+enemyKilled);
		
		// This round's success and fail columns show 1 or 0 from the outcome, below the lifetime
		// totals.
		GUI.Label(new Rect(250, 248, 150, 50), (didWon) ? "1" : "0");  
		GUI.Label(new Rect(450, 248, 150, 50), (!didWon) ? "1" : "0");
		
		GUI.skin.label.fontSize = origFontSize;
		
		
		
		// isPrompt is set only in Start when a reward was granted, so the prompt shows once until
		// Ok is pressed.
		if(isPrompt){
            GUI.ModalWindow(0, new Rect(50, 60, 550, 300), drawPromptWindow, GUIContent.none);
        }
        
	}
	
	void drawPromptWindow(int windowID){
        GUI.Label(new Rect(50, 90, 450, 50), rewardText);
        if(GUI.Button(new Rect(400, 200, 100, 50), "Ok")){
            beep();
            isPrompt = false;
        }
    }
	
	void scalingFix(){
		//Making sure that the UI stays the same when we change the resolution
		float rx = Screen.width / native_width;
		// Same per-axis stretch as the store screen: each design unit becomes Screen.width/653
		// pixels wide and Screen.height/408 pixels tall.
		float ry = Screen.height / native_height;

		GUI.matrix = Matrix4x4.TRS(new Vector3(0,0,0), Quaternion.identity, new Vector3(rx, ry, 1));
	}
}
