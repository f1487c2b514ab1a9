/*
 * Repeats a price adjustment while a button is held. Pointer down sets buttonPressed, pointer up
 * or exit clears it, and Update calls saleUI.PriceButtonAdjust(amount) once per timerLimit seconds
 * while the flag is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ClickAdjustPrice : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    public bool buttonPressed;
    public SaleUIDisplay saleUI;
    public int amount;
    public float timer;
    public float timerLimit;
    private void OnEnable()
    {
        buttonPressed = false;
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        buttonPressed = true;
    }

    /// <summary>
    /// Dragging off the button stops the repeat.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData)
    {
        buttonPressed = false;
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        buttonPressed = false;
    }

    private void Update()
    {
        // The timer runs whether or not the button is held, so the first adjustment comes anywhere
        // from zero to timerLimit seconds after the press.
        timer += Time.deltaTime;

        if (timer > timerLimit)
        {
            timer = 0;
            if (buttonPressed)
            {
                saleUI.PriceButtonAdjust(amount);
            }
        }
    }
}
