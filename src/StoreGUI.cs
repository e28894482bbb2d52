/*
 * Runs the in-game store screen, drawn with Unity's immediate-mode GUI. It sells shield packs and
 * an ad-free option through Unibill, and grants shields for watched AdColony reward videos.
 * OnEnable subscribes the purchase handlers and starts Unibill if needed, and OnDisable removes
 * them, so callbacks reach this screen only while it is enabled. Each outcome handler updates
 * PlayerPrefs and calls showPrompt, which sets the text and flag that OnGUI reads to draw a modal
 * window. Update reloads the ad-free flag and the video availability text every frame, and doBack
 * hands control back to whichever sibling GUI component is on the same object.
 */
using UnityEngine;
using Unibill;

public class StoreGUI : MonoBehaviour
{
    /// <summary>
    /// Product ids passed to Unibiller.initiatePurchase and matched in onPurchased; an id Unibill
    /// reports that is not listed here grants nothing.
    /// </summary>
    private const string IAP_SHIELDS_5 = "com.mellania.tankboom.shield.pack5";
    private const string IAP_SHIELDS_10 = "com.mellania.tankboom.shield.pack10";
    private const string IAP_SHIELDS_15 = "com.mellania.tankboom.shield.pack15";
    private const string IAP_SHIELDS_25 = "com.mellania.tankboom.shield.pack25";
    private const string IAP_SHIELDS_35 = "com.mellania.tankboom.shield.pack35";
    private const string IAP_SHIELDS_50 = "com.mellania.tankboom.shield.pack50"; 
    private const string IAP_NOADS = "com.mellania.tankboom.noads"; 
	private const string IAP_NOVIDEO = "horizonstrobe4";
	
	
	public GUISkin tankboomGUISkin;
	public Texture2D backgroundTexture;
	public AudioClip beepSound;
	
	/// <summary>
	/// Design resolution that every Rect in OnGUI is laid out in; scalingFix stretches it to the
	/// real screen.
	/// </summary>
	float native_width = 653;
	float native_height = 408;

    private string _label;
    
    /// <summary>
    /// Mirrors the noAds PlayerPrefs key; Update overwrites it each frame, so the value set in
    /// onPurchased only lasts until the next Update.
    /// </summary>
    private bool isAdFreePurchased;
    /// <summary>
    /// While true, OnGUI draws the modal prompt showing _label until its Ok button clears the flag.
    /// </summary>
    private bool isPrompt;

	private string appVersion = "1.0";
	private string appId = string.Empty;
	private string zoneId = string.Empty;
	/// <summary>
	/// Text drawn under the Watch Video button, refreshed every frame by PerformVideoReadyCheck.
	/// </summary>
	private string videoAdAvailableText = "Unavailable";

	void beep(){
		// Sound is on unless the isSound key holds something other than 1; a missing key counts as
		// on.
		bool isSound = PlayerPrefs.GetInt("isSound",1) == 1 ? true : false;
		if(isSound){
			audio.PlayOneShot(beepSound);
		}
	}
	
	private void Start ()
	{
		// The ids must be set before Configure receives them, and zoneId is reused later for
		// availability checks and playback.
		ConfigureZoneString();
		AdColony.Configure(appVersion, appId, new string[] { zoneId });
        AdColony.OnVideoFinished = OnVideoFinished;
		// Reward results from watched videos are routed to UpdateCurrencyText, which grants the
		// shields.
		AdColony.OnV4VCResult = UpdateCurrencyText;
        
        // Without the inventory resource the store deactivates its object, which also runs
        // OnDisable and turns the banner back on.
        if (UnityEngine.Resources.Load("unibillInventory.json") == null) {
            Debug.LogError("You must define your purchasable inventory within the inventory editor!");
            gameObject.SetActive(false);
            return;
        }
    }
	 
