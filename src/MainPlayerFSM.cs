/*
 * Runs the player as a state machine. Awake builds the table of movement, trap, monster, hiding,
 * exit and death states, and Start fires Idle to leave Alive. Enter handlers play sounds and
 * effects, change physics or layers, and schedule delayed follow-up events. Every death path ends
 * in Death by way of killPlayer, which makes the game controller lose the level. Ressurect returns
 * to Idle and raises resurrectCount, which prices the next resurrection.
 */
using UnityEngine;
using System;

[Serializable]
public class MainPlayerFSM : FiniteStateMachine
{

    #region General
    public GameObject shadow;
    [NonSerialized]
    const float AGONY_TIME = 2.0f;
    [NonSerialized]
    const float AGONY_TIME_FROM_MONSTER = 0.6f;
    [NonSerialized]
    const float AGONY_TIME_FROM_FIRE = 1.8f;
    [NonSerialized]
    const float FREEZE_TIME = 0.5f;

    #endregion

    #region Resurrect

    /// <summary>
    /// Maps resurrectCount to a cost. With the defaults it is 1 at count 0 and 100 at count 10.
    /// </summary>
    public AnimationCurve resurrectCostFn = AnimationCurve.Linear(0, 1, 10, 100);
    public float resurrectCostMp = 1f;

    #endregion

    #region Magic
    public float magicCostMp = 1f;
    #endregion

    #region Hidden
    /// <summary>
    /// Layer used while hidden; the layer before hiding is saved in revealLayer.
    /// </summary>
    public int hiddenLayer;
    public GameObject hiddenView;
    public float hideDelay = 1f;
    #endregion

    #region Pit
    public float fallingSeconds = 3f;
    #endregion

    #region Traps
    public float trapStopDelay = 0.5f;
    #endregion

    GameObject mTargetMonster;

    /// <summary>
    /// State before a monster attack, replayed as an event by restorePreviousState.
    /// </summary>
    string mPreviousState;
    int resurrectCount = 0;
    int revealLayer;
    DynamicCollision dynamic;

    #region FiniteStateMachine implementation

    public Renderer model;
    public AudioClip[] exitAudio;
    public AudioClip[] hideAudio;
    public AudioClip[] frightAudio;
    public AudioClip[] fallAudio;
    public AudioClip[] burnAudio;
    public AudioClip[] electricAudio;
    public AudioClip[] deathAudio;

    public GameObject[] deathEffects;

    /// <summary>
    /// Alive accepts only Idle, so the player stays in Alive until Start fires it.
    /// </summary>
    public virtual void Awake () // void Awake ()
    {
        dynamic = GetComponent<DynamicCollision>();
        state = "Alive";

        addTransition ("Alive", "Idle", "Idle");
        addTransition ("Idle", "SearchPath", "SearchPath");
        addTransition ("Idle", "PitTrap", "PitTrap");
        // Idle, SearchPath, Run and IdleFreeze are the only sources of MonsterAttack. HitMonster
        // has an event with each of those names, so restorePreviousState can return to any of
        // them.
        addTransition ("Idle", "MonsterAttack", "WaiteForShoot");
        addTransition ("Idle", "DeathFromRay", "DeathFromElectric");
        addTransition ("Idle", "MonsterKill", "DeathFromMonster");
        addTransition ("Idle", "FireTrap", "DeathFromFire");
        addTransition ("Idle", "BridgeTrap", "BridgeTrap");
        addTransition ("Idle", "Fright", "Fright");
        addTransition ("Idle", "Hide", "Hidden");

        addTransition ("SearchPath", "Run", "Run");
        addTransition ("SearchPath", "MonsterAttack", "WaiteForShoot");
        addTransition ("SearchPath", "CanceledSearch", "Idle");
        addTransition ("SearchPath", "DeathFromRay", "DeathFromElectric");
        addTransition ("SearchPath", "MonsterKill", "DeathFromMonster");

        addTransition ("Fright", "BridgeTrap", "BridgeTrap");
        addTransition ("Fright", "SearchPath", "SearchPath");
        addTransition ("Fright", "Run", "Run");
        addTransition ("Fright", "Idle", "Idle");
        addTransition ("Fright", "MonsterKill", "DeathFromMonster");

        addTransition ("EnterExit", "AwayFromLevel", "Exit");

        addTransition ("BridgeTrap", "FallingOnTheBridge", "FallingOnTheBridge");
        addTransition ("FallingOnTheBridge", "Death", "Death");

        addTransition ("Run", "GoToExit", "EnterExit");
        addTransition ("Run", "Idle", "Idle");
        addTransition ("Run", "SearchPath", "SearchPath");
        addTransition ("Run", "ItemOrTriggerTrapEnter", "Stop");
        addTransition ("Run", "DeathFromElectric", "DeathFromElectric");
        addTransition ("Run", "MonsterAttack", "WaiteForShoot");
        addTransition ("Run", "FireTrap", "FireTrap");
        addTransition ("Run", "FireTrap", "DeathFromFire");
        addTransition ("Run", "DeathFromRay", "DeathFromElectric");
        addTransition ("Run", "MonsterKill", "DeathFromMonster");
        addTransition ("Run", "CollideWithTotem", "MoveTotem");
        addTransition ("Run", "Hide", "Hidden");

        addTransition ("MoveTotem", "StopMoving", "Idle");
        addTransition ("MoveTotem", "SearchPath", "SearchPath");
        addTransition ("MoveTotem", "Idle", "Idle");
        addTransition ("MoveTotem", "DeathFromRay", "DeathFromElectric");

        addTransition ("DeathFromFire", "Death", "Death");

        addTransition ("PitTrap", "Death", "Death");

        // Stop handles Idle by freezing first; IdleFreeze then moves on to Idle through OnTimer
        // after FREEZE_TIME.
        addTransition ("Stop", "Idle", "IdleFreeze");
        addTransition ("Stop", "PitTrap", "PitTrap");
        addTransition ("Stop", "MonsterKill", "DeathFromMonster");

        addTransition ("IdleFreeze", "PitTrap", "PitTrap");
        addTransition ("IdleFreeze", "OnTimer", "Idle");
        addTransition ("IdleFreeze", "MonsterAttack", "WaiteForShoot");

        addTransition ("DeathFromElectric", "Death", "Death");

        addTransition ("DeathFromMonster", "Death", "Death");

        addTransition ("WaiteForShoot", "ItemUsed", "HitMonster");
        addTransition ("WaiteForShoot", "ItemOrTriggerTrapEnter", "DeathFromMonster");

        addTransition ("HitMonster", "Idle", "Idle");
        addTransition ("HitMonster", "Run", "Run");
        addTransition ("HitMonster", "SearchPath", "SearchPath");
        addTransition ("HitMonster", "IdleFreeze", "IdleFreeze");

        // The only way out of Death, handled by onLeaveStateDeath.
        addTransition ("Death", "Ressurect", "Idle");

        addTransition ("Hidden", "SearchPath", "SearchPath");
    } // void Awake ()


