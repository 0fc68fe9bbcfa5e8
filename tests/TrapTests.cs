using System.Linq;
using UnityEngine;
using Xunit;

public class TrapTests : GameTest
{
    static Tile At(int x, int y) => TileMap.getSingleton().At(x, y);

    [Fact]
    public void J13_PitOpensAfterItsDelayAndTheFallKillsTheHeroWhoRespawnsAtTheStart()
    {
        Load("Level-1");
        Play.Tap(0, 2);
        Engine.Seconds(2.2f);
        Assert.Equal("PitTrap", Fsm.state);
        Engine.Seconds(1);
        Assert.Equal("PitTrap", Fsm.state);
        Assert.True(Hero.transform.position.y < -1);
        Engine.Seconds(1);
        Assert.Equal("Idle", Fsm.state);
        Assert.Equal(Vector3.zero, Hero.transform.position);
        Assert.False(Shown("GameplayUI/ResurrectWindow"));
        NoErrors();
    }

    [Fact]
    public void J13_TileTrapChargesStrikesAndKillsButSparesAHeroWhoLeaves()
    {
        Load("Level-1");
        var trap = Scenes.TileTrapAt(1, 0, "FireTrap");
        var animator = trap.GetComponent<Animator>();
        Play.Tap(2, 0);
        Engine.Seconds(2);
        Assert.Contains(Animator.StringToHash("CancelTrigger"), animator.triggers);
        Assert.DoesNotContain(Animator.StringToHash("ActionTrigger"), animator.triggers);
        Assert.True(new Vector3(4, 0, 0) == Hero.transform.position);

        Play.Tap(1, 0);
        Assert.True(Saw("DeathFromFire", 3));
        Assert.Contains(Animator.StringToHash("ActionTrigger"), animator.triggers);
        Engine.Seconds(2);
        Assert.Equal("Idle", Fsm.state);
        Assert.Equal(Vector3.zero, Hero.transform.position);
    }

    [Fact]
    public void J13_ShootingTrapFiresPooledBulletsThatHitTheHeroAndReturn()
    {
        Load("Level-1");
        var trap = Scenes.Shooter(2, 2, 180);
        Engine.Frame();
        Assert.True(At(2, 2).impassable);
        var pool = trap.bulletPool;
        Engine.Seconds(2.1f);
        var bullet = GameObject.Find("Bullet (0)");
        Assert.NotNull(bullet);
        Assert.Null(bullet.transform.parent);
        Engine.Seconds(1.1f);
        Assert.Same(pool.transform, bullet.transform.parent);
        Engine.Seconds(1);
        Assert.Null(bullet.transform.parent);
        Assert.Null(GameObject.Find("Bullet (1)"));

        Play.Tap(2, 1);
        Assert.True(Saw("DeathFromMonster", 3));
        Engine.Seconds(1);
        Assert.Equal("Idle", Fsm.state);
        Assert.Equal(Vector3.zero, Hero.transform.position);
        NoErrors();
    }
}
