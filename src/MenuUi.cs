/*
 * Drives the main menu view. Refresh registers this view as the event listener for the ad, store,
 * scheme and game managers. The view then reacts to their callbacks: it animates or shakes the
 * balance, shows revive offers and modals, and runs interstitials. OnUiViewOpening resets the
 * camera, world and player before calling Refresh, and Play animates the menu away over 0.15
 * seconds and opens the gameplay panel, either normally or for a revive.
 * UiManager.eligibleForClick is shared with other views and gates most input here.
 */
using System.Text;
using UnityApp.Ads;
using UnityApp.Social;
using UnityApp.Foundation;
using UnityApp.Store;
using UnityEngine;
using UnityEngine.UI;
using System;
using com.ralvetro.services.PushNotificationService;

public class MenuUi : UiView, IStoreBalanceChangeHandler, IStoreBalanceInsufficientHandler, IAdRewardHandler, IGameDidEndHandler, ISchemeEventsHandler, IAdCloseHandler
{
    public Panel tutorialPanel;
    public Panel[] panels;
    /// <summary>
    /// Static, so the count spans all menu instances. Play increments it only when a game actually
    /// starts, not when the tutorial is opened instead.
    /// </summary>
    private static int playCount = 0;

    public GameplayPanel gameplayPanel;
    public Parallaxer parallaxer;
    public Player player;
    public PlatformFactory platformFactory;
    public BackgroundManager backgroundManager;
    public SmoothFollow smoothFollow;
    public PeriodicRevivalButton periodicRevivalButton;

    [Header("Animator")]
    public Animator playButtonAnimator;
    public Animator[] layoutButtonAnimators;

    [Header("RectTransform Reference")]
    public RectTransform logoRect;
    public RectTransform playButtonRect;
    public RectTransform scoreInfoRect;
    public RectTransform layoutButtons;
    public RectTransform balanceInfoRect;

    [Header("Text Reference")]
    public Text bestScoreCelebrationText;
    public Text bestScore;
    public Text score;
    public Text balance;
    public Text moregameText;
    public GiftOffer giftOffer;

    public Transform bestScoreCelebration;
    public ParticleSystem bestScoreCelebrationParticles;
    private bool isBalanceTextAnimating;
    public GameObject[] objects;
    public Canvas mainCanvas;
    public Camera mainCamera;
    private int count;
    private int tempTotal;
    public Color[] colors;

    /// <summary>
    /// Shake targets: the balance display jitters between x -15 and x 15 around its rest position
    /// at x 0.
    /// </summary>
    readonly Vector2 balanceAnimInitPos = new Vector2(0, -65);
    readonly Vector2 balanceAnimStartPos = new Vector2(-15, -65);
    readonly Vector2 balanceAnimEndPos = new Vector2(15, -65);

    /// <summary>
    /// Play interpolates the balance display from shown to hidden and moves the layout buttons from
    /// y -402 to y -1000.
    /// </summary>
    readonly Vector2 balanceHiddenPos = new Vector2(-850f, 90f);
    readonly Vector2 balanceShownPos = new Vector2(-215f, 181f);
    readonly Vector2 layoutButtonStartPos = new Vector2(0, -402f);
    readonly Vector2 layoutButtonEndPos = new Vector2(0, -1000f);



    /// <summary>
    /// Hashed once so each opening can play the state without a string lookup.
    /// </summary>
    readonly int layoutAnimatorHash = Animator.StringToHash("menu_layout_button");

    /// <summary>
    /// The flag prevents repeated insufficient-balance events from stacking shakes. The shake's
    /// completion callback clears it.
    /// </summary>
    public void OnStoreBalanceInsufficient(int currentBalance)
    {
        if (!isBalanceTextAnimating)
        {
            isBalanceTextAnimating = true;
            SoundManager.Play(SoundName.NotEnoughCurrency, null);
            Helper.Shake(balanceInfoRect, this, balanceAnimInitPos, balanceAnimStartPos, balanceAnimEndPos, 0.08f, 3, () =>
            {
                isBalanceTextAnimating = false;
            });
        }
    }

