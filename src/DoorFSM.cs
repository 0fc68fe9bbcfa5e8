/*
 * Runs a door as a state machine built on string states. Awake fills the transition table and
 * picks the start state. Start runs that state's enter handler directly, adds a door factory to
 * each tile under the door, collects linked trigger tiles and the key, and starts sound effects.
 * Trigger events flip the door between temporary open and closed states. A player whose backpack
 * holds the key opens it for good. Each enter or leave handler plays an animation and locks or
 * unlocks movement between the door's tiles.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Object = UnityEngine.Object;

[Serializable]
public class DoorFSM : FiniteStateMachine
{
    [SerializeField]
    public GameObject key;
    public ItemColor doorColor = ItemColor.NONE_COLOR;

    [NonSerialized]
    public const string OPEN_DOOR = "playOpenDoorAnimation";
    [NonSerialized]
    public const string CLOSE_DOOR = "playCloseDoorAnimation";
    public bool isOpenedOnStart;
    /// <summary>
    /// Backpack of the last collider seen by checkKey, or null if it has none;
    /// onEnterStateConsumeKey uses it, so it must be set before OpenByKey fires.
    /// </summary>
    Backpack mBackpack;

    bool mIsDoorOpened;
    /// <summary>
    /// Filled by findTrigger and findKey during Start and only ever added to; read through
    /// linkedObjects.
    /// </summary>
    List<GameObject> mLinkedObjects = new List<GameObject>();
    Tile mPlayerTile;

    [SerializeField, HideInInspector]
    List<GameObject> doorObjectList;

    #region FiniteStateMachine implementation

    public virtual void Awake () // void Awake
    {
        // Sets the state without fireEvent, so no enter handler runs here; Start calls the
        // matching one instead.
        state = isOpenedOnStart ? "Opened" : "Closed";
        // DoorTriggerEnter and DoorTriggerExit both flip the door: Closed or TemporaryClosed goes
        // to TemporaryOpened, and Opened or TemporaryOpened goes to TemporaryClosed.
        addTransition("Closed", "DoorTriggerEnter", "TemporaryOpened");
        addTransition("Closed", "DoorTriggerExit", "TemporaryOpened");
        // The key path passes through ConsumeKey, whose enter handler fires KeyConsumed at once to
        // reach Opened.
        addTransition("Closed", "OpenByKey", "ConsumeKey");
        addTransition("Closed", "DoorTriggerMagic", "Opened");

        addTransition("Opened", "DoorTriggerEnter", "TemporaryClosed");
        addTransition("Opened", "DoorTriggerExit", "TemporaryClosed");

        addTransition("TemporaryOpened", "DoorTriggerExit", "TemporaryClosed");
        addTransition("TemporaryOpened", "DoorTriggerEnter", "TemporaryClosed");

        addTransition("TemporaryClosed", "DoorTriggerExit", "TemporaryOpened");
        addTransition("TemporaryClosed", "DoorTriggerEnter", "TemporaryOpened");

        addTransition("ConsumeKey", "KeyConsumed", "Opened");
    }


    public virtual void Start() // void Start
    {
		if (isOpenedOnStart)
			onEnterStateOpened ();
		else
			onEnterStateClosed ();
		
        // Each call adds new components to every tile, so this must run only once.
        addDoorFactory();
        findTrigger();
        findKey();
		BroadcastMessage("startSoundEffects");
    }


    public virtual void OnCheckpointReset()// void OnCheckpointReset ()
    {
        // Acts only when the door sits in the temporary state opposite to its start state, and
        // DoorTriggerEnter flips it back. For example, a door closed on start and now in
        // TemporaryOpened goes to TemporaryClosed.
        if (isOpenedOnStart && state == "TemporaryClosed" || !isOpenedOnStart && state == "TemporaryOpened")
            fireEvent("DoorTriggerEnter");
    }

    #region Find gameobject

    public virtual void findTrigger () // void findTrigger ()
    {
        // Adds each trigger tile that lists this door among its linked objects to mLinkedObjects.
        // The trigger's tile gets a LoaderLightingTile if it lacks one, and break then ends the
        // scan of that trigger's list.
        TriggerTile[] triggerTileList = FindObjectsOfType(typeof(TriggerTile)) as TriggerTile[];
        if (triggerTileList != null && triggerTileList.Length > 0) {
            foreach (TriggerTile triggerTile in triggerTileList) {
                if (triggerTile.linkedObjects == null)
                    continue;
                foreach (GameObject linkedObject in triggerTile.linkedObjects) {
                    if (linkedObject == gameObject) {
                        mLinkedObjects.Add(triggerTile.transform.gameObject);
                        Tile tile = TileUtil.tileFromPosition (triggerTile.transform.position);
                        if (tile.transform.gameObject.GetComponent (typeof(LoaderLightingTile)))
                            continue;
                        tile.transform.gameObject.AddComponent (typeof(LoaderLightingTile));
                        break;
                    }
                }
            }
        }
    }


    public virtual void findKey () // void findKey ()
    {
        // A missing key adds nothing. A present key is linked, and its tile gets a
        // LoaderLightingTile unless it already has one.
        if (key) {
            mLinkedObjects.Add (key);
            Tile tile = TileUtil.tileFromPosition (key.transform.position);
            if (tile && !tile.transform.gameObject.GetComponent (typeof(LoaderLightingTile))) {
                tile.transform.gameObject.AddComponent (typeof(LoaderLightingTile));
            }
        }
    }

    #endregion

    #region Objects for model

    public virtual List<GameObject> linkedObjects
    {
        get {
            return mLinkedObjects;
        }
    } // List<GameObject> linkedObjects


    /// <summary>
    /// Gives each tile under the door a DoorFactory, an AudioSource and a LoaderLightingTile. It
    /// marks DoorFactory as the tile's current factory and initializes it with this door. Null
    /// tiles from the tiles list are skipped.
    /// </summary>
    void addDoorFactory () // void addDoorFactory ()
    {
        foreach (Tile tile in tiles) {
            if (tile) {
                tile.transform.gameObject.AddComponent (typeof(DoorFactory));
                tile.transform.gameObject.AddComponent (typeof(AudioSource));
                tile.transform.gameObject.AddComponent (typeof(LoaderLightingTile));
                tile.currentFactory = "DoorFactory";
                ((DoorFactory)tile.transform.gameObject.GetComponent (typeof(DoorFactory))).initialize (transform.gameObject);
            }
        }
    } // void addDoorFactory ()


    #endregion

    #region PlayerEvent

    public virtual void OnTriggerEnter (Collider other) // void OnTriggerEnter (Collider other)
    {
        checkKey(other);
    }


    public virtual void OnTriggerStay (Collider other) // void OnTriggerStay (Collider other)
    {
        checkKey(other);
    }


    /// <summary>
    /// Runs on enter and on every stay frame. Once the door has left Closed, OpenByKey matches no
    /// transition and fireEvent ignores it.
    /// </summary>
    void checkKey (Collider other) // void checkKey (Collider other)
    {
        mBackpack = other.gameObject.GetComponent(typeof(Backpack)) as Backpack;
        if (mBackpack && mBackpack.hasItem(key)) {
            fireEvent("OpenByKey");
        }
    } // void checkKey (Collider other)

    #endregion

    public virtual void onEnterStateClosed ()
    {
        // Locking follows the door: false on entering a closed state, true on leaving Closed or
        // entering TemporaryOpened. This is the same value that updateTilesLock takes from
        // mIsDoorOpened.
        TileUtil.lockTransitionBetweenTiles (tiles, false);
        playAnimation (CLOSE_DOOR);


    }


    public virtual void onLeaveStateClosed ()
    {
        TileUtil.lockTransitionBetweenTiles (tiles, true);
    }


    public virtual void onEnterStateConsumeKey ()
    {
        // fireEvent has already set the state to ConsumeKey here, so this nested KeyConsumed finds
        // its transition to Opened.
        mBackpack.useItem(key);
        fireEvent("KeyConsumed");
    }


    public virtual void onEnterStateOpened ()
    {
        playAnimation(OPEN_DOOR);
        mIsDoorOpened = true;
    }


    public virtual void onEnterStateTemporaryOpened ()
    {
        playAnimation (OPEN_DOOR);
        TileUtil.lockTransitionBetweenTiles (tiles, true);
        mIsDoorOpened = true;

        // Registering on each temporary entry lets a checkpoint reset call OnCheckpointReset.
        GameController.checkpointRecord(OnCheckpointReset);
    }


    public virtual void onEnterStateTemporaryClosed ()
    {
        playAnimation (CLOSE_DOOR);
        mIsDoorOpened = false;
        TileUtil.lockTransitionBetweenTiles (tiles, false);

        GameController.checkpointRecord(OnCheckpointReset);
    }


    public virtual void onLeaveStateTemporaryOpened ()
    {
        // Leave handlers run before the next enter handler, so this flag already holds the value
        // of the state being entered.
        mIsDoorOpened = false;
    }


    public virtual void onLeaveStateTemporaryClosed ()
    {
        mIsDoorOpened = true;
        TileUtil.lockTransitionBetweenTiles (tiles, true);
    }


    public virtual void onLeaveStateOpenedWithTrigger()
    {
        playAnimation (CLOSE_DOOR);
    }


    public virtual void playAnimation (string name) // void playAnimation (string name)
    {
        gameObject.BroadcastMessage(name);
    } // void playAnimation (string name)

    public virtual List<Tile> tiles // List<Tile> tiles
    {
        get {
            List<Tile> tileList = new List<Tile> ();
            // Built anew on each read, one entry per doorObjectList object in order. An entry is
            // whatever tileFromPosition returns for that position.
            foreach (GameObject door_object in doorObjectList) {
                Tile tile = TileUtil.tileFromPosition (door_object.transform.position);
                tileList.Add(tile);
            }
            return tileList;
        }
    } // List<Tile> tiles

    public virtual bool getIsDoorOpened () {
        return mIsDoorOpened;
    }

    public virtual Tile playerTile {
        get {
            return mPlayerTile;
        }
        set {
            mPlayerTile = value;
        }
    }

    /// <summary>
    /// Reapplies the tile lock from the current open flag.
    /// </summary>
    public virtual void updateTilesLock () {
        TileUtil.lockTransitionBetweenTiles(tiles, mIsDoorOpened);
    }
    #endregion
}
