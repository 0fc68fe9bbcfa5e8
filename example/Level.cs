// The host's part for the level scenes: the board, the hero prefabs and the level's objects, with
// the field values the editor's scenes would hold.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>Sets a field the editor would serialize but that the script keeps private.</summary>
    public static void Set(this Component target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);

    /// <summary>
    /// Maps board coordinates to world space: x runs along world x and y runs along world z, at
    /// ground height. With tile size t, Spot(3, 1) is (3t, 0, t). This matches the positions Board
    /// gives its tiles, so objects placed here sit exactly on a tile.
    /// </summary>
    static Vector3 Spot(int x, int y) => new Vector3(x * TileMapConstants.TILE_SIZE, 0, y * TileMapConstants.TILE_SIZE);

    /// <summary>
    /// Common base for board objects: a named object on the tile, with a trigger box of edge `size`
    /// in local units. The default edge is 1, so the box spans y from -0.5 to 0.5.
    /// </summary>
    static GameObject Thing(string name, int x, int y, float size = 1)
    {
        var go = new GameObject(name);
        go.transform.position = Spot(x, y);
        var box = go.Add<BoxCollider>();
        box.isTrigger = true;
        box.size = Vector3.one * size;
        return go;
    }

    /// <summary>A coin: the holder stays on the board, its child is the paid item that flies away when taken.</summary>
    public static GameObject Coin(int x, int y, int cost)
    {
        var holder = new GameObject("Coin");
        holder.transform.position = Spot(x, y);
        // Thing has already placed the child on the same spot. SetParent keeps world position by
        // default, so the child ends up at local zero under the holder.
        var coin = Thing("Gold", x, y);
        coin.transform.SetParent(holder.transform);
        coin.Add<Item>(i => i.isPersonal = false);
        var money = coin.Add<MoneyItem>(m => m.cost = cost);
        coin.Add<ItemFX>(f => f.moneyItem = money);
        // The loot's item is the coin child itself, not the holder that Coin returns.
        coin.Add<Loot>(l => l.item = coin);
        return holder;
    }

    /// <summary>A treasure prefab that treasure mode spawns on its generators: caught by walking over it, as a coin is.</summary>
    static GameObject Treasure(string name)
    {
        // Built at the origin with no position of its own, since the treasure generators decide
        // where each copy goes. Unlike Coin, it has no MoneyItem or ItemFX.
        var treasure = Thing(name, 0, 0);
        treasure.Add<Item>(i => i.isPersonal = false);
        treasure.Add<Loot>();
        return treasure;
    }

    /// <summary>
    /// A key is a plain carried item. Its Item keeps whatever isPersonal default the component has,
    /// unlike coins and treasures, which set it to false.
    /// </summary>
    public static GameObject Key(int x, int y)
    {
        var key = Thing("Key", x, y);
        key.Add<Item>();
        key.Add<Loot>();
        return key;
    }

    /// <summary>A door between two neighbouring tiles, opened by the key; its trigger covers the first tile.</summary>
    public static DoorFSM Door(int x1, int y1, int x2, int y2, GameObject key)
    {
        var door = Thing("Door", x1, y1);
        door.Add<Animation>();
        door.Add<AudioSource>();
        door.Add<DoorAnimationController>();
        var ends = new List<GameObject>();
        // One DoorTile child per tile the door spans. Each child gets its tile's world spot after
        // parenting, so the second child sits on the neighbour tile, not at local zero.
        foreach (var (x, y) in new[] { (x1, y1), (x2, y2) }) {
            var end = new GameObject("DoorTile");
            end.transform.SetParent(door.transform);
            end.transform.position = Spot(x, y);
            ends.Add(end);
        }
        var fsm = door.Add<DoorFSM>(d => d.key = key);
        // The private field receives the List itself, so its declared type must accept a
        // List<GameObject>.
        fsm.Set("doorObjectList", ends);
        return fsm;
    }

    /// <summary>A trigger plate on a tile; stepping on and off it fires trapName Enter and Exit on the linked objects.</summary>
    public static TriggerTile Plate(int x, int y, string trapName, params GameObject[] links)
    {
        var plate = Thing("Plate", x, y);
        plate.Add<Animation>();
        // The links array is stored as passed. With no links given, it is an empty array rather
        // than null.
        return plate.Add<TriggerTile>(t => { t.trapName = trapName; t.linkedObjects = links; });
    }

    /// <summary>A pair of teleport tiles, each the other's destination, with their effect objects.</summary>
    public static TeleportTile[] Teleports(int x1, int y1, int x2, int y2)
    {
        var holder = new GameObject("Teleports");
        // The pair shares one holder at the origin. Each end keeps the world spot Thing gave it
        // when reparented.
        var ends = new[] { Thing("Teleport", x1, y1), Thing("Teleport", x2, y2) };
        foreach (var end in ends) end.transform.SetParent(holder.transform);
        var pair = new TeleportTile[2];
        for (int i = 0; i < 2; i++) {
            var fx = new GameObject("FX");
            // worldPositionStays is false, so the effect sits at its tile's centre. It starts
            // inactive until the tile shows it.
            fx.transform.SetParent(ends[i].transform, false);
            fx.SetActive(false);
            ends[i].Add<MeshRenderer>();
            pair[i] = ends[i].Add<TeleportTile>();
            pair[i].Set("mFxObject", fx);
        }
        // The destinations can only be set once both ends exist, so the cross-linking comes after
        // the loop: teleporting from either end lands on the other.
        pair[0].destination = ends[1].transform;
        pair[1].destination = ends[0].transform;
        return pair;
    }

    /// <summary>A tile trap that charges, strikes and sends messageEvent to the hero standing on it.</summary>
    public static TileTrap TileTrapAt(int x, int y, string messageEvent)
    {
        var trap = Thing("TileTrap", x, y);
        var animator = trap.Add<Animator>();
        return trap.Add<TileTrap>(t => { t.animator = animator; t.messageEvent = messageEvent; });
    }

    /// <summary>A shooting trap facing along yaw, with a pool of bullets that kill the hero they hit.</summary>
    public static ShootingTrap Shooter(int x, int y, float yaw)
    {
        GameObject bullet;
        using (Engine.Assets()) {
            // The bullet template is built inside the Engine.Assets() scope at the origin, with a
            // half-size trigger. It is never placed on the board itself; the pool holds it as its
            // original.
            bullet = Thing("Bullet", 0, 0, 0.5f);
            var main = new GameObject("MainFX");
            main.transform.SetParent(bullet.transform);
            var destroy = new GameObject("DestroyFX");
            destroy.transform.SetParent(bullet.transform);
            bullet.Add<TrapBullet>(b => {
                b.speed = 4;
                b.messageEvent = "MonsterKill";
                b.mainFX = main.Add<ParticleSystem>();
                b.destroyFX = destroy.Add<ParticleSystem>();
                b.destroyOnHit = true;
            });
        }
        var trap = new GameObject("ShootingTrap");
        trap.transform.position = Spot(x, y);
        // The yaw turns the trap about the vertical axis: 0 faces world +z (board +y), and 90
        // faces +x.
        trap.transform.rotation = Quaternion.Euler(0, yaw, 0);
        trap.Add<AudioSource>();
        // The pool lives on its own root object, not under the trap. Its only link to the trap is
        // the bulletPool field.
        var pool = new GameObject("BulletPool").Add<ObjectPool>(p => p.original = bullet);
        // The charge effect is a ParticleSystem on the trap object itself. The trap has no
        // collider, because it is not built with Thing.
        return trap.Add<ShootingTrap>(s => { s.bulletPool = pool; s.chargeEffect = trap.Add<ParticleSystem>(); });
    }

    /// <summary>A wind trap blowing along yaw over length tiles; one effect object per reach.</summary>
    public static WindTrap Wind(int x, int y, float yaw, int length)
    {
        var wind = Thing("WindTrap", x, y);
        wind.transform.rotation = Quaternion.Euler(0, yaw, 0);
        wind.Add<AudioSource>();
        // The effects are named Wind1 to WindN, one per tile of reach, all at the trap's centre
        // and inactive. A length of 0 gives an empty array.
        var effects = new GameObject[length];
        for (int i = 0; i < length; i++) {
            effects[i] = new GameObject("Wind" + (i + 1));
            effects[i].transform.SetParent(wind.transform, false);
            effects[i].SetActive(false);
        }
        return wind.Add<WindTrap>(w => { w.length = length; w.Effects = effects; });
    }

    /// <summary>A bridge over count tiles along x from (x, y) that collapses once its durability is used up.</summary>
    public static BridgeTrap Bridge(int x, int y, int count, int durability)
    {
        var bridge = Thing("Bridge", x, y);
        // Moves the bridge's centre half a span along x so that it covers all count tiles from the
        // start tile. With count 2 at (2, 1), the centre is half a tile past Spot(2, 1), midway
        // between tiles (2, 1) and (3, 1).
        bridge.transform.position = Spot(x, y) + new Vector3((count - 1) * TileMapConstants.TILE_SIZE / 2, 0, 0);
        // Widens Thing's unit box to the whole span along x, so the trigger covers every bridge
        // tile.
        bridge.GetComponent<BoxCollider>().size = new Vector3(count * TileMapConstants.TILE_SIZE, 1, 1);
        var start = new GameObject("Start");
        // Start marks the first tile's world spot. Its world position is set before parenting, so
        // it stays on that tile rather than at the bridge's centre.
        start.transform.position = Spot(x, y);
        start.transform.SetParent(bridge.transform);
        var model = new GameObject("Animated");
        model.transform.SetParent(bridge.transform, false);
        return bridge.Add<BridgeTrap>(b => {
            b.tilesCount = count;
            b.isHorizontalBridge = true;
            b.durability = durability;
            b.startPos = start;
            b.animator = model.Add<Animator>();
        });
    }

    /// <summary>A savage on (x, y) patrolling the waypoint tiles, with its eyes looking 5 units ahead and a projectile that kills.</summary>
    public static SavagePatrol Savage(int x, int y, params (int x, int y)[] waypoints) => Savage(x, y, null, waypoints);

    /// <summary>A savage whose projectile the hero answers with the counter item from its backpack.</summary>
    public static SavagePatrol Savage(int x, int y, GameObject counter, params (int x, int y)[] waypoints)
    {
        GameObject projectile;
        using (Engine.Assets()) {
            projectile = Thing("Spear", 0, 0, 0.5f);
            // The projectile template is built in the asset scope at the origin, with a half-size
            // trigger. It moves at speed 6 over range 8 and sends MonsterKill to what it hits.
            projectile.Add<IndianBullet>(b => { b.speed = 6; b.range = 8; b.messageEvent = "MonsterKill"; b.destroyOnHit = true; });
            projectile.Add<ItemTrap>().key = counter;
        }
        var savage = new GameObject("Savage");
        savage.transform.position = Spot(x, y);
        savage.Add<BoxCollider>().isTrigger = true;
        savage.Add<Rigidbody>(r => { r.isKinematic = true; r.useGravity = false; });
        savage.Add<AudioSource>();
        savage.Add<DynamicCollision>();
        var animator = savage.Add<Animator>();
        var eyes = new GameObject("Eyes");
        eyes.transform.SetParent(savage.transform, false);
        var sight = eyes.Add<BoxCollider>();
        sight.isTrigger = true;
        // The sight box is centred 3 units ahead and is 5 long, so it covers local z from 0.5 to
        // 5.5 in front of the savage.
        sight.center = new Vector3(0, 0, 3);
        sight.size = new Vector3(1, 1, 5);
        // A mask with only the Hidden layer's bit set. Register defines that layer as 9, so the
        // mask is 512. Layers must be registered before a savage is built.
        eyes.Add<SavageEyes>().ignoreCollisions = 1 << LayerMask.NameToLayer("Hidden");
        var launcher = new GameObject("Launcher");
        launcher.transform.SetParent(savage.transform, false);
        // Waypoints are turned into Tile references right away, so the board's TileMap must
        // already exist and every waypoint must lie on it.
        var map = TileMap.getSingleton();
        var patrol = savage.Add<SavagePatrol>(p => {
            p.animator = animator;
            p.pathfinder = savage.Add<SearchPathComponent>();
            p.eyes = eyes;
            p.waypoints = System.Array.ConvertAll(waypoints, w => map.At(w.x, w.y));
        });
        // FindObjectOfType finds the path visualizer only if one already exists; Level creates it
        // before anything else on the board.
        var walk = savage.Add<SavageWalk>(w => { w.animator = animator; w.pathVisualizer = Object.FindObjectOfType<PathVisualizer>(); });
        var wait = savage.Add<SavageWait>(w => w.animator = animator);
        var sleep = savage.Add<SavageSleep>(w => { w.animator = animator; w.eyes = eyes; });
        var cast = savage.Add<SavageCast>(c => { c.animator = animator; c.eyes = eyes; c.projectile = projectile; c.launcher = launcher.transform; });
        patrol.walkBehaviour = walk;
        patrol.waitBehaviour = wait;
        patrol.sleepBehaviour = sleep;
        // The chained assignment points all three at the patrol. Walking into a static obstacle,
        // reaching the destination or finishing a cast all return control to patrolling.
        walk.staticCollisionBehaviour = walk.destinationReachedBehaviour = cast.castCompletedBehaviour = patrol;
        walk.dynamicCollisionBehaviour = wait;
        // Spotting the target while patrolling, walking or waiting always switches to casting.
        patrol.targetSpottedBehaviour = walk.targetSpottedBehaviour = wait.targetSpottedBehaviour = cast;
        // Only the patrol behaviour starts enabled. The others wait until the patrol's links
        // switch to them.
        walk.enabled = wait.enabled = sleep.enabled = cast.enabled = false;
        return patrol;
    }

    /// <summary>A totem on (x, y) that the hero pushes along its path; it locks the tile under it.</summary>
    public static TotemController Totem(int x, int y)
    {
        // The 1.8 edge makes the trigger span y from -0.9 to 0.9. That reaches the hero's push
        // sensor (0.6 to 0.8), which unit-high triggers (up to 0.5) never touch.
        var totem = Thing("Totem", x, y, 1.8f);
        totem.Add<Rigidbody>(r => { r.isKinematic = true; r.useGravity = false; });
        totem.Add<AudioSource>();
        totem.Add<TotemDynamicCollision>();
        totem.Add<TeleportableObject>();
        return totem.Add<TotemController>();
    }

    /// <summary>An item the hero carries in its backpack when it walks over it.</summary>
    public static GameObject Pickup(string name, int x, int y)
    {
        var item = Thing(name, x, y);
        item.Add<Item>();
        item.Add<Loot>();
        return item;
    }

    /// <summary>A hide area over a tile: the hero entering it hides.</summary>
    public static HideArea Hide(int x, int y) => Thing("HideArea", x, y).Add<HideArea>();

    /// <summary>
    /// The Animator is created here and handed to the checkpoint, so the checkpoint drives the
    /// animator on its own object.
    /// </summary>
    public static Checkpoint CheckpointAt(int x, int y)
    {
        var go = Thing("Checkpoint", x, y);
        var animator = go.Add<Animator>();
        return go.Add<Checkpoint>(c => c.animator = animator);
    }

    public static FinishTile Exit(int x, int y)
    {
        // The selector carries the tile's trigger. The FinishTile is a child at local zero, and it
        // is the only entry in the selector's list.
        var selector = Thing("Exit", x, y);
        var tile = new GameObject("ExitTile");
        tile.transform.SetParent(selector.transform, false);
        var finish = tile.Add<FinishTile>(f => f.numberOfPlayersToWin = 1);
        selector.Add<FinishSelector>(s => s.finishList = new[] { finish });
        return finish;
    }

    /// <summary>An avatar prefab: the hero with its scripts, trigger collider and kinematic body.</summary>
    static GameObject Hero(string name)
    {
        using (Engine.Assets()) {
            // The layer is set right after creation, and the four side objects copy it below.
            // Objects created with new GameObject do not inherit their parent's layer.
            var hero = new GameObject(name) { tag = "Player" };
            var model = new GameObject("Model");
            model.transform.SetParent(hero.transform, false);
            var shadow = new GameObject("Shadow");
            shadow.transform.SetParent(hero.transform, false);
            var hidden = new GameObject("HiddenView");
            hidden.transform.SetParent(hero.transform, false);
            // The hidden view starts inactive; MainPlayerFSM receives it, together with the Hidden
            // layer number.
            hidden.SetActive(false);
            hero.layer = LayerMask.NameToLayer("PlayerTouchZone");
            var box = hero.Add<BoxCollider>();
            box.isTrigger = true;
            // The body collider is the one that traps, teleports and loot count. The totem's push
            // sensor (a child, as TotemController expects) and the touch zone's sides sit above the
            // board's unit-high triggers, so that only the tall totem meets the sensor.
            var sensor = new GameObject("Sensor");
            sensor.transform.SetParent(hero.transform, false);
            sensor.transform.localPosition = new Vector3(0, 0.7f, 0);
            sensor.Add<BoxCollider>(b => { b.isTrigger = true; b.size = new Vector3(0.9f, 0.2f, 0.9f); });
            var zone = new GameObject("TouchZone");
            zone.transform.SetParent(hero.transform, false);
            zone.Add<SquareToBoard>();
            var sides = new GameObject[4];
            // The offsets put the four sides two units left, above (+z), right and below (-z), all
            // at height 1.5. With size 2 x 0.2 x 2, each covers y from 1.4 to 1.6, clear of the
            // board's triggers.
            var offsets = new[] { new Vector3(-2, 1.5f, 0), new Vector3(0, 1.5f, 2), new Vector3(2, 1.5f, 0), new Vector3(0, 1.5f, -2) };
            for (int i = 0; i < 4; i++) {
                sides[i] = new GameObject(new[] { "Left", "Top", "Right", "Bottom" }[i]) { layer = hero.layer };
                sides[i].transform.SetParent(zone.transform, false);
                sides[i].transform.localPosition = offsets[i];
                sides[i].Add<BoxCollider>(b => { b.isTrigger = true; b.size = new Vector3(2, 0.2f, 2); });
            }
            var listener = zone.Add<TouchZoneListener>(t => {
                t.leftObject = sides[0];
                t.topObject = sides[1];
                t.rightObject = sides[2];
                t.bottomObject = sides[3];
            });
            hero.Add<Rigidbody>(r => {
                r.isKinematic = true;
                r.useGravity = false;
                // Freezing Y keeps the kinematic body on the ground plane.
                r.constraints = RigidbodyConstraints.FreezePositionY;
            });
            var clips = hero.Add<Animation>();
            // idle2 becomes the default clip. shoot is added by name so that it can be played by
            // that name.
            clips.clip = new AnimationClip { name = "idle2", length = 1 };
            clips.AddClip(new AnimationClip { name = "shoot", length = 0.5f }, "shoot");
            hero.Add<AudioSource>();
            hero.Add<MainPlayerFSM>(f => {
                f.model = model.Add<MeshRenderer>();
                f.shadow = shadow;
                f.hiddenView = hidden;
                f.hiddenLayer = LayerMask.NameToLayer("Hidden");
                f.fallingSeconds = 1.5f;
            });
            hero.Add<PathManager>(p => p.characterFolderName = name);
            hero.Add<MovementManager>(m => {
                m.grassStepAudio = new[] { new AudioClip { name = "step_grass" } };
                m.rockStepAudio = new[] { new AudioClip { name = "step_rock" } };
                m.woodStepAudio = new[] { new AudioClip { name = "step_wood" } };
                m.sandStepAudio = new[] { new AudioClip { name = "step_sand" } };
                m.defaultStepAudio = new[] { new AudioClip { name = "step" } };
            }).enabled = false;
            // DrawPath also starts disabled, and it reads touches through the touch zone's
            // listener.
            hero.Add<DrawPath>(d => d.touchListener = listener).enabled = false;
            hero.Add<PlayerPathFSM>();
            hero.Add<Backpack>();
            hero.Add<DynamicCollision>();
            hero.Add<Player>();
            hero.Add<TotemMoving>(t => t.movementSpeed = 4);
            hero.Add<TeleportableObject>();
            hero.Add<CharacterTexture>(c => c.sprite = new Sprite { name = name });
            hero.Add<RandomAnimationSwitcher>();
            hero.Add<PlayerAnimationController>();
            return hero;
        }
    }

    static Counter CounterLabel(string name, GameObject parent)
    {
        // The Counter sits on the label's own object and drives that same Text.
        var label = Label(name, parent);
        return label.gameObject.Add<Counter>(c => { c.targetLabel = label; c.realtime = true; });
    }

    static GameplayView View(GameplayController controller)
    {
        var ui = Obj("GameplayUI", null);
        ui.Add<Canvas>();
        var view = ui.Add<GameplayView>();
        view.controller = controller;
        // The object name and its place as a direct child of GameplayUI form the path the FreeIdol
        // button looks up. Renaming either one breaks that lookup.
        Obj("AppodealAdPlayerForIdols", ui).Add<AdPlayer>();
        view.playerPortrait = Obj("Portrait", ui).Add<Image>();
        view.muteToggle = Obj("Mute", ui).Add<Toggle>();
        view.muteToggle.onValueChanged.AddListener(view.OnMuteToggle);
        view.rubyCount = Label("Rubies", ui);
        view.idolCount = Label("Idols", ui);
        view.debugInfo = Label("DebugInfo", ui);
        var bar = Obj("TreasureBar", ui);
        view.treasureBar = bar.Add<TreasureBar>(t => {
            t.slider = Obj("Slider", bar).Add<Slider>();
            t.label = Label("Label", bar);
            t.star1 = Obj("Star1", bar).Add<Toggle>();
            t.star2 = Obj("Star2", bar).Add<Toggle>();
            t.star3 = Obj("Star3", bar).Add<Toggle>();
        });
        Click("Pause", ui, view.OnPauseClick);
        var magic = Obj("Magic", ui).Add<Toggle>();
        // The handler ignores the event's argument and reads the toggle's current state when the
        // event fires.
        magic.onValueChanged.AddListener(() => controller.ToggleMagic(magic.isOn));
        Click("Home", ui, view.OnCameraHomeClick);
        Click("IdolAdd", ui, view.OnIdolAddClick);
        Click("RubyAdd", ui, view.OnRubyAddClick);

        view.rubyAddWindow = Obj("RubyWindow", ui, false);
        Click("Buy100", view.rubyAddWindow, () => view.OnRubyBuyClick(100));
        view.idolAddWindow = Obj("IdolWindow", ui, false);
        Click("Buy1", view.idolAddWindow, () => view.OnIdolBuyClick(1));
        Click("Buy3", view.idolAddWindow, () => view.OnIdolBuyClick(3));
        // GameObject.Find matches only active objects, so this works only while the ad player and
        // GameplayUI are active. SendMessage then calls OnAdvertise on the ad player's components.
        Click("FreeIdol", view.idolAddWindow, () => GameObject.Find("GameplayUI/AppodealAdPlayerForIdols").SendMessage("OnAdvertise"));
        Click("Cancel", view.idolAddWindow, () => view.OnCancelClick(view.idolAddWindow));

        view.pauseWindow = Obj("PauseWindow", ui, false);
        Click("Play", view.pauseWindow, view.OnPlayClick);
        Click("Restart", view.pauseWindow, view.OnRestartClick);
        Click("Map", view.pauseWindow, view.OnMapClick);

        var victory = view.victoryWindow = Obj("VictoryWindow", ui, false);
        view.timeLabel = Label("Time", victory);
        view.timeBonus = Label("TimeBonus", victory);
        view.levelScore = CounterLabel("LevelScore", victory);
        view.totalScore = CounterLabel("TotalScore", victory);
        Click("Next", victory, view.OnNextClick);
        Click("Restart", victory, view.OnRestartClick);
        Click("Map", victory, view.OnMapClick);
        Click("NextLevel", victory, view.LoadNextLevel);

        var resurrect = view.resurrectWindow = Obj("ResurrectWindow", ui, false);
        view.resurrectCost = Label("Cost", resurrect);
        view.resurrectTimer = Label("Timer", resurrect);
        view.resurrectSlider = Obj("Slider", resurrect).Add<Slider>();
        Click("Resurrect", resurrect, view.OnResurrectClick);

        var chest = Obj("ChestWindow", ui, false);
        var prizes = Obj("Prizes", chest);
        var prizeList = new List<ChestPrize>();
        // Two prizes, ruby and idol, each worth 1. Their probability fields are 30 and 10, a 3:1
        // ratio if the chest game treats them as weights.
        foreach (var (type, weight) in new[] { ("ruby", 30), ("idol", 10) }) {
            var prize = Obj("Prize-" + type, prizes);
            prize.Add<Animation>().clip = new AnimationClip { name = "prize", length = 1 };
            prizeList.Add(prize.Add<ChestPrize>(p => { p.itemType = type; p.count = 1; p.probability = weight; }));
        }
        view.prizeWindow = chest.Add<ChestGame>(g => {
            g.prizes = prizeList.ToArray();
            g.keyCount = Label("Keys", chest);
            g.moreKeysWindow = Obj("MoreKeys", chest, false);
            g.exitButton = Click("Exit", chest, view.OnMapClick);
        });
        for (int i = 1; i <= 3; i++) {
            var box = Click("Chest" + i, chest, null);
            // The button gets a fresh click event, so any listener from before is dropped and only
            // the lambda below remains.
            box.onClick = new Button.ButtonClickedEvent();
            // box is declared inside the loop body, so each lambda captures its own button. Chest1
            // to Chest3 therefore pass their own RectTransforms.
            box.onClick.AddListener(() => view.prizeWindow.OnChestClick((RectTransform)box.transform));
        }
        view.BackgroundMusic = Obj("Music", ui);
        return view;
    }

    /// <summary>A level scene: board, controllers, camera, UI and the hero's spawner.</summary>
    public static void Level(int number)
    {
        // Any number other than 1 builds the second layout.
        bool first = number == 1;
        // The first level is a 6 x 3 board; every other number gets a 5 x 4 board.
        var map = first ? Board(6, 3) : Board(5, 4);
        foreach (var (x, y) in first ? new[] { (1, 1), (3, 1), (3, 2) } : new[] { (1, 0), (1, 1), (3, 2), (3, 3) })
            map.At(x, y).tileCost = Tile.BLOCKED_TILE;
        foreach (var tile in map.tileList)
            ((Tile)tile).tileType = (int)(tile.transform.position.z == 0 ? Tile.TileType.GRASS : Tile.TileType.SAND);
        map.At(2, 0).tileType = (int)Tile.TileType.WOOD;
        var visualizer = new GameObject("PathVisualizer") { tag = "PathVisualizer" };
        visualizer.Add<ParticleSystem>();
        visualizer.Add<PathVisualizer>();

        var game = new GameObject("GameController") { tag = "GameController" };
        game.Add<Backpack>();
        game.Add<GameController>();
        game.Add<PauseController>();
        var controller = game.Add<GameplayController>();
        var view = View(controller);

        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        // An orthographic size of 6 makes the view 12 units tall.
        camera.Add<Camera>(c => c.orthographicSize = 6);
        camera.Add<AudioSource>();
        var track = camera.Add<CameraTrack>(t => t.direction = new Vector3(0, 10, 0));
        var move = camera.Add<CameraMove>();
        // EaseInOut(0, 1, 1, 10) takes the return speed from 1 at time 0 to 10 at time 1.
        var back = camera.Add<CameraReturn>(r => r.speed = AnimationCurve.EaseInOut(0, 1, 1, 10));
        track.moveBehaviour = move;
        move.returnBehaviour = track;
        // All three camera events lead to the return behaviour, which hands control back to
        // tracking or moving. Only tracking starts enabled.
        move.timeoutBehaviour = move.targetMovedBehaviour = move.homeBehaviour = back;
        back.trackBehaviour = track;
        back.moveBehaviour = move;
        move.enabled = back.enabled = false;

        var input = new GameObject("Input");
        var search = input.Add<SearchPathComponent>();
        // Tapping and dragging share one SearchPathComponent. Dragging starts disabled, and both
        // controllers go to the spawner below.
        var tap = input.Add<InputController>(i => i.pathfinder = search);
        var drag = input.Add<PathfinderController>(p => { p.pathfinder = search; p.pointer = new GameObject("Pointer"); });
        drag.enabled = false;

        // The hero starts at (0, 0) on level 1 and at (0, 3) otherwise, the top-left tile of the 5
        // x 4 board.
        var start = first ? (0, 0) : (0, 3);
        var respawn = new GameObject("Respawn") { tag = "Respawn" };
        respawn.transform.position = Spot(start.Item1, start.Item2);
        var spawner = new GameObject("PlayerSpawner");
        spawner.transform.position = respawn.transform.position;
        spawner.Add<PlayerSpawner>(s => {
            s.view = view;
            s.mainCamera = track;
            s.pathfinder = drag;
            s.controller = tap;
            // The order of the avatars matches the menu's SetCharacter indices: 0 is Lara and 1 is
            // Lars.
            s.avatars = new[] { Hero("Lara"), Hero("Lars") };
        });

        if (first) {
            Coin(1, 0, 10);
            Coin(5, 0, 20);
            // The key lies on the wood tile (2, 0), just before the door that spans tiles (3, 0)
            // and (4, 0).
            Door(3, 0, 4, 0, Key(2, 0));
            CheckpointAt(4, 0);
            // The pit trap goes on the board tile itself rather than on a separate object.
            map.At(0, 2).gameObject.Add<PitTrap>();
            Exit(5, 1);
        } else {
            Coin(0, 1, 10);
            Coin(2, 0, 10);
            Coin(4, 3, 10);
            // The door spans tiles (2, 2) and (2, 3); its key lies at (0, 0).
            Door(2, 2, 2, 3, Key(0, 0));
            CheckpointAt(2, 1);
            map.At(4, 0).gameObject.Add<PitTrap>();
            TileTrapAt(0, 2, "FireTrap");
            // A two-tile bridge from (2, 1) covering (2, 1) and (3, 1), with durability 1. The
            // checkpoint shares its start tile.
            Bridge(2, 1, 2, 1);
            Exit(4, 2);
        }
    }
}

/// <summary>
/// Host-side, on the hero's touch zone: keeps it square to the board while the hero turns, since
/// TouchZoneListener's left, top, right and bottom sides never turn.
/// </summary>
public class SquareToBoard : MonoBehaviour
{
    /// <summary>
    /// Both callbacks reset the world rotation. LateUpdate runs after the frame's Update calls, so
    /// any turn the hero made in that frame is undone before rendering.
    /// </summary>
    void OnEnable() => transform.rotation = Quaternion.identity;
    void LateUpdate() => transform.rotation = Quaternion.identity;
}
