/*
 * Runs the in-level HUD. It draws the timer, enemy count, lives and shield count from the game
 * controller and PlayerPrefs, and handles pause, shield and store input both through IMGUI buttons
 * and through raw touches tested against precomputed screen rectangles. Pausing, the Escape prompt
 * and the store all stop time by setting timeScale to 0, and enabling this component sets it back
 * to 1. When the controller reports game over it hands off to LevelGameOverGUI after a delay; the
 * store, retry and menu actions likewise switch to other components or scenes.
 */
using UnityEngine;
using System.Collections;

public class LevelGameplayGUI : MonoBehaviour {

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

	public AudioClip beepSound;
	
	private Rect pauseBtnRect;
	private Rect storeBtnRect;
	private Rect shieldBtnRect;

	private bool isMainMenuPrompt;
	private bool isPausePrompt;
	private bool isGameOverShown;

	private LevelGameController gameController;
	
	private int minutes;
	private int seconds;

	private float native_width = 653f;
	private float native_height = 408f;

	public LevelGameplayGUI()
	{
	}

	void Start(){
		gameController = gameObject.GetComponent<LevelGameController>();

		// Touch positions are in screen pixels and are not transformed by GUI.matrix, so the
		// native-layout button rects are scaled here by hand to match what OnGUI draws.
		float rx = Screen.width  / native_width;
		float ry = Screen.height / native_height;

		pauseBtnRect = new Rect(25 * rx, 0 * ry, 80 * rx, 80 * ry);
		shieldBtnRect = new Rect(580 * rx, 330 * ry, 80 * rx, 80 * ry);
		storeBtnRect = new Rect(530 * rx, 335 * ry, 50 * rx, 50 * ry);
	}

	void Update(){
		if (Input.GetKeyDown(KeyCode.Escape)) {
			doBack();
		}

		// This check runs every frame but starts the coroutine once. The coroutine waits 2 s of
		// scaled time before switching screens.
		if (gameController.isGameOver() && !isGameOverShown) {
			isGameOverShown = true;
			StartCoroutine("showGameOverScreen");
		}

		if (Input.touchCount > 0){
			for (int i = 0; i < Input.touchCount; i++) {
				Touch touch = Input.GetTouch(i);
				
				if (touch.phase == TouchPhase.Began) {
					// Touch y counts up from the bottom while GUI rects count down from the top.
					// On an 816-pixel-high screen a touch at y 700 tests as y 116, which is inside
					// the pause rect when ry is 2.
					if (pauseBtnRect.Contains(new Vector2(touch.position.x, Screen.height - touch.position.y))) {
						beep();
						isPausePrompt = true;
					}
					
					if (storeBtnRect.Contains(new Vector2(touch.position.x, Screen.height - touch.position.y))) {
						beep();
						// Time stops before the store opens; OnEnable restores it when this HUD is
						// enabled again.
						Time.timeScale = 0;
						gameObject.GetComponent<StoreGUI>().enabled = true;
						this.enabled = false;
					}

					if (shieldBtnRect.Contains(new Vector2(touch.position.x, Screen.height - touch.position.y))) { 
						beep();
						gameController.activateShield();
					}
				}
			}
		}
	}

	IEnumerator showGameOverScreen() {
		yield return new WaitForSeconds(2.0f);
		gameObject.GetComponent<LevelGameOverGUI>().enabled = true;
		this.enabled = false;
		
		// Time stops only after the wait, so play keeps running during those 2 s.
		Time.timeScale = 0;
	}
	
	private void doBack() {
		// Escape stops time and opens the main menu prompt; answering No restores it.
		Time.timeScale = 0;
		isMainMenuPrompt = true;
	}

	private void beep() 
	{
		bool isSound = (PlayerPrefs.GetInt("isSound", 1) == 1) ? true : false;
		if (isSound) {
			// PlayClipAtPoint plays at this object's position and needs no AudioSource component
			// on it.
			AudioSource.PlayClipAtPoint(beepSound, gameObject.transform.position);						
		}
	}

