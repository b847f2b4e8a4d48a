using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using Android.App;
using AndroidBingo.Controls;
using AndroidBingo.UI;
using BingoServer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AndroidBingo.Tests
{
    /// <summary>
    /// Test helper: starts the game as the program does (the stand-in's launch of MainActivity, and
    /// its destroy when the game ends) on one game thread shared by all tests (MonoGame keeps to the
    /// thread it started on), with the game server stand-in on this machine, and runs test steps
    /// inside the game loop.
    /// </summary>
    sealed class GameHost : IDisposable
    {
        static readonly BlockingCollection<Action> gameThreadWork = new BlockingCollection<Action>();
        static readonly StringWriter output = new StringWriter();
        static readonly Type threading = typeof(Microsoft.Xna.Framework.Game).Assembly.GetType("Microsoft.Xna.Framework.Threading");
        static readonly MethodInfo blockOnUIThread = threading.GetMethod("BlockOnUIThread", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public, new[] { typeof(Action) });
        static readonly List<object> endedGames = new List<object>();
        public static readonly string DataDir = Path.Combine(Path.GetTempPath(), "bingo-tests-" + Environment.ProcessId);

        static GameHost()
        {
            // Saved settings and downloads go to a folder of this run; the user's data folder does
            // not exist yet, as in a fresh home.
            Directory.CreateDirectory(DataDir);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(DataDir, "data"));
            Environment.SetEnvironmentVariable("BINGO_STORAGE", Path.Combine(DataDir, "storage"));
            Console.SetOut(TextWriter.Synchronized(output));
            Thread gameThread = new Thread(() => { foreach (var work in gameThreadWork.GetConsumingEnumerable()) work(); });
            gameThread.IsBackground = true;
            gameThread.Start();
        }

        public readonly MainActivity Activity = new MainActivity();
        public readonly Game1 Game;
        public readonly GameServer Server;
        readonly Task finished;
        readonly int outputStart;

        public GameHost(bool withServer = true, string input = "", Dictionary<string, string> serverSettings = null)
        {
            Console.SetIn(new StringReader(input));
            outputStart = output.GetStringBuilder().Length;
            if (withServer)
            {
                var settings = new Dictionary<string, string> { { "port", "19157" }, { "log", "False" }, { "accounts", Path.Combine(DataDir, "accounts-" + Guid.NewGuid() + ".txt") } };
                File.Copy(Path.Combine(AppContext.BaseDirectory, "accounts.txt"), settings["accounts"]);
                foreach (var kv in serverSettings ?? new Dictionary<string, string>())
                    settings[kv.Key] = kv.Value;
                Server = new GameServer(settings);
                Server.Start();
            }
            var done = new TaskCompletionSource();
            finished = done.Task;
            gameThreadWork.Add(() =>
            {
                // MonoGame's UI thread is the one the game runs on, whichever thread touched it first.
                threading.GetField("_mainThreadId", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, Environment.CurrentManagedThreadId);
                // Ended games are kept: finalized, an old game's window and GL context go while
                // another game draws, and the X error ends the run (Game.Dispose would end the sound).
                try { Android.App.Activity.Launch(Activity); } finally { Android.App.Activity.Destroy(Activity); endedGames.Add(Get(Activity, "g")); done.SetResult(); }
            });
            Game = (Game1)WaitFor(() => Get(Activity, "g"));
            WaitUntil(() => Get(Game, "manager") != null);
        }

        /// <summary>
        /// What the program has printed since this host started (dialogs, opened addresses).
        /// </summary>
        public string Output { get { lock (Console.Out) return output.ToString().Substring(outputStart); } }

        static object WaitFor(Func<object> value, int seconds = 30)
        {
            for (var end = DateTime.Now.AddSeconds(seconds); DateTime.Now < end; Thread.Sleep(20))
            {
                object v = value();
                if (v != null)
                    return v;
            }
            throw new TimeoutException();
        }

        /// <summary>
        /// Runs a step inside the game loop and returns its result.
        /// </summary>
        public T OnGame<T>(Func<T> step)
        {
            T result = default(T);
            Exception error = null;
            var call = Task.Run(() => blockOnUIThread.Invoke(null, new object[] { new Action(() => { try { result = step(); } catch (Exception e) { error = e; } }) }));
            if (!call.Wait(TimeSpan.FromSeconds(30)))
                throw new TimeoutException("the game loop did not run the step");
            if (error != null)
                throw error;
            return result;
        }

        public void OnGame(Action step)
        {
            OnGame<object>(() => { step(); return null; });
        }

        public void WaitUntil(Func<bool> condition, int seconds = 30)
        {
            WaitFor(() => OnGame(condition) ? (object)true : null, seconds);
        }

        public void WaitForOutput(string text, int seconds = 30)
        {
            WaitFor(() => Output.Contains(text) ? (object)true : null, seconds);
        }

        public static object Get(object o, string field)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f != null)
                    return f.GetValue(o);
            }
            throw new MissingFieldException(o.GetType().Name, field);
        }

        public static T Get<T>(object o, string field)
        {
            return (T)Get(o, field);
        }

        /// <summary>
        /// Taps an enabled control: raises its click as its Update does on release.
        /// </summary>
        public void Click(Control control)
        {
            OnGame(() =>
            {
                Assert.True(control.IsEnabled, control.GetType().Name + " is disabled");
                for (Type t = control.GetType(); t != null; t = t.BaseType)
                    foreach (var name in new[] { "MouseClick", "mouseClickEventDele" })
                    {
                        FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                        if (f != null && f.GetValue(control) != null)
                        {
                            ((Delegate)f.GetValue(control)).DynamicInvoke(control, null);
                            return;
                        }
                    }
                throw new InvalidOperationException("no click handler");
            });
        }

        /// <summary>
        /// Chooses "This machine" on the server list and waits for the version check's answer.
        /// </summary>
        public LoginWindow ConnectLocal()
        {
            var serverSelectWin = Get<ServerSelectWindow>(Game, "serverSelectWin");
            Click(OnGame(() => serverSelectWin.Controls.OfType<ServerInfoPnl>().Single(r => r.ServerName == "local")));
            var loginWin = Get<LoginWindow>(Game, "loginWin");
            WaitUntil(() => Get<bool>(loginWin, "isConnected") && !RWConnection.IsWaiting);
            return loginWin;
        }

        public void LogIn(string id, string pwd)
        {
            var loginWin = ConnectLocal();
            OnGame(() =>
            {
                Get<TextBox>(loginWin, "txtId").SetTypedText(id);
                Get<TextBox>(loginWin, "txtPwd").SetTypedText(pwd);
            });
            Click(Get<Control>(loginWin, "btnLogin"));
        }

        /// <summary>
        /// Logs in and enters room n; returns once the room's first frame (wallet, boards, profit)
        /// has run.
        /// </summary>
        public Manager EnterRoom(string id, string pwd, int n)
        {
            LogIn(id, pwd);
            Assert.True(Get<bool>(Game, "isInLobby"));
            var selectWin = Get<SelectWindow>(Game, "selectWin");
            Click(OnGame(() => selectWin.Controls.OfType<ServerEntry>().Single(r => r.Num == n)));
            var manager = Get<Manager>(Game, "manager");
            WaitUntil(() => Get<bool>(Game, "isInRoom") && !manager.IsFirstGame);
            return manager;
        }

        public void Dispose()
        {
            try
            {
                if (!finished.IsCompleted)
                {
                    OnGame(() => Game.QuitGame());
                    finished.Wait(TimeSpan.FromSeconds(30));
                }
            }
            finally
            {
                if (Server != null)
                    Server.Dispose();
            }
        }

        /// <summary>
        /// Whether the launch (MainActivity.OnCreate, which runs the game) returns within the time.
        /// </summary>
        public bool Ends(int milliseconds)
        {
            return finished.Wait(milliseconds);
        }

        /// <summary>
        /// Waits until the stand-in UI thread has run its queued work and what that work queued
        /// (e.g. a dialog and its reading of the typed line).
        /// </summary>
        public void WaitForUiThread()
        {
            var done = new ManualResetEventSlim();
            Android.App.Activity.PostToUiThread(() => Android.App.Activity.PostToUiThread(done.Set));
            Assert.True(done.Wait(TimeSpan.FromSeconds(30)));
        }

        /// <summary>
        /// Enters room n and moves the whole wallet into play with the wallet window's OK.
        /// </summary>
        public Manager EnterWithWallet(string id, string pwd, int n)
        {
            var manager = EnterRoom(id, pwd, n);
            var walWin = Get<Window>(manager, "walWin");
            WaitUntil(() => walWin.IsEnabled);
            Click(Get<Control>(walWin, "btnOk"));
            return manager;
        }

        /// <summary>
        /// A button of the game screen's button panel: "jugar" (Play), "extra", "auto", "wallet", ...
        /// </summary>
        public static MainButton Button(Manager manager, string name)
        {
            return Get<Dictionary<string, MainButton>>(Get(manager, "btnPnl"), "btnDic")[name];
        }

        /// <summary>
        /// Waits until ball number `order` has settled, item drops are shown and Play is on again.
        /// </summary>
        public void WaitSettled(Manager manager, int order)
        {
            WaitUntil(() => Get<int>(manager, "order") == order && Get<BallPanel[]>(manager, "ballPnlArr")[order - 1].IsEndRotation
                && manager.IsAbleNext() && Button(manager, "jugar").IsEnabled && Get<List<int>>(manager, "pendingBoxDropList").Count == 0
                && !Get<ShowItemMainPanel>(manager, "showItemMainPnl").IsDropShowing, 60);
        }

        /// <summary>
        /// Presses Play and waits until the 45 balls are out.
        /// </summary>
        public void PlayTo45(Manager manager)
        {
            Click(Button(manager, "jugar"));
            WaitSettled(manager, 45);
        }

        /// <summary>
        /// The player's line in the accounts file the server writes.
        /// </summary>
        public string Account(string id)
        {
            return File.ReadAllLines(Get<string>(Server, "accountsPath")).Single(l => l.StartsWith(id + "|"));
        }
    }
}
