/*
 * Sends an "OnMagicUse" message with no payload to one receiver, through a shared instance. Only
 * the sender is carried.
 */
using UnityEngine;

[System.Serializable]
public class MagicUse : UnityMessage
{
    private MagicUse() :
            base("OnMagicUse")
    {
    }

    [System.NonSerialized]
    private static MagicUse msg = new MagicUse();
    public static void send(MonoBehaviour sender, GameObject receiver)
    {
        msg.Send(sender, receiver);
    }
}