    public virtual void Start () // void Start ()
    {
        fireEvent ("Idle");
    } // void Start ()

    GameObject activeTrap;

    public virtual void OnTrapEnter(GameObject trap)
    {
        activeTrap = trap;
    }
    public virtual void OnTrapExit() {
        activeTrap = null;
    }

    public virtual void onEnterStateIdle ()
    {
        // The trap is captured, and after trapStopDelay OnPlayerStop is sent only if that same
        // trap is still active. Leaving it or entering another in the meantime cancels the call.
        if (activeTrap != null) {
            GameObject trap = activeTrap;
            ExecuteDelayed(() => {
                if (this.activeTrap == trap) this.activeTrap.SendMessage("OnPlayerStop", gameObject);
            }, trapStopDelay);
        }
    }


    public virtual void killPlayer ()
    {
        fireEvent ("Death");
    }


    /// <summary>
    /// Physics are switched on so the player falls, and killPlayer fires Death after
    /// fallingSeconds.
    /// </summary>
    public virtual void onEnterStatePitTrap ()
    {
        PlayEffects (deathEffects, 2);
        PlayRandomSound (frightAudio);
        modifyPlayerPhysics (true);
        ExecuteDelayed(killPlayer, fallingSeconds);
    }


    public virtual void onEnterStateBridgeTrap ()
    {
    }


    public virtual void onEnterStateFright ()
    {
        PlayRandomSound (frightAudio);
    }

    public virtual void onEnterStateHidden()
    {
        PlayRandomSound (hideAudio);
        // The old layer is saved first, and the model is swapped for hiddenView only if the player
        // is still Hidden after hideDelay.
        revealLayer = gameObject.layer;
        gameObject.layer = hiddenLayer;
        CoroutineUtil.runWithDelay(this, hideDelay, () => {
            if (state == "Hidden") {
                model.enabled = false;
                hiddenView.SetActive(true);
            }
        });
        
    }
    
    public virtual void onLeaveStateHidden()
    {
        // The saved layer comes back only if the layer is still the hidden one, so a layer set
        // elsewhere while hidden is kept.
        if (gameObject.layer == hiddenLayer)
            gameObject.layer = revealLayer;
        model.enabled = true;
        hiddenView.SetActive(false);
    }


    /// <summary>
    /// With true, the collider is off and the body is dynamic with gravity and a free Y axis, so it
    /// falls. With false, this is undone, Y is frozen again, and the position is snapped to height
    /// 0.
    /// </summary>
    void modifyPlayerPhysics (bool enable) // void modifyPlayerPhysics (bool enable)
    {
        collider.enabled = !enable;
        rigidbody.useGravity = enable;
        rigidbody.isKinematic = !enable;
        if (enable) {
            rigidbody.constraints &= ~RigidbodyConstraints.FreezePositionY;
        } else {
            rigidbody.constraints |= RigidbodyConstraints.FreezePositionY;
            transform.position = new Vector3(transform.position.x, 0, transform.position.z);
        }
    } // void modifyPlayerPhysics (bool enable)


