/*
 * Plays Level-1 to check three things. A locked door opens only when the hero carries its key, and
 * the key is used up. Every press of a pressure plate toggles a door, a lift and a ray trap. Item
 * traps freeze the hero or block tiles unless the hero holds the item. Hero positions are world
 * coordinates, twice the tile coordinates.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DoorTests : GameTest
{
    [Fact]
    public void DoorStaysShutUntilTheHeroBringsItsKeyWhichIsUsedUp()
    {
        Load("Level-1");
        var door = Object.FindObjectOfType<DoorFSM>();
        var key = GameObject.Find("Key");
        // The key is hidden so the hero reaches the door without it.
        key.SetActive(false);
        Play.Tap(3, 0);
        Engine.Seconds(2);
        Play.Tap(5, 0);
        Engine.Seconds(1);
        Assert.Equal("Closed", door.state);
        Assert.False(At(3, 0).isAccessibleTile(At(4, 0)));
        // (6,0,0) is tile (3,0): the closed door kept the hero from reaching the tapped tile
        // (5,0).
        Assert.Equal(new Vector3(6, 0, 0), Hero.transform.position);

        key.SetActive(true);
        Play.Tap(2, 0);
        Engine.Seconds(1);
        // Walking to (2,0) is enough to put the key in the backpack.
        Assert.True(Hero.GetComponent<Backpack>().hasItem(key));
        Play.Tap(3, 0);
        Engine.Seconds(1);
        Assert.Equal("Opened", door.state);
        // Opening the door takes the key out of the backpack.
        Assert.False(Hero.GetComponent<Backpack>().hasItem(key));
        Assert.True(At(3, 0).isAccessibleTile(At(4, 0)));
        Assert.Equal("Door_slide_open", door.GetComponent<Animation>().playing);
        Play.Tap(5, 0);
        Engine.Seconds(2);
        // (10,0,0) is tile (5,0), so the hero now goes through.
        Assert.Equal(new Vector3(10, 0, 0), Hero.transform.position);
        NoErrors();
    }

    [Fact]
    public void EachPushOfAPlateTogglesItsDoorLiftAndRayTrap()
    {
        Load("Level-1");
        // The door stands between tiles (0,1) and (0,2); the plate at (1,0) is wired to the door,
        // the lift on (2,2) and the trap.
        var door = Scenes.Door(0, 1, 0, 2, null);
        var lift = At(2, 2).gameObject.AddComponent<LiftTileFSM>();
        var trap = new GameObject("RayTrap");
        trap.transform.position = new Vector3(10, 0.3f, 4);
        var ray = trap.AddComponent<RayTrap>();
        ray.line = new GameObject("Beam").AddComponent<LineRenderer>();
        Scenes.Plate(1, 0, "DoorTrigger", door.gameObject, lift.gameObject, trap);
        Engine.Frame();
        Assert.False(At(0, 1).isAccessibleTile(At(0, 2)));

        Play.Tap(1, 0);
        Engine.Seconds(1);
        Assert.Equal("TemporaryOpened", door.state);
        Assert.True(At(0, 1).isAccessibleTile(At(0, 2)));
        Assert.Equal("AtDown", lift.state);
        Assert.True(At(2, 2).impassable);
        Assert.Equal(90, trap.transform.eulerAngles.y);

        // Stepping off the plate changes nothing; only the next press toggles everything back.
        Play.Tap(0, 0);
        Engine.Seconds(1);
        Assert.Equal("TemporaryOpened", door.state);
        Play.Tap(1, 0);
        Engine.Seconds(1);
        Assert.Equal("TemporaryClosed", door.state);
        Assert.False(At(0, 1).isAccessibleTile(At(0, 2)));
        Assert.Equal("AtTop", lift.state);
        Assert.False(At(2, 2).impassable);
        Assert.Equal(0, trap.transform.eulerAngles.y);
        NoErrors();
    }

    [Fact]
    public void ItemTrapsStopOrBlockAHeroWithoutTheItemAndAWallLockerClosesASide()
    {
        Load("Level-1");
        var charm = new GameObject("Charm");
        var trap = new GameObject("ItemTrap");
        trap.transform.position = new Vector3(2, 0, 0);
        trap.AddComponent<BoxCollider>().isTrigger = true;
        trap.AddComponent<ItemTrap>().key = charm;
        Play.Tap(2, 0);
        Engine.Seconds(0.6f);
        Assert.Equal("IdleFreeze", Fsm.state);
        Engine.Seconds(1);
        Assert.Equal("Idle", Fsm.state);
        // (2,0,0) is tile (1,0), where the trap stands: after the freeze the hero stays there
        // rather than going on to (2,0).
        Assert.Equal(new Vector3(2, 0, 0), Hero.transform.position);

        var gate = new GameObject("Gate");
        // The gate sits on tile (0,1).
        gate.transform.position = new Vector3(0, 0, 2);
        gate.AddComponent<BoxCollider>().isTrigger = true;
        var advanced = gate.AddComponent<AdvancedItemTrap>();
        advanced.key = charm;
        advanced.blockedNeighborhoods = new[] { At(2, 2).gameObject };
        var wall = new GameObject("WallLocker").AddComponent<WallLocker>();
        wall.beforeWall = At(4, 0).gameObject;
        wall.afterWall = At(4, 1).gameObject;
        Play.Tap(0, 1);
        Engine.Seconds(1);
        // Entering the gate without the charm blocks tile (2,2), and the side from (4,0) to (4,1)
        // is closed.
        Assert.True(At(2, 2).impassable);
        Assert.False(At(4, 0).isAccessibleTile(At(4, 1)));
        var backpack = Hero.GetComponent<Backpack>();
        backpack.pickUpItem(charm);
        Play.Tap(0, 0);
        Engine.Seconds(1);
        Assert.False(At(2, 2).impassable);
        // With the item the hero passes: the item is used up and the tiles stay free.
        Play.Tap(0, 1);
        Engine.Seconds(1);
        Assert.False(backpack.hasItem(charm));
        Assert.False(At(2, 2).impassable);
        // Three copies of the item: passing uses up one.
        for (int i = 0; i < 3; i++) backpack.pickUpItem(charm);
        Play.Tap(0, 0);
        Engine.Seconds(1);
        Play.Tap(0, 1);
        Engine.Seconds(1);
        // The backpack counts copies as unsigned numbers: three picked up, one used.
        Assert.Equal(2u, backpack.getItemMap()[charm]);
        NoErrors();
    }
}
