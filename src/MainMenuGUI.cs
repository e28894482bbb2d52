/*
 * Draws the main menu on each OnGUI pass, scaled from a 653 by 408 layout to the screen. Level
 * buttons work only up to the Unlock pref. Defend, Shootout and a level button enable the
 * LoadingGUI on the same object, disable this menu and ask for the load, and Store swaps to
 * StoreGUI the same way. Presses beep unless isSound is 0.
 */
using UnityEngine;

public class MainMenuGUI : MonoBehaviour {

	public GUISkin tankboomGUISkin;

	public Texture2D backgroundTexture;

	public AudioClip beepSound;

	private float native_width = 653f;
	private float native_height = 408f;

	public MainMenuGUI()
	{
	}

	private void beep() 
	{
		bool isSound = (PlayerPrefs.GetInt("isSound", 1) == 1) ? true : false;
		if (isSound) {
			audio.PlayOneShot(beepSound);	
		}
	}

	void OnGUI() {
		GUI.skin = tankboomGUISkin;
		scalingFix ();
		GUI.DrawTexture(new Rect(0, 0, native_width, native_height), backgroundTexture);

		// Unlock holds the highest playable level and defaults to 1. LevelGameOverGUI raises it
		// after each win, and the levels above it stay locked.
		int unlocked = PlayerPrefs.GetInt("Unlock", 1);
		for (int level = 1; level <= 20; level++) {
			// Buttons sit five to a row: level 7 is at column 1, row 1, so x 160 and y 90.
			Rect levelRect = new Rect(50 + (level - 1) % 5 * 110, 30 + (level - 1) / 5 * 60, 90, 50);
			if (GUI.Button(levelRect, level > unlocked ? "Locked" : "Level " + level) && level <= unlocked) {
				beep();
				loadLevel("Level" + level);
			}
		}

		if (GUI.Button(new Rect(50, 280, 130, 50), "Defend")) {
			beep();
			loadLevel(Random.Range(1, 4).ToString());
		}

		if (GUI.Button(new Rect(195, 280, 130, 50), "Shootout")) {
			beep();
			loadLevel("Shootout_01");
		}

		if (GUI.Button(new Rect(340, 280, 130, 50), "Store")) {
			beep();
			gameObject.GetComponent<StoreGUI>().enabled = true;
			this.enabled = false;
		}

		// Every beep and blast reads isSound: 1 is on, 0 is off.
		bool isSound = (PlayerPrefs.GetInt("isSound", 1) == 1) ? true : false;
		if (GUI.Button(new Rect(485, 280, 130, 50), isSound ? "Sound On" : "Sound Off")) {
			// The pref flips before beep reads it, so only turning sound on makes a beep.
			PlayerPrefs.SetInt("isSound", isSound ? 0 : 1);
			beep();
		}
	}

	private void loadLevel(string levelName) {
		gameObject.GetComponent<LoadingGUI>().enabled = true;
		this.enabled = false;
		Application.LoadLevel(levelName);
	}

	void scalingFix () {
		float rx = Screen.width  / native_width;
		float ry = Screen.height / native_height;
		GUI.matrix = Matrix4x4.TRS (new Vector3(0, 0, 0), Quaternion.identity, new Vector3(rx, ry, 1));
	}
}
