/*
 * Manages the menu's gift panel. ShowFreeGiftButton runs each time the panel is shown. It resets
 * the per-showing click guards and shows at most one coin offer: a one-time gift once enough games
 * have been played, a periodic gift once enough hours have passed, or a rewarded-video gift.
 * ShowRandomCharacterButton separately offers a character paid for from the coin balance. The
 * Give* methods are button handlers that grant each reward once per showing, and the coin handlers
 * hold UiManager.eligibleForClick false while a reward is in progress. HideButtons slides both
 * button groups off screen using a 0 to 1 progress value.
 */
using System;
using UnityApp.Ads;
using UnityApp.Foundation;
using UnityApp.Store;
using UnityEngine;
using UnityEngine.UI;

public class GiftOffer : MonoBehaviour
{

    //Retangle Transfrom
    [Header("RectTransform")]
    [SerializeField] RectTransform leftGiftButtonRect;
    [SerializeField] RectTransform rightGiftButtonRect;

    /// <summary>
    /// Both groups sit at height -200. They are shown at x ±220 and hidden at x ±500, so they slide
    /// outward off the sides of the screen.
    /// </summary>
    readonly Vector2 leftHiddenPos = new Vector2(-500, -200);
    readonly Vector2 leftShownPos = new Vector2(-220, -200);
    readonly Vector2 rightHiddenPos = new Vector2(500, -200);
    readonly Vector2 rightShownPos = new Vector2(220, -200);

    public Image periodicGiftButton;
    public Sprite periodicGiftCoinSprite;

    public Image oneTimeGiftButton;
    public Sprite oneTimeGiftCoinSprite;

    public Image videoGiftButton;
    public Sprite videoGiftButtonSprite;
    public Sprite videoGiftCoinSprite;

    public ParticleSystem freeGiftParticle;
    public ParticleSystem randomCharParticle;

    public Sprite freeGiftBoxSprite;
    public Sprite giftOpenSprite;
    public Sprite randCharGiftBoxSprite;

    private const string ONE_TIME_FREE_GIFT_KEY = "once_free_gift";
    private const string PERIODIC_FREE_GIFT_KEY = "periodic_free_gift";

    private bool isAvailablePeriodicFreeGift;
    private bool isAvailableOneTimeFreeGift;
    private bool isAvailableVideoCoinGift;

    /// <summary>
    /// Per-showing click guards. ShowFreeGiftButton clears all four, and the first click sets one,
    /// so each reward is granted at most once per showing of the panel.
    /// </summary>
    private bool videoGiftButtonWasClicked;
    private bool randomGiftButtonWasClicked;
    private bool oneTimeGiftButtonWasClicked;
    private bool periodicGiftButtonWasClicked;

    public GiftConfig config;

    public Image randomCharButton;
    public Image randomCharImage;

    /// <summary>
    /// The character drawn by ShowRandomCharacterButton and later bought by GiveRandomCharacter. It
    /// is null when nothing was drawn.
    /// </summary>
    private Character randomItem;

