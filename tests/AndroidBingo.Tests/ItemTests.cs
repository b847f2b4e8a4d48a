using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xunit;

namespace AndroidBingo.Tests
{
    /// <summary>
    /// Item boxes: won at the green box (dropDoremi), used at ball 45 of a round with extras. The first
    /// round has extras with seeds 2 and 14; with 14 it reaches two count lines, with 2 the next
    /// round has no extras.
    /// </summary>
    public class ItemTests
    {
        static GameHost Host(int seed, params string[] settings)
        {
            var all = new Dictionary<string, string> { { "seed", seed.ToString() } };
            for (int i = 0; i < settings.Length; i += 2)
                all[settings[i]] = settings[i + 1];
            return new GameHost(serverSettings: all);
        }

        /// <summary>
        /// Taps the item box in the slot once the item panel takes taps.
        /// </summary>
        static void UseItem(GameHost host, Manager manager, int slot)
        {
            var button = GameHost.Get<List<ItemButton>>(GameHost.Get(manager, "itemPnl"), "itemBtnList")[slot];
            host.WaitUntil(() => button.IsEnabled);
            host.Click(button);
        }

        [Fact]
        public void AnItemDropsAndEachKindOfItemWorks()
        {
            // A multiplier box drops at the green box; the wheel stops on X2, which doubles the credit item.
            using (var host = Host(14, "roomMaxCntLine", "2", "doremiDropChance", "1", "itemWeights", "0,1,0,0", "multiWeights", "0,1,0,0"))
            {
                var manager = host.EnterWithWallet("demo", "demo123", 0);
                host.PlayTo45(manager);
                var itemPnl = GameHost.Get<ItemPanel>(manager, "itemPnl");
                Assert.Equal(new[] { 0, 2, 1, -1, -1 }, GameHost.Get<List<ItemButton>>(itemPnl, "itemBtnList").Select(b => b.Kind));
                Assert.Contains("|0,2,1|", host.Account("demo"));

                UseItem(host, manager, 2);
                Assert.Equal(2, manager.Multi);
                UseItem(host, manager, 0);
                var itemEventPnl = GameHost.Get<ItemEventPanel>(manager, "itemEventPnl");
                host.WaitUntil(() => itemEventPnl.IsPlusMode, 60);
                host.Click(GameHost.Button(manager, "stop"));
                host.WaitUntil(() => !itemEventPnl.IsShowing);
                Assert.Equal(manager.PlusMoney * 2, itemEventPnl.PlusMoney);

                decimal credit = manager.Credit + GameHost.Get<BoardPanel[]>(manager, "boardPnlArr").Sum(b => b.TotalProfit) + itemEventPnl.PlusMoney;
                host.Click(GameHost.Button(manager, "jugar"));
                Assert.Equal(credit, manager.Credit);
                Assert.StartsWith("demo|demo123|" + credit.ToString("0.####", CultureInfo.InvariantCulture) + "|4.6|2|", host.Account("demo"));
            }
            // Select a number: the chosen number is the next ball.
            using (var host = Host(2))
            {
                var manager = host.EnterWithWallet("demo", "demo123", 0);
                host.PlayTo45(manager);
                UseItem(host, manager, 1);
                var board = GameHost.Get<BoardPanel[]>(manager, "boardPnlArr")[0];
                var number = GameHost.Get<NumberPanel[,]>(board, "numPnlArr").Cast<NumberPanel>().First(n => !n.IsChecked && !n.IsPreBingo);
                host.WaitUntil(() => number.IsSelectMode);
                host.Click(number);
                Assert.Equal(number.Number, GameHost.Get<int[]>(manager, "ballNumArr")[45]);
                Assert.True(number.IsChecked);
            }
            // One free roll: the game ends the round and plays one more that takes no stake.
            using (var host = Host(2, "freeRollMin", "1", "freeRollMax", "1"))
            {
                var manager = host.EnterWithWallet("bob", "bob123", 0);
                host.PlayTo45(manager);
                Assert.Equal(29.6m, manager.Bonus);
                UseItem(host, manager, 1);
                host.WaitUntil(() => manager.IsRollMode && !manager.IsReset && GameHost.Get<int>(manager, "order") < 45);
                host.WaitUntil(() => !manager.IsRollMode && manager.IsReset, 60);
                Assert.Equal(29.6m, manager.Bonus);
                Assert.Equal("29.6", host.Account("bob").Split('|')[3]);
            }
        }

        [Fact]
        public void UsingABoxLeftOfAMarkedMultiplierBoxMovesTheMarkWithIt()
        {
            var itemPnl = new ItemPanel(null, null, (kind, slot) => true);
            itemPnl.SetStartItem(new List<int> { 1, 0, 1 });
            itemPnl.Remove(0); // the multiplier: the other multiplier box, now in slot 1, is marked
            itemPnl.Remove(0); // the credit box left of it
            var buttons = GameHost.Get<List<ItemButton>>(itemPnl, "itemBtnList");
            Assert.Equal(new[] { 1, -1, -1, -1, -1 }, buttons.Select(b => b.Kind));
            Assert.Equal(new[] { true, false, false, false, false }, buttons.Select(b => b.HasMulti));
        }
    }
}
