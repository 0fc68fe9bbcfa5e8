/*
 * Scenarios past Level-1's exit: what the victory window shows and stores, the chest that a first
 * three-star win opens, weighted prizes, menu and next-level navigation, and pause and mute.
 * Finish replays one route, with an optional idle wait and a hook to change the finish tile before
 * play.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class VictoryTests : GameTest
{
    /// <summary>Plays Level-1 to its exit, with both coins or with the first only, after standing idle a while.</summary>
    static void Finish(bool allCoins, float idle = 0, System.Action<FinishTile> dress = null)
    {
        Load("Level-1");
        dress?.Invoke(Object.FindObjectOfType<FinishTile>());
        Engine.Seconds(idle);
        Play.Tap(3, 0);
        Engine.Seconds(1.5f);
        // Going by (5, 0) takes the second coin for 30 points, while (4, 1) skips it and leaves
        // only the first; both then walk on to the exit at (5, 1).
        Play.Tap(allCoins ? 5 : 4, allCoins ? 0 : 1);
        Engine.Seconds(1.5f);
        Play.Tap(5, 1);
        Engine.Seconds(5);
    }

    [Fact]
    public void ExitWinsKeepsBestStarsCommitsTheTimeBonusAndShowsTheVictory()
    {
        Finish(true);
        var game = GameController.sharedInstance();
        Assert.True(Shown("GameplayUI/VictoryWindow"));
        Assert.Null(Hero);
        Assert.Equal(3, Persistance.GetLevelStars("Level-1"));
        Assert.Equal(0, Time.timeScale);
        float time = game.gameTime;
        Assert.InRange(time, 3, 30);
        // A finish in t seconds earns round(100 × (30 − t) / 30), e.g. 60 at 12 s; the total adds
        // the 30 coin points.
        Assert.Equal(Mathf.RoundToInt(100 * (30 - time) / 30), game.timeBonus);
        Assert.Equal(30 + game.timeBonus, game.totalScore);
        // Time shows as 00: and two-digit seconds, so 7.4 s reads 00:07.
        Assert.Equal("00:" + Mathf.FloorToInt(time).ToString("00"), Text("GameplayUI/VictoryWindow/Time"));
        int total = game.totalScore;
        Assert.Equal(total, Persistance.GetLevelScore("Level-1"));
        Assert.Equal(time, Persistance.GetLevelTime("Level-1"));
        Assert.Equal(game.timeBonus.ToString(), Text("GameplayUI/VictoryWindow/TimeBonus"));
        Engine.Seconds(12);
        Assert.Equal("30", Text("GameplayUI/VictoryWindow/LevelScore"));
        Assert.Equal(game.totalScore.ToString(), Text("GameplayUI/VictoryWindow/TotalScore"));
        Play.Click("GameplayUI/VictoryWindow/Restart");
        Assert.Equal("Level-1", Application.loadedLevelName);
        Assert.Equal(1, Time.timeScale);

        // A slower win with fewer coins keeps the stored score and time; 40-odd seconds read as 00:4x.
        Finish(false, 40);
        // One coin earns one star, yet the stored best of three stays.
        Assert.Equal(1, GameController.sharedInstance().score.stars);
        Assert.Equal(3, Persistance.GetLevelStars("Level-1"));
        float slow = GameController.sharedInstance().gameTime;
        Assert.InRange(slow, 40, 59);
        Assert.Equal("00:" + Mathf.FloorToInt(slow), Text("GameplayUI/VictoryWindow/Time"));
        // Next, after a win short of three stars, marks Level-1 completed and goes to the menu
        // map.
        Play.Click("GameplayUI/VictoryWindow/Next");
        Assert.Equal("Level-1", Persistance.GetLevelCompleted());
        Engine.Frame();
        Assert.Equal("Menu", Application.loadedLevelName);
        Assert.True(Shown("MainMenu/Map"));
        Play.Click("MainMenu/Map/Scroll/Content/Level-1");
        // The avatar window keeps the first run's score and time.
        Assert.Equal(total.ToString(), Text("MainMenu/AvatarWindow/Score"));
        Assert.Equal("00:" + Mathf.FloorToInt(time).ToString("00"), Text("MainMenu/AvatarWindow/Time"));
        NoErrors();
    }

    [Fact]
    public void MapAndNextLevelLoadTheirScenes()
    {
        // A finish tile with a trigger of its own plays its exit sound once while the hero stays in it.
        AudioSource sound = null;
        Finish(false, 0, exit => {
            exit.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            sound = exit.gameObject.AddComponent<AudioSource>();
            exit.exitAudio = new[] { new AudioClip { name = "exit" } };
        });
        Assert.Single(sound.played);
        Play.Click("GameplayUI/VictoryWindow/NextLevel");
        Assert.Equal("Level-2", Application.loadedLevelName);
        // From Level-2, Pause then Map reaches the menu one frame later.
        Play.Click("GameplayUI/Pause");
        Play.Click("GameplayUI/PauseWindow/Map");
        Engine.Frame();
        Assert.Equal("Menu", Application.loadedLevelName);
        Assert.True(Shown("MainMenu/Map"));
    }

    [Fact]
    public void ThreeStarWinOpensTheChestOnceAndAKeyBuysAPrize()
    {
        Finish(true);
        Play.Click("GameplayUI/VictoryWindow/Next");
        // The first three-star win opens the chest window and awards one key.
        Assert.True(Shown("GameplayUI/ChestWindow"));
        Assert.Equal(1, PlayerPrefs.GetInt("items.key"));
        // The key is spent at the click, but the ruby or idol lands only after about a second.
        Play.Click("GameplayUI/ChestWindow/Chest1");
        Assert.Equal(0, PlayerPrefs.GetInt("items.key"));
        int prizes() => PlayerPrefs.GetInt("items.ruby") + PlayerPrefs.GetInt("items.idol");
        Assert.Equal(0, prizes());
        Engine.Seconds(1.1f);
        Assert.Equal(1, prizes());
        // With no keys left, a chest shows MoreKeys and gives nothing.
        Play.Click("GameplayUI/ChestWindow/Chest2");
        Assert.True(Shown("GameplayUI/ChestWindow/MoreKeys"));
        Assert.Equal(1, prizes());
        // Chests clicked while a prize still plays spend a key only for a prize that plays.
        PlayerPrefs.SetInt("items.key", 2);
        Play.Click("GameplayUI/ChestWindow/Chest2");
        Play.Click("GameplayUI/ChestWindow/Chest3");
        Engine.Seconds(1.1f);
        // With 2 keys, each key spent must match exactly one new prize.
        Assert.Equal(2 - PlayerPrefs.GetInt("items.key"), prizes() - 1);
        Play.Click("GameplayUI/ChestWindow/Exit");
        Engine.Frame();
        Assert.Equal("Menu", Application.loadedLevelName);
        Assert.True(Shown("MainMenu/Map"));

        // A second three-star win skips the chest and goes straight to the menu.
        Finish(true);
        Play.Click("GameplayUI/VictoryWindow/Next");
        Assert.Equal("Menu", Application.loadedLevelName);
        NoErrors();
    }

    [Fact]
    public void ChestPrizesAreDrawnByWeight()
    {
        Finish(true);
        Play.Click("GameplayUI/VictoryWindow/Next");
        PlayerPrefs.SetInt("items.key", 200);
        var chest = At("GameplayUI/ChestWindow/Chest1");
        // Each round re-enables the button and waits out the prize; over 200 draws, rubies must
        // make up 65–85% and idols the rest.
        for (int i = 0; i < 200; i++) {
            chest.GetComponent<Button>().interactable = true;
            Play.Click(chest);
            Engine.Seconds(1.1f);
        }
        int rubies = PlayerPrefs.GetInt("items.ruby"), idols = PlayerPrefs.GetInt("items.idol");
        Assert.Equal(200, rubies + idols);
        Assert.InRange(rubies, 130, 170);
    }

    [Fact]
    public void PauseStopsTimeAndTellsPausablesNestedPausesAndMute()
    {
        Load("Level-1");
        var path = Hero.GetComponent<PathManager>();
        Play.Click("GameplayUI/Pause");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("GameplayUI/PauseWindow"));
        // isPaused is private to PausableBehavior, so it is read by reflection on the hero's
        // PathManager.
        Assert.True((bool)typeof(PausableBehavior).GetField("isPaused", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(path));
        var pause = Object.FindObjectOfType<PauseController>();
        pause.Pause();
        // The extra Pause nests under the window's, so Play alone leaves time stopped until the
        // matching Resume.
        Play.Click("GameplayUI/PauseWindow/Play");
        Assert.Equal(0, Time.timeScale);
        pause.Resume();
        Assert.Equal(1, Time.timeScale);
        Assert.False((bool)typeof(PausableBehavior).GetField("isPaused", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(path));

        // Mute toggles AudioListener.volume between 0 and 1.
        Play.Click("GameplayUI/Mute");
        Assert.Equal(0, AudioListener.volume);
        Play.Click("GameplayUI/Mute");
        Assert.Equal(1, AudioListener.volume);
        NoErrors();
    }
}
