/*
 * Xunit tests that run the game's own scripts through the GameTest helpers and check the engine
 * rules those scripts rely on: message dispatch, when Start and OnEnable run, deferred Destroy,
 * scaled and unscaled delays, repeating invokes and level loads at the end of a frame. Each test
 * starts with Load of a named scene. It then advances simulated time with Engine.Frame or
 * Engine.Seconds and asserts between steps, so where each assertion sits against those calls is
 * the rule being proved.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The stand-in engine's rules, shown through the game's own scripts.</summary>
public class EngineTests : GameTest
{
    [Fact]
    public void MessagesReachEveryScriptTheMostDerivedMethodAndWarnWithoutReceiver()
    {
        Load("Level-1");
        // One fired event both changes the FSM state and enables DrawPath on the hero, so the
        // message reaches more than one script on the object.
        Fsm.fireEvent("SearchPath");
        Assert.Equal("SearchPath", Fsm.state);
        Assert.True(Hero.GetComponent<DrawPath>().enabled);

        var plate = Scenes.Plate(2, 2, "DoorTrigger");
        // One frame lets the new plate's Start run, which retags it "Trigger" and adds a
        // TriggerAnimationFSM, while the tile under (2,2) gets no TrapFactory.
        Engine.Frame();
        Assert.Equal("Trigger", plate.tag);
        Assert.NotNull(plate.GetComponent<TriggerAnimationFSM>());
        Assert.Null(TileMap.getSingleton().At(2, 2).GetComponent<TrapFactory>());

        // Without options, a handler nobody defines logs exactly this error; the
        // DontRequireReceiver call must add none, which Single over lines starting with "Error"
        // checks.
        Hero.SendMessage("noSuchHandler");
        Assert.Contains("Error: SendMessage noSuchHandler has no receiver!", Engine.log);
        Hero.SendMessage("noSuchHandler", SendMessageOptions.DontRequireReceiver);
        Assert.Single(Engine.log, l => l.StartsWith("Error"));
    }

    [Fact]
    public void StartWaitsForActivationOnEnableRunsAgainAndDestroyEndsTheFrame()
    {
        Load("Menu");
        var level1 = At("MainMenu/Map/Scroll/Content/Level-1");
        // The level button gets its Animation only once Play shows the map, so its Start waits for
        // activation.
        Assert.Null(level1.GetComponent<Animation>());
        Play.Click("MainMenu/Main/Play");
        Assert.NotNull(level1.GetComponent<Animation>());
        // With the map inactive, a stars change does not show Completed; reactivating runs
        // OnEnable again, which refreshes it.
        At("MainMenu/Map").SetActive(false);
        Persistance.SetLevelStars("Level-1", 1);
        Assert.False(Shown("MainMenu/Map/Scroll/Content/Level-1/Completed"));
        At("MainMenu/Map").SetActive(true);
        Assert.True(Shown("MainMenu/Map/Scroll/Content/Level-1/Completed"));

        Load("Level-1");
        var game = GameController.sharedInstance();
        // Destroy is deferred: until the frame ends the object still compares non-null and the
        // singleton still returns it.
        Object.Destroy(game.gameObject);
        Assert.True(game != null);
        Assert.Same(game, GameController.sharedInstance());
        Engine.Frame();
        Assert.True(game == null);
        Assert.Null(GameController.sharedInstance());
    }

    [Fact]
    public void DelaysRunInScaledTimeWhileRealTimeDelaysRunWhenPaused()
    {
        Load("Level-1");
        var view = Object.FindObjectOfType<GameplayView>();
        bool ran = false;
        // Both overloads, lambda and message name, must fire after more than 0.4 and no more than
        // 0.6 seconds of scaled time.
        CoroutineUtil.runWithDelay(view, 0.5f, () => ran = true);
        CoroutineUtil.runWithDelay(view, 0.5f, "OnRubyAddClick");
        Engine.Seconds(0.4f);
        Assert.False(ran || Shown("GameplayUI/RubyWindow"));
        Engine.Seconds(0.2f);
        Assert.True(ran && Shown("GameplayUI/RubyWindow"));

        // Pausing zeroes deltaTime while unscaledDeltaTime stays one Engine.step, so the delay
        // queued next waits, while the chest prize still grants its ruby between 0.9 and 1.1
        // seconds of real time.
        Play.Click("GameplayUI/Pause");
        Assert.Equal(0, Time.deltaTime);
        Assert.Equal(Engine.step, Time.unscaledDeltaTime);
        ran = false;
        CoroutineUtil.runWithDelay(view, 0.5f, () => ran = true);
        At("GameplayUI/ChestWindow").SetActive(true);
        At("GameplayUI/ChestWindow/Prizes/Prize-ruby").GetComponent<ChestPrize>()
            .PlayOnce((RectTransform)At("GameplayUI/ChestWindow/Chest1").transform);
        Engine.Seconds(0.9f);
        Assert.Equal(0, PlayerPrefs.GetInt("items.ruby"));
        Engine.Seconds(0.2f);
        Assert.Equal(1, PlayerPrefs.GetInt("items.ruby"));
        Assert.False(ran);
        // Resuming lets the delay that waited through the pause finish within 0.6 seconds.
        Play.Click("GameplayUI/PauseWindow/Play");
        Engine.Seconds(0.6f);
        Assert.True(ran);
        NoErrors();
    }

    [Fact]
    public void InvokeRepeatingPollsUntilStopped()
    {
        Load("Level-1");
        var pair = Scenes.Teleports(0, 1, 2, 2);
        var fx = pair[0].transform.Find("FX").gameObject;
        // The frame lets the teleport start its repeating poll; disabling the component does not
        // stop it, since the poll turns the FX back on within 0.15 and then 0.55 seconds.
        Engine.Frame();
        pair[0].enabled = false;
        fx.SetActive(false);
        Engine.Seconds(0.05f);
        Assert.False(fx.activeSelf);
        Engine.Seconds(0.1f);
        Assert.True(fx.activeSelf);
        fx.SetActive(false);
        Engine.Seconds(0.3f);
        Assert.False(fx.activeSelf);
        Engine.Seconds(0.25f);
        Assert.True(fx.activeSelf);
        // Only destroying the object ends the poll; the following second must log no errors.
        Object.Destroy(pair[0].gameObject);
        Engine.Frame();
        Engine.Seconds(1);
        NoErrors();
    }

    [Fact]
    public void LevelsLoadAtTheEndOfTheFrameAndKeepWhatDontDestroyOnLoadMarks()
    {
        Load("Menu");
        // Four scenes are registered; the listener has no parent and is created before the load.
        Assert.Equal(4, Application.levelCount);
        var listener = new GameObject("Listener").AddComponent<PauseListener>();
        var menu = GameObject.Find("MainMenu");
        Engine.Frame();
        // LoadLevel takes effect at frame end: the name still reads "Menu" until Frame runs, then
        // index 2 is "Level-2", MainMenu is gone and the listener survives.
        Application.LoadLevel(2);
        Assert.Equal("Menu", Application.loadedLevelName);
        Engine.Frame();
        Assert.Equal(2, Application.loadedLevel);
        Assert.Equal("Level-2", Application.loadedLevelName);
        Assert.True(menu == null);
        Assert.True(listener != null);
        // An unknown name logs an error naming it and leaves the current level loaded.
        Application.LoadLevel("Level-9");
        Engine.Frame();
        Assert.Equal("Level-2", Application.loadedLevelName);
        Assert.Contains(Engine.log, l => l.Contains("Level-9") && l.StartsWith("Error"));
    }
}
