/*
 * Tests of the camera scripts and the magic item, plus ModeTests for the crash-tile and treasure
 * game modes. Camera tests walk the hero or drag the view and watch which of CameraTrack,
 * CameraMove and CameraReturn is enabled. Magic tests push a plate onto GameController's magic
 * stack and use it. Mode tests set GameController.gameMode before adding the mode's controller and
 * tiles, then advance time through the hero's runs.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CameraAndMagicTests : GameTest
{
    [Fact]
    public void CameraFollowsTheHeroADragShiftsItUpToItsLimitAndItReturns()
    {
        Load("Level-1");
        var camera = Camera.main.transform;
        // The camera starts at offset (0,10,0) above the hero at the origin; after the hero walks
        // to tile (2,0) it sits above x=4, so neighbouring tiles are two world units apart.
        Assert.Equal(new Vector3(0, 10, 0), camera.position);
        Play.Tap(2, 0);
        Engine.Seconds(2);
        Assert.True((camera.position - new Vector3(4, 10, 0)).magnitude < 0.01f);

        // A drag along row 2 hands the camera to CameraMove and disables CameraTrack; the shift is
        // at least 1 and at most maxDistance. After 4 seconds it is still held, and by 16 seconds
        // CameraTrack has it back within 0.2 of the hero.
        Play.Drag((0, 2), (1, 2), (2, 2), (3, 2), (4, 2), (5, 2), (5, 2));
        var move = camera.GetComponent<CameraMove>();
        Assert.True(move.enabled);
        Assert.False(camera.GetComponent<CameraTrack>().enabled);
        float shifted = (camera.position - new Vector3(4, 10, 0)).magnitude;
        Assert.InRange(shifted, 1, move.maxDistance + 0.01f);
        Engine.Seconds(4);
        Assert.True(move.enabled);
        Engine.Seconds(12);
        Assert.True(camera.GetComponent<CameraTrack>().enabled);
        Assert.True((camera.position - new Vector3(4, 10, 0)).magnitude < 0.2f);

        Play.Drag((0, 2), (1, 2), (2, 2));
        Assert.True(move.enabled);
        // During a drag the Home button enables CameraReturn, which also ends back in CameraTrack.
        Play.Click("GameplayUI/Home");
        Assert.True(camera.GetComponent<CameraReturn>().enabled);
        Engine.Seconds(12);
        Assert.True(camera.GetComponent<CameraTrack>().enabled);

        // A track with no target yet starts at its offset from the origin.
        var spare = new GameObject("SpareCamera").AddComponent<CameraTrack>();
        spare.direction = new Vector3(0, 10, 0);
        Engine.Frame();
        Assert.Equal(new Vector3(0, 10, 0), spare.transform.position);
        NoErrors();
    }

    [Fact]
    public void MagicGlowsEveryMagicObjectAndUsingItOnAPlateOpensItsDoorForGood()
    {
        Load("Level-1");
        // A door between (0,1) and (0,2) is linked to the plate; the glow starts inactive and is
        // the MagicObject's only effect, with baseCost 3.
        var door = Scenes.Door(0, 1, 0, 2, null);
        var plate = Scenes.Plate(2, 2, "DoorTrigger", door.gameObject);
        var glow = new GameObject("Glow");
        glow.transform.SetParent(plate.transform);
        glow.AddComponent<MeshRenderer>();
        glow.AddComponent<GlowEffectController>();
        glow.SetActive(false);
        var magic = plate.gameObject.AddComponent<MagicObject>();
        magic.baseCost = 3;
        magic.glowEffects = new[] { glow };
        Engine.Frame();
        // The Magic button toggles: the first click shows every glow and sets
        // isMagicItemActivated, the second hides them again.
        Play.Click("GameplayUI/Magic");
        Assert.True(glow.activeSelf);
        Assert.True(GameController.sharedInstance().isMagicItemActivated);
        Play.Click("GameplayUI/Magic");
        Assert.False(glow.activeSelf);
        Play.Click("GameplayUI/Magic");

        var game = GameController.sharedInstance();
        // The cost follows the stack: 0 when empty, 3 after pushing the plate, and 0 again once
        // useMagic has used it.
        Assert.Equal(0, game.calculateMagicCost());
        game.pushMagic(plate.gameObject);
        Assert.Equal(3, game.calculateMagicCost());
        game.useMagic();
        // Using magic opens the door for good, so (0,1) reaches (0,2), and one frame later the
        // glow object is destroyed.
        Assert.Equal("Opened", door.state);
        Assert.True(At(0, 1).isAccessibleTile(At(0, 2)));
        Assert.Equal(0, game.calculateMagicCost());
        Engine.Frame();
        Assert.True(glow == null);
        NoErrors();
        // A second use with an empty stack logs an error rather than throwing.
        game.useMagic();
        Assert.Contains("Error: Can't use magic, no objects in stack!", Engine.log);
    }
}

public class ModeTests : GameTest
{
    [Fact]
    public void CrashTilesCrumbleStepByStepAsTheHeroFinishesRuns()
    {
        Load("Level-1");
        // The mode is set before the controller exists; each TileDestroyer's stepIndex decides
        // after which finished run its tile crumbles, 0 first and then 1.
        GameController.sharedInstance().gameMode = GameModes.CrashTileGameMode;
        new GameObject("Crash").AddComponent<TileDestroyController>();
        At(1, 0).gameObject.AddComponent<TileDestroyer>().stepIndex = 0;
        At(2, 1).gameObject.AddComponent<TileDestroyer>().stepIndex = 1;
        Engine.Seconds(1.2f);
        Play.Tap(0, 1);
        Engine.Seconds(1);
        // After the first run only the step-0 tile (1,0) is impassable; the second run takes (2,1)
        // as well.
        Assert.True(At(1, 0).impassable);
        Assert.False(At(2, 1).impassable);
        Play.Tap(0, 0);
        Engine.Seconds(1);
        Assert.True(At(2, 1).impassable);
        // With both tiles gone, a tap on (2,0) leaves the hero at the origin a second later.
        Play.Tap(2, 0);
        Engine.Seconds(1);
        Assert.Equal(Vector3.zero, Hero.transform.position);
    }

    /// <summary>
    /// Reloads Level-1 on every call, so one test can set up twice; both generators get number 0,
    /// and the fields are set before the frame so the controller's Start sees them.
    /// </summary>
    static TileGeneratorController Treasures(int count, int onScene = 1, int lifeTime = 2, bool random = true)
    {
        Load("Level-1");
        GameController.sharedInstance().gameMode = GameModes.TreasureGameMode;
        foreach (var (x, y) in new[] { (0, 1), (2, 1) })
            At(x, y).gameObject.AddComponent<TileGenerator>().number = 0;
        var controller = new GameObject("Treasures").AddComponent<TileGeneratorController>();
        controller.treasureCount = count;
        controller.itemsOnSceneCount = onScene;
        controller.lifeTime = lifeTime;
        controller.randomMode = random;
        Engine.Frame();
        return controller;
    }

    [Fact]
    public void TreasureModeWinsWhenEnoughTreasuresAreCaught()
    {
        Treasures(1);
        // A treasure is any clone named GoldItem_1 to GoldItem_3; it returns the first that
        // exists, or null.
        GameObject Treasure() => new[] { 1, 2, 3 }.Select(i => GameObject.Find("GoldItem_" + i + "(Clone)")).FirstOrDefault(g => g != null);
        // The first treasure waits out the awake time.
        Engine.Seconds(1.5f);
        Assert.Null(Treasure());
        Engine.Seconds(0.6f);
        var treasure = Treasure();
        // Tapping the tile under the treasure walks the hero onto it; with treasureCount 1 one
        // catch wins, and the saved stars equal the score's.
        var tile = Under(treasure.transform);
        Play.Tap((int)tile.locationX, (int)tile.locationY);
        Engine.Seconds(1.8f);
        Assert.Single(GameController.sharedInstance().GetComponent<Backpack>().getItemMap());
        Assert.True(Shown("GameplayUI/VictoryWindow"));
        Assert.Equal(GameController.sharedInstance().score.stars, Persistance.GetLevelStars("Level-1"));
    }

    [Fact]
    public void TreasureModeEndsLostWhenTheTreasuresExpire()
    {
        // Numbered mode with room for two treasures: a generator picked again while it shows one
        // replaces it, and the other one's treasure still shows beside it.
        Treasures(100, onScene: 2, lifeTime: 5, random: false);
        // Numbered mode with two slots and lifetime 5: after 10 seconds exactly two GoldItem loots
        // exist.
        Engine.Seconds(10);
        Assert.Equal(2, Object.FindObjectsOfType<Loot>().Count(l => l.name.StartsWith("GoldItem")));

        // Two treasures needed, lifetime 2: nothing ends by 7 seconds, but by 9 the victory window
        // shows a loss, saving -1 stars with an empty backpack.
        Treasures(2);
        Engine.Seconds(7);
        Assert.False(Shown("GameplayUI/VictoryWindow"));
        Engine.Seconds(2);
        Assert.True(Shown("GameplayUI/VictoryWindow"));
        Assert.Equal(-1, Persistance.GetLevelStars("Level-1"));
        Assert.Empty(GameController.sharedInstance().GetComponent<Backpack>().getItemMap());
    }
}
