/*
 * Fills cave nodes with content. CreateCaveUnits either spawns one gold node, whose drop comes
 * from a biome and level table, or passes control to one of five biome methods. Each biome method
 * rolls a monster, tree or mine, food item or chest and gives it stats from shared tier arrays.
 * Every spawned object is parented under unitParent, set to scale one and given the controller's
 * lm and gs references, so unitParent's children form the node list in creation order. GetEnemy
 * reads that list back by index, and GetCaveUnit looks up a biome's first monster prefab without
 * creating anything.
 */
using UnityEngine;

public class CaveUnitController : MonoBehaviour {
    /// <summary>
    /// Handed to every spawned unit; the water biome also reads lm.cs.luck[0] when rolling for a
    /// chest.
    /// </summary>
    public LootManager lm;
    public GoldStats gs;
    /// <summary>
    /// Chance of the first roll in each biome method; a value of 1 or more makes every node a
    /// monster, since Random.Range(0f, 1f) never exceeds 1.
    /// </summary>
    public float monsterChance;
    /// <summary>
    /// Only tested after the monster roll fails, so the real share of trees and mines is (1 -
    /// monsterChance) * treeMineChance.
    /// </summary>
    public float treeMineChance;
    /// <summary>
    /// Splits the tree/mine outcome: rolls below it pick the biome's tree prefab, all others its
    /// mine prefab.
    /// </summary>
    public float treeChance;
    public float foodChance;
    /// <summary>
    /// Tested after the monster, tree/mine and food rolls all fail; the water biome multiplies it
    /// by a luck factor first.
    /// </summary>
    public float chestChance;

    /// <summary>
    /// Every spawned node becomes a child here, and GetEnemy indexes these children.
    /// </summary>
    public Transform unitParent;
    public GameObject chest;
    public GameObject[] foods;
    public GameObject goldNode;
    /// <summary>
    /// Indexed by the goldTier that CreateCaveUnits picks, which ranges from 0 to 20, so this needs
    /// at least 21 entries.
    /// </summary>
    public int[] goldAmts;
    /// <summary>
    /// foodHeal, mobHealth, treemineHealth, mobDamage and treemineDamage share one slot per biome
    /// and level: earth 0,2,5; water 1,4,8; crystal 3,7,11; nature 6,10,13; fire 9,12,14. Each
    /// array therefore needs at least 15 entries.
    /// </summary>
    public int[] foodHeal;
    public int[] mobHealth;
    public int[] treemineHealth;
    public int[] mobDamage;
    public int[] treemineDamage;

    [Header("EARTH")]
    public GameObject[] earth1;
    public GameObject[] earth2;
    public GameObject[] earth3;
    public GameObject[] earthTree;
    public GameObject[] earthMine;

    [Header("WATER")]
    public GameObject[] water1;
    public GameObject[] water2;
    public GameObject[] water3;
    public GameObject[] waterTree;
    public GameObject[] waterMine;

    [Header("CRYSTAL")]
    public GameObject[] crystal1;
    public GameObject[] crystal2;
    public GameObject[] crystal3;
    public GameObject[] crystalTree;
    public GameObject[] crystalMine;

    [Header("NATURE")]
    public GameObject[] nature1;
    public GameObject[] nature2;
    public GameObject[] nature3;
    public GameObject[] natureTree;
    public GameObject[] natureMine;

    [Header("FIRE")]
    public GameObject[] fire1;
    public GameObject[] fire2;
    public GameObject[] fire3;
    public GameObject[] fireTree;
    public GameObject[] fireMine;

