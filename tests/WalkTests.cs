/*
 * Level-1 scenarios for moving the hero: tap-to-walk along the shortest path with step sounds, a
 * drag controller that walks on release, and pickups of coins, a key and a bare loot object.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WalkTests : GameTest
{
    /// <summary>
    /// Clip names the hero's AudioSource has played, in order.
    /// </summary>
    static string[] Sounds() => Hero.GetComponent<AudioSource>().played.Select(c => c.name).ToArray();

    [Fact]
    public void TapWalksTheShortestPathWithStepSoundsAndTapOnOwnTileStops()
    {
        Load("Level-1");
        Play.Tap(5, 2);
        Engine.Seconds(0.5f);
        // This tap starts no walk: the hero stays idle at the origin.
        Assert.Equal("Idle", Fsm.state);
        Assert.Equal(Vector3.zero, Hero.transform.position);

        Play.Tap(2, 0);
        Assert.Equal("Run", Fsm.state);
        Assert.Equal(2, Object.FindObjectOfType<PathVisualizer>().GetComponent<ParticleSystem>().particleCount);
        Engine.Seconds(1.5f);
        Assert.Equal("Idle", Fsm.state);
        Assert.Equal(new Vector3(4, 0, 0), Hero.transform.position);
        // Step sounds follow the surface: grass, grass, then wood on the way to (2, 0).
        Assert.Equal(new[] { "step_grass", "step_grass", "step_wood" }, Sounds());

        Play.Tap(0, 0);
        Engine.Seconds(0.3f);
        // Tapping back mid-run turns the hero around; at 0.3 s he is on tile x = 1, and tapping
        // that tile stops him there in SearchPath.
        Assert.Equal(1u, TileUtil.tileFromPosition(Hero.transform.position).locationX);
        Play.Tap(1, 0);
        Engine.Seconds(1);
        Assert.Equal(new Vector3(2, 0, 0), Hero.transform.position);
        Assert.Equal("SearchPath", Fsm.state);
        NoErrors();
    }

    [Fact]
    public void PressDragReleaseWalksAndAPressWhileRunningStops()
    {
        Load("Level-1");
        // The tap controller is disabled, so only PathfinderController handles the drag.
        Object.FindObjectOfType<InputController>().enabled = false;
        var drag = Object.FindObjectOfType<PathfinderController>();
        drag.enabled = true;
        Play.Drag(0, 1, 2, 1);
        Engine.Seconds(2);
        Assert.Equal(new Vector3(4, 0, 2), Hero.transform.position);
        Assert.False(drag.pointer.activeSelf);

        Play.Tap(0, 2);
        Engine.Seconds(0.2f);
        Assert.Equal("Run", Fsm.state);
        // Holding the mouse mid-run stops the hero in SearchPath; releasing walks him to the held
        // point, world (4, 0, 0).
        Engine.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(4, 0, 0));
        Engine.mouseHeld = true;
        Engine.Frame();
        Assert.Equal("SearchPath", Fsm.state);
        Engine.Frames(2);
        Engine.mouseHeld = false;
        Engine.Seconds(2);
        Assert.Equal(new Vector3(4, 0, 0), Hero.transform.position);
        NoErrors();
    }

    [Fact]
    public void CoinsAddTheirCostStarsFollowAndTheKeyGoesToTheBackpack()
    {
        Load("Level-1");
        var bar = Object.FindObjectOfType<TreasureBar>();
        var key = GameObject.Find("Key");
        var coin = GameObject.Find("Coin");
        Play.Tap(2, 0);
        Engine.Seconds(3);
        var game = GameController.sharedInstance();
        // The 10-point coin is one star out of 30, shown as 10 / 30, and the key goes into the
        // backpack and is hidden.
        Assert.Equal(10, game.playerScore);
        Assert.Equal(1, game.score.stars);
        Assert.Equal("10 / 30", bar.label.text);
        Assert.True(bar.star1.isOn);
        Assert.False(bar.star2.isOn);
        Assert.True(Hero.GetComponent<Backpack>().hasItem(key));
        Assert.False(key.activeSelf);
        Assert.False(coin.activeSelf);

        Play.Tap(3, 0);
        Engine.Seconds(1);
        Play.Tap(5, 0);
        Engine.Seconds(3);
        Assert.Equal(30, game.playerScore);
        // The 20-point coin makes 30 of 30: three stars and a full slider.
        Assert.Equal(3, game.score.stars);
        Assert.Equal(1, bar.slider.value);
        Assert.True(bar.star3.isOn);

        // A loot that is its own item with no Item flags goes to the hero's backpack.
        var gem = Scenes.Pickup("Gem", 4, 0);
        Object.Destroy(gem.GetComponent<Item>());
        Play.Tap(4, 0);
        Engine.Seconds(1);
        Assert.True(Hero.GetComponent<Backpack>().hasItem(gem));
        Assert.False(gem.activeSelf);
        NoErrors();
    }
}
