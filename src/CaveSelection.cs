/*
 * Drives one cave entry on the selection screen: it holds a cave type and chosen tier, forwards
 * clicks to CaveCover to highlight the entry or start mining, and keeps the tier label, level
 * label and tier arrows current. Labels go through CaveCover's delayed localization coroutine.
 */
using TMPro;
using UnityEngine;

public class CaveSelection : MonoBehaviour
{
    public int caveID;
    public int tier;
    public GameObject selectionBox;
    public CaveCover cc;
    public int[] lockNums;
    public GameObject[] arrows;
    public TextMeshProUGUI tierLabel;
    public TextMeshProUGUI levelLabel;

    void Start()
    {
        StartCoroutine(cc.DelayedText(tierLabel.GetComponent<Localization.UILocalization>(), 0.05f,"main_title11",tier+1));
        // Shows the shop level needed for the current tier.
        StartCoroutine(cc.DelayedText(levelLabel.GetComponent<Localization.UILocalization>(), 0.05f,"main_title19", lockNums[tier]));
    }

    public void ClickSelect() {
        cc.CaveSelection(caveID);
    }

    public void GoMining() {
        cc.StartCave(caveID,tier);
    }

    /// <summary>
    /// Rechecks the arrows and restarts both label coroutines every frame.
    /// </summary>
    void Update() {
        CheckLocks();

        StartCoroutine(cc.DelayedText(tierLabel.GetComponent<Localization.UILocalization>(), 0.05f,"main_title11",tier+1));
        StartCoroutine(cc.DelayedText(levelLabel.GetComponent<Localization.UILocalization>(), 0.05f,"main_title19", lockNums[tier]));
    }

    /// <summary>
    /// Shifts the tier by c and clamps it to 0..2, e.g. 2 + 1 stays 2.
    /// </summary>
    public void ChangeTier(int c) {
        tier+=c;
        if(tier<0) {
            tier = 0;
        }
        if(tier>2) {
            tier = 2;
        }
        StartCoroutine(cc.DelayedText(tierLabel.GetComponent<Localization.UILocalization>(), 0.05f,"main_title11",tier+1));
        StartCoroutine(cc.DelayedText(levelLabel.GetComponent<Localization.UILocalization>(), 0.05f,"main_title19", lockNums[tier]));
    }

    /// <summary>
    /// The up arrow shows only below the top tier and once the shop level meets the next tier's
    /// lock; the down arrow shows at any tier above 0.
    /// </summary>
    public void CheckLocks() {
        if(tier<2) {
            if(cc.gs.shopLevel >= lockNums[tier+1]) {
                arrows[1].SetActive(true);
            } else {
                arrows[1].SetActive(false);
            }
        } else {
            arrows[1].SetActive(false);
        }


        if(tier>0) {
            arrows[0].SetActive(true);
        } else {
            arrows[0].SetActive(false);
        }
    }
}
