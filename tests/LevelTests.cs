/*
 * Plays the level scenes through the host's text commands (tap, wait, hit, stay, enter, key) and
 * checks turret fire, kills, lives, shields, pause, the store, the clock and the win and fail
 * screens. Every test begins with Play.Start, which wipes the prefs, so the defaults passed to
 * PlayerPrefs.GetInt stand for a new player's values. Results are read back from the engine's
 * object list, the drawn GUI items and the captured console output. A "wait" command advances game
 * time before the next check, and several checks depend on those waits being long enough.
 */
using UnityEngine;
using Xunit;

public class LevelTests {
	/// <summary>
	/// Spawned bullets carry Unity's "(Clone)" suffix, so that full name is what callers pass.
	/// </summary>
	static int Count(string name) {
		return Engine.objects.FindAll(o => o.name == name).Count;
	}

	[Fact]
	public void TapOutsideTheJoystickTurnsTheTurretAndFiresAtMostEvery800Milliseconds() {
		Play.Start("Level1");
		// This tap fires nothing, and the next line checks that before any real shot is made.
		Host.Run("tap 150 666");
		Assert.Equal(0, Count("PlayerBullet(Clone)"));
		Host.Run("tap 800 300");
		// Play.Find returns the newest object with that name, here the bullet just fired.
		Vector3 velocity = Play.Find("PlayerBullet(Clone)").GetComponent<Rigidbody>().velocity;
		// The ground point under the tap is 14.7 right and 10.8 ahead of the tank.
		Assert.Equal(14.7 / 10.8, velocity.x / velocity.z, 3);
		// A zero vertical speed means the shot flies flat.
		Assert.Equal(0, velocity.y, 3);
		Assert.Contains("animation: Recoil", Play.output.ToString());
		// Only 0.5 s after the first shot this tap adds no bullet; 0.3 s later the 0.8 s gap is
		// reached and a second bullet appears.
		Host.Run("wait 0.5");
		Host.Run("tap 500 300");
		Assert.Equal(1, Count("PlayerBullet(Clone)"));
		Host.Run("wait 0.3");
		Host.Run("tap 500 300");
		Assert.Equal(2, Count("PlayerBullet(Clone)"));
	}

	[Fact]
	public void LastKillWinsTheLevel() {
		Play.Start("Level1");
		Host.Run("tap 800 300");
		// The hit removes both the enemy and the bullet, and the label then reads 2 with one of
		// three enemies gone.
		Host.Run("hit PlayerBullet(Clone) Enemy1");
		Assert.Null(Play.Find("Enemy1"));
		Assert.Equal(0, Count("PlayerBullet(Clone)"));
		Assert.Equal("2", Play.LabelAt(1160, 0));
		// Each 0.8 s wait clears the fire cooldown before the next shot.
		Host.Run("wait 0.8");
		Host.Run("tap 800 300");
		Host.Run("hit PlayerBullet(Clone) Enemy2");
		Host.Run("wait 0.8");
		Host.Run("tap 800 300");
		Host.Run("hit PlayerBullet(Clone) Enemy3");
		// The completion screen appears between 1.9 s and 2.1 s after the last kill.
		Host.Run("wait 1.9");
		Assert.False(Play.Shows("Level Completed"));
		Host.Run("wait 0.2");
		Assert.True(Play.Shows("Level Completed"));
		Assert.True(Play.Shows("You have been awarded 1 shield"));
		// Prefs were wiped, so the win itself wrote Unlock 2 and shields 6, one more than the 5
		// the test treats as a new player's count.
		Assert.Equal(2, PlayerPrefs.GetInt("Unlock", 1));
		Assert.Equal(6, PlayerPrefs.GetInt("shields", 5));
		// Closing the award dialog reveals the retry, menu and next buttons.
		Play.Tap("Ok");
		Host.Run("wait 0.1");
		Assert.True(Play.Shows("[retryIconTexture]"));
		Assert.True(Play.Shows("[menuIconTexture]"));
		Play.Tap("[nextIconTexture]");
		Host.Run("wait 0.1");
		Assert.Equal("Level2", Application.loadedLevelName);
	}

	[Fact]
	public void ReplayingAnEarlierLevelLeavesUnlockAsItIs() {
		Play.Start("Level1");
		// Unlock is already past this level, and the win must leave it at 5 rather than set it to
		// 2.
		PlayerPrefs.SetInt("Unlock", 5);
		Play.KillAll();
		Host.Run("wait 2");
		Assert.True(Play.Shows("Level Completed"));
		Assert.Equal(5, PlayerPrefs.GetInt("Unlock", 1));
	}

