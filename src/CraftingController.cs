/*
 * Runs crafting for a set of station slots, and every array is indexed by slot. CraftButtonClicked
 * charges gold and ingredients and starts a countdown in craftingTimers. CheckTimers, called every
 * frame from Update, moves the finished id into craftedItems. CollectItem then rolls a color,
 * stores the item and frees the slot. The value -1 marks an empty entry in currentlyCraftingIds,
 * in craftedItems and in an item's ingredient list.
 */
using UnityEngine;
using TMPro;
using Localization;
using UnityEngine.UI;

public class CraftingController : MonoBehaviour
{
    public ItemManager itemMan;
    public InventoryManager im;
    public GoldStats gs;
    public double[] craftingTimers;
    public int[] currentlyCraftingIds;
    public int[] craftedItems;
    public int[] craftingCounts;

    public Item[] tempItems;
    public int tempItemCount;
    public int tempItemNeeded;

    public int[] stationLevels;
    public CraftingSelectionController[] csc;

    [Header("UNLOCK STATIONS")]
    public GameObject[] deadStations;
    public GameObject[] aliveStations;
    public GameObject[] unlockButtons;
    public bool[] unlockedStation;
    public int[] unlockCosts;
    public TextMeshProUGUI[] costLabels;
    public GameObject[] craftingButtons;
    public GameObject[] equipmentButtons;

    /// <summary>
    /// Only spends gold and sets the flag. The scene objects switch over on the next
    /// CheckStationUnlocks pass.
    /// </summary>
    public void UnlockStation(int id)
    {
        if (gs.gold >= unlockCosts[id])
        {
            gs.gold -= unlockCosts[id];
            unlockedStation[id] = true;
            if (id == 0)
            {
                im.qc.AddQuestProgress(7, 1);
            }
            if (id == 1)
            {
                im.qc.AddQuestProgress(16, 1);
            }
            if (id == 2)
            {
                im.qc.AddQuestProgress(22, 1);
            }
            if (id == 3)
            {
                im.qc.AddQuestProgress(29, 1);
            }
            if (id == 4)
            {
                im.qc.AddQuestProgress(48, 1);
            }
            if (id == 5)
            {
                im.qc.AddQuestProgress(62, 1);
            }
        }
    }

    public void CheckStationUnlocks()
    {
        // Runs every frame from Update, so for an unlocked station its quest progress and
        // achievement calls are repeated on every frame.
        for (int i = 0; i < deadStations.Length; i++)
        {
            if (unlockedStation[i])
            {
                deadStations[i].SetActive(false);
                aliveStations[i].SetActive(true);
                unlockButtons[i].SetActive(false);
                craftingButtons[i].SetActive(true);
                equipmentButtons[i].SetActive(true);
                if (i == 0)
                {
                    im.qc.AddQuestProgress(7, 1);
                    im.qc.sa.UnlockSteamAchievement("NEW_ACHIEVEMENT_1_2");
                }
                if (i == 1)
                {
                    im.qc.AddQuestProgress(16, 1);
                }
                if (i == 2)
                {
                    im.qc.AddQuestProgress(22, 1);
                    im.qc.sa.UnlockSteamAchievement("NEW_ACHIEVEMENT_1_5");
                }
                if (i == 3)
                {
                    im.qc.AddQuestProgress(29, 1);
                }
                if (i == 4)
                {
                    im.qc.AddQuestProgress(48, 1);
                }
                if (i == 5)
                {
                    im.qc.AddQuestProgress(62, 1);
                    im.qc.sa.UnlockSteamAchievement("NEW_ACHIEVEMENT_1_9");
                }
            }
            else
            {
                deadStations[i].SetActive(true);
                aliveStations[i].SetActive(false);
                unlockButtons[i].SetActive(true);
                craftingButtons[i].SetActive(false);
                equipmentButtons[i].SetActive(false);
                costLabels[i].text = string.Format("{0}", unlockCosts[i]);
            }
        }
    }

    public float GetCraftingTime(int id, int slot)
    {
        // The base time is shortened by the slot's first bonus. A 60-second item with
        // itemBonuses[0] of 0.25 takes 60 * 0.75 = 45 seconds.
        return itemMan.Get(id).craftingTime * (1f - csc[slot].itemBonuses[0]);
    }

    public void CraftButtonClicked(int id, int slot)
    {
        // The timer is checked first, so clicking while the slot is busy consumes nothing.
        if (craftingTimers[slot] <= 0 && TakeIngredients(itemMan.Get(id), slot))
        {
            craftingTimers[slot] = GetCraftingTime(id, slot);
            currentlyCraftingIds[slot] = id;
            im.qc.AddQuestProgress(1, 1);
            im.qc.AddQuestProgress(4, 1);
            im.qc.AddQuestProgress(14, 1);
            im.qc.AddQuestProgress(24, 1);
            im.qc.AddQuestProgress(32, 1);
            im.qc.AddQuestProgress(34, 1);
            im.qc.AddQuestProgress(41, 1);
            im.qc.AddQuestProgress(51, 1);
            im.qc.AddQuestProgress(65, 1);
            im.qc.AddQuestProgress(78, 1);
            im.qc.AddQuestProgress(82, 1);
            im.qc.AddQuestProgress(90, 1);
            im.qc.AddQuestProgress(94, 1);
            im.qc.AddQuestProgress(97, 1);
            im.qc.AddQuestProgress(101, 1);
        }
    }

