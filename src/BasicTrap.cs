/*
 * Passes trigger entry and exit on to the colliding object as onTileEnter and onTileExit messages
 * that carry this trap's GameObject. Objects with no such handler are skipped, because a receiver
 * is not required.
 */
using UnityEngine;

[System.Serializable]
public class BasicTrap : CommonBehaviour
{
    public virtual void OnTriggerEnter(Collider other)
    {
        other.gameObject.SendMessage("onTileEnter", gameObject, SendMessageOptions.DontRequireReceiver);
    }

    public virtual void OnTriggerExit(Collider other)
    {
        other.gameObject.SendMessage("onTileExit", gameObject, SendMessageOptions.DontRequireReceiver);
    }
}
