// The interface part of the scene: the menu, the panels, the modal, the update and push pop-ups.
using System.Collections.Generic;
using System.Linq;
using com.ralvetro.services.PushNotificationService;
using UnityApp.Foundation;
using UnityApp.Store;
using UnityEngine;
using UnityEngine.UI;

public partial class Scene
{
    /// <summary>
    /// The gameplay panel starts hidden and holds an empty score label and a Tap to play label
    /// carrying TapToPlay.
    /// </summary>
    static GameplayPanel MakeGameplay(Transform canvas, Player player)
    {
        var gameplay = Ui("gameplay_panel", canvas, false).gameObject.AddComponent<GameplayPanel>();
        gameplay.player = player;
        gameplay.scoreText = Label("gameplay_score", gameplay.transform);
        gameplay.tapToPlay = Label("tap_to_play", gameplay.transform, "Tap to play").gameObject.AddComponent<TapToPlay>();
        return gameplay;
    }

    /// <summary>
    /// Hands the menu every object it refers to and builds its buttons, gift offer and revive
    /// button under it. The panels must come in the order Build gives, since the layout buttons
    /// pick them by index.
    /// </summary>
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
        // Play is called with no argument here and with true from the revive button below.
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
        // The indexes follow Build's panel array: 1 settings, 4 shop, 3 more games. The more-games
        // button gets no text; its label is created next and handed to the menu as moregameText.
        var layout = new[]
        {
            Button("settings", menu.layoutButtons, panels[1].Open, "Settings"),
            Button("shop", menu.layoutButtons, panels[4].Open, "Shop"),
            Button("more_games", menu.layoutButtons, panels[3].Open),
        };
        menu.moregameText = Label("more_games_label", layout[2].transform);
        // One Animator per layout button, in the same order as the buttons.
        menu.layoutButtonAnimators = layout.Select(b => b.AddComponent<Animator>()).ToArray();

        var gift = Ui("gift", t).gameObject.AddComponent<GiftOffer>();
        gift.config = new GiftConfig();
        RectTransform left = Ui("left_gift", gift.transform), right = Ui("right_gift", gift.transform);
        // The two gift button rects are private fields, so they are set by reflection before the
        // four gift buttons are placed in them.
        Set(gift, "leftGiftButtonRect", left);
        Set(gift, "rightGiftButtonRect", right);
        // Three coin-gift buttons go in the left rect and the character gift in the right; the
        // offer keeps each button's Image, not its Button.
        gift.oneTimeGiftButton = Button("one_time_gift", left, gift.GiveOneTimeGift, "Free gift").GetComponent<Image>();
        gift.periodicGiftButton = Button("periodic_gift", left, gift.GivePeriodicCoinGift, "Free gift").GetComponent<Image>();
        gift.videoGiftButton = Button("video_gift", left, gift.GiveVideoCoinGift, "Coins for a video").GetComponent<Image>();
        gift.randomCharButton = Button("random_character_gift", right, gift.GiveRandomCharacter, "Character gift").GetComponent<Image>();
        gift.randomCharImage = Ui("random_character", right).gameObject.AddComponent<Image>();
        gift.freeGiftParticle = Add<ParticleSystem>("gift_particles", gift.transform);
        gift.randomCharParticle = Add<ParticleSystem>("random_character_particles", gift.transform);
        gift.freeGiftBoxSprite = new Sprite("gift_box", 1, 1);
        gift.randCharGiftBoxSprite = new Sprite("character_box", 1, 1);
        gift.giftOpenSprite = new Sprite("gift_open", 1, 1);
        // One coins sprite is shared by all three coin-gift fields.
        gift.oneTimeGiftCoinSprite = gift.periodicGiftCoinSprite = gift.videoGiftCoinSprite = new Sprite("coins", 1, 1);
        gift.videoGiftButtonSprite = new Sprite("video", 1, 1);
        menu.giftOffer = gift;

