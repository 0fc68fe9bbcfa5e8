/*
 * Passes its key object to any Player-tagged collider entering, via a useItem message.
 */
using UnityEngine;

[System.Serializable]
public class ItemTrap : MonoBehaviour
{
	public GameObject key;
	
	public virtual void OnTriggerEnter (Collider other)
	{
		if(other.gameObject.tag == "Player")
	    	other.gameObject.SendMessage ("useItem", key);
	}
}
