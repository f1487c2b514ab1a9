using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tooltip for types 0, 1 and 3; type 2 is the sale tooltip and is not shown through here.
/// </summary>
public class SelectionDisplay : MonoBehaviour
{
    public SelectionController sc;
    public TextMeshProUGUI nameLabel, descLabel, typeLabel;
    public Image itemImage;

    public void Display() {
        Item item = sc.currentSelection.item;
        nameLabel.GetComponent<Localization.UILocalization>().SetKey(item.langName);
        descLabel.GetComponent<Localization.UILocalization>().SetKey(item.langDesc);
        typeLabel.GetComponent<Localization.UILocalization>().SetKey(item.langItemType);
        itemImage.sprite = item.image;
    }
}
