/*
 * Drives the game through GameHost to check what the phone itself handles. Each test starts a
 * host, clicks controls or runs calls on the game thread through OnGame, then checks the host's
 * Output text, control state or files. Static state the tests change is restored in finally blocks
 * so later tests start from the usual values: the settings file, Game1.EnvLanguage and the WebSite
 * URLs. The update test serves the download from a local HttpListener. A second host then connects
 * with the listener gone, to reach the failure path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Android.Widget;
using AndroidBingo.Controls;
using AndroidBingo.UI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace AndroidBingo.Tests
{
    /// <summary>
    /// What the phone itself handles: text input dialog, message boxes and the saved language, Back,
    /// web pages and the update download.
    /// </summary>
    public class PhoneTests
    {
        [Fact]
        public void TappedTextBoxTakesTheTypedLineUpToItsMaxChar_CancelLeavesIt()
        {
            // The host's input holds one 19-character line for the next dialog. The ID box keeps
            // only its first 15 characters, its limit.
            using (var host = new GameHost(input: "averyveryverylongid\n"))
            {
                var loginWin = host.ConnectLocal();
                var txtId = GameHost.Get<TextBox>(loginWin, "txtId");
                var txtPwd = GameHost.Get<TextBox>(loginWin, "txtPwd");
                host.Click(txtId);
                host.WaitUntil(() => txtId.Text == "averyveryverylo");
                Assert.Contains("[Dialog] ID", host.Output);

                // The password box gets its text directly on the game thread. The input's only
                // line was already used by the ID dialog, so the password dialog is expected to
                // end without a line and leave "secret" in place.
                host.OnGame(() => txtPwd.SetTypedText("secret"));
                host.Click(txtPwd);
                host.WaitForOutput("[Dialog] Password");
                // The text is read only after the UI thread has caught up, so the dialog is done
                // with the box first.
                host.WaitForUiThread();
                Assert.Equal("secret", host.OnGame(() => txtPwd.Text));
            }
        }

        [Fact]
        public void LanguageSaveShowsItsMessageBox_NextStartIsInThatLanguage()
        {
            // SettingsPath is a private static field of Game1. Its current contents, or null when
            // no file exists, are kept so the finally block can put the file back as it was.
            string settingsPath = (string)typeof(Game1).GetField("SettingsPath", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            string settings = File.Exists(settingsPath) ? File.ReadAllText(settingsPath) : null;
            try
            {
                using (var host = new GameHost())
                {
                    var manager = host.EnterRoom("demo", "demo123", 0);
                    host.Click(GameHost.Button(manager, "cashier&option"));
                    host.Click(GameHost.Get<Control>(GameHost.Get(manager, "optionWin"), "btnLang"));
                    var selectModeWin = GameHost.Get<SelectModeWindow>(host.Game, "selectModeWin");
                    host.OnGame(() => selectModeWin.SelectedLang = "es");
                    host.Click(GameHost.Get<Control>(selectModeWin, "btnSave"));
                    host.WaitForOutput("Has been saved.");
                    // The pattern needs a dialog header line, then the saved message, then an OK
                    // button before any other bracketed item.
                    Assert.Matches(@"\[Dialog\]\r?\nHas been saved\.[^\[]*\[OK\]", host.Output);
                }
                // A second host with no server stands for the next start and reads the language
                // the first host saved.
                using (var host = new GameHost(withServer: false))
                {
                    Assert.Equal("es", Game1.EnvLanguage);
                    Assert.Equal("CREAR CUENTA", GameHost.Get<LabelButton>(GameHost.Get(host.Game, "loginWin"), "lBtnSignUp").Text);
                }
            }
            finally
            {
                // Null means the test created the file, so it is deleted; otherwise the earlier
                // text is written back.
                if (settings == null)
                    File.Delete(settingsPath);
                else
                    File.WriteAllText(settingsPath, settings);
                // EnvLanguage is static, so it is set back to English for the tests that follow.
                Game1.EnvLanguage = "en";
            }
        }

        [Fact]
        public void BackTwiceWithinASecondQuitsTheGame()
        {
            using (var host = new GameHost(withServer: false))
            {
                // Back is the Escape key in the game window.
                MethodInfo keyDown = typeof(GameWindow).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic);
                // OnKeyDown is non-public, so each press invokes it by reflection on the game
                // thread with an Escape key event.
                Action back = () => host.OnGame(() => keyDown.Invoke(host.Game.Window, new object[] { new InputKeyEventArgs(Keys.Escape) }));
                Thread.Sleep(1000); // a press in the activity's first second already counts as the second
                back();
                // The first press opens the one-second window. Waiting 1100 ms lets the window run
                // out without the game ending.
                Assert.False(host.Ends(1100));
                back();
                // This press comes more than a second after the first, so it counts as a new first
                // press. The 300 ms wait shows the game still running.
                Assert.False(host.Ends(300));
                back();
                // The third press comes about 300 ms after the second, inside one second, so the
                // game is expected to end within 10 s.
                Assert.True(host.Ends(10000));
                // The ended activity took its handlers off the static events.
                foreach (var name in new[] { "OpenWebPage", "OpenMsgBox", "OpenMsgBox2" })
                    Assert.Null(typeof(Game1).GetField(name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(null));
                // OpenInputDialog is a non-public static on TextBox, checked the same way as the
                // Game1 events.
                Assert.Null(typeof(TextBox).GetField("OpenInputDialog", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null));
            }
        }

        [Fact]
        public void LinksAndOptionButtonsOpenTheirWebPages()
        {
            // Only the charge URL's value is saved, and the finally block writes that value into
            // all three.
            string page = WebSite.ChargeUrl;
            WebSite.ChargeUrl = "http://charge.example/";
            WebSite.CouponUrl = "http://coupon.example/";
            WebSite.WithdrawalUrl = "http://withdrawal.example/";
            try
            {
                using (var host = new GameHost())
                {
                    var manager = host.EnterRoom("demo", "demo123", 0);
                    var loginWin = GameHost.Get<LoginWindow>(host.Game, "loginWin");
                    foreach (var link in new[] { "lBtnSignUp", "lBtnFindId", "lBtnFindPwd" })
                        host.Click(GameHost.Get<Control>(loginWin, link));
                    host.Click(GameHost.Button(manager, "cashier&option"));
                    var optionWin = GameHost.Get<Window>(manager, "optionWin");
                    foreach (var text in new[] { "Buy", "Withdrawal", "Coupon" })
                        host.Click(host.OnGame(() => optionWin.Controls.OfType<MainButton>().Single(b => b.Text == text)));

                    string login = "ActionView http://games.example/?Id=demo&Kind=Bingo&LCode=" + UserInfo.LoginCode + "&ServName=local&Target=http://";
                    // Only output lines starting with ActionView are compared, in click order: the
                    // three login links, then Buy, Withdrawal and Coupon.
                    Assert.Equal(new[] {
                        "ActionView http://games.example/CreateUser.aspx?lang=en",
                        "ActionView http://games.example/FindId.aspx",
                        "ActionView http://games.example/FindPwd.aspx",
                        login + "charge.example/", login + "withdrawal.example/", login + "coupon.example/" },
                        host.Output.Split(Environment.NewLine).Where(l => l.StartsWith("ActionView")));
                }
            }
            finally
            {
                WebSite.ChargeUrl = WebSite.CouponUrl = WebSite.WithdrawalUrl = page;
            }
        }

        [Fact]
        public void NewerVersionDownloadsTheUpdateShowingProgress_ThenAsksToInstallIt()
        {
            // 3072 random bytes are 3 KB, which gives the expected progress text "3 KB / 3 KB".
            // The fixed seed makes the same bytes on each run.
            var apk = new byte[3072];
            new Random(5).NextBytes(apk);
            // Binding a listener to port 0 takes a free loopback port. The port is released again
            // so HttpListener can take it.
            var freePort = new TcpListener(IPAddress.Loopback, 0);
            freePort.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)freePort.LocalEndpoint).Port + "/";
            freePort.Stop();
            using (var http = new HttpListener())
            {
                http.Prefixes.Add(url);
                http.Start();
                // Answers exactly one request with the whole file and a matching length. It
                // returns the requested path for the check below.
                var served = http.GetContextAsync().ContinueWith(t =>
                {
                    t.Result.Response.ContentLength64 = apk.Length;
                    t.Result.Response.OutputStream.Write(apk);
                    t.Result.Response.Close();
                    return t.Result.Request.Url.AbsolutePath;
                });
                // The server settings announce version 1.0.1 with this update address, which the
                // client is expected to treat as newer.
                using (var host = new GameHost(serverSettings: new Dictionary<string, string> { { "version", "1.0.1" }, { "updateUrl", url } }))
                {
                    host.ConnectLocal();
                    string file = Path.Combine(Environment.GetEnvironmentVariable("BINGO_STORAGE"), "Download", "com.elrotix.bingo.apk");
                    // The install step shows as an ActionView of the downloaded file's URI with
                    // the Android package MIME type.
                    host.WaitForOutput("ActionView " + new Uri(file).AbsoluteUri + " application/vnd.android.package-archive");
                    // The file name is appended to the update URL, so the path asked for is
                    // /com.elrotix.bingo.apk.
                    Assert.Equal("/com.elrotix.bingo.apk", served.Result);
                    Assert.Equal(apk, File.ReadAllBytes(file));
                    var progress = ((BingoUpdater)Android.App.Activity.Front).FindViewById<TextView>(Resource.Id.TextView01);
                    host.WaitUntil(() => progress.Text == "Downloading... 3 KB / 3 KB");
                }
            }
            // Nothing serves the update now: the update screen says the download failed.
            using (var host = new GameHost(serverSettings: new Dictionary<string, string> { { "version", "1.0.1" }, { "updateUrl", url } }))
            {
                // The earlier updater may still be the front activity. The wait therefore needs a
                // different one whose text reports the failure.
                var previousFront = Android.App.Activity.Front;
                host.ConnectLocal();
                host.WaitUntil(() => Android.App.Activity.Front != previousFront && ((BingoUpdater)Android.App.Activity.Front).FindViewById<TextView>(Resource.Id.TextView01).Text.StartsWith("Download failed: "));
            }
        }
    }
}
