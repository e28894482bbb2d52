/*
 * Shows the end-of-level screen. When first enabled it judges win or loss from the game
 * controller, and on a win it unlocks the next level and awards one shield, both stored in
 * PlayerPrefs. While enabled it also shows a banner and an interstitial ad unless noAds is set.
 * Its buttons go to the next level, retry the current one or return to the main menu, enabling the
 * LoadingGUI component first for next and retry.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class LevelGameOverGUI : MonoBehaviour {

	public GUISkin tankboomGUISkin;
	
	public Texture2D backgroundTexture;
	
	public Texture2D retryIconTexture;
	public Texture2D nextIconTexture;
	public Texture2D menuIconTexture;
	
	public AudioClip beepSound;

	private bool didWon;
	private LevelGameController gameController;
	private int nextLevel;

	private bool isPrompt;

	private BannerView bannerView;
	private InterstitialAd interstitial;

	private float native_width = 653f;
	private float native_height = 408f;

	public LevelGameOverGUI()
	{
	}

	void Start() {
		gameController = GameObject.Find("Main Camera").GetComponent<LevelGameController>();
		
		// A dead player or any surviving enemy counts as a loss, so a win needs both conditions
		// clear.
		if (gameController.isPlayerDead() || gameController.getEnemyAliveCount() > 0) {
			didWon = false;
		} else {
			didWon = true;
			string currentLevel = Application.loadedLevelName;
			// Scene names are read as "Level" plus a number: "Level7" gives 7 after skipping five
			// characters, so nextLevel is 8.
			int currentLevelNumber = int.Parse(currentLevel.Substring(5, currentLevel.Length - 5));
			nextLevel = currentLevelNumber + 1;
			
			// Unlock holds the highest reachable level, starting at 1, and is only ever raised, so
			// replaying an early level does not lower it.
			int unlocked = PlayerPrefs.GetInt("Unlock", 1);
			if (nextLevel > unlocked) {
				PlayerPrefs.SetInt("Unlock", nextLevel);		            
			}
			
			// Shields default to 5 when never stored, so a first win saves 6.
			int shields = PlayerPrefs.GetInt("shields", 5);
			shields += 1;
			PlayerPrefs.SetInt("shields", shields);

			isPrompt = true;
		}
	}

	/// <summary>
	/// Ads are requested on every enable and released on disable, so each showing of this screen
	/// gets fresh ones.
	/// </summary>
	private void OnEnable()
	{
		loadBannerAd();
		loadInterstitialAd();
	}
	
	private void OnDisable()
	{
		if (bannerView != null) {
			bannerView.Destroy ();		
		}
		if (interstitial != null) {
			interstitial.Destroy();
		}
	}

	private void beep() 
	{
		bool isSound = (PlayerPrefs.GetInt("isSound", 1) == 1) ? true : false;
		if (isSound) {
			audio.PlayOneShot(beepSound);	
		}
	}

	void Update(){
	}

	private void loadBannerAd() 
	{
		int isNoAds = PlayerPrefs.GetInt("noAds", 0);
		if (isNoAds == 0) {
			bannerView = new BannerView(GameUtils.ADMOB_BANNER_ID, AdSize.Banner, AdPosition.Bottom);
			AdRequest request = new AdRequest.Builder().Build();
			bannerView.LoadAd (request);
		}
	}

	private void OnDestroy()
	{
		if (bannerView != null) {
			bannerView.Destroy();		
		}
	}

	private void loadInterstitialAd() 
	{
		int isNoAds = PlayerPrefs.GetInt("noAds", 0);
		if (isNoAds == 0) {
			interstitial = new InterstitialAd(GameUtils.ADMOB_INTERSTITIAL_ID);
			AdRequest request = new AdRequest.Builder().Build();
			interstitial.LoadAd (request);
			interstitial.AdLoaded += HandleAdLoaded;
			interstitial.AdClosed  += HandleAdClosed;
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

	void OnGUI() {
		GUI.skin = tankboomGUISkin;
		scalingFix ();
		GUI.DrawTexture(new Rect(0, 0, native_width, native_height), backgroundTexture);
		
		// The skin's label style is shared with every other label drawn with it, so the enlarged
		// size is restored right after this label.
		int originalFontSize = GUI.skin.label.fontSize;
		GUI.skin.label.fontSize = 50;
		GUI.Label(new Rect(20, 80, 350, 150), didWon ? "Level Completed" : "Level Failed");
		GUI.skin.label.fontSize = originalFontSize;
		
		if (didWon) {
			if (GUI.Button(new Rect(350, 250, 80, 80), nextIconTexture, GUIStyle.none)) {
				beep();
				
				gameObject.GetComponent<LoadingGUI>().enabled = true;
				this.enabled = false;
				
				// Levels stop at 20: finishing Level20 gives nextLevel 21 and returns to the menu.
				if (nextLevel > 20) {
					Application.LoadLevel("MainMenu");
				} else {
					Application.LoadLevel("Level" + nextLevel);
				}
			}
		}
		
		if (GUI.Button(new Rect(450, 250, 80, 80), retryIconTexture, GUIStyle.none)) {
			beep();
			
			gameObject.GetComponent<LoadingGUI>().enabled = true;
			this.enabled = false;
			Application.LoadLevel(Application.loadedLevel);
		}
		
		if (GUI.Button(new Rect(550, 250, 80, 80), menuIconTexture, GUIStyle.none)) {
			beep();
			Application.LoadLevel("MainMenu");
		}

		if (isPrompt) 
		{
			GUI.ModalWindow(0, new Rect(50, 60, 550, 300), drawPromptWindow, GUIContent.none);
		}
	}
	
	private void drawPromptWindow(int windowID)
	{
		GUI.Label(new Rect(50, 90, 450, 70), "You have been awarded 1 shield");
		if (GUI.Button(new Rect(400, 200, 100, 50), "Ok")) 
		{
			beep();
			isPrompt = false;
		}
	}

	void scalingFix () {
		float rx = Screen.width  / native_width;
		float ry = Screen.height / native_height;
		GUI.matrix = Matrix4x4.TRS (new Vector3(0, 0, 0), Quaternion.identity, new Vector3(rx, ry, 1));
	}
}
