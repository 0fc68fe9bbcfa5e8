/*
 * On entry, turns the parent a quarter turn and sends rotateTrap to each linked object; entry and
 * exit play matching animations.
 */
using UnityEngine;

[System.Serializable]
public class RotateTrigger : MonoBehaviour {
	public GameObject[] linkedObjects;
	public ItemColor triggerColor = ItemColor.NONE_COLOR;
	public bool isLeftRotation = false;

	public virtual void Start ()
	{
	
	}

	public virtual void OnTriggerEnter (Collider other)
	{
		playAnimation("enabled");
		// isLeftRotation false turns -90 degrees about Y; true turns +90.
		transform.parent.Rotate(new Vector3(0, (isLeftRotation == false) ? -90 : 90, 0));
		foreach(GameObject obj in linkedObjects)
			obj.BroadcastMessage("rotateTrap", SendMessageOptions.DontRequireReceiver);
	}

    public virtual void OnTriggerExit (Collider other)
    {
		playAnimation("disabled");
	}
	
	public virtual void playAnimation (string name)
	{
	    if (animation)
	    {
			// A speed of -1 plays the disabled clip in reverse.
			if (name == "disabled")
				animation["disabled"].speed = -1;
	    	animation.Play(name);
	    }
	}
}
