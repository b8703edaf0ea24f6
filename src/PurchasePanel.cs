/*
 * Shows the character tiles and handles taps on them: an owned character becomes the current one
 * at once, and any other starts a coin purchase that selects it on success. Selecting saves the
 * choice, reloads the player and redraws the tiles through the static instance captured in Awake,
 * so the panel must have woken before any tap.
 */
using UnityApp.Foundation;
using UnityApp.Store;
using UnityEngine;

/// <summary>
/// The shop: one tile per character, locked until bought; the selected one is the player's look.
/// </summary>
public class PurchasePanel : Panel
{
    public InventoryUiItem[] items;
    public Sprite lockSprite;
    public Sprite unlockSprite;
    public Sprite selectSprite;

    private static PurchasePanel instance;

    void Awake()
    {
        instance = this;
    }

    public override void Open()
    {
        Refresh();
        base.Open();
    }

    public override void Close()
    {
        base.Close();
        // The menu is redrawn on close so it reflects the character picked here.
        UiManager.GetView<MenuUi>().Refresh();
    }

    void Refresh()
    {
        string selected = StoreManager.GetLastUseItemId(StoreName.Character);
        foreach (InventoryUiItem item in items)
        {
            // Unbought tiles get only the lock sprite; the owned tile matching the last used id
            // gets both the unlock and the select sprite.
            if (!StoreManager.HasBought(item.id))
            {
                item.Lock(lockSprite);
            }
            else if (item.id == selected)
            {
                item.Unlock(unlockSprite);
                item.Select(selectSprite);
            }
            else
            {
                item.Unlock(unlockSprite);
            }
        }
    }

    /// <summary>
    /// An owned character is selected; another is bought with coins first.
    /// </summary>
    public static void OnClickInventoryUiItem(InventoryUiItem item)
    {
        var character = (Character)StoreManager.GetItem(StoreName.Character, item.id);
        if (StoreManager.HasBought(item.id))
        {
            Select(character);
            // eligibleForClick is set back to true on every path, a failed purchase included, so
            // taps are accepted again.
            UiManager.eligibleForClick = true;
            return;
        }
        StoreManager.BuyItem(item.id, character.price, success =>
        {
            if (success)
            {
                SoundManager.Play(SoundName.Celebration);
                Select(character);
            }
            UiManager.eligibleForClick = true;
        });
    }

    static void Select(Character character)
    {
        StoreManager.SetLastUseItemId(StoreName.Character, character.id);
        Player.ReloadCurrentPlayerData(character);
        instance.Refresh();
    }
}
