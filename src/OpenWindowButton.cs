/*
 * Opens its window by id when its key is pressed, unless the sale price field has keyboard focus.
 */
using TMPro;
using UnityEngine;

public class OpenWindowButton : MonoBehaviour
{
    public WindowController wc;
    public int id;
    public KeyCode key;
    public bool shift;
    public TMP_InputField saleField;

    void Update() {
        if (Input.GetKeyDown(key) && !saleField.isFocused) {
            wc.OpenWindow(id, false, false);

        }
    }
}