    void OnEnable() {
	    // Handlers are added here and removed in OnDisable in matching pairs, so repeated enable
	    // and disable cycles do not stack subscriptions.
	    Unibiller.onBillerReady += onBillerReady;
        Unibiller.onTransactionsRestored += onTransactionsRestored;
        Unibiller.onPurchaseCancelled += onCancelled;
        Unibiller.onPurchaseFailed += onFailed;
        Unibiller.onPurchaseCompleteEvent += onPurchased;
        Unibiller.onPurchaseDeferred += onDeferred;

        if(!Unibiller.Initialised) {
            //Initialise Unibill.
            Unibiller.Initialise();
        }

		// Hides the banner ad while the store is open, and OnDisable re-enables it; the scene
		// needs an object named AdmobBannerObject for Find to return it.
		AdmobBannerAd activeAd = GameObject.Find("AdmobBannerObject").GetComponent<AdmobBannerAd>();
		activeAd.enabled = false;
	}
		
		

    void OnDisable() {
	    Unibiller.onBillerReady -= onBillerReady;
        Unibiller.onTransactionsRestored -= onTransactionsRestored;
        Unibiller.onPurchaseCancelled -= onCancelled;
        Unibiller.onPurchaseFailed -= onFailed;
        Unibiller.onPurchaseCompleteEvent -= onPurchased;
        Unibiller.onPurchaseDeferred -= onDeferred;

		AdmobBannerAd activeAd = GameObject.Find("AdmobBannerObject").GetComponent<AdmobBannerAd>();
		activeAd.enabled = true;

    }



    private void onBillerReady(UnibillState state) {
        Debug.Log("onBillerReady:" + state);
    }
    
    /// <summary>
    /// The success flag is not read, so the same prompt appears either way.
    /// </summary>
    private void onTransactionsRestored (bool success) {
        Debug.Log("Transactions restored.");
        showPrompt("Transactions restored");
    }
    
    private void onPurchased(PurchaseEvent e) {
        Debug.Log("ON PURCHASE COMPLETE");
        // Maps the purchased id to its reward; ids not listed fall through with no grant and no
        // prompt.
        switch (e.PurchasedItem.Id) {
            
            case IAP_NOADS:
			// The saved key is what keeps the ad-free state, because Update re-reads it every
			// frame.
			PlayerPrefs.SetInt("noAds",1);
			isAdFreePurchased = true;
	        showPrompt("Thanks for purchasing\n ad-free");
            break;
            
            case IAP_SHIELDS_5:
            // Example: with 5 stored shields, this pack leaves 10.
            addShields(5);
            showPrompt("Thanks for purchasing\n5 shields");
            break;
            
            case IAP_SHIELDS_10:
            addShields(10);
            showPrompt("Thanks for purchasing\n10 shields");
            break;
            
            case IAP_SHIELDS_15:
            addShields(15);
            showPrompt("Thanks for purchasing\n15 shields");
            break;
            
            case IAP_SHIELDS_25:
            addShields(25);
            showPrompt("Thanks for purchasing\n25 shields");
            break;
             
            case IAP_SHIELDS_35:
            addShields(35);
            showPrompt("Thanks for purchasing\n35 shields");
            break;
            
            case IAP_SHIELDS_50:
            addShields(50);
            showPrompt("Thanks for purchasing\n50 shields");
            break;
            
            
        }
    }

    private void onCancelled (PurchasableItem item) {
        Debug.Log("Purchase cancelled: "+item.Id);
        // The log shows the item id, while the prompt shows the item name.
        showPrompt("Purchase cancelled: \n" + item.name);
    }

    private void onDeferred (PurchasableItem item) {
        Debug.Log("Purchase deferred: "+item.Id);
        showPrompt("Purchase deferred: \n" + item.name);
    }

    private void onFailed (PurchasableItem item) {
        Debug.Log("Purchase failed: "+item.Id);
        showPrompt("Purchase failed: \n" + item.name);
    }
    
