/*
 * Runs whole sessions through the menu by clicking named buttons, tapping and pressing back, and
 * checks coins, scores, gifts, revives, ads, modals and the push pop-up. Game.Start and
 * Game.Launch begin fresh installs, while keepPrefs: true relaunches on the same saved preferences
 * to see what persists. Printed lines, caught with Game.Printed, show which ad, URL or leaderboard
 * was requested.
 */
using com.ralvetro.services.PushNotificationService;
using UnityApp.Ads;
using UnityApp.Foundation;
using UnityApp.Store;
using UnityEngine;
using System.Linq;
using Xunit;

public class MenuTests
{
    [Fact]
    public void StartShowsTheMenuWithFirstStartCoinsDefaultCharacterScoresAndUpdateOncePerVersion()
    {
        var s = Game.Launch();
        Assert.True(s.menu.gameObject.activeSelf);
        Assert.Equal("1000", s.menu.balance.text);
        Assert.Equal("Score\n0", s.menu.score.text);
        Assert.Equal("Best\n0", s.menu.bestScore.text);
        Assert.Equal("classic", ((Character)StoreManager.GetLastUseItem(StoreName.Character)).id);
        Assert.Equal("classic", s.player.sprite.sprite.name);
        Assert.True(NewUpdateInfo.isOpen);
        Assert.Equal("New update!", NewUpdateInfo.Instance.newupdateText.text);
        Game.Click("update_close");
        Assert.False(NewUpdateInfo.Instance.UpdateInfo.activeSelf);

        // Relaunching on the same preferences grants no second 1000 coins and shows no update
        // pop-up, because this version has been seen.
        s = Game.Start(keepPrefs: true);
        Assert.Equal("1000", s.menu.balance.text);
        Assert.False(NewUpdateInfo.isOpen);

        // A new version number brings the pop-up back; 1.0 is put back before the assert so that
        // other tests still launch as 1.0.
        Application.version = "1.1";
        Game.Launch(keepPrefs: true);
        Application.version = "1.0";
        Assert.True(NewUpdateInfo.isOpen);
    }

    [Fact]
    public void FirstPlayOpensTheTutorialThenARoundWhoseEndShowsScoreBestAndCelebration()
    {
        var s = Game.Start();
        Game.Click("play");
        // The first play opens the tutorial instead of a round; closing it and pressing play again
        // starts one.
        Assert.Equal("tutorial_panel", Panel.GetCurrentPanel().name);
        Game.Click("tutorial_close");
        Game.Click("play");
        Assert.True(s.gameplay.IsOpen());
        Game.ClearPlatforms(s);
        Game.Tap();
        Assert.True(GameManager.IsPlay());
        Game.Tap();
        Game.Tap();
        // Each of three taps lands on the next platform and scores one, and the camera follows
        // upward only.
        Assert.Equal(s.factory.platforms[2], s.player.lastStandPlatform);
        Assert.Equal("3", s.gameplay.scoreText.text);
        Assert.True(s.camera.transform.position.y > 1);
        Assert.Equal(0, s.camera.transform.position.x);
        s.player.GameEndWithDestroyParticle();
        Engine.Run(1.2f);
        Assert.False(s.gameplay.IsOpen());
        Assert.Equal("Score\n3", s.menu.score.text);
        Assert.Equal("Best\n3", s.menu.bestScore.text);
        Assert.True(s.menu.bestScoreCelebration.gameObject.activeSelf);
        Assert.Equal(1, StatManager.GetTotalPlayed());
        Game.Click("settings");
        // Social keeps a score only for a signed-in player, so this line shows that the best score
        // was reported after a sign-in.
        Assert.Contains("best_score_0 3", Game.Printed(() => Game.Click("leaderboard")));
        Game.Click("settings_close");

        Game.Click("play");
        Assert.Equal("0", s.gameplay.scoreText.text);
        Game.ClearPlatforms(s);
        Game.Tap();
        s.player.GameEndWithDestroyParticle();
        Engine.Run(1.2f);
        Assert.Equal("Score\n1", s.menu.score.text);
        Assert.Equal("Best\n3", s.menu.bestScore.text);
        // A score of 1 below the best of 3 leaves the best unchanged and shows no celebration.
        Assert.False(s.menu.bestScoreCelebration.gameObject.activeSelf);
        s = Game.Start(keepPrefs: true);
        Assert.Equal("Best\n3", s.menu.bestScore.text);
        Assert.Equal(2, StatManager.GetTotalPlayed());
    }

