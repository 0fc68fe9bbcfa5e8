/*
 * Moves a projectile in a straight line along its starting forward direction and fires
 * messageEvent on each Player it touches. Hits collected by the trigger are delivered in the next
 * Update, after which the projectile may be destroyed; it is also destroyed after travelling
 * farther than range or, with destroyOnCollision, after touching any other non-ignored object.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[System.Serializable]
public class IndianBullet : CommonBehaviour {
    
    public IndianBullet(){
		speed = 1.0f;
		range = 4.0f;
		messageEvent = "attack";
	}
	
	public float speed;
	public float range;
	public LayerMask ignoreCollisions;
	public bool destroyOnHit;
	public string messageEvent;
	public bool destroyOnCollision;
	
	Vector3 startPosition;
	Vector3 direction;
	
	List<GameObject> hit;
	bool stop;
	
	void Start () {
		startPosition = transform.position;
		hit = new List<GameObject>();
		direction = transform.forward;
	}
	
	void OnTriggerEnter(Collider other) {
		if (stop) {
			return;
		}
		
		// Tests the bit for the other object's layer, e.g. layer 8 checks 256 against the mask; a
		// set bit means the collider is ignored.
		if ((1 << other.gameObject.layer & ignoreCollisions.value) == 0) {
			if (other.gameObject.tag == "Player") {
				hit.Add (other.gameObject);
			} else if (destroyOnCollision) {
				stop = true;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (stop) {
			Destroy(gameObject);
			return;
		}
		
		transform.Translate(Time.deltaTime * speed * direction, Space.World);
		
		// Each collected player gets messageEvent once and the list is cleared, so a player is hit
		// again only on a new trigger entry.
		if (hit.Count > 0) {	
			foreach (GameObject item in hit) {	
				FSMUtil.fireEvent(item, messageEvent);
			}
			
			if (destroyOnHit)
				Destroy (gameObject);
				
			hit.Clear();
		}
		
		if (gameObject && (Vector3.Distance(transform.position, startPosition) > range))
		{
			Destroy (gameObject);	
		}
	}
}
