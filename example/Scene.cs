// The scene, built in code as the engine's scene file would hold it: every object the scripts
// reference, wired, with blank sprites. It is built under an inactive root that is switched on once
// wired, as a scene load wakes its objects after their fields are set.
using System.Linq;
using System.Reflection;
using com.ralvetro.services.PushNotificationService;
using UnityApp.Foundation;
using UnityApp.Store;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class Scene
{
    /// <summary>
    /// Layer numbers given to the colliding objects built below, one per kind of pickup, hazard or
    /// sensor; Make and Add take them as their last argument.
    /// </summary>
    public const int RUBY = 9, LANDING = 10, DEAD_ZONE = 11, SPRING = 12, WING = 16, SHIELD = 17, ENEMY = 18, PLATFORM_HIT = 20, SPIKE = 22;

    public GameObject root;
    public Camera camera;
    public Player player;
    public Platform basePlatform;
    public PlatformFactory factory;
    public BackgroundManager backgrounds;
    public MenuUi menu;
    public GameplayPanel gameplay;
    public CharacterStore characters;
    public SettingsPanel settings;
    public PurchasePanel shop;
    public GameObject modal;
    public GameObject pushPopup;
    public GameObject updateInfo;

    /// <summary>
    /// Set by Build and read by Top, so Build has to run before Top, Shown or Click.
    /// </summary>
    static Scene current;

    /// <summary>
    /// Parents first, then sets the local position, so x and y are relative to the parent; z is
    /// always 0 and the layer defaults to 0.
    /// </summary>
    static GameObject Make(string name, Transform parent, float x = 0, float y = 0, int layer = 0)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        go.transform.localPosition = new Vector3(x, y, 0);
        go.layer = layer;
        return go;
    }

    static T Add<T>(string name, Transform parent, float x = 0, float y = 0, int layer = 0) where T : Component
    {
        return Make(name, parent, x, y, layer).AddComponent<T>();
    }

    static BoxCollider2D Box(GameObject go, float width, float height)
    {
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        return box;
    }

    static SpriteRenderer Renderer(GameObject go, Sprite sprite)
    {
        var renderer = go.AddComponent<SpriteRenderer>();
        renderer.sprite = sprite;
        return renderer;
    }

    /// <summary>
    /// The RectTransform is requested when the object is created, which is what makes the cast on
    /// return valid; active lets panels start hidden.
    /// </summary>
    static RectTransform Ui(string name, Transform parent, bool active = true)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent);
        go.SetActive(active);
        return (RectTransform)go.transform;
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        var label = Ui(name, parent).gameObject.AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// A null click adds no listener, for callers that attach their own. A text adds a child label
    /// named after the button plus _label, which Print shows indented under it.
    /// </summary>
    static GameObject Button(string name, Transform parent, UnityAction click, string text = null)
    {
        var rect = Ui(name, parent);
        rect.gameObject.AddComponent<Image>();
        var button = rect.gameObject.AddComponent<UnityEngine.UI.Button>();
        if (click != null)
        {
            button.onClick.AddListener(click);
        }
        if (text != null)
        {
            Label(name + "_label", rect, text);
        }
        return rect.gameObject;
    }

    /// <summary>
    /// Sets a field the engine's serializer would fill, private ones included.
    /// </summary>
    static void Set(object target, string field, object value)
    {
        // A field name that does not exist makes GetField return null, so the call throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>
    /// Presses the button, shop tile or language of that name on the layer a touch reaches.
    /// </summary>
    public static bool Click(string name)
    {
        // A shown button takes precedence over a shop tile of the same name; among several shown
        // matches, the first in Engine.Active order wins.
        var button = Engine.Active<UnityEngine.UI.Button>().FirstOrDefault(b => b.name == name && Shown(b.transform));
        if (button != null)
        {
            button.onClick.Invoke();
            return true;
        }
        var tile = Engine.Active<InventoryUiItem>().FirstOrDefault(t => t.name == name && Shown(t.transform));
        // Tiles carry no Button, so they get a pointer click with a fresh event instead.
        tile?.OnPointerClick(new PointerEventData());
        return tile != null;
    }

    /// <summary>
    /// The layer a touch reaches: the topmost pop-up, modal or panel, else the menu; nothing under
    /// the more-games overlay.
    /// </summary>
    public static Transform Top()
    {
        // The order of the checks is the stacking order: if the update info and a modal are both
        // open, the update info is the top.
        if (CrossPromotion.IsShowingMoreGames())
        {
            return null;
        }
        if (NewUpdateInfo.isOpen)
        {
            return current.updateInfo.transform;
        }
        if (PushNotification.isNotificationPopUpOpen)
        {
            return current.pushPopup.transform;
        }
        if (ModalManager.isOpenModal)
        {
            return current.modal.transform;
        }
        Panel panel = Panel.GetCurrentPanel();
        // As a Unity object, a null or destroyed panel converts to false, so the menu is the
        // fallback.
        return panel ? panel.transform : current.menu.transform;
    }

    /// <summary>
    /// On the top layer, and neither shrunk to nothing nor slid off the screen.
    /// </summary>
    public static bool Shown(Transform t)
    {
        // Walks from t up through its parents until it meets the top layer. Any node on the way
        // with x scale 0, or a RectTransform whose anchored x is 600 or more from centre, hides
        // it; a button under the menu whose parent sits at anchored x -700 is not shown. Leaving
        // the hierarchy without meeting the top also gives false.
        Transform top = Top();
        for (; t != null; t = t.parent)
        {
            if (t.localScale.x == 0 || (t is RectTransform rect && System.Math.Abs(rect.anchoredPosition.x) >= 600))
            {
                return false;
            }
            if (t == top)
            {
                return true;
            }
        }
        return false;
    }

    public static Scene Build()
    {
        var s = new Scene();
        current = s;
        s.root = new GameObject("scene");
        s.root.SetActive(false);
        Transform root = s.root.transform;

        var app = Add<AppController>("app", root);
        var characterStore = Add<CharacterStore>("characters", root);
        s.characters = characterStore;
        // Colours, names and prices are parallel by index: index 1 is red, 15 coins, pitch 1.1.
        // The same colour array goes to the menu.
        var colors = new[] { new Color(1, 1, 1), new Color(1, 0.5f, 0.5f), new Color(0.5f, 1, 0.5f), new Color(0.5f, 0.5f, 1) };
        string[] names = { "classic", "red", "green", "blue" };
        int[] prices = { 0, 15, 20, 25 };
        // Pitch rises by 0.1 per character, from classic at 1.0 up to blue at 1.3; each
        // character's sprite is 0.6 square, the size of the player's box.
        characterStore.characters = names.Select((n, i) => new Character { id = n, sprite = new Sprite(n, 0.6f, 0.6f), color = colors[i], pitch = 1 + i * 0.1f, price = prices[i] }).ToList();
        app.characterStore = characterStore;
        // Three audio sources in this order, each on its own object named after it.
        app.sounds = new[] { "button_sound", "celebration_sound", "not_enough_sound" }.Select(n => Add<AudioSource>(n, root)).ToArray();
        app.music = Add<AudioSource>("music", root);

        // The camera, with the dead zone along its bottom.
        s.camera = Add<Camera>("camera", root, 0, 0);
        // Add places objects at z 0, so the camera is moved to z -10, behind the world.
        s.camera.transform.localPosition = new Vector3(0, 0, -10);
        var follow = s.camera.gameObject.AddComponent<SmoothFollow>();
        follow.dampTime = 3;
        // A child of the camera, so the 20 by 1 box stays 6 units below it as it moves.
        Box(Make("dead_zone", s.camera.transform, 0, -6, DEAD_ZONE), 20, 1);

        // The world: backgrounds, parallax, trees, platforms and the player.
        Transform world = Make("world", root).transform;
        var themes = Make("themes", world).AddComponent<Themes>();
        themes.themes = new[] { "day", "night" }.Select(n => new Theme { background = new Sprite(n + "_background", 6, 10), foreground = new Sprite(n + "_foreground", 6, 2), platform = new Sprite(n + "_platform", 1.6f, 0.4f) }).ToArray();
        s.backgrounds = Add<BackgroundManager>("backgrounds", world);
        // Each background piece starts with the first theme's background sprite and sits under the
        // background manager.
        RendererObject Background(string name)
        {
            var piece = Add<RendererObject>(name, s.backgrounds.transform);
            piece.spriteRenderer = Renderer(piece.gameObject, themes.themes[0].background);
            return piece;
        }
        // The base piece is the bottom; Reset stacks the two other pieces above it in array order.
        s.backgrounds.@base = Background("background_0");
        s.backgrounds.pieces = new[] { Background("background_1"), Background("background_2") };
        var parallax = Add<Parallaxer>("parallax", world);
        parallax.layers = new[] { Make("hills", parallax.transform, 0, -3).transform, Make("clouds", parallax.transform, 0, 3).transform };
        // Rates pair with layers by index: hills 0.6, clouds 0.8.
        parallax.rates = new[] { 0.6f, 0.8f };
        var trees = Add<Trees>("trees", world);
        // Two trees, one on each side at x ±2.4, 4 units down, both with frequency 1 and distance
        // 5.
        trees.trees = new[] { -2.4f, 2.4f }.Select(x => Add<Tree>("tree", trees.transform, x, -4)).ToArray();
        foreach (var tree in trees.trees)
        {
            tree.frequency = 1;
            tree.distance = 5;
        }

        s.factory = Add<PlatformFactory>("platforms", world);
        s.factory.themes = themes;
        s.factory.backgroundManager = s.backgrounds;
        // The base platform sits left of centre at (-2, -3), matching Direction.Left, whose value
        // is the sign of x.
        s.basePlatform = MakePlatform("base_platform", world, themes.themes[0].platform, -2, -3);
        s.basePlatform.side = Direction.Left;
        s.factory.basePlatfrom = s.basePlatform;
        // Seven more platforms, all built at the origin; their placement is left to the factory.
        s.factory.platforms = Enumerable.Range(0, 7).Select(i => MakePlatform("platform_" + i, world, themes.themes[0].platform, 0, 0)).ToArray();

        // Built after the base platform because the player's start position is read from it.
        s.player = MakePlayer(world, s.basePlatform);

        // The interface.
        var canvas = Ui("canvas", root).gameObject.AddComponent<Canvas>();
        var ui = Add<UiManager>("ui", root);
        // The menu starts inactive, and it is the only view given to the UI manager.
        s.menu = Ui("menu", canvas.transform, false).gameObject.AddComponent<MenuUi>();
        ui.views = new UiView[] { s.menu };
        s.gameplay = MakeGameplay(canvas.transform, s.player);
        var tutorial = Ui("tutorial_panel", canvas.transform, false).gameObject.AddComponent<Panel>();
        Label("tutorial_text", tutorial.transform, "Tap to jump from platform to platform.");
        Button("tutorial_close", tutorial.transform, tutorial.Close, "OK");
        s.settings = MakeSettings(canvas.transform, s.menu, app.music, out LocalePanel locale);
        var moreGames = MakeMoreGames(canvas.transform);
        s.shop = MakeShop(canvas.transform, characterStore.characters);
        // The order of this array matters: MakeMenu wires the settings, shop and more-games
        // buttons to panels[1], panels[4] and panels[3].
        MakeMenu(s.menu, canvas, s, parallax, follow, tutorial, new Panel[] { tutorial, s.settings, locale, moreGames, s.shop }, colors);
        s.modal = MakeModals(canvas.transform);
        app.newUpdateInfo = MakeUpdateInfo(canvas.transform);
        // Top returns this inner object, not the NewUpdateInfo holder, while the update info is
        // open.
        s.updateInfo = app.newUpdateInfo.UpdateInfo;
        s.pushPopup = MakePush(canvas.transform);

        s.root.SetActive(true);
        return s;
    }

    static Platform MakePlatform(string name, Transform parent, Sprite sprite, float x, float y)
    {
        // Every platform carries one of each item, all switched off at the end, together with a
        // landing sensor and a point sensor above it.
        var go = Make(name, parent, x, y, PLATFORM_HIT);
        var platform = go.AddComponent<Platform>();
        platform.spriteRenderer = Renderer(go, sprite);
        Box(go, 1.6f, 0.4f);
        platform.pointSensor = Make("point_sensor", go.transform, 0, 0.5f);
        // The ruby gets a kinematic body, so it has a Rigidbody2D that gravity does not move.
        platform.ruby = Add<Ruby>("ruby", go.transform, 0, 0.45f, RUBY);
        platform.ruby.rb = platform.ruby.gameObject.AddComponent<Rigidbody2D>();
        platform.ruby.rb.isKinematic = true;
        Box(platform.ruby.gameObject, 0.3f, 0.3f);
        platform.shield = Add<Shield>("shield", go.transform, 0, 0.45f, SHIELD);
        platform.shield.collider2D = Box(platform.shield.gameObject, 0.3f, 0.3f);
        platform.spring = Add<Spring>("spring", go.transform, 0, 0.3f, SPRING);
        platform.spring.collider2d = Box(platform.spring.gameObject, 0.4f, 0.2f);
        platform.wing = Add<Wing>("wing", go.transform, 0, 1, WING);
        platform.wing.collider2D = Box(platform.wing.gameObject, 0.8f, 0.8f);
        platform.wing.leftT = Make("left", platform.wing.transform).transform;
        platform.wing.rightT = Make("right", platform.wing.transform).transform;
        platform.spike = Add<Spike>("spike", go.transform, 0.7f, 0.3f, SPIKE);
        platform.spike.collider2D = Box(platform.spike.gameObject, 0.2f, 0.2f);
        platform.enemy = Add<Enemy>("enemy", go.transform, 0.7f, 0.4f, ENEMY);
        platform.enemy.collider2D = Box(platform.enemy.gameObject, 0.4f, 0.4f);
        platform.enemy.speed = 0.3f;
        // The landing box has the same 1.6 by 0.4 size as the platform's own collider and sits
        // under a top child at the platform's origin.
        Box(Make("landing", Make("top", go.transform).transform, 0, 0, LANDING), 1.6f, 0.4f);
        foreach (var item in new Component[] { platform.ruby, platform.shield, platform.spring, platform.wing, platform.spike, platform.enemy })
        {
            item.gameObject.SetActive(false);
        }
        return platform;
    }

    static Player MakePlayer(Transform world, Platform basePlatform)
    {
        // Starts 0.4 above the base platform: with the base at (-2, -3), the player is at (-2,
        // -2.6).
        var go = Make("player", world, basePlatform.transform.localPosition.x, basePlatform.transform.localPosition.y + 0.4f);
        var player = go.AddComponent<Player>();
        player.parent = world;
        player.basePlatform = basePlatform;
        player.rb = go.AddComponent<Rigidbody2D>();
        // Kinematic as built, so gravity and forces do not move it.
        player.rb.mass = 5.7f;
        player.rb.isKinematic = true;
        player.collider2d = Box(go, 0.6f, 0.6f);
        player.sprite = Renderer(go, new Sprite("player", 0.6f, 0.6f));
        player.animator = go.AddComponent<Animator>();
        player.velocity = new Vector2(42.5f, 102.6f);
        player.torque = 5;
        player.color = new Color(1, 1, 1);
        player.pitch = 1;
        // The ray points sit at the lower corners, x ±0.25 and y -0.35, just under the 0.6 box's
        // bottom edge at -0.3.
        player.leftRayPoint = Make("left_ray", go.transform, -0.25f, -0.35f).transform;
        player.rightRayPoint = Make("right_ray", go.transform, 0.25f, -0.35f).transform;
        player.shieldBg = Make("shield_bg", go.transform).transform;
        Renderer(player.shieldBg.gameObject, new Sprite("shield_bg", 1, 1));
        player.wing = Add<Wing>("player_wing", go.transform);
        player.wing.collider2D = Box(player.wing.gameObject, 0.1f, 0.1f);
        player.wing.leftT = Make("left", player.wing.transform).transform;
        player.wing.rightT = Make("right", player.wing.transform).transform;
        player.wing.frequency = 10;
        player.wing.distance = 30;
        player.jumpSound = Add<AudioSource>("jump_sound", go.transform);
        player.springJumpSound = Add<AudioSource>("spring_sound", go.transform);
        player.wingJumpSound = Add<AudioSource>("wing_sound", go.transform);
        player.spikeGameoverSound = Add<AudioSource>("spike_sound", go.transform);
        player.gameoverSound = Add<AudioSource>("gameover_sound", go.transform);
        player.goldSound = Add<AudioSource>("gold_sound", go.transform);
        player.shieldSound = Add<AudioSource>("shield_sound", go.transform);
        player.enemyFallSound = Add<AudioSource>("enemy_fall_sound", go.transform);
        player.platfromHitSound = Add<AudioSource>("platform_hit_sound", go.transform);
        // The particle systems are children of the world, not the player, so they do not follow
        // the player's transform.
        player.destroyParticle = Add<ParticleSystem>("destroy_particle", world);
        player.wingParticle = Add<ParticleSystem>("wing_particle", world);
        player.enemyDestroyParticle = Add<ParticleSystem>("enemy_destroy_particle", world);
        player.rubyParticle = Add<ParticleSystem>("ruby_particle", world);
        return player;
    }
}