    public MonoBehaviour GetMono()
    {
        return this;
    }
    /// <summary>
    /// The text counts from the old balance to the new one. For example, a balance of 120 with 20
    /// added animates from 100 to 120. A visible coin revive button is hidden when the balance
    /// drops below the scheme minimum. The random character offer is re-checked because the new
    /// balance may now meet its threshold.
    /// </summary>
    public void OnStoreBalanceChanged(int balance, int amountAdded)
    {

        Helper.Animate(this.balance, this, 0.5f, balance - amountAdded, balance);
        if (periodicRevivalButton.IsActive() && periodicRevivalButton.GetButtonType() == PeriodicRevivalButton.Type.Coin &&
        StoreManager.GetBalance() < AdSettings.GetInstance().schemeSettings.minBalance)
        {
            periodicRevivalButton.SetActive(false);
        }
        giftOffer.ShowRandomCharacterButton();
    }

    /// <summary>
    /// Records the game's elapsed time and reports the score. It then passes the play statistics,
    /// balance and ad availability to SchemeManager, for which this view is the registered
    /// listener.
    /// </summary>
    public void DidGameEnd(GameState gameState)
    {
        int currentScore = StatManager.GetCurrentScore();
        float gameElapsedTime = GameManager.GetCurrentGameElapsedTime();
        StatManager.AddTotalTimeSpent(gameElapsedTime);
        int totalPlayed = StatManager.GetTotalPlayed();
        int bestScore = StatManager.GetBestScore();

        GameCenterManager.ReportScore(LevelManager.GetSelectedLevelIndex(), currentScore);

        var hasPurchasedAd = StoreManager.HasBought("com.ralvetro.boowee.removead");
        var balance = StoreManager.GetBalance();
        var isAvailableRewardVideo = AdManager.IsAvailableRewardVideo();
        var isAvailableInterstitial = AdManager.IsAvailableInterstitial();
        SchemeManager.Execute(totalPlayed, gameElapsedTime, currentScore, bestScore, balance, hasPurchasedAd, isAvailableRewardVideo, isAvailableInterstitial);
    }

    /// <summary>
    /// Handlers are tried in priority order and only the first match acts: the update info, more
    /// games, the notification popup, the gameplay panel, and then, only while clicks are allowed,
    /// a modal, the current panel, the pause modal during play, or the quit modal when nothing is
    /// open.
    /// </summary>
    public override void OnBackButtonPressed()
    {
        base.OnBackButtonPressed();

        if (NewUpdateInfo.isOpen)
        {
            NewUpdateInfo.Instance.CloseUpdateInfo();
        }
        else if (CrossPromotion.IsShowingMoreGames())
        {
            CrossPromotion.CloseMoreGames();
        }
        else if (PushNotification.Instance && PushNotification.isNotificationPopUpOpen)
        {
            PushNotification.Instance.HideNotification();
        }
        else if (Panel.GetCurrentPanel() && (Panel.GetCurrentPanel().name.Equals("gameplay_panel")))
        {
            gameplayPanel.OnBackButtonPressed();
        }
        else if (UiManager.eligibleForClick)
        {
            if (ModalManager.isOpenModal)
            {
                ModalManager.CloseModal();
            }
            else if (Panel.GetCurrentPanel() && !GameManager.IsPlay())
            {
                // Closes only the panel in this view's list that is both open and current. If the
                // current panel is not in the list, nothing closes.
                tempTotal = panels.Length;
                for (int i = 0; i < tempTotal; i++)
                {
                    if (panels[i].IsOpen() && panels[i].Equals(Panel.GetCurrentPanel()))
                    {
                        panels[i].Close();
                        break;
                    }
                }
            }
            else if (Panel.GetCurrentPanel() && GameManager.IsPlay())
            {
                if (ModalManager.isOpenModal)
                {
                    ModalManager.CloseModal();
                }
                else
                {
                    ModalManager.DisplayPauseModal();
                }
            }
            else if (!Panel.GetCurrentPanel() && !GameManager.IsPlay())
            {
                ModalManager.DisplayQuitModal();
            }
        }
    }

