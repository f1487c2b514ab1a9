/*
 * Holds one item's data as a ScriptableObject asset: id, localisation strings, crafting recipe,
 * costs, stack limit and six base stats. Each stat getter scales its base stat by a colour level
 * through the same private formula.
 */
using UnityEngine;

public class Item : ScriptableObject
{
    public enum ItemType { INVENTORY, WEAPON, ARMOR, ACCESSORY }

    public int itemID;
    public string desc;
    public string langName;
    public string langDesc;
    public string langItemType;
    public Sprite image;
    public bool ingredient;
    public int salesID;
    public ItemType itemType;
    public int unlockLevel;
    public int goldCost;
    /// <summary>
    /// Both crafting arrays start with six zero slots; values saved on an asset in the inspector
    /// replace these defaults.
    /// </summary>
    public int[] craftingIngredients = new int[6];
    public int[] craftingIngredientAmts = new int[6];
    public float craftingTime;
    public string specialText = "";

    public int strength;
    public int dexterity;
    public int charisma;
    public int wisdom;
    public int endurance;
    public int luck;

    public int maxStackSize;
    public int salesPrice;

    public int GetStr(int color)
    {
        return ColorStat(strength, color);
    }

    public int GetDex(int color)
    {
        return ColorStat(dexterity, color);
    }

    public int GetWis(int color)
    {
        return ColorStat(wisdom, color);
    }

    public int GetChar(int color)
    {
        return ColorStat(charisma, color);
    }

    public int GetLuck(int color)
    {
        return ColorStat(luck, color);
    }

    public int GetEnd(int color)
    {
        return ColorStat(endurance, color);
    }

    // Each colour step above plain adds half the base stat, the bonus rounded down: stat 5 at
    // colour 1 gives 7.
    private int ColorStat(int stat, int color)
    {
        // The product stat * color is formed before the integer division, so stat 3 at colour 1
        // gives 3 + 3 / 2 = 4, and colour 2 exactly doubles the stat.
        return stat + stat * color / 2;
    }
}