    // Returns the unit that should be placed in the cave node
    public EnemyUnit GetCaveUnit(int biome, int tier) {
        EnemyUnit result = null;
        // Biomes 0 to 4 map to earth, water, crystal, nature and fire. Any other value falls
        // through to the default branch, which repeats the earth lookup.
        switch (biome) {
            case 0:
                // Only tiers 0 and 1 are matched exactly; any other tier, including a negative
                // one, reads the third array.
                if (tier == 0) {
                    // Reads the component on the prefab in the array rather than on a spawned
                    // instance, and always takes element 0 rather than a random pick. The result
                    // is null if that prefab has no EnemyUnit.
                    result = earth1[0].GetComponent<EnemyUnit>();
                } else if (tier == 1) {
                    result = earth2[0].GetComponent<EnemyUnit>();
                } else {
                    result = earth3[0].GetComponent<EnemyUnit>();
                }
            break;
            case 1:
                if (tier == 0) {
                    result = water1[0].GetComponent<EnemyUnit>();
                } else if (tier == 1) {
                    result = water2[0].GetComponent<EnemyUnit>();
                } else {
                    result = water3[0].GetComponent<EnemyUnit>();
                }
            break;
            case 2:
                if (tier == 0) {
                    result = crystal1[0].GetComponent<EnemyUnit>();
                } else if (tier == 1) {
                    result = crystal2[0].GetComponent<EnemyUnit>();
                } else {
                    result = crystal3[0].GetComponent<EnemyUnit>();
                }
            break;
            case 3:
                if (tier == 0) {
                    result = nature1[0].GetComponent<EnemyUnit>();
                } else if (tier == 1) {
                    result = nature2[0].GetComponent<EnemyUnit>();
                } else {
                    result = nature3[0].GetComponent<EnemyUnit>();
                }
            break;
            case 4:
                if (tier == 0) {
                    result = fire1[0].GetComponent<EnemyUnit>();
                } else if (tier == 1) {
                    result = fire2[0].GetComponent<EnemyUnit>();
                } else {
                    result = fire3[0].GetComponent<EnemyUnit>();
                }
            break;
            default:
                if (tier == 0) {
                    result = earth1[0].GetComponent<EnemyUnit>();
                } else if (tier == 1) {
                    result = earth2[0].GetComponent<EnemyUnit>();
                } else {
                    result = earth3[0].GetComponent<EnemyUnit>();
                }
            break;
        }

        return result;
    }

    // Gets the node unit from the nodes list
    public EnemyUnit GetEnemy(int position) {
        EnemyUnit enemy = null;

        // The count check returns null for any position at or past the last child. Because
        // SetParent appends each new unit at the end, position 0 is the first unit created.
        if (unitParent.childCount > position && unitParent.GetChild(position)) {
            enemy = unitParent.GetChild(position).GetComponent<EnemyUnit>();
        }
        
        return enemy;
    }

    // Determines the node type of each cave node instance and initializes it
    public void CreateCaveUnits(int biomeType, int level, int nodeType) {
        // Stays 0 for a biome outside 0 to 4, so such a cave still gets a gold node worth
        // goldAmts[0].
        int goldTier = 0;

        // Set gold tier for all gold nodes based on current cave biome
        if (nodeType == 1) {
            // The tiers interleave across biomes. For example, crystal (2) at level 1 gives tier
            // 12, so the node drops goldAmts[12]. Any level other than 0 or 1 takes the third
            // value, so fire at level 5 gives tier 20.
            switch (biomeType) {
                case 0:
                    if (level == 0) {
                        goldTier = 0;
                    } else if (level == 1) {
                        goldTier = 5;
                    } else {
                        goldTier = 10;
                    }
                break;
                case 1:
                    if (level == 0) {
                        goldTier = 3;
                    } else if (level == 1) {
                        goldTier = 9;
                    } else {
                        goldTier = 13;
                    }
                break;
                case 2:
                    if (level == 0) {
                        goldTier = 7;
                    } else if (level == 1) {
                        goldTier = 12;
                    } else {
                        goldTier = 16;
                    }
                break;
                case 3:
                    if (level == 0) {
                        goldTier = 11;
                    } else if (level == 1) {
                        goldTier = 15;
                    } else {
                        goldTier = 18;
                    }
                break;
                case 4:
                    if (level == 0) {
                        goldTier = 14;
                    } else if (level == 1) {
                        goldTier = 17;
                    } else {
                        goldTier = 20;
                    }
                break;
                default:
                    goldTier = 0;
                break;
            }

            // The gold node gets no SetHealthDamage call, so its health and damage stay as set on
            // the goldNode prefab.
            GameObject goldObject = Instantiate(goldNode, Vector3.zero, Quaternion.identity);
            goldObject.transform.SetParent(unitParent);
            goldObject.transform.localScale = Vector3.one;
            // goldDropAmt is set on the spawned instance after Instantiate, so the prefab itself
            // keeps its own value.
            goldObject.GetComponent<EnemyUnit>().lm = lm;
            goldObject.GetComponent<EnemyUnit>().gs = gs;
            goldObject.GetComponent<EnemyUnit>().goldDropAmt = goldAmts[goldTier];
        } else {
            // Create different nodes for different biomes based on configured node chances
            switch (biomeType) {
                case 0:
                    CreateEarthUnits(level);
                break;
                case 1:
                    CreateWaterUnits(level);
                break;
                case 2:
                    CreateCrystalUnits(level);
                break;
                case 3:
                    CreateNatureUnits(level);
                break;
                case 4:
                    CreateFireUnits(level);
                break;
            }
        }
    }

