/*
 * Decides whether a visiting NPC buys from a sales table. SellRandom picks a random occupied slot
 * and compares its price against bands scaled by base price, colour multiplier and the table's
 * price bonus; the band sets the NPC's emote and the purchase chance. A sale removes the item,
 * pays gold with a possible tip and advances quests, while a refusal plays a sound and shows an
 * empty sale popup.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SalesController : MonoBehaviour
{
    public InventoryManager im;
    public ItemManager itemMan;
    public GoldStats gs;
    public SelectionController sc;
    public NotificationController nc;
    public AudioManager am;
    public Sprite testSprite;

    [Header("SALES TABLE")]
    public float[] saleRanges;
    public float[] colorMulti;
    public float[] purchaseChances;
    public EmoteDisplay[] emoteBubbles;

    public float timeSinceFocus;


    public InventoryItem[] GetItemsForSale(int node) {
        // Slots follow the table's children in order, so a table must hold at most five children;
        // a child without ItemDisplay leaves its slot null.
        InventoryItem[] items = new InventoryItem[5];
        for (int i = 0; i < items.Length; i++) {
            items[i] = null;
        }
        int count = 0;
        foreach (Transform child in im.invParentSales[node]) {
            if (child.GetComponent<ItemDisplay>()) {
                items[count] = child.GetComponent<ItemDisplay>().iItem;
            }
            // count advances for every child, so a slot index matches its child position.
            count += 1;
        }
        return items;
    }

    public void CostEdited() {
        timeSinceFocus = 0;
    }

    void Update() {
        timeSinceFocus += Time.deltaTime;
    }

    public Sprite SellRandom(int node, WalkToRandomNode npc) {
        Sprite retSprite = null;
        int emote = 0;
        float purchaseChance = 0;
        InventoryItem[] items = GetItemsForSale(node);
        int[] slots = new int[5];
        int occupiedCount = 0;
        for (int i = 0; i < items.Length; i ++) {
            if (items[i] != null) {
                slots[occupiedCount] = i;
                occupiedCount += 1;
            }
        }
        if (occupiedCount > 0) {
            // chosenSlot is a child index of the table, picked among the occupied ones.
            int chosenSlot = slots[Random.Range(0,occupiedCount)];
            int chosenSalePrice = items[chosenSlot].salePrice;
            int chosenColor = items[chosenSlot].color;
            int chosenBasePrice = itemMan.Get(items[chosenSlot].id).salesPrice;
            // An item listed but not flagged for sale makes the NPC leave with no emote or popup.
            if (!items[chosenSlot].forSale) {return null;}
            //GET EMOTE 
            
            //Increase chance of natural buys by bonus
            for (int i = 6; i >= 0; i --) {
                if (chosenSalePrice >= chosenBasePrice * saleRanges[i] * colorMulti[chosenColor] * (1 + im.cc.csc[node].itemBonuses[4])) {
                    emote = 3 - i;
                    purchaseChance = purchaseChances[i];
                    break;
                }

            }
            //CHECK IF ITEM IS PURCHASED
            //BASE PURCHASE CHANCE = SALE PRICE / SALE RANGE / COLOR MULTIPLIER
            if (Random.Range(0f,1f) < purchaseChance && timeSinceFocus > gs.timeVar) {
                //Deselect cause item was bought
                if (sc.currentSelection) {
                    // Deselect(2) only acts while the sales tooltip (type 2) is open.
                    if (items[chosenSlot] == sc.currentSelection.iItem) {
                        sc.Deselect(2);
                    }

                }
                else {
                    sc.Deselect(2);
                }
                gs.itemsSold += 1;
                
                DoEmote(emote, node, chosenSlot);
                nc.CreateSale(itemMan.Get(items[chosenSlot].id).image,"+" + chosenSalePrice, Color.white, Color.white, 1f, 1f, npc.ed.SetEmote(emote));
                SellItem(items[chosenSlot].id, items[chosenSlot].color, chosenSalePrice, node, chosenSlot, emote);

                retSprite = itemMan.Get(items[chosenSlot].id).image;
                }
            //ITEM DIDN'T GET SOLD
            else {
                am.Play("didntSellItem");
                DoEmote(emote, node, chosenSlot);
                nc.CreateSale(itemMan.Get(items[chosenSlot].id).image, "", Color.white, Color.white, 1f, 1f, npc.ed.SetEmote(emote));
            }
        }
        return retSprite;
    }
    public void DoEmote(int emote, int node, int itemNum) {
    }

    public bool SellItem(int id, int color, int amount, int station, int itemNum, int emote) {
        bool sold = false;
        if (im.RemoveSalesItem(id, color, station, itemNum, amount, emote)) {
            gs.AddGold(amount, false);
            am.Play("soldItem");
            // The table's itemBonuses[3] acts as a 0 to 1 tip probability; a tip pays 20 percent
            // plus one, e.g. a sale of 47 tips 9 + 1 = 10.
            if (Random.Range(0f,1f) < im.cc.csc[station].itemBonuses[3]) {
                gs.AddGold((int)(amount * 0.2) + 1, true);
                am.Play("tip");
            }
            sold = true;


            //QUEST PROGRESS TRACKING
            im.qc.AddQuestProgress(5,1); //CAULDRON
            im.qc.AddQuestProgress(9,1); //BLUNT
            im.qc.AddQuestProgress(20,1); //WAND
            im.qc.AddQuestProgress(27,1); //DAGGER
            im.qc.AddQuestProgress(35,1); //BOW
            im.qc.AddQuestProgress(46,1); //CANDLE
            im.qc.AddQuestProgress(52,1); //STICK
            im.qc.AddQuestProgress(60,1); //ROD
            im.qc.AddQuestProgress(74,1); //GEM
            im.qc.AddQuestProgress(86,1); //AXE
            im.qc.AddQuestProgress(93,1); //SORC
            im.qc.AddQuestProgress(102,1); //DEMON
            im.qc.AddQuestProgress(106,1);
        }
        return sold;
    }

}
