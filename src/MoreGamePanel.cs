/*
 * Panel for other games: opening it translates the title and scrolls the list back to its left
 * edge, closing it refreshes the menu view, and OpenMoreGames hands off to cross-promotion.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityApp.Foundation;

public class MoreGamePanel : Panel
{
    public Transform holder;
    public Text title;
    public ScrollRect scrollRect;

    public override void Close ()
    {
        base.Close();
        UiManager.GetView<MenuUi>().Refresh();
    }

    public override void OnOpenStart ()
    {
        base.OnOpenStart();
        LocaleManager.Translate(title, "more_games");
        scrollRect.horizontalNormalizedPosition = 0;
    }

	public void OpenMoreGames()
	{
		CrossPromotion.ShowMoreGames();
	}
}
