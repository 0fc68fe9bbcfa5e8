/*
 * Drives a string-keyed state machine. addTransition fills a table that maps each state to the
 * events it accepts and their target states. fireEvent follows that table and tells the game
 * object's components by sending onLeaveState plus the old state name and onEnterState plus the
 * new one.
 */
using System;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class FiniteStateMachine : CommonBehaviour
{
    /// <summary>
    /// Maps a from-state to a Hashtable that maps an event to a target state.
    /// </summary>
    Hashtable mTransitions;
    string mCurrentState;

    public FiniteStateMachine ()
    {
        mTransitions = new Hashtable ();
    }

    #region CommonBehaviour implementation

    public virtual void fireEvent (string @event)
    {
        // An event with no transition from the current state does nothing. On a match, the leave
        // message carries the new state and the enter message carries the previous one. The state
        // is updated between them, so an enter handler that fires another event starts from the
        // new state.
        string state = getTransition (@event);
        if (state != null) {
            string prevState = mCurrentState;
            gameObject.SendMessage ("onLeaveState" + mCurrentState,
                                    state,
                                    SendMessageOptions.DontRequireReceiver);
            mCurrentState = state;
            gameObject.SendMessage ("onEnterState" + state,
                                    prevState,
                                    SendMessageOptions.DontRequireReceiver);
        }
    }

    #endregion

    string getTransition (string @event)
    {
        string state = null;
        // A null state has no lookup, since a Hashtable rejects a null key, so no event matches
        // before a state is set.
        if (mCurrentState != null) {
            Hashtable hash = mTransitions [mCurrentState] as Hashtable;
            if (hash != null) {
                state = hash [@event] as string;
            }
        }
        return state;
    }

    // Getters/setters

    public virtual string state {
        get {
            return mCurrentState;
        }
        protected set {
            mCurrentState = value;
        }
    }
    #region Transitions

    public virtual void addTransition (string fromState, string byEvent, string toState)
    {
        Hashtable hash = mTransitions [fromState] as Hashtable;
        if (hash == null) {
            hash = new Hashtable ();
            mTransitions [fromState] = hash;
        }
        // Adding the same state and event pair again replaces the earlier target.
        hash [byEvent] = toState;
    }
    #endregion
}
