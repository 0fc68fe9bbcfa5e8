/*
 * Only stores a teleportObject reference, set in the inspector. Main has an empty body.
 */
using UnityEngine;

[System.Serializable]
public class TeleportFlag : MonoBehaviour
{
    public GameObject teleportObject;
    public TeleportFlag()
    {
    }

    public virtual void Main()
    {

    }
}