    // Generates random node types for earth biomes
    private void CreateEarthUnits(int level) {
        // level must be 0, 1 or 2. For any other level the monster and fallback branches leave
        // unit null, and the first unit.transform access below throws.
        GameObject unit = null;

        // Each test below draws a fresh random number, so the outcomes form a chain. With monster
        // 0.5, treeMine 0.4, food 0.2 and chest 0.1, a node is a monster 0.5 of the time, tree or
        // mine 0.2, food 0.06 and chest 0.024. The remaining 0.216 falls to the final monster
        // branch.
        if (Random.Range(0f, 1f) < monsterChance) {
            switch (level) {
                case 0:
                    // The integer Random.Range excludes its upper bound, so any element can be
                    // picked. The array must not be empty, or index 0 is out of range.
                    unit = Instantiate(earth1[Random.Range(0, earth1.Length)], Vector3.zero, Quaternion.identity);
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(mobHealth[0], mobDamage[0]);
                break;
                case 1:
                    unit = Instantiate(earth2[Random.Range(0, earth2.Length)], Vector3.zero, Quaternion.identity);
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(mobHealth[2], mobDamage[2]);
                break;
                case 2:
                    unit = Instantiate(earth3[Random.Range(0, earth3.Length)], Vector3.zero, Quaternion.identity);
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(mobHealth[5], mobDamage[5]);
                break;
            } 
        } else if (Random.Range(0f, 1f) < treeMineChance) {
            if (Random.Range(0f, 1f) < treeChance) {
                // Tree and mine prefabs are chosen by level rather than at random; a level-1 earth
                // tree is earthTree[1].
                unit = Instantiate(earthTree[level], Vector3.zero, Quaternion.identity);
            } else {
                unit = Instantiate(earthMine[level], Vector3.zero, Quaternion.identity);
            }

            // Trees and mines use the same slots as earth monsters (0, 2, 5), read from the
            // treemine arrays instead.
            switch (level) {
                case 0:
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(treemineHealth[0], treemineDamage[0]);
                break;
                case 1:
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(treemineHealth[2], treemineDamage[2]);
                break;
                case 2:
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(treemineHealth[5], treemineDamage[5]);
                break;
            }
        } else if (Random.Range(0f, 1f) < foodChance) {
            // Every food node uses the first foods prefab, whatever the biome. Health is fixed at
            // 1, and the heal value goes in SetHealthDamage's second argument.
            unit = Instantiate(foods[0], Vector3.zero, Quaternion.identity);

            switch (level) {
                case 0:
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(1, foodHeal[0]);
                break;
                case 1:
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(1, foodHeal[2]);
                break;
                case 2:
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(1, foodHeal[5]);
                break;
            }
        } else if (Random.Range(0f, 1f) < chestChance) {
            // A chest gets no SetHealthDamage call and keeps the chest prefab's values.
            unit = Instantiate(chest, Vector3.zero, Quaternion.identity);
        } else {
            // Reached when all four rolls fail. It repeats the monster branch exactly, so monsters
            // appear more often overall than monsterChance alone suggests.
            switch (level) {
                case 0:
                    unit = Instantiate(earth1[Random.Range(0, earth1.Length)], Vector3.zero, Quaternion.identity);
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(mobHealth[0], mobDamage[0]);
                break;
                case 1:
                    unit = Instantiate(earth2[Random.Range(0, earth2.Length)], Vector3.zero, Quaternion.identity);
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(mobHealth[2], mobDamage[2]);
                break;
                case 2:
                    unit = Instantiate(earth3[Random.Range(0, earth3.Length)], Vector3.zero, Quaternion.identity);
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(mobHealth[5], mobDamage[5]);
                break;
            }
        }

        // SetParent keeps the world transform by default, which can change the local scale.
        // Resetting localScale to one afterwards makes every unit match the parent's scale.
        unit.transform.SetParent(unitParent);
        unit.transform.localScale = Vector3.one;
        // Each unit gets the controller's lm and gs after creation rather than relying on the
        // prefab's values.
        unit.GetComponent<EnemyUnit>().lm = lm;
        unit.GetComponent<EnemyUnit>().gs = gs;
    }

