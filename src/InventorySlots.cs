/*
 * Passes an item to the ItemDisplay at a given slot index for display.
 */
using UnityEngine;

public class InventorySlots : MonoBehaviour
{
    public ItemDisplay[] displays;
    public Transform invParent;

    public void ChangeDisplay(int slot, InventoryItem iItem)
    {
        displays[slot].ChangeDisplay(iItem);
    }


}
