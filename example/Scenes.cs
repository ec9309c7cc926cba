/*
 * Builds the Menu and Game scenes for the engine runner. It creates objects with the Build
 * helpers, fills the scripts' public fields and wires buttons to their methods. Register must run
 * before any LoadScene, because the runner looks scenes up by name. Objects that scripts copy
 * later are built once and then passed to Engine.MakePrefab. These are the level button, the grid
 * block, the task check and the radar mark. MakePrefab takes them out of the scene, so they only
 * appear as copies. Both scenes add a Canvas, a Sounder and a Loading screen. Game also lays out
 * the water world, the player, the NPC pool and the HUD.
 */
using System;
using System.IO;
using System.Linq;
using QuariTix;
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// The game's two scenes, built in code as the scene files would hold them: objects, components,
/// field values, prefabs and the buttons' wiring. No game logic: the scripts in src/ do the work.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The spawn surface is the only object placed on this layer. BotController's mask 1 &lt;&lt;
    /// 8, which is 256, selects exactly this layer.
    /// </summary>
    public const int SpawnLayer = 8;

    /// <summary>Registers "Menu" and "Game" with the engine stand-in, and the player settings.</summary>
    public static void Register()
    {
        // This is set before any scene is built, so scripts that read it already see it in their
        // first Awake.
        Application.bundleIdentifier = "com.evrotro.spearfishing";
        // Only the builder method is stored here. It runs on each LoadScene of that name, so a
        // reload builds fresh objects from scratch.
        Engine.RegisterScene("Menu", Menu);
        Engine.RegisterScene("Game", Game);
    }

    static void Menu()
    {
        Transform canvas = Make("Canvas", null, true).transform;
        Make("Sounder").AddComponent<Sounder>();
        Loading(canvas);

        // The scripts' fields are filled while the scene is still being built, so they are all in
        // place before Awake runs on any object in it.
        MenuController menu = Make("MenuController").AddComponent<MenuController>();
        menu.lvl_opened = new Sprite();
        menu.lvl_completed = new Sprite();
        menu.CrossPromo = Make("CrossPromo", canvas, true).AddComponent<CrossPromoBanner>();
        menu.MainMenu = Panel("MainMenu", canvas);
        menu.ProgressBar = Slider("ProgressBar", menu.MainMenu.transform);

        GameObject levelsPopup = Make("Levels", canvas, true);
        Popup popup = levelsPopup.AddComponent<Popup>();
        popup.closeOnAwake = true;
        // GetName runs during the build, before this Popup has had Awake or OnEnable.
        popup.GetName();
        menu.LevelsContainer = Panel("LevelsBack", levelsPopup.transform);
        Transform back = menu.LevelsContainer.transform;
        // This cast only works because Make was called with ui true, which gave the object a
        // RectTransform.
        menu.Scroll = (RectTransform)Make("Scroll", back, true).transform;
        GameObject grid = Make("LevelsGrid", menu.Scroll, true);
        GridLayoutGroup layout = grid.AddComponent<GridLayoutGroup>();
        layout.cellSize = new Vector2(1000, 600);
        layout.spacing = new Vector2(40, 0);
        menu.Levels = (RectTransform)grid.transform;
        // Each lambda captures menu. Forw passes +1 and Prew passes -1 to the same Swipe method.
        menu.Forw = Button("Forw", back, () => menu.Swipe(1));
        menu.Prew = Button("Prew", back, () => menu.Swipe(-1));
        Button("Back", back, popup.Close);

        Transform main = menu.MainMenu.transform;
        // Play opens the Levels popup through the same Popup whose Close the Back button calls.
        Button("Play", main, popup.Show);
        Button("Survive", main, menu.LoadSurvive);
        Button("Quit", main, menu.Quit);
        UrlButtons(main);

        // Block is built with no parent so that MakePrefab gets a root. Once removed from the
        // scene, it never receives Awake, Update or a scene activation.
        GridLayoutGroup block = Make("Block", null, true).AddComponent<GridLayoutGroup>();
        block.cellSize = new Vector2(180, 180);
        block.constraintCount = 5;
        // MenuController holds the prefab's own component. Instantiate copies the whole tree from
        // it.
        menu.PrefabBlock = Engine.MakePrefab(block.gameObject).GetComponent<GridLayoutGroup>();

        GameObject lvl = Make("LvlButton", null, true);
        LvlButton lvlButton = lvl.AddComponent<LvlButton>();
        // btn is on the root and lvlText and lockImg are children. Engine.Clone maps references
        // inside the tree, so each copy points at its own Button, Text and Image.
        lvlButton.btn = lvl.AddComponent<Button>();
        lvlButton.lvlText = Label("LvlText", lvl.transform);
        lvlButton.lockImg = Image("Lock", lvl.transform);
        lvlButton.Closed = new Sprite();
        lvlButton.Opened = new Sprite();
        menu.PrefabBtn = Engine.MakePrefab(lvl).GetComponent<LvlButton>();
    }

    static void Game()
    {
        // Roots are woken in the order they were created. MainController therefore gets Awake and
        // OnEnable before the Canvas and every later root.
        MainConroller main = Make("MainController").AddComponent<MainConroller>();
        Transform canvas = Make("Canvas", null, true).transform;
        Make("Sounder").AddComponent<Sounder>();
        Loading(canvas);

        // The world: water surface, the spawn surface with free water below it, the bottom, barriers.
        const float waterLevel = 50f;
        // The water sits at y = 50, which is the same value given to player.water_level below. The
        // two must stay equal.
        main.water = Make("Water", null, new Vector3(0, waterLevel, 0)).transform;
        // The spawn surface is a trigger at y = 41 and the bottom is at y = 30, which leaves free
        // water between 30 and 41. The player starts at y = 38 inside that band, below the water
        // level of 50.
        GameObject spawnSurface = Box("SpawnSurface", null, new Vector3(0, 41, 0), new Vector3(2000, 1, 2000), SpawnLayer, true).gameObject;
        Box("Bottom", null, new Vector3(0, 30, 0), new Vector3(2000, 1, 2000));
        // There is one barrier for each entry of StaticData.BarriersOpenFromLevel. Barrier i sits
        // at z = 60 + 30i, so the barriers are at 60, 90, 120 and so on.
        main.Bariers = new Transform[StaticData.BarriersOpenFromLevel.Length];
        for (int i = 0; i < main.Bariers.Length; i++)
        {
            main.Bariers[i] = Make("Barrier" + (i + 1), null, new Vector3(0, 41, 60 + 30 * i)).transform;
            // The wall is 22 units high around y = 41, so it spans y = 30 to 52. That covers
            // everything from the bottom to above the water surface.
            Box("Wall", main.Bariers[i], main.Bariers[i].position, new Vector3(2000, 22, 2)).gameObject.AddComponent<Barrier>();
        }
        Transform villages = Make("Willages").transform;
        // The three points lie 40 units from the origin at y = 38, which is the player's starting
        // depth.
        Make("North", villages, new Vector3(0, 38, 40));
        Make("East", villages, new Vector3(40, 38, 0));
        Make("South", villages, new Vector3(0, 38, -40));
        Make("Sky").tag = "AboveWater";
        Make("Caustics").tag = "UnderWater";

        // The player, the camera and the harpoon gun.
        GameObject p = Make("Player", null, new Vector3(0, 38, 0));
        // The "Player" tag is set on the same object that carries the Rigidbody, the collider and
        // PlayerController.
        p.tag = "Player";
        Rigidbody body = p.AddComponent<Rigidbody>();
        // Gravity is off, so the body only moves as the scripts push it.
        body.useGravity = false;
        p.AddComponent<SphereCollider>().radius = 1.5f;
        p.AddComponent<ExtendedFlycam>();
        // The chained assignment stores the controller both in main.player and in the local
        // variable.
        PlayerController player = main.player = p.AddComponent<PlayerController>();
        player.water_level = waterLevel;
        // The gun is built as a child of the player, and Hud later reads main.player.gun.
        main.player.gun = Gun(p.transform);

        // The camera is a child of the player, so it moves with the player. camera_target also
        // points at the player.
        CameraUnderwater underwater = Make("MainCamera", p.transform).AddComponent<CameraUnderwater>();
        underwater.gameObject.AddComponent<Camera>();
        underwater.water_trans = main.water;
        underwater.camera_target = p.transform;
        underwater.player = player;
        // An empty array rather than null, so code that loops over shaders finds nothing to do.
        underwater.shaders = new MonoBehaviour[0];
        underwater.music = underwater.gameObject.AddComponent<AudioSource>();
        underwater.music.loop = true;
        underwater.underwater_music = new AudioClip("underwater", 60f);
        underwater.abovewater_music = new AudioClip("abovewater", 60f);

        // The pool: one group per kind of NPC, child 0 the template.
        main.pull = Make("Pull").AddComponent<MonoPull>();
        Npc(main.pull.transform, "Fish", Genus.Fish, false);
        // Shark is the only kind built as agressive.
        Npc(main.pull.transform, "Shark", Genus.Shark, true);
        Npc(main.pull.transform, "Whale", Genus.Whale, false);
        BotController bot = main.spawn_controller = Make("BotController").AddComponent<BotController>();
        // The keys match the group names created just above, in the same order.
        bot.keys = new[] { "Fish", "Shark", "Whale" };
        bot.min_spawn_radius = 8;
        bot.max_spawn_radius = 25;
        // 3600 is 60 squared, so the destroy distance is 60. The spawn radii of 8 to 25 lie well
        // inside it.
        bot.destroy_radius_sqr = 3600;
        // At most 8 NPCs, spawned 0.5 seconds apart.
        bot.max_objects = 8;
        bot.respawn_cd = 0.5f;
        bot.layer_mask = 1 << SpawnLayer;
        // The mask and the surface object both refer to layer 8 from above.
        bot.obj_with_allowed_layer = spawnSurface;

        TaskController tasks = main.task_controller = Make("TaskController").AddComponent<TaskController>();
        // The CSV is read from a Resources folder next to the built program. If the file is
        // missing, ReadAllText throws and the Game build stops at this point.
        tasks.Mission = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Missions.csv")));
        // Parse runs during the build, before TaskController has had Awake.
        tasks.Parse();

        // Hud comes last because it reads main.player.gun, main.water and main.spawn_controller,
        // which are all set above.
        Hud(main, canvas);
    }

    static Gun Gun(Transform player)
    {
        GameObject g = Make("Gun", player);
        // The offset is local to the player: slightly right of, below and ahead of the player's
        // centre.
        g.transform.localPosition = new Vector3(0.4f, -0.3f, 0.5f);
        Gun gun = g.AddComponent<Gun>();
        gun.StartPoint = Make("StartPoint", g.transform).transform;
        gun.StartPoint.localPosition = new Vector3(0, 0, 1);
        gun.Ammo = Make("Ammo", g.transform).AddComponent<Rigidbody>();
        // The harpoon starts at StartPoint, which is one unit ahead inside the gun. It is
        // kinematic, so physics does not move it until a script changes that.
        gun.Ammo.transform.localPosition = gun.StartPoint.localPosition;
        gun.Ammo.isKinematic = true;
        gun.Ammo.useGravity = false;
        gun.Ammo.mass = 200;
        gun.Ammo.gameObject.AddComponent<MeshRenderer>();
        gun.LineObj = Make("Line", g.transform);
        gun.LineObj.AddComponent<LineRenderer>();
        Line line = gun.LineObj.AddComponent<Line>();
        // Six materials are given to the line, one for each range of levels.
        line.ColorMaterialsByLevelRange = Enumerable.Range(0, 6).Select(_ => new Material()).ToArray();
        line.StartPoint = gun.StartPoint;
        line.EndPoint = gun.Ammo.transform;
        // The line object starts hidden, which also disables its LineRenderer and Line scripts.
        gun.LineObj.SetActive(false);

        Animator anim = g.AddComponent<Animator>();
        // Idle is added first, so it is the state the animator starts in.
        anim.AddState("Idle", 1f);
        anim.AddState("Aim", 0.2f);
        // Shoot lasts 0.6 seconds and sends Shoot at 0.1, CatchTarget at 0.3 and GetHarpoon at 0.5
        // to the scripts on the Gun object.
        anim.AddState("Shoot", 0.6f).Event(0.1f, "Shoot").Event(0.3f, "CatchTarget").Event(0.5f, "GetHarpoon");
        // EndShoot is set at 0.3, exactly the state's length. It still fires, because an event
        // fires once the state time reaches its time.
        anim.AddState("Get_Gun", 0.3f).Event(0.3f, "EndShoot");
        // Each trigger has the same name as its state, so SetTrigger("Shoot") enters Shoot.
        foreach (string state in new[] { "Aim", "Shoot", "Get_Gun" }) anim.OnTrigger(state, state);
        return gun;
    }

    static void Npc(Transform pull, string kind, Genus genus, bool agressive)
    {
        Transform group = Make(kind, pull).transform;
        GameObject f = Make(kind, group);
        // All three kinds are tagged "Fish", the Shark and the Whale included.
        f.tag = "Fish";
        f.AddComponent<Rigidbody>().useGravity = false;
        f.AddComponent<SphereCollider>().radius = 3f;
        NPCBehaviour npc = f.AddComponent<NPCBehaviour>();
        npc.agressive = agressive;
        npc.genus = genus;
        npc.mobility = 0.5f;
        npc.rotation_speed = 2f;
        // Whales walk at 1 and the other kinds at 1.5. Every other setting is the same for all
        // kinds.
        npc.walk_speed = genus == Genus.Whale ? 1f : 1.5f;
        npc.min_state_time = 2f;
        npc.max_state_time = 4f;
        npc.dash_speed = 3f;
        npc.attack_cd = 1f;
        npc.range_attack = 8f;
        // The sounds are empty strings rather than null.
        npc.attack_snd = npc.hit_snd = npc.die_snd = string.Empty;

        GameObject model = Make("Model", f.transform);
        npc.anim = model.AddComponent<Animator>();
        npc.anim.AddState("Swim", 1f);
        npc.anim.AddState("Attack", 1f).Behaviour(new NPCAttackSMB());
        // The bool transitions are checked on every animator tick. An unset Agro reads as false,
        // so a fresh model goes to Swim, and setting Agro to true switches it to Attack.
        npc.anim.OnBool("Agro", true, "Attack");
        npc.anim.OnBool("Agro", false, "Swim");
        npc.anim_ref = model.AddComponent<AnimationEventRef>();
        // The template is inactive, so its scripts never wake. Copies keep its activeSelf, so they
        // also start inactive until a script activates them.
        f.SetActive(false);
    }

    static void Hud(MainConroller main, Transform canvas)
    {
        PlayerController player = main.player;
        player.TargetName = Label("TargetName", canvas);
        player.TargetDistance = Label("TargetDistance", canvas);
        // No listener is added here. The button is only handed to the gun.
        main.player.gun.AttackButton = Button("Shoot", canvas);

        main.popup = Make("PopupInfo", canvas, true).AddComponent<PopupInfo>();
        main.popup.img = Image("Info", main.popup.transform);
        main.popup.label = Label("InfoText", main.popup.img.transform);
        main.popup.flash_time = 1f;
        // Only the image is hidden; the PopupInfo object itself stays active.
        main.popup.img.gameObject.SetActive(false);

        main.gold = Label("Gold", canvas, "0");
        // GoldText and the gold label share the same Text component.
        main.gold.gameObject.AddComponent<GoldText>().text = main.gold;
        main.LvlProgress = Make("LevelProgress", canvas, true).AddComponent<LevelProgress>();
        main.LvlProgress.Level = Label("Level", main.LvlProgress.transform);
        main.LvlProgress.ExpiriensPoints = Label("ExpPoints", main.LvlProgress.transform);
        main.LvlProgress.progress = Slider("ExpProgress", main.LvlProgress.transform);

        main.taskBox = Make("TaskBox", canvas, true).AddComponent<TaskBox>();
        GameObject check = Make("TaskCheck", null, true);
        check.AddComponent<Image>();
        TaskCheck taskCheck = check.AddComponent<TaskCheck>();
        taskCheck.task = Label("Task", check.transform);
        taskCheck.anim = check.AddComponent<Animator>();
        taskCheck.anim.AddState("Idle", 1f);
        taskCheck.anim.AddState("CloseTask", 1f);
        // The task check is built as a root and then turned into a prefab, so only TaskBox's
        // copies appear in the scene.
        main.taskBox.TaskPrefab = Engine.MakePrefab(check).GetComponent<TaskCheck>();

        GameObject win = Panel("WinScreen", canvas, false);
        main.win_screen = win.AddComponent<WinScreen>();
        main.win_screen.money = Label("Money", win.transform);
        main.win_screen.anim = win.AddComponent<Animator>();
        main.win_screen.anim.AddState("Idle", 1f);
        // Pause is sent at 1 second, which is the WinScreen state's full length.
        main.win_screen.anim.AddState("WinScreen", 1f).Event(1f, "Pause");
        main.win_screen.Next = Button("Next", win.transform, main.NextLevel).gameObject;
        main.lose_screen = Panel("LoseScreen", canvas, false);
        Label("LoseText", main.lose_screen.transform, "You were caught by a predator!");

        Button("Restart", canvas, main.Restart);
        Button("Menu", canvas, main.Menu);
        Button("Pause", canvas, main.Pause);
        // The lambda is needed because Play takes an argument; it always passes true.
        Button("Play", canvas, () => main.Play(true));

        Button map = Button("Map", canvas);
        GameObject mapPanel = Panel("MapPanel", canvas, false);
        MapBox mapBox = mapPanel.AddComponent<MapBox>();
        mapBox.water = main.water;
        mapBox.map_camera = Make("MapCamera", mapPanel.transform);
        mapBox.map_camera.AddComponent<Camera>();
        mapBox.map_camera.SetActive(false);
        // Map only shows the panel and CloseMap only hides it. The map camera starts inactive.
        map.onClick.AddListener(() => mapPanel.SetActive(true));
        Button("CloseMap", mapPanel.transform, () => mapPanel.SetActive(false));

        Button upgrades = Button("Upgrades", canvas);
        // UpgradeBox adds its own Show as a listener on the Upgrades button made here.
        UpgradeBox(canvas, upgrades);
        Shop(canvas);
        Button earn = Button("Earn", canvas);
        earn.gameObject.AddComponent<EarnButton>();

        Radar radar = Make("Radar", canvas, true).AddComponent<Radar>();
        ((RectTransform)radar.transform).sizeDelta = new Vector2(120, 120);
        radar.BotCtrl = main.spawn_controller;
        radar.player = player;
        GameObject mark = Make("Mark", null, true);
        mark.AddComponent<Image>();
        RadarMark radarMark = mark.AddComponent<RadarMark>();
        radarMark.anim = mark.AddComponent<Animator>();
        radarMark.trans = (RectTransform)mark.transform;
        radar.markPrefab = Engine.MakePrefab(mark).GetComponent<RadarMark>();

        // The Map button's RectTransform goes to whale_menu and the Upgrades button's
        // RectTransform goes to upgrages.
        main.Tutor = Tutorial(canvas, (RectTransform)map.transform, (RectTransform)upgrades.transform);
        // The method group binds to the TutorialController at this point, so Tutor has to be set
        // first.
        Button("Tutorial", canvas, main.Tutor.Show);

        TestUI test = Make("TestUI", canvas, true).AddComponent<TestUI>();
        Button("AddLevel", test.transform, test.GetMaxLevel);
        Button("AddGold", test.transform, test.GetGold);
        Button("North", test.transform, test.GoToNorth);
        Button("East", test.transform, test.GoToEast);
        Button("South", test.transform, test.GoToSouth);
        UrlButtons(canvas);
    }

    static void UpgradeBox(Transform canvas, Button show)
    {
        GameObject panel = Panel("UpgradeBox", canvas, false);
        UpgradeBox box = panel.AddComponent<UpgradeBox>();
        // The type value is captured per call. For example, Item("Range", 0) makes Range,
        // RangeLevel, RangePrice and UpgradeRange, and the button calls IncreaseStat(0).
        UpgradeItem Item(string stat, int type)
        {
            UpgradeItem item = Make(stat, panel.transform, true).AddComponent<UpgradeItem>();
            item.slider = Slider(stat + "Level", item.transform);
            item.price_label = Label(stat + "Price", item.transform);
            item.button = Button("Upgrade" + stat, item.transform, () => box.IncreaseStat(type)).gameObject;
            return item;
        }
        box.Range = Item("Range", (int)StatType.Range);
        box.Penetration = Item("Penetration", (int)StatType.Penetration);
        box.Durability = Item("Durability", (int)StatType.Durability);
        box.gold = Label("UpgradeGold", panel.transform);
        box.crit = Image("Crit", panel.transform);
        box.crit_locked = new Sprite();
        box.crit_unlocked = new Sprite();
        show.onClick.AddListener(box.Show);
        Button("CloseUpgrades", panel.transform, () => panel.SetActive(false));
    }

    static void Shop(Transform canvas)
    {
        Shop shop = Make("Shop", canvas, true).AddComponent<Shop>();
        Transform t = shop.transform;
        shop.tglGroup = Make("Tabs", t, true).AddComponent<ToggleGroup>();
        foreach (string tab in new[] { "Gun", "Harpoon", "Line" })
        {
            Toggle toggle = Make(tab, shop.tglGroup.transform, true).AddComponent<Toggle>();
            toggle.group = shop.tglGroup;
            // Only the Gun tab starts on. The group is assigned before isOn is set.
            toggle.isOn = tab == "Gun";
            // The listener is added after isOn is set, so setting it above cannot call switchTab.
            toggle.onValueChanged.AddListener(shop.switchTab);
        }
        shop.NameItem = Label("ItemName", t);
        shop.DescriptionItem = Label("ItemDescription", t);
        shop.PriceItem = Label("ItemPrice", t);
        shop.IconItem = Image("ItemIcon", t);
        shop.BuyBtn = Button("Buy", t, shop.Buy);
        Button("Left", t, () => shop.Swype(-1));
        Button("Right", t, () => shop.Swype(1));
        // Each tab gets five separate sprites.
        shop.GunIcons = Sprites(5);
        shop.HarpoonIcons = Sprites(5);
        shop.LineIcons = Sprites(5);
    }

    static TutorialController Tutorial(Transform canvas, RectTransform menuButton, RectTransform upgradesButton)
    {
        GameObject panel = Panel("TutorialPanel", canvas, false);
        TutorialController tutor = panel.AddComponent<TutorialController>();
        tutor.clicker = Button("Clicker", panel.transform);
        tutor.window = (RectTransform)Make("Window", panel.transform, true).transform;
        tutor.popup = (RectTransform)Make("TutorialPopup", tutor.window, true).transform;
        tutor.message = Label("TutorialMessage", tutor.popup);
        tutor.arrow = (RectTransform)Image("Arrow", tutor.window).transform;
        // Seventeen arrow values. Entry i is (-300 + 40i, -200 + 25i), with z alternating between
        // 0 and 180. So i = 0 gives (-300, -200, 0), i = 1 gives (-260, -175, 180) and i = 16
        // gives (340, 200, 0).
        tutor.arrow_values = Enumerable.Range(0, 17).Select(i => new Vector3(-300 + 40 * i, -200 + 25 * i, i % 2 == 0 ? 0 : 180)).ToArray();
        tutor.popup_positions = new[] { new Vector2(0, -150), new Vector2(0, 150) };
        tutor.whale_menu = menuButton;
        tutor.upgrages = upgradesButton;
        // An empty array rather than null.
        tutor.icons = new GameObject[0];
        return tutor;
    }
}
