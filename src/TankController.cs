/*
 * Turns the player's turret toward touches and fires from it. Each touch that begins outside the
 * joystick square casts a ray from the camera and turns the turret toward the hit point. It then
 * fires a bullet if the 0.8 second cooldown has passed. Turret and gun point are looked up by path
 * at start.
 */
using UnityEngine;

public class TankController : MonoBehaviour {
	
	public Rigidbody bullet;
	Transform turret;
	Transform gunPoint;
	float nextFire;
	Vector3 targetPos;
	float bulletSpeed = 150; 
	float fireRate = 0.8f;
	
	// Use this for initialization
	void Start () {
		turret = GameObject.Find("Player/PlayerTurret").transform;
		gunPoint = GameObject.Find("Player/PlayerTurret/playerGunPoint").transform;
	}
	
	// Update is called once per frame
	void Update () {
		
		int fingers = Input.touchCount;
   		for(int i = 0; i < fingers; i++) {
			
			Touch touch = Input.GetTouch(i);
			// Dont turn the turret when the touch takes place inside the joystick 
			if (checkTouchPosition(touch.position) && touch.phase == TouchPhase.Began) {
				moveTurret(touch.position);
				
				if(Time.time > nextFire) {
					nextFire = Time.time + fireRate;
					fireBullet(touch.position);
				}
				
			} 
			
      	}
		
	}
	
	void moveTurret(Vector2 position) {
		Ray ray = Camera.main.ScreenPointToRay(position);
		RaycastHit hit;
		
		// If the ray hits nothing the turret keeps its old aim, but a bullet is still fired.
		if (Physics.Raycast(ray, out hit)) 
		{
			targetPos.x = hit.point.x;
			// Using the tank's own height keeps the turret turning only horizontally.
			targetPos.y = transform.position.y;
			targetPos.z = hit.point.z;
			turret.LookAt(targetPos); 
		}
	}
	
	void fireBullet (Vector2 position) {
		Rigidbody bulletInst = (Rigidbody) Instantiate(bullet, gunPoint.position, turret.rotation);
		bulletInst.velocity = gunPoint.forward * bulletSpeed; 
  		// Recoil the turret gun
		animation.Play("Recoil");
	}
	
	bool checkTouchPosition (Vector2 position) {
		// Touch positions start at the bottom-left. For a 1000 px wide screen, w is 130 and the
		// joystick square spans 65 to 195 on both axes.
		float w = 0.13f * Screen.width;
		if (new Rect(w/2, w/2, w, w).Contains(position)) {
			return false;	
		}
		return true;
	}
}
