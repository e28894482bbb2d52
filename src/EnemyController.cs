/*
 * A stationary enemy turret that fires a bullet along the turret's forward direction while a
 * Player- or Tower-tagged collider stays inside its trigger. Firing is limited to one shot per two
 * seconds through nextFire. It stops once the game controller on "Main Camera" reports game over.
 */
using UnityEngine;

public class EnemyController : MonoBehaviour {
	
	public Rigidbody bullet;
	float nextFire;
	float fireRate = 2.0f;
	float bulletSpeed = 50;
	public Transform turret;
	public Transform gunpoint;
	
	LevelGameController levelGameController;
	TimerGameController timerGameController;
	
	// Use this for initialization
	void Start () {
		levelGameController = GameObject.Find("Main Camera").GetComponent<LevelGameController>();
		timerGameController = GameObject.Find("Main Camera").GetComponent<TimerGameController>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnTriggerStay (Collider target) {
		if (target.tag == "Player" && Time.time > nextFire && !isGameOver()) {
			// Strict comparison: a shot at Time.time 10.0 sets nextFire to 12.0, and the next shot
			// needs a time after 12.0.
			nextFire = Time.time + fireRate;
			Rigidbody bulletInst = (Rigidbody) Instantiate(bullet, gunpoint.position, turret.rotation);
			bulletInst.velocity = turret.forward * bulletSpeed; 
		}
		if (target.tag == "Tower" && Time.time > nextFire && !isGameOver()) {
			nextFire = Time.time + fireRate;
			Rigidbody bulletInst = (Rigidbody) Instantiate(bullet, gunpoint.position, turret.rotation);
			bulletInst.velocity = turret.forward * bulletSpeed; 
		}
	}
	
	/// <summary>
	/// With neither controller on the camera this returns false, and the enemy keeps firing.
	/// </summary>
	bool isGameOver() {
		bool value = false;
		if(levelGameController != null) {
			value = levelGameController.isGameOver();
		} else if (timerGameController != null) {
			value = timerGameController.isGameOver();
		}
		return value;
	}
	
}
