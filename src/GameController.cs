/*
 * Holds per-level game state as a scene-wide singleton: Awake registers the instance and starts
 * scoring, Update adds elapsed time to the score, and static helpers reach the score and
 * checkpoint service through that instance. Magic objects pushed onto a stack are spent last-in
 * first-out. Losing either hands over to the view when a checkpoint exists, respawns at the
 * Respawn object, or outside the main mode shows victory; winning stores stars, score and time for
 * the loaded level and then shows victory.
 */
using System.Collections.Generic;
using UnityEngine;


[System.Serializable]
public class GameController : CommonBehaviour
{
	/// <summary>
	/// Set by the last instance to run Awake; the static helpers dereference it, so calling them
	/// with no live controller throws.
	/// </summary>
	[System.NonSerialized]
	private static GameController msSharedInstance;

	public bool isMagicUsed;
	
	public GameModes gameMode = GameModes.MainGameMode;
	
	public ScoreController score;

	bool mIsMagicItemActivated = false;
	GameObject[] mBridge;
	List<GameObject> mMagicObjectList;
	bool isNonFinished;
	
	int mCurPictureIndex;
	int mCurMessageIndex;

	Stack<MagicObject> magicStack;
	
	GameplayView view;

	CheckpointService checkpointService;
	
	public GameController()
	{
		mMagicObjectList = new List<GameObject>();
		magicStack = new Stack<MagicObject>();
		checkpointService = new CheckpointService ();
	}
	
	public virtual void Awake()
    {
		msSharedInstance = this;
		isMagicUsed = false;	
		view = FindObjectOfType<GameplayView>();
		
		score.Begin();
	}
	
	public virtual void OnDestroy()
	{
		// Only the registered instance clears the singleton, so destroying some other controller
		// leaves the active one reachable.
		if (msSharedInstance == this)
		{	
			isMagicUsed = false;
			msSharedInstance = null;
			PlayerPrefs.Save();
		}
	}

	public virtual void OnApplicationPause()
	{
		PlayerPrefs.Save();
	}

	public static GameController sharedInstance()
	{
		return msSharedInstance;
	}

	public virtual void updateScore(int amount)
	{
		score.AddScore(amount);
	}

	public static void scoreAdd(int amount)
	{
		msSharedInstance.score.AddScore(amount);
	}

	public static float starScores(int star)
	{
		// star indexes score.starScores directly, so an index outside that array throws.
		return msSharedInstance.score.starScores[star];
	}
	
	public virtual bool resurrect(GameObject player)
	{
		MainPlayerFSM playerFSM = player.GetComponent<MainPlayerFSM>();
		
		// Resurrection costs one idol from PlayerPrefs; a missing key reads as 0, so no
		// resurrection happens.
		int idolCount = PlayerPrefs.GetInt ("items.idol");
		
		bool res = idolCount > 0 && checkpointService.checkpoint != null;
		
		if (res) {
			// Position and rotation are copied from the checkpoint before Reset is called on the
			// service.
			player.transform.position = checkpointService.checkpoint.transform.position;
			player.transform.rotation = checkpointService.checkpoint.transform.rotation;
			checkpointService.Reset();
			FSMUtil.fireEvent (player, "Ressurect");
			PlayerPrefs.SetInt("items.idol", idolCount - 1);
		}
		
		return res;
	}
	
	public virtual void respawn()
	{
		// The player is found by tag; if no Respawn object exists, nothing moves and no event
		// fires.
		GameObject spawn = GameObject.FindGameObjectWithTag ("Respawn");
		GameObject player = GameObject.FindGameObjectWithTag ("Player");

		if (spawn) {
			checkpointService.Reset();
			player.transform.position = spawn.transform.position;
			player.transform.rotation = spawn.transform.rotation;
			FSMUtil.fireEvent (player, "Ressurect");
		}
	}
	
	public virtual void pushMagic(GameObject target)
	{
		magicStack.Push(target.GetComponent<MagicObject>());
	}
	
	public virtual void useMagic()
	{
		// The most recently pushed object is used and removed; an empty stack only logs an error.
		if (magicStack.Count > 0) {
			magicStack.Pop().UseMagic(true);
		} else {
			Debug.LogError("Can't use magic, no objects in stack!");
		}
	}
	
	public virtual int calculateMagicCost() 
	{
		// Cost of the object useMagic would use next, read without removing it; 0 when none is
		// queued.
		if (magicStack.Count > 0) {
			return magicStack.Peek().CalculateCost();
		} else {
			return 0;
		}
	}
	
	public virtual void Update()
	{
		score.AddTime(Time.deltaTime);
	}
	
	public virtual bool isMagicItemActivated
	{
		get {
			return mIsMagicItemActivated;
		}
		
		set {
			mIsMagicItemActivated = value;
		}
	}
	
    public virtual bool isMainGameMode
    {
        get {
            return gameMode == GameModes.MainGameMode;
        }
        
        set {
			// Setting false is ignored; only true changes the mode, back to MainGameMode.
			if (value)
            	gameMode = GameModes.MainGameMode;
        }
    }

	public virtual void loseLevel()
	{
        if (isMainGameMode)
		{
			// A recorded checkpoint leaves recovery to the view's death handling, while without
			// one the player respawns at once.
			if (checkpointService.checkpoint)
				view.OnPlayerDeath();
			else
				respawn();
		}
		else
			view.OnVictory();

		isNonFinished = true;
	}

	public virtual void winLevel()
	{
		// Stars are stored before score.Commit; total score and time are read after it.
		Persistance.SetLevelStars(Application.loadedLevelName, score.stars);
		score.Commit();
		Persistance.SetLevelScore(Application.loadedLevelName, score.totalScore);
		Persistance.SetLevelTime(Application.loadedLevelName, score.gameTime);
		view.OnVictory();

		isNonFinished = true;
	}
	
	public virtual List<GameObject> magicObjectList
	{
		get {
			return mMagicObjectList;
		}
	}

	public virtual void RegisterMagicObject (GameObject magicObject)
	{
		mMagicObjectList.Add(magicObject);
	}
	
	public virtual void isMagicObject(bool status)
	{
		isMagicItemActivated = status;
		
		// Stores the flag, then sends it to every registered magic object through MagicGlow.
		MagicGlow.SendAll(this, magicObjectList, status);
	}

    public virtual float gameTime
    {
        get {
            return score.gameTime;
        }
    }

    public virtual int timeBonus
    {
        get {
            return score.timeBonus;
        }
    }

    public virtual int levelScore
    {
        get {
            return score.levelScore;
        }
    }

    public virtual int playerScore
    {
        get {
            return score.playerScore;
        }
    }

    public virtual int totalScore
    {
        get {
            return score.totalScore;
        }
    }
    
	public virtual void updateTeleports() {
		// Calls Start again on every TeleportTile found in the scene.
		TeleportTile[] teleports = (TeleportTile[])UnityEngine.Object.FindObjectsOfType(typeof(TeleportTile));
	
		foreach (TeleportTile tile in teleports) {
			tile.Start ();
		}
	}

	/// <summary>
	/// Both checkpoint helpers go through the singleton, so they need a live controller.
	/// </summary>
	public static void checkpointRecord(System.Action rollback) {
		sharedInstance().checkpointService.Record(rollback);
	}

	public static void checkpointSet(Checkpoint cp) {
		sharedInstance().checkpointService.Set(cp);
	}
}
