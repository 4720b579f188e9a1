// The one game scene, built in code as the Unity scene would hold it: managers with their tags in
// the Awake order the code needs, camera, level, prefabs (kept under an inactive holder) and every GUI.
using System;
using System.Collections.Generic;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the root objects and managers of a scene assembled entirely in code, so Commands and
/// Program can reach them directly.
/// </summary>
public class GameScene
{
    /// <summary>
    /// These numbers serve both as GameObject layers and as bit positions in the masks below;
    /// ShapesLayer 8 becomes bit value 256.
    /// </summary>
    public const int ShapesLayer = 8, HeadsLayer = 9, PartsLayer = 10, WallsLayer = 11, DiamondsLayer = 12;

    /// <summary>
    /// Templates live under the separate inactive prefabs holder, so they stay inactive in the
    /// hierarchy and never match Commands.Active.
    /// </summary>
    public GameObject root, prefabs;
    /// <summary>
    /// Its direct children are the panels that Commands.Screen lists.
    /// </summary>
    public Transform canvas;
    public Ui_Manager ui;
    public GameUi_Manager gameUi;
    public GameController controller;
    public GameValues_Manager values;
    public PlayerPrefs_Players players;
    public AIEnemies_Manager enemies;
    public Shapes_Manager shapes;
    public Diamonds_Manager diamonds;
    public Audio_Manager audio;
    public Particles_Manager particles;
    public PackagesManager packages;
    public SmoothCameraFollow cameraFollow;

    /// <summary>Builds the scene inactive, wires it, then activates it.</summary>
    public static GameScene Build(int enemyNumber = 4, App_Stores store = App_Stores.Google)
    {
        Host.SceneName = "GameScene";
        var s = new GameScene();
        s.prefabs = new GameObject("Prefabs");
        s.prefabs.SetActive(false);
        s.root = new GameObject("GameScene");
        // Both holders are inactive before wiring, so every field set in Wire is in place before
        // any component on root wakes up when the root is activated.
        s.root.SetActive(false);
        s.Wire(enemyNumber, store);
        s.root.SetActive(true);
        return s;
    }

    /// <summary>
    /// Teardown is left entirely to Host.
    /// </summary>
    public void Teardown() { Host.Teardown(); }

    // ------------------------------------------------------------------ helpers

