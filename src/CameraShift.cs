/*
 * Sends an "OnCameraShift" message carrying either an offset or a clear flag. Every send reuses
 * one static instance.
 */
using UnityEngine;

[System.Serializable]
public class CameraShift : UnityMessage
{
    public Vector3 shift;
    public bool clear;
    private CameraShift() :
            base("OnCameraShift")
    {
    }

    [System.NonSerialized]
    private static CameraShift msg = new CameraShift();
    public static void Send(MonoBehaviour sender, GameObject receiver, Vector3 shift)
    {
        msg.shift = shift;
        // Resetting clear stops a shift send from carrying a clear flag left over from an earlier
        // send.
        msg.clear = false;
        msg.Send(sender, receiver);
    }

    public static void Send(MonoBehaviour sender, GameObject receiver, bool clear)
    {
        // This overload zeroes the shift, so receivers see only the flag.
        msg.shift = Vector3.zero;
        msg.clear = clear;
        msg.Send(sender, receiver);
    }
}
