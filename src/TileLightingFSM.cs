/*
 * A tile lighting state machine that adds nothing to FiniteStateMachine.
 */
using System;
using UnityEngine;

[System.Serializable]
public class TileLightingFSM : FiniteStateMachine {
    
	public TileLightingFSM(){}
}