    /// <summary>
    /// Clicks are forwarded only while the gameplay panel is open.
    /// </summary>
    public override void OnMouseClicked()
    {
        base.OnMouseClicked();
        if (gameplayPanel.IsOpen())
        {
            gameplayPanel.OnMouseClicked();
        }
    }

    /// <summary>
    /// Static builder shared by Refresh. Setting Length to 0 empties it before each text is built.
    /// </summary>
    static StringBuilder stringBuilder = new StringBuilder();

    /// <summary>
    /// Called at the end of OnUiViewOpening. It re-registers listeners, rebuilds the translated
    /// score texts and resets the gift offers for this menu visit.
    /// </summary>
    public void Refresh()
    {
        periodicRevivalButton.SetActive(false);
        AdManager.SetEventListener(this);
        StoreManager.SetEventListener(this);
        SchemeManager.SetEventListener(this);
        GameManager.SetEventListener(this);
        LocaleManager.Translate(moregameText, "more_games");
        string scoreText = LocaleManager.Translate("score");
        string bestText = LocaleManager.Translate("best");

        stringBuilder.Length = 0;
        // The celebration text puts the best label above the score label on two lines.
        stringBuilder.Append(bestText).Append("\n").Append(scoreText);
        bestScoreCelebrationText.text = stringBuilder.ToString();

        stringBuilder.Length = 0;
        stringBuilder.Append(scoreText).Append("\n").Append(StatManager.GetCurrentScore());
        score.text = stringBuilder.ToString();

        stringBuilder.Length = 0;
        stringBuilder.Append(bestText).Append("\n").Append(StatManager.GetBestScore());
        bestScore.text = stringBuilder.ToString();

        balance.text = StoreManager.GetBalance().ToString();

        periodicRevivalButton.UpdateUIText();

        // The celebration plays at most once per best score because it is cleared right after. Its
        // scale runs from 1.8 through 0.8 to VECTOR.V2_1 over 0.15 seconds.
        if (StatManager.IsTimeForBestScoreCelebration())
        {
            SoundManager.Play(SoundName.Celebration, null);
            bestScoreCelebrationParticles.gameObject.SetActive(true);
            bestScoreCelebrationParticles.Play();
            bestScoreCelebration.gameObject.SetActive(true);
            Helper.Animate(this, new Vector2(1.8f, 1.8f), new Vector2(0.8f, 0.8f), VECTOR.V2_1, 0.15f, (current, value) =>
            {
                bestScoreCelebration.localScale = current;
            });
            StatManager.ClearBestScoreCelebration();
        }
        else
        {
            bestScoreCelebration.gameObject.SetActive(false);
            bestScoreCelebrationParticles.gameObject.SetActive(false);
        }

        // The free gift must be set up first: it clears the random gift guard that
        // ShowRandomCharacterButton checks.
        giftOffer.ShowFreeGiftButton();
        giftOffer.ShowRandomCharacterButton();

        // Cancels any pending invokes on the player before restarting its idle jump animation.
        Player.GetCurrentPlayer().CancelInvoke();
        Player.GetCurrentPlayer().PlayJumpAnim();
    }

