/*
 * Finds an Item asset by itemID with a linear scan that skips empty slots; the first match wins,
 * otherwise null.
 */
using UnityEngine;

public class ItemManager : MonoBehaviour
{
    public GoldStats gs;
    public Item[] items;

    public Item Get(int id)
    {
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i] && items[i].itemID == id)
            {
                return items[i];
            }
        }
        return null;
    }
}