	void OnGUI () {
		GUI.skin = tankboomGUISkin;
		scalingFix();
		GUI.DrawTexture(new Rect(0, 0, 654, 62), hudbarTexture);
		
		// gameTime is split into minutes and seconds: 125 gives 2 and 5, printed as 02:05 by the
		// "00" format.
		minutes = gameController.gameTime / 60;
		seconds = gameController.gameTime % 60;
		
		int originalFontSize = GUI.skin.label.fontSize;
		TextAnchor originalAlignment = GUI.skin.label.alignment;
		
		GUI.skin.label.fontSize = 32;
		GUI.Label(new Rect(245, 12, 150, 50), minutes.ToString("00")+":"+seconds.ToString("00"));

		GUI.skin.label.fontSize = originalFontSize;
		GUI.skin.label.alignment = TextAnchor.UpperRight;
		
		GUI.skin.label.fontSize = 32;

		GUI.DrawTexture(new Rect(500, -5, 60, 60), enemyIconTexture);
		GUI.Label(new Rect(580, 0, 100, 50), gameController.getEnemyAliveCount() + "");
		
		GUI.Label(new Rect(300, 330, 100, 50), gameController.getLivesLeft() + "");
		
		GUI.skin.label.alignment = originalAlignment;
		GUI.skin.label.fontSize = originalFontSize;
		
		
		if (GUI.Button(new Rect(25, 0, 80, 80), pauseTexture, GUIStyle.none)) {
			beep();
			isPausePrompt = true;
		}

		GUI.DrawTexture(new Rect(450, 325, 200, 70), shieldhudbarTexture);
		GUI.DrawTexture(new Rect(290, 320, 90, 70), herolifebarTexture);

		if (GUI.Button(new Rect(580, 330, 80, 80), shieldTexture, GUIStyle.none)) { 
			beep();
			gameController.activateShield();
		}

		if (GUI.Button(new Rect(530, 335, 50, 50), shieldStoreTexture, GUIStyle.none)) {
			beep();
			Time.timeScale = 0;
			gameObject.GetComponent<StoreGUI>().enabled = true;
			this.enabled = false;
		}

		GUI.skin.label.fontSize = 35;
		GUI.skin.label.alignment = TextAnchor.UpperRight;

		GUI.Label(new Rect(465, 335, 100, 50), PlayerPrefs.GetInt("shields", 5) + "");

		GUI.skin.label.fontSize = originalFontSize;
		GUI.skin.label.alignment = originalAlignment;

		if (isPausePrompt) 
		{
			// This is set again on every GUI pass while the pause window is open, keeping time
			// stopped.
			Time.timeScale = 0;
			GUI.ModalWindow(1, new Rect(50, 60, 550, 300), drawModalWindow, GUIContent.none);
		}

		if (isMainMenuPrompt) 
		{
			GUI.ModalWindow(0, new Rect(50, 60, 550, 300), drawModalWindow, GUIContent.none);
		}
	}

	void OnEnable()
	{
		// Every enable, including the first, restarts time at normal speed, undoing the stop set
		// before this component was disabled for the store.
		Time.timeScale = 1;
	}
	
	private void drawModalWindow(int windowID)
	{
		// The window id picks the content: 0 is the main menu confirmation and 1 is the pause
		// menu.
		switch(windowID)
		{
		case 0:
			GUI.Label(new Rect(50, 90, 450, 50), "Are you sure you want to goto the Main Menu?");
			if (GUI.Button(new Rect(300, 200, 100, 50), "Yes")) 
			{
				beep();
				isMainMenuPrompt = false;
				gameObject.GetComponent<LoadingGUI>().enabled = true;
				this.enabled = false;
				Application.LoadLevel("MainMenu");
			}
			
			if (GUI.Button(new Rect(400, 200, 100, 50), "No")) 
			{
				beep();
				isMainMenuPrompt = false;
				Time.timeScale = 1;
			}
			break;
		case 1:
			int originalFontSize = GUI.skin.label.fontSize;
			GUI.skin.label.fontSize = 28;
			GUI.Label(new Rect(40, 20, 250, 70), "Game Paused");
			GUI.skin.label.fontSize = originalFontSize;
			
			if (GUI.Button(new Rect(90, 110, 70, 70), retryIconTexture, GUIStyle.none)) 
			{
				beep();
				gameObject.GetComponent<LoadingGUI>().enabled = true;
				this.enabled = false;
				Application.LoadLevel(Application.loadedLevel);
			}
			
			if (GUI.Button(new Rect(180, 110, 70, 70), playIconTexture, GUIStyle.none)) 
			{
				beep();
				isPausePrompt = false;
				Time.timeScale = 1;
			}
			
			if (GUI.Button(new Rect(270, 110, 70, 70), menuIconTexture, GUIStyle.none)) 
			{
				beep();
				Application.LoadLevel("MainMenu");
			}
			
			if (GUI.Button(new Rect(360, 105, 80, 80), storeIconTexture, GUIStyle.none)) 
			{
				beep();
				Time.timeScale = 0;
				gameObject.GetComponent<StoreGUI>().enabled = true;
				this.enabled = false;
			}
			break;
		default:
			break;
		}
		
	}

	void scalingFix () {
		float rx = Screen.width  / native_width;
		float ry = Screen.height / native_height;
		// This is the same 653x408-to-screen scale used for the touch rects built in Start.
		GUI.matrix = Matrix4x4.TRS (new Vector3(0, 0, 0), Quaternion.identity, new Vector3(rx, ry, 1));
	}
}