    /// <summary>
    /// Offers are checked in a fixed priority: one-time, then periodic, then video. Only the first
    /// that qualifies is shown, because each later check sits in the else branch of the earlier
    /// one.
    /// </summary>
    public void ShowFreeGiftButton()
    {
        leftGiftButtonRect.anchoredPosition = leftShownPos;
        rightGiftButtonRect.anchoredPosition = rightShownPos;
        gameObject.SetActive(true);
        videoGiftButtonWasClicked = false;
        randomGiftButtonWasClicked = false;
        oneTimeGiftButtonWasClicked = false;
        periodicGiftButtonWasClicked = false;
        isAvailableOneTimeFreeGift = false;
        isAvailablePeriodicFreeGift = false;
        isAvailableVideoCoinGift = false;
        freeGiftParticle.gameObject.SetActive(false);
        periodicGiftButton.gameObject.SetActive(false);
        oneTimeGiftButton.gameObject.SetActive(false);
        videoGiftButton.gameObject.SetActive(false);

        // The play count must be strictly greater than the threshold, so a threshold of 10 needs
        // 11 games. The flag is then set to 1 immediately, so this gift is offered only once even
        // if it is never tapped.
        isAvailableOneTimeFreeGift = StatManager.GetTotalPlayed() > config.oneTimeFreeGiftThreshold && PlayerPrefs.GetInt(ONE_TIME_FREE_GIFT_KEY) == 0;
        if (isAvailableOneTimeFreeGift)
        {                  
            isAvailableOneTimeFreeGift = false;
            oneTimeGiftButton.sprite = freeGiftBoxSprite;
            oneTimeGiftButton.gameObject.SetActive(true);
            PlayerPrefs.SetInt(ONE_TIME_FREE_GIFT_KEY, 1);
        }
        else
        {
            DateTime lastPickTime;
            // With no stored time, the current time is saved. The periodic gift therefore first
            // appears one full threshold after this first check.
            if (!PlayerPrefs.HasKey(PERIODIC_FREE_GIFT_KEY))
            {
                lastPickTime = DateTime.Now;
                PrefsManager.SetDateTime(PERIODIC_FREE_GIFT_KEY, lastPickTime);
            }
            else
            {
                lastPickTime = PrefsManager.GetDateTime(PERIODIC_FREE_GIFT_KEY);
            }
            TimeSpan timeSinceLastPick = DateTime.Now - lastPickTime;
            double hoursPassed = timeSinceLastPick.TotalHours;
            // Example: with a threshold of 24 and a last pick 30 hours ago, hoursPassed is 30 and
            // the gift shows. At 23.5 hours it does not.
            isAvailablePeriodicFreeGift = hoursPassed >= config.periodicFreeGiftThreshold;
            if (isAvailablePeriodicFreeGift)
            {               
                isAvailableOneTimeFreeGift = false;
                periodicGiftButton.sprite = freeGiftBoxSprite;
                periodicGiftButton.gameObject.SetActive(true);
                // The wait restarts when the gift is displayed, not when it is claimed.
                PlayerPrefs.SetString(PERIODIC_FREE_GIFT_KEY, DateTime.Now.Ticks.ToString());
            }
            else
            {
                // The video offer appears only when the store item passed to HasBought has not
                // been bought and a reward video is ready.
                isAvailableVideoCoinGift = !StoreManager.HasBought("com.ralvetro.boowee.removead") && AdManager.IsAvailableRewardVideo();
                if (isAvailableVideoCoinGift)
                {              
                    isAvailableVideoCoinGift = false;
                    videoGiftButton.sprite = videoGiftButtonSprite;
                    videoGiftButton.gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// value is animation progress: 0 keeps the shown positions and 1 gives the hidden ones. For
    /// example, 0.5 puts the right group at x 360. Only an exact 1 deactivates the panel.
    /// </summary>
    public void HideButtons(float value)
    {
        rightGiftButtonRect.anchoredPosition = Vector2.Lerp(rightShownPos, rightHiddenPos, value);
        leftGiftButtonRect.anchoredPosition = Vector2.Lerp(leftShownPos, leftHiddenPos, value);
        if (value == 1)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Skipped once the random gift was tapped in this showing, so the opened box stays on screen.
    /// Otherwise it draws a character and shows the box only when the balance is at least the
    /// threshold and the store returned a character.
    /// </summary>
    public void ShowRandomCharacterButton()
    {
        if (!randomGiftButtonWasClicked)
        {
            randomCharButton.gameObject.SetActive(false);
            randomCharImage.gameObject.SetActive(false);
            randomItem = null;
            int balance = StoreManager.GetBalance();
            randomItem = StoreManager.GetRandomItem(StoreName.Character) as Character;
            if (balance >= config.randomCharacterPurchaseThreshold && randomItem != null)
            {                
                randomCharButton.sprite = randCharGiftBoxSprite;
                randomCharButton.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// The guard is set before the purchase starts, so extra taps cannot start a second purchase.
    /// Everything visible, including selecting the character and reloading the player, happens only
    /// in the success callback.
    /// </summary>
    public void GiveRandomCharacter()
    {
        if (!randomGiftButtonWasClicked && randomItem != null)
        {
            randomGiftButtonWasClicked = true;
            StoreManager.BuyItem(randomItem.id, (success) =>
            {
                if (success)
                {
                    randomCharButton.sprite = giftOpenSprite;
                    randomCharImage.sprite = randomItem.sprite;
                    randomCharImage.gameObject.SetActive(true);
                    randomCharParticle.Play();
                    SoundManager.Play(SoundName.Celebration, null);
                    StoreManager.SetLastUseItemId(StoreName.Character, randomItem.id);
                    Player.ReloadCurrentPlayerData(randomItem);
                }
            });
        }
    }

    /// <summary>
    /// Clicks stay locked until the button sound's completion callback runs, and the coins are
    /// added in that callback. Calling Stop before Play restarts the particles from the beginning.
    /// </summary>
    public void GiveOneTimeGift()
    {
        if (UiManager.eligibleForClick && !oneTimeGiftButtonWasClicked)
        {
             UiManager.eligibleForClick = false;
            oneTimeGiftButtonWasClicked = true;
            SoundManager.Play(SoundName.Button, () =>
            {
                UiManager.eligibleForClick = true;
                StoreManager.AddBalance(config.oneTimeFreeGiftAmount);
                oneTimeGiftButton.sprite = oneTimeGiftCoinSprite;
                freeGiftParticle.gameObject.SetActive(true);
                freeGiftParticle.Stop();
                freeGiftParticle.Play();
                SoundManager.Play(SoundName.Celebration, null);
            });
        }
    }

    /// <summary>
    /// The button is hidden and clicks are unlocked before the ad starts. The button returns,
    /// showing the coin sprite, only from the reward callback.
    /// </summary>
    public void GiveVideoCoinGift()
    {
        if (UiManager.eligibleForClick && !videoGiftButtonWasClicked)
        {
            UiManager.eligibleForClick = false;
            videoGiftButtonWasClicked = true;
            SoundManager.Play(SoundName.Button, () =>
            {
                videoGiftButton.gameObject.SetActive(false);
                UiManager.eligibleForClick = true;
                // Coins are added only when the video was watched to the end.
                AdManager.ShowRewardVideo((rewarded) =>
                {
                    if (!rewarded) return;
                    StoreManager.AddBalance(config.videoGiftAmount);
                    videoGiftButton.gameObject.SetActive(true);
                    videoGiftButton.sprite = videoGiftCoinSprite;
                    freeGiftParticle.gameObject.SetActive(true);
                    freeGiftParticle.Stop();
                    freeGiftParticle.Play();
                    SoundManager.Play(SoundName.Celebration, null);
                }, null, null);
            });
        }
    }

    /// <summary>
    /// Unlike the other coin gifts, this grants the coins at once without waiting for the sound,
    /// and it locks and unlocks clicks within the same call.
    /// </summary>
    public void GivePeriodicCoinGift()
    {
        if (UiManager.eligibleForClick && !periodicGiftButtonWasClicked)
        {
            UiManager.eligibleForClick = false;
            periodicGiftButtonWasClicked = true;
            SoundManager.Play(SoundName.Button, null);
            periodicGiftButton.sprite = periodicGiftCoinSprite;
            freeGiftParticle.gameObject.SetActive(true);
            freeGiftParticle.Stop();
            freeGiftParticle.Play();
            StoreManager.AddBalance(config.periodicFreeGiftAmount);
            UiManager.eligibleForClick = true;
        }
    }

    /// <summary>
    /// Called after an ad closes. It hides the video gift button when no further reward video is
    /// ready.
    /// </summary>
    public void OnCloseAd()
    {
        if (!AdManager.IsAvailableRewardVideo())
        {
            videoGiftButton.gameObject.SetActive(false);
        }
    }
}
