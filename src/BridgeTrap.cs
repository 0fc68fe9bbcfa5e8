/*
 * Models a breakable bridge or trap tile that spans tilesCount tiles from startPos. Each player
 * entry costs one durability point, and the bridge shakes while durability stays positive. Once
 * durability is spent, the bridge collapses when a player leaves or stops on it; leaving only
 * collapses it while no monster is flagged on it. A collapse sets isBridgeDestroyed, blocks the
 * tiles under the bridge and plays the destroy animation. A checkpoint reset, registered on each
 * entry, plays the recovery animation, restores durability and later makes the tiles walkable
 * again; getBridgePathByType carries the flag and blocking side effects, so it runs before
 * instantiateBridge.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BridgeTrap : CommonBehaviour
{
    public Animator animator;
    public int tilesCount;
    public bool isHorizontalBridge;
    public bool isTrapTile;
	public bool canDestroyUnderIndian;
    [System.NonSerialized]
    public const string NORMAL_BRIDGE = "Normal";
    [System.NonSerialized]
    public const string DESTROYED_BRIDGE = "Destroyed";
    [System.NonSerialized]
    public const string RECOVERY_BRIDGE = "Recovery";
    public GameObject startPos;
    /// <summary>
    /// Player entries the bridge absorbs; e.g. 2 shakes on the first entry (now 1), goes silent on
    /// the second (now 0), and collapses on the next exit or stop.
    /// </summary>
    public int durability = 1;
    public AudioClip[] shakeAudio;
    public AudioClip[] destroyAudio;
    
    /// <summary>
    /// Set only through monsterOnTheBridge. While true, neither exit path collapses the bridge,
    /// though OnPlayerStop ignores it.
    /// </summary>
    private bool mIsMonsterOnTheBridge;
    /// <summary>
    /// Holds the type name plus "Bridge"; OnCheckpointReset compares it with "DestroyedBridge".
    /// </summary>
    private string mCurrentBridge;
    private Vector3 mStartPosition;
    /// <summary>
    /// Prefab paths chosen in Start by configureTrapPath or configureBridgePath; only the destroyed
    /// path is passed to Resources.Load, once, in Start.
    /// </summary>
    private string mNormalBridgePath;
    private string mDestroyedBridgePath;
    private string mrecoveryBridgePath;
    private bool isBridgeDestroyed;
    private GameController mGameController;
    private GameObject mPlayer;
    /// <summary>
    /// Copy of durability taken in Start, used by checkpoint resets to restore and compare.
    /// </summary>
    private int initialDurability;

    public virtual void Start()
    {
        mCurrentBridge = "NormalBridge";
        initialDurability = durability;
        
        // startPos must be assigned; its world position is the first tile of the span and is read
        // only here.
        mStartPosition = startPos.transform.position;
        if(isTrapTile)
            configureTrapPath();
        else
            configureBridgePath();
        
        if(gameObject.GetComponent<AudioSource>() == null)
            gameObject.AddComponent(typeof(AudioSource));

        GameObject gameController = GameObject.Find("GameController");
        mGameController = gameController.GetComponent(typeof(GameController)) as GameController;
        // notifyTiles reads mStartPosition through getTilesUnderBridge, so it must run after that
        // position is captured.
        notifyTiles();

        // With preload true the destroyed path is returned without setting isBridgeDestroyed or
        // blocking tiles.
        string path = getBridgePathByType(DESTROYED_BRIDGE, true);
        
        Resources.Load(path);
    }

    private void configureBridgePath()
    {
        // Any count outside 1 to 4 leaves all three paths null.
        switch(tilesCount)
        {
            case 1:
                mNormalBridgePath = "Core/brige/Prefab/1_brige_wood_anim";
                mDestroyedBridgePath = "Core/brige/Prefab/1_brige_wood_des";
                mrecoveryBridgePath = "Core/brige/Prefab/1_brige_wood_recovery";
                break;
            case 2:
                mNormalBridgePath = "Core/brige/Prefab/2_brige_wood_anim";
                mDestroyedBridgePath = "Core/brige/Prefab/2_brige_wood_des";
                mrecoveryBridgePath = "Core/brige/Prefab/2_brige_wood_recovery";
                break;
            case 3:
                mNormalBridgePath = "Core/brige/Prefab/3_brige_wood_anim";
                mDestroyedBridgePath = "Core/brige/Prefab/3_brige_wood_des";
                mrecoveryBridgePath = "Core/brige/Prefab/3_brige_wood_recovery";
                break;
            case 4:
                mNormalBridgePath = "Core/brige/Prefab/4_bridge_anim";
                mDestroyedBridgePath = "Core/brige/Prefab/4_bridge_des";
                mrecoveryBridgePath = "Core/brige/Prefab/4_brige_recovery";
                break;
        }
    }

    private void configureTrapPath()
    {
        mNormalBridgePath = "Core/brige/Prefab/n_jungle_t_4_4";
        mDestroyedBridgePath = "Core/Prefabs/Essentials/broken_platform";
        mrecoveryBridgePath = "Core/brige/Prefab/n_jungle_t_4_4_res";
    }

    private void notifyTiles()
    {
        List<Tile> tilesList = getTilesUnderBridge();

        // Marks every tile in the span as a wooden bridge tile.
        foreach (Tile tile in tilesList)
        {
            tile.isBridge = true;
            tile.tileType = Tile.TILE_TYPE_WOOD;
        }
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.GetComponent<Player>())
        {
            mPlayer = other.gameObject;
            // Reported as the player's active trap, so a stop on the bridge reaches OnPlayerStop.
            other.gameObject.SendMessage("OnTrapEnter", gameObject, SendMessageOptions.DontRequireReceiver);
            // Registered on every player entry, so a later checkpoint reset can restore this
            // bridge.
            GameController.checkpointRecord(OnCheckpointReset);
            durability--;

            if (durability > 0)
            {
                animator.SetTrigger("ShakeTrigger");
                // Child components receive the index durability - 1; e.g. durability 3 dropping to
                // 2 selects index 1.
                gameObject.BroadcastMessage("OnSwitchMaterial", durability - 1, SendMessageOptions.DontRequireReceiver);
                PlayRandomSound(shakeAudio);
            }
        }
    }
    
    public virtual void OnTriggerStay(Collider other)
    {        
    }

    public virtual IEnumerator OnTriggerExit(Collider other)
    {        
        // OnTrapExit is sent for any leaving collider; the collapse check runs only once
        // durability is below 1.
        other.gameObject.SendMessage("OnTrapExit", SendMessageOptions.DontRequireReceiver);
        if (durability < 1)
        {
            // The check runs after this short wait, so it sees flags changed after the exit event.
            yield return new WaitForSeconds(0.01f);

            // Reduces to: no monster is flagged, and either canDestroyUnderIndian is set or a
            // player entry is still recorded in mPlayer.
            if (!isBridgeDestroyed)
                if (canDestroyUnderIndian && ((!mIsMonsterOnTheBridge && mPlayer) || (!mIsMonsterOnTheBridge && !mPlayer)) || (!mIsMonsterOnTheBridge && mPlayer))
                {
                    PlayRandomSound(destroyAudio);
                    getBridgePathByType(DESTROYED_BRIDGE, false);
                    instantiateBridge(DESTROYED_BRIDGE);
                    mPlayer = null;
                }
        }
    }

    public virtual IEnumerator playerExit()
    {
        // Same delayed collapse as the exit handler, but it needs a recorded player and does not
        // check durability.
        yield return new WaitForSeconds(0.01f);

        if (!isBridgeDestroyed && !mIsMonsterOnTheBridge && mPlayer)
        {
            PlayRandomSound(destroyAudio);
            getBridgePathByType(DESTROYED_BRIDGE, false);
            instantiateBridge(DESTROYED_BRIDGE);
            mPlayer = null;
        }
    }

    /// <summary>
    /// A player that stops on a bridge with no durability left brings it down and falls with it.
    /// </summary>
    public virtual void OnPlayerStop(GameObject player)
    {
        // Collapses and fires BridgeTrap on the stopping object only when durability is spent; a
        // monster on the bridge does not prevent this.
        if (durability < 1 && !isBridgeDestroyed)
        {
            PlayRandomSound(destroyAudio);
            getBridgePathByType(DESTROYED_BRIDGE, false);
            instantiateBridge(DESTROYED_BRIDGE);
            FSMUtil.fireEvent(player, "BridgeTrap");
        }
    }

    public virtual void monsterOnTheBridge(bool monster)
    {
        mIsMonsterOnTheBridge = monster;
    }
    
    public virtual bool getIsMonsterOnTheBridge()
    {
        return mIsMonsterOnTheBridge;
    }

    public virtual void blockTilesUnderBridge()
    {
        List<Tile> tilesList = getTilesUnderBridge();
        
        foreach (Tile tile in tilesList)
        {
            // Marks every tile in the span as impassable.
            tile.tileCost = Tile.BLOCKED_TILE;
        }
    }

    public virtual List<Tile> getTilesUnderBridge()
    {
        // A zero count is only logged, and getTiles then returns an empty list.
        if(tilesCount == 0)
            Debug.Log("Count of the tiles in the bridge: " + tilesCount);
        return getTiles(mStartPosition);
    }

    private List<Tile> getTiles(Vector3 position)
    {
        List<Tile> tilesList = new List<Tile>();
        for (int i = 0; i < tilesCount; i++)
        {
            // position is updated in place, so the offsets add up: for tilesCount 4 the sampled
            // offsets from the start are 0, 1, 3 and 6 along x or z.
            if (isHorizontalBridge)
                position.x = position.x + i;
            else
                position.z = position.z + i;

            Tile tile = TileUtil.tileFromPosition(position);
            tilesList.Add(tile);
        }

        return tilesList;
    }

    private void instantiateBridge(string bridgeType)
    {
        // Switches visuals for the type without creating objects: it toggles the renderer and the
        // animator's object and sets triggers.
        mCurrentBridge = bridgeType + "Bridge";

        if (bridgeType == NORMAL_BRIDGE)
        {
            // The normal state shows the static renderer, hides the animated object and makes the
            // span walkable at Tile.MIN_COST.
            if (this.renderer)
            {
                this.renderer.enabled = true;
                animator.gameObject.SetActive(false);
            }

            List<Tile> tilesList = getTilesUnderBridge();
            foreach (Tile tile in tilesList)
            {
                tile.tileCost = Tile.MIN_COST;
            }
        }
        else if (bridgeType == DESTROYED_BRIDGE)
        {
            if (this.renderer != null)
            {
                this.renderer.enabled = false;
                animator.gameObject.SetActive(true);

                // The animated object is shown for the collapse and hidden again through
                // ExecuteDelayed with a delay argument of 4.
                ExecuteDelayed(() => animator.gameObject.SetActive(false), 4);
            }

            // DestroyTrigger is set whether or not a renderer exists.
            animator.SetTrigger("DestroyTrigger");
        }
        else if (bridgeType == RECOVERY_BRIDGE)
        {
            if (this.renderer != null)
                animator.gameObject.SetActive(true);

            animator.SetTrigger("RestoreTrigger");

            // After the 1f delay, the bridge switches to the normal state, which makes the tiles
            // walkable again.
            CoroutineUtil.runWithDelay(this, 1f, () =>
            {
                instantiateBridge(NORMAL_BRIDGE);
            });
        }
        else
        {
            Debug.LogError("Unknown bridge - "+ bridgeType);
        }
    }

    private void OnCheckpointReset()
    {
        // Restores whenever the bridge collapsed or lost any durability; e.g. initial 2 with one
        // entry (now 1) still plays the recovery.
        if (mCurrentBridge == "DestroyedBridge" || durability != initialDurability)
        {

            // Called with preload false so isBridgeDestroyed is cleared before the recovery
            // visuals start.
            getBridgePathByType(RECOVERY_BRIDGE, false);
            instantiateBridge(RECOVERY_BRIDGE);
            durability = initialDurability;
            // Broadcasts the material index for full durability again; e.g. initial 2 gives index
            // 1.
            gameObject.BroadcastMessage("OnSwitchMaterial", durability - 1, SendMessageOptions.DontRequireReceiver);
        }
    }
    
    private Vector3 getLocalBridgePosition()
    {
        // Gives a local z offset of tilesCount - 1 for counts 1 to 4 and throws for any other
        // count.
        Vector3 position = new Vector3();
        switch (tilesCount)
        {
            case 1:
                position = new Vector3(0, 0, 0);
                break;
            case 2:
                position = new Vector3(0, 0, 1);
                break;
            case 3:
                position = new Vector3(0, 0, 2);
                break;
            case 4:
                position = new Vector3(0, 0, 3);
                break;
            default:
                throw new System.Exception("Wrong count of tiles");
        }
        return position;
    }

    /// <summary>
    /// Returns the prefab path for type. With preload false, Destroyed also sets isBridgeDestroyed
    /// and blocks the span, and Recovery clears the flag; unknown types throw.
    /// </summary>
    private string getBridgePathByType(string type, bool preload)
    {
        string path = null;

        switch (type)
        {
            case NORMAL_BRIDGE:
                path = mNormalBridgePath;
                break;
            case DESTROYED_BRIDGE:
                path = mDestroyedBridgePath;
                if (!preload)
                {
                    isBridgeDestroyed = true;
                    blockTilesUnderBridge();
                }
                break;
            case RECOVERY_BRIDGE:
                path = mrecoveryBridgePath;
                if (!preload)
                    isBridgeDestroyed = false;
                break;
            default:
                throw new System.Exception("Invalid type of bridge");
        }
        return path;
    }

    public virtual string getCurrentBridge()
    {
        return mCurrentBridge;
    }

    public virtual void deactivateGlowBridge()
    {
        // Clears the game controller's magic-object state and leaves the bridge itself unchanged.
        mGameController.isMagicObject(false);
        mGameController.isMagicItemActivated = false;
    }

    public virtual bool getIsBridgeDestroyed()
    {
        return isBridgeDestroyed;
    }

	public virtual void canIndianDestroy(bool isCan)
	{
		canDestroyUnderIndian = isCan;
	}
}
