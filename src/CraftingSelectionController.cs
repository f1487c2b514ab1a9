/*
 * Runs the crafting window and HUD for the station given by stationID, reading the shared arrays
 * in craftC. Selecting a recipe fills the tooltip through ChangeDisplay. Each frame, Update
 * refreshes the bonuses, upgrade display, progress bars, item images and button visibility from
 * craftC's state for this slot. itemBonuses, recomputed every frame, is read back by craftC for
 * crafting time, color and ingredient rolls. Upgrades spend gs.gold to raise this station's level,
 * up to 5.
 */
using UnityEngine;
using TMPro;
using Localization;
using UnityEngine.UI;
using System;

public class CraftingSelectionController : MonoBehaviour
{
    public int stationID;

    public GoldStats gs;
    [Header("SELECTION")]
    public InventoryManager im;
    public ItemManager itemM;
    public CraftingController craftC;

    public CraftingRecipeDisplay currentSelection;
    public CraftingRecipeDisplay previousSelection;

    [Header("TOOLTIP")]
    public GameObject tooltipGO;
    public TextMeshProUGUI itemName;
    public Image imageTT;
    public TextMeshProUGUI str;
    public TextMeshProUGUI dex;
    public TextMeshProUGUI charisma;
    public TextMeshProUGUI wis;
    public TextMeshProUGUI end;
    public TextMeshProUGUI luck;
    public GameObject specialGO;
    public TextMeshProUGUI special;

    public Item[] tempItems;
    public GameObject[] itemReqGOs;
    public Image[] itemReqImages;
    public TextMeshProUGUI[] itemReqAmts;
    public int tempItemCount;
    public int tempItemNeeded;

    public TextMeshProUGUI timeToCraftLabel;
    public TextMeshProUGUI goldCostLabel;
    TimeSpan craftTimeSpan;

    [Header("CRAFTING")]
    public Sprite blankImage;
    TimeSpan timeLeftSpan;
    public Image progressBar;
    public Image progressBarHUD;
    public TextMeshProUGUI percentCompleteLabel;
    public TextMeshProUGUI percentCompleteLabelHUD;
    public GameObject claim1;
    public GameObject claim2;
    public TextMeshProUGUI timeLeftLabel;
    public Image craftingItemImage;
    public Image craftingItemImage2;
    public GameObject craftButton;
    public GameObject craftingLabelGO;
    public GameObject craftingLabelGO2;

    private float time;
    private float fill;
    public GameObject craftHUD;
    public GameObject onOffParent;

    [Header("CRAFTING")]
    public int[] statOrder;   // 0 strength, 1 dex, 2 char, 3 wis, 4 endurance, 5 luck
    public float[] itemBonuses;  //  0 craft time, 1 auto flawless, 2 auto spare ingredient

    [Header("UPGRADES")]
    public int[] upgradeCosts;
    public TextMeshProUGUI upgradeCostLabel;
    public TextMeshProUGUI levelLabel;
    public GameObject[] upgradeQuestionMarks;
    public GameObject[] upgradePopOuts;
    public GameObject[] upgradesOwned;

    public void UpgradeDisplay()
    {
        // Level 5 is the cap. Below it, the label shows the cost of the next level.
        if (craftC.stationLevels[stationID] < 5)
        {
            upgradeCostLabel.text = string.Format("{0}", upgradeCosts[craftC.stationLevels[stationID]]);
        }
        else
        {
            upgradeCostLabel.text = "MAXED";
        }

        // Of the five slots, those at or below the level lose their question mark, and those below
        // the level show as owned. At level 2, slots 0 and 1 are owned, slot 2 is revealed but not
        // owned, and slots 3 and 4 keep their question marks.
        for (int i = 0; i < 5; i++)
        {
            if (craftC.stationLevels[stationID] >= i)
            {
                upgradeQuestionMarks[i].SetActive(false);
                if (craftC.stationLevels[stationID] > i)
                {
                    upgradesOwned[i].SetActive(true);
                }
            }
            else
            {
                upgradeQuestionMarks[i].SetActive(true);
            }
        }
    }

    public void PopOut(int p)
    {
        // Toggles the pop-out at index p.
        if (upgradePopOuts[p].activeSelf)
        {
            upgradePopOuts[p].SetActive(false);
        }
        else
        {
            upgradePopOuts[p].SetActive(true);
        }
    }

    public void UpgradeLevel()
    {
        if (craftC.stationLevels[stationID] < 5)
        {
            // The cost is read before the level rises, so going from level 2 to 3 costs
            // upgradeCosts[2].
            if (gs.gold >= upgradeCosts[craftC.stationLevels[stationID]])
            {
                gs.gold -= upgradeCosts[craftC.stationLevels[stationID]];
                craftC.stationLevels[stationID]++;
            }
        }
    }

