/*
 * Drives the floating sale panel for the selected item. Each frame it shows the item's sprite,
 * toggles the on-sale indicator, flashes while the item is not for sale and follows the item on
 * screen. Its buttons flip the sale flag and change the price, writing the parsed value into the
 * item's salePrice.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SaleUIDisplay : MonoBehaviour
{
    public SelectionController sc;
    public GoldStats gs;
    public SalesController salesC;
    public Image itemImage;
    public TMP_InputField priceInput;

    public Camera   camera1;
    public Vector3  posOffset;
    public Vector3  offSet;
    public GameObject saleOnGO;
    public bool flash;

    public Image flashImage;
    public Color[] colors;
    public Color lerpedColor;
    public float flashTime;



    private void OnEnable() {
        // Enabling the panel resets the sales controller's focus timer, which holds off purchases
        // for a while.
        salesC.CostEdited();
        flashImage.color = colors[0];
    }

    private void Update() {
        ChangeDisplay();
        if (flash) {
            // PingPong carries the colour from colors[0] to colors[1] and back over two flashTime
            // periods.
            lerpedColor = Color.Lerp(colors[0],colors[1], Mathf.PingPong(Time.time / flashTime, 1));
            flashImage.color = lerpedColor;
        }
    }

    public void ChangeSaleStatus() {

        if (sc.currentSelection) {
            if (sc.currentSelection.iItem.forSale) {
                sc.currentSelection.iItem.forSale = false;
            }
            else {
                sc.currentSelection.iItem.forSale = true;
            }
        }
    }

    public void ChangeDisplay() {
        if (sc.currentSelection) {
            itemImage.sprite = sc.currentSelection.item.image;
            if (sc.currentSelection.iItem.forSale) {
                saleOnGO.SetActive(true);
                flash = false;
                // Resetting the colour stops the panel from staying mid-flash once the item goes
                // on sale.
                flashImage.color = colors[0];
            }
            else {
                saleOnGO.SetActive(false);
                flash = true;
            }
            Follow();
        }
    }

    public void Follow() {
        if (sc.currentSelection) {
            // The offset is authored for 1920x1080 and scaled to the screen, e.g. 100 on x becomes
            // 200 at 3840 wide.
            offSet = new Vector3(posOffset.x*(Screen.width/1920f),posOffset.y*(Screen.height/1080f),0);
            transform.position = sc.currentSelection.gameObject.transform.position + offSet;
        }
    }

    public void PriceButtonAdjust(int p) {
        if (sc.currentSelection) {
            // The buttons keep the price at least 1; non-numeric field text counts as 0.
            int.TryParse(priceInput.text, out int typed);
            priceInput.text = "" + System.Math.Max(1,typed + p);
        }
        ChangePrice();
    }
    public void ChangePrice() {
        // Typed prices are stored as entered, with no minimum; non-numeric text keeps the price.
        if (sc.currentSelection && int.TryParse(priceInput.text, out int price)) {
            sc.currentSelection.iItem.salePrice = price;
        }
    }
}
