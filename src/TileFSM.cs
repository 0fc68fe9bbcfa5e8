/*
 * Sets up a tile's state machine, which starts in Default and moves to DoorBlocked, PlayerHasKey
 * or TriggerPressed on the matching events.
 */
using System;
using UnityEngine;

[System.Serializable]
public class TileFSM : FiniteStateMachine {
       
    public TileFSM() {}
    
	// Use this for initialization
	public virtual void Awake () {
        state = "Default";
        addTransition("Default", "OnDoorBlocked", "DoorBlocked");
        addTransition("Default", "OnPlayerHasKey", "PlayerHasKey");
		addTransition("Default", "OnTriggerPressed", "TriggerPressed");
	}
}
