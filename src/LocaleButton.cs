/*
 * A language button: a click saves its locale as the current one and then hands the button to the
 * owning panel so the panel can restyle the choices.
 */
using UnityApp.Foundation;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One language of the language panel.
/// </summary>
public class LocaleButton : MonoBehaviour
{
    public string locale;
    public Image image;
    public Text label;

    private LocalePanel panel;

    public void SetView(LocalePanel panel)
    {
        this.panel = panel;
    }

    public bool IsEqual(string locale)
    {
        return this.locale == locale;
    }

    public void Select(Sprite sprite, Color color)
    {
        image.sprite = sprite;
        label.color = color;
    }

    public void DeSelect(Sprite sprite, Color color)
    {
        image.sprite = sprite;
        label.color = color;
    }

    /// <summary>
    /// SetView must have run first, since panel is used here; the locale is stored before the panel
    /// hears of the click.
    /// </summary>
    public void OnClick()
    {
        LocaleManager.SetLocale(locale);
        panel.OnLocaleButtonClicked(this);
    }
}