	void Update(){
		// Escape is also the key Unity reports for the Android back button, so either one acts
		// like the Back button.
		if(Input.GetKeyDown(KeyCode.Escape)){
			doBack();
		}

		// Polling every frame keeps the Available/Unavailable label current without a callback.
		PerformVideoReadyCheck();

		
		// Re-reading the key means a purchase recorded from anywhere shows as Purchased on the
		// next frame.
		if(PlayerPrefs.GetInt("noAds",0) == 0){
			isAdFreePurchased = false;
		} else {
			isAdFreePurchased = true;
		}


		

    }
	
	/// <summary>
	/// Read, add, write on the shields key; with no saved value the count starts from 5, so
	/// addShields(10) on a fresh install stores 15.
	/// </summary>
	void addShields (int number){
		int shields = PlayerPrefs.GetInt("shields", 5);
		shields += number;
		PlayerPrefs.SetInt("shields",shields);
		
		Debug.Log(number + " shields were added. Total = "+PlayerPrefs.GetInt("shields"));
	}
	
	void OnGUI(){
        
		// The skin is set before any control is drawn, so all buttons and labels use it.
		GUI.skin = tankboomGUISkin;
		
        // The scaling matrix must be set before drawing, because every Rect below is in the
        // 653x408 design space.
        scalingFix();
		
		
		GUI.DrawTexture(new Rect(0, 0, native_width, native_height), backgroundTexture);
        
        // Left column group at (50,60); Rects inside it are relative to that origin.
        GUI.BeginGroup(new Rect(50, 60, 270, 310));

        
        // no ads
        if(GUI.Button(new Rect(0, 0, 270, 50), "AdFree")){
			beep();
			// Once ad-free is recorded, the button still beeps but starts no purchase.
			if(!isAdFreePurchased){
				Unibiller.initiatePurchase(IAP_NOADS);
			}
		}
		// The label sits at y=28, overlapping the lower part of the button, to show the purchased
		// state.
		GUI.Label(new Rect(0,28, 270, 50), isAdFreePurchased ? "Purchased" : string.Empty);
		
		if(GUI.Button(new Rect(0, 70, 270, 50), "Buy 5 Shields")){
			beep();
			Unibiller.initiatePurchase(IAP_SHIELDS_5);
		}
		
		if(GUI.Button(new Rect(0, 140, 270, 50), "Buy 10 Shields")){
			beep();
            Unibiller.initiatePurchase(IAP_SHIELDS_10);
		}

		if(GUI.Button(new Rect(0, 210, 270, 50), "Buy 15 Shields")){
			beep();
            Unibiller.initiatePurchase(IAP_SHIELDS_15);
		}

		
		
		GUI.EndGroup();

		
		// The right column mirrors the left one: the video reward, then the three larger packs.
		GUI.BeginGroup(new Rect(350, 60, 270, 400));

        if(GUI.Button(new Rect(0, 0, 270, 50), "Watch Video")){
			beep();
			PerformButtonPressLogic();
		}
        GUI.Label(new Rect(0,28, 270, 50), videoAdAvailableText);
		
		
		if(GUI.Button(new Rect(0, 70, 270, 50), "Buy 25 Shields")){
			beep();
			Unibiller.initiatePurchase(IAP_SHIELDS_25);
		}
		
		if(GUI.Button(new Rect(0, 140, 270, 50), "Buy 35 Shields")){
			beep();
            Unibiller.initiatePurchase(IAP_SHIELDS_35);
		}

		if(GUI.Button(new Rect(0, 210, 270, 50), "Buy 50 Shields")){
			beep();
            Unibiller.initiatePurchase(IAP_SHIELDS_50);
		}
		
		GUI.EndGroup();

        // Back is drawn outside both groups, so its Rect is in plain design coordinates.
        if(GUI.Button(new Rect(50, 350, 150, 50), "Back")){
			beep();
			doBack();
		}

        // Drawn last so the window appears over the store controls; GUI.ModalWindow keeps input on
        // it until Ok is pressed.
        if(isPrompt){
            GUI.ModalWindow(0, new Rect(50, 60, 550, 300), drawPromptWindow, GUIContent.none);
        }

    }
    
