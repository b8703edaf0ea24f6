/*
 * Runs the resume button for a periodic revive paid with coins or a video, which MenuUi shows from
 * its scheme callbacks. The two-argument SetActive records the payment type and swaps the icon,
 * and MenuUi uses GetButtonType to decide when to hide the button. OnClick asks SchemeManager for
 * the current periodic scheme, reports it and marks it pending.
 */
using UnityApp.Ads;
using UnityApp.Foundation;
using UnityEngine;
using UnityEngine.UI;

public class PeriodicRevivalButton : MonoBehaviour
{
    public Text buttonText;
    public GameObject coinIcon;
    public GameObject videoIcon;

    /// <summary>
    /// Set to None whenever the two-argument overload hides the button or gets None. The
    /// one-argument SetActive leaves it unchanged.
    /// </summary>
    Type type;

    public enum Type
    {
        None, Coin, Video
    }

    public Type GetButtonType()
    {
        return type;
    }

    public void UpdateUIText()
    {
        buttonText.text = LocaleManager.Translate("resume");
    }

    public bool IsActive()
    {
        return gameObject.activeSelf;
    }

    public void SetActive(bool b)
    {
        gameObject.SetActive(b);
    }

    public void SetActive(bool b, Type type)
    {
        gameObject.SetActive(b);
        if (b && type == Type.Coin)
        {
            this.type = type;
            coinIcon.SetActive(true);
            videoIcon.SetActive(false);
            AnalyticsService.Report("Periodic_Revival_Offered_By_Coin");
        }
        else if (b && type == Type.Video)
        {
            this.type = type;
            coinIcon.SetActive(false);
            videoIcon.SetActive(true);
            AnalyticsService.Report("Periodic_Revival_Offered_By_Video");
        }
        else
        {
            this.type = Type.None;
        }
    }

    /// <summary>
    /// If the current scheme is neither periodic coin nor periodic video, nothing happens and the
    /// button stays visible.
    /// </summary>
    public void OnClick()
    {
        SchemeManager.SchemeType bestPeriodicScheme = SchemeManager.GetPeriodicReviveScheme();
        if (bestPeriodicScheme == SchemeManager.SchemeType.PeriodicCoinRevive ||
            bestPeriodicScheme == SchemeManager.SchemeType.PeriodicVideoRevive)
        {
            if (bestPeriodicScheme == SchemeManager.SchemeType.PeriodicCoinRevive)
            {
                AnalyticsService.Report("Periodic_Revival_Took_By_Coin");
            }
            else if (bestPeriodicScheme == SchemeManager.SchemeType.PeriodicVideoRevive)
            {
                AnalyticsService.Report("Periodic_Revival_Took_By_Video");
            }
            SetActive(false);
            SchemeManager.SetPendingScheme(bestPeriodicScheme);
        }
    }
}
