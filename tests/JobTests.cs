/*
 * One end-to-end test per game feature, each driving a full Game through GameTest's scripted
 * commands. Each test then reads scene state, UI text, the save file or the Steam achievement
 * list. The assertions show that Play starts with 50 gold, and several tests quit and restart to
 * prove what the save keeps. Seeds are fixed so random spawns, sales and caves repeat.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Steamworks;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Tests
{
    public class JobTests : GameTest
    {
        /// <summary>
        /// Start alone stays on the landing page, and gold set there survives quit and a new Start.
        /// After Continue, the intro and tutorials 0, 6 and 8 show. Once they are closed, a restart
        /// shows neither the intro nor Tutorial6, so that progress is saved.
        /// </summary>
        [Fact]
        public void Job01_StartAndLandingPage()
        {
            Start();
            Run("set GoldStats GoldStats.gold 321", "quit");
            Start();
            Assert.Equal(321, S.gs.gold);
            Assert.True(On("LandingPage"));
            Assert.False(On("IntroVideo"));
            Run("click Continue");
            Assert.False(On("LandingPage"));
            Assert.True(On("IntroVideo"));
            foreach (int t in new[] { 0, 6, 8 }) Assert.True(On("Tutorial" + t));
            Assert.False(On("Tutorial1"));
            Run("click CloseIntro", "click CloseTutorial0");
            Assert.False(On("IntroVideo"));
            Assert.False(On("Tutorial0"));
            NoErrors();
            Restart();
            Run("click Continue");
            Assert.False(On("IntroVideo"));
            Assert.False(On("Tutorial6"));
            NoErrors();
        }

        /// <summary>
        /// No save file exists until the 61 s wait, after which the JSON file holds the gold under
        /// gs0. The adds and the drag after that autosave survive Restart because quitting saves
        /// too. The three id 15 dragged from the miner stay a tile of their own beside the stack of
        /// 5.
        /// </summary>
        [Fact]
        public void Job02_SaveAndLoad()
        {
            Play();
            Add(10);
            Add(15);
            Run("drag Storage/1 Table1", "set GoldStats GoldStats.gold 77");
            string file = Path.Combine(dir, "SaveFile.es3");
            Assert.False(File.Exists(file));
            Run("wait 61");
            Assert.True(File.Exists(file));
            Assert.Equal(77, (int)JObject.Parse(File.ReadAllText(file))["gs0"]);
            Add(15, 1, 5);
            Add(15, 0, 3);
            Run("drag MinerInventory/0 Storage", "wait 0.6");
            NoErrors();
            Restart();
            Assert.Equal(77, S.gs.gold);
            Assert.Equal(10, Tile("Storage/0").iItem.id);
            Assert.Equal(new[] { 5, 3 }, new[] { Tile("Storage/1").iItem.stacks, Tile("Storage/2").iItem.stacks });
            Assert.Equal(15, Tile("Table1/0").iItem.id);
            NoErrors();
        }

        /// <summary>
        /// Run returns false for the command that ends the game, and the gold set just before is in
        /// the save file, so clicking Quit saves.
        /// </summary>
        [Fact]
        public void Job03_Quit()
        {
            Start();
            Run("set GoldStats GoldStats.gold 99");
            Assert.False(game.Run("click Quit"));
            Assert.True(game.ended);
            Assert.Equal(99, (int)JObject.Parse(File.ReadAllText(Path.Combine(dir, "SaveFile.es3")))["gs0"]);
            NoErrors();
        }

        /// <summary>
        /// Q and C are hotkeys for the quest and cave windows, but after clicking the price input
        /// they do nothing until SaleToggle is clicked. Closing the inventory also hides the
        /// selection box and clears the current selection.
        /// </summary>
        [Fact]
        public void Job04_Windows()
        {
            Play();
            Run("key Q");
            Assert.True(On("QuestWindow"));
            Run("click MinimizeQuests");
            Assert.True(On("QuestMini"));
            Assert.False(On("QuestFull"));
            Run("click MaximizeQuests");
            Assert.True(On("QuestFull"));
            Assert.False(On("QuestMini"));
            Run("click CloseQuests");
            Assert.False(On("QuestWindow"));

            Add(10);
            Run("drag Storage/0 Table0", "click Table0/0", "click PriceInput", "key Q", "key C");
            Assert.False(On("QuestWindow"));
            Assert.False(On("CaveWindow"));
            Run("click SaleToggle", "key C");
            Assert.True(On("CaveWindow"));

            Add(11);
            Run("click Storage/0");
            Assert.True(On("SelectionBox"));
            Run("click CloseInventory");
            Assert.False(On("InventoryWindow"));
            Assert.False(On("SelectionBox"));
            Assert.Null(S.sc.currentSelection);
            Run("key I");
            Assert.True(On("InventoryWindow"));
            NoErrors();
        }

        [Fact]
        public void Job05_Camera()
        {
            Play();
            Transform cam = S.cam.transform;
            Run("click OpenCraft0", "click CloseCraft0", "wait 5");
            Assert.Equal(new Vector3(0, 0, -10), cam.position);
            // The pointer at the right screen edge (x 1919 of 1920) scrolls the camera right,
            // about 3 units after 1 s, and it stops at x 8.
            Run("mouse 1919 540", "wait 1");
            Assert.InRange(cam.position.x, 2.5f, 3.5f);
            Run("wait 5");
            Assert.Equal(8f, cam.position.x, 3);
            // CraftHUD0 tracks station 0 on screen, 80 px above it, and still does after the
            // camera moves.
            Vector3 hud = S.cam.WorldToScreenPoint(game.Find("Station0").transform.position) + new Vector3(0, 80, 0);
            Assert.Equal(hud.x, game.Find("CraftHUD0").transform.position.x, 2);
            // The numbers fit 2 world units per rdrag unit in the same direction: x 8 - 3 * 2 = 2
            // and y 0 + 1 * 2 = 2. The next drag would give x -18 and y 22 but stops at -8 and 4.
            Run("mouse 960 540", "rdrag -3 1");
            Assert.Equal(2f, cam.position.x, 3);
            Assert.Equal(2f, cam.position.y, 3);
            Run("rdrag -10 10");
            Assert.Equal(-8f, cam.position.x, 3);
            Assert.Equal(4f, cam.position.y, 3);
            hud = S.cam.WorldToScreenPoint(game.Find("Station0").transform.position) + new Vector3(0, 80, 0);
            Assert.Equal(hud.x, game.Find("CraftHUD0").transform.position.x, 2);
            Add(10);
            Run("drag Storage/0 Table0", "click Table0/0", "rdrag 1 0");
            // After a pan the sale panel stays 120 px above the selected table tile and the
            // selection box stays on it.
            Assert.Equal(game.Find("Table0/0").transform.position + new Vector3(0, 120, 0), game.Find("SalePanel").transform.position);
            Assert.Equal(game.Find("Table0/0").transform.position, game.Find("SelectionBox").transform.position);
            NoErrors();
        }

        /// <summary>
        /// Selecting a miner tile shows the miner tooltip, a storage tile the storage tooltip, and
        /// a table tile the sale panel with the item's price; the selection box is scaled
        /// differently for each panel. Clicking the bare sales table drops the selection.
        /// </summary>
        [Fact]
        public void Job06_SelectItem()
        {
            Play();
            Add(10, 0);
            Add(11);
            Run("click MinerInventory/0");
            Assert.True(On("MinerTooltip"));
            Assert.Equal("Copper Dagger", Text("MinerTooltipName"));
            Assert.Equal(0.006978599f, game.Find("SelectionBox").transform.localScale.x, 6);
            Run("click Storage/0");
            Assert.False(On("MinerTooltip"));
            Assert.Equal("Wooden Shield", Text("StorageTooltipName"));
            Assert.Equal("Armor", Text("StorageTooltipType"));
            Run("drag Storage/0 Table0", "click Table0/0");
            Assert.True(On("SalePanel"));
            Assert.Equal("" + Tile("Table0/0").iItem.salePrice, C<TMPro.TMP_InputField>("PriceInput").text);
            Assert.Equal(0.010834f, game.Find("SelectionBox").transform.localScale.x, 6);
            Run("clickat SalesTable0");
            Assert.False(On("SelectionBox"));
            Assert.False(On("SalePanel"));
            Assert.Null(S.sc.currentSelection);
            NoErrors();
        }

        [Fact]
        public void Job07_MoveItems()
        {
            Play();
            Add(10);
            Add(0, 1, 3);
            Add(15, 0);
            Tile("Storage/0").iItem.color = 1;
            // The remembered price for item 10 in colour 1 is applied when that item lands on a
            // table.
            S.gs.previousSalePrices[10, 1] = 33;
            Run("drag Storage/0 Table0");
            Assert.Equal(1, Children("Table0"));
            Assert.Equal(33, Tile("Table0/0").iItem.salePrice);
            Assert.Equal(S.im.tableColors[0], S.im.tables[0].color);
            // Storage/0 is now the id 0 stack, which Table0 refuses.
            Run("drag Storage/0 Table0");
            Assert.Equal(1, Children("Table0"));
            // Trashing the stack of three id 0 takes gold from 50 to 53, and storage is left with
            // the id 15 from the miner.
            Run("drag MinerInventory/0 Storage", "drag Storage/0 Trash", "wait 0.6");
            Assert.Equal(53, S.gs.gold);
            Assert.Equal(1, Children("Storage"));
            Assert.Equal(15, S.im.storageInv[0].id);
            Assert.Equal(10, S.im.salesInv[5].id);
            Assert.Null(S.im.minerInv[0]);
            NoErrors();
        }

        /// <summary>
        /// With seed 3 a customer buys the dagger at 12 within 60 s, giving 50 + 12 = 62 gold, and
        /// price 12 and mood 3 are remembered for id 10 in colour 0.
        /// </summary>
        [Fact]
        public void Job08_SellToCustomers()
        {
            Play(3);
            Add(10);
            Tile("Storage/0").iItem.color = 0;
            Run("drag Storage/0 Table0", "click Table0/0", "click SaleToggle", "type PriceInput 12");
            Assert.True(Tile("Table0/0").iItem.forSale);
            Assert.True(WaitUntil(() => S.gs.itemsSold == 1, 60));
            Run("wait 0.5");
            Assert.Equal(62, S.gs.gold);
            Assert.Equal(12, S.gs.previousSalePrices[10, 0]);
            Assert.Equal(3, S.gs.previousSaleMoods[10, 0]);
            Assert.Equal(0, Children("Table0"));
            Assert.Contains("\"+12\"", game.Show(game.Find("SalePopups")));
            Run("wait 60");
            Assert.InRange(Children("NPCSpawner"), 1, 10);

            Add(11);
            // Holding the minus button for 1 s takes a typed 3 down to 1, text included; holding
            // plus for 0.5 s then gives 4 to 6.
            Run("drag Storage/0 Table0", "click Table0/0", "type PriceInput 3", "press PriceMinus 1");
            Assert.Equal(1, Tile("Table0/0").iItem.salePrice);
            Assert.Equal("1", C<TMPro.TMP_InputField>("PriceInput").text);
            Run("press PricePlus 0.5");
            Assert.InRange(Tile("Table0/0").iItem.salePrice, 4, 6);
            Add(10);
            Run("drag Storage/0 Table0");
            // A sale forced while a table item is mid-drag must not log an error, which NoErrors
            // checks.
            game.Find("Table0/0").GetComponent<Dragable>().OnBeginDrag(new PointerEventData(EventSystem.current));
            S.sales.SellRandom(0, game.Find("NPCSpawner").GetComponentInChildren<WalkToRandomNode>());
            NoErrors();
        }

        /// <summary>
        /// Recipe 10 costs 5 gold and takes 9 s, so gold is 50 - 5 = 45 after Craft. After 0.6 +
        /// 4.2 = 4.8 s the bar is 4.8 / 9 ≈ 0.53, and the label shows it as a whole percent after a
        /// newline. After 0.1 + 5 more seconds, 9.9 s in all, the claim HUD is up. Collecting puts
        /// item 10 in storage, raises shopEXP to 13 and sets craftedItems[0] back to -1.
        /// </summary>
        [Fact]
        public void Job09_Craft()
        {
            Play();
            Add(0, 1, 2);
            Add(1);
            Run("clickat Station0");
            Assert.True(On("CraftWindow0"));
            Assert.Equal(new Vector3(-4, 0, -10), S.cam.transform.position);
            Run("click Recipe13");
            Assert.False(On("CraftTooltip0"));
            Assert.True(On("Recipe13Locked"));
            Run("click Recipe10", "wait 0.2");
            Assert.True(On("CraftTooltip0"));
            Assert.Equal("Copper Dagger", Text("CraftName0"));
            Assert.Equal("2", Text("CraftStr0"));
            Assert.Equal("5", Text("CraftCost0"));
            Assert.Equal("0:09", Text("CraftTime0"));
            Assert.Equal("2/2", Text("ReqAmount0_0"));
            // Recipe10, whose ingredients are stored, is named in green, while Recipe15 is white.
            Assert.Equal(Color.green, C<TMPro.TMP_Text>("Recipe10Name").color);
            Assert.Equal(Color.white, C<TMPro.TMP_Text>("Recipe15Name").color);
            Run("click Craft0", "wait 0.6");
            Assert.Equal(45, S.gs.gold);
            Assert.Equal(0, Children("Storage"));
            Assert.Equal(10, S.craftC.currentlyCraftingIds[0]);
            Run("wait 4.2");
            float fill = C<UnityEngine.UI.Image>("Progress0").fillAmount;
            Assert.InRange(fill, 0.45f, 0.55f);
            Assert.Equal(string.Format("\n{0:0}%", fill * 100), Text("Percent0"));
            Run("click CloseCraft0", "wait 0.1");
            Assert.True(On("CraftHUD0"));
            Run("wait 5");
            Assert.True(On("ClaimHUD0"));
            Run("clickat Station0", "click Collect0", "wait 0.6");
            Assert.Equal(10, Tile("Storage/0").iItem.id);
            Assert.Equal(13, S.gs.shopEXP);
            Assert.Equal(-1, S.craftC.craftedItems[0]);
            NoErrors();
        }

        /// <summary>
        /// Unlocking station 1 costs 40 of the starting 50 gold. Station 0's upgrades cost 20, then
        /// 50; the loop's first four clicks reach level 5 and the fifth does nothing once MAXED.
        /// That spends 770 in total, so levels 3 to 5 cost 700 together.
        /// </summary>
        [Fact]
        public void Job10_Stations()
        {
            Play();
            Assert.True(On("Station1Dead"));
            Assert.Equal("40", Text("UnlockCost1"));
            Assert.False(On("OpenCraft1"));
            Run("click Unlock1");
            Assert.Equal(10, S.gs.gold);
            Assert.True(On("Station1"));
            Assert.False(On("Station1Dead"));
            Assert.True(On("OpenCraft1"));
            Assert.False(On("Unlock1"));
            Run("set GoldStats GoldStats.gold 1000", "click OpenCraft0");
            Assert.Equal("20", Text("UpgradeCost0"));
            Run("click Upgrade0");
            Assert.Equal(1, S.craftC.stationLevels[0]);
            Assert.Equal(980, S.gs.gold);
            Assert.Equal("50", Text("UpgradeCost0"));
            Assert.True(On("UpgradeOwned0_0"));
            for (int i = 0; i < 5; i++) Run("click Upgrade0");
            Assert.Equal(5, S.craftC.stationLevels[0]);
            Assert.Equal(1000 - 770, S.gs.gold);
            Assert.Equal("MAXED", Text("UpgradeCost0"));
            Run("click PopOut0_2");
            Assert.True(On("UpgradePop0_2"));
            Run("click PopOut0_2");
            Assert.False(On("UpgradePop0_2"));
            NoErrors();
        }

        /// <summary>
        /// The colour-1 dagger in Weapon0 and the colour-0 item 14 in Armor1 show on the stat
        /// labels. Removing the weapon drops Str0 from 4 to 1, so it gave 3 strength.
        /// </summary>
        [Fact]
        public void Job11_EquipmentAndStats()
        {
            Play();
            Add(10);
            Add(14);
            Tile("Storage/0").iItem.color = 1;
            Tile("Storage/1").iItem.color = 0;
            Run("click Unlock1", "click OpenEquip0", "drag Storage/0 Weapon0", "clickat Smith1");
            Assert.True(On("EquipWindow1"));
            Assert.Equal(new Vector3(4, 2, -10), S.cam.transform.position);
            Run("drag Storage/0 Armor1", "wait 0.6");
            Assert.Equal(4, S.cs.strength[0]);
            Assert.Equal("4", Text("Str0"));
            Assert.Equal("2", Text("Dex0"));
            Assert.Equal(5, S.cs.endurance[1]);
            Assert.Equal("5", Text("End1"));
            Assert.Equal("3", Text("Dex1"));
            Assert.Equal(0.1f, S.csc[0].itemBonuses[4], 4);
            Run("drag Weapon0/0 Storage", "wait 0.6");
            Assert.Equal("1", Text("Str0"));
            NoErrors();
        }

        [Fact]
        public void Job12_Caves()
        {
            Play(5);
            Run("key C", "wait 0.1");
            Assert.True(On("Cave1Lock"));
            Assert.False(On("Cave1Name"));
            Assert.False(On("Cave0TierUp"));
            Run("click Cave0");
            Assert.True(On("Cave0Box"));
            Run("set Miner MinerController.baseHealth 1000", "click GoMining0", "wait 0.2");
            Assert.True(On("CaveMine"));
            Assert.False(On("CaveSelect"));
            // With seed 5 the cave is 13 to 17 long, with as many Units and 3 + length / 8
            // backgrounds in integer division: 4 for 13 to 15, 5 for 16 and 17.
            int length = S.cave.caveLength;
            Assert.InRange(length, 13, 17);
            Assert.Equal(length, Children("Units"));
            Assert.Equal(3 + length / 8, Children("Backgrounds"));
            Assert.Contains("EndFlag(Clone)", game.Show(game.Find("CaveArt")));
            Assert.Equal("Copper Cave 1", Text("CaveName"));
            // The tilemap has a tile at x = -5 + length - 1 in row -1.
            Assert.NotNull(S.cave.caveTileMap.GetTile(new Vector3Int(-5 + length - 1, -1, 0)));
            int gold = S.gs.gold;
            // A miner with 1000 base health wins within 60 s and gains at least 20 gold and loot;
            // Transfer then moves every looted stack, and the storage stack sum matches the haul.
            Assert.True(WaitUntil(() => On("VictoryScreen"), 60));
            Assert.Equal(1, S.cave.victoryCounts[0]);
            Assert.True(S.gs.gold >= gold + 20);
            Assert.True(Children("MinerInventory") >= 1);
            Run("click BackFromVictory");
            Assert.True(On("CaveSelect"));
            Assert.False(On("CaveMine"));
            int haul = Enumerable.Range(0, Children("MinerInventory")).Sum(i => Tile("MinerInventory/" + i).iItem.stacks);
            Run("click Transfer", "wait 0.6");
            Assert.Equal(0, Children("MinerInventory"));
            Assert.Equal(haul, Enumerable.Range(0, Children("Storage")).Sum(i => Tile("Storage/" + i).iItem.stacks));

            Run("set GoldStats GoldStats.shopLevel 2", "wait 0.1");
            Assert.False(On("Cave1Lock"));
            Assert.True(On("Cave0TierUp"));
            Add(0, 0, 8);
            // At shop level 2 the cave tier can be raised. With base health -1 the run ends in
            // defeat and victoryCounts[2] stays 0, while maxCaveLength 1 gives a fast victory.
            Run("click Cave0TierUp", "set Miner MinerController.baseHealth -1", "click GoMining0");
            Assert.True(WaitUntil(() => On("DefeatScreen"), 30));
            Assert.Equal(0, S.cave.victoryCounts[2]);
            Run("click BackFromDefeat");
            Assert.True(On("CaveSelect"));
            Run("set CaveCover CaveCover.maxCaveLength 1", "set Miner MinerController.baseHealth 1000", "click GoMining0");
            Assert.True(WaitUntil(() => On("VictoryScreen"), 30));
            NoErrors();
        }

        /// <summary>
        /// Quest 0 is claimable after a restart. Claiming it gives 10 gold (50 + 10 = 60), 5 shop
        /// EXP and items 0 and 1, shows Tutorial1 and opens Quest1 at 0/1.
        /// </summary>
        [Fact]
        public void Job13_Quests()
        {
            Play();
            Run("wait 0.2");
            Restart();
            Run("click Continue", "key Q", "wait 0.2");
            Assert.True(On("QuestNotification"));
            Assert.True(On("Claim0"));
            Assert.Equal("+10", Text("Quest0Gold"));
            Assert.False(On("Quest1"));
            Run("click Claim0", "wait 0.6");
            Assert.Equal(60, S.gs.gold);
            Assert.Equal(5, S.gs.shopEXP);
            Assert.Equal(new[] { 0, 1 }, Enumerable.Range(0, Children("Storage")).Select(i => Tile("Storage/" + i).iItem.id));
            Assert.True(On("Tutorial1"));
            Assert.False(On("Quest0"));
            Assert.False(On("QuestNotification"));
            Assert.True(On("Quest1"));
            Assert.Equal("0/1", Text("Quest1Progress"));
            Assert.False(On("Claim1"));
            Assert.False(On("Quest2"));
            NoErrors();
        }

        /// <summary>
        /// Setting shopEXP to 25 raises the shop to level 1 with 5 left, so level 1 took 20, and it
        /// adds a 27th storage slot. Level 5 shows two speed buttons, and Speed1 sets timeScale 2.
        /// At 1500 gold the first gold pile shows at half scale; 6000 gold brings the dragon and
        /// moves the camera to y -180.
        /// </summary>
        [Fact]
        public void Job14_GoldXpAndShopLevel()
        {
            Play();
            Run("set GoldStats GoldStats.shopEXP 25", "wait 0.2");
            Assert.Equal(1, S.gs.shopLevel);
            Assert.Equal(5, S.gs.shopEXP);
            Assert.True(On("LevelNote"));
            Assert.Equal("1 new recipes unlocked", Text("RecipesLabel"));
            Assert.Equal("Copper Cave 1", Text("CaveUnlockLabel"));
            Assert.Equal("New storage slot!", Text("SlotUnlockLabel"));
            Assert.True(On("SlotBG0"));
            Assert.Equal(1144f, C<RectTransform>("Storage").sizeDelta.x);
            Assert.Equal(27, S.im.maxStorageSize);
            Assert.Equal("1", Text("LevelLabel"));
            Assert.Equal("10%", Text("XPLabel"));
            Assert.False(On("Speed0"));
            Run("set GoldStats GoldStats.shopLevel 5", "wait 0.1");
            Assert.True(On("Speed0"));
            Assert.True(On("Speed1"));
            Assert.False(On("Speed2"));
            Run("click Speed1");
            Assert.Equal(2f, Time.timeScale);
            Run("click Speed0");
            Assert.Equal(1f, Time.timeScale);
            Run("set GoldStats GoldStats.gold 1500", "wait 0.1");
            Assert.True(On("GoldPile1"));
            Assert.False(On("GoldPile2"));
            Assert.Equal(0.5f, game.Find("GoldPile1").transform.localScale.x, 3);
            Assert.False(On("Dragon"));
            Run("set GoldStats GoldStats.gold 6000", "wait 1");
            Assert.True(On("Dragon"));
            Assert.True(On("DragonYay"));
            Assert.Equal(-180f, S.cam.transform.position.y, 3);
            Assert.Equal("6000", Text("GoldLabel"));
            NoErrors();
        }

        /// <summary>
        /// Two seconds into a cave run a damage number is fading, rising and counting down; 2.2 s
        /// later it is destroyed, which Assert.False sees through the object's bool conversion.
        /// Loot and damage popups are cleared on leaving the victory screen. At price 1000 the test
        /// waits for five sales or popups, then expects 1 to 5 popups 40 s later.
        /// </summary>
        [Fact]
        public void Job15_PopUps()
        {
            Play(7);
            Run("set Miner MinerController.baseHealth 1000", "key C", "click GoMining0", "wait 2");
            FloatingDamage pop = game.Find("UnitDamage").GetComponentInChildren<FloatingDamage>();
            Assert.NotNull(pop);
            Assert.True(pop.timer > 0);
            Assert.True(pop.text.GetComponent<TMPro.TMP_Text>().color.a < 1);
            Assert.True(pop.transform.localPosition.y > 0);
            Run("wait 2.2");
            Assert.False(pop);
            Assert.True(WaitUntil(() => On("VictoryScreen"), 60));
            Run("wait 0.3");
            Assert.True(Children("LootPopups") + Children("UnitDamage") + Children("MinerDamage") > 0);
            Run("wait 0.5", "click BackFromVictory", "wait 0.05");
            Assert.Equal(0, Children("LootPopups") + Children("UnitDamage") + Children("MinerDamage"));

            Add(10);
            Run("drag Storage/0 Table0", "click Table0/0", "click SaleToggle", "type PriceInput 1000");
            Assert.True(WaitUntil(() => S.gs.itemsSold + Children("SalePopups") >= 5, 120) );
            Run("wait 40");
            Assert.InRange(Children("SalePopups"), 1, 5);
            NoErrors();
        }

        /// <summary>
        /// Picking Deutsch sets langNum to 1 and changes the labels, and both the choice and the
        /// translated text survive a restart.
        /// </summary>
        [Fact]
        public void Job16_Language()
        {
            Start();
            Run("click Options", "click LangDeutsch");
            Assert.Equal(1, S.lt.langNum);
            Assert.NotEqual("Continue", Text("ContinueLabel"));
            string german = Text("ContinueLabel");
            Assert.NotEqual("For sale", Text("SaleOn"));
            Restart();
            Assert.Equal(1, S.lt.langNum);
            Assert.Equal(german, Text("ContinueLabel"));
            Run("click Options", "click LangEnglish");
            Assert.Equal("Continue", Text("ContinueLabel"));
            NoErrors();
        }

        /// <summary>
        /// Gold of 500 and 10 items sold unlock the two Steam achievements, and each is logged
        /// exactly once even though the game runs on for a second after each.
        /// </summary>
        [Fact]
        public void Job17_Achievements()
        {
            Play();
            Assert.DoesNotContain("NEW_ACHIEVEMENT_1_4", SteamUserStats.Achievements);
            Run("set GoldStats GoldStats.gold 500", "wait 1");
            Assert.Contains("NEW_ACHIEVEMENT_1_4", SteamUserStats.Achievements);
            Run("set GoldStats GoldStats.itemsSold 10", "wait 1");
            Assert.Contains("NEW_ACHIEVEMENT_2_3", SteamUserStats.Achievements);
            Assert.Equal(1, Logged("Achievement unlocked: NEW_ACHIEVEMENT_1_4"));
            Assert.Equal(1, Logged("Achievement unlocked: NEW_ACHIEVEMENT_2_3"));
            NoErrors();
        }

        /// <summary>
        /// The inspector hooks act once and clear themselves. tempAdd adds one tile, tempRemove
        /// with slot 0 empties storageGOInv[0], and testCave with type 1 enters a cave of biome 1.
        /// </summary>
        [Fact]
        public void Job18_EditorTestHooks()
        {
            Play();
            Add(10);
            Assert.Equal(1, Children("Storage"));
            Assert.False(S.im.tempAdd);
            Run("wait 0.5");
            Assert.Equal(1, Children("Storage"));
            Assert.NotNull(S.im.storageGOInv[0]);
            Run("set InventoryManager InventoryManager.slot 0", "set InventoryManager InventoryManager.tempRemove True", "wait 0.1");
            Assert.False(S.im.tempRemove);
            Assert.Null(S.im.storageGOInv[0]);
            Run("set CaveCover CaveCover.testCaveType 1", "set CaveCover CaveCover.testCave True", "wait 0.1");
            Assert.False(S.cave.testCave);
            Assert.True(S.cave.isInCave);
            Assert.Equal(1, S.cave.biomeType);
            Assert.True(game.Find("CaveMine").activeSelf);
            NoErrors();
        }
    }
}
