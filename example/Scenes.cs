// The two scenes, built in code as the Unity scenes would hold them: only the objects and fields that the
// scripts touch. Sprites and clips are blank named placeholders; positions and sizes are the example's own.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>The scene's event system: runs the UI events (clicks, toggles, sliders) in its Update, as Unity's does.</summary>
public class EventSystem : MonoBehaviour
{
    /// <summary>
    /// Shared by every scene: Program queues actions here, each scene build clears it, and Update
    /// drains it; actions queued while it drains also run in the same pass, because the loop
    /// rechecks the count.
    /// </summary>
    public static readonly Queue<Action> pending = new();

    void Update()
    {
        while (pending.Count > 0) pending.Dequeue()();
    }
}

public static class Scenes
{
    /// <summary>
    /// Screen pixels: Program places the pointer from these, and BuildEndless places the joystick
    /// at the same point with the same radius, so the two always agree.
    /// </summary>
    public const float StickX = 200, StickY = 200, StickRadius = 100;

    /// <summary>Pointer down/up handlers (the jump button's event trigger).</summary>
    public static readonly List<(GameObject target, Action down, Action up)> pointers = new();
    /// <summary>What the status line shows: a label and its value, null when it doesn't show.</summary>
    public static readonly List<(string label, Func<string> value)> watches = new();

    /// <summary>
    /// Each name is tied to the method that builds that scene's objects.
    /// </summary>
    public static void Register()
    {
        SceneManager.AddScene("Title", BuildTitle);
        SceneManager.AddScene("Endless Mode", BuildEndless);
    }

