/*
 * Fires a pooled bullet with a sound and charge effect every delaySeconds. At start it sets its
 * own tile's cost to the blocked value.
 */
using System;
using UnityEngine;

[Serializable]
public class ShootingTrap : CommonBehaviour
{
	public ObjectPool bulletPool;
	public float delaySeconds = 2.0f;
	public AudioClip shootAudio;
	
	public float startDelay = -1;
	
	public ParticleSystem chargeEffect;
	public float chargeEffect_delay;
	
	private float timestamp;
	
	void Start ()
	{
		timestamp = Time.time + StartDelay ();
		
		// Modify Cost
		Tile tile = TileUtil.tileFromPosition(this.transform.position);		
		tile.tileCost = Tile.BLOCKED_TILE;
		
		chargeEffect.Play();
	}
	
	void Update ()
	{
		// A shot fires only once strictly more than delaySeconds have passed.
		if(Time.time - timestamp <= delaySeconds) return;
		timestamp = Time.time;
		if(chargeEffect.isPlaying)
			chargeEffect.Simulate(0, true, true);
		bulletPool.Instantiate(transform.position, transform.rotation);
		this.audio.PlayOneShot(shootAudio);
		chargeEffect.Play();
	}
	
	private float StartDelay ()
	{
		// A negative startDelay gives 0. Zero picks a random delay up to delaySeconds. A positive
		// value is used unchanged.
		return startDelay >= 0 ? startDelay != 0 ? startDelay : UnityEngine.Random.Range(0, delaySeconds) : 0;
	}
}