    static GameObject Obj(string name, Transform parent, string tag = "Untagged", int layer = 0)
    {
        var go = new GameObject(name);
        go.tag = tag;
        go.layer = layer;
        // A worldPositionStays of false keeps the local transform at its defaults, so the
        // positions set afterwards are local to the parent. A null parent leaves the object at the
        // scene root.
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    static T Add<T>(string name, Transform parent, string tag = "Untagged") where T : Component
    {
        return Obj(name, parent, tag).AddComponent<T>();
    }

    /// <summary>
    /// Every UI element goes through here, with z fixed at 0 and a 100 by 100 default size at the
    /// parent's origin.
    /// </summary>
    static RectTransform Rect(string name, Transform parent, float x = 0, float y = 0, float w = 100, float h = 100)
    {
        var rt = Obj(name, parent).AddComponent<RectTransform>();
        rt.localPosition = new Vector3(x, y, 0);
        rt.sizeDelta = new Vector2(w, h);
        return rt;
    }

    static Button Btn(string name, Transform parent, float x = 0, float y = 0)
    {
        // Each button gets an Image and a Button on one 100 by 100 rect, so Commands.Tap can click
        // it by name.
        var rt = Rect(name, parent, x, y);
        rt.gameObject.AddComponent<Image>();
        return rt.gameObject.AddComponent<Button>();
    }

    static TextMeshProUGUI Txt(string name, Transform parent, string text = "")
    {
        var t = Rect(name, parent).gameObject.AddComponent<TextMeshProUGUI>();
        t.text = text;
        return t;
    }

    static Toggle Tgl(string name, Transform parent, bool isOn, ToggleGroup group = null)
    {
        var go = Rect(name, parent).gameObject;
        go.AddComponent<Image>();
        var t = go.AddComponent<Toggle>();
        t.isOn = isOn;
        // The group is assigned only when one is given, so the main menu's music and sound toggles
        // stay independent of each other.
        if (group != null) t.group = group;
        return t;
    }

    /// <summary>
    /// Sprites carry only a name, and Commands.Screen prints that name for difficultyImage.
    /// </summary>
    static Sprite Art(string name) { return new Sprite { name = name }; }

    /// <summary>A panel of the canvas with its CanvasGroup.</summary>
    static CanvasGroup Panel(string name, Transform parent)
    {
        // Panels match the canvas size and start inactive. Only Main_Gui and Loading_Gui are
        // switched on in BuildCanvas. Each panel gets a CanvasGroup, which Commands.Tappable and
        // Commands.Screen inspect.
        var rt = Rect(name, parent, 0, 0, 1280, 720);
        rt.gameObject.SetActive(false);
        return rt.gameObject.AddComponent<CanvasGroup>();
    }

    static T Mono<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

    /// <summary>
    /// Heads pass rigidbody true; parts and shapes pass false. Every body also gets a
    /// ParticleSystem.
    /// </summary>
    static void Body(GameObject go, bool rigidbody)
    {
        go.AddComponent<Collider>();
        if (rigidbody) go.AddComponent<Rigidbody>();
        go.AddComponent<MeshFilter>();
        go.AddComponent<MeshRenderer>();
        go.AddComponent<ParticleSystem>();
    }

    // ------------------------------------------------------------------ prefabs

    GameObject Snake(string name, bool enemy)
    {
        // Each snake template has one AllReferencesManager at its root, with a head and a part
        // sample beneath it.
        var go = Obj(name, prefabs.transform);
        var refs = go.AddComponent<AllReferencesManager>();
        // The head is tagged Enemy or Player on HeadsLayer, placed at height 1 with scale 2.
        var head = Obj("SnakeHead", go.transform, enemy ? "Enemy" : "Player", HeadsLayer);
        head.transform.localPosition = new Vector3(0, 1, 0);
        head.transform.localScale = Vector3.one * 2;
        Body(head, true);
        // Each snake gets exactly one movement component, recorded in refs: AIMovement for an
        // enemy, PlayerMovement for the player.
        if (enemy) refs.aiMovement = head.AddComponent<AIMovement>();
        else refs.playerMovement = head.AddComponent<PlayerMovement>();
        refs.bodyPartsMovement = head.AddComponent<BodyPartsMovement>();
        // The sample part is tagged Part on PartsLayer and starts at the head's position and
        // scale.
        var part = Obj("PartSample", go.transform, "Part", PartsLayer);
        part.transform.localPosition = new Vector3(0, 1, 0);
        part.transform.localScale = Vector3.one * 2;
        Body(part, false);
        return go;
    }

    GameObject ShopModel(string name)
    {
        var go = Obj(name, prefabs.transform);
        var move = go.AddComponent<ShopMovement>();
        move.step = 4;
        move.Parts = new Transform[5];
        // The shop model has five parts spaced 1.5 units apart along local z (0, 1.5, 3, 4.5, 6),
        // with no colliders. ShopMovement reaches them through Parts in this order.
        for (int i = 0; i < 5; i++)
        {
            var part = Obj("Part_" + i, go.transform);
            part.transform.localPosition = new Vector3(0, 0, i * 1.5f);
            part.AddComponent<MeshRenderer>();
            part.AddComponent<ParticleSystem>();
            move.Parts[i] = part.transform;
        }
        return go;
    }

    GameObject Shape(string name, string tag, bool reuse)
    {
        var go = Obj(name, prefabs.transform, tag, ShapesLayer);
        Body(go, false);
        var col = go.GetComponent<Collider>();
        // reuse selects ShapeLogicReUse over ShapeLogic, and either one gets the collider that
        // Body added.
        if (reuse) go.AddComponent<ShapeLogicReUse>().thisCollider = col;
        else go.AddComponent<ShapeLogic>().thisCollider = col;
        return go;
    }

    PlayersSetUp Skin(string column, string status, int price)
    {
        // Each skin builds three templates plus a sprite, all named from the column; "Classic_0"
        // gives Player_Classic_0, Enemy_Classic_0, Shop_Classic_0 and a sprite named Classic_0.
        return new PlayersSetUp
        {
            columnName = column, status = status, price = price,
            player = Snake("Player_" + column, false),
            playerEnemy = Snake("Enemy_" + column, true),
            playerShop = ShopModel("Shop_" + column),
            shopSprite = Art(column),
        };
    }

    // ------------------------------------------------------------------ the scene

    void Wire(int enemyNumber, App_Stores store)
    {
        Transform r = root.transform;

        // FirstSave_SetUp is created first, and its link to the players manager is filled in once
        // that manager exists below.
        var firstSave = Add<FirstSave_SetUp>("FirstSave_SetUp", r);

        // Level: a flat floor and a wall prefab with its four faces.
        var level = Obj("Level", r);
        var floor = Obj("Floor", level.transform);
        floor.transform.localRotation = Quaternion.Euler(90, 0, 0);
        floor.AddComponent<MeshFilter>();
        floor.AddComponent<MeshRenderer>();
        // The wall template is kept under prefabs with its four faces inactive.
        var wall = Obj("Wall", prefabs.transform, "Wall", WallsLayer);
        wall.AddComponent<Collider>();
        wall.AddComponent<MeshRenderer>();
        foreach (var face in new[] { "Quad_Left", "Quad_Right", "Quad_Top", "Quad_Bottom" })
            Obj(face, wall.transform).SetActive(false);

        values = Add<GameValues_Manager>("GameValues_Manager", r, "GameValues_Manager");
        values.floor = floor.transform;
        values.wall = wall;
        values.floorSize = 110;
        values.wallsOffset = -5;
        values.heightSpawn = 1;
        // The spawn mask covers all five layers: bits 8 to 12 sum to 256 + 512 + 1024 + 2048 +
        // 4096 = 7936.
        values.spawnMask = (1 << ShapesLayer) | (1 << HeadsLayer) | (1 << PartsLayer) | (1 << WallsLayer) | (1 << DiamondsLayer);
        values.speed = 10;
        values.boostSpeed = 10;
        values.boostLoseLength = -4;
        values.speedRotate = 180;
        // Stages run in ascending maxLength (50, 200, 1000, 100000), with maxBodyParts rising from
        // 10 to 25 and maxScale from 2.5 to 4.
        values.Stages = new[]
        {
            new Stage { maxLength = 50, maxBodyParts = 10, maxScale = Vector3.one * 2.5f },
            new Stage { maxLength = 200, maxBodyParts = 15, maxScale = Vector3.one * 3f },
            new Stage { maxLength = 1000, maxBodyParts = 20, maxScale = Vector3.one * 3.5f },
            new Stage { maxLength = 100000, maxBodyParts = 25, maxScale = Vector3.one * 4f },
        };

        players = Add<PlayerPrefs_Players>("Players_Manager", r, "Players_Manager");
        firstSave.playerPrefs_Players = players;
        // The default column is the first classic skin, the only one created "unlocked" with price
        // 0.
        players.DefaultColumn = "Classic_0";
        players.Meshes = new Mesh[6];
        for (int i = 0; i < 6; i++) players.Meshes[i] = new Mesh { name = "Sphere_" + i };
        players.sphereMesh = SphereMeshes.Sphere_220;
        // Two skins per category, each building three templates, put eighteen snake and shop
        // templates under prefabs.
        players.Players_SetUp = new[] { Skin("Classic_0", "unlocked", 0), Skin("Classic_1", "locked", 5) };
        players.PlayersLegendary_SetUp = new[] { Skin("Legendary_0", "locked", 40), Skin("Legendary_1", "locked", 80) };
        players.PlayersHats_SetUp = new[] { Skin("Hats_0", "locked", 10), Skin("Hats_1", "locked", 20) };

        controller = Add<GameController>("GameController", r, "GameController");
        controller.huntDistance = 20;
        // shapesLayer covers shapes and heads (256 | 512 = 768); partLayer covers parts only
        // (1024).
        controller.shapesLayer = (1 << ShapesLayer) | (1 << HeadsLayer);
        controller.partLayer = 1 << PartsLayer;

        gameUi = Add<GameUi_Manager>("GameUi_Manager", r, "GameUi_Manager");

        particles = Add<Particles_Manager>("Particles_Manager", r, "Particles_Manager");
        particles.LoseParticles = new GameObject[3];
        // Three lose particles, each with duration 1.5 and starting inactive, are kept as children
        // of the particles manager.
        for (int i = 0; i < 3; i++)
        {
            particles.LoseParticles[i] = Obj("LoseParticle_" + i, particles.transform);
            particles.LoseParticles[i].AddComponent<ParticleSystem>().duration = 1.5f;
            particles.LoseParticles[i].SetActive(false);
        }
        particles.DiamondParticle = Obj("DiamondParticle", particles.transform);
        particles.DiamondParticle.AddComponent<ParticleSystem>();
        particles.DiamondParticle.SetActive(false);

        audio = Add<Audio_Manager>("Audio_Manager", r, "Audio_Manager");
        audio.backgroundMusicVolume = 0.5f;
        // Reflection over Audio_Manager's public fields gives every AudioSource-typed field its
        // own child object named after that field, so a newly added AudioSource field is wired
        // with no other change.
        foreach (var field in typeof(Audio_Manager).GetFields())
            if (field.FieldType == typeof(AudioSource)) field.SetValue(audio, Add<AudioSource>(field.Name, audio.transform));

        cameraFollow = Add<SmoothCameraFollow>("Main Camera", r, "MainCamera");
        cameraFollow.offset = 0.1f;
        cameraFollow.smoothLerp = 5;
        // Rotated 60 degrees about x, the camera's forward is (0, -0.866, 0.5). From (0, 34.64,
        // -20), moving 40 units along it reaches (0, 0, 0), so the camera starts aimed at the
        // origin.
        cameraFollow.transform.position = new Vector3(0, 34.64f, -20);
        cameraFollow.transform.rotation = Quaternion.Euler(60, 0, 0);
        var cam = cameraFollow.gameObject.AddComponent<Camera>();
        cam.orthographicSize = 20;

        packages = Add<PackagesManager>("PackagesManager", r);
        // The store comes from Build's caller; Program parses it from the first argument. The
        // three fields below hold one rate target per store.
        packages.whichStore = store;
        packages.GoogleUrlRate = "https://play.google.com/store/apps/details?id=com.example.snakearena";
        packages.AmazonUrlRate = "amzn://apps/android?p=com.example.snakearena";
        packages.IOSUrlRate = "1000000000";
        gameUi.packagesManager = packages;
        gameUi.audio_Manager = audio;

        // These managers are created before Ui_Manager so it can be handed all of them in one
        // place.
        var share = Add<ShareManager>("ShareManager", r);
        share.packagesManager = packages;
        var al = Add<ALManager>("ALManager", r);
        var chartboost = Add<Chartboost_Manager>("Chartboost_Manager", r);
        var unityAds = Add<UnityAds_Manager>("UnityAds_Manager", r);
        var admob = Add<Admob_Manager>("Admob_Manager", r);
        var inApp = Add<InAppManager>("InAppManager", r);

        // Ui_Manager is created after every manager it references and receives each one here.
        ui = Add<Ui_Manager>("Ui_Manager", r, "Ui_Manager");
        inApp.ui_Manager = ui;
        ui.alManager = al; ui.inAppManager = inApp;
        ui.gameValues_Manager = values; ui.gameUi_Manager = gameUi; ui.gameController = controller;
        ui.playerPrefs_Players = players; ui.packagesManager = packages; ui.audio_Manager = audio;
        ui.smoothCameraFollow = cameraFollow; ui.shareManager = share;
        ui.chartboost_Manager = chartboost; ui.unityAds_Manager = unityAds; ui.admob_Manager = admob;

        enemies = Add<AIEnemies_Manager>("AIEnemies_Manager", r, "AIEnemies_Manager");
        enemies.gameValues_Manager = values; enemies.gameController = controller; enemies.playerPrefs_Players = players;
        // enemyNumber defaults to 4 through Build.
        enemies.enemyNumber = enemyNumber;
        enemies.minSpawnEnemyDistance = 30;

        shapes = Add<Shapes_Manager>("Shapes_Manager", r, "Shapes_Manager");
        // There are two plain shape templates and one reuse template, and each kind starts with 40
        // in the scene.
        shapes.Shapes = new[] { Shape("Shape_Cube", "Shape", false), Shape("Shape_Pyramid", "Shape", false) };
        shapes.ShapesReUse = new[] { Shape("ShapeReUse_Cube", "ShapeReUse", true) };
        shapes.startShapes = 40;
        shapes.startShapesReUse = 40;

        diamonds = Add<Diamonds_Manager>("Diamonds_Manager", r, "Diamonds_Manager");
        var diamond = Obj("Diamond", prefabs.transform, "Diamond", DiamondsLayer);
        diamond.transform.position = new Vector3(0, 1, 0);
        diamond.AddComponent<Collider>();
        diamond.AddComponent<Rigidbody>();
        diamond.AddComponent<MeshRenderer>();
        // The enabler is given the diamond's own logic and collider, both on the same template
        // object.
        var enabler = diamond.AddComponent<DiamondEnabler>();
        enabler.diamondLogic = diamond.AddComponent<DiamondLogic>();
        enabler.thisCollider = diamond.GetComponent<Collider>();
        diamonds.Diamond = diamond;
        diamonds.startDiamond = 5;

        // The canvas is built last, because BuildCanvas writes into ui, gameUi and controller,
        // which must already exist.
        BuildCanvas();
    }

    void BuildCanvas()
    {
        canvas = Rect("Canvas", root.transform, 0, 0, 1280, 720);
        canvas.localPosition = Vector3.zero;

        // Game
        var g = new Game_Gui();
        // Every GUI follows one pattern: thisCanvasGroup comes from Panel, and thisPanel is its
        // GameObject.
        g.thisCanvasGroup = Panel("Game_Gui", canvas);
        g.thisPanel = g.thisCanvasGroup.gameObject;
        Transform gp = g.thisPanel.transform;
        g.touchPanel = Rect("touchPanel", gp, 640, 360, 1280, 720).gameObject.AddComponent<TouchPanel>();
        var controlGroup = Add<ToggleGroup>("controlToggles", gp);
        // Both control toggles share one group, with the joystick on at start.
        g.joystick_Toggle = Tgl("joystick_Toggle", controlGroup.transform, true, controlGroup);
        g.touch_Toggle = Tgl("touch_Toggle", controlGroup.transform, false, controlGroup);
        g.playerNameText = Txt("playerNameText", gp);
        g.lengthText = Txt("lengthText", gp);
        g.joysticksParent = Rect("joysticksParent", gp, 0, 0, 1280, 720).gameObject;
        // The stick is 200 wide, so CustomJoystick's radius is 100. It sits at (200, 200) under
        // parents all at the origin. "drag joystick 350 200" gives an offset of (150, 0), or 1.5
        // radii, clamped to (1, 0), so the knob is drawn 100 pixels right.
        var stick = Rect("joystick", g.joysticksParent.transform, 200, 200, 200, 200);
        g.joystick = stick.gameObject.AddComponent<Joystick>();
        // Joystick and CustomJoystick share one object, so Commands.Pointer on "joystick" delivers
        // each event to both.
        g.joystick.joystickMovement = stick.gameObject.AddComponent<CustomJoystick>();
        g.joystick.joystickMovement.stick = stick;
        g.joystick.joystickMovement.knob = Rect("knob", stick, 0, 0, 80, 80);
        g.boost = Rect("boost", g.joysticksParent.transform, 1100, 200, 160, 160).gameObject.AddComponent<Boost>();
        g.length = 20;
        gameUi.game_Gui = g;
        controller.playersTexts = new TextMeshProUGUI[10];
        // Ten player texts are placed on the game panel for the controller to fill.
        for (int i = 0; i < 10; i++) controller.playersTexts[i] = Txt("playersTexts_" + i, gp);

        // Main menu
        var m = new Main_Gui();
        m.thisCanvasGroup = Panel("Main_Gui", canvas);
        m.thisPanel = m.thisCanvasGroup.gameObject;
        m.thisRect = m.thisPanel.GetComponent<RectTransform>();
        Transform mp = m.thisPanel.transform;
        m.play_Btn = Btn("play_Btn", mp); m.playMultiPlayer = Btn("playMultiPlayer", mp);
        m.shop_Btn = Btn("shop_Btn", mp); m.tutorial_Btn = Btn("tutorial_Btn", mp);
        m.inAppGui_Btn = Btn("inAppGui_Btn", mp); m.leaderboard_Btn = Btn("leaderboard_Btn", mp);
        m.nextDifficulty_Btn = Btn("nextDifficulty_Btn", mp); m.previousDifficulty_Btn = Btn("previousDifficulty_Btn", mp);
        m.music_Toggle = Tgl("music_Toggle", mp, true); m.sound_Toggle = Tgl("sound_Toggle", mp, true);
        m.titleText = Txt("titleText", mp, "Snake Arena");
        // This is the panel's one InputField, which Commands.Screen lists under "type" rather than
        // "tap".
        m.playerNameInput = Rect("playerNameInput", mp).gameObject.AddComponent<InputField>();
        m.difficultyImage = Rect("difficultyImage", mp).gameObject.AddComponent<Image>();
        m.beginner = Art("beginner"); m.intermediate = Art("intermediate"); m.ranked = Art("ranked");
        m.musicIsOn = Art("musicIsOn"); m.musicIsOff = Art("musicIsOff"); m.soundIsOn = Art("soundIsOn"); m.soundIsOff = Art("soundIsOff");
        // The main menu and the loading screen are the only panels active at start.
        m.thisPanel.SetActive(true);
        ui.main_Gui = m;

        // Purchases
        var a = new InApp_Gui();
        a.thisCanvasGroup = Panel("InApp_Gui", canvas);
        a.thisPanel = a.thisCanvasGroup.gameObject;
        Transform ap = a.thisPanel.transform;
        a.unlockAll_Btn = Btn("unlockAll_Btn", ap); a.unlockClassic = Btn("unlockClassic", ap);
        a.unlockLegendary = Btn("unlockLegendary", ap); a.unlockHats = Btn("unlockHats", ap);
        a.packGemsLow = Btn("packGemsLow", ap); a.packGemsMid = Btn("packGemsMid", ap); a.packGemsHigh = Btn("packGemsHigh", ap);
        a.noAds_Btn = Btn("noAds_Btn", ap); a.skip_Btn = Btn("skip_Btn", ap);
        ui.inApp_Gui = a;

        // Shop categories
        var ss = new ShopSelect_Gui();
        ss.thisCanvasGroup = Panel("ShopSelect_Gui", canvas);
        ss.thisPanel = ss.thisCanvasGroup.gameObject;
        Transform ssp = ss.thisPanel.transform;
        ss.back_Btn = Btn("back_Btn", ssp);
        ss.shopClassic_Btn = Btn("shopClassic_Btn", ssp); ss.shopLegendary_Btn = Btn("shopLegendary_Btn", ssp); ss.shopHats_Btn = Btn("shopHats_Btn", ssp);
        ss.percentClassic_Btn = Btn("percentClassic_Btn", ssp); ss.percentLegendary_Btn = Btn("percentLegendary_Btn", ssp); ss.percentHats_Btn = Btn("percentHats_Btn", ssp);
        ss.classicPercent_Txt = Txt("classicPercent_Txt", ssp); ss.legendaryPercent_Txt = Txt("legendaryPercent_Txt", ssp); ss.hatsPercent_Txt = Txt("hatsPercent_Txt", ssp);
        ui.shopSelect_Gui = ss;

        // Shop grid: the template button holds the skin image, then the lock overlay with its icon and price.
        var sh = new Shop_Gui();
        sh.thisCanvasGroup = Panel("Shop_Gui", canvas);
        sh.thisPanel = sh.thisCanvasGroup.gameObject;
        Transform shp = sh.thisPanel.transform;
        sh.maskScroll = Rect("maskScroll", shp, 0, 0, 640, 600).gameObject.AddComponent<ScrollRect>();
        // The three category scroll views share the one ScrollRect as their parent.
        sh.scrollViewClassic = Rect("scrollViewClassic", sh.maskScroll.transform, 0, 0, 640, 600);
        sh.scrollViewLegendary = Rect("scrollViewLegendary", sh.maskScroll.transform, 0, 0, 640, 600);
        sh.scrollViewHats = Rect("scrollViewHats", sh.maskScroll.transform, 0, 0, 640, 600);
        // Only the first default item is a real Button holding the skin image and lock overlay;
        // the other three are bare 180 by 180 rects.
        sh.btn1_Row1 = Btn("btn1_Row1", shp, -200, -100).GetComponent<RectTransform>();
        sh.btn1_Row1.sizeDelta = new Vector2(180, 180);
        Rect("skinImage", sh.btn1_Row1).gameObject.AddComponent<Image>();
        var overlay = Rect("lockOverlay", sh.btn1_Row1);
        overlay.gameObject.AddComponent<Image>();
        Rect("lockIcon", overlay).gameObject.AddComponent<Image>();
        Txt("priceText", overlay);
        sh.btn2_Row1 = Rect("btn2_Row1", shp, 0, -100, 180, 180);
        sh.btn3_Row1 = Rect("btn3_Row1", shp, 200, -100, 180, 180);
        sh.btn1_Row2 = Rect("btn1_Row2", shp, -200, -300, 180, 180);
        sh.defaultItems = new[] { sh.btn1_Row1.gameObject, sh.btn2_Row1.gameObject, sh.btn3_Row1.gameObject, sh.btn1_Row2.gameObject };
        sh.back_Btn = Btn("back_Btn", shp); sh.restorePurchases_Btn = Btn("restorePurchases_Btn", shp);
        sh.unlockAll = Btn("unlockAll", shp); sh.unlockClassic = Btn("unlockClassic", shp);
        sh.unlockLegendary = Btn("unlockLegendary", shp); sh.unlockHats = Btn("unlockHats", shp);
        sh.title_Txt = Txt("title_Txt", shp); sh.consumables_Txt = Txt("consumables_Txt", shp);
        sh.failBuyStart = new Color(1, 1, 1, 0.6f);
        sh.failBuyTarget = new Color(1, 0, 0, 0.8f);
        ui.shop_Gui = sh;

        // Unlock screen
        var su = new ShopUnlock_Gui();
        su.thisCanvasGroup = Panel("ShopUnlock_Gui", canvas);
        su.thisPanel = su.thisCanvasGroup.gameObject;
        su.ok_Btn = Btn("ok_Btn", su.thisPanel.transform);
        // The unlock camera sits under root rather than the canvas, so Commands.Screen never lists
        // it. It starts inactive.
        su.unlockCamera = Obj("UnlockCamera", root.transform);
        su.unlockCamera.SetActive(false);
        ui.shopUnlock_Gui = su;

        // Game over
        var go = new GameOver_Gui();
        go.thisCanvasGroup = Panel("GameOver_Gui", canvas);
        go.thisPanel = go.thisCanvasGroup.gameObject;
        go.thisRect = go.thisPanel.GetComponent<RectTransform>();
        Transform gop = go.thisPanel.transform;
        go.HighScore = Txt("HighScore", gop, "New Best!").gameObject;
        go.restart_Btn = Btn("restart_Btn", gop); go.menu_Btn = Btn("menu_Btn", gop);
        go.rate_Btn = Btn("rate_Btn", gop); go.share_Btn = Btn("share_Btn", gop);
        // The consumables and revive buttons carry their own CanvasGroups, so Commands.Tappable
        // drops them whenever those groups are made non-interactable.
        go.consumables_Btn = Btn("consumables_Btn", gop); go.consumables_Btn.gameObject.AddComponent<CanvasGroup>();
        go.revive_Btn = Btn("revive_Btn", gop); go.revive_Btn.gameObject.AddComponent<CanvasGroup>();
        go.difficultyImage = Rect("difficultyImage", gop).gameObject.AddComponent<Image>();
        go.score_Txt = Txt("score_Txt", gop); go.bestScore_Txt = Txt("bestScore_Txt", gop); go.consumablesNumber_Txt = Txt("consumablesNumber_Txt", gop);
        // Game over shows the same three difficulty sprites as the main menu.
        go.beginner = m.beginner; go.intermediate = m.intermediate; go.ranked = m.ranked;
        go.alphaAdButtons = 0.4f;
        ui.gameOver_Gui = go;

        // Tutorial
        var t = new Tutorial_Gui();
        t.thisCanvasGroup = Panel("Tutorial_Gui", canvas);
        t.thisPanel = t.thisCanvasGroup.gameObject;
        Transform tp = t.thisPanel.transform;
        t.controlPanel = Rect("controlPanel", tp).gameObject;
        t.upgradesPanel = Rect("upgradesPanel", tp).gameObject;
        t.buffsPanel = Rect("buffsPanel", tp).gameObject;
        t.UpgradeButtonParentGO = Btn("UpgradeButtonParent", t.upgradesPanel.transform).gameObject;
        // Every upgrade button's label is named "upgradeText", so Commands.Screen prints identical
        // names for them.
        Txt("upgradeText", t.UpgradeButtonParentGO.transform, "Upgrades");
        t.UpgradeButtonsGOs = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            t.UpgradeButtonsGOs[i] = Btn("UpgradeButton_" + i, t.upgradesPanel.transform).gameObject;
            Txt("upgradeText", t.UpgradeButtonsGOs[i].transform, "Upgrade " + (i + 1));
        }
        var pages = Add<ToggleGroup>("pageToggles", tp);
        t.controls_Toggle = Tgl("controls_Toggle", pages.transform, true, pages);
        t.upgrades_Toggle = Tgl("upgrades_Toggle", pages.transform, false, pages);
        t.buffs_Toggle = Tgl("buffs_Toggle", pages.transform, false, pages);
        // Each page toggle carries its own CanvasGroup, and the controls page is on at start.
        t.controlToggleCanvasGroup = t.controls_Toggle.gameObject.AddComponent<CanvasGroup>();
        t.upgradesToggleCanvasGroup = t.upgrades_Toggle.gameObject.AddComponent<CanvasGroup>();
        t.buffsToggleCanvasGroup = t.buffs_Toggle.gameObject.AddComponent<CanvasGroup>();
        t.previousUpgrade_Btn = Btn("previousUpgrade_Btn", tp);
        t.skip_Btn = Btn("skip_Btn", tp);
        ui.tutorial_Gui = t;

        // Fade overlay and loading screen
        var an = new Animation_Gui();
        an.thisCanvasGroup = Panel("Animation_Gui", canvas);
        an.thisPanel = an.thisCanvasGroup.gameObject;
        ui.animation_Gui = an;

        var l = new Loading_Gui();
        l.thisCanvasGroup = Panel("Loading_Gui", canvas);
        l.thisPanel = l.thisCanvasGroup.gameObject;
        // The loading panel holds only its title text and starts active, with a delay of 1.5.
        l.titleRect = Txt("loadingTitle", l.thisPanel.transform, "Loading...").GetComponent<RectTransform>();
        l.Loading_Delay = 1.5f;
        l.thisPanel.SetActive(true);
        ui.loading_Gui = l;
    }
}
