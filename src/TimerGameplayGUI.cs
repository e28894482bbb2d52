/*
 * Draws and handles the timed-mode HUD with the immediate-mode GUI, in a 653 by 408 layout scaled
 * to the screen. The HUD shows the timer, kill count, tower lives or hero lives, and the pause,
 * shield and store buttons. All values come from the TimerGameController on the same object. On
 * game over, after two seconds, the HUD swaps itself for TimerGameOverGUI. The store button swaps
 * it for StoreGUI. Time.timeScale freezes play while a prompt or the store is open, and OnEnable
 * sets it back to 1.
 */
using UnityEngine;
using System.Collections;

public class TimerGameplayGUI : MonoBehaviour {
	
	public GUISkin tankboomGUISkin;
	
	public Texture2D hudbarTexture;
	public Texture2D pauseTexture;
	public Texture2D shieldTexture;
	public Texture2D shieldStoreTexture;
	public Texture2D shieldhudbarTexture;
	public Texture2D herolifebarTexture;
	public Texture2D enemyIconTexture;
	public Texture2D menuIconTexture;
	public Texture2D playIconTexture;
	public Texture2D retryIconTexture;
	public Texture2D storeIconTexture;
	public Texture2D towerIconTexture;
	
	public AudioClip beepSound;
	
	private string currentLevelName;
	/// <summary>
	/// Layout resolution; every OnGUI rect is in these units before scalingFix stretches them.
	/// </summary>
	private float native_width = 653;
	private float native_height = 408;
	
	Rect pauseBtnRect;
	Rect storeBtnRect;
	Rect shieldBtnRect;
	
	bool isMainMenuPrompt;
	bool isPausePrompt;
	bool isGameOverShown;
	
	TimerGameController gameController;
	int minutes;
	int seconds;
	
	// Use this for initialization
	void Start () {
		gameController = gameObject.GetComponent<TimerGameController>();
		currentLevelName = Application.loadedLevelName;
		
		// Ratio of actual to layout size: a 1306 px wide screen gives 2.0, placing the pause rect
		// at x 50 with width 160.
		float wr = Screen.width / native_width;
		float wh = Screen.height / native_height;
		// Pixel-space copies of the OnGUI button rects, used for the raw touch checks below.
		pauseBtnRect = new Rect(25 * wr, 0 * wh, 80 * wr, 80 * wh);  
		shieldBtnRect = new Rect(580 * wr, 330 * wh, 80 * wr, 80 * wh);  
		storeBtnRect = new Rect(530 * wr, 335 * wh, 50 * wr, 50 * wh);  
	}
	
	// Update is called once per frame
	void Update () {
		
		if (Input.GetKeyDown(KeyCode.Escape)) {
			doBack();	
		}
		
		// isGameOverShown makes sure the game-over coroutine starts only once.
		if (gameController.isGameOver() && !isGameOverShown) {
			isGameOverShown = true;
			Debug.Log("GameController: game is over");
			StartCoroutine("showGameOverScreen");	
		}
		
		if (Input.touchCount > 0) {
			for (var i = 0; i < Input.touchCount; i++) {
				Touch touch = Input.GetTouch(i);
				
				if (touch.phase == TouchPhase.Began) {
					// GUI rects use a top-left origin while touches use bottom-left, so y is
					// flipped before testing.
					if (pauseBtnRect.Contains(new Vector2(touch.position.x, Screen.height - touch.position.y ))) {
						beep();
					 	isPausePrompt = true; 
					}
					// Open forceShield Store
					if (storeBtnRect.Contains(new Vector2(touch.position.x, Screen.height - touch.position.y ))) {
						beep();
						// Freezes play, then hands drawing to StoreGUI by enabling it and
						// disabling this component.
						Time.timeScale = 0;
						gameObject.GetComponent<StoreGUI>().enabled = true;
						this.enabled = false;
					}
					
					if (shieldBtnRect.Contains(new Vector2(touch.position.x, Screen.height - touch.position.y ))) {
						beep();
						gameController.activateShield();		
					}
				}
			}
		}
		
	}
	
	IEnumerator showGameOverScreen() {
		// Scaled time: if a prompt has set timeScale to 0, this wait does not finish until play
		// resumes.
		yield return new WaitForSeconds(2);
		
		gameObject.GetComponent<TimerGameOverGUI>().enabled = true;
		this.enabled = false;
		Time.timeScale = 0;
	}
	
	void doBack() {
		// Freezes play; OnGUI then opens the main-menu window because of the flag.
		Time.timeScale = 0;
		isMainMenuPrompt = true;
	}
	
	void beep() {
		// Read on each beep, so a changed sound setting applies right away.
		bool isSound = PlayerPrefs.GetInt("isSound", 1) == 1 ? true : false; 
		
		if (isSound) {
			audio.PlayOneShot(beepSound);	
		}
	}
	
