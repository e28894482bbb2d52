/*
 * An enemy bullet that plays its impact sound, when sound is on, and loses health according to the
 * tag of whatever it strikes, destroying itself once health reaches zero. Shield, tower and player
 * contacts each cost 100, so one of them is always fatal. Tower and player hits are reported to
 * whichever game controller sits on "Main Camera". The struck object is destroyed once that
 * controller reports no lives left.
 */
using UnityEngine;

public class EnemyBullet : MonoBehaviour {

	LevelGameController levelGameController;
	TimerGameController timerGameController;
	public GameObject bulletBlast;
	public AudioClip bulletBlastSound;
	private bool isSound;
	/// <summary>
	/// Starts at 100; a wall costs 50, so the bullet survives its first wall contact and is
	/// destroyed on the second.
	/// </summary>
	private int health = 100;
	
	// Use this for initialization
	void Start () {
		
		levelGameController = GameObject.Find("Main Camera").GetComponent<LevelGameController>();
		timerGameController = GameObject.Find("Main Camera").GetComponent<TimerGameController>();
		
		// PlayerPrefs "isSound" defaults to 1, so sound stays on unless a different value was
		// stored.
		isSound = PlayerPrefs.GetInt("isSound", 1) == 1 ? true : false; 
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter (Collider collider) {
		if (isSound) {
			AudioSource.PlayClipAtPoint(bulletBlastSound, collider.gameObject.transform.position);
		}
		if(collider.gameObject.tag == "Shield") {
			health -= 100;
			
			if (health <= 0) {
				Destroy(gameObject);
			}
		}
	}
	
	void OnCollisionEnter (Collision collision) {
		
		if (isSound) {
			AudioSource.PlayClipAtPoint(bulletBlastSound, collision.gameObject.transform.position);
		}
		
		if (collision.gameObject.tag == "Wall") {
			health -= 50;
			
			if (health <= 0) {
				Instantiate(bulletBlast, collision.gameObject.transform.position, collision.gameObject.transform.rotation);
				Destroy(gameObject);
			}
		} else if (collision.gameObject.tag == "TimerHero") {
			health -= 50;
			// Unlike the other tags, the blast appears on every TimerHero hit, not just the
			// destroying one.
			Instantiate(bulletBlast, collision.gameObject.transform.position, collision.gameObject.transform.rotation);
			
			if (health <= 0) {
				Destroy(gameObject);
			}
		} else if (collision.gameObject.tag == "Tower") {
			health -= 100;
			
			if (health <= 0) {
				Instantiate(bulletBlast, collision.gameObject.transform.position, collision.gameObject.transform.rotation);
				Destroy(gameObject);
				
				// Health never rises above 100, so a tower contact always reaches zero and always
				// counts as one tower hit.
				if (timerGameController != null) {
					timerGameController.towerhit();
				}
			}
			
			// Runs after towerhit, so the hit that drops tower lives to zero also removes the
			// tower object.
			if (timerGameController != null && timerGameController.getTowerLivesLeft() <= 0) {
				Destroy(collision.gameObject);	
			}
			
		} else if (collision.gameObject.tag == "Player") {
			health -= 100;
			
			if (health <= 0) {
				Instantiate(bulletBlast, collision.gameObject.transform.position, collision.gameObject.transform.rotation);
				Destroy(gameObject);
				
				// The level controller takes precedence; the timer controller is used only when
				// the camera has no level controller.
				if(levelGameController	!= null) {
					levelGameController.playerHit();	
				} else if (timerGameController != null) {
					timerGameController.playerHit();
				}
			}
			
			
			
			if(levelGameController	!= null) {
				if(levelGameController.getLivesLeft() <= 0) {
					Destroy(collision.gameObject);	
				}
			} else if (timerGameController != null && timerGameController.getLivesLeft() <= 0) {
				Destroy(collision.gameObject);	
			}
		}
		
	}
}
