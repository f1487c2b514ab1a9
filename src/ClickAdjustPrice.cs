using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Holding the button repeats the price change once every timerLimit seconds.
/// </summary>
public class ClickAdjustPrice : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public bool buttonPressed;
    public SaleUIDisplay saleUI;
    public int amount;
    public float timer;
    public float timerLimit;
    private void OnEnable()
    {
        // Resets the held state so a release missed while disabled doesn't leave the button
        // auto-repeating.
        buttonPressed = false;
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        buttonPressed = true;
    }

    /// <summary>
    /// This is not wired to pointer exit, because IPointerExitHandler is not implemented; dragging
    /// off the button keeps repeating until release.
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
        // The timer runs even when not pressed, so the first adjustment after pressing can come
        // anywhere from immediately to timerLimit later.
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