    [Fact]
    public void GiftsOneTimeAfterThreeRoundsThenPeriodicThenVideoAndARandomCharacter()
    {
        var s = Game.Start();
        for (int i = 0; i < 4; i++)
        {
            // This is checked before each round, so the one-time gift stays hidden through the end
            // of the third round.
            Assert.False(s.menu.giftOffer.oneTimeGiftButton.gameObject.activeSelf);
            Game.PlayRound(s, 1);
        }
        Engine.Run(1);
        int balance = StoreManager.GetBalance();
        Game.Click("one_time_gift");
        // Two clicks on it add 80 coins in all.
        Game.Click("one_time_gift");
        Assert.Equal(balance + 80, StoreManager.GetBalance());

        // Backdating the periodic gift by 7 hours makes it due. The refreshed menu shows it in
        // place of the used one-time gift, and it adds 25 (105 - 80).
        PrefsManager.SetDateTime("periodic_free_gift", System.DateTime.Now.AddHours(-7));
        s.menu.Refresh();
        Assert.False(s.menu.giftOffer.oneTimeGiftButton.gameObject.activeSelf);
        Game.Click("periodic_gift");
        Assert.Equal(balance + 105, StoreManager.GetBalance());

        s.menu.Refresh();
        // The video gift adds another 25, reaching 130.
        Game.Click("video_gift");
        Assert.Equal(balance + 130, StoreManager.GetBalance());

        Game.Click("random_character_gift");
        var given = (Character)StoreManager.GetLastUseItem(StoreName.Character);
        Assert.NotEqual("classic", given.id);
        Assert.True(StoreManager.HasBought(given.id));
        Assert.Equal(given.sprite, s.player.sprite.sprite);
        Assert.Equal(balance + 130 - given.price, StoreManager.GetBalance());
    }

    [Fact]
    public void PeriodicReviveByCoinOrVideoIsChargedAndTheRoundGoesOn()
    {
        var s = Game.Start();
        Game.PlayRound(s, 1);
        Game.PlayRound(s, 1);
        // The third round, with two landings, brings the periodic revive offer, priced in coins
        // while the balance allows.
        Game.PlayRound(s, 2);
        Assert.True(s.menu.periodicRevivalButton.IsActive());
        Assert.True(s.menu.periodicRevivalButton.coinIcon.activeSelf);
        int balance = StoreManager.GetBalance();
        Game.Click("revive");
        Assert.True(s.gameplay.IsOpen());
        Assert.Equal(balance - 50, StoreManager.GetBalance());
        Game.Tap();
        // Reviving keeps the score of 2 from the ended round, so one more landing makes 3.
        Assert.Equal(3, StatManager.GetCurrentScore());

        s = Game.Start();
        // 1000 is the whole first-start balance, so this leaves 0 coins and the offer switches to
        // a video.
        StoreManager.DeductBalance(1000);
        Game.PlayRound(s, 1);
        Game.PlayRound(s, 1);
        Game.PlayRound(s, 1);
        Assert.True(s.menu.periodicRevivalButton.videoIcon.activeSelf);
        Assert.Contains("ad: rewardedVideo", Game.Printed(() => Game.Click("revive")));
        Assert.True(s.gameplay.IsOpen());
        Assert.Equal(0, StoreManager.GetBalance());
    }

    [Fact]
    public void ExpertReviveModalsChargeOnOkAndFallBackToAPeriodicOfferOnCancel()
    {
        var s = Game.Start();
        Game.PlayRound(s, 1);
        // A round ending at 30, after an earlier round, brings the expert revive modal, which
        // offers coins while the player has them.
        GameEndsWithScore(s, 30);
        Assert.True(ModalManager.isOpenModal);
        Assert.Equal("Go on from here for coins?", Game.Text("modal_message"));
        int balance = StoreManager.GetBalance();
        Game.Click("modal_ok");
        Assert.True(s.gameplay.IsOpen());
        Assert.Equal(balance - 50, StoreManager.GetBalance());
        Game.ClearPlatforms(s);
        Game.Tap();
        // The revived round keeps its 30, so one landing makes 31, a new best that the next round
        // end announces.
        Assert.Equal(31, StatManager.GetCurrentScore());
        s.player.GameEndWithDestroyParticle();
        Engine.Run(1.2f);
        Assert.Equal("A new best score!", Game.Text("modal_message"));

        s = Game.Start();
        StoreManager.DeductBalance(1000);
        Game.PlayRound(s, 1);
        GameEndsWithScore(s, 30);
        Assert.Equal("Watch a video to go on from here?", Game.Text("modal_message"));
        // Cancelling drops the expert offer but leaves a periodic video revive in its place.
        Game.Click("modal_cancel");
        Assert.False(ModalManager.isOpenModal);
        Assert.True(s.menu.periodicRevivalButton.videoIcon.activeSelf);
        Assert.Equal(SchemeManager.SchemeType.PeriodicVideoRevive, SchemeManager.GetPeriodicReviveScheme());
    }

