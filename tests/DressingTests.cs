/*
 * Places single scripted pieces on Level-1 and checks how each reacts to elapsed time, to the
 * messages sent to it and to timeScale. Piece gives every object a MeshRenderer so renderer state
 * and materials can be read back.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The board-dressing scripts, each driven by the messages the game sends it.</summary>
public class DressingTests : GameTest
{
    static GameObject Piece(string name, Vector3 position)
    {
        var go = new GameObject(name);
        go.transform.position = position;
        go.AddComponent<MeshRenderer>();
        return go;
    }

    [Fact]
    public void PositionAndFacingScripts()
    {
        Load("Level-1");
        var align = Piece("Align", new Vector3(2.3f, 5, 3.8f));
        align.AddComponent<AlignObject>().Set("objectPosY", 1f);
        var bob = Piece("Bob", Vector3.zero).AddComponent<AnimatePosition>();
        var panel = Scenes.Obj("Panel", null);
        var slide = panel.AddComponent<AnimatePosition2D>();
        slide.scale = new Vector2(1, 50);
        var face = Piece("Face", Vector3.zero);
        face.AddComponent<FaceCamera>();
        Engine.Frame();
        // From (2.3, 5, 3.8) the object lands on x 2 and z 4, with y taken from objectPosY.
        Assert.Equal(new Vector3(2, 1, 4), align.transform.position);
        Assert.True(Camera.main.transform.forward == face.transform.forward);
        Engine.Seconds(0.5f);
        Assert.InRange(bob.transform.localPosition.y, 0.45f, 0.56f);
        Assert.Equal(0, bob.transform.localPosition.x);
        Time.timeScale = 0;
        Engine.Seconds(0.25f);
        // The panel moves even with timeScale at 0, reaching about 40 along y after 0.25 s with a
        // scale of 50.
        Assert.InRange(((RectTransform)panel.transform).anchoredPosition.y, 38, 42);
    }

    [Fact]
    public void MaterialGlowLightningFireAndTimedEffects()
    {
        Load("Level-1");
        var bridge = Piece("Bridge", Vector3.zero);
        var materials = new[] { new Material(), new Material() };
        bridge.AddComponent<MaterialSwitcher>().materials = materials;
        bridge.SendMessage("OnSwitchMaterial", 5);
        // Index 5 with two materials still yields the second one.
        Assert.Same(materials[1], bridge.renderer.sharedMaterial);

        var model = Piece("Model", Vector3.zero);
        var glow = Piece("Glow", Vector3.zero);
        glow.AddComponent<GlowEffectController>().someModel = model;
        glow.SendMessage("activateGlowEffect");
        Assert.True(glow.renderer.enabled && !model.renderer.enabled);
        glow.SendMessage("deactivateGlowEffect");
        Assert.True(!glow.renderer.enabled && model.renderer.enabled);

        var lightning = Piece("Lightning", Vector3.zero);
        lightning.AddComponent<LightningController>();
        lightning.SendMessage("hideLightning");
        Assert.False(lightning.renderer.enabled);
        lightning.SendMessage("showLightning");
        Assert.True(lightning.renderer.enabled);

        var fire = Piece("Fire", Vector3.zero);
        fire.transform.SetParent(Hero.transform);
        fire.AddComponent<FireFXController>();
        // The broadcast reaches the fire object because it is a child of the hero.
        Hero.BroadcastMessage("isFireEnabled", false);
        Assert.False(fire.renderer.enabled);

        var queue = Piece("Water", Vector3.zero);
        queue.AddComponent<RenderQueue>().queueValue = 3100;
        var flow = Piece("River", Vector3.zero);
        flow.AddComponent<AnimateUV>().uvAnimationRate = new Vector2(0.5f, 0);
        flow.AddComponent<MovingTexture>().velocity = new Vector2(0, 1);
        var spark = Piece("Spark", Vector3.zero);
        spark.SetActive(false);
        spark.AddComponent<EffectTimer>().delay = 0.5f;
        spark.SetActive(true);
        Time.timeScale = 0;
        Engine.Seconds(0.6f);
        // The spark shuts itself off after its 0.5 s delay although timeScale is 0.
        Assert.False(spark.activeSelf);
        Time.timeScale = 1;
        Engine.Seconds(1);
        Assert.Equal(3100, queue.renderer.material.renderQueue);
        var offset = flow.renderer.material.mainTextureOffset;
        Assert.InRange(offset.x, 0.45f, 0.55f);
        // The offset matches one second of motion at (0.5, 0) and (0, 1), so the 0.6 s spent at
        // timeScale 0 added nothing.
        Assert.InRange(offset.y, 0.9f, 1.1f);
        NoErrors();
    }

    [Fact]
    public void AnimationsFadesPortraitAndFrameRateWarning()
    {
        Load("Level-1");
        var idle = Piece("Idol", Vector3.zero);
        var clip = idle.AddComponent<Animation>();
        clip.clip = new AnimationClip { name = "spin", length = 1 };
        idle.AddComponent<ControllerDefaultAnimation>();
        var step = Piece("Step", Vector3.zero);
        var fade = step.AddComponent<TileAnimationController>();
        var warning = Scenes.Obj("Warning", null);
        var label = warning.AddComponent<Text>();
        label.color = Color.white;
        warning.AddComponent<PerformanceWarning>();
        Engine.Seconds(0.5f);
        // Half a second in, the tile is half faded in.
        Assert.Equal(0.5f, step.renderer.material.color.a);
        fade.fadeOut();
        Engine.Seconds(0.5f);
        // After fadeOut the tile object is destroyed; the comparison uses Unity's null for
        // destroyed objects.
        Assert.True(step == null);
        Engine.Seconds(2.5f);
        Assert.Equal("spin", clip.playing);
        // By now the warning label has turned green.
        Assert.True(label.color.b < 0.2f && label.color.g > 0.8f);

        var animation = Hero.GetComponent<Animation>();
        var seen = new System.Collections.Generic.HashSet<string>();
        // 900 frames give the hero's idle time to switch to the random animation at least once.
        for (int i = 0; i < 900; i++) {
            Engine.Frame();
            seen.Add(animation.playing);
        }
        Assert.Contains("random", seen);
        Play.Tap(2, 0);
        // A tap starts the run animation at once, without waiting for a frame, and turns the
        // random switcher off.
        Assert.Equal("run", animation.playing);
        Assert.False(Hero.GetComponent<RandomAnimationSwitcher>().enabled);
        Assert.Equal("Lara", At("GameplayUI/Portrait").GetComponent<Image>().overrideSprite.name);
        NoErrors();
    }
}
