using UnityEngine;

/// <summary>
/// Button handler that optionally clears one inventory's selection, then swaps which of two objects
/// is shown.
/// </summary>
public class MinimizeWindow : MonoBehaviour
{
    public int invNum;
    public SelectionController sc;
    public GameObject onGO;
    public GameObject offGO;

    public void MinMaxWindow() {

        // An invNum of -1 skips deselection; any other value deselects that inventory's tooltip
        // first.
        if (invNum != -1) { //Debug place button for direct purchase, no INV num
            sc.Deselect(invNum);
        }

        onGO.SetActive(true);
        offGO.SetActive(false);
    }
}
