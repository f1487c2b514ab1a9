/*
 * Drives one recipe entry in a crafting list. Start loads the Item for id and fills in the labels
 * and icon. Each frame, Update compares the shop level from itemManager.gs with the item's unlock
 * level and swaps the locked and unlocked visuals. An unlocked entry's name turns green when every
 * ingredient and the gold cost are covered. Select hands the entry to csc, which deselects the
 * previous entry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using Localization;

public class CraftingRecipeDisplay : MonoBehaviour
{
    public int id;

    [Header("RECIPE DISPLAY")]
    public Image recipeIconImage;
    public TextMeshProUGUI nameLabel;
    public TextMeshProUGUI descriptionLabel;
    public TextMeshProUGUI unlockLevelLabel;
    public TextMeshProUGUI itemTypeLabel;
    public CraftingSelectionController csc;

    [Header("DISPLAY")]
    public ItemManager itemManager;
    public InventoryItem iItem;
    public Item item;

    public GameObject lockedGO;
    public GameObject unlockedGO;
    public GameObject selectionGO;

    public int tempItemCount;
    public int tempItemNeeded;
    public Item[] tempItems;
    public bool unlocked;
    public void CheckIngredients()
    {
        // Seven checks: indices 0 to 5 cover the ingredient slots and index 6 covers the gold
        // cost. An empty ingredient slot (-1) counts as met.
        bool[] ingredientCheck = new bool[7];
        if (csc.gs.gold >= item.goldCost)
        {
            ingredientCheck[6] = true;
        }
        for (int i = 0; i < 6; i++)
        {
            if(item.craftingIngredients[i] == -1)
            {
                ingredientCheck[i] = true;
                continue;
            }

            tempItems[i] = itemManager.Get(item.craftingIngredients[i]);
            tempItemCount = csc.im.GetItemCountInStorage(tempItems[i].itemID);
            tempItemNeeded = item.craftingIngredientAmts[i];
            if (tempItemCount >= tempItemNeeded)
            {
                ingredientCheck[i] = true;
            }
        }

        bool hasAll = true;
        for (int i = 0; i < ingredientCheck.Length; i++)
        {
            if (!ingredientCheck[i])
            {
                hasAll = false;
                break;
            }
        }

        if (hasAll)
        {
            nameLabel.color = Color.green;
        }
        else
        {
            nameLabel.color = Color.white;
        }
    }

    public void Select()
    {
        // Recipes below the required shop level can't be selected.
        if(itemManager.gs.shopLevel >= item.unlockLevel)
        {
            csc.SelectItem(this);
            selectionGO.SetActive(true);
        }
    }

    public void Deselect()
    {
        selectionGO.SetActive(false);
    }

    public void Lock()
    {
        lockedGO.SetActive(true);
        unlockedGO.SetActive(false);
    }

    public void Unlock()
    {
        // The unlocked flag makes the swap and text refresh happen only once, even though Update
        // calls this every frame.
        if (!unlocked)
        {
            unlocked = true;
            lockedGO.SetActive(false);
            unlockedGO.SetActive(true);
            StartCoroutine(ChangeText(0.1f));
        }
    }

    private void OnEnable()
    {
        // Skipped while item is unset, as on the first enable, which Unity runs before Start
        // assigns item. Later enables refresh the unlock-level label after one second.
        if (item)
        {
            StartCoroutine(DelayedText(unlockLevelLabel.GetComponent<UILocalization>(), 1f, "unlock_shop_level", item.unlockLevel));
        }
    }

    /// <summary>
    /// Waits delay seconds, then calls CustomSetText with the key and the number, passing the delay
    /// along too.
    /// </summary>
    public IEnumerator DelayedText(UILocalization loc, float delay, string key, int i)
    {
        yield return new WaitForSeconds(delay);
        loc.CustomSetText(delay, key, i);
    }
    void Update()
    {
        // Relies on Start having set item, which Unity guarantees by calling Start before the
        // first Update.
        if (itemManager.gs.shopLevel >= item.unlockLevel)
        {
            Unlock();
            CheckIngredients();
        }
        else
        {
            Lock();
        }
    }

    void Start()
    {
        item = itemManager.Get(id);
        nameLabel.text = item.name;
        nameLabel.GetComponent<UILocalization>().SetKey(item.langName);
        descriptionLabel.text = item.desc;
        descriptionLabel.GetComponent<UILocalization>().SetKey(item.langDesc);
        recipeIconImage.sprite = item.image;
        StartCoroutine(DelayedText(unlockLevelLabel.GetComponent<UILocalization>(), 0.05f, "unlock_shop_level", item.unlockLevel));
        itemTypeLabel.GetComponent<UILocalization>().SetKey(item.langItemType);
    }

    /// <summary>
    /// Reapplies the localization keys and the icon 0.1 seconds after unlocking, then queues the
    /// unlock-level label again.
    /// </summary>
    public IEnumerator ChangeText(float delay)
    {
        yield return new WaitForSeconds(delay);
        nameLabel.GetComponent<UILocalization>().SetKey(item.langName);
        descriptionLabel.GetComponent<UILocalization>().SetKey(item.langDesc);
        itemTypeLabel.GetComponent<UILocalization>().SetKey(item.langItemType);
        recipeIconImage.sprite = item.image;
        StartCoroutine(DelayedText(unlockLevelLabel.GetComponent<UILocalization>(), 0.05f, "unlock_shop_level", item.unlockLevel));
    }


}
