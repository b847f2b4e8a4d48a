/*
 * Runs one bingo game on an 800×600 panel: it builds four board panels, sixty ball panels, the
 * center and sword panels, the item panels and the popup windows, and adds them to the inherited
 * Controls list. A round starts in KeyJugar, which charges the bet, calls ClearRound and writes a
 * ballNum request through RWConnection.BWrite. After that, Update places one ball from ballNumArr
 * per timer tick through SetBall up to 45 balls. From 45 on, extra balls are bought through
 * KeyExtra, BuyExtra or OpenCenter up to 60, and EndRound settles credit and makes the game ready
 * again. Ball numbers, extra prices and item drops come in through SetBall45, SetBallExtra,
 * AddExtraPriceList and SetPendingItem, which lock the shared collections; Update consumes them on
 * the game loop. SetBoardPnl must run before any method that walks boardPnlArr, since that array
 * starts with four null entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using AndroidBingo.UI;
using AndroidBingo.Controls;

namespace AndroidBingo
{
    /// <summary>
    /// 기존에 만들어두었던 TextBox를 적용하기 위한 GamePanel 상속
    /// </summary>
    class Manager : GamePanel
    {
        #region 델리게이트, 이벤트
        
        /// <summary>
        /// 게임 종료 버튼이 눌렸을 때 발생하는 이벤트
        /// </summary>
        public event EventHandler CloseGame;
        /// <summary>
        /// Raises CloseGame with this Manager as sender; with no handler attached it does nothing.
        /// </summary>
        public virtual void OnCloseGame(EventArgs e)
        {
            if (CloseGame != null)
                CloseGame(this, e);
        }

        /// <summary>
        /// 열려 있는 모든 웹페이지의 버튼 클릭을 막기 위해서 Game1에 등록해놓은 델리게이트
        /// </summary>
        public event EventHandler OpenSelectWindow;

        /// <summary>
        /// Each handler is kept in setFullScreenEventDele and, when optionWin exists, also attached
        /// to optionWin.SetFullScreen, so the option window can raise it directly; remove undoes
        /// both.
        /// </summary>
        public event EventHandler<BooleanEventArgs> SetFullScreen
        {
            add
            {
                this.setFullScreenEventDele += value;
                if (optionWin != null) optionWin.SetFullScreen += value;
            }

            remove
            {
                this.setFullScreenEventDele -= value;
                if (optionWin != null) optionWin.SetFullScreen -= value;
            }
        }
        /// <summary>
        /// Holds the SetFullScreen subscribers next to the copies attached to optionWin.
        /// </summary>
        private EventHandler<BooleanEventArgs> setFullScreenEventDele;

        #endregion
        public static bool isActiveGame = false;

        /// <summary>
        /// Jackpot won this round; CalcCredit and CallCompareProfit add it to the round's profit,
        /// and CalcCredit sets it back to 0.
        /// </summary>
        public decimal GetJackpot { get; set; }
        /// <summary>
        /// The setter drops the fraction with Math.Truncate, toward zero: 1234.99 is stored as 1234
        /// and -2.5 as -2. Draw shows this stored value in the header.
        /// </summary>
        public decimal JackpotAmt
        {
            get { return jackpotAmt; }
            set { jackpotAmt = Math.Truncate(value); }
        }
        /// <summary>
        /// Cash balance. Bets and extra prices are taken from Bonus first by UpdateBonus, and only
        /// the remainder is subtracted here.
        /// </summary>
        public decimal Credit { get; set; }
        public decimal Bonus { get; set; }
        /// <summary>
        /// Shown as Profit in Draw and zeroed by CalcCredit at the end of each round.
        /// </summary>
        public decimal MainProfit { get; set; }
        public decimal Bet { get; set; }
        /// <summary>
        /// FreeRollCnt, PlusMoney, MultiDefMoney, MultiSpinCnt and Multi are set from outside;
        /// UseItem reads them right after its item requests and passes them on to
        /// itemEventPnl.SetEvent.
        /// </summary>
        public int FreeRollCnt { get; set; }
        public decimal PlusMoney { get; set; }
        public decimal MultiDefMoney { get; set; }
        public int MultiSpinCnt { get; set; }
        public int Multi { get; set; }
        /// <summary>
        /// Read-only in practice: the getter forwards to itemEventPnl and the setter discards the
        /// value, as does IsRollMode's below.
        /// </summary>
        public bool IsSelectMode
        {
            get { return itemEventPnl.IsSelectMode; }
            set { }
        }
        public bool IsRollMode
        {
            get { return itemEventPnl.IsRollMode; }
            set { }
        }
        /// <summary>
        /// Line count at which SetCountLine marks the green box and stops counting further lines.
        /// </summary>
        public int MaxCntLine { get; set; }

        private decimal jackpotAmt;
        private SpriteFont impact24;
        private CenterBallPnl cBallPnl;
        private CenterPnl centerPnl;
        /// <summary>
        /// Index of the next ball slot, from 0 to 60. SetBall fills slot order and then increments
        /// it, 45 closes the main draw, 60 is the last extra, and EndRound sets it back to 0.
        /// </summary>
        private int order;
        /// <summary>
        /// Lines counted this round by SetCountLine; ClearRound sets it back to 0.
        /// </summary>
        private int cntLine;

        /// <summary>
        /// List안의 레퀴라로 Extra비용 세팅
        /// </summary>
        private List<decimal> extraPriceList = new List<decimal>();
        /// <summary>
        /// Holds four boards, all null until SetBoardPnl creates them.
        /// </summary>
        private BoardPanel[] boardPnlArr = new BoardPanel[4];
        /// <summary>
        /// 배경판
        /// </summary>
        private BackPanel bPnl;
        /// <summary>
        /// Slots 0–44 are the main draw, which falls down into rows; slots 45–59 are extras, which
        /// rise into the top-center grid. SetWalls and BallMove both depend on this split.
        /// </summary>
        private BallPanel[] ballPnlArr = new BallPanel[60];
        private SwordPnl swordPnl;

        private UI.WalletWindow walWin;
        private UI.CouponWindow cpnWin;
        private UI.ChargeWindow chargeWin;
        private UI.OptionWindow optionWin;
        private UI.MessageWindow msgWin;
        private UI.AutoWindow autoWin;

        private MiniBoardPnl miniBoardPnl;
        private ItemPanel itemPnl;
        private ItemEventPanel itemEventPnl;
        private ShowItemMainPanel showItemMainPnl;
        private ButtonPanel btnPnl;

        /// <summary>
        /// Handed to ButtonPanel. Each key names a button and maps to its click handler; "extra2"
        /// and the center panel share OpenCenter.
        /// </summary>
        private Dictionary<string, MouseEventHandler> mouseClickDeleDic = new Dictionary<string, MouseEventHandler>();
        /// <summary>
        /// Milliseconds that time must exceed before Update places the next ball. It is normally
        /// 50; SetCountLine raises it to 500 for one ball, and Update sets it back to 50 when it
        /// places that ball.
        /// </summary>
        private int timeToNextBall = 50;
        /// <summary>
        /// Milliseconds between animation steps in BallMove.
        /// </summary>
        private int millisecondsPerPos = 15;
        /// <summary>
        /// Pixels per step for falling, rising and rightward moves: 3 × 20 = 60.
        /// </summary>
        private float movingPx = 3 * 20f;
        /// <summary>
        /// Final spots of the fifteen extra slots 45–59, filled by SetExtraBallPos and used by
        /// SetDeadBall.
        /// </summary>
        private Vector2[] extraPos = new Vector2[15];
        /// <summary>
        /// Ball numbers (order + 1) at which each line was counted; CallDoremiDrop sends them
        /// joined with '/'.
        /// </summary>
        private List<int> doremiOrderList = new List<int>();
        /// <summary>
        /// Queue of item kinds. SetPendingItem adds to it under a lock, Update takes one per frame
        /// while no drop is showing, and EndRound replaces it with an empty list.
        /// </summary>
        private List<int> pendingBoxDropList = new List<int>();
        /// <summary>
        /// One timer shared by all balls. The first ball that moves in a frame sets it back to 0,
        /// so at most one ball takes a step per frame.
        /// </summary>
        private int timeSinceLastPos = 0;

        private Texture2D bg1;
        private Texture2D bgFrame;
        private Texture2D backCenter;
        private Hashtable htSoundBGs;
        private Hashtable htSoundEffects;
        private Hashtable htSoundItems;
        private Hashtable htSoundSituations;
        private Hashtable htSoundThunder;
        private Hashtable htSoundDolemi;
        private Hashtable htSoundEtc;
        private Dictionary<string, Texture2D> dicImage;
        private Dictionary<string, SpriteFont> dicFont;
        private Dictionary<int, Rectangle> dicNumber;
        private Dictionary<int, Color> dicColor;
        private Dictionary<string, Texture2D[]> dicVideo;
        /// <summary>
        /// Ball numbers for the round, indexed by order. SetBall45 replaces the whole array,
        /// SetBallExtra writes single slots, and GetBallNum reads them, each under a lock.
        /// </summary>
        private int[] ballNumArr = new int[100];
        /// <summary>
        /// The order saved when an extra or a selected ball is requested; OpenCenter and BuyExtra
        /// pass it to CallExtraBall.
        /// </summary>
        private int nowOrder;
        private Random rnd = new Random();
        /// <summary>
        /// Set once cntLine reaches MaxCntLine; after that SetCountLine ignores further lines until
        /// ClearRound.
        /// </summary>
        private bool hasGreenBox = false;
        /// <summary>
        /// True from a round's start in KeyJugar until EndRound; only then does Update run the ball
        /// timer and BallMove.
        /// </summary>
        private bool isBegin = false;
        /// <summary>
        /// Sent as the last field of the ballNum request.
        /// </summary>
        private int testCnt = 0;
        /// <summary>
        /// Makes the startup wallet request in Update run only once.
        /// </summary>
        private bool isOpenWalletWin = false;
        /// <summary>
        /// Setting Location recomputes the wall rectangles of all sixty balls, because SetWalls
        /// builds them from Pos.
        /// </summary>
        public Vector2 Location { get { return base.Location; } set { base.Location = value; for (int i = 0; i < ballPnlArr.Length; i++) SetWalls(i); } }
        /// <summary>
        /// Set at ball 45 when an opened board has an extra shape. It allows extra purchases, items
        /// and the dead-ball request, and it lasts past EndRound until the next ClearRound.
        /// </summary>
        private bool hasExtra = false;
        /// <summary>
        /// Toggled by SetAuto; while set, Update buys extras and starts rounds without clicks.
        /// </summary>
        private bool isAuto = false;
        private bool isAutoBall;
        /// <summary>
        /// While true, KeyJugar starts rounds without deducting the bet.
        /// </summary>
        public bool IsFreeze
        {
            get;
            set;
        }
        private KeyboardState prevKeyboardState = new KeyboardState();
        /// <summary>
        /// Milliseconds since a round with extras ended; in auto mode Update starts the next round
        /// once it passes 2000.
        /// </summary>
        private int timeToShowDeadBall;
        /// <summary>
        /// DoFreeRoll's guard, so that each finished free roll lowers RollCnt only once.
        /// </summary>
        private bool isMinus = false;
        /// <summary>
        /// True between EndRound and the next KeyJugar start; several handlers act only while it is
        /// set.
        /// </summary>
        public bool IsReset
        {
            get;
            set;
        }
        /// <summary>
        /// DoFreeRoll's flag that the first free roll has been launched.
        /// </summary>
        private bool launch = false;
        /// <summary>
        /// Milliseconds since the last ball was placed, compared with timeToNextBall.
        /// </summary>
        private int time = 0;
        private int rollCnt = 0;

        /// <summary>
        /// Stores the shared texture, font and sound tables, builds every child panel and window,
        /// sets their priorities and adds them to Controls. Boards are created later by
        /// SetBoardPnl.
        /// </summary>
        public Manager(Dictionary<string, Texture2D> dicImage, Dictionary<string, SpriteFont> dicFont, Dictionary<int, Rectangle> dicNumber, Dictionary<int, Rectangle> dicBallNums, Dictionary<int, Color> dicColor, Dictionary<int, Rectangle> dicCenterBallNums, Dictionary<string, Texture2D[]> dicVideo, Hashtable htSoundBGs, Hashtable htSoundEffects, Hashtable htSoundItems, Hashtable htSoundSituations, Hashtable htSoundThunder, Hashtable htSoundDolemi, Hashtable htSoundEtc)
        {
            this.dicImage = dicImage;
            this.dicFont = dicFont;
            this.dicNumber = dicNumber;
            this.dicColor = dicColor;
            this.dicVideo = dicVideo;
            this.htSoundBGs = htSoundBGs;
            this.htSoundEffects = htSoundEffects;
            this.htSoundItems = htSoundItems;
            this.htSoundSituations = htSoundSituations;
            this.htSoundThunder = htSoundThunder;
            this.htSoundDolemi = htSoundDolemi;
            this.htSoundEtc = htSoundEtc;

            bPnl = new BackPanel(dicImage);

            #region Ball
            for (int i = 0; i < ballPnlArr.Length; i++)
            {
                // Walls are set right away from the current Pos; a later change of Location runs
                // SetWalls again.
                ballPnlArr[i] = new BallPanel(dicBallNums, dicImage);

                SetWalls(i);
            }
            #endregion

            cBallPnl = new CenterBallPnl(dicCenterBallNums, dicImage);
            cBallPnl.Location = new Vector2(330.25f, 213);

            // CenterPnl gets IsShowingSomeEvent and SetBtnEnable as callbacks, so it can ask
            // whether an event is blocking it and switch buttons.
            centerPnl = new CenterPnl(dicImage, dicFont, new IsShowCenterBallHandler(IsShowingSomeEvent), new ButtonEnableHandler(SetBtnEnable));
            centerPnl.Location = new Vector2(325, 207);
            centerPnl.MouseClick += new MouseEventHandler(OpenCenter);

            #region Window
            walWin = new UI.WalletWindow(dicImage, dicFont);
            // The popup windows start disabled and are opened later by their handlers.
            walWin.IsFront = true;
            walWin.Priority = 0.87f;
            walWin.IsPopUp = true;
            walWin.IsEnabled = false;

            cpnWin = new UI.CouponWindow(dicImage, dicFont, htSoundEtc);
            cpnWin.IsFront = true;
            cpnWin.Priority = 0.86f;
            cpnWin.IsPopUp = true;
            cpnWin.IsEnabled = false;

            autoWin = new UI.AutoWindow(dicImage, dicFont);
            autoWin.Location = new Vector2(200, 50);
            autoWin.IsEnabled = false;

            msgWin = new UI.MessageWindow(dicImage, dicFont, htSoundEtc);
            msgWin.IsEnabled = false;

            optionWin = new UI.OptionWindow(dicImage, dicFont);
            optionWin.StopSound += new EventHandler(OptionWin_StopSound);
            optionWin.OpenCouponWin += new EventHandler(CshWin_OpenCouponWin);
            // Looks up the first SelectModeWindow in Controls and centers it: for a 400×300 window
            // on an 800×600 screen the location is (200, 150). That window is not added in this
            // constructor, so it must be in Controls before this handler runs, or csw is null.
            optionWin.OpenSelectModeWin += () =>
                                           {
                                               UI.SelectModeWindow csw = Controls.Find(delegate(Control ctl) { return ctl is AndroidBingo.UI.SelectModeWindow; }) as AndroidBingo.UI.SelectModeWindow;

                                               csw.Location =
                                                    new Vector2(Game1.Width / 2, Game1.Height / 2) -
                                                    new Vector2(csw.Size.X / 2, csw.Size.Y / 2);

                                               csw.IsEnabled = true;
                                           };
            optionWin.IsEnabled = false;

            chargeWin = new AndroidBingo.UI.ChargeWindow(dicImage, dicFont);
            chargeWin.OpenOption += new EventHandler(ChargeWin_OpenOption);
            chargeWin.IsEnabled = false;
            #endregion
            #region BoardPanel
            miniBoardPnl = new MiniBoardPnl(dicImage, dicFont, dicColor);
            #endregion
            #region ItemPanel
            itemPnl = new ItemPanel(dicImage, dicFont, new UseItemHandler(UseItem));
            itemPnl.Location = new Vector2(597, 40);
            #endregion

            #region ButtonPanel
            mouseClickDeleDic["jugar"] = new MouseEventHandler(KeyJugar);
            mouseClickDeleDic["stop"] = new MouseEventHandler(KeyStop);
            mouseClickDeleDic["extra"] = new MouseEventHandler(KeyExtra);
            mouseClickDeleDic["autoOption"] = new MouseEventHandler(OpenAutoWindow);
            mouseClickDeleDic["auto"] = new MouseEventHandler(SetAuto);
            mouseClickDeleDic["cashier&option"] = new MouseEventHandler(OpenOptionWindow);
            mouseClickDeleDic["wallet"] = new MouseEventHandler(OpenWallet);
            mouseClickDeleDic["apuesta"] = new MouseEventHandler(OpenSelectWin);
            mouseClickDeleDic["extra2"] = new MouseEventHandler(OpenCenter);

            btnPnl = new ButtonPanel(dicImage, dicFont, mouseClickDeleDic);
            // On mobile the buttons sit to the right of the 800-pixel board; otherwise they sit
            // below it at y 478.
            btnPnl.Location = MainActivity.IsMobile ? new Vector2(800f, 0f) : new Vector2(0F, 33 + 445);
            
            #endregion
            showItemMainPnl = new ShowItemMainPanel(dicImage, dicFont, new ButtonEnableHandler(SetBtnEnable));
            itemEventPnl = new ItemEventPanel(dicImage, dicFont, dicVideo, new ButtonEnableHandler(SetBtnEnable), new HasMultiItemBtnHandler(itemPnl.HasMulti), new UpdateHandler(DoFreeRoll));
            swordPnl = new SwordPnl(dicImage, dicVideo);
            swordPnl.Location = new Vector2(290, 0);

            #region Priority
            // Popup windows get 0.8–0.87, above the play panels at 0.2–0.55 and the background at
            // 0.02.
            autoWin.Priority = 0.8f;
            msgWin.Priority = 0.84f;
            optionWin.Priority = 0.82f;
            chargeWin.Priority = 0.83f;
            miniBoardPnl.Priority = 0.2f;
            itemPnl.Priority = 0.2f;
            itemEventPnl.Priority = 0.55f;
            showItemMainPnl.Priority = 0.5f;
            foreach (BallPanel bp in ballPnlArr) bp.Priority = 0.3f;
            cBallPnl.Priority = 0.31f;
            centerPnl.Priority = 0.32f;
            btnPnl.Priority = 0.5f;
            swordPnl.Priority = 0.25f;
            bPnl.Priority = 0.02f;
            #endregion

            #region AddControl
            Controls.Add(walWin);
            Controls.Add(cpnWin);
            Controls.Add(autoWin);
            Controls.Add(msgWin);
            Controls.Add(optionWin);
            Controls.Add(chargeWin);
            Controls.Add(miniBoardPnl);
            Controls.Add(itemPnl);
            // Controls are drawn by Priority; the numbers are set above.
            Controls.AddRange(ballPnlArr);
            Controls.Add(cBallPnl);
            Controls.Add(centerPnl);
            Controls.Add(btnPnl);
            Controls.Add(swordPnl);
            Controls.Add(showItemMainPnl);
            Controls.Add(itemEventPnl);
            Controls.Add(bPnl);
            #endregion

            // Fills extraPos before any dead ball can be placed.
            SetExtraBallPos();
        }
        /// <summary>
        /// Closes the charge window and toggles the option window, which opens it unless it is
        /// already open.
        /// </summary>
        private void ChargeWin_OpenOption(object sender, EventArgs e)
        {
            chargeWin.IsEnabled = false;
            OpenOptionWindow(this, null);
        }
        /// <summary>
        /// When the wallet is closed, this only refreshes and requests the main credit; the window
        /// itself is opened by StartWalletWindow. When the wallet is open, a click closes it.
        /// </summary>
        private void OpenWallet(object sender, MouseEventArgs e)
        {
            if (!walWin.IsEnabled)
            {
                optionWin.BtnRefresh_MouseClick(this, null);
                RWConnection.BWrite("getMainCredit$", true);
            }
            else walWin.IsEnabled = false;
        }
        public void SetCpnLeftCnt(string str) { cpnWin.SetLeftCnt(str); }
        public void SetCpnResult(string str) { cpnWin.SetResult(str); }
        public void SetCpnEnabled(bool pEnabled) { cpnWin.SetEnabled(pEnabled); }
        public void ClearTxtCoupon() { cpnWin.ClearTxtCoupon(); }
        public void SetBtnDailyBonus(bool isEnabled) { optionWin.SetBtnDailyBonus(isEnabled); }
        /// <summary>
        /// Opens the wallet centered, with the credit and bonus sliders ranging from 0 to the given
        /// totals.
        /// </summary>
        public void StartWalletWindow(decimal totalCredit, decimal totalBonus)
        {
            walWin.IsEnabled = true;
            walWin.StartLocation = Window.WindowLocation.Center;
            walWin.SetCreditMinMax(0, totalCredit);
            walWin.SetBonusMinMax(0, totalBonus);
        }
        /// <summary>
        /// Closes the option window and opens the coupon page through Game1.OpenWebPage, with the
        /// user's id, login code and server name as query parameters.
        /// </summary>
        private void CshWin_OpenCouponWin(object sender, EventArgs e)
        {
            optionWin.IsEnabled = false;
            Game1.OpenWebPage.Invoke(WebSite.AutoLoginUrl + "?Id=" + UserInfo.Id + "&Kind=Bingo&LCode=" + UserInfo.LoginCode + "&ServName=" + UserInfo.ServerName + "&Target=" + WebSite.CouponUrl);
        }
        private void OptionWin_StopSound(object sender, EventArgs e)
        {
            StopAllSound();
        }
        /// <summary>
        /// Works only between rounds, when IsReset is true. It silences all sound, clears round
        /// state, resets the auto window and the auto button, reopens all four boards, and then
        /// raises OpenSelectWindow.
        /// </summary>
        public void OpenSelectWin(object sender, MouseEventArgs e)
        {
            if (IsReset)
            {
                StopAllSound();
                ClearRound();
                autoWin.Reset();
                if (isAuto)
                    btnPnl.ResetAuto();
                foreach (var bp in boardPnlArr)
                    bp.IsOpened = true;
                OnOpenSelectWindow(null);
            }
        }
        public void OnOpenSelectWindow(MouseEventArgs e)
        {
            if (this.OpenSelectWindow != null)
                this.OpenSelectWindow(this, null);
        }
        /// <summary>
        /// Lays out five rows of three. Within a row, j = 0, 1, 2 gives (j+2)%3 = 2, 0, 1, so x =
        /// 343, 421, 382: left, right, then middle. Rows sit at y 12, 51, 90, 129 and 168, matching
        /// the up walls in SetWalls.
        /// </summary>
        private void SetExtraBallPos()
        {
            int cnt = 0;
            for (int i = 0; i < 5; i++)
                for (int j = 0; j < 3; j++)
                {
                    extraPos[cnt] = new Vector2(33 + 388 - 39 * ((j + 2) % 3), 12 + 39 * i);
                    cnt++;
                }
        }
        /// <summary>
        /// Pins the option window to the top-left and toggles it.
        /// </summary>
        public void OpenOptionWindow(object sender, MouseEventArgs e)
        {
            optionWin.Location = new Vector2(0, 0);
            optionWin.IsEnabled = optionWin.IsEnabled ? false : true;
        }
        /// <summary>
        /// Toggles auto, then tries to re-enable the extra button and, between draws (order 0 or 45
        /// and above), the jugar button; SetBtnEnable still applies its own checks. A MainButton
        /// sender is colored red while auto is on; the startup call passes null and skips the
        /// color.
        /// </summary>
        private void SetAuto(object sender, MouseEventArgs e)
        {
            isAuto = !isAuto;
            SetBtnEnable("extra", true);
            if (order == 0 || order >= 45)
                SetBtnEnable("jugar", true);
            if (sender is MainButton)
                ((MainButton)sender).FontColor = isAuto ? Color.Red : Color.White;
        }
        private void OpenAutoWindow(object sender, MouseEventArgs e)
        {
            autoWin.StartLocation = Window.WindowLocation.Center;
            autoWin.IsEnabled = autoWin.IsEnabled ? false : true;
        }
        /// <summary>
        /// Clears the item panel before loading the starting items, so no earlier items remain.
        /// </summary>
        public void SetStartItem(List<int> itemList)
        {
            itemPnl.ClearItem();
            itemPnl.SetStartItem(itemList);
        }
        /// <summary>
        /// Opens the center in two phases. The first click checks roll mode, order 45–59, the extra
        /// and visibility flags, that no drop, event or moving ball is active, and IsAbleNext. It
        /// then charges the latest extra price, requests the extra and sets the slide to 10. Later
        /// clicks add 10 each; at 50, after five clicks in all, the center hides and SetBall places
        /// the ball.
        /// </summary>
        private void OpenCenter(object sender, MouseEventArgs e)
        {
            if (!itemEventPnl.IsRollMode)
            {
                if (!centerPnl.IsOpening)
                {
                    if (centerPnl.OpenCenterDis == Vector2.Zero && order >= 45 && order < 60 && centerPnl.IsExtra && centerPnl.IsVisible)
                        if (!showItemMainPnl.IsDropShowing && !itemEventPnl.IsShowing && !cBallPnl.IsMove)
                            if (IsAbleNext())
                            {
                                // Bonus is spent before Credit. With Bonus 3 and price 5, Bonus
                                // becomes 0 and Credit drops by 2.
                                if (Credit + Bonus >= GetLastExtraPrice())
                                {
                                    SetBtnEnable("jugar", false);
                                    nowOrder = order;
                                    Credit -= UpdateBonus(GetLastExtraPrice());
                                    CallExtraBall(nowOrder);
                                    centerPnl.IsOpening = true;
                                    centerPnl.OpenCenterDis += new Vector2(10, 0);
                                }
                                else
                                    OpenChargeWindow();
                            }
                }
                else
                {
                    centerPnl.OpenCenterDis += new Vector2(10, 0);
                    if (centerPnl.OpenCenterDis.X >= 50)
                    {
                        centerPnl.IsVisible = false;
                        SetBall(GetBallNum(order));
                        centerPnl.OpenCenterDis = Vector2.Zero;
                        centerPnl.IsOpening = false;
                    }
                }
            }
        }
        /// <summary>
        /// Called back by the boards for each new line on an opened board. Below MaxCntLine it
        /// plays the cue named by the count, slows the next ball to 500 ms, marks the line on the
        /// board and the mini board, and records order + 1. When the count reaches MaxCntLine it
        /// plays cue "8", sets the green box and sends the recorded list with CallDoremiDrop.
        /// </summary>
        private void SetCountLine(int board, Point loc)
        {
            if (boardPnlArr[board].IsOpened)
            {
                if (!hasGreenBox)
                {
                    cntLine++;
                    if (cntLine < MaxCntLine)
                    {
                        PlayDolemiCue(cntLine.ToString());

                        timeToNextBall = 500;
                        boardPnlArr[board].SetCountLineLoc(loc, cntLine, false);
                        miniBoardPnl.SetCountLine(cntLine, false);

                        doremiOrderList.Add(order + 1);
                    }
                    else
                    {
                        PlayDolemiCue("8");
                        hasGreenBox = true;
                        boardPnlArr[board].SetCountLineLoc(loc, cntLine, true);
                        miniBoardPnl.SetCountLine(cntLine, true);

                        doremiOrderList.Add(order + 1);
                        CallDoremiDrop();
                    }
                }
            }
        }
        /// <summary>
        /// 아이템을 사용하면서 아이템 효과를 실행합니다.
        /// </summary>
        /// <param name="kind">아이템 종류</param>
        private bool UseItem(int kind, int itemOrder)
        {
            int cntSpin = 1;
            if (!showItemMainPnl.IsDropShowing)
            {
                if ((itemEventPnl.HasMulti && kind != 1) || !itemEventPnl.HasMulti)
                {
                    if (hasExtra)
                    {
                        CallUseItem(kind, itemOrder);
                        if (kind == 0)
                            CallGetPlusMoney();
                        else if (kind == 1)
                            CallGetMultiNum();
                        else if (kind == 3)
                            CallFreeRollCnt();
                        // The main item show plays only when no multi is active.
                        if (!itemEventPnl.HasMulti)
                            showItemMainPnl.UseItem(kind, PlusMoney, FreeRollCnt);
                        itemEventPnl.SetEvent(kind, PlusMoney, Multi, cntSpin, FreeRollCnt, itemPnl.GetHasOtherItem(), MultiDefMoney, MultiSpinCnt);
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Disabling always goes straight to the button panel. Enabling "jugar" or "apuesta" needs
        /// the center not to be opening (or order 60) and itemEventPnl to allow jugar. Enabling
        /// "extra" needs no roll mode and itemEventPnl to allow extra. Any other name passes
        /// straight through.
        /// </summary>
        private void SetBtnEnable(string btn, bool isEnabled)
        {
            if (btn == "jugar" || btn == "apuesta")
            {
                if (isEnabled)
                {
                    if (!centerPnl.IsOpening || order == 60)
                    {
                        if (itemEventPnl.IsEnabledBtnJugar)
                            btnPnl.SetBtnEnable(btn, isEnabled);
                    }
                }
                else
                    btnPnl.SetBtnEnable(btn, isEnabled);
            }
            else if (btn == "extra")
            {
                if (isEnabled)
                {
                    if (!itemEventPnl.IsRollMode)
                    {
                        if (itemEventPnl.IsEnabledBtnExtra)
                            btnPnl.SetBtnEnable(btn, isEnabled);
                    }
                }
                else
                    btnPnl.SetBtnEnable(btn, isEnabled);
            }
            else
                btnPnl.SetBtnEnable(btn, isEnabled);
        }
        public void RandomShape(int shape)
        {
            miniBoardPnl.IsStarted = true;
            miniBoardPnl.SetSelectedShape(shape);
        }
        /// <summary>
        /// 아이템 사용을 위한 Queue 로직
        /// </summary>
        /// <param name="kind"></param>
        public void SetPendingItem(int kind)
        {
            lock (pendingBoxDropList)
            {
                pendingBoxDropList.Add(kind);
            }
        }
        /// <summary>
        /// Kind 3 leaves the board stars in place; every other kind clears them first. Exceptions
        /// are reported with SendError and not rethrown.
        /// </summary>
        private void SetItem(int kind)
        {
            try
            {
                if (kind != 3)
                    foreach (var bp in boardPnlArr)
                        bp.RemoveStar();
                showItemMainPnl.SetItem(kind);
                itemPnl.AddItem(kind);
            }
            catch (Exception e)
            {
                RWConnection.SendError(e.ToString() + " / manager - setItem");
            }
        }
        /// <summary>
        /// Has two roles. Between rounds (IsReset) it starts a round if Credit + Bonus covers the
        /// opened boards times Bet, or in roll mode: 3 open boards at a bet of 0.5 need 1.5. During
        /// a round it ends the round once the last ball has landed and stopped rotating at order 45
        /// or above, or at order 0.
        /// </summary>
        private void KeyJugar(object sender, MouseEventArgs e)
        {
            if (!showItemMainPnl.IsDropShowing)
                if (!itemEventPnl.IsShowing || itemEventPnl.IsRollMode)
                    if (!cBallPnl.IsMove && !centerPnl.IsOpening)
                        if (IsReset)
                        {
                            if (Credit + Bonus >= boardPnlArr.Count(b => b.IsOpened) * Bet || itemEventPnl.IsRollMode)
                            {
                                SetBtnEnable("jugar", false);
                                SetBtnEnable("apuesta", false);

                                IsReset = false;
                                isBegin = true;
                                ClearRound();
                                // The ballNum request carries Credit before this round's bet is
                                // deducted, because the deduction follows it.
                                CallBallNum();

                                if (!IsFreeze && !itemEventPnl.IsRollMode)
                                {
                                    Credit -= UpdateBonus(boardPnlArr.Count(b => b.IsOpened) * Bet);
                                }
                            }
                            else
                                OpenChargeWindow();
                        }
                        else if (order >= 45 && (ballPnlArr[order - 1].IsLocated && ballPnlArr[order - 1].IsEndRotation) || order == 0)
                            if (IsAbleNext())
                                EndRound();
        }
        private void ClearRound()
        {
            // Clears every per-round state. IsReset and order are not touched here; those belong
            // to EndRound and SetBall.
            doremiOrderList = new List<int>();
            hasExtra = false;
            itemEventPnl.HasDoneEvent = false;
            centerPnl.IsBegin = true;
            centerPnl.Reset();
            swordPnl.Reset();
            miniBoardPnl.Reset();
            foreach (var bp in boardPnlArr)
            {
                bp.Reset();
            }
            ResetBalls();
            time = 0;
            timeToShowDeadBall = 0;
            timeToNextBall = 50;
            cntLine = 0;
            hasGreenBox = false;
        }
        /// <summary>
        /// The order of steps matters. CallDeadBall and CallCompareProfit use order before it is
        /// set to 0 at the end, and CalcCredit must follow CallCompareProfit because it zeroes
        /// PlusMoney and GetJackpot, which that request adds up. The extra price list is emptied,
        /// so a new price must come in before the next purchase.
        /// </summary>
        public void EndRound() //버튼 클릭에서 continue
        {
            StopBGSituation();
            lock (pendingBoxDropList)
                pendingBoxDropList = new List<int>();
            IniExtraPriceList();
            IsReset = true;
            isBegin = false;
            centerPnl.IsBegin = false;
            centerPnl.IsExtra = false;
            centerPnl.IsEnabled = true;
            centerPnl.IsVisible = true;
            SetBtnEnable("apuesta", true);
            // Dead balls are requested only after a round with extras that stopped before slot 60.
            if (!IsFirstGame && hasExtra && order < 60)
                CallDeadBall();
            CallCompareProfit(order);
            CalcCredit();
            order = 0;
        }
        /// <summary>
        /// Acts only during a round, at order 45–59, with the extra flag set, the center shown, no
        /// drop showing, no blocking event, no moving ball and IsAbleNext. If the center is closed
        /// it buys a ball through BuyExtra. If OpenCenter has already paid and started opening, it
        /// skips the remaining clicks and places that ball now.
        /// </summary>
        private void KeyExtra(object sender, MouseEventArgs e)
        {
            if (isBegin)
                if (order >= 45 && order < 60 && centerPnl.IsExtra && centerPnl.IsVisible)
                    if (!showItemMainPnl.IsDropShowing && (!itemEventPnl.IsShowing || itemEventPnl.IsRollMode) && !cBallPnl.IsMove)
                        if (IsAbleNext())
                        {
                            StopBGSituation();
                            if (!centerPnl.IsOpening)
                                BuyExtra();
                            else
                            {
                                SetBtnEnable("extra", false);
                                SetBtnEnable("jugar", false);
                                cBallPnl.IsMove = true;
                                SetBall(GetBallNum(order));
                                centerPnl.IsVisible = false;
                                centerPnl.OpenCenterDis = Vector2.Zero;
                                centerPnl.IsOpening = false;
                            }
                        }
        }
        /// <summary>
        /// Roll mode skips both the funds check and the charge. SetBall reads ballNumArr[order]
        /// right after CallExtraBall returns, so the number for that slot must be stored by then.
        /// </summary>
        public void BuyExtra()
        {
            if (Credit + Bonus >= GetLastExtraPrice() || itemEventPnl.IsRollMode)
            {
                SetBtnEnable("extra", false);
                SetBtnEnable("jugar", false);
                nowOrder = order;
                cBallPnl.IsMove = true;
                if (!itemEventPnl.IsRollMode)
                    Credit -= UpdateBonus(GetLastExtraPrice());
                CallExtraBall(nowOrder);
                SetBall(GetBallNum(order));
                centerPnl.IsVisible = false;
            }
            else
                OpenChargeWindow();
        }
        /// <summary>
        /// Opens the charge window centered only while the option window is closed; otherwise it
        /// keeps it disabled.
        /// </summary>
        private void OpenChargeWindow()
        {
            chargeWin.StartLocation = Window.WindowLocation.Center;
            chargeWin.IsEnabled = optionWin.IsEnabled ? false : true;
        }
        /// <summary>
        /// Takes needBetMoney from Bonus first and returns the part left for Credit. With Bonus 7
        /// and a need of 5, Bonus becomes 2 and it returns 0. With Bonus 2 and a need of 5, Bonus
        /// becomes 0 and it returns 3.
        /// </summary>
        private decimal UpdateBonus(decimal needBetMoney)
        {
            decimal price = 0;
            if (Bonus >= needBetMoney)
            {
                price = 0;
                Bonus -= needBetMoney;
            }
            else
            {
                price = needBetMoney - Bonus;
                Bonus = 0;
            }
            return price;
        }
        /// <summary>
        /// The ?: binds loosest, so any active show, shown event or unready next ball yields
        /// !IsRollMode. It returns false when none apply, and also in roll mode.
        /// </summary>
        private bool IsShowingSomeEvent()
        {
            return showItemMainPnl.IsUsingShow || itemEventPnl.IsShowing || !IsAbleNext() ? !itemEventPnl.IsRollMode : false;
        }
        /// <summary>
        /// Only opened boards count; the first one with an extra shape returns true.
        /// </summary>
        private bool HasExtraShape()
        {
            foreach (var bp in boardPnlArr)
                if (bp.IsOpened)
                    if (bp.HasExtraShape())
                        return true;
            return false;
        }
        /// <summary>
        /// Stops the spin, skips the plus-money animation when that mode is on, and stops the
        /// videos on opened boards.
        /// </summary>
        private void KeyStop(object sender, MouseEventArgs e)
        {
            itemEventPnl.isStoppedSpin = true;
            if (itemEventPnl.IsPlusMode)
                itemEventPnl.IsSkip = true;
            foreach (var bp in boardPnlArr)
                if (bp.IsOpened)
                    bp.StopVideo();
        }
        /// <summary>
        /// Pushes the bet to every board, the mini board and the auto window. boardPnlArr must be
        /// filled first.
        /// </summary>
        public void SetBet(decimal bet)
        {
            this.Bet = bet;
            foreach (var bp in boardPnlArr)
                bp.Bet = bet;
            miniBoardPnl.Bet = bet;
            autoWin.SetBet();
        }
        /// <summary>
        /// Adds each board's TotalProfit, the item plus money and the jackpot to Credit. With 100
        /// before, boards giving 2+0+0+3, plus 1 and jackpot 0, Credit becomes 106. The counting
        /// cue plays only if the total changed. The per-round sums are then zeroed.
        /// </summary>
        public void CalcCredit()
        {
            decimal prevCredit = Credit;
            foreach (var bp in boardPnlArr)
                Credit += bp.TotalProfit;
            Credit += itemEventPnl.PlusMoney + GetJackpot;
            if (prevCredit != Credit)
                PlaySituationCue("counting");
            itemEventPnl.PlusMoney = 0;
            GetJackpot = 0;
            MainProfit = 0;
        }
        /// <summary>
        /// Places the boards in a 2×2 grid: x = 18 + (i % 2) × 475 and y = 78 + (i / 2) × 200.5,
        /// with integer division. That gives (18, 78), (493, 78), (18, 278.5) and (493, 278.5).
        /// </summary>
        public void SetBoardPnl()
        {
            for (int i = 0; i < boardPnlArr.Length; i++)
            {
                boardPnlArr[i] = new BoardPanel(dicImage, dicFont, dicNumber, dicColor, i, miniBoardPnl, dicVideo, new SetCountLineHandler(SetCountLine), new SelectNumBallHandler(SelectNumBall));
                boardPnlArr[i].Location = new Vector2(18 + i % 2 * 475, 78 + (i / 2 * 200.5f));
                boardPnlArr[i].MouseClick += new MouseEventHandler(ChangeBoardNumbers);
                boardPnlArr[i].Priority = 0.4f;
            }
            this.Controls.AddRange(boardPnlArr);
        }
        /// <summary>
        /// Works only between rounds, outside auto and roll mode. It resets the boards, then
        /// requests a board change and fresh numbers.
        /// </summary>
        private void ChangeBoardNumbers(object sender, MouseEventArgs e)
        {
            if (IsReset && !isAuto && !itemEventPnl.IsRollMode)
            {
                PlayEffectCue("changeBoard");
                foreach (var bp in boardPnlArr)
                    bp.Reset();
                CallChangeBoardNum();
                CallBoardNum();
            }
        }
        /// <summary>
        /// nums needs at least four rows, one per board.
        /// </summary>
        public void SetBoardNumbers(int[][] nums)
        {
            for (int i = 0; i < boardPnlArr.Length; i++)
                boardPnlArr[i].SetNumbers(nums[i]);
        }
        /// <summary>
        /// Replaces the whole array under the lock; later reads go through GetBallNum.
        /// </summary>
        public void SetBall45(int[] pBallNumArr)
        {
            lock (ballNumArr)
            {
                ballNumArr = pBallNumArr;
            }
        }
        /// <summary>
        /// Stores a bought ball number in the current slot and shows it on the center ball; once
        /// order reaches 60 the call is ignored.
        /// </summary>
        public void SetBallExtra(int ball)
        {
            if (order < 60)
            {
                cBallPnl.Number = ball;
                cBallPnl.Location = new Vector2(330.25f, 213);
                lock (ballNumArr)
                {
                    ballNumArr[order] = ball;
                }
            }
        }
        /// <summary>
        /// Places ball number ball into slot order and marks it on every opened board, flagged as
        /// extra for slots 45 and above. It then increments order and reacts at 44, 45 and 60. The
        /// new ball starts at (380, 263), and BallMove carries it to its slot.
        /// </summary>
        public void SetBall(int ball)
        {
            if (order < 60)
            {
                if (ball == 0 && MainActivity.IsTest) Game1.MsgBox("ball == 0\r\n" + RWConnection.IsWaiting + " , " + RWConnection.prevStr);
                if (order == 0)
                {
                    // The first ball of a normal round plays one of two free-ball cues, chosen at
                    // random.
                    if (!itemEventPnl.IsRollMode)
                        if (rnd.Next(0, 2) % 2 == 0) PlayEtcCue("freeBall");
                        else PlayEtcCue("freeBall2");
                }
                cBallPnl.Number = ball;
                cBallPnl.Location = new Vector2(330.25f, 213);

                ballPnlArr[order].Number = ball;
                ballPnlArr[order].Order = order;
                ballPnlArr[order].Location = new Vector2(380, 263);

                try
                {
                    foreach (var bp in boardPnlArr)
                        if (bp.IsOpened)
                            bp.MarkNum(ballPnlArr[order].Number, (order >= 45));
                }
                catch (Exception e)
                {
                    RWConnection.SendError(e.ToString() + " / manager - setBall");
                }
                order++;
                // Reached after the 44th ball; only the 45th main ball is still to come.
                if (order == 44)
                {
                    // 마지막공이 추가되면 멈추고 target안에 그대로 보여주기
                    centerPnl.IsVisible = false;
                    SetBtnEnable("extra", false);
                    SetBtnEnable("jugar", false);
                }
                if (order >= 45)
                {
                    // At 45, boards with an extra shape turn on extras and show the sword; without
                    // one, the buttons come back so the round can end.
                    if (order == 45)
                        if (HasExtraShape())
                        {
                            hasExtra = true;
                            centerPnl.IsExtra = true;
                            swordPnl.IsShow = true;
                        }
                        else
                        {
                            SetBtnEnable("extra", true);
                            SetBtnEnable("jugar", true);
                        }

                    if (order >= 60)
                    {
                        centerPnl.IsVisible = false;
                        centerPnl.IsEnabled = false;

                        SetBtnEnable("jugar", true);
                    }
                }
            }
        }
        /// <summary>
        /// Fills slots from the current order onward with dead balls placed directly at their final
        /// extraPos, marked as landed so BallMove leaves them still. Slot i uses extraPos[i - 45],
        /// so order must be 45 or more and the array no longer than 60 - order. With order 50 and
        /// 10 dead balls, slots 50–59 use extraPos[5..14]. order itself is not advanced.
        /// </summary>
        public void SetDeadBall(int[] deadBallArr)
        {
            int i = order;
            foreach (var d in deadBallArr)
            {
                ballPnlArr[i].Number = d;
                ballPnlArr[i].Order = i;
                ballPnlArr[i].Location = extraPos[i - 45];
                ballPnlArr[i].IsDead = true;
                ballPnlArr[i].IsLocated = true;
                i++;
            }
        }
        /// <summary>
        /// 숫자 선택 기능
        /// </summary>
        /// <param name="selectedNum">유저가 선택한 숫자</param>
        public void SelectNumBall(int selectedNum)
        {
            if (order >= 45)
                if (boardPnlArr.Count(b => b.IsPlayingVideo) == 0)
                    if (itemEventPnl.CntSelectNum > 0)
                    {
                        itemEventPnl.CntSelectNum -= 1;
                        CallSelectItem(selectedNum);
                        nowOrder = order;
                        cBallPnl.IsMove = true;
                        SetBall(GetBallNum(order));
                        centerPnl.IsVisible = false;
                        if (itemEventPnl.CntSelectNum == 0)
                        {
                            itemEventPnl.Reset();
                            foreach (var bp in boardPnlArr)
                                if (bp.IsOpened)
                                    bp.SetSelectMode(false);
                        }
                    }
        }
        public int JackPotModeTime { get; set; }
        /// <summary>
        /// 배경에 잭팟 효과
        /// </summary>
        public void SetJackpotMode(bool isJpMode)
        {
            bPnl.IsJackpotMode = isJpMode;
            if (isJpMode)
            {
                JackPotModeTime = 3000;
            }
            else
                JackPotModeTime = 0;
        }
        /// <summary>
        /// Message창에 메세지 출력
        /// </summary>
        public void NoticeMsg(string msg, int dueTime, bool isHideBtnOK = false)
        {
            msgWin.NoticeMsg(msg, dueTime, isHideBtnOK);
            msgWin.StartLocation = Window.WindowLocation.Top;
        }
        /// <summary>
        /// 다음 공이 나올 수 있는지
        /// </summary>
        public bool IsAbleNext()
        {
            // With no ball placed yet, the next ball is always allowed.
            if (order > 0)
            {
                if (order >= 46)
                {
                    // From the 46th ball on, the check waits on the last ball out, the bought one
                    // once it has been drawn (nowOrder, the order saved when it was requested,
                    // is its index).
                    return ballPnlArr[order - 1].IsLocated ? boardPnlArr.Count(b => b.IsAbleNextBall) == boardPnlArr.Count() : false;
                }
                // Otherwise the last ball must have landed and every board must report
                // IsAbleNextBall, checked as a count equal to the number of boards.
                return ballPnlArr[order - 1].IsLocated ? boardPnlArr.Count(b => b.IsAbleNextBall) == boardPnlArr.Count() : false;
            }
            return true;
        }
        public void ResetBalls()
        {
            for (int i = 0; i < ballPnlArr.Length; i++)
                ballPnlArr[i].Reset();
        }
        /// <summary>
        /// Each key must exist in the tables, or the indexer throws; the panel size is fixed at
        /// 800×600.
        /// </summary>
        public void LoadContent()
        {
            base.LoadContent();

            #region Font, Image
            impact24 = dicFont["impact24"];
            bg1 = dicImage["bg1"];
            bgFrame = dicImage["bgFrame"];
            backCenter = dicImage["backCenter"];
            #endregion

            Size = new Point(800, 600);
        }
        /// <summary>
        /// Builds up to four stop rectangles for one slot, each 100 px thick and offset by Pos;
        /// sides not set stay as new Rectangle(). Slots 0–19 land on the row with y 559 and 20–35
        /// on 520. Slots 0–9 and 20–27 stop at a left wall, 10–19 and 28–35 at a right wall. Slots
        /// 36–44 stack in the center column.
        /// </summary>
        public void SetWalls(int ballOrder)
        {
            Rectangle tBottomRect = new Rectangle();
            Rectangle tUpRect = new Rectangle();
            Rectangle tLeftRect = new Rectangle();
            Rectangle tRightRect = new Rectangle();

            if (ballOrder < 45)
            {
                if (ballOrder < 10)
                {
                    // The left wall's right edge is Pos.X + 44 + 39 × ballOrder: 44 for ball 0 and
                    // 161 for ball 3, so each ball stops one 39-px cell further right.
                    tLeftRect = new Rectangle((int)Pos.X + 5 + 39 - 100 + ballOrder * 39, (int)Pos.Y, 100, 600);
                    tBottomRect = new Rectangle((int)Pos.X, (int)Pos.Y + 559, 800, 100);
                }
                else if (ballOrder < 20)
                {
                    // The right wall's left edge steps 39 px leftward per ball: ball 12 gets 795 -
                    // 39 - 78 = 678.
                    tRightRect = new Rectangle((int)Pos.X + 795 - 39 - (ballOrder - 10) * 39, (int)Pos.Y, 100, 600);
                    tBottomRect = new Rectangle((int)Pos.X, (int)Pos.Y + 559, 800, 100);
                }
                else if (ballOrder < 28)
                {
                    tLeftRect = new Rectangle((int)Pos.X + 68 + 39 - 100 + (ballOrder - 20) * 39, (int)Pos.Y, 100, 600);
                    tBottomRect = new Rectangle((int)Pos.X, (int)Pos.Y + 520, 800, 100);
                }
                else if (ballOrder < 36)
                {
                    tRightRect = new Rectangle((int)Pos.X + 734 - 39 - (ballOrder - 28) * 39, (int)Pos.Y, 100, 600);
                    tBottomRect = new Rectangle((int)Pos.X, (int)Pos.Y + 520, 800, 100);
                }
                else if (ballOrder < 39)
                {
                    tBottomRect = new Rectangle((int)Pos.X, (int)Pos.Y + 481, 800, 100);
                }
                else if (ballOrder < 42)
                {
                    tBottomRect = new Rectangle((int)Pos.X, (int)Pos.Y + 442, 800, 100);
                }
                else if (ballOrder < 45)
                {
                    tBottomRect = new Rectangle((int)Pos.X, (int)Pos.Y + 401, 800, 100);
                }

                // In the center column the first ball of each row stops at a left wall ending at x
                // 380, the second at a right wall starting at x 420, and the third just drops.
                if (ballOrder == 36 || ballOrder == 39 || ballOrder == 42)
                {
                    tLeftRect = new Rectangle((int)Pos.X + 341 + 39 - 100, (int)Pos.Y, 100, 600);
                }
                if (ballOrder == 37 || ballOrder == 40 || ballOrder == 43)
                {
                    tRightRect = new Rectangle((int)Pos.X + 459 - 39, (int)Pos.Y, 100, 600);
                }
            }
            else
            {
                // Extras rise until they meet an up wall whose bottom edge is at y 12, 51, 90, 129
                // or 168, one row per group of three.
                if (ballOrder >= 45 && ballOrder < 48)
                    tUpRect = new Rectangle((int)Pos.X, (int)Pos.Y + 12 - 100, 800, 100);
                else if (ballOrder >= 48 && ballOrder < 51)
                    tUpRect = new Rectangle((int)Pos.X, (int)Pos.Y + 51 - 100, 800, 100);
                else if (ballOrder >= 51 && ballOrder < 54)
                    tUpRect = new Rectangle((int)Pos.X, (int)Pos.Y + 90 - 100, 800, 100);
                else if (ballOrder >= 54 && ballOrder < 57)
                    tUpRect = new Rectangle((int)Pos.X, (int)Pos.Y + 129 - 100, 800, 100);
                else if (ballOrder >= 57 && ballOrder < 60)
                    tUpRect = new Rectangle((int)Pos.X, (int)Pos.Y + 168 - 100, 800, 100);

                if (ballOrder == 45 || ballOrder == 48 || ballOrder == 51 || ballOrder == 54 || ballOrder == 57)
                    tLeftRect = new Rectangle((int)Pos.X + 341 + 39 - 100, (int)Pos.Y, 100, 600);
                if (ballOrder == 46 || ballOrder == 49 || ballOrder == 52 || ballOrder == 55 || ballOrder == 58)
                    tRightRect = new Rectangle((int)Pos.X + 459 - 39, (int)Pos.Y, 100, 600);
            }

            ballPnlArr[ballOrder].BottomRect = tBottomRect;
            ballPnlArr[ballOrder].UpRect = tUpRect;
            ballPnlArr[ballOrder].LeftRect = tLeftRect;
            ballPnlArr[ballOrder].RightRect = tRightRect;
        }
        private decimal GetLastExtraPrice()
        {
            lock (extraPriceList)
            {
                // Throws when the list is empty, so at least one price must be added with
                // AddExtraPriceList after each EndRound and before any extra ball is bought. The
                // last entry is the current price of the next extra ball.
                return extraPriceList.Last();
            }
        }
        /// <summary>
        /// Replaces the list under the lock. GetLastExtraPrice throws on the empty list until
        /// AddExtraPriceList adds a price.
        /// </summary>
        private void IniExtraPriceList()
        {
            lock (extraPriceList)
            {
                extraPriceList = new List<decimal>();
            }
        }
        public void AddExtraPriceList(decimal val)
        {
            lock (extraPriceList)
            {
                extraPriceList.Add(val);
            }
        }
        public int CountExtraPriceList()
        {
            lock (extraPriceList)
            {
                return extraPriceList.Count;
            }
        }
        /// <summary>
        /// i must be below CountExtraPriceList(), or the indexer throws.
        /// </summary>
        public decimal GetExtraPrice(int i)
        {
            lock (extraPriceList)
            {
                return extraPriceList[i];
            }
        }
        /// <summary>
        /// pOrder must fit the current array: 0–99 for the initial one, or the length given to
        /// SetBall45.
        /// </summary>
        private int GetBallNum(int pOrder)
        {
            lock (ballNumArr)
            {
                return ballNumArr[pOrder];
            }
        }
        public bool IsFirstGame { get; set; }
        /// <summary>
        /// 메인 업데이트
        /// </summary>
        public void Update(Rectangle mouseRect, GameTime gameTime)
        {
            // The flag is cleared first so the setup runs once. The setup opens the wallet
            // request, refreshes, requests board numbers, calls EndRound to reach the ready state,
            // sends begin, and turns auto on if configured.
            if (IsFirstGame)
            {
                IsFirstGame = false;
                #region 시작시 지갑창 출력
                if (!isOpenWalletWin)
                {
                    isOpenWalletWin = true;
                    OpenWallet(this, null);
                }
                #endregion
                #region 시작시 보드판 번호 세팅
                optionWin.BtnRefresh_MouseClick(this, null);
                CallBoardNum();
                #endregion
                EndRound();
                #region 시작시 공 번호 세팅
                CallBegin();
                #endregion
                if (MainActivity.IsAutoStart)
                    SetAuto(null, null);
            }
            SetFrontControl(mouseRect);
            #region Window 끄덕이는 부분
            walWin.Update(mouseRect, gameTime);
            chargeWin.Update(mouseRect, gameTime);
            optionWin.Update(mouseRect, gameTime);
            msgWin.Update(mouseRect, gameTime);
            autoWin.Update(mouseRect, gameTime);
            #endregion
            #region Item 관련
            if (!showItemMainPnl.IsDropShowing)
            {
                lock (pendingBoxDropList)
                {
                    if (pendingBoxDropList.Count > 0)
                    {
                        SetItem(pendingBoxDropList[0]);
                        pendingBoxDropList.RemoveAt(0);
                    }
                }
            }
            #endregion

            bPnl.Update(gameTime, false);
            swordPnl.Update(mouseRect, gameTime);
            miniBoardPnl.Update(mouseRect, gameTime);
            btnPnl.Update(mouseRect, gameTime);
            centerPnl.Update(mouseRect, gameTime);
            if (isBegin)
            {
                time += gameTime.ElapsedGameTime.Milliseconds;
                // A ball is placed only after timeToNextBall has passed, no drop is showing, no
                // event is blocking (roll mode excepted), and IsAbleNext confirms the last ball
                // has landed.
                if (time > timeToNextBall && !showItemMainPnl.IsDropShowing)
                    if (!itemEventPnl.IsShowing || itemEventPnl.IsRollMode)
                        if (IsAbleNext())
                        {
                            if (order < 45)
                            {
                                time = 0;
                                timeToNextBall = 50;
                                SetBall(GetBallNum(order));
                            }
                            else if (isAuto && !itemEventPnl.IsRollMode)
                            {
                                if (hasExtra)
                                {
                                    // Auto buying pauses while any board has a pre-bingo, except
                                    // in test mode.
                                    if (boardPnlArr.Count(b => b.HasPreBingo) == 0 || MainActivity.IsTest)
                                    {
                                        // && binds tighter than ||. With CntExtra 3, the first
                                        // three extras (order 45–47) are bought at any price;
                                        // after that, buying continues only while order < 60 and
                                        // the latest price is within AmtPrice.
                                        if (order < 45 + autoWin.CntExtra || order < 60 && GetLastExtraPrice() <= autoWin.AmtPrice)
                                        {
                                            time = 0;
                                            timeToNextBall = 50;
                                            KeyExtra(this, null);
                                            SetBtnEnable("extra", false);
                                            isAutoBall = true;
                                        }
                                        else
                                        {
                                            isAutoBall = false;
                                            SetBtnEnable("extra", true);
                                            if (autoWin.IsAutoJugar && ballPnlArr[order - 1].IsEndRotation)
                                                KeyJugar(this, null);
                                        }
                                    }
                                }
                                else
                                if (ballPnlArr[order - 1].IsEndRotation)
                                    KeyJugar(this, null);
                            }
                        }
                // The center ball and the moving balls animate only during a round.
                cBallPnl.Update(mouseRect, gameTime);
                BallMove(mouseRect, gameTime);
            }
            else
            {
                // Between rounds, auto starts the next round. After a round with extras it first
                // waits 2000 ms for the dead balls to be seen; otherwise it starts on the next
                // frame.
                if (hasExtra)
                {
                    timeToShowDeadBall += gameTime.ElapsedGameTime.Milliseconds;
                    if (timeToShowDeadBall > 2000 && isAuto && !itemEventPnl.IsRollMode)
                    {
                        timeToShowDeadBall = 0;
                        KeyJugar(this, null);
                    }
                }
                else
                {
                    if (isAuto && !itemEventPnl.IsRollMode)
                    {
                        timeToShowDeadBall = 0;
                        KeyJugar(this, null);
                    }
                }
            }
            // A board exception is reported with SendError and swallowed, so the rest of the frame
            // still runs.
            try
            {
                foreach (BoardPanel b in boardPnlArr)
                    b.Update(mouseRect, gameTime);
            }
            catch (Exception e)
            {
                RWConnection.SendError(e.ToString() + " / manager - update");
            }
            {
                prevKeyboardState = Keyboard.GetState();
                #region 아이템
                showItemMainPnl.Update(mouseRect, gameTime);
                if (itemEventPnl.IsShowing && itemEventPnl.HasEvent)
                {
                    itemEventPnl.Update(gameTime, showItemMainPnl.IsUsingShow);
                    // Once the spin has ended and the main show is over, select mode is pushed to
                    // the opened boards so numbers can be picked.
                    if (!itemEventPnl.IsSpinMode)
                        if (itemEventPnl.IsSelectMode)
                            if (!showItemMainPnl.IsUsingShow)
                                foreach (var bp in boardPnlArr)
                                    if (bp.IsOpened)
                                        bp.SetSelectMode(true);
                }
                // The item panel is enabled only at exactly order 45 in a round with extras,
                // before any item event, with no show running. It may also stay on while a multi
                // is active without its second item. Otherwise it is disabled and its button scale
                // reset.
                if (!showItemMainPnl.IsUsingShow && (!itemEventPnl.IsShowing || (itemEventPnl.HasMulti && !itemEventPnl.HasSecondItem)))
                {
                    if (hasExtra && order == 45 && !itemEventPnl.HasDoneEvent)
                    {
                        if (!itemPnl.IsEnabled)
                            itemPnl.IsEnabled = true;
                    }
                    else if (itemPnl.IsEnabled)
                    {
                        itemPnl.IsEnabled = false;
                        itemPnl.SetBtnScale();
                    }
                }
                else
                {
                    if (itemPnl.IsEnabled)
                    {
                        itemPnl.IsEnabled = false;
                        itemPnl.SetBtnScale();
                    }
                }
                itemPnl.Update(mouseRect, gameTime);
                #endregion
                if (bPnl.IsJackpotMode)
                {
                    // The countdown can go below 0 by up to one frame; Draw only checks for > 0.
                    if (JackPotModeTime > 0)
                        JackPotModeTime = JackPotModeTime - gameTime.ElapsedGameTime.Milliseconds;
                }
                else
                    JackPotModeTime = 0;
            }
        }
        /// <summary>
        /// Called back by ItemEventPanel while free rolls run. The first call starts a round and
        /// plays the free-roll cue. At each finished round, isMinus lets RollCnt drop once, then
        /// the next round starts or, at 0, the rolls end. Reaching order 60 with extras, or 45
        /// without, ends the round; with extras, each call buys the next ball free.
        /// </summary>
        private void DoFreeRoll(GameTime gameTime)
        {
            if (!showItemMainPnl.IsUsingShow && !itemEventPnl.IsSpinMode && itemEventPnl.IsRollMode)
            {
                if (!launch)
                {
                    isMinus = true;
                    launch = true;
                    KeyJugar(this, null);
                    PlayItemBGCue("freeRoll");
                }
                else
                {
                    if (IsReset)
                    {
                        if (!isMinus)
                        {
                            isMinus = true;
                            CallCheckFreeRollCnt(itemEventPnl.RollCnt);
                            itemEventPnl.RollCnt--;
                            rollCnt++;
                        }

                        if (itemEventPnl.RollCnt == 0)
                        {
                            rollCnt = 0;
                            itemEventPnl.Reset();
                            isMinus = false;
                            launch = false;
                        }
                        else
                            KeyJugar(this, null);
                    }

                    // Clearing isMinus here is what lets the next reset count this roll as
                    // finished.
                    if ((order == 60 && hasExtra) || (order == 45 && !hasExtra))
                    {
                        if (isBegin)
                        {
                            isMinus = false;
                            KeyJugar(this, null);
                        }
                    }

                    if (hasExtra && isBegin)
                        KeyExtra(this, null);
                }
            }
        }
        /// <summary>
        /// Updates every placed ball and moves one at most per frame, because the first mover sets
        /// the shared timer back to 0. A main ball falls 60 px per step until it meets its bottom
        /// wall, and an extra rises until it meets its up wall. Each then slides left 20 px or
        /// right 60 px per step to its side wall, snapping to the cell center minus the 19 px
        /// radius.
        /// </summary>
        private void BallMove(Rectangle mouseRect, GameTime gameTime)
        {
            timeSinceLastPos += gameTime.ElapsedGameTime.Milliseconds;
            for (int j = 0; j < order; j++)
            {
                ballPnlArr[j].Update(mouseRect, gameTime);

                #region 38~70ms
                if (ballPnlArr[j].IsEnabled && ballPnlArr[j].Number != -1 && !ballPnlArr[j].IsLocated && timeSinceLastPos > millisecondsPerPos)
                {
                    timeSinceLastPos = 0;
                    if (!ballPnlArr[j].IsTouchingBottom && j < 45)
                    {
                        ballPnlArr[j].Location += new Vector2(0, movingPx);
                        ballPnlArr[j].IsTouchingBottom = ballPnlArr[j].Rect.Intersects(ballPnlArr[j].BottomRect);
                        if (ballPnlArr[j].IsTouchingBottom)
                        {
                            float rowY = 0;
                            if (j < 20)
                                rowY = 539;
                            else if (j >= 20 && j < 36)
                                rowY = 499;
                            else if (j >= 36 && j < 39)
                                rowY = 459;
                            else if (j >= 39 && j < 42)
                                rowY = 419;
                            else if (j >= 42 && j < 45)
                                rowY = 379;

                            // Snaps to the row center minus 19: balls 0–19 rest at y 520.
                            if (rowY != 0)
                                ballPnlArr[j].Location = new Vector2(ballPnlArr[j].Location.X, rowY - 19f);
                        }
                    }
                    if (!ballPnlArr[j].IsTouchingUp && j >= 45)
                    {
                        ballPnlArr[j].Location -= new Vector2(0, movingPx);
                        ballPnlArr[j].IsTouchingUp = ballPnlArr[j].Rect.Intersects(ballPnlArr[j].UpRect);
                        if (ballPnlArr[j].IsTouchingUp)
                        {
                            float rowY = 0;
                            if (j >= 45 && j < 48)
                                rowY = 31;
                            else if (j >= 48 && j < 51)
                                rowY = 70;
                            else if (j >= 51 && j < 54)
                                rowY = 109;
                            else if (j >= 54 && j < 57)
                                rowY = 148;
                            else if (j >= 57 && j < 60)
                                rowY = 187;

                            if (rowY != 0)
                                ballPnlArr[j].Location = new Vector2(ballPnlArr[j].Location.X, rowY - 19f);
                        }
                    }

                    // The middle ball of each center-column row has no side wall, so touching its
                    // floor or ceiling lands it.
                    if (ballPnlArr[j].IsTouchingBottom || ballPnlArr[j].IsTouchingUp)
                        if (j == 38 || j == 41 || j == 44 || j == 47 || j == 50 || j == 53 || j == 56 || j == 59)
                            ballPnlArr[j].IsLocated = true;

                    if (ballPnlArr[j].IsTouchingBottom || ballPnlArr[j].IsTouchingUp)
                    {
                        if (!ballPnlArr[j].IsTouchingLeft)
                            if ((j >= 0 && j < 10) || (j >= 20 && j < 28) || j == 36 || j == 39 || j == 42 || j == 45 || j == 48 || j == 51 || j == 54 || j == 57)
                            {
                                ballPnlArr[j].Location -= new Vector2(20, 0);
                                ballPnlArr[j].IsTouchingLeft = ballPnlArr[j].Rect.Intersects(ballPnlArr[j].LeftRect);
                                if (ballPnlArr[j].IsTouchingLeft)
                                {
                                    float colX = 0;
                                    // Ball 3 gives colX = -9 + 39 × 4 = 147, so it rests at x 128;
                                    // both center-column left cells end at x 341.
                                    if (j < 10)
                                        colX = -9 + 39 * (j + 1);
                                    else if (j >= 20 && j < 28)
                                        colX = 68 + 39 * (j - 20 + 1);
                                    else if (j == 36 || j == 39 || j == 42)
                                        colX = 360;
                                    else if (j == 45 || j == 48 || j == 51 || j == 54 || j == 57)
                                        colX = 360;

                                    if (colX != 0)
                                        ballPnlArr[j].Location = new Vector2(colX - 19f, ballPnlArr[j].Location.Y);
                                    ballPnlArr[j].IsLocated = true;
                                }
                            }
                        if (!ballPnlArr[j].IsTouchingRight)
                            if ((j >= 10 && j < 20) || (j >= 28 && j < 36) || j == 37 || j == 40 || j == 43 || j == 46 || j == 49 || j == 52 || j == 55 || j == 58)
                            {
                                ballPnlArr[j].Location += new Vector2(movingPx, 0);
                                ballPnlArr[j].IsTouchingRight = ballPnlArr[j].Rect.Intersects(ballPnlArr[j].RightRect);
                                if (ballPnlArr[j].IsTouchingRight)
                                {
                                    float colX = 0;
                                    // Ball 12 gives colX = 810 - 39 × 3 = 693, so it rests at x
                                    // 674; center-column right cells end at x 421.
                                    if (j >= 10 && j < 20)
                                        colX = 810 - 39 * (j - 10 + 1);
                                    else if (j >= 28 && j < 36)
                                        colX = 732 - 39 * (j - 28 + 1);
                                    else if (j == 37 || j == 40 || j == 43)
                                        colX = 440;
                                    else if (j == 46 || j == 49 || j == 52 || j == 55 || j == 58)
                                        colX = 440;

                                    if (colX != 0)
                                        ballPnlArr[j].Location = new Vector2(colX - 19f, ballPnlArr[j].Location.Y);
                                    ballPnlArr[j].IsLocated = true;
                                }
                            }
                    }
                }
                #endregion
            }
        }
        /// <summary>
        /// Draws the child controls first, then the overlay text and backgrounds at fixed layer
        /// depths. Mobile places the figures to the right of the board; desktop places them along
        /// the bottom. The bet shown is the opened boards times Bet, formatted with "0.##": 1.5
        /// prints as "1.5" and 2 as "2".
        /// </summary>
        public void Draw(SpriteBatch sp)
        {
            base.Draw(sp);
            #region 아이템
            itemEventPnl.Draw(sp, showItemMainPnl.IsUsingShow);
            #endregion

            sp.DrawString(impact24, Translation.Trans("Bet"), MainActivity.IsMobile ? Pos + new Vector2(800f + 5f, 5f) : Pos + new Vector2(90, 558), Color.White, 0, Vector2.Zero, 0.5f, SpriteEffects.None, 0.8f);
            sp.DrawString(impact24, (boardPnlArr.Count(b => b.IsOpened) * Bet).ToString("0.##"), MainActivity.IsMobile ? Pos + new Vector2(800 + 5f + 80, 3f) : Pos + new Vector2(90, 575), Color.White, 0, Vector2.Zero, 0.7f, SpriteEffects.None, 0.8f);
            sp.DrawString(impact24, Translation.Trans("Profit"), MainActivity.IsMobile ? Pos + new Vector2(800 + 5f, 32f) : Pos + new Vector2(600, 558), Color.White, 0, Vector2.Zero, 0.5f, SpriteEffects.None, 0.79f);
            sp.DrawString(impact24, MainProfit.ToString("0.##"), MainActivity.IsMobile ? Pos + new Vector2(800 + 5f + 80, 30f) : Pos + new Vector2(600, 575), Color.White, 0, Vector2.Zero, 0.7f, SpriteEffects.None, 0.79f);
            if (Bonus == 0)
            {
                sp.DrawString(impact24, "Credit", MainActivity.IsMobile ? Pos + new Vector2(800 + 5f, 79) : Pos + new Vector2(700, 558), Color.White, 0, Vector2.Zero, 0.5f, SpriteEffects.None, 0.79f);
                sp.DrawString(impact24, Credit.ToString("0.##"), MainActivity.IsMobile ? Pos + new Vector2(800 + 5f, 96) : Pos + new Vector2(700, 575), Color.White, 0, Vector2.Zero, 0.7f, SpriteEffects.None, 0.79f);
            }
            else
            {
                // Half of the full-size width equals the credit text's width at scale 0.5, so the
                // "/bonus" part starts right after it.
                Vector2 nxtPos = new Vector2(impact24.MeasureString(Credit.ToString("0.##")).X, 0) / 2f;
                sp.DrawString(impact24, "Credit / Bonus", MainActivity.IsMobile ? Pos + new Vector2(800 + 5f, 79) : Pos + new Vector2(700, 558), Color.White, 0, Vector2.Zero, 0.5f, SpriteEffects.None, 0.79f);
                sp.DrawString(impact24, Credit.ToString("0.##"), MainActivity.IsMobile ? Pos + new Vector2(800 + 5f, 96) : Pos + new Vector2(700, 575), Color.White, 0, Vector2.Zero, 0.5f, SpriteEffects.None, 0.79f);
                sp.DrawString(impact24, "/" + Bonus.ToString("0.##"), (MainActivity.IsMobile ? Pos + new Vector2(800 + 5f, 106) : Pos + new Vector2(700, 585)) + nxtPos, Color.White, 0, Vector2.Zero, 0.5f, SpriteEffects.None, 0.79f);
            }
            if (itemEventPnl.IsRollMode)
            {
                sp.DrawString(impact24, itemEventPnl.RollCnt.ToString(), Pos + new Vector2(360, 100), Color.AliceBlue, 0, Vector2.Zero, 3f, SpriteEffects.None, 0.09f);
            }
            #region 화면 전체 이펙트(블랙화, 잭팟)
            // In select mode bg1 is tinted black to darken the scene; jackpot mode adds a second
            // black layer just above it.
            if (itemEventPnl.IsSelectMode)
                sp.Draw(bg1, Pos + Vector2.Zero, null, Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.01f);
            else
                sp.Draw(bg1, Pos + Vector2.Zero, null, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.01f);
            if (bPnl.IsJackpotMode && JackPotModeTime > 0)
                sp.Draw(bg1, Pos + Vector2.Zero, null, Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.02f);
            #endregion
            sp.Draw(bgFrame, Pos + Vector2.Zero, null, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.1f);
            sp.Draw(backCenter, centerPnl.Pos, null, Color.White, 0f, centerPnl.Center, 1f, SpriteEffects.None, .3f);

            #region JackPotText
            sp.DrawString(dicFont["impact22"], "JACKPOT ", Pos + new Vector2(585, 5), Color.Chartreuse, 0, Vector2.Zero, 1, SpriteEffects.None, 0.5f);
            // The shadow is drawn 3 px down and right, half transparent, at a slightly lower depth
            // than the text.
            sp.DrawString(dicFont["impact22"], "JACKPOT ", Pos + new Vector2(585, 5) + new Vector2(3, 3), new Color(0.1f, 0.1f, 0.1f, 0.5f), 0, Vector2.Zero, 1, SpriteEffects.None, 0.49f);
            // The origin is the text width, so the amount is right-aligned to x 800.
            sp.DrawString(dicFont["impact22"], jackpotAmt.ToString("0.##"), Pos + new Vector2(800, 4), Color.Yellow, 0, new Vector2(dicFont["impact22"].MeasureString(jackpotAmt.ToString("0.##")).X, 0), 1, SpriteEffects.None, 1f);
            sp.DrawString(dicFont["impact22"], jackpotAmt.ToString("0.##"), Pos + new Vector2(800, 4) + new Vector2(3, 3), new Color(0.1f, 0.1f, 0.1f, 0.5f), 0, new Vector2(dicFont["impact22"].MeasureString(jackpotAmt.ToString("0.##")).X, 0), 1, SpriteEffects.None, 0.99f);
            #endregion
        }
        #region 테스트 출력, 통신
        /// <summary>
        /// Prints only in test mode; a msg that is not a string prints an empty line, since as
        /// yields null.
        /// </summary>
        public static void WriteLine(object msg)
        {
            if (MainActivity.IsTest)
                System.Console.WriteLine(msg as string);
        }
        public void CallBoardNum()
        {
            RWConnection.BWrite("boardNum", true); // true
        }
        public void CallBallNum()
        {
            // Sends credit, the item count and testCnt, split by '#'. Amounts are written with a '.'
            // whatever the device's language.
            RWConnection.BWrite("ballNum#" + Credit.ToString(CultureInfo.InvariantCulture) + "#" + itemPnl.CountItem() + "#" + testCnt, true); // true     
        }
        /// <summary>
        /// Sends "extra#&lt;ballCnt&gt;/&lt;credit&gt;"; with ballCnt 47 and Credit 12.5 that is
        /// "extra#47/12.5". Callers deduct the price first, so the credit sent is the new balance.
        /// </summary>
        public void CallExtraBall(int ballCnt)
        {
            RWConnection.BWrite("extra#" + ballCnt + "/" + Credit.ToString(CultureInfo.InvariantCulture), true); // true
            if (GetBallNum(order) == 0 && MainActivity.IsTest) Game1.MsgBox("A3 : " + RWConnection.IsWaiting + " , " + RWConnection.prevStr);
        }
        /// <summary>
        /// Adds up the same profit that CalcCredit adds to Credit, so it must run before CalcCredit
        /// zeroes PlusMoney and GetJackpot.
        /// </summary>
        public void CallCompareProfit(int ballCnt)
        {
            decimal sumBoardProfit = 0;
            foreach (var bp in boardPnlArr)
                sumBoardProfit += bp.TotalProfit;
            sumBoardProfit += itemEventPnl.PlusMoney + GetJackpot;
            RWConnection.BWrite("profit#" + ballCnt + "#" + sumBoardProfit.ToString(CultureInfo.InvariantCulture), true); // true
        }
        public void CallUseItem(int itemKind, int itemOrder)
        {
            RWConnection.BWrite("useItem#" + itemKind + "#" + itemOrder, false);
        }
        /// <summary>
        /// Sent before SetBall increments order, so it carries the slot the selected ball will
        /// fill.
        /// </summary>
        public void CallSelectItem(int selectedNum)
        {
            RWConnection.BWrite("selectItem#" + order + "#" + selectedNum, true); // true
        }
        public void CallGetPlusMoney()
        {
            RWConnection.BWrite("moneyItem", true); // true
        }
        public void CallGetMultiNum()
        {
            RWConnection.BWrite("multiItem", true);
        }
        public void CallItemDrop()
        {
            RWConnection.BWrite("itemDrop#" + (order + 1), true); // true
        }
        /// <summary>
        /// Joins the orders with '/' and removes the trailing one: [12, 20, 33] becomes "12/20/33".
        /// An empty list would make Remove throw; the only caller here adds an entry just before
        /// calling.
        /// </summary>
        public void CallDoremiDrop()
        {
            string orderList = "";
            foreach (var value in doremiOrderList)
                orderList += value + "/";
            orderList = orderList.Remove(orderList.Length - 1);
            RWConnection.BWrite("dropDoremi#" + orderList + "#" + cntLine, true); // true
        }
        public void CallCheckPreBingo(int boardNum, int preBingoNum, decimal boardProfit)
        {
            RWConnection.BWrite("preBingo#" + (order + 1) + "#" + boardNum + "#" + preBingoNum + "#" + boardProfit.ToString(CultureInfo.InvariantCulture), false);
        }
        public void CallBegin()
        {
            RWConnection.BWrite("begin", false);
        }
        public void CallFreeRollCnt()
        {
            RWConnection.BWrite("freeRollCnt", true); // true
        }
        public void CallCheckFreeRollCnt(int rollCnt)
        {
            RWConnection.BWrite("rollCntCheck#" + rollCnt, false);
        }
        public void CallChangeBoardNum()
        {
            RWConnection.BWrite("changeBoard", false);
        }
        /// <summary>
        /// bool.ToString gives "True" or "False" in the message.
        /// </summary>
        public void CallOpenBoard(int board, bool isOpened)
        {
            RWConnection.BWrite("openBoard#" + board + "#" + isOpened, false);
        }
        /// <summary>
        /// Sends the order EndRound holds before resetting it, so the reply covers the slots left
        /// unfilled.
        /// </summary>
        public void CallDeadBall()
        {
            RWConnection.BWrite("deadBall#" + order, true); // true      
        }
        public void CallBingoJackpot()
        {
            RWConnection.BWrite("bingoJack$", true);
        }
        #endregion

        #region 사운드 큐 부분
        /// <summary>
        /// Plays only when the instance has stopped, so a repeated call does not restart a sound
        /// still playing. A key missing from the table yields null, and reading State then throws.
        /// </summary>
        public void PlayEffectCue(string soundName)
        {
            if (!optionWin.IsMute && soundName != null)
                if (((SoundEffectInstance)htSoundEffects[soundName]).State == SoundState.Stopped)
                    ((SoundEffectInstance)htSoundEffects[soundName]).Play();
        }
        /// <summary>
        /// Skipped while muted; a key missing from the table makes the Play call throw.
        /// </summary>
        public void PlayBGCue(string soundName)
        {
            if (!optionWin.IsMute && soundName != null)
                ((SoundEffectInstance)htSoundBGs[soundName]).Play();
        }
        public void PlayItemBGCue(string soundName)
        {
            if (!optionWin.IsMute && soundName != null)
                ((SoundEffectInstance)htSoundItems[soundName]).Play();
        }
        public void PlaySituationCue(string soundName)
        {
            if (!optionWin.IsMute && htSoundSituations != null && soundName != null)
                ((SoundEffectInstance)htSoundSituations[soundName]).Play();
        }
        public void PlayThunderCue(string soundName)
        {
            if (!optionWin.IsMute && htSoundSituations != null && soundName != null)
                ((SoundEffectInstance)htSoundThunder[soundName]).Play();
        }
        public void PlayDolemiCue(string soundName)
        {
            if (!optionWin.IsMute && htSoundSituations != null && soundName != null)
                ((SoundEffectInstance)htSoundDolemi[soundName]).Play();
        }
        public void PlayEtcCue(string soundName)
        {
            if (!optionWin.IsMute && htSoundSituations != null && soundName != null)
                ((SoundEffectInstance)htSoundEtc[soundName]).Play();
        }
        /// <summary>
        /// Stops every instance in the effect table; each Stop method below does the same for its
        /// own table.
        /// </summary>
        public void StopSoundEffCue()
        {
            foreach (DictionaryEntry soundEffect in htSoundEffects)
                ((SoundEffectInstance)soundEffect.Value).Stop();
        }
        public void StopBGCue()
        {
            foreach (DictionaryEntry soundBG in htSoundBGs)
                ((SoundEffectInstance)soundBG.Value).Stop();
        }
        public void StopItemBGCue()
        {
            foreach (DictionaryEntry soundItem in htSoundItems)
                ((SoundEffectInstance)soundItem.Value).Stop();
        }
        public void StopBGSituation()
        {
            foreach (DictionaryEntry soundSituation in htSoundSituations)
                ((SoundEffectInstance)soundSituation.Value).Stop();
        }
        public void StopBGThunder()
        {
            foreach (DictionaryEntry soundThunder in htSoundThunder)
                ((SoundEffectInstance)soundThunder.Value).Stop();
        }
        public void StopBGDolemi()
        {
            foreach (DictionaryEntry soundDolemi in htSoundDolemi)
                ((SoundEffectInstance)soundDolemi.Value).Stop();
        }
        public void StopBGEtc()
        {
            foreach (DictionaryEntry soundEtc in htSoundEtc)
                ((SoundEffectInstance)soundEtc.Value).Stop();
        }
        /// <summary>
        /// Stops all seven sound tables, covering every cue played through this class.
        /// </summary>
        public void StopAllSound()
        {
            StopBGCue();
            StopBGSituation();
            StopItemBGCue();
            StopSoundEffCue();
            StopBGDolemi();
            StopBGEtc();
            StopBGThunder();
        }
        #endregion
    }
}
