/*
 * Patrols a cycle of waypoint tiles, switching between walk, wait and sleep behaviours. Each start
 * asks the pathfinder for a route to the current waypoint. A route goes to the walk behaviour. An
 * empty route goes to the wait behaviour with WaitUpdate as its periodic callback. WaitUpdate and
 * SleepUpdate each advance the shared waypoint index and retry until a route appears.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class SavagePatrol : CommonBehaviour {

	public Animator animator;
	public SearchPathComponent pathfinder;
	public GameObject eyes;
	public Tile[] waypoints;
	public bool forcePath;

	public CommonBehaviour targetSpottedBehaviour;
	public CommonBehaviour walkBehaviour;
	public CommonBehaviour waitBehaviour;
	public CommonBehaviour sleepBehaviour;
	public AudioClip[] noPathAudio;

	private int triggerId;
	private int waypoint = 0;
	private int waitCount = 0;

	public virtual void Awake() { }

	public virtual void Start() { OnBehaviourStart(); }

	public override void OnBehaviourStart() {
		var current = TileUtil.tileFromPosition(transform.position);
		// Standing on the target waypoint advances the index with wrap-around: with 3 waypoints,
		// index 2 becomes 0. It also clears the wait counter.
		if (current == waypoints[waypoint]) {
			waypoint = waypoint >= waypoints.Length - 1 ? 0 : waypoint + 1;
			waitCount = 0;
		}
		eyes.SetActive(true);
        StartPatrol(current);
	}

	private void StartPatrol(Tile tile) {
        var path = pathfinder.StartSearch(tile, waypoints[waypoint], forcePath);
        // WaitUpdate is passed as the argument so that SavageWait calls it every updateInterval to
        // retry.
        if (path.Count < 1)
            ChangeBehaviour(waitBehaviour, new Action(WaitUpdate));
        else
            ChangeBehaviour(walkBehaviour, path);
	}

    private void WaitUpdate() {
        waypoint = waypoint >= waypoints.Length - 1 ? 0 : waypoint + 1;
        ++waitCount;
        Tile tile = TileUtil.tileFromPosition(transform.position);
        List<Node> path = pathfinder.StartSearch(tile, waypoints[waypoint], forcePath);
        if(path.Count > 0)
            waitBehaviour.ChangeBehaviour(walkBehaviour, path);
        else {
            // waitCount only resets on reaching a waypoint. With 4 waypoints, the fourth failed
            // retry since then moves to sleep.
            if(waitCount >= waypoints.Length)
                waitBehaviour.ChangeBehaviour(sleepBehaviour, new Action(SleepUpdate));
        }
    }

    private void SleepUpdate() {
        waypoint = waypoint >= waypoints.Length - 1 ? 0 : waypoint + 1;
        Tile tile = TileUtil.tileFromPosition(transform.position);
        List<Node> path = pathfinder.StartSearch(tile, waypoints[waypoint], forcePath);
        if(path.Count > 0)
            sleepBehaviour.ChangeBehaviour(walkBehaviour, path);
    }

	public virtual void OnTargetSpotted(GameObject target) {
		if (enabled) ChangeBehaviour(targetSpottedBehaviour, target);
	}
}