    public void Collect()
    {
        // There is nothing to claim while the slot holds -1.
        if (craftC.craftedItems[stationID] != -1)
        {
            craftC.CollectItem(craftC.craftedItems[stationID], stationID);
        }
    }

    public void SelectItem(CraftingRecipeDisplay craftingRecipeDisplay)
    {
        // Choosing the entry that is already selected does nothing. Otherwise the old entry's
        // highlight is cleared and the tooltip is rebuilt for the new item.
        if (currentSelection != craftingRecipeDisplay)
        {
            tooltipGO.SetActive(true);
            previousSelection = currentSelection;
            currentSelection = craftingRecipeDisplay;
            if (previousSelection)
            {
                previousSelection.Deselect();
            }
            ChangeDisplay(currentSelection.item);
        }
    }

    public void ChangeDisplay(Item item)
    {
        itemName.GetComponent<UILocalization>().SetKey(item.langName);

        str.text = item.strength.ToString();
        dex.text = item.dexterity.ToString();
        charisma.text = item.charisma.ToString();
        wis.text = item.wisdom.ToString();
        end.text = item.endurance.ToString();
        luck.text = item.luck.ToString();

        goldCostLabel.text = string.Format("{0}", item.goldCost);

        if(gs.gold >= item.goldCost)
        {
            goldCostLabel.color = Color.green;
        }
        else
        {
            goldCostLabel.color = Color.white;
        }

        // Shows minutes and seconds of the bonus-reduced time, so 125 seconds becomes 2:05. The
        // int cast truncates minutes, so one hour shows as 60:00.
        craftTimeSpan = TimeSpan.FromSeconds(craftC.GetCraftingTime(item.itemID, stationID));
        timeToCraftLabel.text = string.Format("{0:0}:{1:00}", (int)craftTimeSpan.TotalMinutes, craftTimeSpan.Seconds);

        // An empty special text hides its panel.
        if (item.specialText.Equals(""))
        {
            specialGO.SetActive(false);
        }
        else
        {
            special.text = item.specialText.ToString();
            specialGO.SetActive(true);
        }

        imageTT.sprite = item.image;
        //ingredient
        for (int i = 0; i < itemReqGOs.Length; i++)
        {
            // Loops over the requirement slots in the UI, so craftingIngredients must have at
            // least itemReqGOs.Length entries. Each shown slot reads have/need, such as 3/5, in
            // white until storage reaches 5.
            if (item.craftingIngredients[i] == -1)
            {
                itemReqGOs[i].SetActive(false);
            }
            else
            {
                tempItems[i] = itemM.Get(item.craftingIngredients[i]);
                itemReqGOs[i].SetActive(true);
                itemReqImages[i].sprite = tempItems[i].image;
                tempItemCount = im.GetItemCountInStorage(tempItems[i].itemID);
                tempItemNeeded = item.craftingIngredientAmts[i];
                itemReqAmts[i].text = string.Format("{0}/{1}", tempItemCount, tempItemNeeded);
                if (tempItemCount >= tempItemNeeded)
                {
                    itemReqAmts[i].color = Color.green;
                }
                else
                {
                    itemReqAmts[i].color = Color.white;
                }
            }
        }

    }

