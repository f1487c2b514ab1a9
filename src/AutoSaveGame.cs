/*
 * Saves and restores the game's progress with the ES3 library, and runs the landing-page start
 * flow. Start loads the stored values into the linked managers, Update autosaves about once a
 * minute, and quitting saves once more. Each ES3 key written in SaveToFile is read back in
 * LoadFromLocalData. The inventory is the exception: it saves itself through invM.Save(), while
 * its arrays are loaded here. The firstTime flag decides whether GameStarted plays the intro video
 * and the opening tutorials.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

public class AutoSaveGame : MonoBehaviour
{
    public ES3AutoSaveMgr es3AS;

    [Header("MANAGERS")]
    public InventoryManager invM;
    public CraftingController craftC;
    public GoldStats gs;
    public QuestController qc;
    public CaveCover cc;
    public TutorialController tc;
    public LocolizeTest lt;

    [Header("AUTOSAVESTUFF")]
    public float saveTimer;

    [Header("LANDING PAGE")]
    public GameObject landingPageGO;
    public GameObject optionsMenuGO;
    /// <summary>
    /// The stored value replaces the Inspector value only when the "firstTime" key exists, so a
    /// fresh install keeps whatever the Inspector sets.
    /// </summary>
    public bool firstTime;
    public GameObject introVideoGO;

    //--------------------------------------------------------

    void Start()
    {
        LoadFromLocalData();
    }

    void Update()
    {
        // Time.deltaTime follows Time.timeScale, so the timer stalls while timeScale is 0 and only
        // advances once play runs.
        saveTimer += Time.deltaTime;

        // The timer is reset to zero, not reduced by 60, so any overshoot is dropped; at 50 fps
        // the save comes about 0.02 s past the minute.
        if (saveTimer > 60)
        {
            saveTimer = 0;
            Save();
        }
    }

    public void Save()
    {
        SaveToFile();
    }

    //-------------------------------------------------------

    public void SaveToFile()
    {
        //--FirstTime(US)--
        ES3.Save("firstTime", firstTime);

        //--INVENTORY MANAGER(US)--
        invM.Save();

        //--CRAFTING CONTROLLER (US)--
        ES3.Save("craftC0", craftC.craftingTimers);
        // Each key and type here must match the read in LoadFromLocalData; loading only checks
        // KeyExists, so a renamed key leaves the old default in place without error.
        ES3.Save("craftC1", craftC.currentlyCraftingIds);
        ES3.Save("craftC2", craftC.craftedItems);
        ES3.Save("craftC3", craftC.stationLevels);
        ES3.Save("craftC4", craftC.unlockedStation);


        //--GOLD STATS (US)--
        ES3.Save("gs0", gs.gold);
        ES3.Save("gs1", gs.previousSalePrices);
        ES3.Save("gs2", gs.shopLevel);
        ES3.Save("gs3", gs.shopEXP);
        ES3.Save("gs4", gs.hasDragon);
        ES3.Save("gs5", gs.itemsSold);
        ES3.Save("gs6", gs.meadCount);
        ES3.Save("gs7", gs.earthCount);
        ES3.Save("gs8", gs.previousSaleMoods);

        //--QUEST CONTROLLER (US)--
        ES3.Save("qc0", qc.questActive);
        ES3.Save("qc1", qc.currentProgress);

        //--CAVES (US)--
        ES3.Save("cc0", cc.victoryCounts);


        //--TUTORIALS (US)--
        ES3.Save("tc0", tc.tutorialSeen);

        //--CURRENT LANGUAGE--
        ES3.Save("lt0", lt.langNum);
    }

    public void LoadFromLocalData()
    {

        bool loadedGame = true;

        //--Tutorials--
        if (ES3.KeyExists("firstTime"))
        {
            firstTime = ES3.Load<bool>("firstTime");
        }

        // Seeds every sale-history slot with price 50 and mood -5 before any saved data is read.
        // Both arrays must already be at least 300 by 5, or this loop throws.
        for (int i = 0; i < 300; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                gs.previousSalePrices[i, j] = 50;
                gs.previousSaleMoods[i, j] = -5;
            }
        }

        //-- Gold Stats --
        if (ES3.KeyExists("gs0"))
        {
            gs.gold = ES3.Load<int>("gs0");
        }

        if (ES3.KeyExists("gs1"))
        {
            // A saved array replaces the seeded one outright, so its size comes from the save file
            // and not from the loop above.
            gs.previousSalePrices = ES3.Load<int[,]>("gs1");
        }

        if (ES3.KeyExists("gs2"))
        {
            gs.shopLevel = ES3.Load<int>("gs2");
        }

        if (ES3.KeyExists("gs3"))
        {
            gs.shopEXP = ES3.Load<int>("gs3");
        }

        if (ES3.KeyExists("gs4"))
        {
            gs.hasDragon = ES3.Load<bool>("gs4");
        }

        if (ES3.KeyExists("gs5"))
        {
            gs.itemsSold = ES3.Load<int>("gs5");
        }

        if (ES3.KeyExists("gs6"))
        {
            gs.meadCount = ES3.Load<int>("gs6");
        }

        if (ES3.KeyExists("gs7"))
        {
            gs.earthCount = ES3.Load<int>("gs7");
        }

        if (ES3.KeyExists("gs8"))
        {
            gs.previousSaleMoods = ES3.Load<int[,]>("gs8");
        }


        //-- Inventory Manager --
        InventoryItem[] newMinerItems = new InventoryItem[100];
        // If a key is missing, LoadGame still gets an array of this length with default elements
        // instead of null.
        InventoryItem[] newStorage = new InventoryItem[200];
        InventoryItem[] newSaleItems = new InventoryItem[200];
        InventoryItem[] newEquipment = new InventoryItem[300];

        if (ES3.KeyExists("invM0"))
        {
            newMinerItems = ES3.Load<InventoryItem[]>("invM0");
        }

        if (ES3.KeyExists("invM1"))
        {
            newStorage = ES3.Load<InventoryItem[]>("invM1");
        }

        if (ES3.KeyExists("invM2"))
        {
            newSaleItems = ES3.Load<InventoryItem[]>("invM2");
        }

        if (ES3.KeyExists("invM3"))
        {
            newEquipment = ES3.Load<InventoryItem[]>("invM3");
        }


        // Gold stats are loaded first because this reads shopLevel. For example, level 5 gives 26
        // + 5 = 31 slots, and level 40 is capped at 26 + 20 = 46.
        invM.maxStorageSize = 26 + Math.Min(20, gs.shopLevel);
        // maxstorage size goes up a bit for early levels, after lvl 20 stays constant
        invM.LoadGame(loadedGame, newStorage, newMinerItems, newSaleItems, newEquipment);

        //-- Crafting Controller --
        if (ES3.KeyExists("craftC0"))
        {
            // Crafting arrays are assigned whole from the save, so their lengths are whatever was
            // stored.
            craftC.craftingTimers = ES3.Load<double[]>("craftC0");
        }

        if (ES3.KeyExists("craftC1"))
        {
            craftC.currentlyCraftingIds = ES3.Load<int[]>("craftC1");
        }

        if (ES3.KeyExists("craftC2"))
        {
            craftC.craftedItems = ES3.Load<int[]>("craftC2");
        }

        if (ES3.KeyExists("craftC3"))
        {
            craftC.stationLevels = ES3.Load<int[]>("craftC3");
        }

        if (ES3.KeyExists("craftC4"))
        {
            craftC.unlockedStation = ES3.Load<bool[]>("craftC4");
        }



        //-- Quest Controller --
        if (ES3.KeyExists("qc0"))
        {
            qc.questActive = ES3.Load<int[]>("qc0");
        }

        if (ES3.KeyExists("qc1"))
        {
            qc.currentProgress = ES3.Load<int[]>("qc1");
        }


        //-- Caves --
        if (ES3.KeyExists("cc0"))
        {
            cc.victoryCounts = ES3.Load<int[]>("cc0");
        }


        //-- Tutorials --
        if (ES3.KeyExists("tc0"))
        {
            tc.tutorialSeen = ES3.Load<bool[]>("tc0");
        }

        if (ES3.KeyExists("lt0"))
        {
            lt.langNum = ES3.Load<int>("lt0");
        }

        // Runs after langNum is restored, so localization applies the saved language.
        lt.CheckLocalization();

        // Called last, after LoadGame has filled the inventory and maxStorageSize is set.
        invM.OpenInventorySpaces();
    }

    public void ContinueGame()
    {
        // Sets the time scale back to normal speed, which also lets the autosave timer advance
        // again.
        Time.timeScale = 1;

        landingPageGO.SetActive(false);
        GameStarted();
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    void OnApplicationQuit()
    {
        // Saves on quit as well, so progress made since the last autosave is kept.
        Save();
    }

    public void GameStarted()
    {
        // firstTime is cleared before the intro plays, so the next save stores false and these
        // tutorials are shown only once.
        if (firstTime)
        {
            firstTime = false;
            introVideoGO.SetActive(true);
            tc.ShowTutorial(0);
            tc.ShowTutorial(6);
            tc.ShowTutorial(8);
        }
    }
}
