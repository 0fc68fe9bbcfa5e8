/*
 * Tests of the savage patrol and the hide area on Level-1. Scenes.Savage places a patrol on a tile
 * with its waypoints, and optionally a counter item. Visits records the tiles a walker enters
 * frame by frame, so route checks concern the order of tiles rather than timing. Hero outcomes are
 * checked as FSM states reached within a time span, and savage actions through the triggers fired
 * on its animator.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MonsterTests : GameTest
{
    /// <summary>The tiles a walker stands on over the given seconds, each change once.</summary>
    static System.Collections.Generic.List<Tile> Visits(Component walker, float seconds)
    {
        // The walker's current tile comes first, then each frame of Engine.step adds a tile only
        // when it differs from the last, so repeats in a row never appear.
        var tiles = new System.Collections.Generic.List<Tile> { Under(walker) };
        for (float t = 0; t < seconds; t += Engine.step) {
            Engine.Frame();
            if (Under(walker) != tiles[tiles.Count - 1]) tiles.Add(Under(walker));
        }
        return tiles;
    }

    [Fact]
    public void SavagePatrolsItsWaypointsWaitsSleepsWhenBlockedAndWakes()
    {
        Load("Level-1");
        var patrol = Scenes.Savage(4, 2, (5, 2), (4, 0));
        var animator = patrol.animator;
        var route = Visits(patrol, 5);
        // From (4,2) the savage goes to (5,2), comes back, then heads down through (4,1) to (4,0).
        Assert.Equal(new[] { At(4, 2), At(5, 2), At(4, 2), At(4, 1), At(4, 0) }, route.Take(5));
        // Blocking (5,2) makes it fire WaitTrigger, then sleep at (4,0) with its eyes hidden;
        // freeing the tile wakes it and it leaves (4,0).
        At(5, 2).tileCost = Tile.BLOCKED_TILE;
        Engine.Seconds(8);
        Assert.Contains(Animator.StringToHash("WaitTrigger"), animator.fired);
        Assert.True(patrol.GetComponent<SavageSleep>().enabled);
        Assert.False(patrol.eyes.activeSelf);
        Assert.Same(At(4, 0), Under(patrol));

        At(5, 2).tileCost = Tile.MIN_COST;
        Engine.Seconds(5);
        Assert.False(patrol.GetComponent<SavageSleep>().enabled);
        Assert.Contains(Animator.StringToHash("WakeupTrigger"), animator.fired);
        Assert.NotSame(At(4, 0), Under(patrol));
        NoErrors();

        // Every waypoint behind the closed door: it sleeps; the hero opens the door, the savage
        // wakes seeing again, spots the hero and casts.
        Load("Level-1");
        patrol = Scenes.Savage(4, 1, (2, 0), (1, 0));
        Engine.Seconds(4);
        Assert.True(patrol.GetComponent<SavageSleep>().enabled);
        // The hero's run to (3,0) opens the door; the woken savage must attack and kill it within
        // 6 seconds.
        Play.Tap(3, 0);
        Assert.True(Saw("DeathFromMonster", 6));
        Assert.Contains(Animator.StringToHash("AttackTrigger"), patrol.animator.fired);
    }

    [Fact]
    public void SavageThatSpotsTheHeroCastsAProjectileThatKillsIt()
    {
        Load("Level-1");
        // A savage at (2,2) leaves an idle hero alone for 1.2 seconds; walking to (2,0) gets the
        // hero killed within 3, and a second later it is back at the origin.
        var patrol = Scenes.Savage(2, 2, (2, 1), (2, 2));
        Engine.Seconds(1.2f);
        Assert.Equal("Idle", Fsm.state);
        Play.Tap(2, 0);
        Assert.True(Saw("DeathFromMonster", 3));
        Assert.Contains(Animator.StringToHash("AttackTrigger"), patrol.animator.fired);
        Engine.Seconds(1);
        Assert.Equal(Vector3.zero, Hero.transform.position);
    }

    [Fact]
    public void TheCounterItemAnswersOneProjectileAndTheNextOneKills()
    {
        Load("Level-1");
        var sling = Scenes.Pickup("Sling", 1, 0);
        // The sling at (1,0) is this savage's counter item; the hero takes it on the way, waits
        // for the shot and hits the monster.
        var patrol = Scenes.Savage(2, 2, sling, (2, 1), (2, 2));
        Engine.Seconds(1.2f);
        Play.Tap(2, 0);
        Assert.True(Saw("WaiteForShoot", 3));
        Assert.True(Saw("HitMonster", 2));
        // The shot lasts the shoot clip's length.
        Engine.Seconds(0.6f);
        // After 0.6 seconds the shot is over and the sling has left the backpack, so the next
        // projectile kills.
        Assert.NotEqual("HitMonster", Fsm.state);
        Assert.False(Hero.GetComponent<Backpack>().hasItem(sling));
        Assert.True(Saw("DeathFromMonster", 5));
        NoErrors();
    }

    [Fact]
    public void HideAreaHidesTheHeroUntilItPlansANewPath()
    {
        Load("Level-1");
        Scenes.Hide(0, 1);
        var fsm = Fsm;
        // Entering the hide at (0,1) moves the hero to the Hidden layer; its model stays shown
        // about one second, then hiddenView replaces it.
        Play.Tap(0, 1);
        Assert.True(Saw("Hidden", 1));
        Assert.Equal(LayerMask.NameToLayer("Hidden"), Hero.layer);
        Assert.True(fsm.model.enabled);
        Engine.Seconds(1.1f);
        Assert.False(fsm.model.enabled);
        Assert.True(fsm.hiddenView.activeSelf);

        // Planning a new path ends Hidden, restores the PlayerTouchZone layer and shows the model
        // again.
        Play.Tap(2, 0);
        Assert.NotEqual("Hidden", fsm.state);
        Assert.Equal(LayerMask.NameToLayer("PlayerTouchZone"), Hero.layer);
        Assert.True(fsm.model.enabled);
        Assert.False(fsm.hiddenView.activeSelf);
        NoErrors();

        // A savage patrolling beside the hide area passes over the hidden hero; once the hero
        // leaves it for (2,1) behind the savage, the savage turns, spots it and casts.
        Load("Level-1");
        Scenes.Hide(2, 0);
        var patrol = Scenes.Savage(2, 2, (2, 1), (2, 2));
        Engine.Seconds(0.5f);
        Play.Tap(2, 0);
        Assert.True(Saw("Hidden", 3));
        var route = Visits(patrol, 6);
        Assert.DoesNotContain(Animator.StringToHash("AttackTrigger"), patrol.animator.fired);
        Assert.Contains(At(2, 1), route);
        Assert.Contains(At(2, 2), route);
        Assert.Equal("Hidden", Fsm.state);
        // Waits up to 90 frames for the savage to reach (2,2), so the step to (2,1) lands behind
        // it.
        for (int i = 0; i < 90 && Under(patrol) != At(2, 2); i++) Engine.Frame();
        Play.Tap(2, 1);
        Assert.True(Saw("DeathFromMonster", 6));
        Assert.Contains(Animator.StringToHash("AttackTrigger"), patrol.animator.fired);
        NoErrors();
    }
}
