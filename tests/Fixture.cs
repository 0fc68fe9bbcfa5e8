using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a clean engine with its own preferences file and the program's levels.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string prefsFile = Path.GetTempFileName();

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
        File.Delete(prefsFile);
        Engine.Reset();
        Scenes.Register();
    }

    public void Dispose()
    {
        Engine.Reset();
        File.Delete(prefsFile);
    }

    protected static void Load(string level)
    {
        Application.LoadLevel(level);
        Engine.Frames(2);
    }

    /// <summary>An object by its path from a root, inactive ones included.</summary>
    protected static GameObject At(string path)
    {
        var parts = path.Split('/');
        var t = Array.Find(UnityEngine.Object.FindObjectsOfType<Transform>(), x => x.parent == null && x.name == parts[0]);
        foreach (var part in parts.Skip(1)) t = t.Find(part);
        return t.gameObject;
    }

    protected static Tile At(int x, int y) => TileMap.getSingleton().At(x, y);
    protected static Tile Under(Component c) => TileUtil.tileFromPosition(c.transform.position);

    protected static string Text(string path) => At(path).GetComponent<Text>().text;
    protected static bool Shown(string path) => At(path).activeSelf;
    protected static GameObject Hero => GameObject.FindGameObjectWithTag("Player");
    protected static MainPlayerFSM Fsm => Hero.GetComponent<MainPlayerFSM>();

    /// <summary>Runs frames for up to the given seconds; true once the hero's state machine is in that state.</summary>
    protected static bool Saw(string state, float seconds)
    {
        for (float t = 0; t < seconds; t += Engine.step) {
            Engine.Frame();
            if (Fsm.state == state) return true;
        }
        return false;
    }

    protected static void NoErrors() =>
        Assert.DoesNotContain(Engine.log, l => l.StartsWith("Exception") || l.StartsWith("Error"));
}
