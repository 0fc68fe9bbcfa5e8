/*
 * Reports the character's movement to the tile under it by firing configurable messages on that
 * tile's object. Start, teleporting, entering Idle and entering SeekingTarget send the stop
 * message. Entering Run and leaving SeekingTarget send the run message, and the bridge, death and
 * exit states send their own messages. Each frame, while the component named by mMonsterComponent
 * is enabled and has a MovementTween, the run message goes both to the current tile and to the
 * tween's next tile.
 */
using System;
using UnityEngine;

[Serializable]
public class TileDetecting : MonoBehaviour
{
	public string stopMessage;
	public string runMessage;
	public string stopOnTheBridge;
	public string death;
	public string exitMessage;

	private string mMonsterComponent;

	public TileDetecting()
	{
		stopMessage = "OnLaraStops";
		runMessage = "OnLaraStartsRuning";
		stopOnTheBridge = "OnLaraStopsOnTheBridge";
		death = "LarsIsDead";
		exitMessage = "OnLaraExit";
	}

	public virtual void Start()
	{
		FSMUtil.fireEvent(getTileUnderCharacter(), stopMessage);
	}

	public virtual void teleporting()
	{
		FSMUtil.fireEvent(getTileUnderCharacter(), stopMessage);
	}

	public virtual void onEnterStateRun()
	{
		FSMUtil.fireEvent(getTileUnderCharacter(), runMessage);
	}

	public virtual void onEnterStateIdle()
	{
		FSMUtil.fireEvent(getTileUnderCharacter(), stopMessage);
	}

	public virtual void onEnterStateFallingOnTheBridge()
	{
		FSMUtil.fireEvent(getTileUnderCharacter(), stopOnTheBridge);
	}

	public virtual void onEnterStateSeekingTarget()
	{
		FSMUtil.fireEvent(getTileUnderCharacter(), stopMessage);
	}

	public virtual void onLeaveStateSeekingTarget()
	{
		FSMUtil.fireEvent(getTileUnderCharacter(), runMessage);
	}

	public virtual void Update()
	{
		getTileForMonster();
	}

	public virtual void onEnterStateFollowTarget()
	{
		// Entering a follow state sets which component getTileForMonster looks up by name every
		// frame.
		mMonsterComponent = "FollowTarget";
	}

	public virtual void onEnterStateFollowBack()
	{
		mMonsterComponent = "FollowBack";
	}

	public virtual void onEnterStateDeath()
	{
		FSMUtil.fireEvent(getTileUnderCharacter(), death);
	}

	public virtual void onEnterStateExit()
	{
		FSMUtil.fireEvent(getTileUnderCharacter(), exitMessage);
	}

	public virtual string getRunMessage()
	{
		return runMessage;
	}

	private void getTileForMonster()
	{
		MonoBehaviour monster = this.gameObject.GetComponent(mMonsterComponent) as MonoBehaviour;
		if (monster && monster.enabled)
		{
			// The named component is read through IMovementTween. Notifying both the tile being
			// left and the tween's next tile marks both as occupied by movement.
			MovementTween tween = (monster as IMovementTween).movementTween as MovementTween;
			if (tween != null)
			{
                FSMUtil.fireEvent(getTileUnderCharacter(), runMessage);

				Tile nextTile = tween.nextTile as Tile;
				if (nextTile)
				{
					FSMUtil.fireEvent(nextTile.transform.gameObject, runMessage);
				}
			}
		}
	}
	
	private GameObject getTileUnderCharacter()
	{
		// The tile is recomputed from the current position on each call, so messages always go to
		// where the character stands now.
		var tile = TileUtil.tileFromPosition(transform.position);
		return tile.transform.gameObject;
	}
}