        // Its label starts empty; the two icon labels carry fixed text.
        var revive = Button("revive", t, () => menu.Play(true)).AddComponent<PeriodicRevivalButton>();
        revive.buttonText = Label("revive_label", revive.transform);
        revive.coinIcon = Label("revive_coin", revive.transform, "for coins").gameObject;
        revive.videoIcon = Label("revive_video", revive.transform, "for a video").gameObject;
        menu.periodicRevivalButton = revive;
    }

    /// <summary>
    /// Builds the settings panel and, through locale, the language panel that its language button
    /// opens; both start hidden.
    /// </summary>
    static SettingsPanel MakeSettings(Transform canvas, MenuUi menu, AudioSource music, out LocalePanel locale)
    {
        var settings = Ui("settings_panel", canvas, false).gameObject.AddComponent<SettingsPanel>();
        Transform t = settings.transform;
        settings.soundOnSprite = new Sprite("sound_on", 1, 1);
        settings.soundOffSprite = new Sprite("sound_off", 1, 1);
        // The sound button has no label, so Print lists it by name with its Image's sprite name.
        settings.soundButton = Button("sound", t, settings.ToggleSound).GetComponent<Image>();
        settings.bgSound = music;
        // The stats and tutorial labels are children of their buttons, so Print shows them
        // indented under leaderboard and tutorial.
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
        // One button per language, named by its code, so click en or click es presses it.
        foreach (var (code, text) in new[] { ("en", "English"), ("es", "Español") })
        {
            // Created with no click, since its listeners need the LocaleButton added on the next
            // lines.
            var go = Button(code, locale.transform, null);
            var button = go.AddComponent<LocaleButton>();
            // Listeners run in the order they were added: first the locale button's handler, then
            // the settings text refresh.
            go.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(button.OnClick);
            go.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(settings.UpdateUIText);
            button.locale = code;
            button.image = go.GetComponent<Image>();
            button.label = Label(code + "_label", go.transform, text);
            locale.buttons.Add(button);
        }
        Button("locale_close", locale.transform, locale.Close, "Close");
        return settings;
    }

    /// <summary>
    /// The See all button sits inside the holder, a child of the scrolling panel; Close sits beside
    /// the holder.
    /// </summary>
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
        // The shop panel starts hidden, and the character tiles sit in a single tiles container,
        // one tile per character.
        var shop = Ui("shop_panel", canvas, false).gameObject.AddComponent<PurchasePanel>();
        shop.lockSprite = new Sprite("locked", 1, 1);
        shop.unlockSprite = new Sprite("unlocked", 1, 1);
        shop.selectSprite = new Sprite("selected", 1, 1);
        RectTransform list = Ui("tiles", shop.transform);
        shop.items = characters.Select((c, i) =>
        {
            // Each tile is named by its character id, so click red reaches it through Click's
            // fallback to tiles; index keeps its place in the character list.
            var tile = Ui(c.id, list).gameObject.AddComponent<InventoryUiItem>();
            tile.index = i;
            tile.id = c.id;
            tile.parent = list;
            tile.parentRect = list;
            tile.nameText = Label(c.id + "_name", tile.transform, c.id);
            tile.selectionImage = Ui(c.id + "_frame", tile.transform).gameObject.AddComponent<Image>();
            tile.itemImage = Ui(c.id + "_image", tile.transform).gameObject.AddComponent<Image>();
            tile.itemImage.sprite = c.sprite;
            // The price label comes from the character list: red shows 15 coins, classic 0 coins.
            tile.priceInfo = Label(c.id + "_price", tile.transform, c.price + " coins").gameObject;
            // Print reports a tile as locked while this object is active, and as selected when the
            // tile's animator is enabled.
            tile.lockBg = Ui(c.id + "_lock", tile.transform).gameObject;
            tile.animator = tile.gameObject.AddComponent<Animator>();
            return tile;
        }).ToArray();
        Button("shop_close", shop.transform, shop.Close, "Close");
        return shop;
    }

    static GameObject MakeModals(Transform canvas)
    {
        // The modals holder stays active and only the modal inside it starts hidden. That inner
        // object is what Build stores and what Top returns when a modal is open.
        var modals = Ui("modals", canvas).gameObject.AddComponent<ModalManager>();
        modals.modal = Ui("modal", modals.transform, false).gameObject;
        modals.title = Label("modal_title", modals.modal.transform);
        modals.message = Label("modal_message", modals.modal.transform);
        Button("modal_ok", modals.modal.transform, modals.Ok, "OK");
        modals.cancelButton = Button("modal_cancel", modals.modal.transform, modals.Cancel, "Cancel");
        // The loader is a sibling of the modal, hidden from the start.
        modals.loader = Label("loader", modals.transform, "Loading...").gameObject;
        modals.loader.SetActive(false);
        return modals.modal;
    }

    static NewUpdateInfo MakeUpdateInfo(Transform canvas)
    {
        // As with the modal, the holder is active and the inner UpdateInfo starts hidden; the
        // title, message and OK button sit one level deeper, in UpdatePanel.
        var info = Ui("update", canvas).gameObject.AddComponent<NewUpdateInfo>();
        info.UpdateInfo = Ui("update_info", info.transform, false).gameObject;
        info.UpdatePanel = Ui("update_panel", info.UpdateInfo.transform).gameObject;
        info.newupdateText = Label("update_title", info.UpdatePanel.transform);
        info.newCharacterText = Label("update_message", info.UpdatePanel.transform);
        Button("update_close", info.UpdatePanel.transform, info.CloseUpdateInfo, "OK");
        return info;
    }

    static GameObject MakePush(Transform canvas)
    {
        // Its fields are private, so each one is set by reflection.
        var push = Ui("push", canvas).gameObject.AddComponent<PushNotification>();
        // The popup object is returned and serves as the top layer while a push pop-up is open;
        // the background is its sibling, so Shown never lists it.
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
        return components.gameObject;
    }
}
