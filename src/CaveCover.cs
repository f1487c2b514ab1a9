/*
 * Runs a side-scrolling mining cave: a selection screen shows caves locked or unlocked by shop
 * level, and starting one builds a random row of tiles that the miner clears one step at a time
 * until victory or defeat. StartCave sizes the run, ResetCave tears down the previous run and
 * fills caveIDs with solid and empty tiles, and DrawCave turns those IDs into tilemap cells,
 * backgrounds, decorative art, units and an end flag. ProgressATile moves the player, and
 * TileDefeated and ClearTile then open the next block plus any empty stretch behind it. Reaching
 * the last tile triggers a victory payout that victoryOnce limits to once per run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Tilemaps;

public class CaveCover : MonoBehaviour
{
    [Header("VICTORY")]
    public GameObject victoryScreen;
    /// <summary>
    /// Wins per cave slot, indexed by GetCaveSlot; each win lengthens later runs of that slot in
    /// StartCave, and all entries are summed for the fifty-win achievement.
    /// </summary>
    public int[] victoryCounts;
    [Header("DEFEAT")]
    public GameObject defeatScreen;

    [Header("CAVE SELECTION")]
    public CaveSelection[] caveSelects;
    public GameObject selectionWindow;
    public GameObject miningWindow;
    public SpriteRenderer[] caveImages;
    /// <summary>
    /// Shop level needed for each selection entry; CheckCaveLocks uses the same index into
    /// caveLockGOs, caveImages and caveNameGOs, so those arrays must be at least this long.
    /// </summary>
    public int[] caveLocks;
    /// <summary>
    /// Index 0 tints locked caves, index 1 tints unlocked ones.
    /// </summary>
    public Color[] caveLockColors;
    public GameObject[] caveLockGOs;
    public GameObject[] caveNameGOs;
    public int[] caveTierLocks;

    [Header("CAVE")]
    public CaveUnitController cuc;
    public MinerController mc;
    public NotificationController nc;
    public InventoryManager im;
    public GoldStats gs;
    public LootManager lm;

    /// <summary>
    /// Set by DrawCave from the started cave; dust effects, victory slots, quests and loot all read
    /// it together with caveLevel.
    /// </summary>
    public int biomeType;
    public int caveLevel;

    public TextMeshProUGUI caveNameLabel;
    /// <summary>
    /// Cleared by ResetCave and set by VictoryLoot, so the payout happens at most once per run even
    /// if victory is reached repeatedly.
    /// </summary>
    public bool victoryOnce;
    /// <summary>
    /// Gold paid on victory, indexed by GetCaveSlot.
    /// </summary>
    public int[] victoryGold;

    /// <summary>
    /// Number of steps the player has taken; position is the index of the next uncleared tile and
    /// can run ahead of this when ClearTile skips empty tiles.
    /// </summary>
    public int playerPostion;
    public int position;

    /// <summary>
    /// Tile count of the current run, chosen in StartCave; maxCaveLength caps it and is also how
    /// many tilemap cells ResetCave wipes.
    /// </summary>
    public int caveLength;
    public int maxCaveLength;

    /// <summary>
    /// One entry per tile: 1 is a solid block, 0 is empty. ResetCave makes index 0 solid and the
    /// last index empty, and ClearTile sets cleared tiles to 0.
    /// </summary>
    public int[] caveIDs;
    public Tilemap caveTileMap;
    public TileBase[] tileBases;

    public Animator anim;

    public bool isInCave;

    [Header("MINI CAVE")]
    public float miniCaveChance;
    public Vector2Int minMaxMinorCaveSize;

    /// <summary>
    /// One particle array per biome, picked by biomeType; ClearTile bounds its index by
    /// dustParticles0's length only, so the other arrays need at least as many entries.
    /// </summary>
    public ParticleSystem[] dustParticles0;
    public ParticleSystem[] dustParticles1;
    public ParticleSystem[] dustParticles2;
    public ParticleSystem[] dustParticles3;
    public ParticleSystem[] dustParticles4;

    /// <summary>
    /// Count of empty tiles directly after position, filled in by CheckMiniCaveSize.
    /// </summary>
    public int miniCaveSize;

    [Header("CAVE BACKGROUND")]
    public GameObject[] backgroundCavePrefabs;
    /// <summary>
    /// Backgrounds of the current run, sized in ResetCave to 3 plus one per eight tiles.
    /// </summary>
    public GameObject[] backgroundList;
    public float bgXDelta;
    public Vector3 startLocation;
    public Transform bgParent;

    [Header("CAVE TILE ART")]
    public GameObject[] caveArtPrefabList;
    public GameObject[] caveArtPrefabListEarth;
    public GameObject[] caveArtPrefabListWater;
    public GameObject[] caveArtPrefabListCrystal;
    public GameObject[] caveArtPrefabListNature;
    public GameObject[] caveArtPrefabListFire;
    /// <summary>
    /// Art per tile index; entries stay null for blank tiles and for both ends, which never get
    /// art.
    /// </summary>
    public GameObject[] caveArtList;
    public float caXDelta;
    public Vector3 caStartLocation;
    public Transform caParent;
    /// <summary>
    /// Chance that an interior tile gets no art at all.
    /// </summary>
    public float blankTileChance;

    public GameObject endFlag;

    public int[] levelUpTierTypes;
    public int[] levelUpTierNums;

    public Localization.UILocalization caveUnlockDisplayLoc;
    public Localization.UILocalization slotUnlockDisplayLoc;

    [Header("TESTING")]
    public bool testCave;

    public float progressionTimer;
    public int testCaveType;
    public int testCaveTier;

    /// <summary>
    /// Called every frame from Update; an entry counts as unlocked once the shop level equals or
    /// exceeds its threshold, which hides the lock, shows the name and applies the bright tint.
    /// </summary>
    public void CheckCaveLocks() {
        for(int t=0;t<caveLocks.Length;t++) {
            if(gs.shopLevel >= caveLocks[t]) {
                caveLockGOs[t].SetActive(false);
                caveImages[t].color = caveLockColors[1];
                caveNameGOs[t].SetActive(true);
            } else {
                caveLockGOs[t].SetActive(true);
                caveNameGOs[t].SetActive(false);
                caveImages[t].color = caveLockColors[0];
            }
        }
    }

    /// <summary>
    /// Shows the victory screen; the reward itself is guarded inside VictoryLoot.
    /// </summary>
    public void CaveVictory() {
        victoryScreen.SetActive(true);
        VictoryLoot();
    }

    /// <summary>
    /// Pays the one-time reward: an achievement, fixed and per-cave quest progress, slot gold, a
    /// win count, two or three loot drops, and a further achievement once total wins reach fifty.
    /// </summary>
    public void VictoryLoot() {
        if(!victoryOnce) {
            victoryOnce = true;
            im.qc.sa.UnlockSteamAchievement("NEW_ACHIEVEMENT_1_3");
            im.qc.AddQuestProgress(88, 1);
            im.qc.AddQuestProgress(92, 1);
            im.qc.AddQuestProgress(96, 1);
            im.qc.AddQuestProgress(100, 1);
            im.qc.AddQuestProgress(104, 1);
            QuestCave(biomeType,caveLevel);
            // Gold is read before the win count is raised; the higher count makes the next run of
            // this slot one tile longer, up to maxCaveLength.
            gs.AddGold(victoryGold[GetCaveSlot(biomeType,caveLevel)], false);

            victoryCounts[GetCaveSlot(biomeType,caveLevel)]++;

            // The int overload of Range excludes its upper bound, so this yields 2 or 3 drops.
            int lootDrops = UnityEngine.Random.Range(2,4);
            for(int t=0;t<lootDrops;t++) {
                lm.DropLoot(cuc.GetCaveUnit(biomeType,caveLevel).VictoryLoot());
            }

            // Sums wins over every slot, e.g. 20 in one slot and 30 in another reach the threshold
            // of 50.
            int totalVictories = 0;
            for(int t=0;t<victoryCounts.Length;t++) {
                totalVictories+=victoryCounts[t];
            }
            if(totalVictories>=50) {
                im.qc.sa.UnlockSteamAchievement("NEW_ACHIEVEMENT_2_7");
            }
        }
        
    }

    /// <summary>
    /// Shows the defeat screen and has the inventory take away the miner's items.
    /// </summary>
    public void CaveDefeat() {
        defeatScreen.SetActive(true);
        im.LoseMinerItems();
    }

    /// <summary>
    /// Clears every highlight first so only the chosen entry stays selected.
    /// </summary>
    public void CaveSelection(int id) {
        CancelSelections();
        caveSelects[id].selectionBox.SetActive(true);
    }

    public void CancelSelections() {
        for(int t = 0;t<caveSelects.Length;t++) {
            caveSelects[t].selectionBox.SetActive(false);
        }
    }

    void Start()
    {
        

    }

    /// <summary>
    /// Folds a cave type and tier into one slot index from 0 to 14; any tier above 1 counts as the
    /// top tier, and an unknown type returns 0, sharing copper tier 0's slot. Example: type 1 at
    /// tier 1 gives slot 4, type 4 at tier 2 gives 14.
    /// </summary>
    public int GetCaveSlot(int caveNum,int tier) {
        int cs = 0;
        switch(caveNum) {
            case 0: //COPPER CAVE
            switch(tier) {
                case 0: cs = 0; break;
                case 1: cs = 2; break;
                default: cs = 5; break;
            }
            break;

            case 1: // CRYSTAL CAVE
            switch(tier) {
                case 0: cs = 1; break;
                case 1: cs = 4; break;
                default: cs = 8; break;
            }
            break;

            case 2: // GLOOP CAVE
            switch(tier) {
                case 0: cs = 3; break;
                case 1: cs = 7; break;
                default: cs = 11; break;
            }
            break;

            case 3: // TIMBER CAVE
            switch(tier) {
                case 0: cs = 6; break;
                case 1: cs = 10; break;
                default: cs = 13; break;
            }
            break;

            case 4: // CHAR CAVE
            switch(tier) {
                case 0: cs = 9; break;
                case 1: cs = 12; break;
                default: cs = 14; break;
            }
            break;
        }

        return cs;
    }

    /// <summary>
    /// Adds one progress to each quest tied to the cave type and tier just won; any tier above 1
    /// falls to the default branch.
    /// </summary>
    public int QuestCave(int caveNum,int tier) {
        int cs = 0;
        switch(caveNum) {
            case 0: //COPPER CAVE
            switch(tier) {
                case 0: 
                    im.qc.AddQuestProgress(10,1);
                    im.qc.AddQuestProgress(15,1);
                break;
                case 1: 
                    im.qc.AddQuestProgress(26,1);
                    im.qc.AddQuestProgress(31,1);
                break;
                default: 
                    im.qc.AddQuestProgress(43,1);
                    im.qc.AddQuestProgress(50,1);
                break;
            }
            break;

            case 1: // CRYSTAL CAVE
            switch(tier) {
                case 0: 
                    im.qc.AddQuestProgress(18,1);
                    im.qc.AddQuestProgress(23,1);
                break;
                case 1: 
                    im.qc.AddQuestProgress(39,1);
                    im.qc.AddQuestProgress(44,1);
                break;
                default: 
                    im.qc.AddQuestProgress(58,1);
                    im.qc.AddQuestProgress(64,1);
                break;
            }
            break;

            case 2: // GLOOP CAVE
            switch(tier) {
                case 0: 
                    im.qc.AddQuestProgress(30,1);
                    im.qc.AddQuestProgress(40,1);
                break;
                case 1: 
                    im.qc.AddQuestProgress(54,1);
                    im.qc.AddQuestProgress(59,1);
                break;
                default: 
                    im.qc.AddQuestProgress(72,1);
                    im.qc.AddQuestProgress(77,1);
                    im.qc.AddQuestProgress(80,1);
                    im.qc.AddQuestProgress(84,1);
                break;
            }
            break;

            case 3: // TIMBER CAVE
            switch(tier) {
                case 0: 
                    im.qc.AddQuestProgress(49,1);
                    im.qc.AddQuestProgress(55,1);
                break;
                case 1: 
                    im.qc.AddQuestProgress(67,1);
                    im.qc.AddQuestProgress(73,1);
                break;
                default: 
                cs = 13;
                break;
            }
            break;

            case 4: // CHAR CAVE
            switch(tier) {
                case 0: 
                    im.qc.AddQuestProgress(63,1);
                    im.qc.AddQuestProgress(68,1);
                break;
                case 1: 
                    im.qc.AddQuestProgress(76,1);
                    im.qc.AddQuestProgress(81,1);
                    im.qc.AddQuestProgress(85,1);
                break;
                default: 
                cs = 14; 
                break;
            }
            break;
        }

        return cs;
    }

    /// <summary>
    /// Order matters here: caveLength must be set before ResetCave sizes its arrays from it, and
    /// ResetCave must fill caveIDs before DrawCave reads them.
    /// </summary>
    public void StartCave(int caveNum,int tier) {

        // A base length of 13 to 17 plus one per earlier win of this slot, capped at
        // maxCaveLength; e.g. a roll of 15 with 4 wins gives 19 unless the cap is lower.
        caveLength = Mathf.Min(maxCaveLength,UnityEngine.Random.Range(13,18) + victoryCounts[GetCaveSlot(caveNum,tier)]);

        ResetCave();
        DrawCave(caveNum,tier);
        isInCave = true;
        OpenMiningWindow();
        mc.Enter();

        // Type 0 unlocks no entry achievement here.
        switch(caveNum) {
            case 1:
                im.qc.sa.UnlockSteamAchievement("NEW_ACHIEVEMENT_1_10");
            break;
            case 2:
                im.qc.sa.UnlockSteamAchievement("NEW_ACHIEVEMENT_1_11");
            break;
            case 3:
                im.qc.sa.UnlockSteamAchievement("NEW_ACHIEVEMENT_1_12");
            break;
            case 4:
                im.qc.sa.UnlockSteamAchievement("NEW_ACHIEVEMENT_1_13");
            break;
        }
    }

    /// <summary>
    /// Returns to the selection screen, clears the miner's dead and regen flags, and tears down the
    /// cave so none of it remains behind the window.
    /// </summary>
    public void OpenSelectionWindow() {
        mc.dead = false;
        mc.startRegen = false;
        isInCave = false;
        CancelSelections();
        selectionWindow.SetActive(true);
        miningWindow.SetActive(false);
        ResetCave();
    }

    public void OpenMiningWindow() {
        selectionWindow.SetActive(false);
        miningWindow.SetActive(true);
    }

    /// <summary>
    /// Destroys the last run's tiles, units, backgrounds and art, resets positions and flags, then
    /// generates a new caveIDs layout of caveLength tiles. Cells are wiped over maxCaveLength
    /// because the previous run's length may differ from the new one.
    /// </summary>
    public void ResetCave() {
        mc.vic = false;
        for(int t=0;t<maxCaveLength;t++) {
            // Tiles sit at x = -5 + index on row -1, the same mapping DrawCave and ClearTile use.
            caveTileMap.SetTile(new Vector3Int(-5+t,-1,0),null);
        }
        victoryScreen.SetActive(false);
        defeatScreen.SetActive(false);
        nc.Clear();
        foreach(Transform child in cuc.unitParent) {
            GameObject.Destroy(child.gameObject);
        }
        for(int t=0;t<backgroundList.Length;t++) {
            GameObject.Destroy(backgroundList[t]);
        }
        for(int t=0;t<caveArtList.Length;t++) {
            GameObject.Destroy(caveArtList[t]);
        }
        // Walking the children backwards destroys every art object and the end flag, including the
        // flag, which caveArtList does not track.
        for(int t=caParent.childCount-1;t >= 0; t--) {
            Destroy(caParent.GetChild(t).gameObject);
        }

        anim.transform.localPosition = Vector3.zero;

        position = 0;
        playerPostion = 0;
        // Re-arms the victory payout for the new run.
        victoryOnce = false;

        caveIDs = new int[caveLength];
        caveArtList = new GameObject[caveLength];
        // e.g. 20 tiles gives 3 + 20/8 = 5 backgrounds.
        backgroundList = new GameObject[3+caveIDs.Length/8];

        // Only interior tiles are rolled here; both ends are fixed after the loop.
        for(int t=1;t<caveIDs.Length-1;t++) {
            if(UnityEngine.Random.Range(0f,1f) < miniCaveChance) {
                int miniCaveLength = GetMiniCaveLength();
                for(int tt=0;tt<miniCaveLength;tt++) {
                    // The whole stretch must end before the last interior index, otherwise the
                    // tile turns solid and the loop moves on by one. Example: with 15 tiles, t =
                    // 12 and a length of 3, 15 < 14 fails, so tile 12 becomes solid.
                    if(t+miniCaveLength<caveIDs.Length-1) {
                        caveIDs[t+tt] = 0;
                    } else {
                        caveIDs[t] = GetBlockType();
                        miniCaveLength = 1;
                        break;
                    }
                }
                // Skips past the tiles the mini cave covered; with the loop's own increment the
                // next index checked is t + miniCaveLength.
                t+=miniCaveLength-1;
            } else {
                caveIDs[t] = GetBlockType();
            }
        }
        // The first tile is always solid and the last always empty, so a run ends on an open tile.
        caveIDs[0] = 1;
        caveIDs[caveIDs.Length-1] = 0;
    }

    /// <summary>
    /// Counts consecutive empty tiles after position, stopping at the first solid tile or before
    /// the last index.
    /// </summary>
    public void CheckMiniCaveSize() {
        miniCaveSize = 0;
        for(int c = position+1;c<caveLength-1;c++) {
            if(caveIDs[c] == 0) {
                miniCaveSize++;
            } else {
                break;
            }
        }
    }

    /// <summary>
    /// Called after each step; once the player has moved past position, it plays the biome's first
    /// dust burst and clears the next tile.
    /// </summary>
    public void TileDefeated() {
        playerPostion++;
        CheckMiniCaveSize();
        // After ClearTile skips an empty stretch, position is ahead of playerPostion, so no tile
        // is cleared until the player walks past the skipped tiles.
        if(playerPostion > position) {
            switch(biomeType) {
                case 0: dustParticles0[0].Play(); break;
                case 1: dustParticles1[0].Play(); break;
                case 2: dustParticles2[0].Play(); break;
                case 3: dustParticles3[0].Play(); break;
                case 4: dustParticles4[0].Play(); break;
                default: dustParticles0[0].Play(); break;
            }
            
            ClearTile();
        }
    }

    /// <summary>
    /// Clears the tile at position in data, tilemap and art, advances position, and recurses
    /// through any following empty tiles so a whole empty stretch opens at once.
    /// </summary>
    public void ClearTile() {
        if(position < caveIDs.Length) {
            caveIDs[position] = 0;
            caveTileMap.SetTile(new Vector3Int(-5+position,-1,0),null);
            if(position < caveArtList.Length) {
                if(caveArtList[position]) {
                    caveArtList[position].SetActive(false);
                }
            }
            position++;

            if(position < caveIDs.Length) {
                if(caveIDs[position] == 0) {
                    ClearTile();
                } else {
                    // Plays one dust burst per tile that position is ahead of the player, e.g.
                    // three skipped tiles play bursts 0 to 2; the count is capped by
                    // dustParticles0's length.
                    for(int t=0;t<position-playerPostion;t++) {
                        if(t<dustParticles0.Length) {
                            switch(biomeType) {
                                case 0: dustParticles0[t].Play(); break;
                                case 1: dustParticles1[t].Play(); break;
                                case 2: dustParticles2[t].Play(); break;
                                case 3: dustParticles3[t].Play(); break;
                                case 4: dustParticles4[t].Play(); break;
                                default: dustParticles0[t].Play(); break;
                            }
                            
                        }
                    }
                }
            }

        }
    }

    public void GiveLoot() {

    }

    /// <summary>
    /// The int overload of Range excludes the max, hence the +1 so both bounds of
    /// minMaxMinorCaveSize can occur.
    /// </summary>
    public int GetMiniCaveLength() {
        return UnityEngine.Random.Range(minMaxMinorCaveSize.x,minMaxMinorCaveSize.y+1);
    }

    /// <summary>
    /// Every generated block gets ID 1.
    /// </summary>
    public int GetBlockType() {
        return 1;
    }

    /// <summary>
    /// DrawCave passes type + 1, so it never uses index 0.
    /// </summary>
    public TileBase GetTile(int t) {
        return tileBases[t];
    }

    /// <summary>
    /// Sets the cave title through the label's localization component after a short delay, passing
    /// tier + 1 as the displayed number; an unknown type leaves the label as it was.
    /// </summary>
    public void SetCaveName(int type,int tier) {
        float delay = 0.05f;
        switch(type) {
            default:
             
            break;
            case 0: StartCoroutine(DelayedText(caveNameLabel.GetComponent<Localization.UILocalization>(), delay, "cave_title1", tier+1)); break; //Copper
            case 1: StartCoroutine(DelayedText(caveNameLabel.GetComponent<Localization.UILocalization>(), delay, "cave_title4", tier+1)); break; // Crystal
            case 2: StartCoroutine(DelayedText(caveNameLabel.GetComponent<Localization.UILocalization>(), delay, "cave_title7", tier+1)); break; // Gloop
            case 3: StartCoroutine(DelayedText(caveNameLabel.GetComponent<Localization.UILocalization>(), delay, "cave_title10", tier+1)); break; // Timber
            case 4: StartCoroutine(DelayedText(caveNameLabel.GetComponent<Localization.UILocalization>(), delay, "cave_title13", tier+1)); break; // Char
        }
    }

    /// <summary>
    /// Same keys as SetCaveName, but for the unlock display; an unknown type shows the "empty" key
    /// instead.
    /// </summary>
    public void SetCaveUnlock(int type,int tier) {
        float delay = 0.05f;
        switch(type) {
            case 0: StartCoroutine(DelayedText(caveUnlockDisplayLoc, delay, "cave_title1", tier+1)); break; //Copper
            case 1: StartCoroutine(DelayedText(caveUnlockDisplayLoc, delay, "cave_title4", tier+1)); break; // Crystal
            case 2: StartCoroutine(DelayedText(caveUnlockDisplayLoc, delay, "cave_title7", tier+1)); break; // Gloop
            case 3: StartCoroutine(DelayedText(caveUnlockDisplayLoc, delay, "cave_title10", tier+1)); break; // Timber
            case 4: StartCoroutine(DelayedText(caveUnlockDisplayLoc, delay, "cave_title13", tier+1)); break; // Char
            default: StartCoroutine(DelayedText(caveUnlockDisplayLoc, delay, "empty", tier+1)); break; // Empty
        }
    }

    public void ClearCaveUnlock() {
        StartCoroutine(DelayedText(caveUnlockDisplayLoc, 0.05f, "empty", 1));
    }
    public void SetSlotUnlock() {
        StartCoroutine(DelayedText(slotUnlockDisplayLoc.GetComponent<Localization.UILocalization>(), 0.05f, "storeslot", 1));
    }
    public void ClearSlotUnlock() {
        StartCoroutine(DelayedText(slotUnlockDisplayLoc, 0.05f, "empty", 1));
    }

    /// <summary>
    /// Waits the given seconds, then hands the key and number to the localization component,
    /// forwarding the delay value as well.
    /// </summary>
    public IEnumerator DelayedText(Localization.UILocalization loc, float delay, String key, int i) {
        yield return new WaitForSeconds(delay);
        loc.CustomSetText(delay, key, i);
    }

    public IEnumerator DelayedText(Localization.UILocalization loc, float delay, String key, int i, int i2) {
        yield return new WaitForSeconds(delay);
        loc.CustomSetText(delay, key, i, i2);
    }

    /// <summary>
    /// Builds the visuals for caveIDs: biome tiles in every cell, missing backgrounds, random art
    /// on interior tiles, units for each tile, and an end flag. It only fills null slots in
    /// backgroundList and caveArtList, so ResetCave must run first to empty them.
    /// </summary>
    public void DrawCave(int type,int tier) {
        caveLevel = tier;
        biomeType = type;
        SetCaveName(type,tier);

        for(int t=0;t<caveIDs.Length;t++) {
            // Every cell, empty or not, gets the biome tile; type 0 uses tileBases[1].
            caveTileMap.SetTile(new Vector3Int(-5+t,-1,0),GetTile(type+1));
        }

        for(int t=0;t<3+caveIDs.Length/8;t++) {
            if(!backgroundList[t]) {
                GameObject bg = Instantiate(backgroundCavePrefabs[type], Vector3.zero, Quaternion.identity);
                bg.transform.SetParent(bgParent);
                bg.transform.localPosition = new Vector3(startLocation.x+bgXDelta*t,startLocation.y,startLocation.z);
                bg.transform.localScale = new Vector3(1,1.03f,1);
                backgroundList[t] = bg;
            }
        }

        for(int t=1;t<caveIDs.Length-1;t++) {
            if(!caveArtList[t]) {
                // A blank roll leaves the slot null, which ClearTile skips.
                if(UnityEngine.Random.Range(0f,1f) < blankTileChance) {
                    caveArtList[t] = null;
                } else {
                    GameObject artGO = null;

                    // Half the time the art comes from the shared list, otherwise from the biome's
                    // own list.
                    if(UnityEngine.Random.Range(0f,1f)<0.5f) {
                            artGO = Instantiate(caveArtPrefabList[UnityEngine.Random.Range(0,caveArtPrefabList.Length)], Vector3.zero, Quaternion.identity);
                        } else {
                            switch(type) {
                                case 0: artGO = Instantiate(caveArtPrefabListEarth[UnityEngine.Random.Range(0,caveArtPrefabListEarth.Length)], Vector3.zero, Quaternion.identity); break; //Copper
                                case 1: artGO = Instantiate(caveArtPrefabListWater[UnityEngine.Random.Range(0,caveArtPrefabListWater.Length)], Vector3.zero, Quaternion.identity); break; // Crystal
                                case 2: artGO = Instantiate(caveArtPrefabListCrystal[UnityEngine.Random.Range(0,caveArtPrefabListCrystal.Length)], Vector3.zero, Quaternion.identity); break; // Gloop
                                case 3: artGO = Instantiate(caveArtPrefabListNature[UnityEngine.Random.Range(0,caveArtPrefabListNature.Length)], Vector3.zero, Quaternion.identity); break;
                                case 4: artGO = Instantiate(caveArtPrefabListFire[UnityEngine.Random.Range(0,caveArtPrefabListFire.Length)], Vector3.zero, Quaternion.identity); break; // Char
                                default: artGO = Instantiate(caveArtPrefabListEarth[UnityEngine.Random.Range(0,caveArtPrefabListEarth.Length)], Vector3.zero, Quaternion.identity); break;   
                            }
                        }

                    artGO.transform.SetParent(caParent);
                    artGO.transform.localPosition = new Vector3(caStartLocation.x+caXDelta*t,caStartLocation.y,caStartLocation.z);
                    artGO.transform.localScale = new Vector3(1.5f,1.5f,1.5f);
                    if(UnityEngine.Random.Range(0f,1f)<0.5f) {
                        artGO.GetComponent<SpriteRenderer>().flipX = true;
                    }
                    if(UnityEngine.Random.Range(0f,1f)<0.5f) {
                        artGO.GetComponent<SpriteRenderer>().flipY = true;
                    }
                    caveArtList[t] = artGO;
                }

                
            }
        }

        // One call per tile in order, passing that tile's ID.
        for(int t=0;t<caveIDs.Length;t++) {
            cuc.CreateCaveUnits(biomeType,tier,caveIDs[t]);
        }
        GameObject endGO = Instantiate(endFlag, Vector3.zero, Quaternion.identity);
        endGO.transform.SetParent(caParent);
        // Placed at index caveIDs.Length, one spacing past the last tile.
        endGO.transform.localPosition = new Vector3(caStartLocation.x+caXDelta*(caveIDs.Length),caStartLocation.y,caStartLocation.z);
        endGO.transform.localScale = new Vector3(2,2,2);
    }

    void Update()
    {
        // Clearing the flag before starting makes the test cave start once per toggle.
        if(testCave) {
            testCave = false;
            StartCave(testCaveType,testCaveTier);
        }
        CheckCaveLocks();
    }

    /// <summary>
    /// Takes one step while in a cave; on the last tile it wins instead, unless the miner is dead.
    /// Example: with caveLength 15, steps continue until playerPostion reaches 14, and the next
    /// call wins.
    /// </summary>
    public void ProgressATile() {
        if(isInCave) {
            if(playerPostion < caveLength-1) {
                anim.Play("CaveSlide");
                mc.MinerWalk();
                TileDefeated();
            } else {
                if(!mc.dead)
                {
                    mc.Victory();
                    CaveVictory();
                }
                
            }
        }
    }
}