    public override void OnUiViewOpening()
    {
        base.OnUiViewOpening();
        if (Camera.main != null)
        {
            // Random.Range with int bounds excludes the upper bound, so every index is valid.
            // colors must not be empty.
            Camera.main.backgroundColor = colors[UnityEngine.Random.Range(0, colors.Length)];

        }
        gameplayPanel.gameObject.SetActive(false);

        logoRect.localScale = VECTOR.V3_1;
        playButtonRect.localScale = VECTOR.V3_1;
        scoreInfoRect.localScale = VECTOR.V3_1;
        balanceInfoRect.anchoredPosition = balanceShownPos;
        layoutButtons.anchoredPosition = layoutButtonStartPos;
                

        // Camera.main is read again here, then the world is rebuilt, the last used character is
        // reloaded and the camera is set to follow the player.
        mainCamera = Camera.main;
        mainCanvas.worldCamera = mainCamera;
        parallaxer.ResetTarget(mainCamera.transform);
        backgroundManager.Reset();
        platformFactory.ResetFactory();
        player.gameObject.SetActive(true);
        player.ResetPlayer();
        var item = StoreManager.GetLastUseItem(StoreName.Character) as Character;
        Player.ReloadCurrentPlayerData(item);
        smoothFollow = mainCamera.GetComponent<SmoothFollow>();
        player.smoothFollow = smoothFollow;
        smoothFollow.ResetCam(player.transform);

        // Each layout button animator starts at a random normalized time between 0 and 1, so the
        // buttons animate out of step.
        count = layoutButtonAnimators.Length;
        for (int i = 0; i < count; i++)
        {
            layoutButtonAnimators[i].Play(layoutAnimatorHash, -1, UnityEngine.Random.Range(0f, 1f));
        }
        Refresh();
    }

    public void OnAdRewarded(bool success)
    {
    }

    /// <summary>
    /// After any ad closes, a video revive button is hidden if no further video is ready. The
    /// interstitial scheme counter is also reset.
    /// </summary>
    public void OnAdClosed()
    {
        if (periodicRevivalButton.IsActive() && periodicRevivalButton.GetButtonType() == PeriodicRevivalButton.Type.Video && !AdManager.IsAvailableRewardVideo())
        {
            periodicRevivalButton.SetActive(false);
        }

        SchemeManager.ResetInterstitialSchemeCounter();
    }

    public override void OnUiViewClosing()
    {
        base.OnUiViewClosing();
    }

