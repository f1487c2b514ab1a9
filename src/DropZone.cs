/*
 * Decides whether a dropped Dragable may land here by setting its parentReturnTo, which
 * Dragable.OnEndDrag then applies. Trash-can zones take any item, add gold equal to its stack
 * count and mark it for removal.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;

public class DropZone : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler
{
    public bool canDragFrom = true;
    public InventoryManager im;
    public int invType;
    public Item.ItemType itemType = Item.ItemType.INVENTORY;
    public GoldStats gs;
    public int saleSlotID;
    public bool salesTable = false;
    public bool jack = false;
    public bool trashCan = false;

	public void OnDrop(PointerEventData eventData) {
		Dragable d = eventData.pointerDrag.GetComponent<Dragable>();
        if(d && canDragFrom) {
            if(!trashCan) {
                // Ingredients are refused. The slot must match the item's slot, or this zone must
                // be jack, slot 0 or above 99. The type must match, or this zone must be a sales
                // table or of INVENTORY type.
                if(!d.itemDisplay.item.ingredient && (jack || d.saleSlotID == saleSlotID || saleSlotID == 0 || saleSlotID > 99) && (salesTable || itemType == d.itemType || itemType == Item.ItemType.INVENTORY)) {
                    // With free space at index invType+saleSlotID the item simply moves here. When
                    // there is none, a zone with saleSlotID over 99 that is not a sales table, not
                    // jack and not the item's current target still takes the item and calls
                    // SwapEquipment for that index.
                    if(im.HasSpace(invType+saleSlotID)) {
                        d.parentReturnTo = this.transform;
                    } else if(!salesTable && !jack && saleSlotID > 99 && d.parentReturnTo != this.transform) {
                        d.parentReturnTo = this.transform;
                        d.transform.localScale = new Vector3(1f,1f,1f);
                        im.SwapEquipment(invType+saleSlotID);
                    }
                }
            } else {
                d.parentReturnTo = this.transform;
                gs.AddGold(d.itemDisplay.iItem.stacks, false);
                d.remove = true;
            }
            // The sound plays for every droppable item here, even when none of the branches placed
            // it.
            gs.am.Play("equipment");
        }
	}

    public void OnPointerEnter(PointerEventData eventData) {
    }

    public void OnPointerExit(PointerEventData eventData) {
    }
}