    // Generates random node types for water biomes
    private void CreateWaterUnits(int level) {
        // Same roll chain as earth, using the water pools and slots 1, 4 and 8. Its chest roll is
        // the only one scaled by luck.
        GameObject unit = null;

        if (Random.Range(0f, 1f) < monsterChance) {
            switch (level) {
                case 0:
                    unit = Instantiate(water1[Random.Range(0, water1.Length)], Vector3.zero, Quaternion.identity);
                    // Water level 0 uses slot 1, level 1 slot 4 and level 2 slot 8.
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(mobHealth[1], mobDamage[1]);
                break;
                case 1:
                    unit = Instantiate(water2[Random.Range(0, water2.Length)], Vector3.zero, Quaternion.identity);
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(mobHealth[4], mobDamage[4]);
                break;
                case 2:
                    unit = Instantiate(water3[Random.Range(0, water3.Length)], Vector3.zero, Quaternion.identity);
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(mobHealth[8], mobDamage[8]);
                break;
            } 
        } else if (Random.Range(0f, 1f) < treeMineChance) {
            if (Random.Range(0f, 1f) < treeChance) {
                // Indexed by level like earthTree, so waterTree and waterMine each need three
                // entries.
                unit = Instantiate(waterTree[level], Vector3.zero, Quaternion.identity);
            } else {
                unit = Instantiate(waterMine[level], Vector3.zero, Quaternion.identity);
            }

            switch (level) {
                case 0:
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(treemineHealth[1], treemineDamage[1]);
                break;
                case 1:
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(treemineHealth[4], treemineDamage[4]);
                break;
                case 2:
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(treemineHealth[8], treemineDamage[8]);
                break;
            }
        } else if (Random.Range(0f, 1f) < foodChance) {
            unit = Instantiate(foods[0], Vector3.zero, Quaternion.identity);

            switch (level) {
                case 0:
                    // The food heal uses the same water slots (1, 4, 8) as the monsters.
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(1, foodHeal[1]);
                break;
                case 1:
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(1, foodHeal[4]);
                break;
                case 2:
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(1, foodHeal[8]);
                break;
            }
        } else if (Random.Range(0f, 1f) < chestChance * (1 + lm.cs.luck[0]*0.05)) {
            unit = Instantiate(chest, Vector3.zero, Quaternion.identity);
        } else {
            // Fallback monster branch, identical to the water monster branch above.
            switch (level) {
                case 0:
                    unit = Instantiate(water1[Random.Range(0, water1.Length)], Vector3.zero, Quaternion.identity);
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(mobHealth[1], mobDamage[1]);
                break;
                case 1:
                    unit = Instantiate(water2[Random.Range(0, water2.Length)], Vector3.zero, Quaternion.identity);
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(mobHealth[4], mobDamage[4]);
                break;
                case 2:
                    unit = Instantiate(water3[Random.Range(0, water3.Length)], Vector3.zero, Quaternion.identity);
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(mobHealth[8], mobDamage[8]);
                break;
            }
        }

        // Same parenting, scale reset and reference handoff as the other biome methods.
        unit.transform.SetParent(unitParent);
        unit.transform.localScale = Vector3.one;
        unit.GetComponent<EnemyUnit>().lm = lm;
        unit.GetComponent<EnemyUnit>().gs = gs;
    }

