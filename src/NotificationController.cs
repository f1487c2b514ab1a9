/*
 * Spawns floating UI popups for damage, loot and sales under fixed parent transforms. Damage and
 * loot requests within the same one-second window are staggered: each call takes the running
 * count, and its coroutine waits count times the adjust delay before instantiating the prefab and
 * filling its FloatingDamage text, image and colour. Sale popups wait a flat delay instead, and
 * Update trims the sale list by destroying its oldest child while more than five remain.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class NotificationController : MonoBehaviour
{
    public Sprite[] imageList;
    public Sprite mood0;
    public GameObject damagePrefab;
    public Transform damageParent;
    public Transform damageParent2;
    public GameObject lootPrefab;
    public Transform lootParent;

    public GameObject salePrefab;
    public Transform saleParent;

    public float damageTimeAdjust = 0.1f;
    public float lootTimeAdjust = 0.1f;
    public float saleTimeAdjust = 0.1f;
    /// <summary>
    /// Each timer and count pair forms a one-second window, and the count sets how long the next
    /// popup of that kind is delayed.
    /// </summary>
    public float damageTimer;
    public int damageCount;
    public float lootTimer;
    public int lootCount;
    public float saleTimer;
    public int saleCount;



    void Update()
    {
        damageTimer += Time.deltaTime;
        // Resetting the count every second means the stagger only builds up within a burst, e.g.
        // the fourth damage call in a window waits 3 * 0.1 = 0.3 seconds.
        if (damageTimer > 1.0f) {
            damageTimer = 0;
            damageCount = 0;
        }
        lootTimer += Time.deltaTime;
        if (lootTimer > 1.0f) {
            lootTimer = 0;
            lootCount = 0;
        }
        // Destroy takes effect at the end of the frame, so childCount still includes a destroyed
        // popup until the next frame and one popup is removed per frame.
        saleCount = saleParent.childCount;
        if (saleCount > 5 && saleParent.GetChild(0)) {
            Destroy(saleParent.GetChild(0).gameObject);
        } 
    }

    /// <summary>
    /// Empties the loot list and both damage lists but leaves sale popups in place.
    /// </summary>
    public void Clear() {
        foreach (Transform child in lootParent) {
            Destroy(child.gameObject);
        }
        foreach (Transform child in damageParent) {
            Destroy(child.gameObject);
        }
        foreach (Transform child in damageParent2) {
            Destroy(child.gameObject);
        }
    }

    public void CreateDamage(string text, Color colorText, float imageScalex, float imageScaley, int type) {
        // The count is passed before incrementing, so the first call in a window appears without
        // delay.
        StartCoroutine(CreateDamageHelper(damageCount, text, colorText, imageScalex, imageScaley, type));
        damageCount += 1;
    }

    IEnumerator CreateDamageHelper(int c, string text, Color colorText, float imageScalex, float imageScaley, int type) {
        yield return new WaitForSeconds(damageTimeAdjust * c);
        GameObject damagePop;
        damagePop = Instantiate(damagePrefab, new Vector3(0,0,0), Quaternion.identity);

        // Type 1 goes under damageParent; any other value, including 0, goes under damageParent2.
        if (type == 1) {
            damagePop.transform.SetParent(damageParent);
        }
        else {
            damagePop.transform.SetParent(damageParent2);
        }
        // SetParent keeps the world transform by default, so position and scale are reset to sit
        // at the parent's origin.
        damagePop.transform.localPosition = new Vector3(0,0,0);
        damagePop.transform.localScale = new Vector3(1f,1f,1f);
        damagePop.GetComponent<RectTransform>().localScale = new Vector3(imageScalex, imageScaley, 1f);
        damagePop.GetComponent<FloatingDamage>().text.GetComponent<TextMeshProUGUI>().text = text;
        damagePop.GetComponent<FloatingDamage>().text.GetComponent<TextMeshProUGUI>().color = colorText;
    }

    public void CreateLoot(Sprite image, string text, Color colorText, Color imageColor, float imageScalex, float imageScaley) {
        // Loot uses the same one-second stagger as damage, with its own counter and delay.
        StartCoroutine(CreateLootHelper(lootCount, image, text, colorText, imageColor, imageScalex, imageScaley));
        lootCount += 1;
    }

    IEnumerator CreateLootHelper(int l, Sprite image, string text, Color colorText, Color imageColor, float imageScalex, float imageScaley) {
        yield return new WaitForSeconds(lootTimeAdjust * l);
        GameObject lootPop;
        lootPop = Instantiate(lootPrefab, new Vector3(0,0,0), Quaternion.identity);
        lootPop.transform.SetParent(lootParent);
        lootPop.transform.localPosition = new Vector3(0,0,0);
        lootPop.transform.localScale = new Vector3(1f,1f,1f);
        lootPop.GetComponent<FloatingDamage>().image.GetComponent<RectTransform>().localScale = new Vector3(imageScalex, imageScaley, 1f);
        lootPop.GetComponent<FloatingDamage>().image.GetComponent<Image>().sprite = image;
        lootPop.GetComponent<FloatingDamage>().image.GetComponent<Image>().color = imageColor;
        lootPop.GetComponent<FloatingDamage>().text.GetComponent<TextMeshProUGUI>().text = text;
        lootPop.GetComponent<FloatingDamage>().text.GetComponent<TextMeshProUGUI>().color = colorText;
    }

    public void CreateSale(Sprite image, string text, Color colorText, Color imageColor, float imageScalex, float imageScaley, Sprite mood) {
        StartCoroutine(CreateSaleHelper(saleCount, image, text, colorText, imageColor, imageScalex, imageScaley, mood));
    }

    IEnumerator CreateSaleHelper(int l, Sprite image, string text, Color colorText, Color imageColor, float imageScalex, float imageScaley, Sprite mood) {
        // Every sale popup waits a flat 0.1 seconds however many are queued.
        yield return new WaitForSeconds(0.1f);
        GameObject salePop;
        salePop = Instantiate(salePrefab, new Vector3(0,0,0), Quaternion.identity);
        salePop.transform.SetParent(saleParent);
        salePop.transform.localPosition = new Vector3(0,0,0);
        salePop.transform.localScale = new Vector3(1f,1f,1f);

        // When the mood sprite is the mood0 sprite, the mood icon is hidden by collapsing its
        // scale to zero rather than by deactivating it.
        if (mood == mood0) {salePop.GetComponent<FloatingDamage>().mood.GetComponent<RectTransform>().localScale = new Vector3(0,0,0);}

        salePop.GetComponent<FloatingDamage>().image.GetComponent<RectTransform>().localScale = new Vector3(imageScalex, imageScaley, 1f);
        salePop.GetComponent<FloatingDamage>().image.GetComponent<Image>().sprite = image;
        salePop.GetComponent<FloatingDamage>().mood.GetComponent<Image>().sprite = mood;
        salePop.GetComponent<FloatingDamage>().image.GetComponent<Image>().color = imageColor;
        // SalesController passes empty text when an item was not sold, which hides the coin icon.
        if (text.Equals("")) {
            salePop.GetComponent<FloatingDamage>().coins.SetActive(false);
        }
        salePop.GetComponent<FloatingDamage>().text.GetComponent<TextMeshProUGUI>().text = text;
        salePop.GetComponent<FloatingDamage>().text.GetComponent<TextMeshProUGUI>().color = colorText;
    }
}
