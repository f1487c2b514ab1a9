/*
 * Plain data for one inventory entry: item id, color, stack count, sale price and flags.
 */
using UnityEngine;

public class InventoryItem {
    public int id;
    public int color;
    public int stacks = 1;
    public int salePrice = 1;
    public bool forSale;
    public bool soldBefore;

}
