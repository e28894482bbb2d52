using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the host's scenes as a player would, from a new player's prefs, and keeps what they print.
/// </summary>
static class Play {
	public static StringWriter output;

	public static void Start(string scene) {
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1;
		output = new StringWriter();
		Console.SetOut(output);
		Host.Start(scene);
	}

	public static void Tap(string text) {
		Rect rect = GUI.drawn.Last(d => d.text == text).rect;
		Host.Run("tap " + (rect.x + rect.width / 2) + " " + (rect.y + rect.height / 2));
	}

	/// <summary>
	/// Fires at each enemy in turn and hits it.
	/// </summary>
	public static void KillAll() {
		foreach (string enemy in new[] { "Enemy1", "Enemy2", "Enemy3" }) {
			Host.Run("tap 800 300");
			Host.Run("hit PlayerBullet(Clone) " + enemy);
			Host.Run("wait 0.8");
		}
	}

	public static string LabelAt(float x, float y) {
		return GUI.drawn.Single(d => d.kind == "label" && d.rect.x == x && d.rect.y == y).text;
	}

	public static GameObject Find(string name) {
		return Engine.objects.LastOrDefault(o => o.name == name);
	}

	public static bool Shows(string text) {
		return GUI.drawn.Any(d => d.text == text);
	}
}
