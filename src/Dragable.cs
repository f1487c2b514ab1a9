/*
 * Lets an inventory item be dragged between UI drop zones. OnBeginDrag records the origin parent,
 * leaves a same-sized placeholder in its layout slot, and moves the item under dragParent. OnDrop
 * in a DropZone may then change parentReturnTo or set remove. OnEndDrag restores a sale price from
 * the stored table, moves the item into parentReturnTo, destroys the placeholder and refreshes the
 * inventory. All three handlers do nothing unless canDrag was set from the origin DropZone's
 * canDragFrom.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;

public class Dragable : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public Transform parentReturnTo = null;
    public Transform dragParent = null;
    public int saleSlotID = 0;
    Transform hover = null;
	public GameObject placeholder = null;
    public ItemDisplay itemDisplay;
    public InventoryManager im;
    public Item.ItemType itemType = Item.ItemType.INVENTORY;
    public bool canDrag = false;
    public bool remove = false;

    void Start() {
        // The type is looked up through the item manager by the display's item id; DropZone.OnDrop
        // compares it with its own itemType.
        itemType = im.itemMan.Get(itemDisplay.iItem.id).itemType;
    }

	public void OnBeginDrag(PointerEventData eventData) {
        parentReturnTo = this.transform.parent;
        // If the origin parent has no DropZone, canDrag keeps whatever value it already had, which
        // starts as false.
        if (parentReturnTo.GetComponent<DropZone>()) {
            canDrag = parentReturnTo.GetComponent<DropZone>().canDragFrom;
        }
        if (canDrag) {
            // The placeholder holds the item's place in the layout so siblings do not shift. It
            // copies the preferred size and sets flexible size to zero so it takes exactly the
            // item's footprint.
            placeholder = new GameObject();
            placeholder.transform.SetParent(this.transform.parent);
            LayoutElement le = placeholder.AddComponent<LayoutElement>();
            le.preferredWidth = this.GetComponent<LayoutElement>().preferredWidth;
            le.preferredHeight = this.GetComponent<LayoutElement>().preferredHeight;
            le.flexibleWidth = 0;
            le.flexibleHeight = 0;
            placeholder.transform.SetSiblingIndex(this.transform.GetSiblingIndex());
            this.transform.SetParent(dragParent);
            // Without this, the dragged item would be the raycast target under the pointer, and
            // the DropZone beneath would never receive OnDrop.
            this.GetComponent<CanvasGroup>().blocksRaycasts = false;

            // highlight the tables to put the item on
            if(itemDisplay) {
                itemDisplay.selCon.Deselect(itemDisplay.ttType);
                if(!itemDisplay.item.ingredient) {
                    im.HighlightTable(itemDisplay.item.salesID);
                    im.HighlightSlots(itemDisplay.item.itemType);
                }
            }
        }
	}
 
	public void OnDrag(PointerEventData eventData) {
        if (canDrag) {
		    this.transform.position = eventData.position;
        }
	}
 
	public void OnEndDrag(PointerEventData eventData) {
        if(canDrag) {
            // The price is read from the table at [id, color]. If it equals 50, the loop walks
            // from this color down to 0 and takes the first value that is not 50. If every entry
            // is 50, the value at index 0 stays. Example: color 3 with row [20, 50, 50, 50] gives
            // 20.
            itemDisplay.iItem.salePrice = im.gs.previousSalePrices[itemDisplay.iItem.id, itemDisplay.iItem.color];
            if(itemDisplay.iItem.salePrice == 50) {
                itemDisplay.iItem.salePrice = im.gs.previousSalePrices[itemDisplay.iItem.id, 0];
                for(int i = itemDisplay.iItem.color; i >= 0; i--) {
                    if(im.gs.previousSalePrices[itemDisplay.iItem.id, i] != 50) {
                        itemDisplay.iItem.salePrice = im.gs.previousSalePrices[itemDisplay.iItem.id, i];
                        break;
                    }
                }
            }
            this.transform.SetParent(parentReturnTo);
		    this.transform.localScale = new Vector3(1f,1f,1f);
            hover = null;
            
            // The placeholder was created under the original parent. A match therefore means no
            // drop zone changed parentReturnTo, and the item goes back to its old index; a new
            // zone puts it last.
            if(placeholder.transform.parent == parentReturnTo) {
                this.transform.SetSiblingIndex(placeholder.transform.GetSiblingIndex());
            } else {
                this.transform.SetSiblingIndex(parentReturnTo.childCount-1);
            }
            this.GetComponent<CanvasGroup>().blocksRaycasts = true;
            // The placeholder is destroyed only after its sibling index has been read above.
            Destroy(placeholder);
            StartCoroutine(im.RefreshInventory());
            // The tooltip type comes from the DropZone the item now sits in.
            itemDisplay.ttType = this.transform.parent.GetComponent<DropZone>().invType;
            im.DeHightlightTables();
            // remove is set by a trash-can DropZone during OnDrop, which runs before this handler.
            if(remove) {
                Destroy(this.gameObject);
            }
        }
    }
}