    // Generates random node types for crystal biomes
    private void CreateCrystalUnits(int level) {
        // Same roll chain as earth, using the crystal pools and slots 3, 7 and 11.
        GameObject unit = null;

        if (Random.Range(0f, 1f) < monsterChance) {
            switch (level) {
                case 0:
                    unit = Instantiate(crystal1[Random.Range(0, crystal1.Length)], Vector3.zero, Quaternion.identity);
                    // Crystal level 0 uses slot 3, level 1 slot 7 and level 2 slot 11.
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(mobHealth[3], mobDamage[3]);
                break;
                case 1:
                    unit = Instantiate(crystal2[Random.Range(0, crystal2.Length)], Vector3.zero, Quaternion.identity);
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(mobHealth[7], mobDamage[7]);
                break;
                case 2:
                    unit = Instantiate(crystal3[Random.Range(0, crystal3.Length)], Vector3.zero, Quaternion.identity);
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(mobHealth[11], mobDamage[11]);
                break;
            } 
        } else if (Random.Range(0f, 1f) < treeMineChance) {
            if (Random.Range(0f, 1f) < treeChance) {
                // crystalTree and crystalMine are indexed by level, so each needs three entries.
                unit = Instantiate(crystalTree[level], Vector3.zero, Quaternion.identity);
            } else {
                unit = Instantiate(crystalMine[level], Vector3.zero, Quaternion.identity);
            }

            switch (level) {
                case 0:
                    // Trees and mines reuse the crystal slots 3, 7 and 11 from the treemine
                    // arrays.
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(treemineHealth[3], treemineDamage[3]);
                break;
                case 1:
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(treemineHealth[7], treemineDamage[7]);
                break;
                case 2:
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(treemineHealth[11], treemineDamage[11]);
                break;
            }
        } else if (Random.Range(0f, 1f) < foodChance) {
            unit = Instantiate(foods[0], Vector3.zero, Quaternion.identity);

            switch (level) {
                case 0:
                    // Food heal comes from the same crystal slots.
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(1, foodHeal[3]);
                break;
                case 1:
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(1, foodHeal[7]);
                break;
                case 2:
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(1, foodHeal[11]);
                break;
            }
        } else if (Random.Range(0f, 1f) < chestChance) {
            unit = Instantiate(chest, Vector3.zero, Quaternion.identity);
        } else {
            // Fallback monster branch, identical to the crystal monster branch.
            switch (level) {
                case 0:
                    unit = Instantiate(crystal1[Random.Range(0, crystal1.Length)], Vector3.zero, Quaternion.identity);
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(mobHealth[3], mobDamage[3]);
                break;
                case 1:
                    unit = Instantiate(crystal2[Random.Range(0, crystal2.Length)], Vector3.zero, Quaternion.identity);
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(mobHealth[7], mobDamage[7]);
                break;
                case 2:
                    unit = Instantiate(crystal3[Random.Range(0, crystal3.Length)], Vector3.zero, Quaternion.identity);
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(mobHealth[11], mobDamage[11]);
                break;
            }
        }

        // Same parenting, scale reset and reference handoff as the other biome methods.
        unit.transform.SetParent(unitParent);
        unit.transform.localScale = Vector3.one;
        unit.GetComponent<EnemyUnit>().lm = lm;
        unit.GetComponent<EnemyUnit>().gs = gs;
    }

    // Generates random node types for nature biomes
    private void CreateNatureUnits(int level) {
        // Same roll chain as earth, using the nature pools and slots 6, 10 and 13.
        GameObject unit = null;

        if (Random.Range(0f, 1f) < monsterChance) {
            switch (level) {
                case 0:
                    unit = Instantiate(nature1[Random.Range(0, nature1.Length)], Vector3.zero, Quaternion.identity);
                    // Nature level 0 uses slot 6, level 1 slot 10 and level 2 slot 13.
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(mobHealth[6], mobDamage[6]);
                break;
                case 1:
                    unit = Instantiate(nature2[Random.Range(0, nature2.Length)], Vector3.zero, Quaternion.identity);
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(mobHealth[10], mobDamage[10]);
                break;
                case 2:
                    unit = Instantiate(nature3[Random.Range(0, nature3.Length)], Vector3.zero, Quaternion.identity);
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(mobHealth[13], mobDamage[13]);
                break;
            } 
        } else if (Random.Range(0f, 1f) < treeMineChance) {
            if (Random.Range(0f, 1f) < treeChance) {
                // natureTree and natureMine are indexed by level, so each needs three entries.
                unit = Instantiate(natureTree[level], Vector3.zero, Quaternion.identity);
            } else {
                unit = Instantiate(natureMine[level], Vector3.zero, Quaternion.identity);
            }

            switch (level) {
                case 0:
                    // Trees and mines reuse the nature slots 6, 10 and 13.
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(treemineHealth[6], treemineDamage[6]);
                break;
                case 1:
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(treemineHealth[10], treemineDamage[10]);
                break;
                case 2:
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(treemineHealth[13], treemineDamage[13]);
                break;
            }
        } else if (Random.Range(0f, 1f) < foodChance) {
            unit = Instantiate(foods[0], Vector3.zero, Quaternion.identity);

            switch (level) {
                case 0:
                    // Food heal comes from the same nature slots.
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(1, foodHeal[6]);
                break;
                case 1:
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(1, foodHeal[10]);
                break;
                case 2:
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(1, foodHeal[13]);
                break;
            }
        } else if (Random.Range(0f, 1f) < chestChance) {
            unit = Instantiate(chest, Vector3.zero, Quaternion.identity);
        } else {
            // Fallback monster branch, identical to the nature monster branch.
            switch (level) {
                case 0:
                    unit = Instantiate(nature1[Random.Range(0, nature1.Length)], Vector3.zero, Quaternion.identity);
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(mobHealth[6], mobDamage[6]);
                break;
                case 1:
                    unit = Instantiate(nature2[Random.Range(0, nature2.Length)], Vector3.zero, Quaternion.identity);
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(mobHealth[10], mobDamage[10]);
                break;
                case 2:
                    unit = Instantiate(nature3[Random.Range(0, nature3.Length)], Vector3.zero, Quaternion.identity);
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(mobHealth[13], mobDamage[13]);
                break;
            }
        }

        // Same parenting, scale reset and reference handoff as the other biome methods.
        unit.transform.SetParent(unitParent);
        unit.transform.localScale = Vector3.one;
        unit.GetComponent<EnemyUnit>().lm = lm;
        unit.GetComponent<EnemyUnit>().gs = gs;
    }