    public override void OnUiViewCloseFinish()
    {
        base.OnUiViewCloseFinish();
        if (bestScoreCelebration != null)
        {
            bestScoreCelebration.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Extra scene objects are toggled together with the view. Null entries are skipped by
    /// SetActiveObjects.
    /// </summary>
    public override void SetActive(bool value, bool raiseEvent = true)
    {
        base.SetActive(value, raiseEvent);
        MenuUi.SetActiveObjects(objects, value);
    }

    /// <summary>
    /// revivePlay is true when Play is reached from an expert revive modal. On the very first Play
    /// the tutorial opens instead and no game starts. The gameplay panel opens in this same call;
    /// it does not wait for the 0.15-second hide animation.
    /// </summary>
    public void Play(bool revivePlay = false)
    {
        if (UiManager.eligibleForClick)
        {
            Player.GetCurrentPlayer().CancelJumpAnim();
            if (!GameManager.FirstTutorialWasPlayed())
            {
                UiManager.eligibleForClick = true;
                GameManager.SetFirstTutorial();
                tutorialPanel.Open();
                return;
            }
            UiManager.eligibleForClick = false;
            playCount++;


            SoundManager.Play(SoundName.Button, null);
            periodicRevivalButton.SetActive(false);
            Helper.Animate(this, 0.15f, (t) =>
            {
                Vector3 scale = Vector3.Lerp(VECTOR.V3_1, VECTOR.V3_0, t);
                logoRect.localScale = scale;
                playButtonRect.localScale = scale;
                scoreInfoRect.localScale = scale;
                balanceInfoRect.anchoredPosition = Vector2.Lerp(balanceShownPos, balanceHiddenPos, t);
                giftOffer.HideButtons(t);
                layoutButtons.anchoredPosition = Vector2.Lerp(layoutButtonStartPos, layoutButtonEndPos, t);
            });
            // On the revive path, the revival button's OnClick runs before the panel opens for
            // revive, so a periodic scheme can be marked pending first.
            if (revivePlay)
            {
                periodicRevivalButton.OnClick();
                UiManager.eligibleForClick = true;
                gameplayPanel.OpenForRevive();
            }
            else
            {
                UiManager.eligibleForClick = true;
                gameplayPanel.Open();
            }
        }
    }

    public void PlayTutorial()
    {
        if (UiManager.eligibleForClick)
        {
            GameManager.PlayTutorial(true);
            SoundManager.Play(SoundName.Button, null);
        }
    }

    /// <summary>
    /// Shared cancel action for both expert modals. It recomputes the periodic revive scheme from
    /// the current balance, scores and video availability and raises it, so declining an expert
    /// offer can still lead to a periodic one.
    /// </summary>
    void ExpertVideoReviveModalCancelAction()
    {
        int balance = StoreManager.GetBalance();
        int currentScore = StatManager.GetCurrentScore();
        int bestScore = StatManager.GetBestScore();
        bool isAvailableRewardVideo = AdManager.IsAvailableRewardVideo();
        SchemeManager.SchemeType scheme = SchemeManager.PeriodicReviveScheme(balance, currentScore, bestScore, isAvailableRewardVideo);
        SchemeManager.RaiseExpertPeriodicSchemeEvent(scheme);
    }

    /// <summary>
    /// Confirming marks the expert coin revive as pending and reports it, then starts a revive
    /// play.
    /// </summary>
    public void OnExpertCoinReviveScheme()
    {
        ModalManager.DisplayExpertCoinReviveModal(() =>
        {
            SchemeManager.SetPendingScheme(SchemeManager.SchemeType.ExpertCoinRevive);
            AnalyticsService.Report("Expert_Revival_Took_By_Coin");
            Play(true);
        },
        ExpertVideoReviveModalCancelAction);
    }

    /// <summary>
    /// Same flow as the coin version, marking the expert video revive as pending.
    /// </summary>
    public void OnExpertVideoReviveScheme()
    {
        ModalManager.DisplayExpertVideoReviveModal(() =>
        {
            SchemeManager.SetPendingScheme(SchemeManager.SchemeType.ExpertVideoRevive);
            AnalyticsService.Report("Expert_Revival_Took_By_Video");
            Play(true);
        },
        ExpertVideoReviveModalCancelAction);
    }

    /// <summary>
    /// Takes the coins for a coin revive that was marked pending.
    /// </summary>
    public void OnPendingPeriodicCoinScheme(int tookAmount)
    {
        StoreManager.DeductBalance(tookAmount);
    }

    public void OnPendingVideoReviveScheme()
    {
        AdManager.ShowRewardVideo(null, null, null);
    }

    /// <summary>
    /// Both periodic schemes show the same resume button. Only its type and icon differ.
    /// </summary>
    public void OnPeriodicCoinReviveScheme()
    {
        periodicRevivalButton.SetActive(true, PeriodicRevivalButton.Type.Coin);
    }

    public void OnPeriodicVideoReviveScheme()
    {
        periodicRevivalButton.SetActive(true, PeriodicRevivalButton.Type.Video);
    }

    public void OnRateAppScheme()
    {
        ModalManager.DisplayRateAppModal();
    }

    /// <summary>
    /// Clicks are locked and then re-enabled one second later. Invoke finds ActiveUi by its name
    /// string, so renaming that method would stop the unlock.
    /// </summary>
    public void OnInterstitialScheme()
    {
        UiManager.eligibleForClick = false;
        AdManager.ShowInterstitial(null, null);
        Invoke("ActiveUi", 1);
    }
    void ActiveUi() {
        UiManager.eligibleForClick = true;
}

    public void OnWowScheme()
    {
        ModalManager.DisplayWowModal();
    }

  
    #region Extra Method

    public static void SetActiveObjects(GameObject[] objects, bool value)
    {
        for (int i = 0; i < objects.Length; i++)
        {
            if (objects[i] != null)
            {
                objects[i].SetActive(value);
            }
        }
    }

    public void SomethingWrongModal()
    {
        ModalManager.DisplayLoader(true);
    }

    /// <summary>
    /// Both ad helpers do nothing unless the matching ad is ready.
    /// </summary>
    public void ShowRewardVideo()
    {
        if (!AdManager.IsAvailableRewardVideo())
        {
            return;
        }
        AdManager.ShowRewardVideo(null, null, null);
    }

    public void ShowInterstitial()
    {
        if (!AdManager.IsAvailableInterstitial())
        {
            return;
        }
        AdManager.ShowInterstitial(null, null);
    }

    #endregion
}
