/*
 * Shows one inventory entry as a clickable UI slot. ChangeDisplay stores the entry, looks up its
 * Item through ItemManager, sets the icon and refreshes the count label; a pointer click passes
 * this slot to the SelectionController.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

public class ItemDisplay : MonoBehaviour, IPointerClickHandler
{
    public InventoryItem iItem;
    public Item item;
    public int ttType;
    public bool selected;
    public SelectionController selCon;
    public ItemManager itemManager;
    public Image itemImage;
    public TextMeshProUGUI stackLabel;

    public void ChangeDisplay(InventoryItem iItem)
    {
        this.iItem = iItem;
        item = itemManager.Get(iItem.id);
        itemImage.sprite = item.image;
        ChangeStacks();
    }

    public void ChangeStacks()
    {
        // A single item shows no count.
        if (iItem.stacks == 1)
        {
            stackLabel.text = "";
        }
        else
        {
            // Any count other than 1, zero included, is shown as a number.
            stackLabel.text = "" + iItem.stacks;
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        selCon.SelectItem(this);
    }
}
