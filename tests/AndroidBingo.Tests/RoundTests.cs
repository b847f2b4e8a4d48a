/*
 * Plays whole rounds against the host's seeded server and checks the stake, the marks on the
 * cards, the profit, the price of extras, dead balls and auto-play starting the next round. Money
 * is checked both on the manager and in the server's account line. The last two tests run without
 * a server. One drives a MiniBoardPnl directly on the game thread. The other draws a Line into a
 * 40 × 40 render target and reads its pixels back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using AndroidBingo.Controls;
using AndroidBingo.UI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace AndroidBingo.Tests
{
    /// <summary>
    /// Rounds against the server stand-in. Its seed makes the cards and balls the same each run:
    /// with seed 1 the first round has no extras and pays, with seed 2 it has extras.
    /// </summary>
    public class RoundTests
    {
        /// <summary>
        /// Builds the server settings from the seed and the comma-separated extra prices, with one
        /// price by default.
        /// </summary>
        static Dictionary<string, string> Seed(int seed, string extraPrices = "1")
        {
            return new Dictionary<string, string> { { "seed", seed.ToString() }, { "extraPrices", extraPrices } };
        }

        [Fact]
        public void StakeIsTakenFromTheBonusFirst()
        {
            using (var host = new GameHost())
            {
                // Room 8: 4 boards at 2 is 8, more than demo's bonus of 5.
                var manager = host.EnterWithWallet("demo", "demo123", 8);
                host.Click(GameHost.Button(manager, "jugar"));
                // The stake of 8 takes all 5 of the bonus first, then the remaining 3 from credit:
                // 100 − 3 = 97.
                Assert.Equal(0m, manager.Bonus);
                Assert.Equal(97m, manager.Credit);
                Assert.StartsWith("demo|demo123|97|0|", host.Account("demo"));
            }
        }

        [Fact]
        public void ARoundTakesTheStakeMarksTheCardsAndAddsTheProfit()
        {
            using (var host = new GameHost(serverSettings: Seed(1)))
            {
                var manager = host.EnterWithWallet("demo", "demo123", 0);
                host.PlayTo45(manager);
                // Room 0 stakes 4 × 0.1 = 0.4 from the bonus, so the 105 in play drops to 104.6
                // before any profit is paid.
                Assert.Equal(104.6m, manager.Credit + manager.Bonus);
                var balls = GameHost.Get<int[]>(manager, "ballNumArr").Take(45).ToList();
                // The first 45 drawn balls must be 45 different numbers from 1 to 75.
                Assert.Equal(45, balls.Where(b => b >= 1 && b <= 75).Distinct().Count());
                var boards = GameHost.Get<BoardPanel[]>(manager, "boardPnlArr");
                foreach (var number in boards.SelectMany(b => GameHost.Get<NumberPanel[,]>(b, "numPnlArr").Cast<NumberPanel>()))
                    Assert.Equal(balls.Contains(number.Number), number.IsChecked);
                decimal profit = boards.Sum(b => b.TotalProfit);
                Assert.True(profit > 0);

                host.Click(GameHost.Button(manager, "jugar"));
                Assert.True(manager.IsReset);
                Assert.Equal(104.6m + profit, manager.Credit + manager.Bonus);
                // On the server, the profit goes to credit and the bonus stays at 5 − 0.4 = 4.6.
                Assert.StartsWith("demo|demo123|" + (100 + profit).ToString(CultureInfo.InvariantCulture) + "|4.6|", host.Account("demo"));
            }
        }

        [Fact]
        public void ExtrasCostTheLastPriceSentAndTheRoundEndsWithDeadBalls()
        {
            using (var host = new GameHost(serverSettings: Seed(2, "1,2,3")))
            {
                var manager = host.EnterWithWallet("demo", "demo123", 0);
                host.PlayTo45(manager);
                // The 46th ball costs 0.1 and the 47th costs 0.2, the first two of the server's
                // three prices.
                foreach (var (order, price) in new[] { (46, 0.1m), (47, 0.2m) })
                {
                    decimal money = manager.Credit + manager.Bonus;
                    host.Click(GameHost.Button(manager, "extra"));
                    host.WaitSettled(manager, order);
                    Assert.Equal(money - price, manager.Credit + manager.Bonus);
                }
                // The server's prices 1, 2 and 3 read back as 0.1, 0.2 and 0.3 in room 0.
                Assert.Equal(new[] { 0.1m, 0.2m, 0.3m }, Enumerable.Range(0, manager.CountExtraPriceList()).Select(manager.GetExtraPrice));

                host.Click(GameHost.Button(manager, "jugar"));
                var ballPnls = GameHost.Get<BallPanel[]>(manager, "ballPnlArr");
                // Ending the round after two extras leaves 45 + 2 = 47 live balls; the rest are
                // shown dead.
                Assert.Equal(47, ballPnls.Count(b => !b.IsDead));
                var numbers = ballPnls.Select(b => b.Number).ToList();
                // The ball panels still carry 60 different numbers from 1 to 75, live and dead
                // together.
                Assert.Equal(60, numbers.Where(n => n >= 1 && n <= 75).Distinct().Count());
            }
        }

        [Fact]
        public void AutoPlayBuysTheChosenExtrasAndStartsTheNextRound()
        {
            using (var host = new GameHost(serverSettings: Seed(2)))
            {
                var manager = host.EnterWithWallet("demo", "demo123", 0);
                host.Click(GameHost.Button(manager, "autoOption"));
                var autoWin = GameHost.Get<AutoWindow>(manager, "autoWin");
                host.OnGame(() =>
                {
                    var slCntExtra = GameHost.Get<Slider>(autoWin, "slCntExtra");
                    // The extras slider is set to 2 and its moved handler run so the window takes
                    // the new value.
                    slCntExtra.SetThumbLoc(2);
                    slCntExtra.OnThumbMoved(null);
                    GameHost.Get<CheckBox>(autoWin, "chkAutoJugar").IsChecked = true;
                });
                host.Click(GameHost.Get<Control>(autoWin, "btnOk"));
                host.Click(GameHost.Button(manager, "auto"));

                // Round 1 (it has extras) ends by itself after 2 extras, and round 2 starts.
                host.WaitUntil(() => GameHost.Get<int>(manager, "order") == 47, 60);
                host.WaitUntil(() => manager.IsReset);
                Assert.Equal(47, GameHost.Get<BallPanel[]>(manager, "ballPnlArr").Count(b => !b.IsDead));
                // The next round has started once the manager is no longer reset and balls are
                // being drawn again.
                host.WaitUntil(() => !manager.IsReset && GameHost.Get<int>(manager, "order") > 0);
            }
        }

        [Fact]
        public void ANewRoundEndsTheShapeBoardsWinFlash()
        {
            using (var host = new GameHost(withServer: false))
            {
                host.OnGame(() =>
                {
                    var miniBoardPnl = new MiniBoardPnl(GameHost.Get<Dictionary<string, Texture2D>>(host.Game, "dicImage"), GameHost.Get<Dictionary<string, SpriteFont>>(host.Game, "dicFont"), GameHost.Get<Dictionary<int, Color>>(host.Game, "dicColor"));
                    miniBoardPnl.IsStarted = true;
                    miniBoardPnl.SetSelectedShape(5);
                    miniBoardPnl.HasStar = true;
                    // One update with 150 ms elapsed, on a started board with shape 5 and a star,
                    // switches the board's blink on.
                    miniBoardPnl.Update(Rectangle.Empty, new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(150)));
                    Assert.True(GameHost.Get<bool>(miniBoardPnl, "isBlinkBoard"));
                    // Reset, as at the start of a new round, must switch the blink off.
                    miniBoardPnl.Reset();
                    Assert.False(GameHost.Get<bool>(miniBoardPnl, "isBlinkBoard"));
                });
            }
        }

        [Fact]
        public void ALineToAPointBelowIsDrawnDownToIt()
        {
            using (var host = new GameHost(withServer: false))
            {
                var pixels = host.OnGame(() =>
                {
                    var device = host.Game.GraphicsDevice;
                    var line = new Line(GameHost.Get<Dictionary<string, Texture2D>>(host.Game, "dicImage"), GameHost.Get<Dictionary<int, Color>>(host.Game, "dicColor"));
                    line.ContentLoad();
                    var target = new RenderTarget2D(device, 40, 40);
                    var batch = new SpriteBatch(device);
                    device.SetRenderTarget(target);
                    device.Clear(Color.Transparent);
                    batch.Begin();
                    // Draws a vertical line from (10, 5) down to (10, 35).
                    line.DrawLine(batch, new Vector2(10, 5), new Vector2(10, 35), 0, 0f);
                    batch.End();
                    device.SetRenderTarget(null);
                    var data = new Color[40 * 40];
                    target.GetData(data);
                    return data;
                });
                // Pixels are stored row by row, so index 30 * 40 + 8 is row 30, column 8.
                Assert.NotEqual(0, pixels[30 * 40 + 8].A); // near the end point
                Assert.Equal(0, pixels[6 * 40 + 30].A); // right of the start point
            }
        }
    }
}
