using UnityEngine;

public class LoadingGUI : MonoBehaviour {

	public GUISkin tankboomGUISkin;

	public Texture2D backgroundTexture;

	private float native_width = 653f;
	private float native_height = 408f;

	public LoadingGUI()
	{
	}

	/// <summary>
	/// The screen that starts a scene load enables this overlay and disables itself, so the
	/// overlay is what shows until the new scene is in.
	/// </summary>
	void OnGUI() {
		GUI.skin = tankboomGUISkin;
		scalingFix ();
		GUI.DrawTexture(new Rect(0, 0, native_width, native_height), backgroundTexture);

		int originalFontSize = GUI.skin.label.fontSize;
		GUI.skin.label.fontSize = 50;
		GUI.Label(new Rect(220, 170, 300, 70), "Loading...");
		GUI.skin.label.fontSize = originalFontSize;
	}

	void scalingFix () {
		float rx = Screen.width  / native_width;
		float ry = Screen.height / native_height;
		GUI.matrix = Matrix4x4.TRS (new Vector3(0, 0, 0), Quaternion.identity, new Vector3(rx, ry, 1));
	}
}
