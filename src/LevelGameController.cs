/*
 * Holds round state for level mode. A one-second coroutine counts gameTime down, kills are counted
 * against the number of Enemy-tagged objects found at start, and the player has three lives. The
 * game ends when time runs out, every counted enemy is killed, or lives reach zero. Bullets and
 * enemies call into it, and the GUI polls isGameOver.
 */
using UnityEngine;
using System.Collections;

public class LevelGameController : MonoBehaviour {
	
	bool gameover;
	int enemyKillCount;
	int totalEnemyCount;
	int lives = 3;
	bool playerDead;
	
	public int gameTime = 120;
	public GameObject shield;
	public TextMesh shieldText;
	bool isShieldActive;
	
	// Use this for initialization
	void Start () {
		
		Time.timeScale = 1;
		// Counted once, so enemies spawned later are not part of the total.
		totalEnemyCount = GameObject.FindGameObjectsWithTag("Enemy").Length;
		StartCoroutine("countdown");
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	IEnumerator countdown(){
		while(!gameover){
			yield return new WaitForSeconds(1);
			// WaitForSeconds runs on scaled time, so with timeScale 0 the countdown halts; 120
			// means about two minutes of unpaused play.
			gameTime--;
			if(gameTime <= 0){
				gameover = true;	
			}
		}
	}
	
	public bool isGameOver(){
		return gameover;	
	}
	
	public void setEnemyKillCount(){
		enemyKillCount++;
		// Exact equality: the kill that makes the count equal the total ends the game.
		if(totalEnemyCount == enemyKillCount){
			gameover = true;	
		}
	}
	
	public int getEnemyAliveCount(){
		return totalEnemyCount - enemyKillCount;	
	}
	
	public bool isPlayerDead () {
		return playerDead;
	}
	
	public void activateShield () {
		if(isShieldActive) {
			return;	
		}
		// Shield charges persist in PlayerPrefs, starting at 5, and each activation spends one.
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
	
	/// <summary>
	/// Called by enemy bullets; the third hit sets both gameover and playerDead.
	/// </summary>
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
