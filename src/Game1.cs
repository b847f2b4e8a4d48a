using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Android.Views;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using AndroidBingo.Controls;
using AndroidBingo.UI;

namespace AndroidBingo
{
    /// <summary>
    /// Starts everything: loads the content, draws each screen on a 1024 x 600 canvas scaled to the
    /// device, and applies the game server's replies and pushes to the screens.
    /// </summary>
    class Game1 : Game
    {
        public static Action<string> OpenWebPage;
        public static event Action<string, int> OpenMsgBox;
        public static event Action<string, string> OpenMsgBox2;
        public static int Width = 1024;
        public static int Height = 600;
        public static string Version = "1.0.0";
        public static string EnvLanguage = "en";
        public static string NewVersion;
        public static string UpdateUrl;
        /// <summary>
        /// 0 = no text box holds the cursor, otherwise the hash code of the box that does.
        /// </summary>
        public static int TextCursor;

        /// <summary>
        /// The version check found a newer version; MainActivity starts the download.
        /// </summary>
        public event Action UpdateVersion;

        /// <summary>
        /// Saved settings (language, remembered ID): one small file in the user's data folder.
        /// </summary>
        static readonly string SettingsPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData, System.Environment.SpecialFolderOption.Create), "AndroidBingo", "settings.txt");
        Dictionary<string, string> settings = new Dictionary<string, string>();

        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        Rectangle mouseRect;

        Dictionary<string, Texture2D> dicImage = new Dictionary<string, Texture2D>();
        Dictionary<string, SpriteFont> dicFont = new Dictionary<string, SpriteFont>();
        Dictionary<string, Texture2D[]> dicVideo = new Dictionary<string, Texture2D[]>();
        Dictionary<int, Rectangle> dicNumber = new Dictionary<int, Rectangle>();
        Dictionary<int, Rectangle> dicBallNums = new Dictionary<int, Rectangle>();
        Dictionary<int, Rectangle> dicCenterBallNums = new Dictionary<int, Rectangle>();
        Dictionary<int, Color> dicColor = new Dictionary<int, Color>();
        Dictionary<string, Hashtable> dicSound = new Dictionary<string, Hashtable>();

        ServerSelectWindow serverSelectWin;
        LoginWindow loginWin;
        SelectWindow selectWin;
        SelectModeWindow selectModeWin;
        Manager manager;
        bool isConnectPending;
        bool isConnected;
        bool isInLobby;
        bool isInRoom;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = MainActivity.ScreenWidth;
            graphics.PreferredBackBufferHeight = MainActivity.ScreenHeight;
            Content.RootDirectory = "Content";
            IsMouseVisible = true;
            // The language must be known before any control is built: constructors translate.
            if (File.Exists(SettingsPath))
                foreach (var line in File.ReadAllLines(SettingsPath).Where(l => l.Contains('=')))
                    settings[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
            if (settings.ContainsKey("lang"))
                EnvLanguage = settings["lang"];
            if (Services.GetService(typeof(View)) == null)
                Services.AddService(typeof(View), new View(this));
        }

        /// <summary>
        /// Shows a message box on the activity's UI thread.
        /// </summary>
        public static void MsgBox(string msg)
        {
            Game.Activity.RunOnUiThread(() => { if (OpenMsgBox != null) OpenMsgBox(msg, 0); });
        }

        static void MsgBox2(string msg, string btnMsg)
        {
            Game.Activity.RunOnUiThread(() => { if (OpenMsgBox2 != null) OpenMsgBox2(msg, btnMsg); });
        }

        public void QuitGame()
        {
            RWConnection.Close();
            Exit();
        }

        void SaveSettings()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(SettingsPath));
            File.WriteAllLines(SettingsPath, settings.Select(kv => kv.Key + "=" + kv.Value));
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            string root = Path.Combine(AppContext.BaseDirectory, Content.RootDirectory);

            #region Font, Image, Video, Sound
            foreach (var name in new[] { "arial8", "arial10", "arial11", "arial16", "arial20", "comicSansMs18", "impact22", "impact24" })
                dicFont[name] = Content.Load<SpriteFont>("Fonts/" + name);
            foreach (var file in Directory.GetFiles(Path.Combine(root, "Images"), "*.png"))
                dicImage[Path.GetFileNameWithoutExtension(file)] = LoadTexture("Images/" + Path.GetFileName(file));
            foreach (var dir in Directory.GetDirectories(Path.Combine(root, "Video")))
                dicVideo[Path.GetFileName(dir)] = Enumerable.Range(0, Directory.GetFiles(dir, "*.png").Length)
                    .Select(i => LoadTexture("Video/" + Path.GetFileName(dir) + "/" + i + ".png")).ToArray();
            foreach (var dir in Directory.GetDirectories(Path.Combine(root, "Sounds")))
            {
                Hashtable ht = new Hashtable();
                foreach (var file in Directory.GetFiles(dir, "*.wav"))
                    using (var stream = TitleContainer.OpenStream(Path.Combine(Content.RootDirectory, "Sounds", Path.GetFileName(dir), Path.GetFileName(file))))
                        ht[Path.GetFileNameWithoutExtension(file)] = SoundEffect.FromStream(stream).CreateInstance();
                dicSound[Path.GetFileName(dir)] = ht;
            }
            #endregion

            #region Number sheets, shape colours
            for (int i = 0; i <= 75; i++)
            {
                dicNumber[i] = new Rectangle(i % 10 * 54, i / 10 * 40, 54, 40);
                dicBallNums[i] = new Rectangle(i % 10 * 39, i / 10 * 39, 39, 39);
                dicCenterBallNums[i] = new Rectangle(i % 10 * 138, i / 10 * 138, 138, 138);
            }
            Color[] colors = { Color.Red, Color.Orange, Color.Yellow, Color.LimeGreen, Color.Cyan, Color.DodgerBlue, Color.BlueViolet,
                               Color.Magenta, Color.HotPink, Color.Gold, Color.SpringGreen, Color.Coral, Color.Turquoise, Color.White };
            for (int i = 0; i < colors.Length; i++)
                dicColor[i] = colors[i];
            #endregion

            #region Screens
            serverSelectWin = new ServerSelectWindow(dicImage, dicFont);
            serverSelectWin.LoadContent();
            int order = 0;
            using (var reader = new StreamReader(TitleContainer.OpenStream(Path.Combine(Content.RootDirectory, "servers.txt"))))
                for (string line = reader.ReadLine(); line != null; line = reader.ReadLine())
                {
                    // name|title|host|port
                    string[] f = line.Split('|');
                    if (f.Length == 4)
                        serverSelectWin.AddServerList(f[0], f[1], f[2], int.Parse(f[3]), order++);
                }
            serverSelectWin.StartLocation = AndroidBingo.Controls.Window.WindowLocation.Center;
            serverSelectWin.CloseWindow += (s, e) => isConnectPending = true;

            loginWin = new LoginWindow(dicImage, dicFont);
            loginWin.Quit += (s, e) => QuitGame();
            loginWin.LoadContent();
            loginWin.StartLocation = AndroidBingo.Controls.Window.WindowLocation.Center;
            if (settings.ContainsKey("id"))
            {
                loginWin.Id = settings["id"];
                loginWin.IsSaveIdChecked = true;
            }

            selectWin = new SelectWindow(dicImage, dicFont);
            selectWin.LoadContent();
            selectWin.StartLocation = AndroidBingo.Controls.Window.WindowLocation.Center;

            manager = new Manager(dicImage, dicFont, dicNumber, dicBallNums, dicColor, dicCenterBallNums, dicVideo, dicSound["BGs"], dicSound["Effects"], dicSound["Items"], dicSound["Situations"], dicSound["Thunder"], dicSound["Dolemi"], dicSound["Etc"]);
            manager.SetBoardPnl();
            selectModeWin = new SelectModeWindow(dicImage, dicFont, dicSound["Etc"]);
            selectModeWin.Priority = 0.88f;
            selectModeWin.IsEnabled = false;
            selectModeWin.LoadContent();
            selectModeWin.SelectedLang = EnvLanguage;
            selectModeWin.Save += (s, e) =>
            {
                // The language takes effect at the next start.
                settings["lang"] = selectModeWin.SelectedLang;
                SaveSettings();
            };
            selectModeWin.OpenMsgBox += msg => MsgBox2(msg, Translation.Trans("OK"));
            selectModeWin.CloseSelectModeWin += () => selectModeWin.IsEnabled = false;
            manager.Controls.Add(selectModeWin);
            manager.LoadContent();
            manager.CloseGame += (s, e) => QuitGame();
            manager.OpenSelectWindow += (s, e) =>
            {
                isInRoom = false;
                isInLobby = true;
                selectWin.IsEnabled = true;
            };
            manager.SetFullScreen += (s, e) =>
            {
                graphics.IsFullScreen = e.Flag;
                graphics.ApplyChanges();
            };
            #endregion
        }

        Texture2D LoadTexture(string name)
        {
            using (var stream = TitleContainer.OpenStream(Path.Combine(Content.RootDirectory, name)))
                return Texture2D.FromStream(GraphicsDevice, stream);
        }

        protected override void Update(GameTime gameTime)
        {
            Manager.isActiveGame = IsActive;

            #region Touch, mouse -> canvas
            TouchCollection touches = TouchPanel.GetState();
            InputTouch.IsPressed = touches.Any(t => t.State == TouchLocationState.Pressed || t.State == TouchLocationState.Moved);
            InputTouch.IsReleased = !InputTouch.IsPressed;
            // A touch also moves the mouse, so the last point stays on the release frame.
            Point p = touches.Count > 0 ? touches[0].Position.ToPoint() : Mouse.GetState().Position;
            mouseRect = new Rectangle(p.X * Width / GraphicsDevice.PresentationParameters.BackBufferWidth,
                                      p.Y * Height / GraphicsDevice.PresentationParameters.BackBufferHeight, 1, 1);
            #endregion

            if (isConnectPending)
            {
                isConnectPending = false;
                try
                {
                    RWConnection.Connect(UserInfo.ServerHost, UserInfo.Port, Dispatch);
                    isConnected = true;
                    loginWin.IsEnabled = true;
                }
                catch (Exception e)
                {
                    // The server list stays open so another server can be chosen.
                    MsgBox(UserInfo.ServerName + " (" + UserInfo.ServerHost + ":" + UserInfo.Port + ")\r\n" + e.Message);
                    serverSelectWin.IsEnabled = true;
                }
            }

            if (serverSelectWin.IsEnabled)
                serverSelectWin.Update(mouseRect, gameTime);
            else if (isInRoom)
            {
                manager.Update(mouseRect, gameTime);
                selectModeWin.Update(mouseRect, gameTime);
            }
            else if (isInLobby)
                selectWin.Update(mouseRect, gameTime);
            else if (isConnected)
                loginWin.Update(mouseRect, gameTime);

            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            spriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.AlphaBlend, null, null, null, null,
                Matrix.CreateScale(GraphicsDevice.PresentationParameters.BackBufferWidth / (float)Width, GraphicsDevice.PresentationParameters.BackBufferHeight / (float)Height, 1f));
            if (serverSelectWin.IsEnabled)
                serverSelectWin.Draw(spriteBatch);
            else if (isInRoom)
                manager.Draw(spriteBatch);
            else if (isInLobby)
                selectWin.Draw(spriteBatch);
            else if (isConnected)
                loginWin.Draw(spriteBatch);
            spriteBatch.End();

            base.Draw(gameTime);
        }

        static decimal Dec(string s)
        {
            return decimal.Parse(s, CultureInfo.InvariantCulture);
        }

        static int[] Ints(string s)
        {
            return s.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
        }

        /// <summary>
        /// Applies one message of the game server. It runs on the receive thread while the game
        /// thread waits in BWrite, so nothing here may send a request that waits.
        /// </summary>
        void Dispatch(string msg)
        {
            string[] f = msg.Split('$');
            switch (f[0])
            {
                case "lgVer":
                    if (f[1] == "update")
                    {
                        NewVersion = f[2];
                        UpdateUrl = f[3];
                        if (UpdateVersion != null)
                            Game.Activity.RunOnUiThread(UpdateVersion);
                    }
                    else
                    {
                        UserInfo.AbleGuest = bool.Parse(f[2]);
                        loginWin.SetBtnGuest(UserInfo.AbleGuest);
                        loginWin.SetNotice(f[3]);
                    }
                    break;
                case "login":
                    if (f[1] == "ok")
                    {
                        UserInfo.Id = f[2];
                        UserInfo.LoginCode = f[3];
                        UserInfo.AbleDailyBonus = bool.Parse(f[4]);
                        loginWin.IsLogin = true;
                        if (loginWin.IsSaveIdChecked)
                            settings["id"] = loginWin.Id;
                        else
                            settings.Remove("id");
                        SaveSettings();
                        isInLobby = true;
                        selectWin.IsEnabled = true;
                    }
                    else
                    {
                        if (f[1] == "denied")
                            MsgBox(Translation.Trans("Your ip ({0}) is denied.", new[] { f[2] }) + "\r\n" +
                                   Translation.Trans("(You have tried to access more than {0} times with an invalid password)", new[] { f[3] }) + "\r\n" +
                                   Translation.Trans("You can access after {0} hours.", new[] { f[4] }));
                        else
                            MsgBox(Translation.Trans("Please try again."));
                        loginWin.SetEnableLoginBtn(true);
                    }
                    break;
                case "createGuest":
                    if (f[1] == "success")
                        loginWin.SetGuest(f[2], f[3]);
                    loginWin.SetResultMsg(f[1], f[4]);
                    break;
                case "room":
                    selectWin.SetServInfo(int.Parse(f[1]), Dec(f[2]), int.Parse(f[3]), int.Parse(f[4]), f[5], bool.Parse(f[6]));
                    break;
                case "enterRoom":
                    if (f[1] == "ok")
                    {
                        isInLobby = false;
                        selectWin.IsEnabled = false;
                        manager.SetBet(Dec(f[3]));
                        manager.MaxCntLine = int.Parse(f[4]);
                        manager.JackpotAmt = Dec(f[5]);
                        manager.SetJackpotMode(bool.Parse(f[6]));
                        manager.SetBtnDailyBonus(UserInfo.AbleDailyBonus);
                        manager.SetStartItem(Ints(f[7]).ToList());
                        manager.IsFirstGame = true;
                        isInRoom = true;
                    }
                    else
                        MsgBox("Room " + (int.Parse(f[2]) + 1) + ": " + f[1]);
                    break;
                case "refresh":
                    UserInfo.AbleDailyBonus = bool.Parse(f[1]);
                    manager.SetBtnDailyBonus(UserInfo.AbleDailyBonus);
                    break;
                case "getMainCredit":
                    manager.StartWalletWindow(Dec(f[1]), Dec(f[2]));
                    break;
                case "setMainCredit":
                    manager.Credit = Dec(f[1]);
                    manager.Bonus = Dec(f[2]);
                    break;
                case "getDailyBonus":
                    UserInfo.AbleDailyBonus = false;
                    manager.SetBtnDailyBonus(false);
                    manager.Bonus = Dec(f[4]);
                    manager.NoticeMsg(Translation.Trans("If you have less than {1} bonus, you can receive bonus (+ {0}) once each day.", new[] { f[2], f[3] }), 3000);
                    break;
                case "failCnt":
                    manager.SetCpnLeftCnt(f[1]);
                    manager.SetCpnEnabled(bool.Parse(f[2]));
                    break;
                case "coupon":
                    manager.SetCpnResult(f[1]);
                    manager.ClearTxtCoupon();
                    manager.SetCpnLeftCnt(f[2]);
                    manager.SetCpnEnabled(bool.Parse(f[3]));
                    manager.Credit = Dec(f[4]);
                    manager.Bonus = Dec(f[5]);
                    break;
                case "boardNum":
                    manager.SetBoardNumbers(f.Skip(1).Take(4).Select(Ints).ToArray());
                    break;
                case "ballNum":
                    int[] balls = new int[100];
                    Ints(f[1]).CopyTo(balls, 0);
                    manager.SetBall45(balls);
                    manager.RandomShape(int.Parse(f[2]));
                    manager.AddExtraPriceList(Dec(f[3]));
                    break;
                case "extra":
                    manager.SetBallExtra(int.Parse(f[1]));
                    manager.AddExtraPriceList(Dec(f[2]));
                    break;
                case "selectItem":
                    manager.SetBallExtra(int.Parse(f[1]));
                    break;
                case "moneyItem":
                    manager.PlusMoney = Dec(f[1]);
                    break;
                case "multiItem":
                    manager.Multi = int.Parse(f[1]);
                    manager.MultiSpinCnt = int.Parse(f[2]);
                    manager.MultiDefMoney = Dec(f[3]);
                    break;
                case "freeRollCnt":
                    manager.FreeRollCnt = int.Parse(f[1]);
                    break;
                case "itemDrop":
                case "dropDoremi":
                    if (int.Parse(f[1]) >= 0)
                        manager.SetPendingItem(int.Parse(f[1]));
                    break;
                case "deadBall":
                    manager.SetDeadBall(Ints(f[1]));
                    break;
                case "bingoJack":
                    manager.GetJackpot = Dec(f[1]);
                    break;
                case "jackpot":
                    manager.JackpotAmt = Dec(f[1]);
                    break;
                case "jpMode":
                    manager.SetJackpotMode(bool.Parse(f[1]));
                    break;
                case "notice":
                    manager.NoticeMsg(f[2], int.Parse(f[1]));
                    break;
            }
        }
    }
}
