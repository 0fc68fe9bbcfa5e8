// The host's part: builds the scenes in code with the objects, tags, layers and field values the
// editor's scenes would hold. Missing art is a blank placeholder. Tests build the same scenes.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The levels in build order, then the loader screen, and the prefabs resources hold, as the host registers them.</summary>
    public static void Register()
    {
        // Savage eyes, the hero's touch zone and MainPlayerFSM resolve these names with
        // NameToLayer, so the layers must be defined before any scene is built.
        LayerMask.Define(8, "PlayerTouchZone");
        LayerMask.Define(9, "Hidden");
        Engine.AddLevel("Menu", Menu);
        Engine.AddLevel("Level-1", () => Level(1));
        Engine.AddLevel("Level-2", () => Level(2));
        Engine.AddLevel("Loader", Loader);
        // name is declared inside the loop body, so each resource factory builds its own treasure:
        // GoldItem_1, GoldItem_2 or GoldItem_3.
        for (int i = 1; i <= 3; i++) {
            var name = "GoldItem_" + i;
            Engine.AddResource("Core/Essentials/GoldItems/" + name, () => Treasure(name));
        }
    }

    public static GameObject Obj(string name, GameObject parent, bool active = true)
    {
        var go = new GameObject(name);
        go.AddComponent<RectTransform>();
        // Passing false for worldPositionStays keeps the default local placement, so a child
        // starts at its parent's origin.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        // Inactive objects are skipped by GameObject.Find, which hides them from Program's click
        // command until the UI activates them.
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Runs the optional setup on the new component right after it is added, then returns it so
    /// that calls can chain.
    /// </summary>
    public static T Add<T>(this GameObject go, Action<T> setup = null) where T : Component
    {
        var c = go.AddComponent<T>();
        setup?.Invoke(c);
        return c;
    }

    static Text Label(string name, GameObject parent) => Obj(name, parent).Add<Text>();

    static Button Click(string name, GameObject parent, Action onClick)
    {
        var go = Obj(name, parent);
        var button = go.Add<Button>();
        button.targetGraphic = go.Add<Image>();
        // With a null handler, the button gets no listener; View relies on this for the chest
        // buttons, which get their own listeners.
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    static GameObject[] Stars(GameObject parent) =>
        new[] { Obj("Star1", parent), Obj("Star2", parent), Obj("Star3", parent) };

    static LevelTransition Path(string name, GameObject parent, int waypoints)
    {
        var go = Obj(name, parent);
        // Creates toggles named Waypoint1 to WaypointN, in the order the transition walks them.
        for (int i = 0; i < waypoints; i++) Obj("Waypoint" + (i + 1), go).Add<Toggle>();
        return go.Add<LevelTransition>(t => t.waypointDelay = 0.5f);
    }

    static LevelButton MapButton(string id, GameObject parent, float x)
    {
        var go = Obj(id, parent);
        ((RectTransform)go.transform).anchoredPosition = new Vector2(x, 100);
        var button = go.Add<Button>();
        button.targetGraphic = go.Add<Image>();
        var level = go.Add<LevelButton>(b => {
            // The id is also the object name, and it matches the level names Register gives
            // Engine.AddLevel.
            b.id = id;
            b.stars = Stars(go);
            b.locked = Obj("Locked", go, false);
            b.itemLocked = Obj("ItemLocked", go, false);
            b.completed = Obj("Completed", go, false);
            b.activeMotion = new AnimationClip { name = "active", length = 1 };
            // Transitions start empty; Menu replaces them for Level-1 with its path to Level-2.
            b.transitions = new LevelTransition[0];
        });
        button.onClick.AddListener(level.OnPlayClick);
        Click("Unlock", go, level.OnUnlockClick);
        return level;
    }

    /// <summary>The level select screen LoaderUtil opens: SimpleLoader lays out a copy of its sample button per level.</summary>
    public static void Loader()
    {
        var canvas = Obj("Loader", null);
        canvas.Add<Canvas>();
        ((RectTransform)canvas.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
        var sample = Obj("Button", canvas);
        ((RectTransform)sample.transform).sizeDelta = new Vector2(100, 40);
        var button = sample.Add<Button>();
        Label("Text", sample);
        var loader = canvas.Add<SimpleLoader>(l => l.buttonSample = sample);
        // The persistent listener calls LoadLevel on the loader, with the button passed as the
        // argument.
        button.onClick.AddPersistentListener(loader, "LoadLevel", button);
    }

    /// <summary>Scene 0: the main menu with its screens, shop windows, avatar window, debug panel and the level map.</summary>
    public static void Menu()
    {
        var menu = Obj("MainMenu", null);
        menu.Add<Canvas>();
        var view = menu.Add<MainmenuView>();
        var scroll = menu.Add<Scroll2Object>();
        var main = Obj("Main", menu);
        var settings = Obj("Settings", menu, false);
        Click("Return", settings, () => view.OnReturnClick(settings));
        var rubyWindow = Obj("RubyWindow", menu, false);
        Click("Buy100", rubyWindow, () => view.OnRubyBuyClick(100));
        var idolWindow = Obj("IdolWindow", menu, false);
        Click("Buy1", idolWindow, () => view.OnIdolBuyClick(1));
        Click("Buy3", idolWindow, () => view.OnIdolBuyClick(3));
        Click("Return", idolWindow, () => view.OnReturnClick(idolWindow));

        var map = Obj("Map", menu, false);
        var scrollRect = Obj("Scroll", map).Add<ScrollRect>();
        var content = Obj("Content", scrollRect.gameObject);
        ((RectTransform)content.transform).sizeDelta = new Vector2(3000, 768);
        scrollRect.content = (RectTransform)content.transform;
        scroll.scrollRect = scrollRect;
        var intro = Path("Intro", content, 2);
        var level1 = MapButton("Level-1", content, 400);
        level1.initiallyOpen = true;
        var path1 = Path("Path-1", content, 3);
        var level2 = MapButton("Level-2", content, 1600);
        // Level-1 leads through Path-1 to Level-2, and the Intro path leads to Level-1.
        level1.transitions = new[] { path1 };
        intro.nextLevel = level1;
        path1.nextLevel = level2;
        var cutscene = intro.gameObject.Add<Button>();
        cutscene.onClick.AddListener(intro.Unlock);
        Click("IdolAdd", map, view.OnIdolAddClick);
        Click("FreeIdol", map, view.OnFreeIdolClick);
        Click("Return", map, () => view.OnReturnClick(map));

        var avatar = Obj("AvatarWindow", menu, false);
        // Each avatar button gets an Animator here, which MainmenuView fetches below through
        // transform.Find. These buttons must exist before those lookups.
        Click("Lara", avatar, () => view.SetCharacter(0)).gameObject.Add<Animator>();
        Click("Lars", avatar, () => view.SetCharacter(1)).gameObject.Add<Animator>();
        Click("Play", avatar, view.OnAvatarClick);
        Click("Return", avatar, () => view.OnReturnClick(avatar));

        var debug = Obj("Debug", menu);
        var debugView = debug.Add<DebugView>(d => d.mapView = map);
        Click("Reset", debug, debugView.OnResetClick);
        Click("OpenMap", debug, debugView.OnOpenMapClick);

        view.mainScreen = main;
        view.settingsScreen = settings;
        view.mapScreen = map;
        view.rubyAddWindow = rubyWindow;
        view.idolAddWindow = idolWindow;
        view.rubyCount = Label("Rubies", menu);
        view.idolCount = Label("Idols", menu);
        view.avatarWindow = avatar;
        view.avatarIdolCount = Label("Idols", avatar);
        view.debugWindow = debug;
        view.levelNumber = Label("Number", avatar);
        view.levelScore = Label("Score", avatar);
        view.levelTime = Label("Time", avatar);
        view.stars = Stars(avatar);
        view.laraButton = avatar.transform.Find("Lara").gameObject.GetComponent<Animator>();
        view.larsButton = avatar.transform.Find("Lars").gameObject.GetComponent<Animator>();
        view.startCutscene = cutscene;
        view.adPlayer = Obj("AdPlayer", menu);
        view.adPlayer.Add<AdPlayer>();

        Click("Play", main, view.OnPlayClick);
        Click("Settings", main, view.OnSettingsClick);
        Click("Exit", main, view.OnGuiExitClick);
        Click("RubyAdd", main, view.OnRubyAddClick);
        Click("IdolAdd", main, view.OnIdolAddClick);
        Click("FreeIdol", main, view.OnFreeIdolClick);
    }

    /// <summary>A TileMap-tagged board of width x height passable tiles, 2 units apart on the ground plane.</summary>
    public static TileMap Board(int width, int height)
    {
        var map = new GameObject("TileMap") { tag = TileMapConstants.TILE_MAP_TAG }.AddComponent<TileMap>();
        // The list must be sized before the loop fills it by index.
        map.recreateTileList(width, height);
        for (int y = 0; y < height; y++)
            for (int x = 0; x < width; x++) {
                var go = new GameObject("Tile_" + x + "_" + y);
                go.transform.SetParent(map.transform);
                go.transform.position = new Vector3(x * TileMapConstants.TILE_SIZE, 0, y * TileMapConstants.TILE_SIZE);
                go.AddComponent<MeshRenderer>();
                go.AddComponent<BoxCollider>().size = new Vector3(TileMapConstants.TILE_SIZE, 0.2f, TileMapConstants.TILE_SIZE);
                var tile = go.AddComponent<Tile>();
                tile.locationX = (uint)x;
                tile.locationY = (uint)y;
                tile.tileCost = Tile.MIN_COST;
                // Tiles are stored row by row: on a 6-wide board, tile (3, 1) goes to index 3 + 1
                // * 6 = 9.
                map.tileList[x + y * width] = tile;
            }
        return map;
    }

    /// <summary>
    /// Negative coordinates wrap to very large unsigned values before they reach getTileAt.
    /// </summary>
    public static Tile At(this TileMap map, int x, int y) => map.getTileAt((uint)x, (uint)y);
}
