/*
 * Checks triggers, colliders, ray casts and gravity as the game's scripts use them on Level-1,
 * where tile (2,0) lies at world x=4. Scenes adds plates and traps to the grid, the hero moves
 * with Play.Tap, and each test then checks both the hero's FSM state and the world objects it
 * touched.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Colliders, triggers, ray casts and gravity of the stand-in engine, shown through the game's scripts.</summary>
public class PhysicsTests : GameTest
{
    [Fact]
    public void HeroTriggersTakeLootOnceAndAPlateCountsEnterAndExit()
    {
        Load("Level-1");
        // A plate at (1,0) with an empty tag lies on the hero's route to (2,0); the key taken on
        // the way scores 10 once, goes into the backpack and is hidden.
        var plate = Scenes.Plate(1, 0, "");
        var key = GameObject.Find("Key");
        Play.Tap(2, 0);
        Engine.Seconds(2);
        Assert.Equal(10, GameController.sharedInstance().playerScore);
        Assert.True(Hero.GetComponent<Backpack>().hasItem(key));
        Assert.False(key.activeSelf);
        var animation = plate.GetComponent<Animation>();
        // Once the hero has stepped off, the plate plays "disabled" backwards at speed -1, with a
        // clip length of 0.
        Assert.Equal("disabled", animation.playing);
        Assert.Equal(-1, animation["disabled"].speed);
        Assert.Equal(0, animation["disabled"].length);
        NoErrors();
    }

    [Fact]
    public void ATileGetsAUnitBoxColliderScaledByItsTransform()
    {
        Load("Level-1");
        var go = new GameObject("Tile");
        // A tile scaled (2,0.5,3) gets a BoxCollider whose bounds equal that scale, so the
        // collider itself is one unit on each side.
        go.transform.localScale = new Vector3(2, 0.5f, 3);
        go.AddComponent<MeshRenderer>();
        go.AddComponent<Tile>().tileCost = Tile.MIN_COST;
        Engine.Frame();
        var bounds = go.GetComponent<Collider>().bounds;
        Assert.Equal(new Vector3(2, 0.5f, 3), bounds.size);
        Assert.Equal(typeof(BoxCollider), go.GetComponent<Collider>().GetType());
    }

    [Fact]
    public void GravityDropsTheHeroIntoAnOpenPitButNotWhileFrozen()
    {
        Load("Level-1");
        var body = Hero.GetComponent<Rigidbody>();
        // With gravity on, the hero still stands at y=0 after half a second; it is made kinematic
        // again so the walk below is unaffected.
        body.isKinematic = false;
        body.useGravity = true;
        Engine.Seconds(0.5f);
        Assert.Equal(0, Hero.transform.position.y);
        body.isKinematic = true;
        body.useGravity = false;

        var pit = TileMap.getSingleton().At(0, 2);
        // Reaching the pit at (0,2) enters PitTrap; a second later the hero and the pit tile are
        // both below y=-1 and the tile is impassable, and 1.5 seconds after that the tile is
        // destroyed.
        Play.Tap(0, 2);
        Engine.Seconds(2.2f);
        Assert.Equal("PitTrap", Fsm.state);
        Engine.Seconds(1);
        Assert.True(Hero.transform.position.y < -1);
        Assert.True(pit.transform.position.y < -1);
        Assert.True(pit.impassable);
        Engine.Seconds(1.5f);
        Assert.True(pit == null);
    }

    [Fact]
    public void RayTrapBeamHitsWhatStandsInItsLineAndNothingBeside()
    {
        Load("Level-1");
        var trap = new GameObject("RayTrap");
        trap.transform.position = new Vector3(4, 0.3f, 4);
        // Yaw 180 aims the beam along -z, so the post at z=2 ends it there.
        trap.transform.rotation = Quaternion.Euler(0, 180, 0);
        var line = new GameObject("Beam").AddComponent<LineRenderer>();
        var ray = trap.AddComponent<RayTrap>();
        ray.line = line;
        // The beam ends where it hits, facing back along z as well.
        var post = new GameObject("Post");
        post.transform.position = new Vector3(4, 0, 2);
        post.AddComponent<BoxCollider>();
        Engine.Seconds(0.2f);
        Assert.Equal(new Vector3(4, 1.1f, 2), line.positions[1]);
        // Once the post is gone the beam reaches z=0, and the trap yawed 89.99 aims along +x,
        // running out to x=100 with no hit.
        Object.Destroy(post);
        // A yaw a hair off a right angle still aims the beam.
        var skewed = new GameObject("SkewedTrap");
        skewed.transform.position = new Vector3(0, 0.3f, 6);
        skewed.transform.rotation = Quaternion.Euler(0, 89.99f, 0);
        var skewedLine = new GameObject("SkewedBeam").AddComponent<LineRenderer>();
        skewed.AddComponent<RayTrap>().line = skewedLine;
        Engine.Seconds(0.5f);
        Assert.Equal("Idle", Fsm.state);
        Assert.Equal(new Vector3(4, 1.1f, 0), line.positions[1]);
        Assert.Equal(new Vector3(100, 1.1f, 6), skewedLine.positions[1]);
        // Standing at (2,0) in the beam gives DeathFromElectric; 2.5 seconds later the hero is
        // idle at the origin again.
        Play.Tap(2, 0);
        Engine.Seconds(1.2f);
        Assert.Equal("DeathFromElectric", Fsm.state);
        Engine.Seconds(2.5f);
        Assert.Equal("Idle", Fsm.state);
        Assert.Equal(Vector3.zero, Hero.transform.position);

        // A beam that can't turn is hidden by its plate and kills nobody; shown again, it kills.
        ray.canRotate = false;
        // The plate at (1,0) is linked to the trap, and each visit to it toggles the beam.
        Scenes.Plate(1, 0, "DoorTrigger", trap);
        Play.Tap(1, 0);
        Engine.Seconds(1);
        Assert.False(line.gameObject.activeSelf);
        Play.Tap(2, 0);
        Engine.Seconds(1.2f);
        Assert.Equal("Idle", Fsm.state);
        // With the beam hidden the hero stands alive at world (4,0,0).
        Assert.Equal(new Vector3(4, 0, 0), Hero.transform.position);
        Play.Tap(1, 0);
        Engine.Seconds(1);
        Assert.True(line.gameObject.activeSelf);
        Play.Tap(2, 0);
        Assert.True(Saw("DeathFromElectric", 1.2f));
    }
}
