/*
 * Keeps four item collections (miner, storage, sales tables and equipment slots) as UI tiles
 * parented under layout transforms, and mirrors them into serializable InventoryItem arrays. New
 * items enter through AddItem, which checks room with HasSpace, may merge into an existing stack
 * through CheckStacks, and otherwise builds a prefab tile in AddItemHelper. RefreshInventory
 * re-reads the hierarchy after a short delay into the GameObject arrays and then into the data
 * arrays, and Save writes those arrays to ES3. Location codes are shared across methods: 0 miner,
 * 1 storage, 7 to 42 in steps of five for sales tables, and 103 upward for equipment slots.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ES3Internal;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class InventoryManager : MonoBehaviour
{
    /// <summary>
    /// Prefab cloned by AddItemHelper for each new item tile; it must carry Dragable and
    /// ItemDisplay components, which are fetched without null checks.
    /// </summary>
    public GameObject itemPrefab;
    public Transform dragParent;
    /// <summary>
    /// One layout parent per sales table; table i's children map to salesGOInv indices starting at
    /// 5 + 5i, and HasSpace codes 7, 12, ..., 42 address tables 0 to 7.
    /// </summary>
    public Transform[] invParentSales;
    /// <summary>
    /// Index 0 holds miner tiles and index 1 storage tiles; the code reads no other index.
    /// </summary>
    public Transform[] invParents;
    /// <summary>
    /// Equipment slot parents, indexed by location code minus 103; entries may be null and are
    /// skipped where checked, and a slot counts as free only with no child.
    /// </summary>
    public Transform[] invParentsEquipment;


    /// <summary>
    /// Scene-side lists rebuilt by RefreshInventory from the hierarchy; positions follow sibling
    /// order for miner and storage, the 5 + 5i table layout for sales, and slot index for
    /// equipment.
    /// </summary>
    public GameObject[] storageGOInv;
    public GameObject[] minerGOInv;
    public GameObject[] salesGOInv;
    public GameObject[] equipGOInv;

    public SelectionController selCon;
    public GoldStats gs;
    public CharStats cs;
    public CraftingController cc;
    public QuestController qc;

    /// <summary>
    /// Capacity limits compared against child counts; maxStorageSize is recomputed every frame in
    /// Update, so an inspector value only lasts until the first frame.
    /// </summary>
    public int maxMinerSize;
    public int maxStorageSize;
    public int maxSalesSize;
    public int maxEquipSize;

    /// <summary>
    /// Slot background objects; OpenInventorySpaces activates entry i once shopLevel exceeds i.
    /// </summary>
    public GameObject[] slotBGUnlocks;

    /// <summary>
    /// Serializable mirrors of the GameObject arrays, filled by RefreshInventory and Save and
    /// written by Save to ES3. LoadGame sizes them 100, 200, 200 and 300, which the refresh loops
    /// rely on because they index them with the GameObject array lengths.
    /// </summary>
    public InventoryItem[] minerInv;
    public InventoryItem[] storageInv;
    public InventoryItem[] salesInv;
    public InventoryItem[] equipmentInv;

    /// <summary>
    /// Colors the table matching salesID plus table 0 with tableColors[1], leaving the rest
    /// unchanged until DeHightlightTables resets them. salesID / 5 - 1 gives the same index as
    /// AddItemHelper's (salesID - 5) / 5 for salesID of 5 or more: salesID 15 gives table 2.
    /// </summary>
    public void HighlightTable(int salesID)
    {
        int tableNum = salesID / 5 - 1;
        for (int i = 0; i < tables.Length; i++)
        {
            if (tableNum == i || i == 0)
            {
                tables[i].color = tableColors[1];
            }
        }
    }
    /// <summary>
    /// Colors each equipment slot whose DropZone accepts iType with slotColors[1];
    /// DeHightlightTables restores slotColors[0].
    /// </summary>
    public void HighlightSlots(Item.ItemType iType)
    {
        for (int i = 0; i < invParentsEquipment.Length; i++)
        {
            if (invParentsEquipment[i] && invParentsEquipment[i].GetComponent<DropZone>().itemType == iType)
            {
                invParentsEquipment[i].GetComponent<Image>().color = slotColors[1];
            }
        }
    }

    [Header("TOOLS")]
    public Color[] colors;

    /// <summary>
    /// Item definitions looked up by id for maxStackSize and salesID.
    /// </summary>
    public ItemManager itemMan;

    /// <summary>
    /// tables parallels invParentSales by index; tableColors and slotColors use entry 0 for normal
    /// and entry 1 for highlighted.
    /// </summary>
    [Header("SALES TABLES")]
    public SpriteRenderer[] tables;
    public Color[] tableColors;
    public Color[] slotColors;

    /// <summary>
    /// Lock overlays shown by DisplayLocks for each index at or beyond the matching size limit.
    /// </summary>
    [Header("LOCKS")]
    public GameObject[] minerLocks;
    public GameObject[] storageLocks;

    /// <summary>
    /// Resets each table and each non-null equipment slot to its normal color, undoing both
    /// HighlightTable and HighlightSlots.
    /// </summary>
    public void DeHightlightTables()
    {
        for (int i = 0; i < tables.Length; i++)
        {
            tables[i].color = tableColors[0];
        }
        for (int i = 0; i < invParentsEquipment.Length; i++)
        {
            if (invParentsEquipment[i])
            {
                invParentsEquipment[i].GetComponent<Image>().color = slotColors[0];
            }
        }
    }


    /// <summary>
    /// Inspector switches polled by Update: setting tempAdd or tempRemove performs one add or
    /// remove using the other fields as arguments, then clears the switch so it fires once.
    /// </summary>
    [Header("TESTING")]
    public bool tempAdd;
    public bool tempRemove;
    public int tempAddId;
    public int tempInvNum;
    public int slot;
    public int testSalePrice;

    /// <summary>
    /// Makes room in an equipment slot: slotID is a location code, so slotID - 103 picks the slot
    /// parent. A current occupant moves under the storage parent with tooltip type 1 and its sale
    /// slot reset from its item's salesID, matching how AddItemHelper sets up a storage tile. The
    /// GameObject arrays are not updated here; a later RefreshInventory picks up the move.
    /// </summary>
    public void SwapEquipment(int slotID)
    {
        if (invParentsEquipment[slotID - 103].childCount > 0)
        {
            Transform oldEquip = invParentsEquipment[slotID - 103].GetChild(0);
            oldEquip.GetComponent<ItemDisplay>().ttType = 1;
            oldEquip.SetParent(invParents[1]);
            // SetParent keeps world scale by default, so the local scale is reset to fit the new
            // parent's layout.
            oldEquip.localScale = new Vector3(1, 1, 1);
            oldEquip.GetComponent<Dragable>().saleSlotID = oldEquip.GetComponent<Dragable>().itemDisplay.item.salesID;
        }
    }

    /// <summary>
    /// Coroutine that rebuilds all four GameObject arrays from the hierarchy and then all four data
    /// arrays from them. The wait lets Destroy calls and reparenting from the same frame settle,
    /// because Unity removes destroyed objects only at the end of the frame; without it, tiles
    /// already destroyed would still be listed. Several refreshes may be pending at once, and each
    /// starts from fresh arrays.
    /// </summary>
    public IEnumerator RefreshInventory()
    {
        yield return new WaitForSeconds(0.5f);
        // Fresh arrays drop entries for tiles that have moved or been destroyed since the last
        // refresh.
        minerGOInv = new GameObject[100];
        storageGOInv = new GameObject[200];
        salesGOInv = new GameObject[200];
        equipGOInv = new GameObject[300];
        int tempIterator = 0;

        foreach (Transform child in invParents[0])
        {
            minerGOInv[tempIterator] = child.gameObject;
            tempIterator++;
        }
        tempIterator = 0;
        foreach (Transform child in invParents[1])
        {
            storageGOInv[tempIterator] = child.gameObject;
            tempIterator++;
        }
        for (int i = 0; i < invParentSales.Length; i++)
        {
            tempIterator = 0;
            foreach (Transform child in invParentSales[i])
            {
                // Table i's k-th child lands at 5 + 5i + k: the third child (k = 2) of table 2
                // goes to 17. This lines up with the salesID-based offsets in AddItemHelper only
                // while each table has at most five children.
                salesGOInv[tempIterator + 5 + (i * 5)] = child.gameObject;
                tempIterator++;
            }
        }
        // Only the first child of each slot is read, stored at the slot's own index; null slot
        // parents leave their entry empty.
        for (int i = 0; i < invParentsEquipment.Length; i++)
        {
            if (invParentsEquipment[i] && invParentsEquipment[i].transform.childCount > 0)
            {
                Transform child = invParentsEquipment[i].transform.GetChild(0);
                if (child)
                {
                    equipGOInv[i] = child.gameObject;
                }
            }
        }

        // The data arrays hold the same item objects as the ItemDisplay components, so later
        // changes to stacks through either side show in both. ChangeStacks is called only for
        // miner and storage tiles.
        for (int i = 0; i < storageGOInv.Length; i++)
        {
            if (storageGOInv[i])
            {
                storageInv[i] = storageGOInv[i].GetComponent<ItemDisplay>().iItem;
                storageGOInv[i].GetComponent<ItemDisplay>().ChangeStacks();
            }
            else
            {
                storageInv[i] = null;
            }
        }

        for (int i = 0; i < minerGOInv.Length; i++)
        {
            if (minerGOInv[i])
            {
                minerInv[i] = minerGOInv[i].GetComponent<ItemDisplay>().iItem;
                minerGOInv[i].GetComponent<ItemDisplay>().ChangeStacks();
            }
            else
            {
                minerInv[i] = null;
            }
        }

        for (int i = 0; i < salesGOInv.Length; i++)
        {
            if (salesGOInv[i])
            {
                salesInv[i] = salesGOInv[i].GetComponent<ItemDisplay>().iItem;
            }
            else
            {
                salesInv[i] = null;
            }
        }

        for (int i = 0; i < equipGOInv.Length; i++)
        {
            if (equipGOInv[i])
            {
                equipmentInv[i] = equipGOInv[i].GetComponent<ItemDisplay>().iItem;
            }
            else
            {
                equipmentInv[i] = null;
            }
        }
        // DisplayLocks runs after the arrays are rebuilt so the overlays follow the current size
        // limits.
        DisplayLocks();
    }
    /// <summary>
    /// Copies the GameObject arrays into the data arrays the same way RefreshInventory does, then
    /// writes each data array to ES3 under keys invM0 to invM3 in miner, storage, sales, equipment
    /// order. It reads the GameObject arrays as they stand, so changes not yet picked up by a
    /// refresh or written by AddItemHelper or AddToGOList are not saved.
    /// </summary>
    public void Save()
    {
        for (int i = 0; i < storageGOInv.Length; i++)
        {
            if (storageGOInv[i])
            {
                storageInv[i] = storageGOInv[i].GetComponent<ItemDisplay>().iItem;
            }
            else
            {
                storageInv[i] = null;
            }
        }
        for (int i = 0; i < minerGOInv.Length; i++)
        {
            if (minerGOInv[i])
            {
                minerInv[i] = minerGOInv[i].GetComponent<ItemDisplay>().iItem;
            }
            else
            {
                minerInv[i] = null;
            }
        }

        for (int i = 0; i < salesGOInv.Length; i++)
        {
            if (salesGOInv[i])
            {
                salesInv[i] = salesGOInv[i].GetComponent<ItemDisplay>().iItem;
            }
            else
            {
                salesInv[i] = null;
            }
        }

        for (int i = 0; i < equipGOInv.Length; i++)
        {
            if (equipGOInv[i])
            {
                equipmentInv[i] = equipGOInv[i].GetComponent<ItemDisplay>().iItem;
            }
            else
            {
                equipmentInv[i] = null;
            }
        }

        ES3.Save<InventoryItem[]>("invM0", minerInv);
        ES3.Save<InventoryItem[]>("invM1", storageInv);
        ES3.Save<InventoryItem[]>("invM2", salesInv);
        ES3.Save<InventoryItem[]>("invM3", equipmentInv);
    }

    /// <summary>
    /// Rebuilds the scene from four item arrays. A new game gets empty arrays of the standard
    /// sizes, so the loops place nothing; a loaded game adopts the caller's arrays. Each item is
    /// placed with loadIn true, which skips stack merging and keeps the stored sale price. The
    /// refresh started at the end runs half a second later, while DisplayLocks updates the overlays
    /// at once.
    /// </summary>
    public void LoadGame(bool loadedGame, InventoryItem[] storageInvLocal, InventoryItem[] minerInvLocal, InventoryItem[] salesInvLocal, InventoryItem[] equipmentInvLocal)
    {
        minerInv = new InventoryItem[100];
        storageInv = new InventoryItem[200];
        salesInv = new InventoryItem[200];
        equipmentInv = new InventoryItem[300];
        if (loadedGame)
        {
            storageInv = storageInvLocal;
            minerInv = minerInvLocal;
            salesInv = salesInvLocal;
            equipmentInv = equipmentInvLocal;
        }

        for (int i = 0; i < minerInv.Length; i++)
        {
            if (minerInv[i] != null)
            {
                AddItem(-1, 0, minerInv[i], true);
            }
        }
        for (int i = 0; i < storageInv.Length; i++)
        {
            if (storageInv[i] != null)
            {
                AddItem(-1, 1, storageInv[i], true);
            }
        }
        for (int i = 0; i < salesInv.Length; i++)
        {
            if (salesInv[i] != null)
            {
                // Indices below 10 go to the first table (code 7); beyond that the table is chosen
                // from the item's salesID, where code salesID + 2 matches HasSpace's cases, e.g.
                // salesID 10 gives code 12. The saved index does not pick the position within the
                // table.
                if (i < 10)
                {
                    AddItem(-1, 7, salesInv[i], true);
                }
                else
                {

                    AddItem(-1, itemMan.Get(salesInv[i].id).salesID + 2, salesInv[i], true);
                }
            }
        }
        for (int i = 0; i < equipmentInv.Length; i++)
        {
            if (equipmentInv[i] != null)
            {
                // Code 103 + i returns the item to equipment slot i, since AddItemHelper's default
                // case stores it at equipGOInv[typeTo - 103].
                AddItem(-1, 103 + i, equipmentInv[i], true);
            }
        }

        StartCoroutine(RefreshInventory());
        DisplayLocks();
    }

    /// <summary>
    /// Sums stacks of matching items over the unlocked storage range of storageInv, so it is only
    /// as current as the last refresh or Save; stacks of 3 and 5 give 8, and no match gives 0.
    /// </summary>
    public int GetItemCountInStorage(int id)
    {
        int stacks = 0;
        for (int i = 0; i < maxStorageSize; i++)
        {
            if (storageInv[i] != null)
            {
                if (storageInv[i].id == id)
                {
                    stacks += storageInv[i].stacks;
                }
            }
        }
        return stacks;
    }

    /// <summary>
    /// Adds one unit to the first non-full stack of id among the miner (0) or storage (1) tiles,
    /// scanning only the unlocked range; any other invNum changes nothing and returns false. With a
    /// max stack of 10, stacks 10 and 4 become 10 and 5 and the result is true. A refresh is
    /// started whether or not anything merged.
    /// </summary>
    public bool CheckStacks(int invNum, int id)
    {
        bool stacked = false;
        if (invNum == 0)
        {
            for (int i = 0; i < maxMinerSize; i++)
            {
                if (minerGOInv[i] != null)
                {
                    if (minerGOInv[i].GetComponent<ItemDisplay>().iItem.id == id)
                    {
                        if (minerGOInv[i].GetComponent<ItemDisplay>().iItem.stacks < itemMan.Get(id).maxStackSize)
                        {
                            minerGOInv[i].GetComponent<ItemDisplay>().iItem.stacks ++;
                            stacked = true;
                            break;
                        }
                    }
                }
            }
        }
        else if (invNum == 1)
        {
            for (int i = 0; i < maxStorageSize; i++)
            {
                if (storageGOInv[i] != null)
                {
                    if (storageGOInv[i].GetComponent<ItemDisplay>().iItem.id == id)
                    {
                        if (storageGOInv[i].GetComponent<ItemDisplay>().iItem.stacks < itemMan.Get(id).maxStackSize)
                        {
                            storageGOInv[i].GetComponent<ItemDisplay>().iItem.stacks++;
                            stacked = true;
                            break;
                        }
                    }
                }
            }
        }
        StartCoroutine(RefreshInventory());

        return stacked;
    }

    /// <summary>
    /// Spreads stacks units over non-full stacks of id in list order and returns what did not fit,
    /// which the caller must place elsewhere. With a max of 10, existing stacks 7 and 9 and 6
    /// incoming: 7 + 6 = 13 fills the first to 10 leaving 3, then 9 + 3 = 12 fills the second
    /// leaving 2, so 2 is returned. Any invNum other than 0 or 1 returns stacks unchanged.
    /// </summary>
    public int CheckStacks(int invNum, int id, int stacks)
    {
        int leftOverStacks = stacks;
        if (invNum == 0)
        {
            for (int i = 0; i < maxMinerSize; i++)
            {
                if (minerGOInv[i] != null)
                {
                    if (minerGOInv[i].GetComponent<ItemDisplay>().iItem.id == id)
                    {
                        if (minerGOInv[i].GetComponent<ItemDisplay>().iItem.stacks < itemMan.Get(id).maxStackSize)
                        {
                            if (minerGOInv[i].GetComponent<ItemDisplay>().iItem.stacks + leftOverStacks <= itemMan.Get(id).maxStackSize)
                            {
                                minerGOInv[i].GetComponent<ItemDisplay>().iItem.stacks+= leftOverStacks;
                                leftOverStacks = 0;
                                break;
                            }
                            else
                            {
                                // The leftover is whatever exceeds the cap; the stack is then
                                // filled to the cap and the scan moves on.
                                leftOverStacks = (minerGOInv[i].GetComponent<ItemDisplay>().iItem.stacks + leftOverStacks) - (itemMan.Get(id).maxStackSize);
                                minerGOInv[i].GetComponent<ItemDisplay>().iItem.stacks = itemMan.Get(id).maxStackSize;

                            }
                        }
                    }
                }
            }
        }
        else if (invNum == 1)
        {
            for (int i = 0; i < maxStorageSize; i++)
            {
                if (storageGOInv[i] != null)
                {
                    if (storageGOInv[i].GetComponent<ItemDisplay>().iItem.id == id)
                    {
                        if (storageGOInv[i].GetComponent<ItemDisplay>().iItem.stacks < itemMan.Get(id).maxStackSize)
                        {
                            if(storageGOInv[i].GetComponent<ItemDisplay>().iItem.stacks + leftOverStacks <= itemMan.Get(id).maxStackSize)
                            {
                                storageGOInv[i].GetComponent<ItemDisplay>().iItem.stacks += leftOverStacks;
                                leftOverStacks = 0;
                                break;
                            }
                            else
                            {
                                leftOverStacks = (storageGOInv[i].GetComponent<ItemDisplay>().iItem.stacks + leftOverStacks) - (itemMan.Get(id).maxStackSize);
                                storageGOInv[i].GetComponent<ItemDisplay>().iItem.stacks = itemMan.Get(id).maxStackSize;

                            }
                        }
                    }
                }
            }
        }
        StartCoroutine(RefreshInventory());

        return leftOverStacks;
    }

    /// <summary>
    /// Shows one extra slot background per shop level and widens the storage panel by 80 for every
    /// two levels, using integer division and a cap of 1864. Level 3 gives (3 + 1) / 2 = 2, so 1064
    /// + 160 = 1224; the cap is reached when (level + 1) / 2 is 10, from level 19. The height stays
    /// at 198.2.
    /// </summary>
    public void OpenInventorySpaces()
    {
        for (int i = 0; i < slotBGUnlocks.Length; i++)
        {
            if(gs.shopLevel > i)
            {
                slotBGUnlocks[i].SetActive(true);
            }
        }
        float tempSize = Mathf.Min(1864, 1064 + (80*((gs.shopLevel+1) / 2)));
        invParents[1].GetComponent<RectTransform>().sizeDelta = new Vector2(tempSize, 198.2f);
    }

    /// <summary>
    /// Hides lock overlays below each size limit and shows the rest; with maxStorageSize 31,
    /// storage locks 0 to 30 are hidden and 31 onward shown.
    /// </summary>
    public void DisplayLocks()
    {
        for(int i =0; i < minerLocks.Length; i++)
        {
            if(i < maxMinerSize)
            {
                minerLocks[i].SetActive(false);
            }
            else
            {
                minerLocks[i].SetActive(true);
            }
        }

        for (int i = 0; i < storageLocks.Length; i++)
        {
            if (i < maxStorageSize)
            {
                storageLocks[i].SetActive(false);
            }
            else
            {
                storageLocks[i].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Logs the color and index of each filled sales entry, as of the last refresh or Save.
    /// </summary>
    public void ShowItemList()
    {

        for (int i = 0; i < salesInv.Length; i++)
        {
            if(salesInv[i] != null)
            {
                Debug.Log(salesInv[i].color + "   " + i);
            }
        }
    }

    /// <summary>
    /// Places a new item in storage through the slotFrom overload, so it never merges into an
    /// existing stack but still needs a free storage slot. AddItemHelper runs with loadIn false, so
    /// the storage branch replaces the given salePrice with the last recorded price for this id and
    /// color.
    /// </summary>
    public void CreateItemInStorage(int id, int color, int salePrice)
    {
        InventoryItem tempItem = new InventoryItem();
        tempItem.id = id;
        tempItem.color = color;
        tempItem.salePrice = salePrice;

        AddItem(-1, 1, tempItem, 0);

        StartCoroutine(RefreshInventory());
    }
    /// <summary>
    /// Each frame, storage capacity becomes 26 plus the shop level capped at 20 extra, so 26 to 46
    /// for non-negative levels: level 5 gives 31. The rest handles the inspector test switches.
    /// </summary>
    private void Update()
    {
        maxStorageSize = 26 + Math.Min(20, gs.shopLevel);
        if(tempAdd)
        {
            tempAdd = false;
            InventoryItem item = new InventoryItem();
            item.stacks = 1;

            item.id = tempAddId;
            // Items above id 140 get color 0; others get a random color from 0 to 4, as the
            // integer Random.Range excludes its upper bound.
            if(item.id > 140)
            {
                item.color = 0;
            }
            else
            {
                item.color = UnityEngine.Random.Range(0, 5);
            }
            item.salePrice = testSalePrice;
            // The bool overload with loadIn false may merge one unit into an existing stack
            // instead of making a tile.
            AddItem(-1, tempInvNum, item, false);

            StartCoroutine(RefreshInventory());
        }
        if(tempRemove)
        {
            tempRemove = false;
            RemoveItem(tempInvNum, slot);
        }
    }

    /// <summary>
    /// Consumes count units of id from storage, walking from the last unlocked slot backwards so
    /// later stacks go first. Whole stacks no larger than the remainder are cleared and their tiles
    /// destroyed; the first larger stack is reduced and stops the walk. With count 7 and stacks 4
    /// then 5 met from the end, the 4 is removed leaving 3, and the 5 drops to 2. If matching
    /// stacks hold fewer than count, all are removed and the method returns normally.
    /// </summary>
    public void RemoveIngregientFromStorage(int id, int count)
    {
        int remainder = count;
        for (int i = maxStorageSize - 1 ; i >=  0; i--)
        {
            if (storageInv[i] != null)
            {
                if (storageInv[i].id == id)
                {
                    if (storageInv[i].stacks <= remainder)
                    {
                        remainder -= storageInv[i].stacks;
                        storageInv[i] = null;
                        Destroy(storageGOInv[i]);
                    }
                    else
                    {
                        // storageInv shares the item object with its tile, so the tile's item is
                        // reduced too.
                        storageInv[i].stacks -= remainder;
                        remainder = 0;
                        break;
                    }
                }
            }
        }
        StartCoroutine(RefreshInventory());
    }

    /// <summary>
    /// Checks whether slots more tiles fit by counting storage children directly; 28 children plus
    /// 3 slots against a limit of 31 gives true.
    /// </summary>
    public bool HasStorageSpace(int slots)
    {
        bool hasSpace = false;
        if(invParents[1].childCount + slots <= maxStorageSize)
        {
            hasSpace = true;
        }
        return hasSpace;
    }

    /// <summary>
    /// Maps a location code to a capacity check: 0 and 1 compare miner and storage child counts
    /// with their limits, 7 to 42 in steps of five check sales table (code - 7) / 5 against
    /// maxSalesSize, and 103 to 299 need an existing, empty equipment slot at code - 103. Any other
    /// code reports no space, which also keeps AddItem from creating a tile for it.
    /// </summary>
    public bool HasSpace(int type)
    {
        bool hasSpace = false;
        switch (type)
        {
            case 0:
                if(invParents[type].childCount < maxMinerSize)
                {
                    hasSpace = true;
                }
                break;
            case 1:
                if (invParents[type].childCount < maxStorageSize)
                {
                    hasSpace = true;
                }
                break;
            case 7:
                if (invParentSales[0].childCount < maxSalesSize)
                {
                    hasSpace = true;
                }
                break;
            case 12:
                if (invParentSales[1].childCount < maxSalesSize)
                {
                    hasSpace = true;
                }
                break;
            case 17:
                if (invParentSales[2].childCount < maxSalesSize)
                {
                    hasSpace = true;
                }
                break;
            case 22:
                if (invParentSales[3].childCount < maxSalesSize)
                {
                    hasSpace = true;
                }
                break;
            case 27:
                if (invParentSales[4].childCount < maxSalesSize)
                {
                    hasSpace = true;
                }
                break;
            case 32:
                if (invParentSales[5].childCount < maxSalesSize)
                {
                    hasSpace = true;
                }
                break;
            case 37:
                if (invParentSales[6].childCount < maxSalesSize)
                {
                    hasSpace = true;
                }
                break;
            case 42:
                if (invParentSales[7].childCount < maxSalesSize)
                {
                    hasSpace = true;
                }
                break;
            default:
                if(type >= 103 && type < 300)
                {
                    if (invParentsEquipment[type - 103])
                    {
                        if (invParentsEquipment[type - 103].childCount < 1)
                        {
                            hasSpace = true;
                        }
                    }
                }
                break;
        }

        return hasSpace;
    }

    /// <summary>
    /// Clears one GameObject array entry by category (0 miner, 1 storage, 2 sales, 3 equipment, the
    /// same numbers AddItemHelper gives ttType); it neither destroys the tile nor touches the data
    /// arrays, and other categories are ignored.
    /// </summary>
    public void RemoveItem(int typefrom, int slot)
    {
        Debug.Log(typefrom + "   " + slot);
        switch (typefrom)
        {
            case 0:
                minerGOInv[slot] = null;
                break;
            case 1:
                storageGOInv[slot] = null;
                break;
            case 2:
                salesGOInv[slot] = null;
                break;
            case 3:
                equipGOInv[slot] = null;
                break;
        }
    }

    //Called when a sale happens. Clears item and stores sales price and emotion
    public bool RemoveSalesItem(int id, int color, int tableNum, int slot, int amount, int emote)
    {

        bool removed = false;
            // Price and mood are recorded per id and color before the tile goes; AddItemHelper
            // reads these prices for later miner and storage items.
            gs.previousSalePrices[id, color] = amount;
            gs.previousSaleMoods[id, color] = emote;
            // slot is the sibling position within table tableNum. The destroy takes effect at the
            // end of the frame and no refresh is started here, so salesGOInv and salesInv keep the
            // entry until something else refreshes.
            Transform child = invParentSales[tableNum].GetChild(slot);
            if (child)
            {
                Destroy(child.gameObject);
                removed = true;
            }
        return removed;
    }

    /// <summary>
    /// Builds and places one tile for a location code. Each placing branch wires dragParent, the
    /// item manager and selection controller into the tile, shows iItem, copies the item's salesID
    /// into Dragable, parents the tile and records it in the matching GameObject array. The tooltip
    /// type is the category number: typeTo itself for miner and storage, 2 for sales and 3 for
    /// equipment.
    /// </summary>
    private void AddItemHelper(int typeTo, InventoryItem iItem, bool loadIn)
    {
        GameObject newItem = Instantiate(itemPrefab, Vector3.one, Quaternion.identity);

        int tempSalesID = 0;
        switch (typeTo)
        {
            case 0:
                // Outside loading, miner and storage items take the last recorded sale price for
                // their id and color; any price other than 50 marks the item for sale, and nothing
                // here clears that flag.
                if(!loadIn)
                {
                    iItem.salePrice = gs.previousSalePrices[iItem.id, iItem.color];
                }
                if(iItem.salePrice != 50)
                {
                    iItem.forSale = true;
                }
                newItem.GetComponent<Dragable>().dragParent = dragParent;
                newItem.GetComponent<ItemDisplay>().ttType = typeTo;
                newItem.GetComponent<ItemDisplay>().itemManager = itemMan;
                newItem.GetComponent<ItemDisplay>().selCon = selCon;
                newItem.GetComponent<ItemDisplay>().ChangeDisplay(iItem);
                tempSalesID = newItem.GetComponent<ItemDisplay>().item.salesID;
                newItem.GetComponent<Dragable>().saleSlotID = tempSalesID;
                newItem.transform.SetParent(invParents[typeTo]);
                newItem.transform.localScale = Vector3.one;
                // A just-parented tile is the last child, so its sibling index is the next free
                // list entry; with 4 tiles already present it lands at index 4.
                minerGOInv[newItem.transform.GetSiblingIndex()] = newItem;
                break;
            case 1:
                if (!loadIn)
                {
                    iItem.salePrice = gs.previousSalePrices[iItem.id, iItem.color];
                }
                if (iItem.salePrice != 50)
                {
                    iItem.forSale = true;
                }
                newItem.GetComponent<Dragable>().dragParent = dragParent;
                newItem.GetComponent<ItemDisplay>().ttType = typeTo;
                newItem.GetComponent<ItemDisplay>().itemManager = itemMan;
                newItem.GetComponent<ItemDisplay>().selCon = selCon;
                newItem.GetComponent<ItemDisplay>().ChangeDisplay(iItem);
                tempSalesID = newItem.GetComponent<ItemDisplay>().item.salesID;
                newItem.GetComponent<Dragable>().saleSlotID = tempSalesID;
                newItem.transform.SetParent(invParents[typeTo]);
                newItem.transform.localScale = Vector3.one;
                storageGOInv[newItem.transform.GetSiblingIndex()] = newItem;
                break;
            case 7:
                newItem.GetComponent<Dragable>().dragParent = dragParent;
                newItem.GetComponent<ItemDisplay>().ttType = 2;
                newItem.GetComponent<ItemDisplay>().itemManager = itemMan;
                newItem.GetComponent<ItemDisplay>().selCon = selCon;
                newItem.GetComponent<ItemDisplay>().ChangeDisplay(iItem);
                tempSalesID = newItem.GetComponent<ItemDisplay>().item.salesID;
                newItem.GetComponent<Dragable>().saleSlotID = tempSalesID;
                newItem.transform.SetParent(invParentSales[0]);
                newItem.transform.localScale = Vector3.one;
                // Code 7 always uses table 0, stored from index 5 to match RefreshInventory's 5 +
                // 5i layout.
                salesGOInv[5 + newItem.transform.GetSiblingIndex()] = newItem;
                break;
            case 12:
                newItem.GetComponent<Dragable>().dragParent = dragParent;
                newItem.GetComponent<ItemDisplay>().ttType = 2;
                newItem.GetComponent<ItemDisplay>().itemManager = itemMan;
                newItem.GetComponent<ItemDisplay>().selCon = selCon;
                newItem.GetComponent<ItemDisplay>().ChangeDisplay(iItem);
                tempSalesID = newItem.GetComponent<ItemDisplay>().item.salesID;
                newItem.GetComponent<Dragable>().saleSlotID = tempSalesID;
                // For codes 12 to 42 the table comes from the item's salesID, not the code:
                // salesID 15 picks table (15 - 5) / 5 = 2 and list entries starting at 15, the
                // same as RefreshInventory's 5 + 5 * 2.
                newItem.transform.SetParent(invParentSales[((tempSalesID - 5) / 5)]);
                newItem.transform.localScale = Vector3.one;
                salesGOInv[tempSalesID + newItem.transform.GetSiblingIndex()] = newItem;
                break;
            case 17:
                newItem.GetComponent<Dragable>().dragParent = dragParent;
                newItem.GetComponent<ItemDisplay>().ttType = 2;
                newItem.GetComponent<ItemDisplay>().itemManager = itemMan;
                newItem.GetComponent<ItemDisplay>().selCon = selCon;
                newItem.GetComponent<ItemDisplay>().ChangeDisplay(iItem);
                tempSalesID = newItem.GetComponent<ItemDisplay>().item.salesID;
                newItem.GetComponent<Dragable>().saleSlotID = tempSalesID;
                newItem.transform.SetParent(invParentSales[((tempSalesID - 5) / 5)]);
                newItem.transform.localScale = Vector3.one;
                salesGOInv[tempSalesID + newItem.transform.GetSiblingIndex()] = newItem;
                break;
            case 22:
                newItem.GetComponent<Dragable>().dragParent = dragParent;
                newItem.GetComponent<ItemDisplay>().ttType = 2;
                newItem.GetComponent<ItemDisplay>().itemManager = itemMan;
                newItem.GetComponent<ItemDisplay>().selCon = selCon;
                newItem.GetComponent<ItemDisplay>().ChangeDisplay(iItem);
                tempSalesID = newItem.GetComponent<ItemDisplay>().item.salesID;
                newItem.GetComponent<Dragable>().saleSlotID = tempSalesID;
                newItem.transform.SetParent(invParentSales[((tempSalesID - 5) / 5)]);
                newItem.transform.localScale = Vector3.one;
                salesGOInv[tempSalesID + newItem.transform.GetSiblingIndex()] = newItem;
                break;
            case 27:
                newItem.GetComponent<Dragable>().dragParent = dragParent;
                newItem.GetComponent<ItemDisplay>().ttType = 2;
                newItem.GetComponent<ItemDisplay>().itemManager = itemMan;
                newItem.GetComponent<ItemDisplay>().selCon = selCon;
                newItem.GetComponent<ItemDisplay>().ChangeDisplay(iItem);
                tempSalesID = newItem.GetComponent<ItemDisplay>().item.salesID;
                newItem.GetComponent<Dragable>().saleSlotID = tempSalesID;
                newItem.transform.SetParent(invParentSales[((tempSalesID - 5) / 5)]);
                newItem.transform.localScale = Vector3.one;
                salesGOInv[tempSalesID + newItem.transform.GetSiblingIndex()] = newItem;
                break;
            case 32:
                newItem.GetComponent<Dragable>().dragParent = dragParent;
                newItem.GetComponent<ItemDisplay>().ttType = 2;
                newItem.GetComponent<ItemDisplay>().itemManager = itemMan;
                newItem.GetComponent<ItemDisplay>().selCon = selCon;
                newItem.GetComponent<ItemDisplay>().ChangeDisplay(iItem);
                tempSalesID = newItem.GetComponent<ItemDisplay>().item.salesID;
                newItem.GetComponent<Dragable>().saleSlotID = tempSalesID;
                newItem.transform.SetParent(invParentSales[((tempSalesID - 5) / 5)]);
                newItem.transform.localScale = Vector3.one;
                salesGOInv[tempSalesID + newItem.transform.GetSiblingIndex()] = newItem;
                break;
            case 37:
                newItem.GetComponent<Dragable>().dragParent = dragParent;
                newItem.GetComponent<ItemDisplay>().ttType = 2;
                newItem.GetComponent<ItemDisplay>().itemManager = itemMan;
                newItem.GetComponent<ItemDisplay>().selCon = selCon;
                newItem.GetComponent<ItemDisplay>().ChangeDisplay(iItem);
                tempSalesID = newItem.GetComponent<ItemDisplay>().item.salesID;
                newItem.GetComponent<Dragable>().saleSlotID = tempSalesID;
                newItem.transform.SetParent(invParentSales[((tempSalesID - 5) / 5)]);
                newItem.transform.localScale = Vector3.one;
                salesGOInv[tempSalesID + newItem.transform.GetSiblingIndex()] = newItem;
                break;
            case 42:
                newItem.GetComponent<Dragable>().dragParent = dragParent;
                newItem.GetComponent<ItemDisplay>().ttType = 2;
                newItem.GetComponent<ItemDisplay>().itemManager = itemMan;
                newItem.GetComponent<ItemDisplay>().selCon = selCon;
                newItem.GetComponent<ItemDisplay>().ChangeDisplay(iItem);
                tempSalesID = newItem.GetComponent<ItemDisplay>().item.salesID;
                newItem.GetComponent<Dragable>().saleSlotID = tempSalesID;
                newItem.transform.SetParent(invParentSales[((tempSalesID - 5) / 5)]);
                newItem.transform.localScale = Vector3.one;
                salesGOInv[tempSalesID + newItem.transform.GetSiblingIndex()] = newItem;
                break;
            default:
                if (typeTo >= 103)
                {
                    // The index ((typeTo - 103) % 20) + 20 * extraMult equals typeTo - 103 for any
                    // code of 103 or more: code 150 gives 47 % 20 = 7 plus 20 * 2, which is 47.
                    int extraMult = (typeTo - 103) / 20;
                    newItem.GetComponent<Dragable>().dragParent = dragParent;
                    newItem.GetComponent<ItemDisplay>().ttType = 3;
                    newItem.GetComponent<ItemDisplay>().itemManager = itemMan;
                    newItem.GetComponent<ItemDisplay>().selCon = selCon;
                    newItem.GetComponent<ItemDisplay>().ChangeDisplay(iItem);
                    tempSalesID = newItem.GetComponent<ItemDisplay>().item.salesID;
                    newItem.GetComponent<Dragable>().saleSlotID = tempSalesID;
                    newItem.transform.SetParent(invParentsEquipment[((typeTo - 103) % 20) + (20 * extraMult)]);
                    newItem.transform.localScale = Vector3.one;
                    equipGOInv[typeTo - 103] = newItem;
                }
                break;
        }
        // The link back to this manager is set on the new tile whichever branch ran.
        newItem.GetComponent<Dragable>().im = this;
    }

    /// <summary>
    /// Returns true once the target has room, whether the item became a new tile or only merged; a
    /// full target returns false even if an existing stack could take it. Merging goes through the
    /// one-unit CheckStacks, so one unit is added however many stacks iItem holds, and sales or
    /// equipment codes never merge because CheckStacks handles only 0 and 1.
    /// </summary>
    public bool AddItem(int typeFrom, int typeTo, InventoryItem iItem, bool loadIn)
    {
        bool addedItem = false;
        if (HasSpace(typeTo))
        {
            // A loaded item keeps its own tile and stack count.
            if(loadIn || !CheckStacks(typeTo, iItem.id))
            {
                AddItemHelper(typeTo, iItem, loadIn);
            }
            addedItem = true;
        }

        return addedItem;
    }
    /// <summary>
    /// Skips stack merging and treats the item as new, so a fresh tile is made whenever HasSpace
    /// allows.
    /// </summary>
    public bool AddItem(int typeFrom, int typeTo, InventoryItem iItem, int slotFrom)
    {
        bool addedItem = false;
        if(HasSpace(typeTo))
        {
            AddItemHelper(typeTo, iItem, false);
            addedItem = true;
        }
        return addedItem;
    }

    /// <summary>
    /// Writes a tile into a GameObject array by category, the counterpart of RemoveItem; slot must
    /// already be the index the tile should hold, e.g. 5 + 5i + k for sales.
    /// </summary>
    public void AddToGOList(GameObject go, int typeTo, int slot)
    {
        Debug.Log(typeTo + "   " + slot);

        switch (typeTo)
        {
            case 0:
                minerGOInv[slot] = go;
                break;
            case 1:
                storageGOInv[slot] = go;
                break;
            case 2:
                salesGOInv[slot] = go;
                break;
            case 3:
                equipGOInv[slot] = go;
                break;
        }
    }

    /// <summary>
    /// Moves the miner's contents into storage. Each miner tile is first merged into storage
    /// stacks; if nothing is left the tile is destroyed, otherwise it keeps the leftover count and
    /// moves to storage if there is room, staying in the miner if not. The loop runs from the last
    /// child down because SetParent removes a child at once and shifts later siblings, which lower
    /// indices do not feel. Tiles moved during the loop are not yet in storageGOInv, so later miner
    /// tiles do not merge into them.
    /// </summary>
    public void TransferMinerInventory()
    {
        int miners = invParents[0].childCount;
        if (miners > 0)
        {
            for (int i = miners - 1; i >= 0; i--)
            {
                if (invParents[0].GetChild(i))
                {
                    int transferLeftOver = CheckStacks(1, invParents[0].GetChild(i).GetComponent<ItemDisplay>().iItem.id, invParents[0].GetChild(i).GetComponent<ItemDisplay>().iItem.stacks);
                    if (transferLeftOver > 0)
                    {
                        invParents[0].GetChild(i).GetComponent<ItemDisplay>().iItem.stacks = transferLeftOver;
                        if (HasSpace(1))
                        {
                            invParents[0].GetChild(i).GetComponent<ItemDisplay>().ttType = 1;
                            invParents[0].GetChild(i).SetParent(invParents[1]);
                        }
                    }
                    else
                    {
                        Destroy(invParents[0].GetChild(i).gameObject);
                    }
                }
            }
        }
        // The selection is cleared and one more refresh rebuilds the lists after the moves and
        // destroys.
        selCon.Deselect(0);
        StartCoroutine(RefreshInventory());
    }
    /// <summary>
    /// Gives each miner tile an independent 25% chance to be destroyed; with 8 tiles about 2 are
    /// lost on average. Destroy waits until the end of the frame, so child indices stay valid
    /// during the loop.
    /// </summary>
    public void LoseMinerItems()
    {
        int miners = invParents[0].childCount;
        if (miners > 0)
        {
            for (int i = miners - 1; i >= 0; i--)
            {
                if (UnityEngine.Random.Range(0f, 1f) < 0.25f)
                {
                    if (invParents[0].GetChild(i))
                    {
                        Debug.Log("lost" + i);
                        Destroy(invParents[0].GetChild(i).gameObject);
                    }
                }
            }
        }
        StartCoroutine(RefreshInventory());
    }
}
