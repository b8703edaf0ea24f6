// The scene, built in code as the engine's scene file would hold it: every object the scripts
// reference, wired, with blank sprites. It is built under an inactive root that is switched on once
// wired, as a scene load wakes its objects after their fields are set.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using com.ralvetro.services.PushNotificationService;
using UnityApp.Foundation;
using UnityApp.Store;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Scene
{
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
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>
    /// Presses the visible button, shop tile or language of that name, as a finger would.
    /// </summary>
    public static bool Click(string name)
    {
        var button = Engine.Active<UnityEngine.UI.Button>().LastOrDefault(b => b.name == name && Visible(b.transform));
        if (button != null)
        {
            button.onClick.Invoke();
            return true;
        }
        var tile = Engine.Active<InventoryUiItem>().FirstOrDefault(t => t.name == name);
        tile?.OnPointerClick(new PointerEventData());
        return tile != null;
    }

    /// <summary>
    /// Shrunk to nothing or slid off the screen counts as hidden.
    /// </summary>
    public static bool Visible(Transform t)
    {
        for (; t != null; t = t.parent)
        {
            if (t.localScale.x == 0 || (t is RectTransform rect && System.Math.Abs(rect.anchoredPosition.x) >= 600))
            {
                return false;
            }
        }
        return true;
    }

    public static Scene Build()
    {
        var s = new Scene();
        s.root = new GameObject("scene");
        s.root.SetActive(false);
        Transform root = s.root.transform;

        var app = Add<AppController>("app", root);
        var characterStore = Add<CharacterStore>("characters", root);
        s.characters = characterStore;
        var colors = new[] { new Color(1, 1, 1), new Color(1, 0.5f, 0.5f), new Color(0.5f, 1, 0.5f), new Color(0.5f, 0.5f, 1) };
        string[] names = { "classic", "red", "green", "blue" };
        int[] prices = { 0, 25, 50, 100 };
        characterStore.characters = names.Select((n, i) => new Character { id = n, sprite = new Sprite(n, 0.6f, 0.6f), color = colors[i], pitch = 1 + i * 0.1f, price = prices[i] }).ToList();
        app.characterStore = characterStore;
        app.sounds = new[] { "button_sound", "celebration_sound", "not_enough_sound" }.Select(n => Add<AudioSource>(n, root)).ToArray();
        app.music = Add<AudioSource>("music", root);

        // The camera, with the dead zone along its bottom.
        s.camera = Add<Camera>("camera", root, 0, 0);
        s.camera.transform.localPosition = new Vector3(0, 0, -10);
        var follow = s.camera.gameObject.AddComponent<SmoothFollow>();
        follow.dampTime = 3;
        Box(Make("dead_zone", s.camera.transform, 0, -6, DEAD_ZONE), 20, 1);

        // The world: backgrounds, parallax, trees, platforms and the player.
        Transform world = Make("world", root).transform;
        var themes = Make("themes", world).AddComponent<Themes>();
        themes.themes = new[] { "day", "night" }.Select(n => new Theme { background = new Sprite(n + "_background", 6, 10), foreground = new Sprite(n + "_foreground", 6, 2), platform = new Sprite(n + "_platform", 1.6f, 0.4f) }).ToArray();
        s.backgrounds = Add<BackgroundManager>("backgrounds", world);
        RendererObject Background(string name)
        {
            var piece = Add<RendererObject>(name, s.backgrounds.transform);
            piece.spriteRenderer = Renderer(piece.gameObject, themes.themes[0].background);
            return piece;
        }
        s.backgrounds.@base = Background("background_0");
        s.backgrounds.pieces = new[] { Background("background_1"), Background("background_2") };
        var parallax = Add<Parallaxer>("parallax", world);
        parallax.layers = new[] { Make("hills", parallax.transform, 0, -3).transform, Make("clouds", parallax.transform, 0, 3).transform };
        parallax.rates = new[] { 0.6f, 0.8f };
        var trees = Add<Trees>("trees", world);
        trees.trees = new[] { -2.4f, 2.4f }.Select(x => Add<Tree>("tree", trees.transform, x, -4)).ToArray();
        foreach (var tree in trees.trees)
        {
            tree.frequency = 1;
            tree.distance = 5;
        }

        s.factory = Add<PlatformFactory>("platforms", world);
        s.factory.themes = themes;
        s.factory.backgroundManager = s.backgrounds;
        s.basePlatform = MakePlatform("base_platform", world, themes.themes[0].platform, -2, -3);
        s.basePlatform.side = Direction.Left;
        s.factory.basePlatfrom = s.basePlatform;
        s.factory.platforms = Enumerable.Range(0, 7).Select(i => MakePlatform("platform_" + i, world, themes.themes[0].platform, 0, 0)).ToArray();

        s.player = MakePlayer(world, s.basePlatform);

        // The interface.
        var canvas = Ui("canvas", root).gameObject.AddComponent<Canvas>();
        var ui = Add<UiManager>("ui", root);
        s.menu = Ui("menu", canvas.transform, false).gameObject.AddComponent<MenuUi>();
        ui.views = new UiView[] { s.menu };
        s.gameplay = MakeGameplay(canvas.transform, s.player);
        var tutorial = Ui("tutorial_panel", canvas.transform, false).gameObject.AddComponent<Panel>();
        Label("tutorial_text", tutorial.transform, "Tap to jump from platform to platform.");
        Button("tutorial_close", tutorial.transform, tutorial.Close, "OK");
        s.settings = MakeSettings(canvas.transform, s.menu, app.music, out LocalePanel locale);
        var moreGames = MakeMoreGames(canvas.transform);
        s.shop = MakeShop(canvas.transform, characterStore.characters);
        MakeMenu(s.menu, canvas, s, parallax, follow, tutorial, new Panel[] { tutorial, s.settings, locale, moreGames, s.shop }, colors);
        MakeModals(canvas.transform);
        app.newUpdateInfo = MakeUpdateInfo(canvas.transform);
        MakePush(canvas.transform);

        s.root.SetActive(true);
        return s;
    }

    static Platform MakePlatform(string name, Transform parent, Sprite sprite, float x, float y)
    {
        var go = Make(name, parent, x, y, PLATFORM_HIT);
        var platform = go.AddComponent<Platform>();
        platform.spriteRenderer = Renderer(go, sprite);
        Box(go, 1.6f, 0.4f);
        platform.pointSensor = Make("point_sensor", go.transform, 0, 0.5f);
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
        Box(Make("landing", Make("top", go.transform).transform, 0, 0, LANDING), 1.6f, 0.4f);
        foreach (var item in new Component[] { platform.ruby, platform.shield, platform.spring, platform.wing, platform.spike, platform.enemy })
        {
            item.gameObject.SetActive(false);
        }
        return platform;
    }

    static Player MakePlayer(Transform world, Platform basePlatform)
    {
        var go = Make("player", world, basePlatform.transform.localPosition.x, basePlatform.transform.localPosition.y + 0.4f);
        var player = go.AddComponent<Player>();
        player.parent = world;
        player.basePlatform = basePlatform;
        player.rb = go.AddComponent<Rigidbody2D>();
        player.rb.mass = 5.7f;
        player.rb.isKinematic = true;
        player.collider2d = Box(go, 0.6f, 0.6f);
        player.sprite = Renderer(go, new Sprite("player", 0.6f, 0.6f));
        player.animator = go.AddComponent<Animator>();
        player.velocity = new Vector2(42.5f, 102.6f);
        player.torque = 5;
        player.color = new Color(1, 1, 1);
        player.pitch = 1;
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
        player.destroyParticle = Add<ParticleSystem>("destroy_particle", world);
        player.wingParticle = Add<ParticleSystem>("wing_particle", world);
        player.enemyDestroyParticle = Add<ParticleSystem>("enemy_destroy_particle", world);
        player.rubyParticle = Add<ParticleSystem>("ruby_particle", world);
        return player;
    }

    static GameplayPanel MakeGameplay(Transform canvas, Player player)
    {
        var gameplay = Ui("gameplay_panel", canvas, false).gameObject.AddComponent<GameplayPanel>();
        gameplay.player = player;
        gameplay.scoreText = Label("gameplay_score", gameplay.transform);
        gameplay.tapToPlay = Label("tap_to_play", gameplay.transform, "Tap to play").gameObject.AddComponent<TapToPlay>();
        return gameplay;
    }

    static void MakeMenu(MenuUi menu, Canvas canvas, Scene s, Parallaxer parallax, SmoothFollow follow, Panel tutorial, Panel[] panels, Color[] colors)
    {
        Transform t = menu.transform;
        menu.tutorialPanel = tutorial;
        menu.panels = panels;
        menu.gameplayPanel = s.gameplay;
        menu.parallaxer = parallax;
        menu.player = s.player;
        menu.platformFactory = s.factory;
        menu.backgroundManager = s.backgrounds;
        menu.smoothFollow = follow;
        menu.mainCanvas = canvas;
        menu.mainCamera = s.camera;
        menu.colors = colors;
        menu.objects = new GameObject[0];
        menu.logoRect = Ui("logo", t);
        menu.playButtonRect = (RectTransform)Button("play", t, () => menu.Play(), "Play").transform;
        menu.playButtonAnimator = menu.playButtonRect.gameObject.AddComponent<Animator>();
        menu.scoreInfoRect = Ui("score_info", t);
        menu.score = Label("score", menu.scoreInfoRect);
        menu.bestScore = Label("best", menu.scoreInfoRect);
        menu.bestScoreCelebration = Ui("celebration", t);
        menu.bestScoreCelebrationText = Label("celebration_text", menu.bestScoreCelebration);
        menu.bestScoreCelebrationParticles = Add<ParticleSystem>("celebration_particles", t);
        menu.balanceInfoRect = Ui("balance_info", t);
        menu.balance = Label("balance", menu.balanceInfoRect);
        menu.layoutButtons = Ui("layout_buttons", t);
        var layout = new[]
        {
            Button("settings", menu.layoutButtons, panels[1].Open, "Settings"),
            Button("shop", menu.layoutButtons, panels[4].Open, "Shop"),
            Button("more_games", menu.layoutButtons, panels[3].Open),
        };
        menu.moregameText = Label("more_games_label", layout[2].transform);
        menu.layoutButtonAnimators = layout.Select(b => b.AddComponent<Animator>()).ToArray();

        var gift = Ui("gift", t).gameObject.AddComponent<GiftOffer>();
        gift.config = new GiftConfig();
        RectTransform left = Ui("left_gift", gift.transform), right = Ui("right_gift", gift.transform);
        Set(gift, "leftGiftButtonRect", left);
        Set(gift, "rightGiftButtonRect", right);
        gift.oneTimeGiftButton = Button("one_time_gift", left, gift.GiveOneTimeGift).GetComponent<Image>();
        gift.periodicGiftButton = Button("periodic_gift", left, gift.GivePeriodicCoinGift).GetComponent<Image>();
        gift.videoGiftButton = Button("video_gift", left, gift.GiveVideoCoinGift).GetComponent<Image>();
        gift.randomCharButton = Button("random_character_gift", right, gift.GiveRandomCharacter).GetComponent<Image>();
        gift.randomCharImage = Ui("random_character", right).gameObject.AddComponent<Image>();
        gift.freeGiftParticle = Add<ParticleSystem>("gift_particles", gift.transform);
        gift.randomCharParticle = Add<ParticleSystem>("random_character_particles", gift.transform);
        gift.freeGiftBoxSprite = new Sprite("gift_box", 1, 1);
        gift.randCharGiftBoxSprite = new Sprite("character_box", 1, 1);
        gift.giftOpenSprite = new Sprite("gift_open", 1, 1);
        gift.oneTimeGiftCoinSprite = gift.periodicGiftCoinSprite = gift.videoGiftCoinSprite = new Sprite("coins", 1, 1);
        gift.videoGiftButtonSprite = new Sprite("video", 1, 1);
        menu.giftOffer = gift;

        var revive = Button("revive", t, () => menu.Play(true)).AddComponent<PeriodicRevivalButton>();
        revive.buttonText = Label("revive_label", revive.transform);
        revive.coinIcon = Ui("revive_coin", revive.transform).gameObject;
        revive.videoIcon = Ui("revive_video", revive.transform).gameObject;
        menu.periodicRevivalButton = revive;
    }

    static SettingsPanel MakeSettings(Transform canvas, MenuUi menu, AudioSource music, out LocalePanel locale)
    {
        var settings = Ui("settings_panel", canvas, false).gameObject.AddComponent<SettingsPanel>();
        Transform t = settings.transform;
        settings.soundOnSprite = new Sprite("sound_on", 1, 1);
        settings.soundOffSprite = new Sprite("sound_off", 1, 1);
        settings.soundButton = Button("sound", t, settings.ToggleSound).GetComponent<Image>();
        settings.bgSound = music;
        settings.statsText = Label("stats_label", Button("leaderboard", t, settings.ShowLeaderboardUi).transform);
        Button("achievements", t, settings.ShowAchievementUi, "Achievements");
        settings.tutorialText = Label("tutorial_label", Button("tutorial", t, menu.PlayTutorial).transform);
        Button("rate", t, settings.Rate, "Rate");
        Button("like", t, settings.FBLike, "Like");
        Button("share", t, settings.Share, "Share");
        Button("settings_close", t, settings.Close, "Close");

        locale = Ui("locale_panel", canvas, false).gameObject.AddComponent<LocalePanel>();
        LocalePanel panel = locale;
        settings.languageText = Label("language_label", Button("language", t, panel.Open).transform);
        locale.title = Label("locale_title", locale.transform);
        locale.selectSprite = new Sprite("selected", 1, 1);
        locale.deselectSprite = new Sprite("not_selected", 1, 1);
        locale.orangeColor = new Color(1, 0.6f, 0);
        locale.blackColor = new Color(0, 0, 0);
        locale.buttons = new List<LocaleButton>();
        foreach (var (code, text) in new[] { ("en", "English"), ("es", "Español") })
        {
            var go = Button(code, locale.transform, null);
            var button = go.AddComponent<LocaleButton>();
            go.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(button.OnClick);
            button.locale = code;
            button.image = go.GetComponent<Image>();
            button.label = Label(code + "_label", go.transform, text);
            locale.buttons.Add(button);
        }
        Button("locale_close", locale.transform, locale.Close, "Close");
        return settings;
    }

    static MoreGamePanel MakeMoreGames(Transform canvas)
    {
        var panel = Ui("more_games_panel", canvas, false).gameObject.AddComponent<MoreGamePanel>();
        panel.title = Label("more_games_title", panel.transform);
        panel.scrollRect = panel.gameObject.AddComponent<ScrollRect>();
        panel.holder = Ui("holder", panel.transform);
        Button("open_more_games", panel.holder, panel.OpenMoreGames, "See all");
        Button("more_games_close", panel.transform, panel.Close, "Close");
        return panel;
    }

    static PurchasePanel MakeShop(Transform canvas, List<Character> characters)
    {
        var shop = Ui("shop_panel", canvas, false).gameObject.AddComponent<PurchasePanel>();
        shop.lockSprite = new Sprite("locked", 1, 1);
        shop.unlockSprite = new Sprite("unlocked", 1, 1);
        shop.selectSprite = new Sprite("selected", 1, 1);
        RectTransform list = Ui("tiles", shop.transform);
        shop.items = characters.Select((c, i) =>
        {
            var tile = Ui(c.id, list).gameObject.AddComponent<InventoryUiItem>();
            tile.index = i;
            tile.id = c.id;
            tile.parent = list;
            tile.parentRect = list;
            tile.nameText = Label(c.id + "_name", tile.transform, c.id);
            tile.selectionImage = Ui(c.id + "_frame", tile.transform).gameObject.AddComponent<Image>();
            tile.itemImage = Ui(c.id + "_image", tile.transform).gameObject.AddComponent<Image>();
            tile.itemImage.sprite = c.sprite;
            tile.priceInfo = Label(c.id + "_price", tile.transform, c.price + " coins").gameObject;
            tile.lockBg = Ui(c.id + "_lock", tile.transform).gameObject;
            tile.animator = tile.gameObject.AddComponent<Animator>();
            return tile;
        }).ToArray();
        Button("shop_close", shop.transform, shop.Close, "Close");
        return shop;
    }

    static void MakeModals(Transform canvas)
    {
        var modals = Ui("modals", canvas).gameObject.AddComponent<ModalManager>();
        modals.modal = Ui("modal", modals.transform, false).gameObject;
        modals.title = Label("modal_title", modals.modal.transform);
        modals.message = Label("modal_message", modals.modal.transform);
        Button("modal_ok", modals.modal.transform, modals.Ok, "OK");
        modals.cancelButton = Button("modal_cancel", modals.modal.transform, modals.Cancel, "Cancel");
        modals.loader = Label("loader", modals.transform, "Loading...").gameObject;
        modals.loader.SetActive(false);
    }

    static NewUpdateInfo MakeUpdateInfo(Transform canvas)
    {
        var info = Ui("update", canvas).gameObject.AddComponent<NewUpdateInfo>();
        info.UpdateInfo = Ui("update_info", info.transform, false).gameObject;
        info.UpdatePanel = Ui("update_panel", info.UpdateInfo.transform).gameObject;
        info.newupdateText = Label("update_title", info.UpdatePanel.transform);
        info.newCharacterText = Label("update_message", info.UpdatePanel.transform);
        Button("update_close", info.UpdatePanel.transform, info.CloseUpdateInfo, "OK");
        return info;
    }

    static void MakePush(Transform canvas)
    {
        var push = Ui("push", canvas).gameObject.AddComponent<PushNotification>();
        var components = Ui("push_popup", push.transform);
        Set(push, "components", components.gameObject);
        Set(push, "componentRect", components);
        Set(push, "UITitle", Label("push_title", components));
        Set(push, "UIMessage", Label("push_message", components));
        Button("push_close", components, push.HideNotification, "OK");
        Set(push, "giftBox", Ui("push_gift", components).gameObject);
        var background = Ui("push_background", push.transform);
        Set(push, "background", background.gameObject);
        Set(push, "blackLayerRend", Ui("push_shade", background).gameObject.AddComponent<Image>());
        Set(push, "lightRend", Ui("push_light", background).gameObject.AddComponent<Image>());
    }
}
