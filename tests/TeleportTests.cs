/*
 * Level-1 scenarios for a teleport pair: the hero is sent to the partner pad, stays put when
 * something stands there, and a pushed totem is sent too; one block checks how an end's lighting
 * is restored.
 */
using UnityEngine;
using Xunit;

public class TeleportTests : GameTest
{
    [Fact]
    public void TeleportSendsTheHeroToItsPartnerUnlessOccupiedAndRearms()
    {
        Load("Level-1");
        // Pads sit at tiles (0, 1) and (2, 2); at two world units per tile, the partner is at (4,
        // 0, 4).
        Scenes.Teleports(0, 1, 2, 2);
        Play.Tap(0, 1);
        Engine.Seconds(1.5f);
        Assert.Equal(new Vector3(4, 0, 4), Hero.transform.position);

        // Stepping off and back on sends the hero again, so the pad rearms.
        Play.Tap(2, 1);
        Engine.Seconds(1.5f);
        Play.Tap(0, 1);
        Engine.Seconds(4);
        Assert.Equal(new Vector3(4, 0, 4), Hero.transform.position);

        var blocker = new GameObject("Blocker");
        Play.Tap(2, 1);
        Engine.Seconds(1.5f);
        blocker.transform.position = new Vector3(4, 0, 4);
        blocker.AddComponent<DynamicCollision>();
        Play.Tap(0, 1);
        Engine.Seconds(4);
        // With a DynamicCollision on the partner, the hero stays on the entry pad at (0, 0, 2).
        Assert.Equal(new Vector3(0, 0, 2), Hero.transform.position);

        // An end lit as an entry, then as an exit, shows its entry lighting again when the exit one goes.
        var end = At(2, 2).gameObject;
        const string entry = "Core/prefabs/LightingTile/green_anim_tile";
        end.SendMessage("loadLightingTileForObject", entry);
        end.SendMessage("loadLightingTileForObject", "Core/prefabs/LightingTile/BlockedGreenLightingTileWithArrow");
        end.SendMessage("deleteObjectLightingTile");
        Engine.Frame();
        Assert.Equal(entry, end.GetComponent<LoaderLightingTile>().currentLighting);
        Assert.NotNull(end.transform.Find("green_anim_tile(Clone)"));
        NoErrors();
    }

    [Fact]
    public void APushedTotemIsSentToThePartnerToo()
    {
        Load("Level-1");
        Scenes.Teleports(2, 2, 5, 2);
        var totem = Scenes.Totem(2, 1);
        Play.Tap(2, 0);
        Engine.Seconds(2);
        Play.Drag((2, 0), (2, 1), (2, 2));
        Engine.Seconds(3);
        // Only the partner tile, where the totem lands, keeps the totem lock; the entry pad is
        // freed.
        Assert.Same(At(5, 2), Under(totem));
        Assert.True(At(5, 2).totemLocked);
        Assert.False(At(2, 2).totemLocked);

        // The hero beside the resting totem presses on its own tile, lets go and walks off: the
        // totem stays.
        Play.Tap(3, 0);
        Engine.Seconds(2);
        Play.Tap(4, 2);
        Engine.Seconds(3);
        Play.Tap(4, 2);
        Play.Tap(4, 1);
        Engine.Seconds(3);
        Assert.Same(At(4, 1), Under(Hero.transform));
        Assert.Same(At(5, 2), Under(totem));
        NoErrors();
    }
}
