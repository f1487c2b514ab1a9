/*
 * Holds one enemy's health, damage and loot table. Death rolls how many drops to make from
 * unlockOrder and nodeType, sends them to LootManager and advances quest counters. It then may
 * drop gold, scaled by cave size and luck, and finally hides the enemy's children.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyUnit : MonoBehaviour
{
    public LootManager lm;
    public GoldStats gs;
    public int damage = 1;
    public int nodeType;
    public int health;
    public int maxHealth;
    public int[] lootlist;
    public float lootDropChance;
    public int goldDropAmt;
    public int unlockOrder;
    public Animator anim;

    void Start() {
        health = maxHealth;
        if (GetComponentInChildren<Animator>()) {
            // Only the first Animator found among the children is slowed, to 0.4 speed.
            GetComponentInChildren<Animator>().speed = 0.4f;
        }
    }

    public void SetHealthDamage(int h, int d) {
        damage = d;
        maxHealth = h;
        health = maxHealth;
    }

    public int GetDamage() {
        return damage;
    }

    public int VictoryLoot() {
        return lootlist[LessWoodOre()];
    }

    /// <summary>
    /// Two separate 3% rolls pick index 0, then index 1, so index 1 comes up about 2.91% of the
    /// time. Otherwise an index from 2 to Length-1 is drawn uniformly, which needs at least three
    /// entries.
    /// </summary>
    public int LessWoodOre() {
        int index = 0;
        if (Random.Range(0f,1f) < (0.03f)) {
            index = 0;
        } else if (Random.Range(0f,1f) < (0.03f)) {
            index = 1;
        } else {
            index = Random.Range(2,lootlist.Length);
        }

        return index;
    }

    public void Death() {
        // The integer Random.Range excludes its upper bound. This gives 1–2 drops, 1–3 above
        // unlockOrder 6 and 1–4 above 12; node types 2 and 5 are reset to 1–2.
        int lootAmt = Random.Range(1, 3);
        if(unlockOrder > 6) {
            lootAmt = Random.Range(1, 4);
        }
        if(unlockOrder > 12) {
            lootAmt = Random.Range(1, 5);
        }

        if(nodeType == 2 || nodeType == 5) {
            lootAmt = Random.Range(1,3);
        }

        // One chance roll gates the whole drop. Node type 4 instead drops one item for the shop
        // level, capped at 20, and unlocks an achievement.
        if(Random.Range(0f,1f) < (lootDropChance)) {
            if(nodeType != 4) {
                for(int i = 0; i < lootAmt; i++) {
                    int randomLoot = 0;
                    if(nodeType == 1) {
                        randomLoot = LessWoodOre();
                    } else {
                        randomLoot = Random.Range(0, lootlist.Length);
                    }
                
                    lm.DropLoot(lootlist[randomLoot]);
                }
                gs.im.qc.AddQuestProgress(3,1);
                if(unlockOrder == 0) {gs.im.qc.AddQuestProgress(11,1);}
                if(unlockOrder == 1) {gs.im.qc.AddQuestProgress(19,1);}
                if(unlockOrder == 3) {gs.im.qc.AddQuestProgress(36,1);}
                if(unlockOrder == 2) {gs.im.qc.AddQuestProgress(37,1);}
                gs.im.qc.AddQuestProgress(45,1);
                if(unlockOrder == 6) {gs.im.qc.AddQuestProgress(56,1);}
                gs.im.qc.AddQuestProgress(69,1);
                gs.im.qc.AddQuestProgress(89,1);
                gs.im.qc.AddQuestProgress(98,1);
                gs.im.qc.AddQuestProgress(105,1);
                
                // quest stuff
                if(unlockOrder == 0 || unlockOrder == 5 || unlockOrder == 5) {
                    gs.earthCount++;
                }
            } else {
                 lm.DropLoot(lm.GetItemThisLevel(Mathf.Min(20, gs.shopLevel)));
                gs.im.qc.sa.UnlockSteamAchievement("NEW_ACHIEVEMENT_1_7");
            }
        } 
        
        if(nodeType == 3) {
            gs.meadCount++;
        }

        if(goldDropAmt > 0) {
            // With a mini cave, amt = (int)(size × 0.25 × (1 + luck × 0.05)) + 1. Example: size 4
            // and luck 0 give (int)1.0 + 1 = 2, so twice goldDropAmt. Otherwise gold drops with
            // chance 0.25 × (1 + 0.05 × luck); luck 2 gives 27.5%.
            if (lm.caveCover.miniCaveSize > 0) {
                int amt = (int)(lm.caveCover.miniCaveSize * (0.25 * (1d + (lm.cs.luck[0]*0.05)))) + 1;
                gs.DropGold(goldDropAmt*amt);
            } else if(Random.Range(0f,1f) < (0.25 * (1d + (lm.cs.luck[0]*0.05)))) {
                gs.DropGold(goldDropAmt);
            }
        }

        // The children are deactivated, but the unit's own GameObject stays active.
        foreach (Transform child in transform) {
            child.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Must be run with StartCoroutine. It waits one scaled second, then drops goldDropAmt ×
    /// (miniCaveSize + 1).
    /// </summary>
    public IEnumerator DelayedGoldDrop() {
        yield return new WaitForSeconds(1f);
        gs.DropGold(goldDropAmt * (lm.caveCover.miniCaveSize + 1));
    }
}
