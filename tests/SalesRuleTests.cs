/*
 * Checks how a listed item sells. PutForSale stocks one item, puts it on Table0 at a typed price,
 * and the tests then read the sale popup and the sale records in S.gs.
 */
using TMPro;
using Xunit;

namespace Tests
{
    public class SalesRuleTests : GameTest
    {
        void PutForSale(int price)
        {
            Add(10);
            // Colour 0 fixes the price tiers listed below.
            Tile("Storage/0").iItem.color = 0;
            Run("drag Storage/0 Table0", "click Table0/0", "click SaleToggle", "type PriceInput " + price);
        }

        // Dagger base 20, colour 0, bonus 1.02: tiers start at 0, 16.32, 20.4, 24.48, 30.6, 40.8, 61.2.
        [Theory]
        [InlineData(10, 3)]
        [InlineData(25, 0)]
        [InlineData(62, -3)]
        public void SellRandom_EmoteFollowsPriceTier(int price, int emote)
        {
            Play(11);
            PutForSale(price);
            Assert.True(WaitUntil(() => Children("SalePopups") > 0, 60));
            Assert.Equal("Emote" + emote, C<UnityEngine.UI.Image>("SalePopups/0/2").sprite.name);
            // Selling is random, so the checks branch on whether the sale happened. Gold starts at
            // 50, and an unsold item leaves its mood slot at -5. The cheapest tier, emote 3, must
            // always sell.
            bool sold = S.gs.itemsSold == 1;
            Assert.Equal(sold ? "+" + price : "", Text("SalePopups/0/0"));
            Assert.Equal(sold ? 50 + price : 50, S.gs.gold);
            Assert.Equal(sold ? emote : -5, S.gs.previousSaleMoods[10, 0]);
            if (emote == 3) Assert.True(sold);
            NoErrors();
        }

        [Fact]
        public void PriceEdit_HoldsSalesForTimeVar()
        {
            Play(11);
            PutForSale(12);
            // Retyping the price holds sales. 0.9 s later the wait is still under timeVar, after
            // 1.1 s it has passed, and the next sale records the new price of 10.
            Run("wait 3", "type PriceInput 10");
            Assert.True(S.sales.timeSinceFocus < S.gs.timeVar);
            Run("wait 0.9");
            Assert.True(S.sales.timeSinceFocus < S.gs.timeVar);
            Run("wait 0.2");
            Assert.True(S.sales.timeSinceFocus > S.gs.timeVar);
            Assert.True(WaitUntil(() => S.gs.itemsSold == 1, 60));
            Assert.Equal(10, S.gs.previousSalePrices[10, 0]);
            NoErrors();
        }
    }
}
