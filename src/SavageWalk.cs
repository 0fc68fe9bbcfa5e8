/*
 * Walks a character tile by tile along a node path held as a stack of tiles. Update moves toward
 * the top tile. Finish pops it once the distance stops shrinking, then aims at the next tile or
 * switches to the destination-reached behaviour. An inaccessible or impassable tile switches to
 * the static-collision behaviour. A dynamic collision enters a wait state whose callback returns
 * here once fewer than two dynamics share the tile.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class SavageWalk : CommonBehaviour {

	public Animator animator;
	public PathVisualizer pathVisualizer;
	public string triggerName;
	public float speed;
	public AnimationCurve motion;

    public CommonBehaviour targetSpottedBehaviour;
	public SavageWait dynamicCollisionBehaviour;
    public CommonBehaviour staticCollisionBehaviour;
	public CommonBehaviour destinationReachedBehaviour;

	private int triggerId;
	private Stack<Tile> path;
	private float distance;

	public SavageWalk() {
		triggerName = "WalkTrigger";
		speed = 2.0f;
		motion = AnimationCurve.Linear(0, 1, 1, 1);
		path = new Stack<Tile>();
	}

	public virtual void Awake() { triggerId = Animator.StringToHash(triggerName); }

	public override void OnBehaviourStart() {
        distance = Distance(path.Peek());
        animator.SetTrigger(triggerId);
		Walk();
	}

	public override void OnBehaviourStart(object arg0) {
		var nodes = arg0 as List<Node>;
		path.Clear();
		// Pushing reverses order: nodes A, B, C leave C on top, so C is walked to first.
		foreach(Node node in nodes) path.Push(node.SelectedTile);
        OnBehaviourStart();
	}

	public override void OnBehaviourStop() { animator.ResetTrigger(triggerId); }

	private void Walk() {
        var destination = path.Peek();
        transform.forward = Direction(destination);
        distance = Distance(destination);
	}

	public virtual void Update() {
		if (Time.timeScale <= 0) return;
        var current = TileUtil.tileFromPosition(transform.position);
		var destination = path.Peek();
		
		// if the current tile is valid check if dest is accessible one
		if (destination == current || current.isAccessibleTile(destination)) {
			if (!destination.impassable) {
				pathVisualizer.SetPath(path, 2);
				Step(destination);
				Finish(destination);
				return;
			}
		}
        ChangeBehaviour(staticCollisionBehaviour);
	}

	private void Step(Tile destination) {
		float animTime = animator.GetCurrentAnimatorStateInfo(0).normalizedTime;
		// Speed is scaled by the motion curve at the animation's normalized time. The default
		// curve is 1 across 0 to 1.
		float moveTime = Time.deltaTime * speed * motion.Evaluate(animTime);
		transform.position += moveTime * Direction(destination);
	}

	private void Finish(Tile destination) {
        float dist = Distance(destination);
        // Reaching or passing the tile makes the distance stop shrinking. For example, 0.3 then
        // 0.1 keeps walking, but 0.1 then 0.2 pops the tile.
        if (dist >= distance) {
            path.Pop();
            if(path.Count < 1)
                ChangeBehaviour(destinationReachedBehaviour);
            else
                Walk();
		} else
			distance = dist;
	}

    public virtual void OnDynamicCollisionEnter(DynamicCollision dynamic) {
        if (!enabled) return;
        if (dynamic.gameObject != gameObject) return;
        // The wait state calls this Action every interval until the tile is nearly free.
        ChangeBehaviour(dynamicCollisionBehaviour, new Action(() => {
            Tile tile = TileUtil.tileFromPosition(transform.position);
            if(tile.dynamicsCount < 2)
                dynamicCollisionBehaviour.ChangeBehaviour(this);
        } ));
    }

    public virtual void OnTargetSpotted(GameObject target) {
        if (enabled) ChangeBehaviour(targetSpottedBehaviour, target);
    }

}
