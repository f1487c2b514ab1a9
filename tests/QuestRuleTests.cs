/*
 * Checks quest rules by crafting, equipping and claiming through UI commands, then reading
 * questActive and currentProgress from S.qc. In these asserts questActive is 0 when not started, 1
 * when active, 2 when complete but unclaimed, and 3 once claimed.
 */
using Xunit;

namespace Tests
{
    public class QuestRuleTests : GameTest
    {
        [Fact]
        public void Quests_ProgressOnlyWhenActive_CappedAtNeeded_ChainedByRequirements()
        {
            Play();
            Run("set GoldStats GoldStats.gold 500", "click Unlock1");
            Add(0, 1, 2);
            Add(1);
            Add(10);
            Add(11);
            // Crafting Recipe10 and equipping items while quests 1 and 2 are not active must leave
            // their progress at zero.
            Run("clickat Station0", "click Recipe10", "click Craft0", "click CloseCraft0");
            Assert.Equal(0, S.qc.currentProgress[1]);
            Run("click OpenEquip0", "drag " + TileOf("Storage", 10) + " Weapon0", "click OpenEquip1");
            Run("drag " + TileOf("Storage", 11) + " Armor1", "wait 0.6");
            Assert.Equal(0, S.qc.currentProgress[2]);
            Run("click CloseEquip0", "click CloseEquip1", "key Q", "wait 0.1");
            Assert.Equal(0, S.qc.questActive[1]);
            // Claiming quest 0 starts quests 1 and 5 but not 2, which only starts after quest 1 is
            // claimed.
            Run("click Claim0", "wait 0.1");
            Assert.Equal(1, S.qc.questActive[1]);
            Assert.Equal(1, S.qc.questActive[5]);
            Assert.Equal(0, S.qc.questActive[2]);
            Run("wait 10", "clickat Station0", "click Collect0");
            Add(0);
            Run("click Recipe10", "click Craft0", "wait 0.1");
            Assert.Equal(1, S.qc.currentProgress[1]);
            Assert.Equal(2, S.qc.questActive[1]);
            Run("click Claim1", "wait 0.1");
            Assert.Equal(1, S.qc.questActive[2]);
            Assert.Equal(1, S.qc.questActive[3]);
            Assert.Equal(0, S.qc.questActive[4]);
            // Raising neededCount to 3 lets progress read 2, both as the stored value and as the
            // 2/3 label.
            S.qc.GetQuest(2).neededCount = 3;
            Run("click OpenEquip0", "wait 0.5");
            Assert.Equal(2, S.qc.currentProgress[2]);
            Assert.Equal("2/3", Text("Quest2Progress"));
            NoErrors();
        }

        [Fact]
        public void Claim_NeedsStorageRoomForEveryReward()
        {
            Play();
            Add(10, 1, 25);
            // Storage already holds 25 items, so this claim leaves quest 0 at 2 with gold still at
            // 50. After one item is trashed the claim pays 11 gold and two items: 24 + 2 = 26.
            Run("key Q", "wait 0.1", "click Claim0", "wait 0.6");
            Assert.Equal(2, S.qc.questActive[0]);
            Assert.Equal(50, S.gs.gold);
            Assert.Equal(25, Children("Storage"));
            Run("drag Storage/0 Trash", "wait 0.6", "click Claim0", "wait 0.6");
            Assert.Equal(3, S.qc.questActive[0]);
            Assert.Equal(61, S.gs.gold);
            Assert.Equal(26, Children("Storage"));
            NoErrors();
        }
    }
}
