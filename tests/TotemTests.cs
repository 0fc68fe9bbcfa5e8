/*
 * Level-1 scenarios for a pushable totem: it locks its tile, a straight drag through it pushes it
 * one tile, a drag that bends leaves it in place, and a totem on the exit blocks the win.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TotemTests : GameTest
{
    [Fact]
    public void RunningIntoATotemPushesItAheadInALineAndStopsWhereTheLineBends()
    {
        Load("Level-1");
        var totem = Scenes.Totem(2, 1);
        Engine.Frame();
        Assert.True(At(2, 1).totemLocked);
        Play.Tap(2, 1);
        Engine.Seconds(1);
        // Tapping the totem's own tile is refused, and the hero stays at the origin.
        Assert.Equal(Vector3.zero, Hero.transform.position);
        Play.Tap(2, 0);
        Engine.Seconds(2);
        Play.Drag((2, 0), (2, 1), (2, 2));
        // The drag enters MoveTotem, and the totem then ends one tile ahead and plays its sound
        // once.
        Assert.True(Saw("MoveTotem", 1));
        Engine.Seconds(2);
        Assert.Same(At(2, 2), Under(totem));
        Assert.Same(At(2, 1), Under(Hero.transform));
        Assert.Single(totem.GetComponent<AudioSource>().played);
        Assert.True(At(2, 2).totemLocked);
        Assert.False(At(2, 1).totemLocked);

        // This drag turns at (2, 2), so neither the totem nor the hero moves and the machine waits
        // in SearchPath.
        Play.Drag((2, 1), (2, 2), (1, 2));
        Engine.Seconds(3);
        Assert.Same(At(2, 2), Under(totem));
        Assert.Same(At(2, 1), Under(Hero.transform));
        Assert.Equal("SearchPath", Fsm.state);
        NoErrors();
    }

    [Fact]
    public void TheExitRefusesToFinishWhileATotemStandsOnIt()
    {
        Load("Level-1");
        var totem = Scenes.Totem(5, 1);
        // A finish tile with a trigger of its own passes over the totem standing in it.
        var trigger = Object.FindObjectOfType<FinishTile>().gameObject.AddComponent<BoxCollider>();
        trigger.isTrigger = true;
        Engine.Seconds(0.5f);
        NoErrors();
        Object.Destroy(trigger);
        Play.Tap(3, 0);
        Engine.Seconds(1.5f);
        Play.Tap(5, 0);
        Engine.Seconds(2);
        Play.Drag((5, 0), (5, 1), (5, 2));
        Engine.Seconds(5);
        Assert.Same(At(5, 2), Under(totem));
        Assert.Same(At(5, 1), Under(Hero.transform));
        Assert.NotEqual("EnterExit", Fsm.state);
        Assert.False(Shown("GameplayUI/VictoryWindow"));
        // No win is recorded: the stored stars stay at -1.
        Assert.Equal(-1, Persistance.GetLevelStars("Level-1"));
    }
}