    static void GameEndsWithScore(Scene s, int score)
    {
        GameManager.SetFirstTutorial();
        Game.Click("play");
        Game.ClearPlatforms(s);
        Game.Tap();
        // The tap's landing scores 1 and this adds the rest: for 30, that is 1 + 29.
        StatManager.AddScore(score - 1);
        s.player.GameEndWithDestroyParticle();
        Engine.Run(1.2f);
    }

    [Fact]
    public void InterstitialRateAppAndWowComeByTheirThresholds()
    {
        var s = Game.Start();
        GameEndsWithScore(s, 12);
        // 12 is a new best on a fresh install, so its modal is closed first; this ending counts as
        // round one.
        Assert.Equal("A new best score!", Game.Text("modal_message"));
        Game.Click("modal_ok");
        Game.PlayRound(s, 1);
        Game.PlayRound(s, 1);
        // Round four shows an interstitial video; Launch reset the scheme counter, so the count
        // starts with this install.
        Assert.Contains("ad: video", Game.Printed(() => Game.PlayRound(s, 1)));
        for (int round = 5; round < 10; round++)
        {
            Game.PlayRound(s, 1);
        }
        // Rounds five to nine bring no modal, and round ten asks for a rating.
        Assert.False(ModalManager.isOpenModal);
        Game.PlayRound(s, 1);
        Assert.Equal("Please rate it.", Game.Text("modal_message"));
        // OK opens the store page built from Application.identifier, which is game here.
        Assert.Contains("open URL: market://details?id=game", Game.Printed(() => Game.Click("modal_ok")));
    }

    [Fact]
    public void LaunchFromAPushNotificationShowsItAndCreditsItsCoinsOnce()
    {
        Game.Launch(push: new PushMessage { title = "Gift", message = "Coins for you", amount = 50 });
        Game.Click("update_close");
        Assert.True(PushNotification.isNotificationPopUpOpen);
        Assert.Equal("Gift", Game.Text("push_title"));
        Assert.Equal("Coins for you", Game.Text("push_message"));
        // The notification's 50 coins are added to the first-start 1000.
        Assert.Equal(1050, StoreManager.GetBalance());
        Game.Click("push_close");
        Assert.False(PushNotification.isNotificationPopUpOpen);
        Assert.DoesNotContain(Engine.Active<RectTransform>(), t => t.name == "push_popup");

        Game.Start(keepPrefs: true);
        Assert.False(PushNotification.isNotificationPopUpOpen);
        Assert.Equal(1050, StoreManager.GetBalance());
    }

    [Fact]
    public void BackKeyClosesEachOverlayInTurnPausesTheRoundAndAsksBeforeQuitting()
    {
        var s = Game.Launch(push: new PushMessage { title = "Gift", message = "Coins", amount = 5 });
        // Back closes the update pop-up before the push pop-up.
        Back();
        Assert.False(NewUpdateInfo.isOpen);
        Back();
        Assert.False(PushNotification.isNotificationPopUpOpen);
        Game.Click("more_games");
        Game.Click("open_more_games");
        Assert.True(CrossPromotion.IsShowingMoreGames());
        // Back closes the cross-promotion overlay before the more-games panel beneath it.
        Back();
        Assert.False(CrossPromotion.IsShowingMoreGames());
        Back();
        Assert.Null(Panel.GetCurrentPanel());

        Game.PlayRound(s, 1);
        Game.Click("play");
        Game.ClearPlatforms(s);
        Game.Tap();
        // Back during a round opens a pause modal; a tap and a second of time then leave the
        // player's x unchanged.
        Back();
        Assert.True(ModalManager.isOpenModal);
        Vector3 frozen = s.player.transform.position;
        Game.Tap(1);
        Assert.Equal(frozen.x, s.player.transform.position.x);
        // A second back closes the modal and resumes the round: the player moves again, stands on
        // a platform and has scored 1.
        Back();
        Assert.False(ModalManager.isOpenModal);
        Engine.Run(0.6f);
        Assert.True(s.player.isPlayerOnPlatform);
        Assert.NotEqual(frozen.x, s.player.transform.position.x);
        Assert.Equal(1, StatManager.GetCurrentScore());
        s.player.GameEndWithDestroyParticle();
        Engine.Run(1.2f);

        // At the menu, back asks before quitting, and back again dismisses the question.
        Back();
        Assert.Equal("Do you really want to quit?", Game.Text("modal_message"));
        Back();
        Assert.False(ModalManager.isOpenModal);
        Back();
        // A third back reopens the question, and OK quits through Application.Quit, which here
        // sets Engine.quit.
        Game.Click("modal_ok");
        Assert.True(Engine.quit);
    }

    static void Back()
    {
        // The game reads back as Escape through Input.GetKeyDown, which returns
        // Engine.backPressed; the 0.6 seconds let the response settle before the asserts.
        Engine.Back();
        Engine.Run(0.6f);
    }
}
