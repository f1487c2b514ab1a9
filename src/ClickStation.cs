/*
 * Opens a window when the player left-clicks a world object. A 2D ray from gameCamera through the
 * mouse finds the collider. A hit on clickTarget or workstation opens the matching window through
 * wc, may snap the camera, and calls cd.Follows().
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;
using Localization;
using UnityEngine.UI;

public class ClickStation : MonoBehaviour
{
    public WindowController wc;
    public int craftingId;
    public int equipmentId;
    public Transform clickTarget;
    public Transform workstation;
    public Camera gameCamera;
    public Vector3 camPos;
    public Vector3 camPosEquip;

    public GameObject craftingWindow;
    public GameObject equipmentWindow;
    public CameraDrag cd;

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // Clicks that land on UI are ignored, so pressing a button that sits over a station
            // does not also open the station's window.
            if (EventSystem.current.IsPointerOverGameObject())
            {
                return;
            }

            RaycastHit2D hit = Physics2D.GetRayIntersection(gameCamera.ScreenPointToRay(Input.mousePosition), Mathf.Infinity);
            // clickTarget opens the equipment window at camPosEquip and workstation opens the
            // crafting window at camPos.
            if (hit.collider != null && hit.collider.transform == clickTarget)
            {
                // The camera jumps to the preset position only when cd.snapOnClick is set.
                if (cd.snapOnClick)
                {
                    gameCamera.transform.localPosition = camPosEquip;
                }
                wc.OpenWindow(equipmentId, false, false);
                cd.Follows();
            }
            if (hit.collider != null && hit.collider.transform == workstation)
            {
                if (cd.snapOnClick)
                {
                    gameCamera.transform.localPosition = camPos;
                }
                wc.OpenWindow(craftingId, false, false);
                cd.Follows();
            }
        }
    }
}
