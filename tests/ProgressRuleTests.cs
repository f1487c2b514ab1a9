/*
 * Checks shop levelling and cave victories by scripting a session and reading the shared state S.
 * Each test starts with Play, drives it with Run or single game.Frame calls, and ends with
 * NoErrors.
 */
using Xunit;

namespace Tests
{
    public class ProgressRuleTests : GameTest
    {
        [Fact]
        public void LevelUp_OneLevelPerFrame_CarriesSurplus_PinnedAtThirty()
        {
            // With 100 EXP, one frame spends 20 to reach level 1 (80 left) and the next spends 50
            // for level 2 (30 left). A third frame stays put, so at most one level is gained per
            // frame.
            Play();
            Run("set GoldStats GoldStats.shopEXP 100");
            game.Frame();
            Assert.Equal(1, S.gs.shopLevel);
            Assert.Equal(80, S.gs.shopEXP);
            game.Frame();
            Assert.Equal(2, S.gs.shopLevel);
            Assert.Equal(30, S.gs.shopEXP);
            game.Frame();
            Assert.Equal(2, S.gs.shopLevel);
            // At level 30 the 5000 EXP is pinned to levelsEXP[30] and no further level is gained.
            Run("set GoldStats GoldStats.shopLevel 30", "set GoldStats GoldStats.shopEXP 5000");
            game.Frame();
            Assert.Equal(30, S.gs.shopLevel);
            Assert.Equal(S.gs.levelsEXP[30], S.gs.shopEXP);
            NoErrors();
        }

        [Fact]
        public void Caves_FillTheirSlot_VictoryPaysOncePerRun_WinsLengthenCave()
        {
            Play(13);
            Run("key C", "set Miner MinerController.baseHealth 1000", "set Miner MinerController.baseDamage 100");
            // Each row holds cave type, tier and the victoryCounts slot that win must fill. Six
            // wins must bump six distinct slots once each, and three seconds on the victory screen
            // must pay no more gold.
            int[,] runs = { { 0, 0, 0 }, { 1, 0, 1 }, { 0, 1, 2 }, { 1, 1, 4 }, { 0, 2, 5 }, { 1, 2, 8 } };
            for (int r = 0; r < runs.GetLength(0); r++)
            {
                Run("set CaveCover CaveCover.testCaveType " + runs[r, 0], "set CaveCover CaveCover.testCaveTier " + runs[r, 1], "set CaveCover CaveCover.testCave True");
                Assert.True(WaitUntil(() => On("VictoryScreen"), 60));
                int gold = S.gs.gold;
                Assert.Equal(1, S.cave.victoryCounts[runs[r, 2]]);
                Assert.Equal(r + 1, System.Linq.Enumerable.Sum(S.cave.victoryCounts));
                Run("wait 3");
                Assert.Equal(gold, S.gs.gold);
                Assert.Equal(r + 1, System.Linq.Enumerable.Sum(S.cave.victoryCounts));
                Run("click BackFromVictory", "click Transfer", "wait 0.6");
            }
            Run("set CaveCover CaveCover.testCaveType 0", "set CaveCover CaveCover.testCaveTier 0", "set CaveCover CaveCover.testCave True", "wait 0.1");
            Assert.InRange(S.cave.caveLength, 14, 18);
            NoErrors();
        }
    }
}
