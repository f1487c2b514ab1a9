/*
 * DropLoot adds one colour-0 item to the inventory and shows a pop-up; GetItemThisLevel picks a
 * random id among items unlocked at or below a level.
 */
using System.Collections.Generic;
using UnityEngine;

public class LootManager : MonoBehaviour
{
    public CaveCover caveCover;
    public CharStats cs;
    public InventoryManager im;
    public ItemManager itemMan;
    public NotificationController nc;

    public void DropLoot(int itemId) {
        InventoryItem iItem = new InventoryItem();
        iItem.id = itemId;
        iItem.color = 0;
        // The pop-up shows only when the miner inventory had room.
        if (im.AddItem(-1, 0, iItem, false)) {
            nc.CreateLoot(itemMan.Get(itemId).image, "+1", Color.white, Color.white, 1f, 1f);
        }
    }

    public int GetItemThisLevel(int level) {
        List<Item> unlocked = new List<Item>();
        foreach (Item item in itemMan.items) {
            if (item.unlockLevel <= level) {
                unlocked.Add(item);
            }
        }
        // The int overload of Random.Range excludes its upper bound, so with 4 unlocked items the
        // index is 0 to 3, each equally likely.
        return unlocked[Random.Range(0, unlocked.Count)].itemID;
    }
}
