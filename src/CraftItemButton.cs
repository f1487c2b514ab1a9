/*
 * Starts crafting the selected recipe at csc's station. A selection must exist before CraftClicked
 * runs.
 */
using UnityEngine;
using TMPro;
using Localization;
using UnityEngine.UI;

public class CraftItemButton : MonoBehaviour
{
    public CraftingSelectionController csc;
    public void CraftClicked()
    {
        csc.craftC.CraftButtonClicked(csc.currentSelection.item.itemID, csc.stationID);
    }
}