	[Fact]
	public void NextAfterTheLastLevelGoesToTheMenu() {
		Play.Start("Level20");
		Play.KillAll();
		Host.Run("wait 2");
		Play.Tap("Ok");
		Host.Run("wait 0.1");
		// After Level20, Next loads the main menu instead of another level.
		Play.Tap("[nextIconTexture]");
		Host.Run("wait 0.1");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void EnemyFireCostsLivesUntilTheLevelFails() {
		Play.Start("Level1");
		// Two stay reports are sent, yet only one enemy bullet exists afterward.
		Host.Run("stay Enemy1 Player");
		Host.Run("stay Enemy1 Player");
		Assert.Equal(1, Count("EnemyBullet(Clone)"));
		Host.Run("hit EnemyBullet(Clone) Player");
		// One hit leaves 2 on the lives label; two more, each after a 2 s wait so the enemy can
		// fire again, remove the player.
		Assert.Equal("2", Play.LabelAt(600, 660));
		for (int i = 0; i < 2; i++) {
			Host.Run("wait 2");
			Host.Run("stay Enemy1 Player");
			Host.Run("hit EnemyBullet(Clone) Player");
		}
		Assert.Null(Play.Find("Player"));
		// The fail screen comes about 2 s after the player is gone, offers retry but no next, and
		// leaves Unlock at 1.
		Host.Run("wait 2.1");
		Assert.True(Play.Shows("Level Failed"));
		Assert.True(Play.Shows("[retryIconTexture]"));
		Assert.False(Play.Shows("[nextIconTexture]"));
		Assert.Equal(1, PlayerPrefs.GetInt("Unlock", 1));
	}

	[Fact]
	public void ShieldStopsEnemyBulletsForFiveSeconds() {
		Play.Start("Level1");
		// A tap in this corner raises the shield with a 0:05 countdown and spends one of the 5
		// shields.
		Host.Run("tap 1200 700");
		GameObject shield = Play.Find("Shield");
		Assert.True(shield.activeInHierarchy);
		Assert.Equal("0:05", shield.GetComponent<TextMesh>().text);
		Assert.Equal(4, PlayerPrefs.GetInt("shields", 5));
		Host.Run("stay Enemy1 Player");
		// An enemy bullet entering the shield is destroyed.
		Host.Run("enter EnemyBullet(Clone) Shield");
		Assert.Equal(0, Count("EnemyBullet(Clone)"));
		// A tap while the shield is already up spends nothing.
		Host.Run("tap 1200 700");
		Assert.Equal(4, PlayerPrefs.GetInt("shields", 5));
		Host.Run("wait 5");
		Assert.False(shield.activeInHierarchy);
	}

	[Fact]
	public void NoShieldWithNoneLeft() {
		Play.Start("Level1");
		// With no shields left the tap raises nothing and the count stays at 0.
		PlayerPrefs.SetInt("shields", 0);
		Host.Run("tap 1200 700");
		Assert.False(Play.Find("Shield").activeInHierarchy);
		Assert.Equal(0, PlayerPrefs.GetInt("shields", 5));
	}

	[Fact]
	public void PauseFreezesAndEscapeAsksBeforeTheMenu() {
		Play.Start("Level1");
		// Pausing sets the time scale to 0 and the play button restores it to 1.
		Play.Tap("[pauseTexture]");
		Host.Run("wait 0.1");
		Assert.True(Play.Shows("Game Paused"));
		Assert.Equal(0, Time.timeScale);
		Play.Tap("[playIconTexture]");
		Assert.Equal(1, Time.timeScale);
		// Escape asks first; No resumes play and Yes loads the menu.
		Host.Run("key escape");
		Assert.True(Play.Shows("Are you sure you want to goto the Main Menu?"));
		Play.Tap("No");
		Assert.Equal(1, Time.timeScale);
		Host.Run("key escape");
		Play.Tap("Yes");
		Host.Run("wait 0.1");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void StoreFreezesPlayUntilBack() {
		Play.Start("Level1");
		Play.Tap("[shieldStoreTexture]");
		// The 2 s spent in the store do not run the clock: after Back and 1 s it shows 01:59, one
		// second off its 02:00 start.
		Host.Run("wait 2");
		Assert.True(Play.Shows("Buy 5 Shields"));
		Assert.Equal(0, Time.timeScale);
		Play.Tap("Back");
		Host.Run("wait 1");
		Assert.Equal("01:59", Play.LabelAt(490, 24));
	}

	[Fact]
	public void TimeRunningOutFailsTheLevel() {
		Play.Start("Level1");
		// After 119.9 s of the two-minute clock the label reads 00:01, and the fail screen is up
		// by 122.2 s.
		Host.Run("wait 119.9");
		Assert.Equal("00:01", Play.LabelAt(490, 24));
		Host.Run("wait 2.3");
		Assert.True(Play.Shows("Level Failed"));
	}

	[Fact]
	public void BulletOutlivesItsFirstWallHitAndNotItsSecond() {
		Play.Start("Level1");
		Host.Run("tap 800 300");
		// The first wall hit leaves the bullet alive and the second destroys it.
		Host.Run("hit PlayerBullet(Clone) Wall");
		Assert.Equal(1, Count("PlayerBullet(Clone)"));
		Host.Run("hit PlayerBullet(Clone) Wall");
		Assert.Equal(0, Count("PlayerBullet(Clone)"));
	}
}
