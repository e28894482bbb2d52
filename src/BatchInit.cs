/*
 * Starts the Batch plugin and listens for automatically redeemed offers. An offer carrying the
 * NO_ADS feature sets the persistent noAds flag that the ad components read, and raises a modal
 * notice that is drawn on each GUI pass until Ok is pressed.
 */
using Batch;
using UnityEngine;

public class BatchInit : MonoBehaviour
{
	public BatchPlugin BatchPlugin;
	public GUISkin tankboomGUISkin;

	private string _label;
	private bool isPrompt;
	private float native_width = 653f;
	private float native_height = 408f;

	private string LIVE_KEY =  "YOUR_BATCH_LIVE_API_KEY";
	private string DEV_KEY = "YOUR_BATCH_DEV_API_KEY";

	public BatchInit()
	{
	}

	private void Start()
	{
		BatchPlugin.RedeemAutomaticOffer += BatchRedeemAutomaticOffer;

		Config config = new Config();
		config.IOSAPIKey = DEV_KEY;
		
		BatchPlugin.StartPlugin(config);
	}

	private void BatchRedeemAutomaticOffer(Offer offer)
	{
		foreach (var item in offer.Features)
		{
			// Every matching feature writes the flag and re-arms the notice; ads already on screen
			// stay until their component next loads.
			if (item.Reference.Equals("NO_ADS")) {
				PlayerPrefs.SetInt("noAds", 1);
				showPrompt("Ads have been unlocked,\nthanks to AppGratis");
			}
		}
	}

	void showPrompt(string msg) 
	{
		this._label = msg;
		this.isPrompt = true;
	}

	private void drawPromptWindow(int windowID)
	{
		GUI.Label(new Rect(50, 90, 450, 50), _label);
		if (GUI.Button(new Rect(400, 200, 100, 50), "Ok")) 
		{
			isPrompt = false;
		}
	}

	private void OnGUI()
	{
		GUI.skin = tankboomGUISkin;
		scalingFix();
		if (isPrompt) {
			GUI.ModalWindow(0, new Rect(50, 60, 550, 300), drawPromptWindow, GUIContent.none);
		}
	}

	/// <summary>
	/// Maps the 653x408 layout onto the screen: on a 1306x816 screen both scales are 2, so a rect
	/// at (50, 60) draws at (100, 120).
	/// </summary>
	void scalingFix () {
		float rx = Screen.width  / native_width;
		float ry = Screen.height / native_height;
		GUI.matrix = Matrix4x4.TRS (new Vector3(0, 0, 0), Quaternion.identity, new Vector3(rx, ry, 1));
	}
}
