/*
 * Checks the guards on starting a craft of recipe 10 at station 0. A craft starts only when both
 * the ingredients and 5 gold are there, and a refused attempt spends nothing. A CraftButtonClicked
 * call on a busy station is sent directly because the button is hidden, and it leaves gold and
 * storage alone while the running timer keeps counting down.
 */
using Xunit;

namespace Tests
{
    public class CraftingRuleTests : GameTest
    {
        [Fact]
        public void Craft_NeedsIngredientsAndGold_BusySlotConsumesNothing()
        {
            Play();
            Add(0);
            Add(1);
            Run("clickat Station0", "click Recipe10", "click Craft0", "wait 0.6");
            Assert.Equal(-1, S.craftC.currentlyCraftingIds[0]);
            Assert.Equal(50, S.gs.gold);
            Assert.Equal(1, S.im.GetItemCountInStorage(0));
            Add(0);
            // Two of id 0 and one of id 1 are now stored, so only the 4 gold, one short of the
            // cost of 5, blocks the craft.
            Run("set GoldStats GoldStats.gold 4", "click Craft0", "wait 0.6");
            Assert.Equal(-1, S.craftC.currentlyCraftingIds[0]);
            Assert.Equal(4, S.gs.gold);
            Assert.Equal(2, S.im.GetItemCountInStorage(0));
            Run("set GoldStats GoldStats.gold 5", "click Craft0", "wait 0.6");
            Assert.Equal(10, S.craftC.currentlyCraftingIds[0]);
            Assert.Equal(0, S.gs.gold);
            Assert.Equal(0, S.im.GetItemCountInStorage(0) + S.im.GetItemCountInStorage(1));
            Assert.False(On("Craft0"));
            Add(0, 1, 2);
            Add(1);
            Run("set GoldStats GoldStats.gold 50");
            double timer = S.craftC.craftingTimers[0];
            S.craftC.CraftButtonClicked(10, 0);
            Run("wait 0.6");
            Assert.Equal(50, S.gs.gold);
            Assert.Equal(2, S.im.GetItemCountInStorage(0));
            Assert.Equal(1, S.im.GetItemCountInStorage(1));
            Assert.True(S.craftC.craftingTimers[0] < timer);
            NoErrors();
        }
    }
}
