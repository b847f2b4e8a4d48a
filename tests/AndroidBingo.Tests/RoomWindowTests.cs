/*
 * Checks two room windows. Closing the auto-play window with its X must drop an unsaved tick, and
 * a notice shown after another was closed with OK must stay up for its own time.
 */
using System.Collections.Generic;
using System.Threading;
using AndroidBingo.Controls;
using AndroidBingo.UI;
using Xunit;

namespace AndroidBingo.Tests
{
    /// <summary>
    /// The room's auto-play and notice windows (the option window's Coupon button is in PhoneTests'
    /// web pages test).
    /// </summary>
    public class RoomWindowTests
    {
        [Fact]
        public void AutoPlayTickedThenClosedWithX_IsNotTurnedOnByOkAfterReopening()
        {
            using (var host = new GameHost())
            {
                var manager = host.EnterRoom("demo", "demo123", 0);
                var autoOption = GameHost.Button(manager, "autoOption");
                var autoWin = GameHost.Get<AutoWindow>(manager, "autoWin");
                var chkAutoJugar = GameHost.Get<CheckBox>(autoWin, "chkAutoJugar");
                host.Click(autoOption);
                host.OnGame(() => chkAutoJugar.IsChecked = true); // a tap ticks the box, then raises its click
                host.Click(chkAutoJugar);
                host.Click(GameHost.Get<Control>(autoWin, "iBtnClose"));
                host.Click(autoOption);
                // After reopening, the box is unticked, so the X discarded the change.
                Assert.False(host.OnGame(() => chkAutoJugar.IsChecked));
                host.Click(GameHost.Get<Control>(autoWin, "btnOk"));
                // OK on the reopened window must not turn auto-play on.
                Assert.False(host.OnGame(() => autoWin.IsAutoJugar));
            }
        }

        [Fact]
        public void NoticeAfterOneClosedWithOk_StaysUpForItsOwnTime()
        {
            using (var host = new GameHost())
            {
                var manager = host.EnterRoom("demo", "demo123", 0);
                var msgWin = GameHost.Get<MessageWindow>(manager, "msgWin");
                host.OnGame(() => manager.NoticeMsg("first", 3000));
                // The first notice's time counter must pass 800 before OK closes the notice early.
                host.WaitUntil(() => GameHost.Get<int>(msgWin, "time") > 800);
                host.Click(GameHost.Get<Control>(msgWin, "btnOk"));
                host.OnGame(() => manager.NoticeMsg("second", 1000));
                // 600 ms into the second notice's 1000, the window must still be up, so the first
                // notice's elapsed time is not carried over.
                Thread.Sleep(600);
                Assert.True(host.OnGame(() => msgWin.IsEnabled));
            }
        }
    }
}
