/*
 * A selectable inventory cell. Its look switches between locked, unlocked, selected and deselected
 * states using sprites passed in by the caller. A click is forwarded to PurchasePanel only while
 * the shared UiManager click gate is open, and the gate is closed first, so further taps are
 * ignored until other code reopens it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityApp.Foundation;

public class InventoryUiItem : MonoBehaviour, IPointerClickHandler
{
    public int index;
    public string id;
    public Text nameText;
    public Image selectionImage;
    public Image itemImage;
    public GameObject priceInfo;
    public GameObject lockBg;
    public Transform parent;
    public RectTransform parentRect;
    public Animator animator;

    public void Lock (Sprite sprite)
    {
        selectionImage.sprite = sprite;
        priceInfo.SetActive(true);
        lockBg.SetActive(true);

        // Locking stops the animator, and within this class only Select turns it back on.
        animator.enabled = false;
    }

    public void Unlock (Sprite sprite)
    {
        selectionImage.sprite = sprite;
        priceInfo.SetActive(false);
        lockBg.SetActive(false);

        animator.enabled = false;
    }

    public void Select (Sprite selectSprite)
    {
        selectionImage.sprite = selectSprite;
        animator.enabled = true;
    }

    public void DeSelect (Sprite deselectSprite)
    {
        selectionImage.sprite = deselectSprite;
        animator.enabled = false;
    }

    public void OnPointerClick (PointerEventData eventData)
    {
        if (UiManager.eligibleForClick)
        {
            UiManager.eligibleForClick = false;
            PurchasePanel.OnClickInventoryUiItem(this);
        }
    }
}
