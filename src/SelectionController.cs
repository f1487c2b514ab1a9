/*
 * Keeps a single selected ItemDisplay, moving a selection box onto it and showing the tooltip for
 * its type. Selecting clears the old item's flag, Deselect acts only for the tooltip type shown,
 * and clicks outside the UI deselect types 0 to 3.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SelectionController : MonoBehaviour
{
    public GameObject selectionBoxGO;
    public InventoryManager im;
    public GoldStats gs;
    public ItemDisplay currentSelection;
    public ItemDisplay previousSelection;
    public GameObject[] tooltips;
    public int selectionTT;
    public GameObject[] equipmentWindows;
    public SaleUIDisplay salesUI;

    void Update() {
        // Clicks over UI elements are skipped, so only clicks on the world clear the selection.
        if (Input.GetMouseButtonDown(0) && !EventSystem.current.IsPointerOverGameObject()) {
           DeselectAll();
        }
    }

    public bool CheckEquipmentWindows() {
        bool ret = false;
        for (int i = 0; i < equipmentWindows.Length; i++) {
            if (equipmentWindows[i].activeSelf) {
                ret = true;
            }
        }
        return ret;
    }

    public void DeselectAll() {
        for (int i = 0; i < 4; i++) {
            Deselect(i);
        }
    }
    //DESELECTION OF CURRENT TOOLTIP
    public void Deselect(int invNum) {
        // Callers pass a tooltip type, and a mismatched value is ignored, e.g. Deselect(2) does
        // nothing while a type 0 tooltip is shown.
        if (invNum == selectionTT) {
            for (int t = 0; t < tooltips.Length; t ++) {
                tooltips[t].SetActive(false);
            } 
            selectionBoxGO.SetActive(false);
            previousSelection = currentSelection;
            if (previousSelection) {
                previousSelection.selected = false;
            }
            currentSelection = null;
        }

    }

    public void SelectItem(ItemDisplay itemDisplay) {
        selectionBoxGO.SetActive(true);
        ScaleSelectionBox(itemDisplay.ttType);
        previousSelection = currentSelection;
        if (previousSelection) {
            previousSelection.selected = false;
        }
        currentSelection = itemDisplay;
        currentSelection.selected = true;
        selectionTT = currentSelection.ttType;
        // Other tooltips stay open while an equipment window is showing, so the new one opens
        // beside them.
        if (!CheckEquipmentWindows()) {
            for (int i = 0; i < tooltips.Length; i++) {
                tooltips[i].SetActive(false);
            }
        }
        
        selectionBoxGO.transform.position = currentSelection.transform.position;
        tooltips[selectionTT].SetActive(true);
        // Type 2 fills the sales panel's price field instead of calling SelectionDisplay.Display.
        if (selectionTT == 2) {
            salesUI.priceInput.text = "" + currentSelection.iItem.salePrice;
        }
        else {tooltips[selectionTT].GetComponent<SelectionDisplay>().Display();}



    }

    public void Follow() {
        if (currentSelection) {
        selectionBoxGO.transform.position = currentSelection.transform.position;
        }

    }

    public void ScaleSelectionBox(int type) {
        // Types 0 and 1 get the smaller box, and every other type gets the larger one.
        if (type == 1 || type == 0) {
            selectionBoxGO.transform.localScale = new Vector3(0.006978599f,0.006978599f,0.006978599f);
        }
        else {
            selectionBoxGO.transform.localScale = new Vector3(0.010834f,0.010834f,0.010834f);
        }
    }
}
