/*
 * Drives the main menu scene from fresh prefs: a level button loads its level behind an overlay, a
 * locked button loads nothing, Defend loads a tower scene, the sound toggle stores its state and
 * the store screen replaces the menu until Back.
 */
using UnityEngine;
using Xunit;

public class MainMenuTests {
	[Fact]
	public void UnlockedLevelLoadsBehindTheLoadingOverlay() {
		Play.Start("MainMenu");
		Play.Tap("Level 1");
		// Loading is deferred: right after the tap the menu is still loaded, and 0.1 s later the
		// overlay hides the level buttons while Level1 is the loaded scene.
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Host.Run("wait 0.1");
		Assert.True(Play.Shows("Loading..."));
		Assert.False(Play.Shows("Level 1"));
		Assert.Equal("Level1", Application.loadedLevelName);
		Host.Run("wait 0.1");
		// Another 0.1 s later the level's HUD bar is drawn.
		Assert.True(Play.Shows("[hudbarTexture]"));
	}

	[Fact]
	public void LockedLevelDoesNotLoad() {
		Play.Start("MainMenu");
		Play.Tap("Locked");
		Host.Run("wait 0.2");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.False(Play.Shows("Loading..."));
		// Raising Unlock to 2 turns the Locked button into Level 2 within 0.1 s.
		PlayerPrefs.SetInt("Unlock", 2);
		Host.Run("wait 0.1");
		Play.Tap("Level 2");
		Host.Run("wait 0.1");
		Assert.Equal("Level2", Application.loadedLevelName);
	}

	[Fact]
	public void DefendLoadsOneOfTheTowerScenes() {
		Play.Start("MainMenu");
		Play.Tap("Defend");
		Host.Run("wait 0.1");
		Assert.Contains(Application.loadedLevelName, new[] { "1", "2", "3" });
	}

	[Fact]
	public void SoundOffSilencesTheBeep() {
		Play.Start("MainMenu");
		// Sound starts on; the tap stores isSound 0 without a beep, and turning it back on beeps.
		Play.Tap("Sound On");
		Assert.Equal(0, PlayerPrefs.GetInt("isSound", 1));
		Assert.DoesNotContain("sound: beepSound", Play.output.ToString());
		Host.Run("wait 0.1");
		Play.Tap("Sound Off");
		Assert.Contains("sound: beepSound", Play.output.ToString());
	}

	[Fact]
	public void StoreOpensAndBackBringsTheMenuBack() {
		Play.Start("MainMenu");
		Play.Tap("Store");
		Host.Run("wait 0.1");
		Assert.True(Play.Shows("Buy 5 Shields"));
		Assert.False(Play.Shows("Level 1"));
		Play.Tap("Back");
		Host.Run("wait 0.1");
		Assert.True(Play.Shows("Level 1"));
	}
}
