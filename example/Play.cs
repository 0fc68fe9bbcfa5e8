// The host's input: clicks as the event system delivers them, and taps and drags over board tiles
// through the main camera. Tests drive the scenes through the same calls.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Play
{
    /// <summary>Invokes a button's onClick (when interactable), or flips a toggle, then runs a frame.</summary>
    public static void Click(GameObject target)
    {
        var button = target.GetComponent<Button>();
        var toggle = target.GetComponent<Toggle>();
        if (button != null) {
            if (button.interactable) button.onClick.Invoke();
        } else if (toggle != null) {
            toggle.isOn = !toggle.isOn;
            toggle.onValueChanged.Invoke();
        } else throw new System.ArgumentException(target.name + " is neither a button nor a toggle");
        Engine.Frame();
    }

    public static void Click(string path) => Click(GameObject.Find(path));

    static Vector3 Screen(int x, int y)
    {
        var tile = TileMap.getSingleton().getTileAt((uint)x, (uint)y);
        return Camera.main.WorldToScreenPoint(tile.transform.position);
    }

    public static void Tap(int x, int y)
    {
        Engine.mousePosition = Screen(x, y);
        Engine.Frame();
        Engine.mouseHeld = true;
        Engine.Frames(2);
        Engine.mouseHeld = false;
        Engine.Frames(2);
    }

    /// <summary>Presses over one tile, moves over the tiles between in a straight line, releases over the other.</summary>
    public static void Drag(int x1, int y1, int x2, int y2)
    {
        int steps = Mathf.Max(Mathf.Abs(x2 - x1), Mathf.Abs(y2 - y1));
        var tiles = new List<(int, int)>();
        for (int i = 0; i <= steps; i++)
            tiles.Add((x1 + (steps == 0 ? 0 : (x2 - x1) * i / steps), y1 + (steps == 0 ? 0 : (y2 - y1) * i / steps)));
        Drag(tiles.ToArray());
    }

    /// <summary>Presses over the first tile, moves over each of the others in turn, releases over the last.</summary>
    public static void Drag(params (int x, int y)[] tiles)
    {
        Engine.mousePosition = Screen(tiles[0].x, tiles[0].y);
        Engine.Frame();
        Engine.mouseHeld = true;
        Engine.Frames(2);
        foreach (var (x, y) in tiles.Skip(1)) {
            Engine.mousePosition = Screen(x, y);
            Engine.Frames(2);
        }
        Engine.mouseHeld = false;
        Engine.Frames(2);
    }

    static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

    public static string Show()
    {
        var text = new StringBuilder("level: " + Application.loadedLevelName);
        foreach (var label in Object.FindObjectsOfType<Text>())
            text.Append("\n" + PathOf(label.transform) + ": " + label.text);
        foreach (var level in Object.FindObjectsOfType<LevelButton>()) {
            string state = level.completed.activeSelf ? "completed" : level.GetComponent<Button>().interactable ? "open"
                : level.locked.activeSelf ? "locked" : level.itemLocked.activeSelf ? "item-locked" : "hidden";
            text.Append("\nmap " + level.id + ": " + state + ", stars " + level.stars.Count(s => s.activeSelf));
        }
        var hero = GameObject.FindGameObjectWithTag("Player");
        if (hero != null) {
            var tile = TileUtil.tileFromPosition(hero.transform.position);
            text.Append("\nhero: tile " + tile.locationX + "," + tile.locationY + " state " + hero.GetComponent<MainPlayerFSM>().state);
        }
        var game = GameController.sharedInstance();
        if (game != null) {
            if (Camera.main != null) text.Append("\ncamera: " + Camera.main.transform.position);
            text.Append("\nscore: " + game.playerScore + " of " + game.levelScore + ", stars " + game.score.stars +
                ", best stars " + Persistance.GetLevelStars(Application.loadedLevelName));
        }
        return text.ToString();
    }
}