    public bool HasIngredients(Item item)
    {
        bool hasItems = true;
        // There are six fixed ingredient slots, and -1 means a slot is empty. The loop stops at
        // the first ingredient that is short. Gold is checked afterward, so the result is false if
        // either ingredients or gold are lacking.
        for (int i = 0; i < 6; i++)
        {
            if (item.craftingIngredients[i] != -1)
            {
                tempItems[i] = itemMan.Get(item.craftingIngredients[i]);
                tempItemCount = im.GetItemCountInStorage(tempItems[i].itemID);
                tempItemNeeded = item.craftingIngredientAmts[i];
                if (tempItemCount < tempItemNeeded)
                {
                    hasItems = false;
                    break;
                }
            }
        }
        if(gs.gold < item.goldCost)
        {
            hasItems = false;
        }
        return hasItems;
    }

    public bool TakeIngredients(Item item, int slot)
    {
        if (HasIngredients(item))
        {
            bool spareAvailable = true;

            for (int i = 0; i < 6; i++)
            {
                if (item.craftingIngredients[i] != -1)
                {
                    // At most one ingredient per craft can be discounted. The first slot that wins
                    // the roll against itemBonuses[2] costs half its amount plus one: needing 5
                    // takes 2 + 1 = 3. After that, spareAvailable blocks any further discount.
                    if (spareAvailable && UnityEngine.Random.Range(0f, 1f) < csc[slot].itemBonuses[2])
                    {
                        im.RemoveIngregientFromStorage(item.craftingIngredients[i],item.craftingIngredientAmts[i] / 2 + 1);
                        spareAvailable = false;
                    }
                    else
                    {
                        im.RemoveIngregientFromStorage(item.craftingIngredients[i], item.craftingIngredientAmts[i]);
                    }
                }
            }
            gs.gold -= item.goldCost;
            return true;
        }
        return false;

    }

    public void CraftItem(int id, int slot)
    {
        // Only fills an empty slot, so an item that is already waiting to be collected is not
        // overwritten.
        if (craftedItems[slot] == -1)
        {
            craftedItems[slot] = id;
        }
    }

    public int GetColor(int slot)
    {
        int color = 0;
        // Rolls a tier. A roll under 5% gives 2. Otherwise a second roll under 15% gives 1, which
        // is 0.95 * 0.15 = 14.25% overall, and the remaining 80.75% gives 0. A final roll against
        // itemBonuses[1] can raise 0 or 1 by one step; a bonus of 0.2 turns 20% of tier-0 results
        // into tier 1.
        if(UnityEngine.Random.Range(0f, 1f) < .05)
        {
            color = 2;
        }
        else  if (UnityEngine.Random.Range(0f, 1f) < .15)
        {
            color = 1;
        }
        else
        {
            color = 0;
        }

        if (color < 2 && UnityEngine.Random.Range(0f, 1f) < csc[slot].itemBonuses[1])
        {
            color++;
        }
        return color;
    }

    public int GetSalePrice(int id, int slot)
    {
        return 100;
    }
    public void CollectItem(int id, int slot)
    {
        // If there is no room for one item, nothing happens, and the finished item stays in
        // craftedItems for a later attempt.
        if (im.HasSpace(1))
        {
            int color = GetColor(slot);
            int price = GetSalePrice(id, slot);
            im.CreateItemInStorage(id,color,price);
            craftedItems[slot] = -1;
            craftingTimers[slot] = 0;

            // Grants XP based on the item's unlockLevel, passing the slot along.
            gs.AddXP(itemMan.Get(id).unlockLevel, slot);
        }
    }

    public void CheckTimers()
    {
        for (int i = 0; i < craftingTimers.Length; i++)
        {
            // A slot counts down only while a recipe is assigned and no finished item is waiting.
            // In every other case the timer is held at zero.
            if (currentlyCraftingIds[i] != -1 && craftedItems[i] == -1)
            {
                craftingTimers[i] -= Time.deltaTime;
            }
            else
            {
                craftingTimers[i] = 0;
            }
            // Once the timer drops below zero, the finished id moves to craftedItems and
            // craftingCounts is decremented. The recipe is cleared when the count reaches zero or
            // lower, so a starting count of 1 or less yields one item.
            if (craftingTimers[i] < 0 && craftedItems[i] == -1)
            {
                craftedItems[i] = currentlyCraftingIds[i];
                craftingCounts[i]--;
                if (craftingCounts[i] <= 0)
                {
                    currentlyCraftingIds[i] = -1;
                }
            }
        }
    }

    void Update()
    {
        CheckTimers();
        CheckStationUnlocks();
    }
}
