/*
 * Broadcasts playOpenDoorAnimation to this object and its children when anything enters the
 * trigger, and playCloseDoorAnimation when it leaves; here a receiver is required.
 */
using UnityEngine;

[System.Serializable]
public class DoorTrigger : MonoBehaviour
{
    public virtual void OnTriggerEnter()
    {
        gameObject.BroadcastMessage("playOpenDoorAnimation");
    }

    public virtual void OnTriggerExit()
    {
        gameObject.BroadcastMessage("playCloseDoorAnimation");
    }
}
