/*
 * Sends "OnErrorNoMoney" with an action to one receiver, through a single shared message object.
 */
using UnityEngine;

[System.Serializable]
public class ErrorNoMoney : UnityMessage
{
    public System.Action operation;
    private ErrorNoMoney() :
            base("OnErrorNoMoney")
    {
    }

    [System.NonSerialized]
    private static ErrorNoMoney msg = new ErrorNoMoney();
    /// <summary>
    /// Unlike ErrorNoLife.Send, the sender comes before the receiver here. The cast requires a
    /// MonoBehaviour.
    /// </summary>
    public static void Send(System.Action operation, Component sender, GameObject receiver)
    {
        msg.operation = operation;
        msg.Send((MonoBehaviour)sender, receiver);
    }
}
