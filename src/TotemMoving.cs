/*
 * Moves the character tile by tile along its PathManager path during the MoveTotem state,
 * optionally with a totem attached. Entering the state enables the component, pushes the start
 * tile and the player's current tile onto the path, and builds a MovementTween whose callback
 * supplies each next tile. Update advances the tween until it reports completion, then fires
 * StopMoving and disables itself. The callback plays a step sound per tile type and stops early
 * when the following tile is locked. Leaving the state drops the tween and snaps the position to
 * the tile centre.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class TotemMoving : PathProtocol
{
	private MovementTween mMovementTween;

	public float movementSpeed;
	public string grassStepAudioKey;
	public string rockStepAudioKey;
	public string woodStepAudioKey;
	
	public AudioClip mGrassStepAudio;
	public AudioClip mRockStepAudio;
	public AudioClip mWoodStepAudio;

	private GameObject mTotem;
	
	private bool mNextTileFail;

	public TotemMoving()
	{
		movementSpeed = 0.8f;
		grassStepAudioKey = "g_Lars_steps_grass_";
		rockStepAudioKey = "g_Lars_steps_rock_";
		woodStepAudioKey = "g_Lars_steps_wood_";
	}

	public override void Start()
	{
		base.Start();
		
		checkSound();
	}

	public virtual void checkSound()
	{
		var soundsFolderInResource = "Core/Sound/";
		// Random.Range on ints excludes the upper bound, so either branch appends 1 to 4; for
		// example, a 3 loads Core/Sound/ plus the key plus 3.
		var soundName = grassStepAudioKey + (grassStepAudioKey == "g_Lars_steps_grass_" ? UnityEngine.Random.Range(1, 5) : UnityEngine.Random.Range(1, 5));

		mGrassStepAudio = Resources.Load(soundsFolderInResource + soundName) as AudioClip;

		soundName = rockStepAudioKey + (rockStepAudioKey == "g_Lars_steps_rock_" ? UnityEngine.Random.Range(1, 5) : UnityEngine.Random.Range(1, 5));

		mRockStepAudio = Resources.Load(soundsFolderInResource + soundName) as AudioClip;
		
		soundName = woodStepAudioKey + (woodStepAudioKey == "g_Lars_steps_wood_" ? UnityEngine.Random.Range(1, 5) : UnityEngine.Random.Range(1, 5));

		mWoodStepAudio = Resources.Load(soundsFolderInResource + soundName) as AudioClip;
		// Ensures an AudioSource exists on this object before any step sound is played.
		if (gameObject.GetComponent<AudioSource>() == null)
			gameObject.AddComponent<AudioSource>();
	}

	public virtual void Update()
	{
		// A true result from update() ends the move.
		if (mMovementTween != null && mMovementTween.update())
		{
			FSMUtil.fireEvent(this.gameObject, "StopMoving");
			this.enabled = false;
		}
	}

	public virtual void setupTotem(GameObject target)
	{
		mTotem = target;
	}

	public virtual void flushTotem()
	{
		mTotem = null;
	}

	public virtual GameObject totem {
		get { return mTotem; }
		set { mTotem = value; }
	}

	public virtual void onEnterStateMoveTotem()
	{
		this.enabled = true;

		mPathManager = GetComponent(typeof(PathManager)) as PathManager;
		
		var startTile = TileUtil.tileFromPosition(this.gameObject.transform.position);

		// Both are pushed to the front, so afterwards path[0] is the player's current tile and
		// path[1] is the start tile.
		mPathManager.pushFront(startTile);
		mPathManager.pushFront(GetComponent<Player>().currentTile);

		mMovementTween = new MovementTween(transform, () => {
			Tile nextTile = null;
			var path = mPathManager.path;
			// The flag was set by the previous call, so the stop happens one step after the locked
			// tile is detected. The attached totem is told to stop and then released.
			if (mNextTileFail)
			{
				nextTile = null;
				if (mTotem) mTotem.BroadcastMessage("stopMoving", SendMessageOptions.DontRequireReceiver);
				FSMUtil.fireEvent(this.gameObject, "StopMoving");
				mTotem = null;
			}
			else if (path != null && mPathManager.path.Count >= 2 && !path[0].impassable)
			{
				// Requires at least two entries and a passable head. For example, a path of [A, B,
				// C] returns A and leaves [B, C].
				nextTile = mPathManager.popFront();

				if (nextTile)
				{
					switch (nextTile.tileType)
					{
					case (int)Tile.TileType.GRASS:
						PlayOneShot(mGrassStepAudio);
						break;
					case (int)Tile.TileType.ROCK:
						PlayOneShot(mRockStepAudio);
						break;
					case (int)Tile.TileType.WOOD:
						PlayOneShot(mWoodStepAudio);
						break;
					}
				}

			}
			else if (mPathManager.path.Count == 1)
			{
				// With one entry left the move is finished, so the path is cleared, StopMoving
				// fires, the totem is released and nextTile stays null.
				mPathManager.clearPath();
				FSMUtil.fireEvent(this.gameObject, "StopMoving");
				mTotem = null;
			}
			
			// Checked after every choice. For example, with a remaining path of [B, C] where C is
			// locked, the next call stops instead of moving to B.
			if (mPathManager.path.Count > 1 && mPathManager.path[1].locked) mNextTileFail = true;

			return nextTile;
		}, movementSpeed);
	}

	public virtual void onLeaveStateMoveTotem()
	{
		// Clearing the tween stops Update from advancing, and resetting the flag lets a later
		// MoveTotem run start clean.
		mMovementTween = null;
		mNextTileFail = false;

		var targetTile = TileUtil.tileFromPosition(transform.position);
        if (targetTile)
        {
		    // Takes the tile's x and z but keeps the current height, so the character ends centred
		    // on the tile.
		    transform.position = new Vector3 (targetTile.transform.position.x, transform.position.y, targetTile.transform.position.z);
        }
	}
}
