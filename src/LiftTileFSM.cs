using UnityEngine;

/**
 * This class is a State Machine with 2 states: AtTop & AtDown, and to change
 * each other is activated by above tile's door (GATE or BRIDGE).
 */
[System.Serializable]
public class LiftTileFSM : FiniteStateMachine
{
	/** XXX FakePublic */
	public bool isTopOnStart = true;
	/// <summary>
	/// Target height the lift slides to: 0 at the top, -10 at the bottom.
	/// </summary>
	float mTopYPos;
	Vector3 mCurrentPos;
	
	public virtual void Awake ()
	{
		state = isTopOnStart ? "AtTop" : "AtDown";
		mTopYPos = isTopOnStart ? 0 : -10;

		// Both door enter and door exit flip the state, so every door event toggles the lift.
		addTransition("AtTop", "DoorTriggerEnter", "AtDown");
		addTransition("AtDown", "DoorTriggerEnter", "AtTop");
		addTransition("AtTop", "DoorTriggerExit", "AtDown");
		addTransition("AtDown", "DoorTriggerExit", "AtTop");
	}
	
	public virtual void Start ()
	{
		// This avoid the call to onEnter* on init.
		if (isTopOnStart)
			onEnterStateAtTop();
		else
			CoroutineUtil.runWithDelay(this, 0.1f, "onEnterStateAtDown");
	}
	
	/** XXX FakePublic */
	public virtual void onEnterStateAtTop ()
	{
		mTopYPos = 0;
		var tile = TileUtil.tileFromPosition(transform.position);
		if (tile)
			tile.tileCost = Tile.MIN_COST;
	}
	
	/** XXX FakePublic */
	public virtual void onEnterStateAtDown ()
	{
		mTopYPos = -10; // XXX MagicNumber
		var tile = TileUtil.tileFromPosition(transform.position);
		if (tile)
			tile.tileCost = Tile.BLOCKED_TILE;
	}
	
    public virtual void Update ()
    {
		// Moves at most 1 unit per frame, so a drop of 10 takes ten frames.
		transform.position = Vector3.MoveTowards (transform.position, 
    		new Vector3(transform.position.x, mTopYPos, transform.position.z), 1);
	}
}
