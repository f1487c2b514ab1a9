/*
 * Checks that quitting writes every save key and that restarting reads each one back unchanged.
 * The test sets many values, quits, and parses SaveFile.es3 as JSON. It then starts a fresh
 * session and compares each live field with its saved token.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    public class SaveRuleTests : GameTest
    {
        /// <summary>
        /// The exact set of top-level keys the save file must contain, no more and no fewer. Order
        /// does not matter because both sides are sorted before comparing.
        /// </summary>
        static readonly string[] Keys = { "firstTime", "invM0", "invM1", "invM2", "invM3", "craftC0", "craftC1", "craftC2", "craftC3", "craftC4",
            "gs0", "gs1", "gs2", "gs3", "gs4", "gs5", "gs6", "gs7", "gs8", "qc0", "qc1", "cc0", "tc0", "lt0" };

        /// <summary>
        /// Live values for each key, compared after reload by serialising them to JSON. craftC0 is
        /// left out because its crafting timer keeps ticking, so it is range-checked instead.
        /// </summary>
        Dictionary<string, object> Fields() => new Dictionary<string, object>
        {
            ["firstTime"] = S.save.firstTime, ["invM0"] = S.im.minerInv, ["invM1"] = S.im.storageInv, ["invM2"] = S.im.salesInv, ["invM3"] = S.im.equipmentInv,
            ["craftC1"] = S.craftC.currentlyCraftingIds, ["craftC2"] = S.craftC.craftedItems, ["craftC3"] = S.craftC.stationLevels, ["craftC4"] = S.craftC.unlockedStation,
            ["gs0"] = S.gs.gold, ["gs1"] = S.gs.previousSalePrices, ["gs2"] = S.gs.shopLevel, ["gs3"] = S.gs.shopEXP, ["gs4"] = S.gs.hasDragon, ["gs5"] = S.gs.itemsSold,
            ["gs6"] = S.gs.meadCount, ["gs7"] = S.gs.earthCount, ["gs8"] = S.gs.previousSaleMoods, ["qc0"] = S.qc.questActive, ["qc1"] = S.qc.currentProgress,
            ["cc0"] = S.cave.victoryCounts, ["tc0"] = S.tc.tutorialSeen, ["lt0"] = S.lt.langNum,
        };

        [Fact]
        public void EverySaveKey_ReadsBackAsWritten()
        {
            Play();
            Run("set GoldStats GoldStats.gold 1234", "set GoldStats GoldStats.shopLevel 3", "set GoldStats GoldStats.shopEXP 7", "set GoldStats GoldStats.hasDragon True",
                "set GoldStats GoldStats.itemsSold 12", "set GoldStats GoldStats.meadCount 4", "set GoldStats GoldStats.earthCount 6", "click Unlock1", "key O", "click LangDeutsch");
            S.gs.previousSalePrices[10, 2] = 77;
            S.gs.previousSaleMoods[10, 2] = -2;
            S.craftC.currentlyCraftingIds[0] = 13;
            S.craftC.craftingTimers[0] = 25;
            S.craftC.craftedItems[1] = 11;
            S.craftC.stationLevels[0] = 2;
            S.qc.questActive[0] = 3;
            S.qc.questActive[5] = 1;
            S.qc.currentProgress[5] = 2;
            S.cave.victoryCounts[4] = 3;
            S.tc.tutorialSeen[9] = true;
            Add(0, 0, 5);
            Add(10);
            Add(15);
            Tile("Storage/0").iItem.color = 2;
            Run("click OpenEquip0", "drag Storage/0 Weapon0", "drag Storage/0 Table1", "wait 0.6");
            game.Run("quit");
            JObject file = JObject.Parse(File.ReadAllText(Path.Combine(dir, "SaveFile.es3")));
            Assert.Equal(Keys.OrderBy(k => k), file.Properties().Select(p => p.Name).OrderBy(k => k));
            // Gold was set to 1234, and the actions taken before quitting lower it by 40 to 1194.
            Assert.Equal(1194, (int)file["gs0"]);
            Assert.Equal(77, (int)file["gs1"][10][2]);
            Assert.Equal(5, (int)file["invM0"][0]["stacks"]);
            Assert.Equal(2, (int)file["invM3"][0]["color"]);
            // After item 10 moves to Weapon0, Storage/0 holds item 15, which lands at index 10 of
            // invM2 once dragged to Table1.
            Assert.Equal(15, (int)file["invM2"][10]["id"]);
            Assert.Equal(1, (int)file["lt0"]);

            Start(2);
            Run("wait 0.6");
            foreach (var kv in Fields())
                Assert.True(JToken.DeepEquals(file[kv.Key], JToken.FromObject(kv.Value)), kv.Key + " read back differs");
            // The timer may tick down during the 0.6 s wait, so it must lie within one second
            // below the saved value.
            Assert.InRange(S.craftC.craftingTimers[0], (double)file["craftC0"][0] - 1, (double)file["craftC0"][0]);
            Assert.Equal(5, Tile("MinerInventory/0").iItem.stacks);
            Assert.Equal(10, Tile("Weapon0/0").iItem.id);
            Assert.Equal(15, Tile("Table1/0").iItem.id);
            // Storage size 29 must follow from the loaded state, since it has no key of its own.
            Assert.Equal(29, S.im.maxStorageSize);
            NoErrors();
        }
    }
}
