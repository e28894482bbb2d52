/*
 * Covers the timed defend scenes: Shootout_01 with a one-minute clock and the tower scenes 1, 2
 * and 3. HitFromEnemy makes Enemy1 fire at a target, lands the bullet, then waits 2 s so the next
 * shot can come. The tests check lives, tower hits, the kill and round counters kept in prefs, the
 * shield reward carried across rounds and the pause, shield and store controls shared with the
 * levels.
 */
using UnityEngine;
using Xunit;

public class TimedTests {
	static void HitFromEnemy(string target) {
		Host.Run("stay Enemy1 " + target);
		Host.Run("hit EnemyBullet(Clone) " + target);
		Host.Run("wait 2");
	}

	[Fact]
	public void KillsNeverEndTheRoundAndLostLivesDo() {
		Play.Start("Shootout_01");
		Assert.Equal("01:00", Play.LabelAt(490, 24));
		HitFromEnemy("Player");
		Assert.Equal("2", Play.LabelAt(600, 660));
		HitFromEnemy("Player");
		Host.Run("stay Enemy1 Player");
		// Kills never end the round: with all three down the HUD is still drawn and the label
		// reads 3.
		Play.KillAll();
		Host.Run("wait 2.1");
		Assert.Equal("3", Play.LabelAt(1160, 0));
		Assert.True(Play.Shows("[hudbarTexture]"));
		// The third hit takes the last life and fails the round, counted once in g_fails with the
		// three kills in g_kills.
		Host.Run("hit EnemyBullet(Clone) Player");
		Host.Run("wait 2.1");
		Assert.True(Play.Shows("Defend Failed"));
		Assert.Equal(1, PlayerPrefs.GetInt("g_fails", 0));
		Assert.Equal(3, PlayerPrefs.GetInt("g_kills", 0));
	}

	[Fact]
	public void TowerFallsOnItsFifthHit() {
		Play.Start("1");
		HitFromEnemy("Tower");
		// One hit leaves 4 on the tower label; three more leave the tower standing and the fifth
		// removes it.
		Assert.Equal("4", Play.LabelAt(300, 0));
		for (int i = 0; i < 3; i++) {
			HitFromEnemy("Tower");
		}
		Assert.NotNull(Play.Find("Tower"));
		Assert.False(Play.Shows("Defend Failed"));
		HitFromEnemy("Tower");
		Assert.Null(Play.Find("Tower"));
		Host.Run("wait 0.1");
		Assert.True(Play.Shows("Defend Failed"));
	}

	[Fact]
	public void RewardCarriesOverAcrossTwoRounds() {
		Play.Start("Shootout_01");
		// Seeded at 5, three kills make 8 with no reward; the next round's three make 11, which
		// pays one shield and carries 1 over, so a shield costs 10 kills.
		PlayerPrefs.SetInt("temp_kills", 5);
		Play.KillAll();
		Host.Run("wait 61");
		Assert.True(Play.Shows("Defend Success"));
		Assert.False(Play.Shows("Ok"));
		Assert.Equal(8, PlayerPrefs.GetInt("temp_kills", 0));
		Assert.Equal(5, PlayerPrefs.GetInt("shields", 5));
		Play.Tap("Retry");
		Host.Run("wait 0.1");
		Assert.Equal("Shootout_01", Application.loadedLevelName);
		Play.KillAll();
		Host.Run("wait 61");
		Assert.True(Play.Shows("You have been rewarded \n1 shield"));
		Assert.Equal(6, PlayerPrefs.GetInt("shields", 5));
		Assert.Equal(1, PlayerPrefs.GetInt("temp_kills", 0));
		// g_kills counts only kills made in rounds, 3 + 3 = 6, and both rounds count as successes.
		Assert.Equal(6, PlayerPrefs.GetInt("g_kills", 0));
		Assert.Equal(2, PlayerPrefs.GetInt("g_success", 0));
		Assert.Equal("6", Play.LabelAt(80, 300));
	}

	[Fact]
	public void RetryInATowerSceneLoadsOneOfTheThree() {
		Play.Start("2");
		// Waiting out the round reaches the end screen, whose Retry loads one of the tower scenes
		// with a new Tower.
		Host.Run("wait 62.2");
		Play.Tap("Retry");
		Host.Run("wait 0.1");
		Assert.Contains(Application.loadedLevelName, new[] { "1", "2", "3" });
		Assert.NotNull(Play.Find("Tower"));
	}

	[Fact]
	public void PauseEscapeShieldAndStoreWorkAsInLevels() {
		Play.Start("1");
		Play.Tap("[pauseTexture]");
		Host.Run("wait 0.1");
		Assert.True(Play.Shows("Game Paused"));
		Assert.Equal(0, Time.timeScale);
		// Retry from the pause menu also loads one of the three tower scenes.
		Play.Tap("[retryIconTexture]");
		Host.Run("wait 0.1");
		Assert.Contains(Application.loadedLevelName, new[] { "1", "2", "3" });
		Host.Run("wait 0.1");
		Host.Run("key escape");
		Play.Tap("No");
		Assert.Equal(1, Time.timeScale);
		Host.Run("tap 1200 700");
		Assert.True(Play.Find("Shield").activeInHierarchy);
		Assert.Equal(4, PlayerPrefs.GetInt("shields", 5));
		Play.Tap("[shieldStoreTexture]");
		Host.Run("wait 0.1");
		Assert.Equal(0, Time.timeScale);
		Play.Tap("Back");
		Host.Run("wait 0.1");
		Assert.Equal(1, Time.timeScale);
		Host.Run("key escape");
		Play.Tap("Yes");
		Host.Run("wait 0.1");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}
}
