/*
 * Runs one bonus item event on top of the game screen: SetEvent takes an event kind with its
 * reward, scales the reward by the held multiplier and disables the "extra" and "jugar" buttons
 * through the SetBtnEnable callback. Update is called every frame and either drives the multiplier
 * wheel through Spin or plays out the pending reward: kind 0 counts money into PlusMoney and the
 * parent's MainProfit, kind 2 enters select mode, and kind 3 animates coins and calls FreeRoll.
 * Draw renders the wheel and coin overlays from the same state. Reset returns everything to idle
 * and re-enables the buttons. LoadContent must run before Draw, and Parent must be a Manager,
 * because Reset, Update and Spin cast it.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using AndroidBingo.Controls;

namespace AndroidBingo
{
    /// <summary>
    /// Parent is cast to Manager for sound cues and MainProfit, so placing this panel under any
    /// other parent makes those casts throw InvalidCastException.
    /// </summary>
    class ItemEventPanel : GamePanel
    {
        /// <summary>
        /// Shows the remaining amount during a kind 0 payout; Update enables it on the first payout
        /// tick.
        /// </summary>
        ShowPaperPanel showBigPaperPnl;
        /// <summary>
        /// Holds the reward text beside the wheel and is shown when the result blink starts.
        /// </summary>
        ShowPaperPanel showSmallPaperPnl;
        /// <summary>
        /// Shows the kind of a second item that arrives while a multiplier is held, and is hidden
        /// again when the blink starts.
        /// </summary>
        ShowItemPanel showItemPnl;

        /// <summary>
        /// Amount still to be moved into PlusMoney; Update lowers it each tick and calls Reset once
        /// it reaches zero.
        /// </summary>
        decimal pendingPlusMoney = 0;
        /// <summary>
        /// When set, the result blink in Spin waits until HasSecondItem is true.
        /// </summary>
        bool hasOtherItem;
        /// <summary>
        /// Update acts only on values 0, 2 and 3, so -1 makes it idle.
        /// </summary>
        int kind = -1;

        public bool IsShowing { get; set; }
        public bool HasEvent { get; set; }
        public bool IsSkip { get; set; }
        public int CntSelectNum { get; set; }
        public int RollCnt { get; set; }
        /// <summary>
        /// Multiplier applied to rewards in SetEvent; it stays 1 unless a kind 1 event sets it.
        /// </summary>
        public int Multi { get; set; }
        public bool HasSecondItem { get; set; }
        public bool HasDoneEvent { get; set; }

        Texture2D spin;
        Texture2D spin_cover;

        Texture2D multiMbox;

        Texture2D paper2;
        Texture2D centerRect;
        Texture2D[] coin;

        SpriteFont impact24;

        Dictionary<String, Texture2D> dicImage;
        Dictionary<String, SpriteFont> dicFont;
        Dictionary<String, Texture2D[]> dicVideo;

        public bool IsSpinMode { get; set; }
        /// <summary>
        /// Finished blink cycles of the centre marker; Spin ends spin mode at 7, and Draw switches
        /// the marker and multiplier label at 1.
        /// </summary>
        int cntBlink = 0;
        /// <summary>
        /// Multiplier under the pointer, taken from the sector index in Spin and used only for the
        /// centre label in Draw.
        /// </summary>
        int spinMulti = 0;
        /// <summary>
        /// Sector steps taken; it runs up during speed-up and then wraps within 1 to 20 at top
        /// speed.
        /// </summary>
        int spinCount = 0;
        float rotation = 0;
        /// <summary>
        /// Milliseconds gathered since the last wheel step or blink tick.
        /// </summary>
        int spinTime = 0;
        /// <summary>
        /// Milliseconds per wheel step; 250 is the resting pace, and 251 or above means the wheel
        /// has settled.
        /// </summary>
        double spinLoop = 250;

        /// <summary>
        /// Total at the start of a payout, kept fixed so the step size does not change while the
        /// payout counts down.
        /// </summary>
        decimal setPlusMoney = 0;
        public bool IsRollMode { get; set; }
        public bool IsSelectMode { get; set; }
        public bool IsPlusMode { get; set; }

        /// <summary>
        /// Enables or disables a button by the names "extra" and "jugar".
        /// </summary>
        ButtonEnableHandler SetBtnEnable;
        public bool IsEnabledBtnExtra { get; set; }
        public bool IsEnabledBtnJugar { get; set; }

        HasMultiItemBtnHandler HasMultiItemBtn;
        public bool HasMulti { get; set; }

        public bool isSpinMode2 = false;
        bool isTopSpeed = false;
        bool hayOtroItem = false;

        public bool isStoppedSpin = false;
        bool isStoppedBySecondItem = false;
        bool isSlowing = false;

        UpdateHandler FreeRoll;
        public decimal PlusMoney { get; set; }

        /// <summary>
        /// A value of 1 means no stop has been handled, which keeps the slowing branch off.
        /// </summary>
        double stopFactor = 1;
        /// <summary>
        /// X picks the 75 pixel column of the centerRect sheet and alternates between 1 and 2
        /// during the blink.
        /// </summary>
        Point spinRectFrame = new Point(1, 0);
        float speedUpFactor = 0.7f;
        /// <summary>
        /// Sector index where the wheel is allowed to settle; SetEvent takes it from multiSpinCnt.
        /// </summary>
        int stopSpinCount = 2;

        /// <summary>
        /// Set when a stop request is handled in Spin; Reset does not clear it.
        /// </summary>
        public bool isPressedStop = false;
        /// <summary>
        /// Switches between two click cues on each top-speed step.
        /// </summary>
        bool isSpinSounded;

        /// <summary>
        /// Sub-panels are placed at fixed positions and added to Controls. Multi starts at 1, and
        /// both buttons start enabled.
        /// </summary>
        public ItemEventPanel(Dictionary<String, Texture2D> dicImage, Dictionary<String, SpriteFont> dicFont,
            Dictionary<String, Texture2D[]> dicVideo, ButtonEnableHandler SetBtnEnable, 
            HasMultiItemBtnHandler HasMultiItemBtn, UpdateHandler FreeRoll)
        {
            this.dicImage = dicImage;
            this.dicFont = dicFont;
            this.dicVideo = dicVideo;

            this.SetBtnEnable = SetBtnEnable;
            this.HasMultiItemBtn = HasMultiItemBtn;
            this.FreeRoll = FreeRoll;

            showBigPaperPnl = new ShowPaperPanel(dicImage, dicFont);
            showBigPaperPnl.Location = new Vector2(210, 165);
            showSmallPaperPnl = new ShowPaperPanel(dicImage, dicFont);
            showSmallPaperPnl.Location = new Vector2(15, 255);

            showItemPnl = new ShowItemPanel(dicImage, dicFont);
            showItemPnl.Location = new Vector2(45, 240);
            // Half the panel size, (75, 60), which is the middle of its 150 by 120 area.
            showItemPnl.Center = new Vector2(150, 120) / 2;
            showItemPnl.Size = new Point(150, 120);

            this.Controls.Add(showBigPaperPnl);
            this.Controls.Add(showSmallPaperPnl);
            this.Controls.Add(showItemPnl);        

            Multi = 1;

            IsEnabledBtnExtra = true;
            IsEnabledBtnJugar = true;
        }

        /// <summary>
        /// Reads assets by fixed keys; the Dictionary indexer throws KeyNotFoundException if a key
        /// is missing.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();

            showBigPaperPnl.SetPaper(false);
            showSmallPaperPnl.SetPaper(true);

            spin = dicImage["spin"];
            spin_cover = dicImage["spin_cover"];
            multiMbox = dicImage["multiMbox"];
            paper2 = dicImage["paper2"];
            centerRect = dicImage["centerRect"];
            coin = dicVideo["coin"];
            impact24 = dicFont["impact24"];
        }

        /// <summary>
        /// Clears spin, payout, select and roll state back to idle. Update calls it when a payout
        /// reaches zero, and it must run before the next event can start cleanly.
        /// </summary>
        public void Reset() {
            ((Manager)Parent).StopItemBGCue();

            IsStop = false;

            isStoppedSpin = false;
            isStoppedBySecondItem = false;
            isSlowing = false;

            speedUpFactor = 0.7f;
            stopFactor = 1;
            isTopSpeed = false;

            spinTime = 0;
            rotation = 0;
            spinCount = 0;
            cntBlink = 0;
            spinLoop = 250;

            Multi = 1;

            IsPlusMode = false;

            IsSpinMode = false;
            HasMulti = false;
            showSmallPaperPnl.IsEnabled = false;
            showItemPnl.Reset();

            IsRollMode = false;
            HasSecondItem = false;
            Multi = 1;

            CntSelectNum = 0;
            IsSelectMode = false;

            kind = -1;
            IsSkip = false;

            showBigPaperPnl.IsEnabled = false;
            IsShowing = false;
            HasEvent = false;

            IsEnabledBtnExtra = true;
            IsEnabledBtnJugar = true;

            SetBtnEnable("extra", true);
            SetBtnEnable("jugar", true);

            HasMultiItemBtn(false);
        }

        /// <summary>
        /// Records an event. A non-multiplier event that arrives while a multiplier is held becomes
        /// the second item and also acts as a stop request for the wheel.
        /// </summary>
        public void SetEvent(int kind, decimal bonusAmt, int multi, int cntSelect, int rollCnt, 
            bool hasOtherItem, decimal multiDefMoney, int multiSpinCnt)
        {
            this.kind = kind;
            this.hasOtherItem = hasOtherItem;
            HasEvent = true;
            IsShowing = true;

            // A held multiplier means the wheel is running, so this event is shown in showItemPnl
            // and starts the stop through isStoppedBySecondItem.
            if (HasMulti && kind != 1)
            {
                isStoppedBySecondItem = true;
                HasSecondItem = true;
                showItemPnl.IsEnabled = true;
                showItemPnl.Rotation = 0;
                showItemPnl.Kind = kind;

                if (kind == 0)
                {
                    showSmallPaperPnl.Text = bonusAmt.ToString("0.##") + " credit item";
                }
                else if (kind == 1)
                {
                    showSmallPaperPnl.Text = "";
                }
                else if (kind == 2)
                {
                    // The Spanish form puts a line break before the word.
                    showSmallPaperPnl.Text = Translation.Trans("Select") + (Game1.EnvLanguage == "es" ? "\n" : "")+ " ítem";
                }
                else if (kind == 3)
                {
                    showSmallPaperPnl.Text = rollCnt + Translation.Trans(" times free");
                }
            }

            // Each reward below is scaled by Multi, so a multiplier won earlier and still held in
            // Multi applies here. With Multi 3, a 5 credit bonus gives pendingPlusMoney 15, and 4
            // selections give 12.
            if (kind == 0)
            {
                pendingPlusMoney = bonusAmt * Multi;
                HasDoneEvent = true;
            }
            else if (kind == 1)
            {
                // A second multiplier while one is held changes nothing, and HasDoneEvent is not
                // set for it.
                if (!HasMulti)
                {
                    HasMulti = true;
                    Multi = multi;
                    IsSpinMode = true;
                    stopSpinCount = multiSpinCnt;
                    // With no follow-up item, the multiplier event turns into a money event, so
                    // Update pays it after the wheel finishes. For example, multi 3 and
                    // multiDefMoney 2 give pendingPlusMoney 6.
                    if (!hasOtherItem)
                    {
                        this.kind = 0;
                        showSmallPaperPnl.Text = multiDefMoney.ToString("0.##") + " credit";
                        pendingPlusMoney = multiDefMoney * Multi;
                        HasDoneEvent = true;
                    }
                }
            }
            else if (kind == 2)
            {
                CntSelectNum = cntSelect * Multi;
                HasDoneEvent = true;

            }
            else if (kind == 3)
            {
                RollCnt = rollCnt * Multi;
                HasDoneEvent = true;
            }

            // Both buttons stay disabled until Reset.
            IsEnabledBtnExtra = false;
            IsEnabledBtnJugar = false;

            SetBtnEnable("extra", false);
            SetBtnEnable("jugar", false);
        }

        public bool IsStop { get; set; }
        /// <summary>
        /// While isItemShowing is true, nothing advances. Spin mode takes precedence over all
        /// reward kinds until Spin clears IsSpinMode.
        /// </summary>
        public override void Update(GameTime gameTime, bool isItemShowing)
        {
            if(!IsSpinMode){

                if (!isItemShowing)
                {

                    if (kind == 0)
                    {
                        if (pendingPlusMoney > 0)
                        {
                            if (!IsPlusMode)
                            {
                                // Runs only on the first payout tick, so the cue starts once and
                                // setPlusMoney is fixed for the whole countdown.
                                IsPlusMode = true;
                                setPlusMoney = pendingPlusMoney;
                                ((Manager)Parent).PlayItemBGCue("moneyItem");
                            }

                            // The step size comes from the starting total. For example, 15 gives
                            // 0.1 per tick, about 150 ticks, and 0.5 gives 0.001 per tick, about
                            // 500 ticks.
                            decimal step = 0.1m;

                            if (setPlusMoney <= 1) {
                                step = 0.001m;
                            }
                            else if (setPlusMoney <= 10) {
                                step = 0.01m;
                            }
                            else if (setPlusMoney <= 40) {
                                step = 0.1m;
                            }
                            else {
                                step = 1m;
                            }

                            // Clamping makes the last step equal the remainder, so
                            // pendingPlusMoney lands on exactly 0 and never goes negative. For
                            // example, 0.05 left with a step of 0.1 gives a step of 0.05.
                            if (step > pendingPlusMoney) {
                                step = pendingPlusMoney;
                            }

                            pendingPlusMoney -= step;
                            PlusMoney += step;
                            ((Manager)Parent).MainProfit += step;
                            showBigPaperPnl.Text = "+ " + pendingPlusMoney.ToString("0.###");
                            showBigPaperPnl.IsEnabled = true;
                            showBigPaperPnl.IsShowingPlusMoney = true;

                            // Skip moves the whole remainder at once after this tick's step, so
                            // the total added is the same as with a full countdown.
                            if (IsSkip)
                            {
                                IsSkip = false;
                                PlusMoney += pendingPlusMoney;
                                ((Manager)Parent).MainProfit += pendingPlusMoney;
                                pendingPlusMoney = 0;
                            }

                            // Reset sets kind back to -1 and clears IsPlusMode, which ends the
                            // payout.
                            if (pendingPlusMoney == 0)
                            {
                                Reset();
                                return;
                            }
                        }
                    }
                    else if (kind == 2)
                    {
                        // Only latches select mode and its cue; kind stays 2 until Reset.
                        if (!IsSelectMode)
                        {
                            IsSelectMode = true;
                            ((Manager)Parent).PlayItemBGCue("inDream");
                        }
                    }
                    else if (kind == 3)
                    {
                        // The button is disabled again on each tick while kind 3 runs.
                        IsEnabledBtnJugar = false;
                        SetBtnEnable("jugar", false);

                        IsRollMode = true;
                        // Advances one coin frame each time more than 17 ms have gathered,
                        // wrapping after frame 90, so the coin video needs at least 91 frames for
                        // Draw.
                        rollTime += gameTime.ElapsedGameTime.Milliseconds;

                        if (rollTime > 17)
                        {
                            rollTime = 0;
                            frame++;
                            if (frame == 91)
                            {
                                frame = 0;
                            }
                        }

                        // Called on every tick of kind 3; RollCnt is not changed here.
                        FreeRoll(gameTime);
                    }
                }
            }
            else
            {
                if (!isItemShowing)
                {
                    // The wheel only advances while no item is showing.
                    Spin(gameTime);
                }
            }
        }

        /// <summary>
        /// This is the wheel state machine. In the first phase, each tick multiplies spinLoop (ms
        /// per step) by 0.7, speeding up from 250 ms until it drops below 5 ms. The phase then
        /// switches to top speed. After a stop request, spinLoop is multiplied by stopFactor once
        /// per full turn until it reaches at least 245 ms at step stopSpinCount. It is then set to
        /// 251, which sets off the result blink.
        /// </summary>
        private void Spin(GameTime gameTime)
        {
            // At most one step happens per call, so the step rate is also limited by the frame
            // rate.
            spinTime += gameTime.ElapsedGameTime.Milliseconds;
            // With 250 and the factor 0.7, spinLoop falls below 5 on the 12th step (about 4.94),
            // and that step leaves it near 3.46 with spinCount 12, below the 21 limit.
            if (spinTime > spinLoop && !isTopSpeed)
            {
                if (spinLoop < 5)
                {
                    isTopSpeed = true;
                }
                spinTime = 0;
                spinLoop *= speedUpFactor;

                spinCount++;
                if (spinCount >= 21)
                {
                    throw new Exception("spinCount error");
                }

                // One step is 1/20 of a turn, which is 18 degrees, matching 20 sectors.
                rotation += (MathHelper.Pi * 2 / 20);
                rotation %= (MathHelper.Pi * 2);

                // A stop request set during speed-up is cleared here, so only requests at top
                // speed take effect; isStoppedBySecondItem is not cleared and carries over.
                isStoppedSpin = false;
            }

            // The spinLoop < 250 guard stops top-speed stepping once spinLoop is set to 251.
            if (spinTime > spinLoop && spinLoop < 250 && isTopSpeed)
            {
                if (!IsStop)
                {
                    // The stop is requested either from outside through isStoppedSpin or by a
                    // second item arriving through isStoppedBySecondItem. It is handled only
                    // once, because IsStop stays set until Reset.
                    if (isStoppedSpin || isStoppedBySecondItem)
                    {
                        IsStop = true;                        
                        isStoppedSpin = false;
                        isStoppedBySecondItem = false;

                        isPressedStop = true;

                        // The factor is picked so that, applied once per turn, spinLoop climbs
                        // back toward 250 over about stopSpinCount+100 turns. For example, with
                        // spinLoop 3.5 and stopSpinCount 5, the factor is (250/3.5)^(1/105),
                        // which is about 1.041.
                        stopFactor = Math.Pow((250 / spinLoop), 1.0 / (this.stopSpinCount + 100.0));
                        isSlowing = false;
                    }
                }
                // Slowing can start only at sector 20, and once isSlowing is set spinLoop grows on
                // every step. From 3.5 with a factor of about 1.041, it passes 245 after roughly
                // 106 steps.
                if (spinCount % 20 == 0 && stopFactor != 1)
                {
                    isSlowing = true;
                }
                if (isSlowing)
                {
                    spinLoop *= stopFactor;            
                }

                spinTime = 0;
                
                spinCount++;
                rotation += (MathHelper.Pi * 2 / 20);
                rotation %= (MathHelper.Pi * 2);

                // Keeps spinCount within 1 to 20 in this phase.
                if (spinCount == 21)
                {
                    spinCount = 1;
                }

                // Sectors map to multipliers in pairs: 1-2 give 4, 5-6, 13-14 and 17-18 give 2,
                // 9-10 give 3, and the other pairs give 1.
                if (spinCount < 21 && spinCount >= 19) {
                    spinMulti = 1;
                }
                if (spinCount < 3 && spinCount >= 1) {
                    spinMulti = 4;
                }
                if (spinCount < 5 && spinCount >= 3) {
                    spinMulti = 1;
                }
                if (spinCount < 7 && spinCount >= 5) {
                    spinMulti = 2;
                }
                if (spinCount < 9 && spinCount >= 7) {
                    spinMulti = 1;
                }
                if (spinCount < 11 && spinCount >= 9) {
                    spinMulti = 3;
                }
                if (spinCount < 13 && spinCount >= 11) {
                    spinMulti = 1;
                }
                if (spinCount < 15 && spinCount >= 13) {
                    spinMulti = 2;
                }
                if (spinCount < 17 && spinCount >= 15) {
                    spinMulti = 1;
                }
                if (spinCount < 19 && spinCount >= 17) {
                    spinMulti = 2;
                }

                // The wheel can only settle when the sector count equals stopSpinCount. A
                // spinLoop of 251 is above the limits of both spin phases, so all stepping stops.
                if (this.spinCount == this.stopSpinCount && this.spinLoop >= 245)
                {
                    this.spinLoop = 251;
                }

                // Alternates two cues so that consecutive clicks differ.
                if(isSpinSounded)
                {
                    ((Manager)Parent).PlayEffectCue("wood1");
                    isSpinSounded = false;
                }
                else
                {
                    ((Manager)Parent).PlayEffectCue("wood2");
                    isSpinSounded = true;
                }
            }

            // Same as "no other item, or the second item has arrived"; the blink holds until then.
            if(HasSecondItem && hasOtherItem || !hasOtherItem)
            {
                // After the wheel settles, a blink tick runs every 200 ms or more, moving X from 1
                // to 2 and back to 1 with cntBlink rising. Seven cycles take about 14 ticks.
                if (spinLoop >= 251 && cntBlink < 7 && spinTime > 200)
                {
                    // Only on the first blink tick: play the cue and swap the item panel for the
                    // reward text.
                    if (cntBlink == 0 && spinRectFrame.X == 1)
                    {
                        ((Manager)Parent).PlayEffectCue("multiNum");

                        showSmallPaperPnl.IsEnabled = true;
                        showItemPnl.IsEnabled = false;
                    }

                    spinTime = 0;      
                    spinRectFrame.X += 1;

                    if (spinRectFrame.X >= 3) {
                        spinRectFrame.X = 1;
                        cntBlink++;
                    }
                }

                // Ends spin mode, so the next Update runs the pending kind. The second item's
                // reward was already scaled in SetEvent, so setting Multi to 1 here does not
                // change it.
                if (cntBlink >= 7)
                {
                    Multi = 1;
                    IsSpinMode = false;
                    HasMulti = false;
                    showSmallPaperPnl.IsEnabled = false;
                    IsSkip = false;
                }
            }
        }

        int frame = 0;
        int rollTime = 0;

        /// <summary>
        /// Overlays are drawn after the base panel and only while no item is showing.
        /// </summary>
        public void Draw(SpriteBatch sp, bool isItemShowing)
        {
            base.Draw(sp);

            if (!isItemShowing)
            {
                if (this.HasMulti)
                {
                    // Each shadow copy uses the same layer depth base, Level/1000 + Priority, with
                    // a slightly smaller offset than the image it shades.
                    sp.Draw(this.multiMbox, this.Pos + new Vector2(0, 176.5f), null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, this.Level / 1000.0f + this.Priority + 0.071f);
                    sp.Draw(this.multiMbox, this.Pos + new Vector2(0, 176.5f) + new Vector2(20, 20),
                        null, new Color(0.1f, 0.1f, 0.1f, 0.5f), 0, Vector2.Zero, 1, SpriteEffects.None, this.Level / 1000.0f + this.Priority + 0.07f);

                    // Rotates around (150, 150) of the texture, whose centre sits at Pos + (400,
                    // 301.5); the shadow is not rotated.
                    sp.Draw(spin, this.Pos + new Vector2(400, 301.5f), null, Color.White, rotation, new Vector2(150, 150), 1, SpriteEffects.None, this.Level / 1000.0f + this.Priority + 0.072f);
                    sp.Draw(spin, this.Pos + new Vector2(400, 301.5f) + new Vector2(6, 6), null, new Color(0.1f, 0.1f, 0.1f, 0.5f), 
                        0, new Vector2(150, 150), 1, SpriteEffects.None, this.Level / 1000.0f + this.Priority + 0.0715f);

                    sp.Draw(spin_cover, this.Pos + new Vector2(400, 301.5f), null, Color.White, 0, new Vector2(150, 150), 1, 
                        SpriteEffects.None, this.Level / 1000.0f + this.Priority + 0.0729f);

                    // Ten labels sit on every other sector, 36 degrees apart with a 0.2 rad
                    // offset. An origin y of 140 puts each label 140 px out from the centre, and
                    // they turn with rotation.
                    sp.DrawString(impact24, "X1", this.Pos + new Vector2(400, 301.5f), Color.White, this.rotation + 0.2f, new Vector2(impact24.MeasureString("X1").X / 2, 140), 1,
                        SpriteEffects.None, this.Level / 1000.0f + this.Priority + 0.073f);
                    sp.DrawString(impact24, "X2", this.Pos + new Vector2(400, 301.5f), Color.White, this.rotation + MathHelper.Pi * 2.0f / 20 * 2 + 0.2f, new Vector2(impact24.MeasureString("X2").X / 2, 140), 1,
                        SpriteEffects.None, this.Level / 1000.0f + this.Priority + 0.073f);

                    sp.DrawString(impact24, "X1", this.Pos + new Vector2(400, 301.5f), Color.White, this.rotation + MathHelper.Pi * 2.0f / 20 * 4 + 0.2f, new Vector2(impact24.MeasureString("X1").X / 2, 140), 1,
                        SpriteEffects.None, this.Level / 1000.0f + this.Priority + 0.073f);
                    sp.DrawString(impact24, "X2", this.Pos + new Vector2(400, 301.5f), Color.White, this.rotation + MathHelper.Pi * 2.0f / 20 * 6 + 0.2f, new Vector2(impact24.MeasureString("X2").X / 2, 140), 1,
                        SpriteEffects.None, this.Level / 1000.0f + this.Priority + 0.073f);

                    sp.DrawString(impact24, "X1", this.Pos + new Vector2(400, 301.5f), Color.White, this.rotation + MathHelper.Pi * 2.0f / 20 * 8 + 0.2f, new Vector2(impact24.MeasureString("X1").X / 2, 140), 1,
                        SpriteEffects.None, this.Level / 1000.0f + this.Priority + 0.073f);
                    sp.DrawString(impact24, "X3", this.Pos + new Vector2(400, 301.5f), Color.White, this.rotation + MathHelper.Pi * 2.0f / 20 * 10 + 0.2f, new Vector2(impact24.MeasureString("X3").X / 2, 140), 1,
                        SpriteEffects.None, this.Level / 1000.0f + this.Priority + 0.073f);

                    sp.DrawString(impact24, "X1", this.Pos + new Vector2(400, 301.5f), Color.White, this.rotation + MathHelper.Pi * 2.0f / 20 * 12 + 0.2f, new Vector2(impact24.MeasureString("X1").X / 2, 140), 1,
                        SpriteEffects.None, this.Level / 1000.0f + this.Priority + 0.073f);
                    sp.DrawString(impact24, "X2", this.Pos + new Vector2(400, 301.5f), Color.White, this.rotation + MathHelper.Pi * 2.0f / 20 * 14 + 0.2f, new Vector2(impact24.MeasureString("X2").X / 2, 140), 1,
                        SpriteEffects.None, this.Level / 1000.0f + this.Priority + 0.073f);

                    sp.DrawString(impact24, "X1", this.Pos + new Vector2(400, 301.5f), Color.White, this.rotation + MathHelper.Pi * 2.0f / 20 * 16 + 0.2f, new Vector2(impact24.MeasureString("X1").X / 2, 140), 1,
                        SpriteEffects.None, this.Level / 1000.0f + this.Priority + 0.073f);
                    sp.DrawString(impact24, "X4", this.Pos + new Vector2(400, 301.5f), Color.White, this.rotation + MathHelper.Pi * 2.0f / 20 * 18 + 0.2f, new Vector2(impact24.MeasureString("X4").X / 2, 140), 1,
                        SpriteEffects.None, this.Level / 1000.0f + this.Priority + 0.073f);

                    // The centre label is centred with the size of "X1" for any value, together
                    // with its shadow.
                    sp.DrawString(impact24, "X" + spinMulti, this.Pos + new Vector2(400, 301.5f), Color.DeepSkyBlue, 0, new Vector2(impact24.MeasureString("X1").X / 2, impact24.MeasureString("X1").Y / 2), 1,
                        SpriteEffects.None, this.Level / 1000.0f + this.Priority + 0.073f);
                    sp.DrawString(impact24, "X" + spinMulti, this.Pos + new Vector2(400, 301.5f) + new Vector2(4, 4), new Color(0.1f, 0.1f, 0.1f, 0.5f), 0, 
                        new Vector2(impact24.MeasureString("X1").X / 2, impact24.MeasureString("X1").Y / 2), 1,
                        SpriteEffects.None, this.Level / 1000.0f + this.Priority + 0.0725f);

                    // From the first finished blink, the held Multi is shown at three times its
                    // size to the right of the wheel.
                    if (cntBlink >= 1)
                    {
                        sp.DrawString(impact24, "X" + this.Multi, this.Pos + new Vector2(650, 301.5f), Color.IndianRed, 0, new Vector2(0, impact24.MeasureString("X" + this.Multi).Y / 2), 3,
                            SpriteEffects.None, this.Level / 1000.0f + this.Priority + 0.073f);
                        sp.DrawString(impact24, "X" + this.Multi, this.Pos + new Vector2(650, 301.5f) + new Vector2(5, 5), new Color(0.1f, 0.1f, 0.1f, 0.5f), 0, new Vector2(0, impact24.MeasureString("X" + this.Multi).Y / 2), 3,
                            SpriteEffects.None, this.Level / 1000.0f + this.Priority + 0.072f);
                    }

                    // Before the blink, column 0 of the centerRect sheet is drawn; during the
                    // blink, column 1 or 2 is drawn, per spinRectFrame.
                    if (cntBlink == 0)
                    {
                        sp.Draw(centerRect, this.Pos + new Vector2(400, 301.5f), new Rectangle(0, 0, 75, 75), Color.White, 0, new Vector2(37, 37), 1, SpriteEffects.None, this.Level / 1000.0f + this.Priority + 0.0721f);
                    }
                    else
                    {
                        sp.Draw(centerRect, this.Pos + new Vector2(400, 301.5f), new Rectangle(this.spinRectFrame.X * 75, 0, 75, 75), Color.White, 0, new Vector2(37, 37), 1,
                            SpriteEffects.None, this.Level / 1000.0f + this.Priority + 0.0721f);
                    }
                }


                // The coin animation uses the frame advanced in Update and stays until Reset
                // clears IsRollMode.
                if (this.IsRollMode)
                {
                    sp.Draw(coin[frame], this.Pos + new Vector2(120, 100), null, Color.White, 0, Vector2.Zero, 2,
                        SpriteEffects.None, this.Level / 1000.0f + this.Priority + 0.072f);
                    sp.Draw(coin[frame], this.Pos + new Vector2(120, 100) + new Vector2(30, 30), null, new Color(0.1f, 0.1f, 0.1f, 0.5f), 0, Vector2.Zero, 2,
                        SpriteEffects.None, this.Level / 1000.0f + this.Priority + 0.071f);
                }
            }
        }
    }
}
