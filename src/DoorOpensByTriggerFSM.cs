/*
 * A two-state machine for a trigger door, starting in Closed. While the door is closed, any
 * collider entering the trigger receives an ItemOrTriggerTrapEnter event. The Opened enter and
 * leave hooks keep mDoorClosed in step with the state.
 */
using System;
using UnityEngine;

[System.Serializable]
public class DoorOpensByTriggerFSM : FiniteStateMachine
{
	protected bool mDoorClosed;

    public DoorOpensByTriggerFSM()
    {
        mDoorClosed = true;
    }

    public virtual void Awake()
    {
        state = "Closed";

        // DoorTriggerEnter moves Closed to Opened, and DoorTriggerExit moves Opened back to
        // Closed.
        addTransition("Closed", "DoorTriggerEnter", "Opened");
        addTransition("Opened", "DoorTriggerExit", "Closed");
    }

    public virtual void OnTriggerEnter(Collider other)
    {            
        if (mDoorClosed)
            FSMUtil.fireEvent(other.gameObject, "ItemOrTriggerTrapEnter");        
    }

    public virtual void onEnterStateOpened()
    {
        mDoorClosed = false;
    }

    public virtual void onLeaveStateOpened()
    {
        mDoorClosed = true;
    }
}
