/*
 * Checks the lobby and the room screen between rounds against the server the host starts. It
 * covers room tiles and entering a room, the wallet window, board dealing, open and closed boards,
 * and the option window's daily bonus and refresh. Each test enters through host helpers, reads
 * private fields by name with GameHost.Get and runs control calls on the game thread through
 * OnGame. The client's Credit and Bonus are compared with the server's account line, whose fields
 * start name|password|credit|bonus.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using AndroidBingo.Controls;
using AndroidBingo.UI;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace AndroidBingo.Tests
{
    /// <summary>
    /// The lobby and the game screen between rounds: rooms, wallet, boards, option window.
    /// </summary>
    public class RoomTests
    {
        [Fact]
        public void RoomTilesShowTheServersRoomsAndEnteringOneBringsItsBet()
        {
            using (var host = new GameHost())
            {
                // Room 4's tile must show its bet multiplier and jackpot. Entering the room must
                // copy the same 0.5 and 250 into the manager and every board.
                var manager = host.EnterRoom("demo", "demo123", 4);
                var tile = host.OnGame(() => GameHost.Get<SelectWindow>(host.Game, "selectWin").Controls.OfType<ServerEntry>().Single(r => r.Num == 4));
                Assert.Equal("X 0.5", GameHost.Get<Label>(tile, "lblBet").Text);
                Assert.Equal("250", GameHost.Get<Label>(tile, "lblJPAmt").Text);
                // The server tells the lobby that one player is in the room now.
                host.WaitUntil(() => GameHost.Get<Label>(tile, "lblCntUser").Text == "1 / 20");

                Assert.False(GameHost.Get<bool>(host.Game, "isInLobby"));
                Assert.Equal(0.5m, manager.Bet);
                Assert.All(GameHost.Get<BoardPanel[]>(manager, "boardPnlArr"), b => Assert.Equal(0.5m, b.Bet));
                Assert.Equal(250m, manager.JackpotAmt);
            }
        }

        [Fact]
        public void RoomTilesPutInPlaceOfTheOthersEnterTheirRoom()
        {
            using (var host = new GameHost())
            {
                host.LogIn("demo", "demo123");
                var selectWin = GameHost.Get<SelectWindow>(host.Game, "selectWin");
                var tiles = host.OnGame(() =>
                {
                    // Twelve new tiles, numbered 0 to 11, are built from the game's own image and
                    // font dictionaries to replace the server's tiles.
                    var newTiles = Enumerable.Range(0, 12).Select(n => new ServerEntry(GameHost.Get<Dictionary<string, Texture2D>>(host.Game, "dicImage"), GameHost.Get<Dictionary<string, SpriteFont>>(host.Game, "dicFont"), n)).ToList();
                    // Each tile's content is loaded and the tile enabled, so a click on it can be
                    // handled.
                    newTiles.ForEach(t => { t.LoadContent(); t.IsEnabled = true; });
                    selectWin.SetServerEntry(newTiles);
                    return newTiles;
                });
                // The window must hold exactly these tile objects, in the same order.
                Assert.Equal(tiles, host.OnGame(() => selectWin.Controls.OfType<ServerEntry>().ToList()));
                // Tile index 4 has Num 4, the room with bet 0.5 in the first test.
                host.Click(tiles[4]);
                host.WaitUntil(() => GameHost.Get<bool>(host.Game, "isInRoom"));
                Assert.Equal(0.5m, GameHost.Get<Manager>(host.Game, "manager").Bet);
            }
        }

        [Fact]
        public void WalletOkPutsTheChosenCreditAndTheBonusInPlay()
        {
            using (var host = new GameHost())
            {
                var manager = host.EnterRoom("demo", "demo123", 0);
                var walWin = GameHost.Get<WalletWindow>(manager, "walWin");
                host.WaitUntil(() => walWin.IsEnabled);
                // Before OK, nothing is in play.
                Assert.Equal(0m, manager.Credit + manager.Bonus);

                // The game thread's culture is saved so it can be put back after the click,
                // whatever happens.
                var culture = host.OnGame(() => CultureInfo.CurrentCulture);
                host.OnGame(() =>
                {
                    // The player, on a phone in Spanish (',' for decimals), drags the credit slider
                    // to 40.5 of the 100 in the wallet.
                    CultureInfo.CurrentCulture = new CultureInfo("es-ES");
                    var slCredit = GameHost.Get<Slider>(walWin, "slCredit");
                    slCredit.SetThumbLoc(40.5m);
                    slCredit.OnThumbMoved(null);
                });
                try
                {
                    host.Click(GameHost.Get<Control>(walWin, "btnOk"));
                }
                finally
                {
                    host.OnGame(() => CultureInfo.CurrentCulture = culture);
                }
                // Despite the Spanish culture, the message carries a '.' decimal point and two
                // places: 40.5 becomes 40.50, followed by the bonus of 5.
                Assert.Equal("setMainCredit$40.50$5", RWConnection.prevStr);
                Assert.False(walWin.IsEnabled);
                Assert.Equal(40.5m, manager.Credit);
                Assert.Equal(5m, manager.Bonus);
            }
        }

        [Fact]
        public void TappingABoardDealsNewNumbersAndAClosedBoardIsNotStaked()
        {
            using (var host = new GameHost())
            {
                var manager = host.EnterWithWallet("demo", "demo123", 0);
                var boards = GameHost.Get<BoardPanel[]>(manager, "boardPnlArr");
                // Reads every board's cells row by row. Cast on a 2D array walks row 0 first, so
                // flat index i lies in column i % 5.
                Func<int[][]> numbers = () => host.OnGame(() => boards.Select(b => GameHost.Get<NumberPanel[,]>(b, "numPnlArr").Cast<NumberPanel>().Select(n => n.Number).ToArray()).ToArray());
                var before = numbers();
                host.Click(boards[2]);
                var after = numbers();
                for (int b = 0; b < 4; b++)
                {
                    // Tapping board 2 is expected to deal new numbers on all four boards, not only
                    // the tapped one.
                    Assert.NotEqual(before[b], after[b]);
                    // Column c must hold numbers 15c+1 to 15c+15. For example, 37 at index 7
                    // (column 2) gives 37 − 30 = 7, inside 1 to 15.
                    Assert.All(after[b].Select((n, i) => n - 15 * (i % 5)), n => Assert.InRange(n, 1, 15));
                }

                host.Click(GameHost.Get<Control>(boards[0], "lblBtnOpenClose"));
                // With board 0 closed, only three boards are staked.
                Assert.False(boards[0].IsOpened);
                host.Click(GameHost.Button(manager, "jugar"));
                // Three open boards at 0.1, taken from the bonus here and on the server.
                Assert.Equal(4.7m, manager.Bonus);
                // The server's line keeps credit at 100 and the same 4.7 bonus.
                Assert.StartsWith("demo|demo123|100|4.7|", host.Account("demo"));

                // Back to the room list opens every board again, on the server too.
                host.WaitSettled(manager, 45);
                // After the round reaches ball 45, jugar and then apuesta return to the room list,
                // where board 0 must be open again.
                host.Click(GameHost.Button(manager, "jugar"));
                host.Click(GameHost.Button(manager, "apuesta"));
                Assert.True(boards[0].IsOpened);
                var selectWin = GameHost.Get<SelectWindow>(host.Game, "selectWin");
                host.Click(host.OnGame(() => selectWin.Controls.OfType<ServerEntry>().Single(r => r.Num == 0)));
                // The test waits until room 0 is entered again and the manager no longer counts
                // this as its first game.
                host.WaitUntil(() => GameHost.Get<bool>(host.Game, "isInRoom") && !manager.IsFirstGame);
                host.Click(GameHost.Button(manager, "jugar"));
                var account = host.Account("demo").Split('|');
                // With all four boards open, the client's credit plus bonus must equal the
                // server's. The server's values are parsed with the invariant culture since the
                // file writes '.' decimals.
                Assert.Equal(decimal.Parse(account[2], CultureInfo.InvariantCulture) + decimal.Parse(account[3], CultureInfo.InvariantCulture), manager.Credit + manager.Bonus);
            }
        }

        [Fact]
        public void DailyBonusIsPaidOnceAndRefreshRereadsTheAccount()
        {
            using (var host = new GameHost())
            {
                var manager = host.EnterWithWallet("demo", "demo123", 0);
                host.Click(GameHost.Button(manager, "cashier&option"));
                var optionWin = GameHost.Get<OptionWindow>(manager, "optionWin");
                var btnDailyBonus = GameHost.Get<Control>(optionWin, "btnDailyBonus");
                host.Click(btnDailyBonus);
                Assert.Equal("If you have less than 10 bonus, you can receive bonus (+ 5) once each day.", GameHost.Get<MessageWindow>(manager, "msgWin").Msg);
                // The +5 brings the bonus to 10, and the button is disabled after the payout.
                Assert.Equal(10m, manager.Bonus);
                Assert.False(btnDailyBonus.IsEnabled);
                string today = DateTime.Now.ToString("yyyy-MM-dd");
                // The account line records the new bonus and today's date in yyyy-MM-dd form.
                Assert.StartsWith("demo|demo123|100|10|0,2|" + today + "|", host.Account("demo"));

                // The next day, after the bonus was played away (the account changed outside the game).
                string path = GameHost.Get<string>(host.Server, "accountsPath");
                // Rewriting the line sets the bonus to 3 and clears the date, so after Refresh the
                // button is enabled again.
                File.WriteAllText(path, File.ReadAllText(path).Replace("|10|0,2|" + today + "|", "|3|0,2||"));
                host.Click(GameHost.Get<Control>(optionWin, "btnRefresh"));
                Assert.True(btnDailyBonus.IsEnabled);
            }
        }
    }
}
