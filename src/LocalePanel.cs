/*
 * Runs a language picker panel: on open it highlights the button for the current locale, and each
 * click moves that highlight once the locale matches the clicked button.
 */
using System.Collections.Generic;
using UnityApp.Foundation;
using UnityEngine;
using UnityEngine.Events;

public class LocalePanel : Panel
{
    public Sprite selectSprite;
    public Sprite deselectSprite;

    public UnityEngine.UI.Text title;

    public Color orangeColor;
    public Color blackColor;


    public List<LocaleButton> buttons;

    /// <summary>
    /// Holds the button that is highlighted now, so a later click can un-highlight it.
    /// </summary>
    LocaleButton lastSelected;

    public override void Open()
    {
        int length = buttons.Count;

        title.text = LocaleManager.Translate("language");

        for (int i = 0; i < length; i++)
        {
            // Each button is handed this panel through SetView before it is compared with the
            // current locale.
            buttons[i].SetView(this);

            if (buttons[i].IsEqual(LocaleManager.currentLocale))
            {
                buttons[i].Select(selectSprite, orangeColor);
                lastSelected = buttons[i];
            }
        }

        base.Open();
    }

    public override void Close()
    {
        base.Close();
        // After the base close runs, the menu view is refreshed.
        UiManager.GetView<MenuUi>().Refresh();
    }

    public void OnLocaleButtonClicked(LocaleButton button)
    {
        title.text = LocaleManager.Translate("language");

        // The highlight moves only when the clicked button equals the current locale. lastSelected
        // must have been set by Open, because calling DeSelect on null throws.
        if (button.IsEqual(LocaleManager.currentLocale))
        {
            lastSelected.DeSelect(deselectSprite, blackColor);
            button.Select(selectSprite, orangeColor);
            lastSelected = button;
        }
    }
}