    /// <summary>
    /// Only one message is kept, so a new prompt before Ok replaces the text already shown.
    /// </summary>
    void showPrompt(string msg){
        _label = msg;
        isPrompt = true;
    }
    
    /// <summary>
    /// Rects here are relative to the window, not to the screen.
    /// </summary>
    void drawPromptWindow(int windowID){
        GUI.Label(new Rect(50, 90, 450, 50), _label);
        if(GUI.Button(new Rect(400, 200, 100, 50), "Ok")){
            beep();
            isPrompt = false;
        }
    }
	
	void scalingFix(){
        //Making sure that the UI stays the same when we change the resolution
        float rx = Screen.width / native_width;
        // Example: on a 1306x816 screen both factors are 2, so a 270-wide button is drawn 540
        // pixels wide; the axes scale separately, so other aspect ratios stretch the layout.
        float ry = Screen.height / native_height;
		
        GUI.matrix = Matrix4x4.TRS(new Vector3(0,0,0), Quaternion.identity, new Vector3(rx, ry, 1));
    }
	
	void doBack(){
		// Checks the sibling GUIs in a fixed order and re-enables only the first one found; if
		// none is present, the store simply closes.
		if (gameObject.GetComponent<MainMenuGUI>() != null)
		{
			gameObject.GetComponent<MainMenuGUI>().enabled = true;
		}else if(gameObject.GetComponent<LevelGameplayGUI>() != null){
			gameObject.GetComponent<LevelGameplayGUI>().enabled = true;
		}else if(gameObject.GetComponent<TimerGameplayGUI>() != null){
			gameObject.GetComponent<TimerGameplayGUI>().enabled = true;
		}
		
        enabled = false;
	}
	 
	/// <summary>
	/// Must run before AdColony.Configure in Start, because zoneId is also the zone that is later
	/// checked and played.
	/// </summary>
	public void ConfigureZoneString() {
	appId = "YOUR_ADCOLONY_APP_ID"; 
	zoneId = "YOUR_ADCOLONY_ZONE_ID"; 
	}
	
	// Used to check if the video ad is ready to show and updates the availability text.
	public void PerformVideoReadyCheck() {
		if(AdColony.IsVideoAvailable(zoneId)) {
			videoAdAvailableText = "Available";
		} else {
			videoAdAvailableText = "Unavailable";
		}
	}

    /// <summary>
    /// Only logs; shields come from the V4VC reward callback, not from this one.
    /// </summary>
    private void OnVideoFinished(bool ad_was_shown) {
        Debug.Log("On Video Finished"); 
    }

	// This callback is triggered only because we set up the call "AdColony.OnV4VCResult" to call this function.
	public void UpdateCurrencyText(bool success, string currencyName, int currencyAwarded)
	{
		Debug.Log("OnV4VCResult WAS JUST TRIGGERED.");
		Debug.Log("Was Successful: " + success);
		Debug.Log("--------------------------------");
		// A failed result adds nothing and shows no prompt; currencyAwarded goes straight into
		// addShields.
		if (success) {                         
            addShields(currencyAwarded);
            showPrompt("You have unlocked\n " + currencyAwarded + " shields");
		}        
	}
	
	// This was called by a button press.
	// As long as a video is available, it will be played here. 
	public void PerformButtonPressLogic()
	{
		// Checks again at press time, because the label is only as fresh as the last Update.
		if(AdColony.IsVideoAvailable(zoneId)) {
			Debug.Log(gameObject.name + " triggered playing a video ad.");
			// The reward arrives later through UpdateCurrencyText, which Start assigned to
			// OnV4VCResult.
			AdColony.ShowV4VC(false, zoneId);
		} else {
			Debug.Log(gameObject.name + " tried to trigger playing an ad, but the video is not available yet.");
            showPrompt("Ad not loaded \nPlease try again.");
		}               
	}
 

}
