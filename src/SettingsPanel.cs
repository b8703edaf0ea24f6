/*
 * Settings panel for sound, leaderboard, achievements, rating and sharing. Each gated handler
 * clears the shared UiManager.eligibleForClick flag on entry and sets it again once its work has
 * started, often inside the button sound's completion callback. Sharing is deferred: Share only
 * marks a flag and closes the panel, and OnCloseFinish then calls ShareManager.ShareScreen, which
 * reopens clicks in its completion callback.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityApp.Foundation;
using UnityApp.Social;

public class SettingsPanel : Panel
{
    public Image soundButton;
    public Sprite soundOnSprite;
    public Sprite soundOffSprite;
    public AudioSource bgSound;

    public Text statsText;
    public Text tutorialText;
    public Text languageText;

    bool running;
    /// <summary>
    /// Set by Share and read once in OnCloseFinish, so the share starts only after the panel has
    /// finished closing.
    /// </summary>
    bool shareButtonWasClicked;

    public override void Open ()
    {
        UpdateUIText();
        SetSoundButtonSprite();
        base.Open();

        shareButtonWasClicked = false;
    }

    public override void Close()
    {
        base.Close();

        UiManager.GetView<MenuUi>().Refresh();
    }

    public override void OnCloseFinish ()
    {
        base.OnCloseFinish();

        if (shareButtonWasClicked)
        {
            shareButtonWasClicked = false;
            // The click gate stays closed from Share until this callback runs, so no other gated
            // button reacts while sharing is in progress.
            ShareManager.ShareScreen(UiManager.GetView<MenuUi>().GetMono(), delegate {
                UiManager.eligibleForClick = true;
            });
        }
    }

    public void UpdateUIText ()
    {
        LocaleManager.Translate(statsText, "stats");
        LocaleManager.Translate(tutorialText, "tutorial");
        LocaleManager.Translate(languageText, "language");
    }

	public void ToggleSound ()
    {
        if (UiManager.eligibleForClick)
        {
            UiManager.eligibleForClick = false;
            SoundManager.Toggle();
            SetSoundButtonSprite();
            
			SoundManager.Play(SoundName.Button);
            UiManager.eligibleForClick = true;

            // Background music follows the new mode: it plays in Sound mode and is stopped
            // otherwise.
            if (SoundManager.CheckMode(SoundMode.Sound))
                bgSound.Play();
            else
                bgSound.Stop();

            Player.GetCurrentPlayer().ChangeSound();
        }
    }

    void SetSoundButtonSprite ()
    {
        soundButton.sprite = (SoundManager.soundMode == SoundMode.Sound) ? soundOnSprite : soundOffSprite;
    }

    public void ShowLeaderboardUi ()
    {
        if (UiManager.eligibleForClick)
        {
            UiManager.eligibleForClick = false;

            SoundManager.Play(SoundName.Button, delegate {
                GameCenterManager.ShowLeaderboardUi(delegate (bool success) {
                    if (!success)
                        ModalManager.DisplayNetworkProblemModal();
                });

                // Clicks reopen as soon as the leaderboard request is issued, not when its result
                // arrives; a failed request only shows the network modal.
                UiManager.eligibleForClick = true;
            });
        }
    }

    public void ShowAchievementUi ()
    {
        if (UiManager.eligibleForClick)
        {	
            UiManager.eligibleForClick = false;

            SoundManager.Play(SoundName.Button, delegate {
                GameCenterManager.ShowAchievementsUi(delegate (bool success) {
                    if (!success)
                        ModalManager.DisplayNetworkProblemModal();
                });

                UiManager.eligibleForClick = true;
            });
        }
    }

    public void Rate()
    {
        if (UiManager.eligibleForClick)
        {
            UiManager.eligibleForClick = false;

            SoundManager.Play(SoundName.Button, delegate {
                AnalyticsService.Report("Rated");

                Application.OpenURL(LinkManager.GetLink(LinkName.RateAppShort));
                UiManager.eligibleForClick = true;
            });
        }
	}

	public void FBLike()
	{		
        Application.OpenURL ("https://www.facebook.com/RalveTro");
	}
		
	public void Share()
	{
		if (UiManager.eligibleForClick)
        {
            UiManager.eligibleForClick = false;
            // The flag is set before Close so that OnCloseFinish sees it, and eligibleForClick is
            // deliberately left false here.
            shareButtonWasClicked = true;

			SoundManager.Play(SoundName.Button);

            Close();
        }
    }
}
