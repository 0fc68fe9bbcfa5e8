/*
 * Sends a named event to a GameObject, preferring its FiniteStateMachine and falling back to a
 * broadcast message.
 */
using UnityEngine;

[System.Serializable]
public class FSMUtil
{
    public FSMUtil()
    {
    }


    public static void fireEvent(GameObject gameObject, string @event)
    {
        FiniteStateMachine fsm = gameObject.GetComponent<FiniteStateMachine>();
        if (fsm != null)
        {
            fsm.fireEvent(@event);
        }
        else
        {
            // DontRequireReceiver means an object that has no handler for the event is ignored
            // without an error.
            gameObject.SendMessage(@event, SendMessageOptions.DontRequireReceiver);
        }
    }
}
