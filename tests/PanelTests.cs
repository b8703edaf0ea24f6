/*
 * Drives the menu panels end to end through Game.Click and checks shop, settings, language and
 * more-games behaviour on the returned Scene. Each test starts from Game.Start. Where a test
 * checks that a character, sound mode or locale survives a restart, it starts again with
 * keepPrefs: true.
 */
using UnityApp.Foundation;
using UnityApp.Store;
using UnityEngine;
using System.Linq;
using Xunit;

public class PanelTests
{
    /// <summary>
    /// Looks up the shop tile with the matching id. System.Array.Find returns null when no tile has
    /// that id, so a wrong id fails later as a null dereference rather than as an assertion.
    /// </summary>
    static InventoryUiItem Tile(Scene s, string id)
    {
        return System.Array.Find(s.shop.items, t => t.id == id);
    }

    [Fact]
    public void ShopBuysWithCoinsRefusesTooFewAndSelectsAnOwnedCharacter()
    {
        var s = Game.Start();
        Game.Click("shop");
        // An enabled animator marks the selected character and an active lockBg marks one not yet
        // owned. At start classic is selected and red is locked.
        Assert.True(Tile(s, "classic").animator.enabled);
        Assert.True(Tile(s, "red").lockBg.activeSelf);

        // One click on a locked tile both buys and selects it: the balance drops to 985, the lock
        // goes, the animator starts and the player sprite becomes red.
        Game.Click("red");
        Assert.Equal(985, StoreManager.GetBalance());
        Assert.False(Tile(s, "red").lockBg.activeSelf);
        Assert.True(Tile(s, "red").animator.enabled);
        Assert.Equal("red", s.player.sprite.sprite.name);
        Assert.True(UiManager.eligibleForClick);

        StoreManager.DeductBalance(985);
        Scene.Click("blue");
        // Deducting all 985 leaves nothing, so blue is refused. The two steps let the refusal
        // feedback start: the balance info moves off x = 0 and the not-enough sound plays.
        Engine.Step();
        Engine.Step();
        Assert.NotEqual(0, s.menu.balanceInfoRect.anchoredPosition.x);
        Assert.True(Engine.Active<AudioSource>().First(a => a.name == "not_enough_sound").isPlaying);
        // After 0.6 seconds blue is still unbought and locked, and clicks are accepted again.
        Engine.Run(0.6f);
        Assert.False(StoreManager.HasBought("blue"));
        Assert.True(Tile(s, "blue").lockBg.activeSelf);
        Assert.True(UiManager.eligibleForClick);

        Game.Click("classic");
        Assert.True(Tile(s, "classic").animator.enabled);
        s = Game.Start(keepPrefs: true);
        Assert.Equal("classic", s.player.sprite.sprite.name);
    }

    [Fact]
    public void SettingsSwitchSoundAndMusicOpenBoardsLinksShareAndTutorial()
    {
        var s = Game.Start();
        var music = Engine.Active<AudioSource>().First(a => a.name == "music");
        Assert.True(music.isPlaying);
        Game.Click("settings");
        Assert.Equal("Stats", Game.Text("stats_label"));
        Assert.Equal("Tutorial", Game.Text("tutorial_label"));
        Assert.Equal("Language", Game.Text("language_label"));
        // Muting stops the music and swaps the button sprite. The restart restores SoundMode.Mute,
        // and a second sound click starts the music again.
        Game.Click("sound");
        Assert.False(music.isPlaying);
        Assert.Equal("sound_off", s.settings.soundButton.sprite.name);
        s = Game.Start(keepPrefs: true);
        Assert.Equal(SoundMode.Mute, SoundManager.soundMode);
        Game.Click("settings");
        Game.Click("sound");
        Assert.True(Engine.Active<AudioSource>().First(a => a.name == "music").isPlaying);

        Assert.Contains("leaderboard", Game.Printed(() => Game.Click("leaderboard")));
        Assert.Contains("achievements", Game.Printed(() => Game.Click("achievements")));
        // With sign-in failing, the leaderboard click shows the network message in a modal, and
        // modal_ok dismisses it before the later clicks.
        Social.signInFails = true;
        Game.Click("leaderboard");
        Assert.Equal("Please check your network and try again.", Game.Text("modal_message"));
        Game.Click("modal_ok");
        Assert.Contains("open URL: market://details?id=game", Game.Printed(() => Game.Click("rate")));
        Assert.Contains("open URL: https://", Game.Printed(() => Game.Click("like")));
        Assert.Contains("share: market://details?id=game", Game.Printed(() => Game.Click("share")));
        Assert.False(s.settings.IsOpen());
        Assert.True(UiManager.eligibleForClick);
        Game.Click("settings");
        Game.Click("tutorial");
        Assert.Equal("tutorial_panel", Panel.GetCurrentPanel().name);
    }

    [Fact]
    public void LanguageSwitchesThePanelAndMenuTextsAndIsRemembered()
    {
        var s = Game.Start();
        Game.Click("settings");
        Game.Click("language");
        Assert.Equal("Language", Game.Text("locale_title"));
        Game.Click("es");
        Assert.Equal("Idioma", Game.Text("locale_title"));
        Assert.Equal("selected", Engine.Active<LocaleButton>().First(b => b.locale == "es").image.sprite.name);
        Assert.Equal("not_selected", Engine.Active<LocaleButton>().First(b => b.locale == "en").image.sprite.name);
        Game.Click("locale_close");
        Assert.Equal(s.settings, Panel.GetCurrentPanel());
        Assert.Equal("Idioma", Game.Text("language_label"));
        Assert.Equal("Puntos\n0", s.menu.score.text);
        Assert.Equal("Más juegos", s.menu.moregameText.text);

        s = Game.Start(keepPrefs: true);
        Assert.Equal("es", LocaleManager.currentLocale);
        Assert.Equal("Récord\n0", s.menu.bestScore.text);
    }

    [Fact]
    public void MoreGamesOpensTranslatedAtTheListStartWithTheOverlay()
    {
        Game.Start();
        LocaleManager.SetLocale("es");
        Game.Click("more_games");
        var panel = (MoreGamePanel)Panel.GetCurrentPanel();
        Assert.Equal("Más juegos", panel.title.text);
        // The scroll is set to 0.7 before closing so the reopen can show it is put back to 0, the
        // start of the list.
        panel.scrollRect.horizontalNormalizedPosition = 0.7f;
        panel.Close();
        Game.Click("more_games");
        Assert.Equal(0, panel.scrollRect.horizontalNormalizedPosition);
        Game.Click("open_more_games");
        Assert.True(CrossPromotion.IsShowingMoreGames());
    }
}
