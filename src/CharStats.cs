/*
 * Recomputes each character's stat totals as base stats plus the summed stats of every equipped
 * item, then reports equipment counts to quest progress and achievements. Update drives the
 * refresh: every frame while sc.CheckEquipmentWindows() returns true, otherwise once timer passes
 * 15 seconds. ItemStats zeroes the item arrays first, so each refresh rebuilds them from
 * im.equipGOInv. The per-character arrays are indexed by character and must be at least as long as
 * baseStrength.
 */
using UnityEngine;
using TMPro;
using Localization;
using UnityEngine.UI;

public class CharStats : MonoBehaviour
{
    public InventoryManager im;
    public ItemManager itemMan;
    public SelectionController sc;

    [Header("BASE STATS")]
    public int[] baseStrength;
    public int[] baseDexterity;
    public int[] baseWisdom;
    public int[] baseCharisma;
    public int[] baseLuck;
    public int[] baseEndurance;

    [Header("TOTAL STATS")]
    public int[] strength;
    public int[] dexterity;
    public int[] wisdom;
    public int[] charisma;
    public int[] luck;
    public int[] endurance;

    [Header("ITEM STATS")]
    public int[] itemStrength;
    public int[] itemDexterity;
    public int[] itemWisdom;
    public int[] itemCharisma;
    public int[] itemLuck;
    public int[] itemEndurance;

    [Header("BONUSES")]
    public float[] craftingStatBonusesMulti;
    public float[] minerStatBonuses;
    public float[] minerStatBonusesMulti;
    public int[] itemCounts;

    public int itemsPerInventory = 20;
    /// <summary>
    /// Seconds since the last timed refresh. Only the 15-second branch resets it, so refreshes made
    /// while an equipment window is open leave it running.
    /// </summary>
    public float timer;

    private void Update()
    {
        timer += Time.deltaTime;
        if (sc.CheckEquipmentWindows())
        {
            ItemStats();
        }
        else if (timer > 15f)
        {
            timer = 0f;
            ItemStats();
        }
    }

    public void DwarfItemBonus()
    {
    }

    public void ZeroOutItemStats()
    {
        // ItemStats must call this before its summing loop. Without it, each refresh would add
        // item stats on top of the previous sums.
        for (int i = 0; i < baseStrength.Length; i++)
        {
            itemStrength[i] = 0;
            itemDexterity[i] = 0;
            itemWisdom[i] = 0;
            itemCharisma[i] = 0;
            itemLuck[i] = 0;
            itemEndurance[i] = 0;
            itemCounts[i] = 0;
        }
    }

    public void ItemStats()
    {


        ZeroOutItemStats();
        int equippedChars = 0;
        for (int j = 0; j < baseStrength.Length; j++)
        {
            for (int i = 0; i < itemsPerInventory; i++)
            {
                // Equipment is one flat array with 20 slots per character: character j owns
                // indices j*20 to j*20+19, so character 2, slot 3 reads index 43. Empty slots are
                // skipped.
                if (im.equipGOInv[(j * 20) + i])
                {
                    itemCounts[j] = itemCounts[j] + 1;
                    InventoryItem iItem = im.equipGOInv[(j * 20) + i].GetComponent<ItemDisplay>().iItem;
                    // Stats come from the item definition looked up by id and are scaled by this
                    // instance's color through the Get* methods.
                    Item item = itemMan.Get(iItem.id);
                    itemStrength[j] = itemStrength[j] + item.GetStr(iItem.color);
                    itemDexterity[j] = itemDexterity[j] + item.GetDex(iItem.color);
                    itemWisdom[j] = itemWisdom[j] + item.GetWis(iItem.color);
                    itemCharisma[j] = itemCharisma[j] + item.GetChar(iItem.color);
                    itemLuck[j] = itemLuck[j] + item.GetLuck(iItem.color);
                    itemEndurance[j] = itemEndurance[j] + item.GetEnd(iItem.color);
                }
            }

            strength[j] = baseStrength[j] + itemStrength[j];
            dexterity[j] = baseDexterity[j] + itemDexterity[j];
            wisdom[j] = baseWisdom[j] + itemWisdom[j];
            charisma[j] = baseCharisma[j] + itemCharisma[j];
            luck[j] = baseLuck[j] + itemLuck[j];
            endurance[j] = baseEndurance[j] + itemEndurance[j];

            if (itemCounts[j] > 0)
            {
                // One unit of progress per character with any equipment, set afresh on every
                // refresh.
                equippedChars++;
            }
        }
        im.qc.SetQuestProgress(2, equippedChars);

        // Quest 8 counts the items on characters 0 and 1, and quest 71 counts characters 0 through
        // 7, so itemCounts needs at least eight entries.
        im.qc.SetQuestProgress(8, itemCounts[0] + itemCounts[1]);
        im.qc.SetQuestProgress(71, itemCounts[0] + itemCounts[1] + itemCounts[2] + itemCounts[3] +
            itemCounts[4] + itemCounts[5] + itemCounts[6] + itemCounts[7]);

        // Unlocks when any one of the first eight characters has 11 or more items equipped.
        if (itemCounts[0] > 10 || itemCounts[1] > 10 || itemCounts[2] > 10 
            || itemCounts[3] > 10 || itemCounts[4] > 10 || itemCounts[5] > 10 
            || itemCounts[6] > 10 || itemCounts[7] > 10)
        {
            im.qc.sa.UnlockSteamAchievement("NEW_ACHIEVEMENT_1_1");
        }
        // Unlocks when the first eight characters together hold 88 or more items.
        if (itemCounts[0] + itemCounts[1] + itemCounts[2] + itemCounts[3] +
            itemCounts[4] + itemCounts[5] + itemCounts[6] + itemCounts[7] > 87)
        {
            im.qc.sa.UnlockSteamAchievement("NEW_ACHIEVEMENT_1_29");
        }
    }
}
