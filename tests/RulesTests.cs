/*
 * Direct checks of scoring thresholds and the time bonus, tile masks and map lookup, state-machine
 * events and nested pausing, building objects by hand or loading Level-1.
 */
using UnityEngine;
using Xunit;

/// <summary>The game rules: scoring, tile masks and the map, state machines and pausing.</summary>
public class RulesTests : GameTest
{
    [Fact]
    public void ScoreStarsNeedToPassEachThresholdAndCommitFreezesTheScore()
    {
        var score = new ScoreController();
        new GameObject("Coin").AddComponent<MoneyItem>().cost = 60;
        new GameObject("Coin").AddComponent<MoneyItem>().cost = 40;
        // Begin totals the MoneyItem costs already in the scene, 60 + 40 = 100, so the coins must
        // exist before it runs.
        score.Begin();
        Assert.Equal(100, score.levelScore);
        // Against a level score of 100, 33 points give no star and 34 give one; 99 give two and
        // 100 give three.
        score.AddScore(33);
        Assert.Equal(0, score.stars);
        score.AddScore(1);
        Assert.Equal(1, score.stars);
        score.AddScore(65);
        Assert.Equal(2, score.stars);
        score.AddScore(1);
        Assert.Equal(3, score.stars);
        score.AddTime(12);
        // A 12 s finish yields round(100 × (30 − 12) / 30) = 60; after Commit, further score and
        // time are ignored.
        score.Commit();
        Assert.Equal(60, score.timeBonus);
        score.AddScore(50);
        score.AddTime(100);
        Assert.Equal(100, score.playerScore);
        Assert.Equal(12, score.gameTime);

        var late = new ScoreController();
        late.AddTime(45);
        late.Commit();
        Assert.Equal(0, late.timeBonus);
    }

    [Fact]
    public void TileMasksNarrowTheInitialOneAndTheMapClampsLocations()
    {
        var map = Scenes.Board(3, 2);
        var tile = map.At(1, 0);
        // The setup mask caps later assignments: setting 15 still leaves only left and right open.
        tile.dirtySetupAccessibilityMask(Tile.LEFT_TILE | Tile.RIGHT_TILE);
        tile.accessibilityMask = 15;
        Assert.Equal(Tile.LEFT_TILE | Tile.RIGHT_TILE, tile.accessibilityMask);
        Assert.False(tile.isAccessibleTile(map.At(1, 1)));
        Assert.True(tile.isAccessibleTile(map.At(2, 0)));
        Assert.False(tile.isAccessibleTile(map.At(2, 1)));
        TileUtil.lockTransition(tile, map.At(2, 0), false);
        Assert.False(tile.isAccessibleTile(map.At(2, 0)));
        Assert.True(tile.isSuccessor(map.At(2, 0)));
        // The out-of-range (7, 9) clamps to the corner (2, 1); world units are two per tile, so
        // (2.9, 1.1) lands on (1, 1).
        Assert.Same(map.At(2, 1), map.getTileAt(7, 9));
        Assert.Same(map.At(1, 1), TileUtil.tileFromPosition(new Vector3(2.9f, 0, 1.1f)));
    }

    [Fact]
    public void StateMachinesIgnoreUnknownEventsAndALaterTransitionWins()
    {
        Load("Level-1");
        Fsm.fireEvent("NoSuchEvent");
        Assert.Equal("Idle", Fsm.state);
        Play.Tap(1, 0);
        Engine.Frames(3);
        Assert.Equal("Run", Fsm.state);
        Fsm.fireEvent("FireTrap");
        Assert.Equal("DeathFromFire", Fsm.state);
    }

    [Fact]
    public void ExtraResumesAreIgnoredAndTheSavedTimeScaleComesBack()
    {
        Load("Level-1");
        var pause = Object.FindObjectOfType<PauseController>();
        pause.Resume();
        Assert.Equal(1, Time.timeScale);
        Time.timeScale = 0.5f;
        // Two Pauses need two Resumes, and only the last one restores the 0.5 saved before the
        // first.
        pause.Pause();
        pause.Pause();
        pause.Resume();
        Assert.Equal(0, Time.timeScale);
        pause.Resume();
        Assert.Equal(0.5f, Time.timeScale);
    }
}
