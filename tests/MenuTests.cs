/*
 * Menu scene tests that set progress through Persistance or raw PlayerPrefs before Load("Menu"),
 * then check the counters, windows and map. Map is the path prefix for each level button and path
 * waypoint; Button reads a LevelButton and Lit a waypoint Toggle beneath it. Engine.Seconds steps
 * check that the map's waypoints light one after another over time.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    const string Map = "MainMenu/Map/Scroll/Content/";

    static LevelButton Button(string id) => At(Map + id).GetComponent<LevelButton>();
    static bool Lit(string path) => At(Map + path).GetComponent<Toggle>().isOn;

    [Fact]
    public void FirstRunStoresIdolsAndScreensOpenAndClose()
    {
        Load("Menu");
        // On a first run the menu shows 5 idols and 0 rubies, and the Debug panel is shown.
        Assert.Equal("5", Text("MainMenu/Idols"));
        Assert.Equal("0", Text("MainMenu/Rubies"));
        Assert.False(Shown("MainMenu/Map"));
        Assert.True(Shown("MainMenu/Debug"));
        Play.Click("MainMenu/Main/Settings");
        Assert.True(Shown("MainMenu/Settings"));
        Play.Click("MainMenu/Settings/Return");
        Assert.False(Shown("MainMenu/Settings"));

        // map.visible=1 opens the map on load and is then reset to 0, so it applies to one load
        // only.
        PlayerPrefs.SetInt("map.visible", 1);
        Load("Menu");
        Assert.True(Shown("MainMenu/Map"));
        Assert.Equal(0, PlayerPrefs.GetInt("map.visible"));
        Play.Click("MainMenu/Main/Exit");
        Assert.True(Engine.quitRequested);
        NoErrors();
    }

    [Fact]
    public void IdolsAreBoughtWithRubiesInMenuAndLevel()
    {
        Load("Menu");
        Play.Click("MainMenu/Main/IdolAdd");
        // With no rubies Buy3 opens the ruby window and leaves idols at 5; after Buy100, three
        // idols cost 30: 100-30=70 rubies, 5+3=8 idols, and the idol window closes.
        Play.Click("MainMenu/IdolWindow/Buy3");
        Assert.True(Shown("MainMenu/RubyWindow"));
        Assert.Equal(5, PlayerPrefs.GetInt("items.idol"));
        Play.Click("MainMenu/RubyWindow/Buy100");
        Play.Click("MainMenu/IdolWindow/Buy3");
        Assert.Equal("70", Text("MainMenu/Rubies"));
        Assert.Equal("8", Text("MainMenu/Idols"));
        Assert.False(Shown("MainMenu/IdolWindow"));

        PlayerPrefs.SetInt("items.ruby", 25);
        Load("Level-1");
        Play.Click("GameplayUI/IdolAdd");
        // In the level 25 rubies are too few for Buy3, while Buy1 costs 10: 25-10=15 rubies, and
        // the 8 idols bought in the menu become 9.
        Play.Click("GameplayUI/IdolWindow/Buy3");
        Assert.True(Shown("GameplayUI/RubyWindow"));
        Play.Click("GameplayUI/IdolWindow/Buy1");
        Assert.Equal("15", Text("GameplayUI/Rubies"));
        Assert.Equal("9", Text("GameplayUI/Idols"));
        Assert.Equal(15, PlayerPrefs.GetInt("items.ruby"));
        NoErrors();
    }

    [Fact]
    public void FreeIdolAsksTheAdvertStandInWhichGrantsNothing()
    {
        Load("Menu");
        // Free idol adds one AdPlayer request and logs "Advert asked for", but the idol count
        // stays 5.
        Play.Click("MainMenu/Main/FreeIdol");
        Assert.Equal(1, At("MainMenu/AdPlayer").GetComponent<AdPlayer>().requests);
        Assert.Equal(5, PlayerPrefs.GetInt("items.idol"));
        Assert.Contains(Engine.log, l => l.StartsWith("Advert asked for"));
    }

    [Fact]
    public void FirstPlayRunsTheIntroLaterPlayShowsItsPath()
    {
        Load("Menu");
        // The first Play stores intro=1 and lights Waypoint1 between 0 and 0.6 seconds, Waypoint2
        // within a further second; on a later load both are lit at once.
        Play.Click("MainMenu/Main/Play");
        Assert.True(Shown("MainMenu/Map"));
        Assert.Equal(1, PlayerPrefs.GetInt("intro"));
        Assert.False(Lit("Intro/Waypoint1"));
        Engine.Seconds(0.6f);
        Assert.True(Lit("Intro/Waypoint1"));
        Assert.False(Lit("Intro/Waypoint2"));
        Engine.Seconds(1);
        Assert.True(Lit("Intro/Waypoint2"));

        Load("Menu");
        Play.Click("MainMenu/Main/Play");
        Assert.True(Lit("Intro/Waypoint1") && Lit("Intro/Waypoint2"));
        NoErrors();
    }

    [Fact]
    public void MapStatesCompletedLevelLightsPathAndUnlocksNext()
    {
        Load("Menu");
        Play.Click("MainMenu/Main/Play");
        Assert.True(At(Map + "Level-1").GetComponent<Button>().interactable);
        Assert.False(At(Map + "Level-2").GetComponent<Button>().interactable);
        Assert.True(Shown(Map + "Level-2/Locked"));

        // Two stars plus a completed Level-1 show Completed with two active stars, then light
        // Path-1's waypoints in turn.
        Persistance.SetLevelStars("Level-1", 2);
        Persistance.SetLevelCompleted("Level-1");
        PlayerPrefs.SetInt("map.visible", 1);
        Load("Menu");
        Assert.True(Shown(Map + "Level-1/Completed"));
        Assert.Equal(2, Button("Level-1").stars.Count(s => s.activeSelf));
        Engine.Seconds(0.6f);
        Assert.True(Lit("Path-1/Waypoint1"));
        Assert.False(Lit("Path-1/Waypoint2"));
        Assert.False(At(Map + "Level-2").GetComponent<Button>().interactable);
        // Level-2 becomes interactable only once Waypoint3 lights; that also saves it as unlocked
        // and clears the completed marker to "".
        Engine.Seconds(1.5f);
        Assert.True(Lit("Path-1/Waypoint3"));
        Assert.True(At(Map + "Level-2").GetComponent<Button>().interactable);
        Assert.True(Persistance.GetLevelUnlocked("Level-2"));
        Assert.Equal("", Persistance.GetLevelCompleted());
        Engine.Seconds(1);
        // A second later the map scroll ends at (1600-960)/3000, about 0.213, checked to three
        // decimals.
        Assert.Equal((1600 - 960) / 3000f, At("MainMenu/Map/Scroll").GetComponent<ScrollRect>().horizontalNormalizedPosition, 3);
        NoErrors();
    }

    [Fact]
    public void ItemLockedLevelOpensOnlyWhenItemsCanBeSpent()
    {
        Persistance.SetLevelStars("Level-1", 1);
        Persistance.SetLevelCompleted("Level-1");
        PlayerPrefs.SetInt("items.ruby", 2);
        PlayerPrefs.SetInt("map.visible", 1);
        Load("Menu");
        // Level-2's item lock is set after Load but before the path animation finishes, so the
        // unlock check uses these values.
        Button("Level-2").unlockItem = "ruby";
        Button("Level-2").unlockAmount = 3;
        Engine.Seconds(2.5f);
        Assert.True(Shown(Map + "Level-2/ItemLocked"));
        // With 2 rubies against 3 required, Unlock does nothing and spends nothing; with 4 it
        // opens the level and spends 3, leaving 1.
        Play.Click(Map + "Level-2/Unlock");
        Assert.False(At(Map + "Level-2").GetComponent<Button>().interactable);
        Assert.Equal(2, Persistance.GetItem("ruby"));
        PlayerPrefs.SetInt("items.ruby", 4);
        Play.Click(Map + "Level-2/Unlock");
        Assert.True(At(Map + "Level-2").GetComponent<Button>().interactable);
        Assert.False(Shown(Map + "Level-2/ItemLocked"));
        Assert.Equal(1, Persistance.GetItem("ruby"));
    }

    [Fact]
    public void LevelInfoShowsAvatarIsSavedAndLevelLoads()
    {
        Persistance.SetLevelStars("Level-1", 2);
        Load("Menu");
        Play.Click("MainMenu/Main/Play");
        Play.Click(Map + "Level-1");
        Assert.True(Shown("MainMenu/AvatarWindow"));
        // The avatar window shows level 1 with score 0, time 00:00 and two of three stars; Lara
        // receives the Active trigger.
        Assert.Equal("1", Text("MainMenu/AvatarWindow/Number"));
        Assert.Equal("0", Text("MainMenu/AvatarWindow/Score"));
        Assert.Equal("00:00", Text("MainMenu/AvatarWindow/Time"));
        Assert.True(Shown("MainMenu/AvatarWindow/Star2") && !Shown("MainMenu/AvatarWindow/Star3"));
        Assert.Contains(Animator.StringToHash("Active"), At("MainMenu/AvatarWindow/Lara").GetComponent<Animator>().triggers);
        // Choosing Lars saves avatar 1, and Play loads Level-1.
        Play.Click("MainMenu/AvatarWindow/Lars");
        Assert.Equal(1, Persistance.GetAvatar());
        Play.Click("MainMenu/AvatarWindow/Play");
        Assert.Equal("Level-1", Application.loadedLevelName);
        NoErrors();
    }

    [Fact]
    public void DebugResetWipesProgressAndOpenMapOpensEveryLevel()
    {
        PlayerPrefs.SetInt("items.ruby", 40);
        Persistance.SetLevelStars("Level-1", 3);
        Load("Menu");
        Play.Click("MainMenu/Main/Play");
        // OpenMap makes Level-2 interactable without any progress.
        Play.Click("MainMenu/Debug/OpenMap");
        Assert.True(At(Map + "Level-2").GetComponent<Button>().interactable);
        var before = At("MainMenu");
        // Reset reloads Menu, destroying the old MainMenu, removes the ruby key, sets Level-1
        // stars back to -1 and leaves the life count at 100+1.
        Play.Click("MainMenu/Debug/Reset");
        Assert.True(before == null);
        Assert.Equal(100 + 1, Persistance.GetLife());
        Assert.False(PlayerPrefs.HasKey("items.ruby"));
        Assert.Equal(-1, Persistance.GetLevelStars("Level-1"));
        Assert.Equal("Menu", Application.loadedLevelName);
        NoErrors();
    }
}
