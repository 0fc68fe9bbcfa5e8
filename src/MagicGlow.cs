/*
 * Sends "OnMagicGlow" with an on/off state to each given object, through one shared instance.
 * MagicObject.OnMagicGlow is one receiver.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class MagicGlow : UnityMessage
{
    public bool state;
    private MagicGlow() :
            base("OnMagicGlow")
    {
    }

    [System.NonSerialized]
    private static MagicGlow msg = new MagicGlow();
    public static void SendAll(MonoBehaviour sender, IEnumerable<GameObject> receivers, bool state)
    {
        msg.state = state;
        msg.SendAll(sender, receivers);
    }
}
