/*
 * Acts as a pressure plate that counts colliders inside its trigger. The first to enter fires
 * OnPush on its own state machine, toggles a pushed flag and forwards that flag to every linked
 * object. The last to leave fires OnRelease. Magic activation fires OnMagic, deletes children
 * through a broadcast, and, once the Magic state is entered, sends Magic to the linked objects.
 */
using System;
using System.Linq.Expressions;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(TriggerAnimationFSM))]
public class TriggerTile :
	SimpleTrap
{
	
	#region FIELDS
	const string TRIGGER_TILE_TAG = "Trigger";

	public GameObject[] linkedObjects;
	public ItemColor triggerColor = ItemColor.NONE_COLOR;
	public AudioClip triggerPopAudio;
	public AudioClip triggerPushAudio;

	bool mIsPushed = false;
	/// <summary>
	/// Only the 0→1 and 1→0 transitions act, so several bodies standing on the plate count as one
	/// press.
	/// </summary>
	int mInputCount = 0;

	#endregion //FIELDS
	
	public void Start()
	{
		//HOT FIX: Always assign tag at start and create audio source when init
		transform.tag = TRIGGER_TILE_TAG;

		if(this.gameObject.GetComponent<AudioSource>() == null)
			this.gameObject.AddComponent(typeof(AudioSource));
	}

	public override void OnTriggerEnter(Collider other)
	{
		mInputCount++;
		if(mInputCount == 1)
		{
			FSMUtil.fireEvent(gameObject, "OnPush");
			fireTriggerEvent();
			PlayOneShot(triggerPushAudio);
		}
	}
	
	public override void OnTriggerExit(Collider other)
	{
		mInputCount--;
		if (mInputCount == 0)
		{
			FSMUtil.fireEvent(gameObject, "OnRelease");
			audio.PlayOneShot(triggerPopAudio);
		}
	}

	void fireTriggerEvent()
	{
		// The flag flips on every press, so linked objects get true on the first press, false on
		// the second, and so on.
		mIsPushed = !mIsPushed;
		if (linkedObjects != null)
			foreach (GameObject linkTo in linkedObjects) 
				if (linkTo)
					fireTrapEvent(linkTo, mIsPushed);
	}

	void fireTriggerEvent(string @event)
	{
		if (linkedObjects != null)
			foreach (GameObject linkTo in linkedObjects) 
				if (linkTo)
					fireTrapEvent (linkTo, @event);
	}

	public virtual void magicItemActivated() {
		FSMUtil.fireEvent(gameObject, "OnMagic");
		// BroadcastMessage reaches this object and all its children.
		gameObject.BroadcastMessage ("deleteObject", SendMessageOptions.DontRequireReceiver);
	}

	public virtual void onEnterStateMagicUsed() {
		fireTriggerEvent("Magic");
	}
}