    /// <summary>
    /// The parent is set before localPosition, so x and y are relative to the parent; the active
    /// state is set last, after the tag.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, string tag = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, 0);
        if (tag != null) go.tag = tag;
        go.SetActive(active);
        return go;
    }

    static BoxCollider2D Box(GameObject go, float w, float h, bool trigger)
    {
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        box.isTrigger = trigger;
        return box;
    }

    static Text Label(string name, Transform parent, string text = "", bool active = true)
    {
        var t = Obj(name, parent, active: active).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// The action is wrapped in a lambda before it is added as a listener, and a null action leaves
    /// the button with no listener.
    /// </summary>
    static Button Btn(string name, Transform parent, Action onClick = null)
    {
        var b = Obj(name, parent).AddComponent<Button>();
        if (onClick != null) b.onClick.AddListener(() => onClick());
        return b;
    }

    /// <summary>
    /// Sliders start at 1, the top of their range.
    /// </summary>
    static Slider Slide(string name, Transform parent)
    {
        var s = Obj(name, parent).AddComponent<Slider>();
        s.value = 1;
        return s;
    }

    static Sprite[] Sprites(params string[] names) => names.Select(n => new Sprite(n)).ToArray();
    static AudioClip Clip(string name) => new AudioClip(name, 0.5f);
    static void Watch(string label, Func<string> value) => watches.Add((label, value));
    /// <summary>
    /// Wraps a watch so that it gives null while the object is inactive in the hierarchy, which
    /// drops it from the status line.
    /// </summary>
    static Func<string> Shown(GameObject go, Func<string> value) => () => go.activeInHierarchy ? value() : null;

    /// <summary>Names of the active objects under a transform.</summary>
    public static IEnumerable<string> Active(Transform root)
    {
        // Walks depth first, parent before children: for A holding B and C, it yields A, B, C. An
        // inactive object is skipped together with its whole subtree.
        foreach (Transform t in root)
        {
            if (!t.gameObject.activeInHierarchy) continue;
            yield return t.gameObject.name;
            foreach (string n in Active(t)) yield return n;
        }
    }

    /// <summary>The active ground, left to right: each platform's left end, right end and top.</summary>
    public static (float left, float right, float top)[] Ground() => Engine.Objects.Where(o => o.tag == "Ground" && o.activeInHierarchy)
        .Select(o => o.GetComponent<BoxCollider2D>()).Select(b => (at: (Vector2)b.transform.position + b.offset, half: b.size / 2))
        .Select(g => (g.at.x - g.half.x, g.at.x + g.half.x, g.at.y + g.half.y)).OrderBy(g => g.Item1).ToArray();

    /// <summary>
    /// Three sky tiles are placed side by side under the background, one background size apart.
    /// </summary>
    static ScrollingBg Background(float parallax)
    {
        var bg = Obj("Background").AddComponent<ScrollingBg>();
        bg.backgroundSize = 32;
        bg.parallaxSpeed = parallax;
        bg.bgimages = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // For i = 0, 1, 2 the x position is -32, 0 and 32, so the middle tile sits at the
            // background's origin.
            bg.bgimages[i] = Obj("Sky" + i, bg.transform, -32 + 32 * i);
            bg.bgimages[i].AddComponent<SpriteRenderer>().sprite = new Sprite("sky");
        }
        return bg;
    }

    /// <summary>
    /// The pointer and watch lists and the pending events are static, so each build clears them
    /// first; otherwise handlers from the previous scene would stay.
    /// </summary>
    static void BuildTitle()
    {
        pointers.Clear();
        watches.Clear();
        EventSystem.pending.Clear();
        // Tagged MainCamera; the camMove script is added to the camera's own object.
        Obj("Main Camera", null, 0, 0, "MainCamera").AddComponent<Camera>().gameObject.AddComponent<camMove>();
        Background(0.5f);
        var jump = Obj("Jump ahead");
        jump.AddComponent<gameMusic>();
        var song = jump.AddComponent<AudioSource>();
        song.clip = Clip("Jump ahead");

        var canvas = Obj("Canvas").transform;
        var menu = Obj("MainMenu", canvas).transform;

        // settings: cloud control and volumes
        var options = Obj("Options", menu).transform;
        // The settings script sits on the Options object, and the CloudInput button calls its
        // changeInput, whose result the cloudinput watch reads from cloudtext.
        var settings = options.gameObject.AddComponent<settingsMaster>();
        settings.cloudtext = Label("CloudInputText", options);
        Btn("CloudInput", options, settings.changeInput);
        var aud = Obj("AudioManager").AddComponent<AudioManager>();
        // The audio manager is given the title song, so the music slider here acts on the song
        // that the music watch reports.
        aud.music = song;
        aud.musicSlider = Slide("MusicSlider", options);
        aud.soundeffslider = Slide("EffectSlider", options);

        // character creation
        var cc = Obj("CharacterCreation", canvas, active: false).AddComponent<characterCreation>();
        var ct = cc.transform;
        cc.pImage = Obj("PlayerImage", ct);
        cc.pImage.AddComponent<Image>();
        cc.faceImage = Obj("FaceImage", ct);
        cc.faceImage.AddComponent<Image>();
        cc.faces = Sprites("face1", "face2", "face3", "face4", "face5", "face6", "face7", "face8");
        cc.faceNumbertext = Label("FaceNumber", ct);
        // Starts at 1, with eight face sprites available.
        cc.currentSelection = 1;
        cc.rSlider = Slide("Red", ct);
        cc.gSlider = Slide("Green", ct);
        cc.bSlider = Slide("Blue", ct);
        cc.colorlastSaved = Btn("LastSaved", ct);
        cc.colorlastSaved.gameObject.AddComponent<Image>();
        // The LastSaved button passes itself to colorSelect, just as the swatches do.
        cc.colorlastSaved.onClick.AddListener(() => cc.colorSelect(cc.colorlastSaved));
        var swatches = new[] { new Color(1, 0, 0), new Color(0, 1, 0), new Color(0, 0, 1) };
        for (int i = 0; i < swatches.Length; i++)
        {
            var swatch = Btn("Swatch" + (i + 1), ct);
            swatch.gameObject.AddComponent<Image>().color = swatches[i];
            // The swatch variable is declared inside the loop body, so each listener captures its
            // own button and passes that button, not the last one.
            swatch.onClick.AddListener(() => cc.colorSelect(swatch));
        }
        Btn("FaceLeft", ct, cc.left);
        Btn("FaceRight", ct, cc.right);
        Btn("Save", ct, cc.SaveChanges);
        Btn("Return", ct, cc.Return);
        Btn("Random", ct, cc.randomButton);
        // Customize only activates the creation panel; the panel's own Return button is wired to
        // cc.Return.
        Btn("Customize", menu, () => cc.gameObject.SetActive(true));

        // help pages
        var help = Obj("HelpMenu", canvas, active: false).AddComponent<helpMenu>();
        var ht = help.transform;
        // The contents page starts active and the three pages start inactive, so the help panel
        // opens on the contents.
        help.tableOfCon = Obj("Contents", ht);
        help.How = Obj("How", ht, active: false);
        help.Obstacles = Obj("Obstacles", ht, active: false);
        help.PUps = Obj("PUps", ht, active: false);
        help.Howto = Obj("Howto", help.How.transform);
        help.Control = Obj("Controls", help.How.transform);
        help.HowToPage = Label("HowToPage", help.How.transform);
        help.obsHolder = Obj("ObsHolder", help.Obstacles.transform);
        help.Enemy = Obj("Enemy", help.obsHolder.transform);
        help.Hazard = Obj("Hazard", help.obsHolder.transform);
        help.obsPage = Label("ObsPage", help.Obstacles.transform);
        help.cloudDesc = Obj("CloudDesc", help.Obstacles.transform);
        foreach (string cloud in new[] { "Lightning", "Rain" })
        {
            var desc = Obj(cloud + "Desc", help.cloudDesc.transform, active: false);
            // Each cloud button hides the obstacle holder and shows its own description, captured
            // per iteration.
            Btn(cloud + "Cloud", help.Enemy.transform, () => { help.obsHolder.SetActive(false); desc.SetActive(true); });
        }
        Btn("DescReturn", help.Obstacles.transform, help.returnButton);
        help.Coins = Obj("Coins", help.PUps.transform);
        help.PowerUps = Obj("PowerUps", help.PUps.transform);
        // A contents button hides the contents and shows its page; each page also gets left, right
        // and back buttons named after it, such as "HowLeft".
        foreach (var page in new[] { help.How, help.Obstacles, help.PUps })
        {
            Btn(page.name + "Btn", help.tableOfCon.transform, () => { help.tableOfCon.SetActive(false); page.SetActive(true); });
            Btn(page.name + "Left", page.transform, help.left);
            Btn(page.name + "Right", page.transform, help.right);
            Btn(page.name + "Back", page.transform, help.BackButton);
        }
        Btn("HelpExit", ht, help.exitButton);
        Btn("Help", menu, () => help.gameObject.SetActive(true));

        // Without an EventSystem in the scene, nothing drains the pending queue, so clicks,
        // toggles and slides would never run.
        Obj("EventSystem").AddComponent<EventSystem>();
        Watch("music", () => song.isPlaying ? "playing " + song.volume.ToString("0.00") : "stopped");
        Watch("cloudinput", () => settings.cloudtext.text);
        Watch("face", Shown(cc.gameObject, () => cc.faceNumbertext.text + " " + cc.faceImage.GetComponent<Image>().sprite?.name));
        Watch("colour", Shown(cc.gameObject, () => cc.pImage.GetComponent<Image>().color.ToString()));
        Watch("saved", Shown(cc.gameObject, () => cc.colorlastSaved.GetComponent<Image>().color.ToString()));
        // Lists the active objects under the help panel in depth-first order, comma separated.
        Watch("help", Shown(help.gameObject, () => string.Join(",", Active(ht).Where(n => n != "HelpMenu"))));
        Watch("page", Shown(help.gameObject, () => help.HowToPage.text));
    }

    /// <summary>
    /// Clears the shared static lists and events for the same reason as BuildTitle.
    /// </summary>
    static void BuildEndless()
    {
        pointers.Clear();
        watches.Clear();
        EventSystem.pending.Clear();
        // The camera starts at (12, 1) with a followAI offset of (10, 1, 0).
        var camObj = Obj("Main Camera", null, 12, 1, "MainCamera");
        var view = camObj.AddComponent<Camera>();
        var follow = camObj.AddComponent<followAI>();
        follow.offset = new Vector3(10, 1, 0);
        var cam = camObj.transform;
        // These points are children of the camera, so they move with it: platforms are generated
        // 26 ahead, coins 30 ahead, and destruction happens 30 behind.
        var generationPoint = Obj("generation point", cam, 26).transform;
        var coinGenerationPoint = Obj("coin generation point", cam, 30).transform;
        Obj("PlatformDestructionPoint", cam, -30);
        // A wide trigger 12 below the camera, tagged Deadzone, spanning 200 across so it stays
        // under the view.
        Box(Obj("Dead Zone", cam, 0, -12, "Deadzone"), 200, 2, true);
        var cameraMove = Obj("Follow Camera", null, 0, 0).AddComponent<CameraMove>();
        cameraMove.minY = -2;
        cameraMove.maxY = 4;

        var bg = Background(0.5f);
        var aud = Obj("AudioManager").AddComponent<AudioManager>();
        var score = Obj("Score").AddComponent<scoreBehavior>();
        score.congratSound = Clip("congrat");
        var gm = Obj("Game Master").AddComponent<gameMaster>();
        gm.pauseSound = Clip("pause");
        // Three distance marks, in the same units as the distance score.
        gm.level = new List<float> { 1000, 2000, 3000 };
        gm.horCloudPos = Obj("horCloudPos", cam, 28, 2).transform;
        gm.vertCloudPos = Obj("vertCloudPos", cam, 0, 14).transform;
        gm.diagCloudPos = Obj("diagCloudPos", cam, 10, 14).transform;

        // intro: the start cloud carries the player in
        gm.startCloudSprite = Obj("Start Cloud", null, -13, -1);
        gm.cloudface = Obj("cloudface", gm.startCloudSprite.transform);
        gm.cloudface.AddComponent<SpriteRenderer>().sprite = new Sprite("startface");
        gm.cloudsprite = new Sprite("cloudface");
        gm.startPos = Obj("Start Position", null, 2, -1).transform;

        // the player
        var playerObj = Obj("Player", gm.startCloudSprite.transform, 0, 1.5f, "Player");
        // The player begins as a child of the start cloud, so it moves with the cloud during the
        // intro.
        var player = playerObj.AddComponent<playerController>();
        var body = playerObj.AddComponent<Rigidbody2D>();
        // Kinematic, with a gravity scale of 3 that the body keeps.
        body.bodyType = RigidbodyType2D.Kinematic;
        body.gravityScale = 3;
        Box(playerObj, 1, 1, false);
        playerObj.AddComponent<Animator>();
        playerObj.AddComponent<SpriteRenderer>();
        player.speed = 0.15f;
        player.cloudSpeed = 0.25f;
        player.jumpTakeOffSpeed = 60;
        player.jumpTime = 0.3f;
        player.jumpSound = Clip("jump");
        player.hitSound = Clip("hit");
        // Half a unit below the player's centre, at the bottom edge of its 1 by 1 box; a thin 0.8
        // by 0.2 trigger for ground contact.
        player.groundChecker = Obj("groundChecker", playerObj.transform, 0, -0.5f);
        Box(player.groundChecker, 0.8f, 0.2f, true);
        // The magnet starts inactive; it is an 8 by 8 trigger around the player, tagged Magnet.
        player.magnetobj = Obj("Magnet", playerObj.transform, tag: "Magnet", active: false);
        player.magnetobj.AddComponent<magnetBehavior>();
        Box(player.magnetobj, 8, 8, true);
        player.warpobj = Obj("Warp", playerObj.transform, active: false);
        player.warpobj.AddComponent<Animator>();
        player.warpobj.AddComponent<SpriteRenderer>();
        var fallenCoin = Engine.Prefab(Obj("FallenCoin"));
        fallenCoin.AddComponent<SpriteRenderer>();
        player.fallenCoin = fallenCoin;

        // pools of platforms, coins and power-ups
        GameObject Platform(float width)
        {
            // Each platform prefab is tagged Ground, one unit high and of the given width, so
            // Ground() measures it from its box.
            var p = Engine.Prefab(Obj("Platform" + width, tag: "Ground"));
            Box(p, width, 1, false);
            p.AddComponent<platformDestroyer>();
            p.AddComponent<SpriteRenderer>();
            return p;
        }
        // Each pool gets its own object, holding a prefab and a count.
        objectPooler Pool(string name, GameObject prefab, int amount)
        {
            var pool = Obj(name).AddComponent<objectPooler>();
            pool.pooledObject = prefab;
            pool.pooledAmount = amount;
            return pool;
        }
        // Coins are triggers tagged Collectable; the amount is the value given to coinBehavior.
        GameObject Coin(string name, int amount)
        {
            var c = Engine.Prefab(Obj(name, tag: "Collectable"));
            var coin = c.AddComponent<coinBehavior>();
            coin.amount = amount;
            coin.coinsound = Clip("coin");
            Box(c, 1, 1, true);
            return c;
        }
        // Exactly one of mag and spd is set: true builds the magnet power-up, false the other.
        GameObject PowerUp(string name, bool magnet)
        {
            var p = Engine.Prefab(Obj(name, tag: "PowerUp"));
            var pup = p.AddComponent<powerUpBehavior>();
            pup.mag = magnet;
            pup.spd = !magnet;
            pup.powerUpSound = Clip("powerup");
            Box(p, 1, 1, true);
            return p;
        }

        // Starts at (20, -3), the height of the start platform.
        var platform = Obj("Platform Generator", null, 20, -3).AddComponent<platformGenerator>();
        platform.generationPoint = generationPoint;
        platform.coingenerationPoint = coinGenerationPoint;
        platform.distanceBetweenMin = 1; // gaps wider than the player: a run that never jumps falls
        platform.distanceBetweenMax = 3;
        // Two generation points 24 ahead of the camera, one at height 3 and one at -2.
        platform.genPoint = new[] { Obj("genPoint0", cam, 24, 3).transform, Obj("genPoint1", cam, 24, -2).transform };
        // Three platform widths, 4, 6 and 8, each pool with a count of 5.
        platform.theObjPools = new[] { Pool("Platform Pool 4", Platform(4), 5), Pool("Platform Pool 6", Platform(6), 5), Pool("Platform Pool 8", Platform(8), 5) };
        // New platforms stay between these two heights, -1 and -4, with a height change limit of
        // 0.8.
        platform.maxHeightPoint = Obj("Max Height Point", null, 0, -1).transform;
        platform.minHeightPoint = Obj("Min Height Point", null, 0, -4).transform;
        platform.maxHeightChange = 0.8f;
        platform.randomCoinThreshold = 30;
        platform.randomCoinThreshold2 = 70;
        platform.randomCoinThreshold3 = 40;
        platform.startCloud = Obj("Start Platform", null, 10, -3, "Ground");
        // A box 20 wide centred at x 10 spans 0 to 20, with its top at -3 + 0.5 = -2.5, so the
        // ground watch shows it as 0.00..20.00@-2.50.
        Box(platform.startCloud, 20, 1, false);
        platform.startCloud.AddComponent<platformDestroyer>();
        var dock = Obj("DockPoint", platform.startCloud.transform, -7, 6, "DockPoint"); // high: where the ride ends, the cloud stays clear of the restart point
        Box(dock, 30, 30, true).offset = new Vector2(-6, 0); // the cloud docks from 20 m before the level's end

        var coins = Obj("Coin Generator").AddComponent<CoinGenerator>();
        // Three coin pools; the gold coin is worth 5, the others 1.
        coins.coinPool = new[] { Pool("Coin Pool", Coin("Coin", 1), 20), Pool("Coin Pool 2", Coin("Coin2", 1), 5), Pool("Gold Coin Pool", Coin("GoldCoin", 5), 5) };
        coins.distanceBetweenCoins = 1;
        var powers = Obj("Power Generator").AddComponent<powerGenerator>();
        // Two power-up pools of 2 each: magnet and the non-magnet kind.
        powers.powerUpPool = new[] { Pool("Magnet Pool", PowerUp("MagnetPowerUp", true), 2), Pool("Warp Pool", PowerUp("WarpPowerUp", false), 2) };
        var clouds = Obj("Cloud Generator").AddComponent<cloudGenerator>();
        clouds.cloudPool = Pool("Cloud Pool", Engine.Prefab(Obj("SkyCloud")), 3);
        clouds.distanceBetweenClouds = 3;

        // enemies: birds, the tornado spawner, the tracker and the enemy clouds
        GameObject Hazard(string name, string tag, Action<projectileBehavior> kind)
        {
            // A null kind builds a bird; otherwise a projectile with speed 0.3, whose kind action
            // sets its direction flag.
            var h = Engine.Prefab(Obj(name, tag: tag));
            Box(h, 1, 1, true);
            if (kind == null) h.AddComponent<birdBehavior>();
            else { var pb = h.AddComponent<projectileBehavior>(); pb.speed = 0.3f; kind(pb); }
            return h;
        }
        // Each spawner is a camera child 26 ahead, so it keeps pace with the view.
        birdSpawner Spawner(string name, GameObject prefab, bool active)
        {
            var s = Obj(name, cam, 26, 0, active: active).AddComponent<birdSpawner>();
            s.obj = new[] { prefab };
            s.rate = 0.1f;
            s.maxTime = 1;
            return s;
        }
        Spawner("Bird Spawner", Hazard("Bird", "Hazard", null), true);
        // The tornado spawner starts inactive; the game master holds its object.
        gm.tornadoSpawner = Spawner("Tornado Spawner", Hazard("Tornado", "Hazard", null), false).gameObject;
        // The tracker starts at the origin and moves 0.05 a frame toward the player's height.
        gm.track = Obj("Tracker", null, 0, 0).AddComponent<tracker>();
        gm.track.speed = 0.05f;
        // Every enemy cloud fires its projectile with rate 1 and maxTime 3; the kind action sets
        // the matching direction flag on the cloud.
        GameObject Enemy(string name, GameObject projectile, Action<enemyCloudBehavior> kind)
        {
            var e = Engine.Prefab(Obj(name));
            var ecb = e.AddComponent<enemyCloudBehavior>();
            ecb.projectile = projectile;
            ecb.rate = 1;
            ecb.maxTime = 3;
            e.AddComponent<Animation>().clip = "cloudanim";
            e.AddComponent<SpriteRenderer>();
            kind(ecb);
            return e;
        }
        // Rain alone is tagged "Rain"; the other projectiles are tagged "Hazard", and the hazards
        // watch lists both.
        gm.enemyCloud = new[]
        {
            Enemy("RainCloud", Hazard("Rain", "Rain", p => p.vert = true), c => c.vert = true),
            Enemy("DarkRainCloud", Hazard("DarkRain", "Hazard", p => p.vert = true), c => c.vert = true),
            Enemy("DiagonalCloud", Hazard("DiagonalBolt", "Hazard", p => p.diagonal = true), c => c.diag = true),
            Enemy("MeteorCloud", Hazard("Meteor", "Hazard", p => p.meteor = true), c => c.meteorcloud = true),
            Enemy("LightningCloud", Hazard("Lightning", "Hazard", p => p.hor = true), c => c.hor = true),
            Enemy("LightningCloud2", Hazard("Lightning2", "Hazard", p => p.hor = true), c => c.hor = true),
        };

        // UI
        var canvas = Obj("Canvas").transform;
        Btn("PauseButton", canvas, gm.pauseBtn);
        player.jumpBtn = Btn("JumpButton", canvas);
        // The jump button has no click listener; jumping runs through this pointer entry, which
        // Program's hold and release call.
        pointers.Add((player.jumpBtn.gameObject, player.jumpOn, player.jumpOff));
        score.distanceText = Label("Distance", canvas, "0m");
        score.coinCountText = Label("Coins", canvas, "0");
        score.newDistanceText = Label("NewBest", canvas, "New Best Distance!", false);
        gm.notification = Label("Notification", canvas, active: false);
        gm.cloudNotification = Label("CloudNotification", canvas, active: false);
        gm.levelNotification = Label("LevelNotification", canvas, active: false);
        var icon = Obj("PowerUpIcon", canvas);
        icon.AddComponent<Image>();
        // The icon sprites, in this order: none, magnet and warp.
        icon.AddComponent<powerUp>().powerUpIcon = Sprites("none", "magnet", "warp");

        // the cloud to ride, its joystick and touch area
        var cloud = Obj("Cloud", null, 0, 0, "CloudMobile", false).AddComponent<cloudMobileBehavior>();
        // The riding cloud is a 3 by 2 kinematic trigger, tagged CloudMobile, and starts inactive.
        Box(cloud.gameObject, 3, 2, true);
        cloud.gameObject.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        cloud.dockPoint = dock;
        cloud.cloudSprite = Obj("CloudSprite", cloud.transform);
        Obj("CloudPart", cloud.cloudSprite.transform).AddComponent<SpriteRenderer>();
        cloud.faceSprite = Obj("Face", cloud.transform).AddComponent<SpriteRenderer>();
        cloud.face = Sprites("cloud happy", "cloud riding", "cloud hurt");
        // The cloud shares the player's warp object.
        cloud.warpobj = player.warpobj;
        cloud.warpSound = Clip("warp");
        // The joystick starts inactive, at the stick point with the stick radius, so Program's
        // stick offsets map to directions from -1 to 1.
        var joystick = Obj("Joystick", canvas, StickX, StickY, active: false).AddComponent<VJHandler>();
        joystick.radius = StickRadius;
        cloud.jsMovement = joystick;
        // The game master and the cloud hold the same touch object, and it starts inactive;
        // Program's touch command fails until it shows.
        gm.touchArea = cloud.touchobj = Btn("TouchArea", canvas, cloud.touchInput).gameObject;
        gm.touchArea.SetActive(false);
        platform.cloud = cloud;

        // menus
        gm.pauseMenu = Obj("PauseMenu", canvas, active: false);
        gm.Return = Btn("Return", gm.pauseMenu.transform);
        gm.titlemenu = Btn("TitleMenu", gm.pauseMenu.transform);
        gm.Settings = Btn("Settings", gm.pauseMenu.transform);
        gm.settingsMenu = Obj("SettingsMenu", canvas, active: false);
        gm.hintToggle = Obj("Hints", gm.settingsMenu.transform).AddComponent<Toggle>();
        // The toggle's new value is ignored; gm.hints is called on every change.
        gm.hintToggle.onValueChanged.AddListener(on => gm.hints());
        gm.SettingsReturn = Btn("SettingsReturn", gm.settingsMenu.transform);
        aud.musicSlider = Slide("MusicSlider", gm.settingsMenu.transform);
        aud.soundeffslider = Slide("EffectSlider", gm.settingsMenu.transform);
        gm.GameoverMenu = Obj("GameoverMenu", canvas, active: false);
        gm.Restart = Btn("Restart", gm.GameoverMenu.transform);
        gm.reviveBtn = Btn("Revive", gm.GameoverMenu.transform, gm.revivePlayer);
        // Revive starts not interactable, and Program's click skips such buttons.
        gm.reviveBtn.interactable = false;
        gm.gameOverHint = Label("GameOverHint", gm.GameoverMenu.transform);
        gm.bestdis = Label("BestDistance", gm.GameoverMenu.transform);
        gm.Admenu = Obj("Admenu", canvas, active: false);
        Btn("WatchAd", gm.Admenu.transform, gm.watchedAd);
        Btn("ExitAd", gm.Admenu.transform, gm.exitAd);

        Obj("EventSystem").AddComponent<EventSystem>();
        // Reports "gone" once the player is inactive in the hierarchy.
        Watch("player", () => playerObj.activeInHierarchy ? playerObj.transform.position.ToString() : "gone");
        Watch("distance", () => score.distanceText.text);
        Watch("coins", () => score.coinCountText.text);
        // The level number is shown one-based.
        Watch("level", () => (gm.levelNum + 1).ToString());
        Watch("ride", () => gm.rideCloud.ToString());
        Watch("death", () => gm.death.ToString());
        Watch("pause", () => gm.pause.ToString());
        Watch("speed", () => player.speed.ToString("0.0000"));
        Watch("music", () => aud.music == null ? null : aud.music.volume.ToString("0.00"));
        // Lists the active canvas children, leaving out text labels and the three always-present
        // controls, so only the menus and the touch area appear.
        Watch("show", () => string.Join(",", canvas.Cast<Transform>().Select(t => t.gameObject).Where(o => o.activeSelf && o.GetComponent<Text>() == null
            && !new[] { "PauseButton", "JumpButton", "PowerUpIcon" }.Contains(o.name)).Select(o => o.name)));
        foreach (var text in new[] { gm.notification, gm.cloudNotification, gm.levelNotification, gm.gameOverHint, gm.bestdis })
            Watch(text.name, Shown(text.gameObject, () => "\"" + text.text.Replace("\n", " ") + "\""));
        // Hazards within 24 of the camera's x, with "(Clone)" stripped from their names.
        Watch("hazards", () => string.Join(",", Engine.Objects.Where(o => (o.tag == "Hazard" || o.tag == "Rain") && o.activeInHierarchy
            && Math.Abs(o.transform.position.x - cam.position.x) < 24).Select(o => o.name.Replace("(Clone)", "") + (Vector2)o.transform.position)));
        // the ground from just behind the player to the right edge of the view
        Watch("ground", () => string.Join(",", Ground().Where(g => g.right > playerObj.transform.position.x - 1 && g.left < view.ScreenToWorldPoint(new Vector3(view.pixelWidth, 0, 0)).x)
            .Select(g => $"{g.left:0.00}..{g.right:0.00}@{g.top:0.00}")));
        // Active objects under the camera whose names contain "Cloud(Clone)" or "Spawner".
        Watch("enemies", () => string.Join(",", Active(cam).Where(n => n.Contains("Cloud(Clone)") || n.Contains("Spawner"))));
    }
}