	void OnGUI () {
		
		GUI.skin = tankboomGUISkin;
		// Scaling comes first, so every rect drawn afterwards can use layout units.
		scalingFix();
		
		
		// Draw the hudbar
		GUI.DrawTexture(new Rect(0, 0, 654, 62), hudbarTexture);
		
		// Time
		minutes = gameController.gameTime/60; 
		// For example, gameTime 75 gives 1 and 15, shown as "01:15".
		seconds = gameController.gameTime%60; 
		
		// The skin's label settings are saved here and restored below; without that, the larger
		// font would carry into later labels and the modal windows.
		var lastFontSize = GUI.skin.label.fontSize;
		var lastAlignment = GUI.skin.label.alignment;
		GUI.skin.label.fontSize = 32;
		GUI.Label(new Rect(245, 12, 150, 50), minutes.ToString("00")+":"+seconds.ToString("00"));
		
		GUI.skin.label.fontSize = lastFontSize;
		
		
		GUI.DrawTexture(new Rect(500, -5, 60, 60), enemyIconTexture);
		GUI.DrawTexture(new Rect(90, 0, 50, 50), towerIconTexture);
		GUI.skin.label.alignment = TextAnchor.MiddleLeft;
		GUI.skin.label.fontSize = 32;
		GUI.Label(new Rect(580, 0, 100, 50), gameController.getEnemyKillCount()+"");
		// Shootout_01 shows hero lives at the bottom instead of tower lives in the bar.
		if(!currentLevelName.Equals("Shootout_01")) {
			GUI.Label(new Rect(150, 0, 100, 50), gameController.getTowerLivesLeft()+"");
		}
		
		if(currentLevelName.Equals("Shootout_01")) {
			GUI.DrawTexture(new Rect(290, 320, 90, 70), herolifebarTexture);
			GUI.Label(new Rect(300, 330, 100, 50), gameController.getLivesLeft()+"");
		}
		GUI.skin.label.alignment = lastAlignment;
		GUI.skin.label.fontSize = lastFontSize;
		
		if(GUI.Button(new Rect(25, 0, 80, 80), pauseTexture, GUIStyle.none)){
			beep();
			isPausePrompt = true; 
		}
		
		GUI.DrawTexture(new Rect(450, 325, 200, 70), shieldhudbarTexture);
		
		if(GUI.Button(new Rect(580, 330, 80, 80), shieldTexture, GUIStyle.none)){
			beep();
			gameController.activateShield();
		}
		
		if(GUI.Button(new Rect(530, 335, 50, 50), shieldStoreTexture, GUIStyle.none)){
			beep();
			Time.timeScale = 0;
			gameObject.GetComponent<StoreGUI>().enabled = true;
			this.enabled = false;
		}
		
		GUI.skin.label.fontSize = 35;
		GUI.skin.label.alignment = TextAnchor.MiddleLeft;
		GUI.Label(new Rect(465, 335, 100, 50), PlayerPrefs.GetInt("shields", 5)+"");
		GUI.skin.label.fontSize = lastFontSize;
		GUI.skin.label.alignment = lastAlignment;
		
		if(isPausePrompt){
			// Set again every frame while the pause window is open, so play stays frozen.
			Time.timeScale = 0;
			// Window id 1 selects the pause case in drawModalWindow; id 0 below selects the
			// main-menu case.
			GUI.ModalWindow(1, new Rect(50, 60, 550, 300), drawModalWindow , GUIContent.none);
		}
		
		if(isMainMenuPrompt){
			GUI.ModalWindow(0, new Rect(50, 60, 550, 300), drawModalWindow , GUIContent.none);
		}
		
	}
	
	void OnEnable () {
		// Coming back from the store resumes play; if isPausePrompt is still set, OnGUI freezes it
		// again on the next frame.
		Time.timeScale = 1;
	}
	
	private void drawModalWindow (int windowID) {
		
		switch (windowID) {
			// Main Menu
			case 0:
			
				GUI.Label(new Rect(50, 90, 450, 50), "Are you sure you want to goto the Main Menu?");
				if(GUI.Button(new Rect(300, 200, 100, 50), "Yes")){
					beep();
					isMainMenuPrompt = false;	
					gameObject.GetComponent<LoadingGUI>().enabled = true;	
					this.enabled = false;
					Application.LoadLevel("MainMenu");
				}
				
				if(GUI.Button(new Rect(400, 200, 100, 50), "No")){
					beep();
					isMainMenuPrompt = false;	
					Time.timeScale = 1;
				}
			
			break;
			// Pause prompt
			case 1:
					var lastFontSize = GUI.skin.label.fontSize;
					GUI.skin.label.fontSize = 28;
					GUI.Label(new Rect(40, 20, 250, 70), "Game Paused");
					GUI.skin.label.fontSize = lastFontSize;
					if(GUI.Button(new Rect(90, 110, 70, 70), retryIconTexture, GUIStyle.none)){
						beep();
						gameObject.GetComponent<LoadingGUI>().enabled = true;	
						this.enabled = false;
						if(currentLevelName.Equals("Shootout_01")) {
							Application.LoadLevel(Application.loadedLevel);
						} else {
							// Random.Range with ints excludes the upper bound, so this loads the
							// scene named "1", "2" or "3".
							Application.LoadLevel(Random.Range(1, 4).ToString());	
						}
						
					}
					if(GUI.Button(new Rect(180, 110, 70, 70), playIconTexture, GUIStyle.none)){
						beep();
						isPausePrompt = false;
						Time.timeScale = 1;
					}
					if(GUI.Button(new Rect(270, 110, 70, 70), menuIconTexture, GUIStyle.none)){
						beep();	
						Application.LoadLevel("MainMenu");
					}
					if(GUI.Button(new Rect(360, 105, 80, 80), storeIconTexture, GUIStyle.none)){
						beep();	
						Time.timeScale = 0;
						gameObject.GetComponent<StoreGUI>().enabled = true;
						this.enabled = false;
					}
					
			break;
		}
	}
	
	void scalingFix () {
	
		float wr = Screen.width / native_width;
		float wh = Screen.height / native_height;
		
		// Scales only x and y, so layout units stretch separately to the screen's width and
		// height.
		GUI.matrix = Matrix4x4.TRS (new Vector3(0, 0, 0), Quaternion.identity, new Vector3(wr, wh, 1));	
	
	}
}
