/*
 * Gates teleports by movement state: entering Run allows them only when the path has more than two
 * entries, leaving Run forbids them, and allowTeleportation overrides. An allowed teleport fires
 * Idle, moves here and drops any carried totem.
 */
using UnityEngine;

[System.Serializable]
public class TeleportableObject : MonoBehaviour {
	
	private bool mAllowTeleportation;
	
	public TeleportableObject(){
		mAllowTeleportation = true;
	}
	
	public virtual void onEnterStateRun() {
		if (gameObject.GetComponent<PathManager>().path.Count > 2) {
			mAllowTeleportation = true;
		}
	}
	
	public virtual void onLeaveStateRun() {
		mAllowTeleportation = false;	
	}
	
	public virtual void teleportTo(Transform destination) {
		if (mAllowTeleportation) {
			FSMUtil.fireEvent (gameObject, "Idle");
			transform.position = destination.position;
			
			if (this.GetComponent<TotemMoving>()) {
				GetComponent<TotemMoving>().totem = null;
			}
		
		}
	}
	
	public virtual void allowTeleportation(bool canTeleport) {
		mAllowTeleportation = canTeleport;
	}
	
	public virtual void Main () {}
}
