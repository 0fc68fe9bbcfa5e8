/*
 * Drives a character along the tile path held by the sibling PathManager, reacting to
 * state-machine callbacks. Entering Run builds one MovementTween whose tile source pops the head
 * of the path and plays a footstep clip chosen by tile type. Update then advances that tween every
 * frame and redraws the remaining route. When the tween runs out of tiles, Update fires Idle and
 * disables the component, so per-frame work runs only during a walk or stop. The tween is created
 * once and reused, reading the path live through its closure.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MovementManager : PathProtocol
{
	public float movementSpeed = Constants.MOVEMENT_SPEED;

	public AudioClip[] grassStepAudio;

	public AudioClip[] rockStepAudio;

	public AudioClip[] woodStepAudio;

	public AudioClip[] sandStepAudio;

	public AudioClip[] defaultStepAudio;

	private PathVisualizer pathVisualizer;

	private MovementTween mMovementTween;

	private MainPlayerFSM mainPlayerFSM;

	private DynamicCollision dynamicCollision;

	public virtual void Awake()
	{
		this.pathVisualizer = GameObject.FindGameObjectWithTag("PathVisualizer").GetComponent<PathVisualizer>();
		this.mainPlayerFSM = base.GetComponent<MainPlayerFSM>();
		this.dynamicCollision = base.GetComponent<DynamicCollision>();
	}

	public override void Start()
	{
		base.Start();
	}

	public virtual void Update()
	{
		// update() returns true only when no further tile could be obtained, which ends the walk.
		if (this.mMovementTween.update())
		{
			FSMUtil.fireEvent(base.gameObject, "Idle");
			base.enabled = false;
			return;
		}
		// Redraws the route from the tile being walked to, followed by every queued tile.
		this.pathVisualizer.SetPath(this.remainingPathTiles(), 4f);
	}

	public virtual void onLeaveStateSearchPath()
	{
		if (this.mMovementTween != null)
		{
			this.mMovementTween.cleanup();
		}
	}

	public virtual void onEnterStateMoveTotem()
	{
		base.enabled = false;
	}

	public virtual void onEnterStateRun()
	{
		// A locked first tile while dragging a totem aborts the run: the state goes back to
		// SearchPath and the path is discarded instead of walked.
		if (this.mPathManager && base.mPathManager.path.Count > 0 && base.mPathManager.path[0].locked && base.GetComponent<TotemMoving>().totem != null)
		{
			Debug.Log("SeatchPath");
			FSMUtil.fireEvent(base.gameObject, "SearchPath");
			this.mPathManager.clearPath();
			return;
		}
		if (this.mMovementTween == null)
		{
			// Each call consumes the path head, and a null result lets the tween finish. Example:
			// a rock tile plays from rockStepAudio, and any type not matched falls to
			// defaultStepAudio.
			Func<Tile> func = delegate
			{
				Tile tile = this.mPathManager.popFront();
				if (tile)
				{
					int tileType = tile.tileType;
					if (tileType == Tile.TILE_TYPE_GRASS)
					{
						this.PlayRandomSound(this.grassStepAudio);
					}
					else if (tileType == Tile.TILE_TYPE_ROCK)
					{
						this.PlayRandomSound(this.rockStepAudio);
					}
					else if (tileType == Tile.TILE_TYPE_WOOD)
					{
						this.PlayRandomSound(this.woodStepAudio);
					}
					else if (tileType == Tile.TILE_TYPE_SAND)
					{
						this.PlayRandomSound(this.sandStepAudio);
					}
					else
					{
						this.PlayRandomSound(this.defaultStepAudio);
					}
				}
				return tile;
			};
			this.mMovementTween = new MovementTween(base.transform, func, this.movementSpeed);
		}
		// Stays enabled only when there is something to walk; with an empty path Update does not
		// run.
		base.enabled = this.mPathManager == null || this.mPathManager.path.Count > 0;
	}

	public virtual void onLeaveStateRun()
	{
		base.enabled = false;
	}

	public virtual void onEnterStateStop()
	{
		// Stopping still lets the current step complete, because updates continue only while the
		// tween has a target tile.
		base.enabled = this.mMovementTween != null && !this.mMovementTween.isFinished;
	}

	public virtual void onLeaveStateStop()
	{
		base.enabled = false;
	}

	public virtual Tile currentTile
	{
		get
		{
			Tile result;
			// While stepping, the target tile counts as current, so mid-step queries already see
			// the destination.
			if (this.mMovementTween != null && this.mMovementTween.nextTile)
			{
				result = this.mMovementTween.nextTile;
			}
			else
			{
				result = TileUtil.tileFromPosition(base.gameObject.transform.position);
			}
			return result;
		}
	}

	public virtual void updateNextTile(Tile tile)
	{
		if (this.mMovementTween != null)
		{
			this.mMovementTween.updateNextTile(tile);
		}
	}

	/// <summary>
	/// Lazy sequence of the in-flight tile, then the queued tiles; both are read when enumerated,
	/// not when this is called.
	/// </summary>
	internal IEnumerable<Tile> remainingPathTiles()
	{
		if (this.mMovementTween.nextTile)
		{
			yield return this.mMovementTween.nextTile;
		}
		foreach (Tile tile in this.mPathManager.path)
		{
			yield return tile;
		}
	}
}
