/*
 * Sends "OnErrorNoLife" with an action to one receiver, through a single shared message object.
 */
using UnityEngine;

[System.Serializable]
public class ErrorNoLife : UnityMessage
{
    public System.Action operation;
    private ErrorNoLife() :
            base("OnErrorNoLife")
    {
    }

    [System.NonSerialized]
    private static ErrorNoLife msg = new ErrorNoLife();
    public static void Send(System.Action operation, GameObject receiver, Component sender)
    {
        msg.operation = operation;
        // The sender must be a MonoBehaviour. The cast throws for any other Component.
        msg.Send((MonoBehaviour)sender, receiver);
    }
}
