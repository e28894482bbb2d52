/*
 * A player bullet that plays its impact sound when enabled and destroys itself once health reaches
 * zero. Walls cost 50 health, while towers and enemies cost 100. Hitting an enemy spawns a blast
 * at the enemy and destroys both the enemy and the bullet. It then credits one kill to the level
 * controller or, failing that, the timer controller.
 */
using UnityEngine;

public class PlayerBullet : MonoBehaviour {

	LevelGameController levelGameController;
	TimerGameController timerGameController;
	public GameObject bulletBlast;
	public AudioClip bulletBlastSound;
	private bool isSound;
	/// <summary>
	/// 100 health means one wall contact is survived and the second destroys the bullet.
	/// </summary>
	private int health = 100;
	
	// Use this for initialization
	void Start () {
	
		levelGameController = GameObject.Find("Main Camera").GetComponent<LevelGameController>();		
		timerGameController = GameObject.Find("Main Camera").GetComponent<TimerGameController>();		
		
		isSound = PlayerPrefs.GetInt("isSound", 1) == 1 ? true : false; 
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnCollisionEnter (Collision collision) {
		if (isSound) {
			AudioSource.PlayClipAtPoint(bulletBlastSound, collision.gameObject.transform.position);
		}
		
		if (collision.gameObject.tag == "Wall") {
			
			health -= 50;
			if (health <= 0) {
				Destroy(gameObject);
			}
			
		} else if (collision.gameObject.tag == "Tower") {
			
			health -= 100;
			if (health <= 0) {
				Destroy(gameObject);
			}
			
		} else if (collision.gameObject.tag == "Enemy") {
			
			health -= 100;
			if (health <= 0) {
				
				Instantiate(bulletBlast, collision.gameObject.transform.position, collision.gameObject.transform.rotation);
				Destroy(collision.gameObject);
				// Unity's Destroy takes effect at the end of the frame, so the kill report below
				// still runs.
				Destroy(gameObject);
				if (levelGameController != null) {
					levelGameController.setEnemyKillCount();
				} else if (timerGameController != null) {
					timerGameController.setEnemyKillCount();
				}
			}
		}
	}
}
