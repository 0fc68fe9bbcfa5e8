/*
 * Level-1 scenarios for each hazard: a delayed pit, a tile trap that charges and then strikes, a
 * shooter with a bullet pool, wind locking tile sides, water, lightning and fire changing whether
 * a path may go on, a wearing bridge, and resurrection that spends idols or falls back to a shop
 * and a restart. The tests drive the hero with taps, advance time in seconds and read state names,
 * tile flags and animator triggers.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TrapTests : GameTest
{
    [Fact]
    public void PitOpensAfterItsDelayAndTheFallKillsTheHeroWhoRespawnsAtTheStart()
    {
        Load("Level-1");
        Play.Tap(0, 2);
        // The pit waits: the state is PitTrap at 2.2 s and again a second later, with the hero
        // below y = -1; after one more second he is back at the origin in Idle, with no
        // resurrection offered.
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
    public void TileTrapChargesStrikesAndKillsButSparesAHeroWhoLeaves()
    {
        Load("Level-1");
        var trap = Scenes.TileTrapAt(1, 0, "FireTrap");
        var animator = trap.GetComponent<Animator>();
        // Crossing (1, 0) without stopping only charges the trap: cancel fires, action does not,
        // and the hero reaches (4, 0, 0) alive.
        Play.Tap(2, 0);
        Engine.Seconds(2);
        Assert.Contains(Animator.StringToHash("CancelTrigger"), animator.triggers);
        Assert.DoesNotContain(Animator.StringToHash("ActionTrigger"), animator.triggers);
        Assert.True(new Vector3(4, 0, 0) == Hero.transform.position);

        // Stopping on the trap lets it strike and kill the hero by fire.
        Play.Tap(1, 0);
        Assert.True(Saw("DeathFromFire", 3));
        Assert.Contains(Animator.StringToHash("ActionTrigger"), animator.triggers);
        Engine.Seconds(2);
        Assert.Equal("Idle", Fsm.state);
        Assert.Equal(Vector3.zero, Hero.transform.position);
    }

    [Fact]
    public void ShootingTrapFiresPooledBulletsThatHitTheHeroAndReturn()
    {
        Load("Level-1");
        var trap = Scenes.Shooter(2, 2, 180);
        Engine.Frame();
        // The shooter's own tile turns impassable after one frame.
        Assert.True(At(2, 2).impassable);
        var pool = trap.bulletPool;
        // The first bullet leaves the pool unparented by 2.1 s, is back under it 1.1 s later and
        // is reused for the next shot, since no second bullet object ever exists.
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

public class TrapRuleTests : GameTest
{
    [Fact]
    public void WindLocksTheSidesInItsReachUpToTheFirstThingThatStopsIt()
    {
        Load("Level-1");
        Scenes.Wind(2, 0, 0, 2);
        Engine.Frame();
        // Moves from (2, 1) to (2, 0) and from (2, 2) to (2, 1) are locked, but the move from (2,
        // 0) to (2, 1) stays open.
        Assert.False(At(2, 1).isAccessibleTile(At(2, 0)));
        Assert.False(At(2, 2).isAccessibleTile(At(2, 1)));
        Assert.True(At(2, 0).isAccessibleTile(At(2, 1)));

        var crate = new GameObject("Crate");
        // A kinematic collider at tile (2, 1) stops the wind: the side before it stays locked, the
        // side beyond opens, and that side locks again two frames after the collider is removed.
        crate.transform.position = new Vector3(4, 0, 2);
        crate.AddComponent<BoxCollider>();
        crate.AddComponent<Rigidbody>().isKinematic = true;
        Engine.Frame();
        Assert.False(At(2, 1).isAccessibleTile(At(2, 0)));
        Assert.True(At(2, 2).isAccessibleTile(At(2, 1)));
        Object.Destroy(crate);
        Engine.Frames(2);
        Assert.False(At(2, 2).isAccessibleTile(At(2, 1)));
        NoErrors();
    }

    [Fact]
    public void WaterWetsThePathLightningRefusesAWetHeroAndFireDriesIt()
    {
        Load("Level-1");
        foreach (var (name, x, y) in new[] { ("WaterTrap", 0, 1), ("LightingTrap", 1, 2), ("FireTrap", 2, 2) }) {
            var trap = new GameObject(name);
            trap.transform.position = new Vector3(x * 2, 0, y * 2);
            trap.AddComponent<SimpleTrap>().objectList = new GameObject[0];
        }
        Engine.Frame();
        var path = Hero.GetComponent<PlayerPathFSM>();
        var draw = Hero.GetComponent<DrawPath>();
        // Crossing the water at (0, 1) wets the path; a wet path may not add the lightning tile
        // (1, 2) until that tile is removed again.
        path.startPath(At(0, 0));
        path.addTile(At(0, 1));
        Assert.True(path.currentState.wet);
        path.addTile(At(0, 2));
        path.addTile(At(1, 2));
        Assert.False(draw.canContinue);
        path.removeTile(At(1, 2));
        Assert.True(draw.canContinue);

        // A path started after the water is dry, so lightning is allowed; adding the fire tile (2,
        // 2) dries a wet path.
        path.startPath(At(0, 2));
        path.addTile(At(1, 2));
        Assert.True(draw.canContinue);
        path.startPath(At(0, 0));
        path.addTile(At(0, 1));
        path.addTile(At(0, 2));
        path.addTile(At(2, 2));
        Assert.False(path.currentState.wet);
        Assert.True(draw.canContinue);
    }

    [Fact]
    public void BridgeShakesThenCollapsesAfterItsDurabilityBlockingItsTiles()
    {
        Load("Level-1");
        // Removing the pit lets the hero stop on (0, 2) without falling.
        Object.Destroy(At(0, 2).GetComponent<PitTrap>());
        var bridge = Scenes.Bridge(1, 2, 2, 2);
        var animator = bridge.animator;
        Play.Tap(2, 1);
        Engine.Seconds(2);
        // Only the two bridge tiles are flagged; the first crossing shakes the bridge and the
        // second destroys it, making just those two tiles impassable.
        Assert.True(At(1, 2).isBridge && At(2, 2).isBridge && !At(0, 2).isBridge);
        Play.Tap(0, 2);
        Engine.Seconds(2);
        Assert.Contains(Animator.StringToHash("ShakeTrigger"), animator.triggers);
        Assert.False(At(1, 2).impassable);
        Play.Tap(2, 1);
        Engine.Seconds(2);
        Assert.Contains(Animator.StringToHash("DestroyTrigger"), animator.triggers);
        Assert.True(At(1, 2).impassable && At(2, 2).impassable);
        Assert.False(At(0, 2).impassable || At(2, 1).impassable);
        Assert.Equal("DestroyedBridge", bridge.getCurrentBridge());
        NoErrors();
    }

    [Fact]
    public void AHeroThatStopsOnAWornOutBridgeFallsWithItAndDies()
    {
        Load("Level-1");
        var bridge = Scenes.Bridge(1, 0, 2, 1);
        Play.Tap(2, 0);
        Assert.True(Saw("FallingOnTheBridge", 2));
        Assert.True(At(1, 0).impassable && At(2, 0).impassable);
        Assert.Contains(Animator.StringToHash("DestroyTrigger"), bridge.animator.fired);
        Engine.Seconds(0.5f);
        Assert.True(Hero.transform.position.y < -0.5f);
        Engine.Seconds(1.2f);
        Assert.Equal("Idle", Fsm.state);
        Assert.Equal(Vector3.zero, Hero.transform.position);
        // The bridge is back after the respawn and falls again under a hero that stops on it.
        Engine.Seconds(1.5f);
        Assert.False(At(1, 0).impassable);
        Play.Tap(2, 0);
        Assert.True(Saw("FallingOnTheBridge", 2));
    }

    [Fact]
    public void ResurrectionSpendsAnIdolAndRollsBackWhatChangedSinceTheCheckpoint()
    {
        PlayerPrefs.SetInt("items.idol", 2);
        Load("Level-1");
        var door = Scenes.Door(4, 1, 4, 2, null);
        Scenes.Plate(5, 0, "DoorTrigger", door.gameObject);
        Scenes.TileTrapAt(4, 1, "FireTrap");
        var game = GameController.sharedInstance();
        var coin = Object.FindObjectsOfType<MoneyItem>().First(m => m.cost == 20).transform.parent.gameObject;
        Play.Tap(3, 0);
        Engine.Seconds(1.5f);
        Play.Tap(5, 0);
        Engine.Seconds(3);
        // Tile (5, 0) holds both the 20-point coin and the plate that opens the door for now.
        Assert.Equal(30, game.playerScore);
        Assert.Equal("TemporaryOpened", door.state);
        Play.Tap(4, 0);
        Engine.Seconds(1);
        Play.Tap(4, 1);
        Assert.True(Saw("Death", 5));
        Assert.True(Shown("GameplayUI/ResurrectWindow"));
        // The offer costs one idol and stops time, and its slider reads 0.6–0.7 after one second.
        Assert.Equal("1", Text("GameplayUI/ResurrectWindow/Cost"));
        Assert.Equal(0, Time.timeScale);
        Engine.Seconds(1);
        Assert.InRange(At("GameplayUI/ResurrectWindow/Slider").GetComponent<UnityEngine.UI.Slider>().value, 0.6f, 0.7f);

        Play.Click("GameplayUI/ResurrectWindow/Resurrect");
        // One idol is spent, 2 → 1, and time runs again.
        Assert.Equal(1, PlayerPrefs.GetInt("items.idol"));
        Assert.False(Shown("GameplayUI/ResurrectWindow"));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("Idle", Fsm.state);
        Assert.Equal(new Vector3(8, 0, 0), Hero.transform.position);
        // After the respawn at tile (4, 0) the coin is undone: 30 − 20 = 10 points, the coin is
        // active again and the door is closed; the next resurrection costs 11.
        Assert.Equal(10, game.playerScore);
        Assert.True(coin.activeSelf);
        Assert.Equal("TemporaryClosed", door.state);
        Assert.Equal(11, Fsm.resurrectCost);
        NoErrors();
    }

    [Fact]
    public void WithoutIdolsTheShopOpensAndTheCountdownRestartsTheLevelWithAnAdvert()
    {
        PlayerPrefs.SetInt("items.idol", 0);
        Load("Level-1");
        Scenes.TileTrapAt(4, 1, "FireTrap");
        Play.Tap(3, 0);
        Engine.Seconds(1.5f);
        Play.Tap(4, 0);
        Engine.Seconds(1);
        Play.Tap(4, 1);
        Assert.True(Saw("Death", 5));
        // With no idols, accepting opens the idol shop, and the resurrect window stays up behind
        // it.
        Play.Click("GameplayUI/ResurrectWindow/Resurrect");
        Assert.True(Shown("GameplayUI/IdolWindow"));
        Engine.Seconds(5);
        Assert.True(Shown("GameplayUI/ResurrectWindow"));
        Play.Click("GameplayUI/IdolWindow/Cancel");
        // After Cancel the countdown runs out within 3.2 s: the controller is destroyed, Level-1
        // reloads with an advert asked for, and time runs at 1.
        var before = GameController.sharedInstance();
        Engine.Seconds(3.2f);
        Assert.True(before == null);
        Assert.Equal("Level-1", Application.loadedLevelName);
        Assert.Contains(Engine.log, l => l.StartsWith("Advert asked for"));
        Assert.Equal(1, Time.timeScale);
    }
}
