/*
 * Holds round state for the timed mode. A 60-second countdown runs alongside a kill counter with
 * no target, three player lives and five tower lives. The game ends when time runs out, the
 * player's lives reach zero, or the tower is destroyed. Enemy and player bullets call playerHit,
 * towerhit and setEnemyKillCount, and TimerGameplayGUI reads the counters for its HUD. Shield
 * activation spends a stored PlayerPrefs charge.
 */
using UnityEngine;
using System.Collections;

public class TimerGameController : MonoBehaviour {
	
	bool gameover;
	int enemyKillCount;
	int lives = 3;
	/// <summary>
	/// The tower takes five counted hits before it is destroyed.
	/// </summary>
	int towerLives = 5;
	bool playerDead;
	
	public int gameTime = 60;
	public GameObject shield;
	public TextMesh shieldText;
	
	bool towerDestroyed;
	bool isShieldActive;
	
	// Use this for initialization
	void Start () {
		Time.timeScale = 1;
		StartCoroutine("countdown");
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	IEnumerator countdown(){
		while(!gameover){
			yield return new WaitForSeconds(1);
			gameTime--;
			if(gameTime <= 0){
				gameover = true;	
			}
		}
	}
	
	public bool isGameOver(){
		return gameover;	
	}
	
	/// <summary>
	/// Only counts upward; unlike level mode, reaching any number of kills never ends the game.
	/// </summary>
	public void setEnemyKillCount(){
		enemyKillCount++;
	}
	
	public int getEnemyKillCount(){
		return enemyKillCount;	
	}
	
	public bool isPlayerDead () {
		return playerDead;
	}
	
	public bool isTowerDestroyed () {
		return towerDestroyed;
	}
	
	public void towerhit () {
		towerLives--;
		// The fifth hit sets towerDestroyed and gameover together.
		if (towerLives <= 0) {
			towerDestroyed = true;
			gameover = true;
		}
	}
	
	public int getTowerLivesLeft () {
		return towerLives;
	}
	
	public void activateShield () {
		if(isShieldActive) {
			return;	
		}
		int count = PlayerPrefs.GetInt("shields", 5);
		if (count > 0) {
			PlayerPrefs.SetInt("shields", --count);
			shield.SetActive (true); 
			StartCoroutine("shieldCountdown");
		}
	}
	
	IEnumerator shieldCountdown() {
		isShieldActive = true;
		int shieldTime = 5;
		// Trace: the label shows 0:05 down to 0:00, a second apart. The shield hides when
		// shieldTime reaches 0, but isShieldActive clears a second later, when it reaches -1.
		while (shieldTime >= 0) {
			// 0:00
			shieldText.text = "0:0"+shieldTime;
			yield return new WaitForSeconds (1);
			shieldTime--;
			if (shieldTime <= 0) {
				shield.SetActive (false);	
			}
		}   
		
		isShieldActive = false;
	}
	
	public void playerHit () {
		lives--;
		if (lives <= 0) {
			gameover = true;	
			playerDead = true;
		}
	}
	
	public int getLivesLeft () {
		return lives;	
	}
	
}
