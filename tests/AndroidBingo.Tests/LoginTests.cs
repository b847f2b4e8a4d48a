/*
 * Drives the login window through GameHost against a local game server. Each test creates two
 * hosts one after the other, and each host starts the game afresh, so the second host shows what
 * the first left behind. In the first test that is the saved ID; in the second it is the guest in
 * the shared accounts file. Checks read private fields with GameHost.Get and wait on the program's
 * printed output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using AndroidBingo.Controls;
using AndroidBingo.UI;
using Xunit;

namespace AndroidBingo.Tests
{
    /// <summary>
    /// The login window against the server stand-in: log in, Save ID, guest accounts.
    /// </summary>
    public class LoginTests
    {
        [Fact]
        public void WrongPasswordIsRefusedAndTheSavedIdIsThereAtTheNextStart()
        {
            using (var host = new GameHost())
            {
                host.LogIn("demo", "wrong");
                var loginWin = GameHost.Get<LoginWindow>(host.Game, "loginWin");
                var btnLogin = GameHost.Get<Control>(loginWin, "btnLogin");
                // The refusal appears as printed text, and the login button must be enabled again
                // so the player can retry.
                host.WaitForOutput("Please try again.");
                Assert.True(btnLogin.IsEnabled);
                Assert.False(GameHost.Get<bool>(host.Game, "isInLobby"));

                host.OnGame(() =>
                {
                    // Save ID is checked before the second, correct login so that the ID is kept
                    // for the next start.
                    loginWin.IsSaveIdChecked = true;
                    GameHost.Get<TextBox>(loginWin, "txtPwd").SetTypedText("demo123");
                });
                host.Click(btnLogin);
                Assert.True(GameHost.Get<bool>(host.Game, "isInLobby"));
                Assert.Equal("demo", UserInfo.Id);
            }
            // With no server, the window is only read: its ID and Save ID box come from what the
            // first host stored under this run's data folder.
            using (var host = new GameHost(withServer: false))
            {
                var loginWin = GameHost.Get<LoginWindow>(host.Game, "loginWin");
                Assert.Equal("demo", host.OnGame(() => loginWin.Id));
                Assert.True(loginWin.IsSaveIdChecked);
            }
        }

        [Fact]
        public void GuestIsMadeAndLogsInThenRefusedPastTheAddressLimit()
        {
            // Both servers keep their accounts in the same file, so the second sees the first guest.
            var settings = new Dictionary<string, string> { { "maxGuestsPerIp", "1" }, { "accounts", Path.Combine(GameHost.DataDir, "guests-" + Guid.NewGuid() + ".txt") } };
            using (var host = new GameHost(serverSettings: settings))
            {
                var loginWin = host.ConnectLocal();
                var cgWin = GameHost.Get<CreateGuestWindow>(loginWin, "cgWin");
                host.Click(GameHost.Get<Control>(loginWin, "btnGuest"));
                // In a fresh accounts file the first guest is guest1001, and its file line begins
                // with the password the window shows.
                Assert.Equal("guest1001", cgWin.GuestId);
                Assert.StartsWith("guest1001|" + cgWin.GuestPwd + "|", host.Account("guest1001"));

                host.Click(GameHost.Get<Control>(cgWin, "btnLogin"));
                Assert.True(GameHost.Get<bool>(host.Game, "isInLobby"));
                Assert.Equal("guest1001", UserInfo.Id);
            }
            // The same settings give this server the file that already holds guest1001, so a
            // second guest goes past the limit of one. The result names that limit and ends with
            // the existing guest, and its login button stays disabled.
            using (var host = new GameHost(serverSettings: settings))
            {
                var loginWin = host.ConnectLocal();
                var cgWin = GameHost.Get<CreateGuestWindow>(loginWin, "cgWin");
                host.Click(GameHost.Get<Control>(loginWin, "btnGuest"));
                string result = GameHost.Get<Label>(cgWin, "lblResult").Text;
                Assert.Contains("max 1.", result);
                Assert.EndsWith("\r\nguest1001", result);
                Assert.False(GameHost.Get<Control>(cgWin, "btnLogin").IsEnabled);
            }
        }
    }
}
