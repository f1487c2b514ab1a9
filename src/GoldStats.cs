/*
 * Holds gold, shop XP and level, and tables of previous sale prices and moods. Update runs every
 * frame: it applies game speed, refreshes labels, resizes hoard gold piles, levels the shop up
 * through CheckXP and issues quest and achievement calls through CheckQuests. Other scripts add
 * gold and XP through AddGold, DropGold and AddXP.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using TMPro;
using Steamworks;

public class GoldStats : MonoBehaviour
{
    [Header("GOLD")]
    public NotificationController nc;
    public InventoryManager im;
    public AudioManager am;
    public CaveCover cc;
    public TutorialController tc;
    public int gold = 0;
    public Sprite goldImage;
    public TextMeshProUGUI goldLabel;

    [Header("SHOP")]
    public int shopLevel = 0; 
    public TextMeshProUGUI shopLevelLabel;
    public TextMeshProUGUI shopXPLabel;
    public Image xpBar;
    public int shopEXP = 0;
    public int shopMaxEXP = 0;
    public int[] levelsEXP;
    public GameObject levelNote;
    public TextMeshProUGUI recipesLabel;
    public int[] recipesUnlocked;

    public int itemsSold = 0;
    public int meadCount = 0, earthCount = 0;

    /// <summary>
    /// Indexed [item id, color], so ids must be below 300 and colors below 5. Dragable reads this
    /// table when an item is dropped.
    /// </summary>
    public int[,] previousSalePrices = new int[300,5];
    public int[,] previousSaleMoods = new int[300,5];

    [Header("HOARD GOLD PILES")]
    public int goldGoal;
    public GameObject[] goldPiles;
    public bool hasDragon = false;
    public GameObject dragonGO;
    public GameObject camera;
    public GameObject dragonYayGO;

    public GameObject[] gameSpeedButtons;
    public float timeVar = 1f;

    /// <summary>
    /// The tip flag has no effect here. The amount is returned so DropGold can show it.
    /// </summary>
    public int AddGold(int g, bool tip) {
        gold += g;
        return g;
    }

    public void AddXP(int itemLevel, int station) {
        // xp = (int)(1.2^level × 12.5) + 1, then scaled by 1 plus the station's bonus at index 5
        // and truncated. Example: level 5 gives 1.2^5 = 2.48832 → 31.1 → 32; a bonus of 0.1 gives
        // (int)35.2 = 35.
        int xp = (int)(Mathf.Pow(1.2f, itemLevel)*50f/4) + 1;
        xp = (int) (xp*(1+im.cc.csc[station].itemBonuses[5]));
        shopEXP += xp;
    }

    public void AddXP(int xp) {
        shopEXP += xp;
    }

    /// <summary>
    /// Raises at most one level per call and carries surplus XP over, so a large gain levels up
    /// over several frames. levelsEXP needs an entry for every level up to 30, where XP is then
    /// held at the maximum. Levels 1–20 unlock the tier listed at index level-1; later levels clear
    /// the unlock.
    /// </summary>
    public void CheckXP() {
        shopMaxEXP = levelsEXP[shopLevel];
        if(shopEXP >= shopMaxEXP) {
            if(shopLevel < 30) {
                shopEXP -= shopMaxEXP;
                shopLevel++;
                am.Play("levelUp");
                levelNote.SetActive(true);
                StartCoroutine(cc.DelayedText(recipesLabel.GetComponent<Localization.UILocalization>(), 0.05f, "unlockedthese", recipesUnlocked[shopLevel-1] ));
                
                // unlock respective tiers
                if(shopLevel < 21) {
                    cc.SetCaveUnlock(cc.levelUpTierTypes[shopLevel-1], cc.levelUpTierNums[shopLevel-1]);
                    cc.SetSlotUnlock();
                } else {
                    cc.SetCaveUnlock(-1, -1);
                    cc.ClearSlotUnlock();
                }
                im.OpenInventorySpaces();
            } else {
                shopEXP = shopMaxEXP;
            }
        }
    }

    public void DropGold(int amount) {
        nc.CreateLoot(goldImage, "+" + AddGold(amount, false), Color.white, Color.white, 1f, 1f);
    }
    
    /// <summary>
    /// Speeds below 1 are raised to 1, so the game can never be slowed below normal here.
    /// </summary>
    public void SetGameSpeed(float speed) {
        timeVar = speed;
        if(timeVar < 1f) timeVar = 1f;
    }

    void Update()
    {
        // The buttons are shown at levels 5, 10 and 15; nothing here hides them again.
        if(shopLevel >= 5) {
            gameSpeedButtons[0].SetActive(true);
            gameSpeedButtons[1].SetActive(true);
        }

        if(shopLevel >= 10) {
            gameSpeedButtons[2].SetActive(true);
        }

        if(shopLevel >= 15) {
            gameSpeedButtons[3].SetActive(true);
        }

        // Because this is set every frame, any other change to Time.timeScale is overwritten on
        // the next frame.
        Time.timeScale = timeVar;

        goldLabel.text = "" + gold;

        shopLevelLabel.text = "" + shopLevel;

        // The percentage is shown with no decimals; 30 of 200 gives "15%".
        shopXPLabel.text = System.String.Format("{0:0}%", (shopEXP * 100d) / shopMaxEXP);

        xpBar.fillAmount = (float)shopEXP / shopMaxEXP;

        ScaleGold();

        CheckXP();

        CheckQuests();

        im.qc.SetQuestProgress(108,gold);
    }

    /// <summary>
    /// Called every frame, so each satisfied threshold repeats its call every frame. The level
    /// checks are cumulative: level 5 fires every check from above 0 through above 4, including
    /// ShowTutorial(9).
    /// </summary>
    public void CheckQuests() {
        if(earthCount >= 50) {
            im.qc.sa.UnlockSteamAchievement("NEW_ACHIEVEMENT_1_6");
        }
        if(meadCount >= 50) {
            im.qc.sa.UnlockSteamAchievement("NEW_ACHIEVEMENT_1_8");
        }
        if(itemsSold >= 10) {
            im.qc.sa.UnlockSteamAchievement("NEW_ACHIEVEMENT_2_3");
        }
        if(itemsSold >= 100) {
            im.qc.sa.UnlockSteamAchievement("NEW_ACHIEVEMENT_2_4");
        }
        if(itemsSold >= 500) {
            im.qc.sa.UnlockSteamAchievement("NEW_ACHIEVEMENT_2_5");
        }
        if(itemsSold >= 1000) {
            im.qc.sa.UnlockSteamAchievement("NEW_ACHIEVEMENT_2_6");
        }
        if(gold >= 500) {
            im.qc.sa.UnlockSteamAchievement("NEW_ACHIEVEMENT_1_4");
        }
        if(gold >= 2000) {
            im.qc.sa.UnlockSteamAchievement("NEW_ACHIEVEMENT_1_30");
        }
        if(gold >= 5000) {
            im.qc.sa.UnlockSteamAchievement("NEW_ACHIEVEMENT_1_31");
        }
        if(gold >= 10000) {
            im.qc.sa.UnlockSteamAchievement("NEW_ACHIEVEMENT_2_0");
        }
        if(gold >= 15000) {
            im.qc.sa.UnlockSteamAchievement("NEW_ACHIEVEMENT_2_1");
        }
        if(gold >= 25000) {
            im.qc.sa.UnlockSteamAchievement("NEW_ACHIEVEMENT_2_2");
        }
        if(shopLevel > 0) {
            im.qc.AddQuestProgress(6, 1);
        }
        if(shopLevel > 1) {
            im.qc.AddQuestProgress(12, 1);
        }
        if(shopLevel > 2) {
            im.qc.AddQuestProgress(13, 1);
        }
        if(shopLevel > 3) {
            im.qc.AddQuestProgress(17, 1);
        }
        if(shopLevel > 4) {
            im.qc.AddQuestProgress(21, 1);
            im.qc.sa.UnlockSteamAchievement("NEW_ACHIEVEMENT_1_15");
            tc.ShowTutorial(9);
        }
        if(shopLevel > 5) {
            im.qc.AddQuestProgress(25, 1);
        }
        if(shopLevel > 6) {
            im.qc.AddQuestProgress(28, 1);
        }
        if(shopLevel > 7) {
            im.qc.AddQuestProgress(33, 1);
        }
        if(shopLevel > 8) {
            im.qc.AddQuestProgress(38, 1);
        }
        if(shopLevel > 9) {
            im.qc.AddQuestProgress(42, 1);
            im.qc.sa.UnlockSteamAchievement("NEW_ACHIEVEMENT_1_16");
        }
        if(shopLevel > 10) {
            im.qc.AddQuestProgress(47, 1);
        }
        if(shopLevel > 11) {
            im.qc.AddQuestProgress(53, 1);
        }
        if(shopLevel > 12) {
            im.qc.AddQuestProgress(57, 1);
        }
        if(shopLevel > 13) {
            im.qc.AddQuestProgress(61, 1);
        }
        if(shopLevel > 14) {
            im.qc.AddQuestProgress(66, 1);
            im.qc.sa.UnlockSteamAchievement("NEW_ACHIEVEMENT_1_27");
        }
        if(shopLevel > 15) {
            im.qc.AddQuestProgress(70, 1);
        }
        if(shopLevel > 16) {
            im.qc.AddQuestProgress(75, 1);
        }
        if(shopLevel > 17) {
            im.qc.AddQuestProgress(79, 1);
        }
        if(shopLevel > 18) {
            im.qc.AddQuestProgress(83, 1);
        }
        if(shopLevel > 19) {
            im.qc.AddQuestProgress(87, 1);
            im.qc.sa.UnlockSteamAchievement("NEW_ACHIEVEMENT_1_28");
        }
        if(shopLevel > 20) {
            im.qc.AddQuestProgress(91, 1);
        }
        if(shopLevel > 21) {
            im.qc.AddQuestProgress(95, 1);
        }
        if(shopLevel > 22) {
            im.qc.AddQuestProgress(99, 1);
        }
        if(shopLevel > 23) {
            im.qc.AddQuestProgress(103, 1);
        }
        if(shopLevel > 24) {
            im.qc.AddQuestProgress(107, 1);
        }
    }

    /// <summary>
    /// goldGoal is split evenly across the piles. Pile i appears once gold exceeds i × per, and is
    /// full size above (i+1) × per. In between, its scale is the remainder fraction. Example: goal
    /// 1000 with 10 piles gives per = 100; at gold 250, pile 2 scales to (250 % 200) / 100 = 0.5.
    /// Piles 14–18 are never partially scaled and keep their previous scale.
    /// </summary>
    public void ScaleGold() {
        float amountPerPile = ((float)goldGoal)/goldPiles.Length;

        float multiBy = 0f;
        for(int i = 0; i < goldPiles.Length; i++) {
            if(gold > amountPerPile * i) {
                goldPiles[i].SetActive(true);
                if(i != 0) {
                    multiBy = (gold%(amountPerPile*i)) / amountPerPile;
                } else {
                    multiBy = (gold%(amountPerPile*(i+1))) / amountPerPile;
                }

                if(gold > amountPerPile*(i+1)) {
                    goldPiles[i].transform.localScale = new Vector3(1,1,0);
                } else if(i < 14 || i > 18) {
                    goldPiles[i].transform.localScale = new Vector3(Mathf.Min(1,multiBy),Mathf.Min(1,multiBy),0);
                }
            } else {
                goldPiles[i].SetActive(false);
                goldPiles[i].transform.localScale = new Vector3(0,0,0);
            }
        }

        // Once set, hasDragon stays true; nothing in this class clears it.
        if(gold > goldGoal) {
            hasDragon = true;
            im.qc.sa.UnlockSteamAchievement("NEW_ACHIEVEMENT_1_14");
        }

        if(hasDragon) {
            // The roar and camera move happen only on a frame where the dragon was inactive,
            // normally its first appearance.
            if(!dragonGO.activeSelf) {
                DragonNotice();
            }
            dragonGO.SetActive(true);
            // The scale is 1.1 × gold / 150000, clamped to 1.1–2. Example: 200000 gold gives about
            // 1.47, and the cap is reached near 272727 gold.
            float dragonMult = Mathf.Min(Mathf.Max(1.1f,(1.1f*gold)/(150000f)), 2f);
            dragonGO.transform.localScale = new Vector3(dragonMult,dragonMult,0);
        } else {
            dragonGO.SetActive(false);
        }
    }

    public void DragonNotice() {
        am.Play("dragonroar");
        StartCoroutine(DelayedCamera());
    }

    /// <summary>
    /// Waits half a scaled second, then moves the camera to a fixed position and shows dragonYayGO.
    /// </summary>
    public IEnumerator DelayedCamera() {
        yield return new WaitForSeconds(0.5f);
        camera.transform.position = new Vector3(0, -180,0);
        dragonYayGO.SetActive(true);
    }
}
