/*
 * Drives path drawing with the mouse on Level-1. Pressing over the hero starts a path and hovering
 * over a neighbouring tile adds it. Hovering over a non-adjacent tile does nothing, hovering back
 * over the previous tile drops the last one, and releasing walks the path. It also checks that
 * lightning after water stops the path from growing until it steps back off the lightning tile.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DrawTests : GameTest
{
    /// <summary>
    /// Moves the mouse to the tile's screen point, then runs two frames before the next check.
    /// </summary>
    static void Over(int x, int y)
    {
        Engine.mousePosition = Camera.main.WorldToScreenPoint(At(x, y).transform.position);
        Engine.Frames(2);
    }

    static string Drawn() => string.Join(" ", Hero.GetComponent<PathManager>().path.Select(t => t.locationX + "," + t.locationY));

    [Fact]
    public void DraggingFromTheHeroAddsNeighboursStepsBackAndWalksOnRelease()
    {
        Load("Level-1");
        Over(0, 0);
        Engine.mouseHeld = true;
        Engine.Frames(2);
        Assert.Equal("SearchPath", Fsm.state);
        Assert.Equal("0,0", Drawn());
        Over(1, 0);
        Assert.Equal("0,0 1,0", Drawn());
        Over(2, 0);
        Assert.Equal("0,0 1,0 2,0", Drawn());
        Over(2, 2);
        Assert.Equal("0,0 1,0 2,0", Drawn());
        Over(1, 0);
        Assert.Equal("0,0 1,0", Drawn());
        Engine.mouseHeld = false;
        Engine.Frames(2);
        Assert.Equal("Run", Fsm.state);
        Engine.Seconds(1);
        // (2,0,0) is tile (1,0), the end of the drawn path.
        Assert.Equal(new Vector3(2, 0, 0), Hero.transform.position);
        Assert.Equal("Idle", Fsm.state);

        // The sides keep their names whichever way the hero last walked: north after walking south.
        Play.Tap(2, 2);
        Engine.Seconds(2);
        Play.Tap(2, 0);
        Engine.Seconds(2);
        Play.Drag(2, 0, 2, 2);
        Engine.Seconds(2);
        Assert.Same(At(2, 2), Under(Hero.transform));
        NoErrors();
    }

    [Fact]
    public void ATileFactoryRefusesToGoOnAfterLightningOnAWetHero()
    {
        Load("Level-1");
        foreach (var (name, x, y) in new[] { ("WaterTrap", 0, 1), ("LightingTrap", 0, 2) }) {
            var trap = new GameObject(name);
            // Traps are placed at world positions twice their tile coordinates.
            trap.transform.position = new Vector3(x * 2, 0, y * 2);
            trap.AddComponent<SimpleTrap>();
        }
        Engine.Frame();
        Over(0, 0);
        Engine.mouseHeld = true;
        Engine.Frames(2);
        Over(0, 1);
        Over(0, 2);
        Assert.Equal("0,0 0,1 0,2", Drawn());
        Assert.False(Hero.GetComponent<DrawPath>().canContinue);
        Over(1, 2);
        Assert.Equal("0,0 0,1 0,2", Drawn());
        Over(0, 1);
        Assert.Equal("0,0 0,1", Drawn());
        Assert.True(Hero.GetComponent<DrawPath>().canContinue);
    }
}