    public virtual void onLeaveStatePitTrap ()
    {
        modifyPlayerPhysics (false);
    }


    public virtual void onEnterStateEnterExit ()
    {
        // Sets ghost mode and marks the player as exiting. After three seconds exitLevel sends
        // AwayFromLevel, the only event EnterExit accepts, to reach Exit.
        dynamic.ghost = true;

        PlayRandomSound (exitAudio);
        gameObject.GetComponent<Player> ().isExit = true;
        if (shadow != null)
            shadow.SetActive(false);

        animation.CrossFade("exit_from_level");
        
        CoroutineUtil.runWithDelay(this, 3f, "exitLevel");
    }

    public virtual void exitLevel() {
        FSMUtil.fireEvent(gameObject, "AwayFromLevel");
    }

    public virtual void onEnterStateDeath ()
    {
        dynamic.ghost = true;

        // Finds the controller by the GameController tag, then tells the targeted monster, if any,
        // that the player died.
        GameController gc = GameObject.FindWithTag ("GameController").GetComponent (typeof(GameController)) as GameController;
        if (gc)
            gc.loseLevel ();
        if (mTargetMonster)
            FSMUtil.fireEvent (mTargetMonster, "PlayerHasDie");
    }


    public virtual void onLeaveStateDeath ()
    {
        // Runs on Ressurect, so each resurrection raises the cost. It also restores collider and
        // gravity settings and clears ghost mode and the active trap.
        resurrectCount++;
        modifyPlayerPhysics (false);
        dynamic.ghost = false;
        activeTrap = null;
    }


    public virtual void onEnterStateDeathFromFire ()
    {
        PlayEffects (deathEffects, AGONY_TIME_FROM_FIRE);
        PlayRandomSound (burnAudio);
        CoroutineUtil.runWithDelay(this, AGONY_TIME_FROM_FIRE, "killPlayer");
    }


    public virtual void onEnterStateIdleFreeze ()
    {
        // If the state has changed before the timer ends, OnTimer matches no transition and is
        // ignored.
        CoroutineUtil.runWithDelay(this, FREEZE_TIME, "onTimer");
    }


    public virtual void onTimer () // void onTimer ()
    {
        fireEvent ("OnTimer");
    } // void onTimer ()


    public virtual void onEnterStateDeathFromElectric ()
    {
        PlayEffects (deathEffects, AGONY_TIME);
        PlayRandomSound (electricAudio);
        CoroutineUtil.runWithDelay(this, AGONY_TIME, "killPlayer");
    }


    public virtual void attack (GameObject monster) // void attack (GameObject monster)
    {
        // The monster is stored even when the current state has no MonsterAttack transition.
        mTargetMonster = monster;
        fireEvent ("MonsterAttack");
    } // void attack (GameObject monster)


    public virtual void onEnterStateDeathFromMonster ()
    {
        PlayEffects(deathEffects, AGONY_TIME_FROM_MONSTER);
        PlayRandomSound (deathAudio);
        if (mTargetMonster)
            FSMUtil.fireEvent (mTargetMonster, "HitThePlayer");
        CoroutineUtil.runWithDelay(this, AGONY_TIME_FROM_MONSTER, "killPlayer");
    }


    public virtual void onEnterStateWaiteForShoot (string prevState)
    {
        // fireEvent passes the previous state as the enter message's argument.
        mPreviousState = prevState;
    }

    public virtual void onEnterStateHitMonster () {
        FSMUtil.fireEvent(mTargetMonster, "Hit");
    }

    public virtual void onLeaveStateRun () {
        // Each time Run is left, a step-finished coroutine starts on the tile destroy controller
        // if one exists.
        if (TileDestroyController.instance() != null)
            StartCoroutine(TileDestroyController.instance().stepFinished());
    }


    public virtual void restorePreviousState () // void restorePreviousState ()
    {
        // The stored state name is fired as an event. For example, attacked during Run, then
        // ItemUsed leads to HitMonster, and this fires Run to return there.
        fireEvent (mPreviousState);
    } // void restorePreviousState ()

    public virtual void fallPlayerOnTheBridge ()
    {
        PlayRandomSound (fallAudio);
        // Only BridgeTrap has a transition for FallingOnTheBridge, so from other states only the
        // sound plays.
        FSMUtil.fireEvent (gameObject, "FallingOnTheBridge");

    }


    public virtual void onEnterStateFallingOnTheBridge ()
    {
        PlayEffects (deathEffects, AGONY_TIME);
        modifyPlayerPhysics (true);
        ExecuteDelayed(killPlayer, fallingSeconds);
    }

    #endregion

    public virtual int resurrectCost {
        get {
            // The curve is evaluated at resurrectCount, scaled and rounded up. With the defaults,
            // count 2 gives 1 + 99 × 0.2 = 20.8, which is 21.
            return Mathf.CeilToInt (resurrectCostMp * resurrectCostFn.Evaluate (resurrectCount));
        }
    }
}
