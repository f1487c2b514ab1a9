/*
 * Checks inventory placement rules through drags and the tempAdd hook. The tests cover which items
 * a sales table or equipment slot accepts, the table's capacity and the swap when an equipment
 * slot is taken. They also cover stacking up to 20, the transfer from the miner inventory, and the
 * tile limits of the miner and storage panels.
 */
using System.Linq;
using Xunit;

namespace Tests
{
    public class InventoryRuleTests : GameTest
    {
        [Fact]
        public void DropZone_AcceptsOnlyMatchingTableSlotAndItemType()
        {
            Play();
            Add(0);
            Add(10);
            Add(15);
            Add(11);
            // Storage holds ids 0, 10, 15, 11; afterwards Table0 has turned down id 0 and Table1
            // holds only id 15, so id 10 is still in storage for the equipment drags below.
            Run("drag Storage/0 Table0", "drag Storage/1 Table1", "drag Storage/2 Table1", "wait 0.6");
            Assert.Equal(0, Children("Table0"));
            Assert.Equal(15, Tile("Table1/0").iItem.id);
            // Storage is now 0, 10, 11, and each of these drags aims an item at a slot of the
            // wrong type, so all three are refused.
            Run("click OpenEquip0", "drag Storage/2 Weapon0", "drag Storage/1 Accessory0", "drag Storage/0 Armor0");
            Assert.Equal(0, Children("Weapon0") + Children("Accessory0") + Children("Armor0"));
            Run("drag Storage/1 Weapon0", "drag Storage/1 Armor0", "wait 0.6");
            Assert.Equal(10, Tile("Weapon0/0").iItem.id);
            Assert.Equal(11, Tile("Armor0/0").iItem.id);
            Assert.Equal(0, Tile("Storage/0").iItem.id);
            Assert.Equal(1, Children("Storage"));
            NoErrors();
        }

        [Fact]
        public void DropZone_FullTableRejects_FullSlotSwapsBackToStorage()
        {
            Play();
            Add(10, 1, 7);
            // Seven single tiles of id 10; the sixth drag is refused, leaving five on the table
            // and two in storage.
            for (int i = 0; i < 6; i++) Run("drag Storage/0 Table0", "wait 0.6");
            Assert.Equal(5, Children("Table0"));
            Assert.Equal(2, Children("Storage"));
            Run("click OpenEquip0", "drag Storage/0 Weapon0", "wait 0.6");
            ItemDisplay first = Tile("Weapon0/0");
            // The occupied weapon slot takes the new tile and sends the same ItemDisplay object
            // back to Storage/0, whose fields and iItem are then checked against the storage and
            // equipment lists.
            Run("drag Storage/0 Weapon0", "wait 0.6");
            Assert.Equal(1, Children("Weapon0"));
            Assert.NotSame(first, Tile("Weapon0/0"));
            Assert.Same(first, Tile("Storage/0"));
            Assert.Equal(1, first.ttType);
            Assert.Equal(5, first.GetComponent<Dragable>().saleSlotID);
            Assert.Same(first.iItem, S.im.storageInv[0]);
            Assert.Same(Tile("Weapon0/0").iItem, S.im.equipmentInv[0]);
            NoErrors();
        }

        [Fact]
        public void Stacks_FillToMaxThenOpenNewTile_AndTransferPoursIntoStacks()
        {
            Play();
            Add(0, 1, 25);
            Assert.Equal(new[] { 20, 5 }, Enumerable.Range(0, 2).Select(i => Tile("Storage/" + i).iItem.stacks));
            Assert.Equal("20", Text("Storage/0/1"));
            Add(0, 0, 18);
            Add(1, 0);
            // Before the transfer, storage has stacks of 20 and 5 of id 0, and the miner has 18 of
            // id 0 and one id 1. Id 0 then totals 25 + 18 = 43, seen as stacks 20, 20 and 3 beside
            // the single id 1.
            Run("click Transfer", "wait 0.6");
            Assert.Equal(0, Children("MinerInventory"));
            Assert.Equal(new[] { 20, 20, 1, 3 }, Enumerable.Range(0, 4).Select(i => Tile("Storage/" + i).iItem.stacks));
            Assert.Equal(43, S.im.GetItemCountInStorage(0));
            NoErrors();
        }

        [Fact]
        public void Space_MinerTenTiles_StorageGrowsWithLevel()
        {
            Play();
            Add(10, 0, 11);
            Assert.Equal(10, Children("MinerInventory"));
            Assert.False(On("MinerLock9"));
            Assert.True(On("MinerLock10"));
            // Eleven single tiles go into a ten-tile miner inventory and 27 into 26 storage tiles;
            // the extra tiles are not added.
            Add(10, 1, 27);
            Assert.Equal(26, Children("Storage"));
            Assert.True(On("StorageLock26"));
            Run("drag MinerInventory/0 Storage", "wait 0.6");
            Assert.Equal(26, Children("Storage"));
            Assert.Equal(10, Children("MinerInventory"));
            // Shop level 1 opens a 27th storage tile, but the two adds fill it again, so Transfer
            // still moves nothing.
            Run("set GoldStats GoldStats.shopLevel 1");
            Add(10, 1, 2);
            Assert.Equal(27, Children("Storage"));
            Assert.False(On("StorageLock26"));
            Run("click Transfer", "wait 0.6");
            Assert.Equal(10, Children("MinerInventory"));
            NoErrors();
        }
    }
}
