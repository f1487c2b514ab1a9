/*
 * Opens one window from the windows array by index, optionally toggling it shut or hiding all
 * others first; an out-of-range id throws.
 */
using UnityEngine;

public class WindowController : MonoBehaviour
{
    public GameObject[] windows;

    public void OpenWindow(int id, bool toggle, bool closeOthers) {
        // With toggle, a window that is already open is closed instead.
        if (toggle && windows[id].activeSelf) {
            windows[id].SetActive(false);
            return;
        }
        if (closeOthers) {
            for (int i = 0; i < windows.Length; i++) {
                if (i != id) {
                    windows[i].SetActive(false);
                }
            }
        }
        // Reached only when not toggling shut, so the window ends open.
        windows[id].SetActive(true);
    }
}