    void Update()
    {
        // Bonuses are recomputed before anything below reads them, so this frame's display uses
        // the current stats.
        CheckBonuses();
            // While the window is open, the upgrade panel and tooltip refresh every frame and the
            // HUD is hidden. While it is closed, the HUD shows only when the slot is crafting or
            // holds an item to claim.
            if (onOffParent.activeSelf)
            {
                UpgradeDisplay();
                craftHUD.SetActive(false);
                if (currentSelection)
                {
                    ChangeDisplay(currentSelection.item);
                }
            }
            else
            {
                if (craftC.currentlyCraftingIds[stationID] != -1 || craftC.craftedItems[stationID] != -1)
                {
                    craftHUD.SetActive(true);
                }
                else
                {
                    craftHUD.SetActive(false);
                }
            }

            // An idle slot clears all progress text and bars and hides both claim markers.
            if (craftC.currentlyCraftingIds[stationID] == -1 && craftC.craftedItems[stationID] == -1)
            {
                percentCompleteLabel.text = "";
                percentCompleteLabelHUD.text = "";
                progressBar.fillAmount = 0;
                progressBarHUD.fillAmount = 0;
                timeLeftLabel.text = "";
                claim1.SetActive(false);
                claim2.SetActive(false);
            }
            if (craftC.currentlyCraftingIds[stationID] != -1)
            {
                time = (float)craftC.craftingTimers[stationID];
                // Progress is elapsed time over total time: a 60-second craft with 15 seconds left
                // gives (60 - 15) / 60 = 0.75, shown as 75%. The window label starts with a
                // newline.
                fill = ((craftC.GetCraftingTime(craftC.currentlyCraftingIds[stationID], stationID) - time)) / (craftC.GetCraftingTime(craftC.currentlyCraftingIds[stationID], stationID));
                progressBar.fillAmount = fill;
                progressBarHUD.fillAmount = fill;
                percentCompleteLabel.text = string.Format("\n{0:0}%", fill * 100);
                percentCompleteLabelHUD.text = string.Format("{0:0}%", fill * 100);
                claim1.SetActive(false);
                claim2.SetActive(false);
                timeLeftSpan = TimeSpan.FromSeconds(time);
                timeLeftLabel.text = string.Format("{0:0}:{1:00}", (int)timeLeftSpan.TotalMinutes, timeLeftSpan.Seconds);

                craftingLabelGO.SetActive(true);
                craftingLabelGO2.SetActive(true);
            }
            else
            {
                craftingLabelGO.SetActive(false);
                craftingLabelGO2.SetActive(false);
                craftingItemImage.sprite = blankImage;
                craftingItemImage2.sprite = blankImage;
            }

        // Runs after the blanking in the else branch above, so a finished item waiting to be
        // claimed still shows its icon.
        if (craftC.currentlyCraftingIds[stationID] != -1)
        {
            craftingItemImage.sprite = itemM.Get(craftC.currentlyCraftingIds[stationID]).image;
            craftingItemImage2.sprite = itemM.Get(craftC.currentlyCraftingIds[stationID]).image;
        }
        else if (craftC.craftedItems[stationID] != -1)
        {
            craftingItemImage.sprite = itemM.Get(craftC.craftedItems[stationID]).image;
            craftingItemImage2.sprite = itemM.Get(craftC.craftedItems[stationID]).image;
        }
        else
        {
            craftingItemImage.sprite = blankImage;
            craftingItemImage2.sprite = blankImage;
        }

        if (currentSelection)
        {
            // The craft button shows only when a recipe is selected and the slot is neither
            // crafting nor holding a finished item.
            if(craftC.currentlyCraftingIds[stationID] != -1 || craftC.craftedItems[stationID] != -1)
            {
                craftButton.SetActive(false);
            }
            else
            {
                craftButton.SetActive(true);
            }
        }
        else
        {
            craftButton.SetActive(false);
        }

        // Placed last so that a waiting item overrides the earlier hiding of the claim markers and
        // clears the percentage text.
        if (craftC.craftedItems[stationID] != -1)
        {
            claim1.SetActive(true);
            claim2.SetActive(true);
            percentCompleteLabel.text = "";
            percentCompleteLabelHUD.text = "";
        }
    }

    public void CheckBonuses()
    {
        // Only indices below itemBonuses.Length are computed. With three entries, cases 3 to 5 in
        // BonusHelper never run.
        for (int i = 0; i < itemBonuses.Length; i++)
        {
            BonusHelper(i);
        }
    }
    public void BonusHelper(int i)
    {
        // statOrder[i] picks which entry of im.cs's arrays to read, and the bonus is that entry's
        // multiplier times its stat. With a multiplier of 0.01 and strength 30, itemBonuses[0] is
        // 0.3, which cuts crafting time to 70%. Index 1 reads dexterity and index 2 reads
        // charisma.
        switch (i)
        {
            case 0:
                itemBonuses[i] = im.cs.craftingStatBonusesMulti[statOrder[i]] * im.cs.strength[statOrder[i]];
                break;
            case 1:
                itemBonuses[i] = im.cs.craftingStatBonusesMulti[statOrder[i]] * im.cs.dexterity[statOrder[i]];
                break;
            case 2:
                itemBonuses[i] = im.cs.craftingStatBonusesMulti[statOrder[i]] * im.cs.charisma[statOrder[i]];
                break;
            case 3:
                itemBonuses[i] = im.cs.craftingStatBonusesMulti[statOrder[i]] * im.cs.wisdom[statOrder[i]];
                break;
            case 4:
                itemBonuses[i] = im.cs.craftingStatBonusesMulti[statOrder[i]] * im.cs.endurance[statOrder[i]];
                break;
            case 5:
                itemBonuses[i] = im.cs.craftingStatBonusesMulti[statOrder[i]] * im.cs.luck[statOrder[i]];
                break;
            default:
                break;
        }
    }

}
