/*
 * Base for named messages sent through Unity's SendMessage and BroadcastMessage, passing itself so
 * receivers can read its fields and sender. Send, SendAll and Broadcast skip objects with no
 * handler; the Force variants require one, so Unity logs an error when none exists. Subclasses
 * keep one static instance, so each send overwrites the fields and sender, and a receiver that
 * keeps the object sees later values.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class UnityMessage
{
    /// <summary>
    /// The default holds only until the constructor assigns the name.
    /// </summary>
    private string _name = "anonymous";
    private MonoBehaviour _sender;
    protected UnityMessage(string name)
    {
        _name = name;
    }

    public virtual string name
    {
        get
        {
            return _name;
        }
    }

    public virtual MonoBehaviour sender
    {
        get
        {
            return _sender;
        }
    }

    public virtual void Send(MonoBehaviour sender, GameObject receiver)
    {
        _sender = sender;
        // SendMessage calls handlers at once, so sender and fields stay as set for the handler's
        // duration.
        receiver.SendMessage(name, this, SendMessageOptions.DontRequireReceiver);
    }

    public virtual void SendAll(MonoBehaviour sender, IEnumerable<GameObject> receivers)
    {
        _sender = sender;
        // Every receiver gets the same object.
        foreach (GameObject go in receivers)
        {
            go.SendMessage(name, this, SendMessageOptions.DontRequireReceiver);
        }
    }

    public virtual void Broadcast(MonoBehaviour sender, GameObject receiver)
    {
        _sender = sender;
        // Reaches the receiver and all of its children.
        receiver.BroadcastMessage(name, this, SendMessageOptions.DontRequireReceiver);
    }

    public virtual void ForceSend(MonoBehaviour sender, GameObject receiver)
    {
        _sender = sender;
        receiver.SendMessage(name, this, SendMessageOptions.RequireReceiver);
    }

    public virtual void ForceSendAll(MonoBehaviour sender, IEnumerable<GameObject> receivers)
    {
        _sender = sender;
        foreach (GameObject go in receivers)
        {
            go.SendMessage(name, this, SendMessageOptions.RequireReceiver);
        }
    }

    public virtual void ForceBroadcast(MonoBehaviour sender, GameObject receiver)
    {
        _sender = sender;
        receiver.BroadcastMessage(name, this, SendMessageOptions.RequireReceiver);
    }
}
