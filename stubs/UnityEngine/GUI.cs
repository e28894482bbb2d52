// Stand-in for the UnityEngine immediate-mode GUI: each rect is placed on the screen through the
// matrix, groups and windows, recorded for the host to print, and a frame's click goes to the
// first button that holds it.
using System.Collections.Generic;

namespace UnityEngine {

public static class GUI {
	public delegate void WindowFunction(int id);

	public static GUISkin skin;
	public static Matrix4x4 matrix;
	public static List<(string kind, string text, Rect rect)> drawn = new List<(string, string, Rect)>();
	public static Vector2? click;
	static Vector2 offset;
	static Stack<Vector2> groups = new Stack<Vector2>();
	static bool modal, modalBefore, inWindow;

	internal static void Begin() {
		drawn.Clear();
		modalBefore = modal;
		modal = false;
	}

	internal static void Reset() {
		matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity, new Vector3(1, 1, 1));
		offset = new Vector2(0, 0);
		groups.Clear();
	}

	/// <summary>
	/// Only scale and translation are applied here, while Unity applies the whole GUI.matrix,
	/// rotation included.
	/// </summary>
	static Rect Place(string kind, string text, Rect rect) {
		Rect placed = new Rect((rect.x + offset.x) * matrix.scale.x + matrix.translation.x,
			(rect.y + offset.y) * matrix.scale.y + matrix.translation.y,
			rect.width * matrix.scale.x, rect.height * matrix.scale.y);
		drawn.Add((kind, text, placed));
		return placed;
	}

	static string Name(Texture2D texture) {
		return "[" + texture?.name + "]";
	}

	public static void Label(Rect position, string text) {
		Place("label", text, position);
	}

	public static void DrawTexture(Rect position, Texture2D image) {
		Place("texture", Name(image), position);
	}

	public static bool Button(Rect position, string text) {
		return Press(Place("button", text, position));
	}

	/// <summary>
	/// The style is ignored here, while Unity draws the button with it.
	/// </summary>
	public static bool Button(Rect position, Texture2D image, GUIStyle style) {
		return Press(Place("button", Name(image), position));
	}

	/// <summary>
	/// After a frame that drew a modal window, buttons outside windows get no click.
	/// </summary>
	static bool Press(Rect placed) {
		if (click == null || !placed.Contains(click.Value) || (modalBefore && !inWindow)) {
			return false;
		}
		click = null;
		return true;
	}

	public static Rect ModalWindow(int id, Rect clientRect, WindowFunction func, GUIContent content) {
		Place("window", "", clientRect);
		modal = true;
		Vector2 saved = offset;
		offset = new Vector2(clientRect.x, clientRect.y);
		inWindow = true;
		func(id);
		inWindow = false;
		offset = saved;
		return clientRect;
	}

	public static void BeginGroup(Rect position) {
		groups.Push(offset);
		offset = new Vector2(offset.x + position.x, offset.y + position.y);
	}

	public static void EndGroup() {
		offset = groups.Pop();
	}
}

public struct Rect {
	public float x, y, width, height;

	public Rect(float x, float y, float width, float height) {
		this.x = x;
		this.y = y;
		this.width = width;
		this.height = height;
	}

	public bool Contains(Vector2 point) {
		return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
	}

	/// <summary>
	/// Prints whole numbers only, where Unity's Rect prints x:, y:, width: and height: labels with
	/// two decimals.
	/// </summary>
	public override string ToString() {
		return "(" + x.ToString("0") + ", " + y.ToString("0") + ", " + width.ToString("0") + ", " + height.ToString("0") + ")";
	}
}

public enum TextAnchor { UpperLeft, UpperRight, MiddleLeft }

public class GUIStyle {
	public static GUIStyle none = new GUIStyle();
	public int fontSize;
	public TextAnchor alignment;
}

public class GUIContent {
	public static GUIContent none = new GUIContent();
}

public class GUISkin : Object {
	public GUIStyle label = new GUIStyle();
}
}
