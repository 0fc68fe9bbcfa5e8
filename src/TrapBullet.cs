/*
 * Pooled projectile that flies straight from where it is recycled and hits players. On each hit it
 * fires its event and returns itself to the pool once it is stopped, exceeds its range, or hits
 * with destroyOnHit set.
 */
using UnityEngine;
using System.Collections.Generic;

using System;

[Serializable]
[RequireComponent (typeof (AudioSource))]
public class TrapBullet : CommonBehaviour
{
	public float speed = 1.0f;
	
	public float range = 4.0f;	
	
	private List<GameObject> hit = new List<GameObject>();
	public String messageEvent = "attack";
	
	public LayerMask ignoreCollisions;
	public bool destroyOnHit = false;				
	
	private Vector3 startPosition;
	private Vector3 direction;
	public bool destroyOnCollision = false;				
	
	
	public ParticleSystem destroyFX = null;
	public ParticleSystem mainFX = null;		
	
	
	public AudioClip destroySound = null;
	
	private bool stop = false;
	private ObjectPool objectPool = null;
	private AudioSource sourceaudio = null;
	
	private void  Awake ()
	{
		hit = new List<GameObject>();
		sourceaudio = gameObject.GetComponent<AudioSource>();
	}
	
	/// <summary>
	/// Called when the pool reuses the bullet; the current position and forward axis become its
	/// origin and fixed flight direction.
	/// </summary>
	public virtual void  OnRecycle (ObjectPool where)
	{
		StopAllCoroutines();
		objectPool = @where;
		startPosition = transform.position;
		direction = transform.forward;
		mainFX.gameObject.SetActive(true);
		destroyFX.gameObject.SetActive(false);
		destroyFX.Clear();
		stop = false;
	}
	
	private void  OnTriggerEnter (Collider other)
	{	
		if (stop){return;}
		
		// << binds tighter than &, so this tests the collider's layer bit against the mask; zero
		// means the layer is not ignored.
		if ((1 << other.gameObject.layer & ignoreCollisions.value) == 0)
		{
		if ((other.gameObject.tag == "Player"))
		{
			// Hits are only collected here; Update fires the event and clears the list.
			hit.Add(other.gameObject);
		}
		else if (destroyOnCollision)
		{
			stop = true;
		}
		}
	}
	
	private void  Update ()
	{
		if (stop)
		{
			// mainFX being active acts as a once-only guard, so the sound and the delayed pool
			// release are scheduled a single time per stop.
			if ((mainFX.gameObject.activeSelf))
			{
				mainFX.gameObject.SetActive(false);
				destroyFX.gameObject.SetActive(true);
				
				//Play destroy sound;
				sourceaudio.PlayOneShot(destroySound);
				
				ExecuteDelayed(delegate 
				{	    
					objectPool.Free(gameObject);
				},
				destroyFX.duration);
			}
			return ;
		}
		
		// Moves speed units per second in world space. Example: speed 1 and range 4 reach the
		// range check after about four seconds.
		transform.Translate(Time.deltaTime * speed * direction,Space.World);
		
		
		if (hit.Count > 0)
		{
			// Each collected player gets messageEvent once per frame, and the list is cleared
			// afterwards so the same contact is not reported twice.
			foreach (GameObject go in hit)
			{
				FSMUtil.fireEvent(go, messageEvent);
			}
			
			if (destroyOnHit)
			{
				objectPool.Free(gameObject);
			}
			
			hit.Clear();
		}
		if (gameObject && Vector3.Distance(transform.position,startPosition) > range)
		{
			objectPool.Free(gameObject);
		}
	}
}