    // Generates random node types for fire biomes
    private void CreateFireUnits(int level) {
        // Same roll chain as earth, using the fire pools and slots 9, 12 and 14. Slot 14 is the
        // highest index used in any of the shared stat arrays.
        GameObject unit = null;

        if (Random.Range(0f, 1f) < monsterChance) {
            switch (level) {
                case 0:
                    unit = Instantiate(fire1[Random.Range(0, fire1.Length)], Vector3.zero, Quaternion.identity);
                    // Fire level 0 uses slot 9, level 1 slot 12 and level 2 slot 14.
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(mobHealth[9], mobDamage[9]);
                break;
                case 1:
                    unit = Instantiate(fire2[Random.Range(0, fire2.Length)], Vector3.zero, Quaternion.identity);
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(mobHealth[12], mobDamage[12]);
                break;
                case 2:
                    unit = Instantiate(fire3[Random.Range(0, fire3.Length)], Vector3.zero, Quaternion.identity);
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(mobHealth[14], mobDamage[14]);
                break;
            } 
        } else if (Random.Range(0f, 1f) < treeMineChance) {
            if (Random.Range(0f, 1f) < treeChance) {
                // fireTree and fireMine are indexed by level, so each needs three entries.
                unit = Instantiate(fireTree[level], Vector3.zero, Quaternion.identity);
            } else {
                unit = Instantiate(fireMine[level], Vector3.zero, Quaternion.identity);
            }

            switch (level) {
                case 0:
                    // Trees and mines reuse the fire slots 9, 12 and 14.
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(treemineHealth[9], treemineDamage[9]);
                break;
                case 1:
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(treemineHealth[12], treemineDamage[12]);
                break;
                case 2:
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(treemineHealth[14], treemineDamage[14]);
                break;
            }
        } else if (Random.Range(0f, 1f) < foodChance) {
            unit = Instantiate(foods[0], Vector3.zero, Quaternion.identity);

            switch (level) {
                case 0:
                    // Food heal comes from the same fire slots.
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(1, foodHeal[9]);
                break;
                case 1:
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(1, foodHeal[12]);
                break;
                case 2:
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(1, foodHeal[14]);
                break;
            }
        } else if (Random.Range(0f, 1f) < chestChance) {
            unit = Instantiate(chest, Vector3.zero, Quaternion.identity);
        } else {
            // Fallback monster branch, identical to the fire monster branch.
            switch (level) {
                case 0:
                    unit = Instantiate(fire1[Random.Range(0, fire1.Length)], Vector3.zero, Quaternion.identity);
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(mobHealth[9], mobDamage[9]);
                break;
                case 1:
                    unit = Instantiate(fire2[Random.Range(0, fire2.Length)], Vector3.zero, Quaternion.identity);
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(mobHealth[12], mobDamage[12]);
                break;
                case 2:
                    unit = Instantiate(fire3[Random.Range(0, fire3.Length)], Vector3.zero, Quaternion.identity);
                    unit.GetComponent<EnemyUnit>().SetHealthDamage(mobHealth[14], mobDamage[14]);
                break;
            }
        }

        // Same parenting, scale reset and reference handoff as the other biome methods; a null
        // unit from an out-of-range level fails here.
        unit.transform.SetParent(unitParent);
        unit.transform.localScale = Vector3.one;
        unit.GetComponent<EnemyUnit>().lm = lm;
        unit.GetComponent<EnemyUnit>().gs = gs;
    }
}
