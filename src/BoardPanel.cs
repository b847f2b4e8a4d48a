/*
 * Holds one bingo card of twenty numbers in a 4×5 grid of NumberPanel controls, together with its
 * bet, profit and open or closed state. Each drawn number arrives through MarkNum, which marks the
 * matching cell and asks CheckShape which shapes are now complete. Newly completed shapes are
 * queued, and Update plays them one at a time through VideoPanel, adding each payout to this board
 * and to the Manager. While the queue holds shapes, IsAbleNextBall stays false. Draw renders the
 * board, bet and profit, plus guide lines for cells that are pre-checked but not yet checked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AndroidBingo.Controls;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace AndroidBingo
{
    class BoardPanel : GamePanel
    {
        private SelectNumBallHandler SelectNumBall;
        /// <summary>
        /// The grid is indexed [row, col], with 4 rows and 5 columns, and every loop in this class
        /// walks it row by row.
        /// </summary>
        NumberPanel[,] numPnlArr = new NumberPanel[4, 5];
        RefMark refMark = new RefMark();
        /// <summary>
        /// Maps each completed shape id to whether its video has already played. New keys start as
        /// false, and Update flips a key to true when that shape's video finishes.
        /// </summary>
        Dictionary<int, bool> dicComplete = new Dictionary<int, bool>();
        /// <summary>
        /// Queue of shape ids whose videos have not played yet, in ascending order; Update always
        /// works on index 0.
        /// </summary>
        List<int> sortedCompleteList = new List<int>();
        

        SpriteFont comicSansMs18;
        Texture2D openedBoardImage;
        Texture2D closedBoardImage;
        Texture2D coverImage;
        Texture2D gana;
        Dictionary<string, Texture2D> dicImage;
        Dictionary<string, SpriteFont> dicFont;

        decimal bet;
        bool isOpened;
        bool isSelectMode;


        LabelButton lblBtnOpenClose;

        /// <summary>
        /// Set by the latest MarkNum call. It is read when a shape 13 video starts, to decide
        /// whether the jackpot is called.
        /// </summary>
        bool isExtra;
        /// <summary>
        /// Setting the bet copies it to all 20 cells. Draw also reads the backing field to pick the
        /// board tint.
        /// </summary>
        public decimal Bet
        {
            get { return bet; }
            set
            {
                bet = value;
                for (int row = 0; row < 4; row++)
                {
                    for (int col = 0; col < 5; col++)
                    {
                        numPnlArr[row, col].Bet = value;
                    }
                }
            }
        }
        CheckShape chkShape;
        public decimal Profit { get; set; }
        /// <summary>
        /// TotalProfit is what CheckShape reports for all completed shapes. Profit climbs toward it
        /// as each shape's video starts and is set equal to it once the queue empties.
        /// </summary>
        public decimal TotalProfit { get; set; }
        /// <summary>
        /// Count of complete shapes at the last MarkNum that found new ones; shapes count as new
        /// only when the count grows past this value.
        /// </summary>
        int prevCntComplete = 0;

        bool isPressed;
        /// <summary>
        /// isUpProfit and time drive the one-second enlargement of the profit text after a payout.
        /// </summary>
        public bool isUpProfit;
        public int time;
        /// <summary>
        /// The null check covers the assignment in the constructor, which runs before the button
        /// exists; after that, the caption follows the state.
        /// </summary>
        public bool IsOpened
        {
            get { return isOpened; }
            set
            {
                isOpened = value;
                if (lblBtnOpenClose != null)
                    lblBtnOpenClose.Text = Translation.Trans(isOpened ? "Close" : "Open");
            }
        }
        public bool IsPlayingVideo { get; set; }
        public bool HasPreBingo { get; set; }
        public bool IsAbleNextBall { get; set; }
        public int BoardNumber { get; set; }

        Line line;
        VideoPanel videoPnl;
        public BoardPanel(Dictionary<string, Texture2D> dicImage, Dictionary<string, SpriteFont> dicFont, Dictionary<int, Rectangle> dicNumber, Dictionary<int, Color> dicColor, int boardNumber, MiniBoardPnl miniBoardPnl, Dictionary<string, Texture2D[]> dicVideo, SetCountLineHandler SetCountLine, SelectNumBallHandler SelectNumBall)
        {
            this.dicImage = dicImage;
            this.dicFont = dicFont;
            this.SelectNumBall = SelectNumBall;

            BoardNumber = boardNumber;
            DefaultColor = Color.White;
            OnCursorColor = Color.White;
            IsOpened = true;
            IsAbleNextBall = true;
            // CheckPreBingo is handed to CheckShape as its callback, so the shape checker reports
            // pre-bingo back through this board.
            chkShape = new CheckShape(miniBoardPnl, SetCountLine, boardNumber, CheckPreBingo);
            line = new Line(dicImage, dicColor);
            for (int row = 0; row < 4; row++)
            {
                for (int col = 0; col < 5; col++)
                {
                    numPnlArr[row, col] = new NumberPanel(dicImage, dicFont, dicNumber);
                    // Cells are spaced 57 by 43 pixels from an offset of (3, 28); for example, row
                    // 2, column 3 sits at (174, 114).
                    numPnlArr[row, col].Location = new Vector2(3 + col * 57, 28 + row * 43);
                    numPnlArr[row, col].MouseClick += new MouseEventHandler(NumberPnl_MouseClick);
                    numPnlArr[row, col].OnCursor += new MouseEventHandler(NumberPnl_OnCursor);
                    numPnlArr[row, col].OffCursor += new MouseEventHandler(NumberPnl_OffCursor);
                    Controls.Add(numPnlArr[row, col]);
                }
            }
            videoPnl = new VideoPanel(dicVideo);

            lblBtnOpenClose = new LabelButton(dicImage, dicFont);
            lblBtnOpenClose.Location = new Vector2(245, 5);
            // The caption starts as Close because the board starts opened.
            lblBtnOpenClose.Text = Translation.Trans("Close");
            lblBtnOpenClose.MouseClick += new MouseEventHandler(LblBtnOpenClose_MouseClick);
            Controls.Add(videoPnl);
            Controls.Add(lblBtnOpenClose);
        }

        private void NumberPnl_OffCursor(object sender, EventArgs e)
        {
            // Hover, unhover and click react only in select mode, and only on cells that are
            // neither checked nor pre-bingo.
            if ((sender as NumberPanel).IsSelectMode && !(sender as NumberPanel).IsChecked && !(sender as NumberPanel).IsPreBingo)
            {
                (sender as NumberPanel).IsOnCursor = false;
            }
        }
        private void NumberPnl_OnCursor(object sender, EventArgs e)
        {
            if ((sender as NumberPanel).IsSelectMode && !(sender as NumberPanel).IsChecked && !(sender as NumberPanel).IsPreBingo)
            {
                // The sound plays only when the cursor first enters a cell, not on every frame it
                // stays there.
                if (!(sender as NumberPanel).IsOnCursor)
                    (Parent as Manager).PlayEffectCue("intersectNum");
                (sender as NumberPanel).IsOnCursor = true;
            }

        }
        private void NumberPnl_MouseClick(object sender, MouseEventArgs e)
        {
            if ((sender as NumberPanel).IsSelectMode && !(sender as NumberPanel).IsChecked && !(sender as NumberPanel).IsPreBingo)
            {
                // The chosen number goes to the SelectNumBall delegate that was given to the
                // constructor.
                SelectNumBall((sender as NumberPanel).Number);
                (Parent as Manager).PlayEffectCue("selectNum");
            }
        }


        void LblBtnOpenClose_MouseClick(object sender, MouseEventArgs e)
        {
            // Toggling is allowed only while the Manager reports IsReset, and the Manager is told
            // the new state together with this board's number.
            if ((Parent as Manager).IsReset)
            {
                IsOpened = IsOpened ? false : true;
                (Parent as Manager).CallOpenBoard(BoardNumber, IsOpened);
            }
        }

        public void RemoveStar()
        {
            for (int row = 0; row < 4; row++)
            {
                for (int col = 0; col < 5; col++)
                {
                    numPnlArr[row, col].IsStarShape = false;
                }
            }
        }


        /// <summary>
        /// Every key read here must exist in the shared dictionaries, or the indexer throws. The
        /// board's size comes from the opened board image.
        /// </summary>
        public override void LoadContent()
        {
            openedBoardImage = dicImage["openedBoardImage"];
            closedBoardImage = dicImage["closedBoardImage"];
            coverImage = dicImage["cover"];
            gana = dicImage["gana"];
            comicSansMs18 = dicFont["comicSansMs18"];
            lblBtnOpenClose.Font = dicFont["arial8"];
            line.ContentLoad();
            Size = new Point(openedBoardImage.Width, openedBoardImage.Height);
            base.LoadContent();
        }

        /// <summary>
        /// Clears the profits, the shape queue, the shape checker and every cell, but leaves
        /// IsOpened and Bet as they are. fontSize drops to 0.6 and stays there until the next
        /// payout pulse.
        /// </summary>
        public void Reset()
        {
            HasPreBingo = false;
            TotalProfit = 0;
            Profit = 0;
            prevCntComplete = 0;
            dicComplete = new Dictionary<int, bool>();
            sortedCompleteList = new List<int>();
            chkShape.Reset();
            for (int row = 0; row < 4; row++)
            {
                for (int col = 0; col < 5; col++)
                {
                    numPnlArr[row, col].Reset();
                }
            }
            isUpProfit = false;
            time = 0;
            fontSize = 0.6f;
        }

        /// <summary>
        /// Called by CheckShape; it marks this board and forwards the number and profit to the
        /// Manager.
        /// </summary>
        public void CheckPreBingo(int preBingoNum,decimal profit)
        {
            HasPreBingo = true;
            (Parent as Manager).CallCheckPreBingo(BoardNumber, preBingoNum,profit);
        }

        public void SetSelectMode(bool isSelectMode)
        {
            this.isSelectMode = isSelectMode;
            for (int row = 0; row < 4; row++)
            {
                for (int col = 0; col < 5; col++)
                {
                    numPnlArr[row, col].IsSelectMode = isSelectMode;
                }
            }
        }

        public int GetPreBingoNumber()
        {
            return chkShape.PreBingoNumber;
        }

        public bool HasExtraShape()
        {
            return chkShape.HasExtraShape;
        }

        /// <summary>
        /// The array is read row by row, so cell [row, col] takes numbers[row * 5 + col] and the
        /// array needs at least 20 entries; for example, numbers[7] lands at row 1, column 2.
        /// </summary>
        public void SetNumbers(int[] numbers)
        {
            int iter = 0;
            for (int row = 0; row < 4; row++)
            {
                for (int col = 0; col < 5; col++)
                {
                    numPnlArr[row, col].Number = numbers[iter];

                    iter++;
                }
            }
        }


        public void MarkNum(int num, bool isExtra)
        {
            this.isExtra = isExtra;
            for (int row = 0; row < 4; row++)
            {
                for (int col = 0; col < 5; col++)
                {
                    if (numPnlArr[row, col].Number == num)
                    {
                        numPnlArr[row, col].IsChecked = true;
                        numPnlArr[row, col].IsPreChecked = false;
                        numPnlArr[row, col].IsCheckedExtra = isExtra;
                        // This break leaves only the column loop, so the remaining rows are still
                        // scanned for the same number.
                        break;
                    }
                }
            }
            // CompareMark re-checks shapes over the whole grid after each mark, and its Profit is
            // the running total for the card.
            chkShape.CompareMark(numPnlArr, Bet);
            TotalProfit = chkShape.Profit;
            int cntCompleteShape = chkShape.CompleteShapeList.Count;
            // Playback starts only when the completed-shape count grows. Blocking the next ball
            // keeps the draw paused until Update has played every queued video.
            if (cntCompleteShape > 0 && cntCompleteShape > prevCntComplete)
            {
                IsAbleNextBall = false;
                prevCntComplete = cntCompleteShape;

                foreach (int shape in chkShape.CompleteShapeList)
                {
                    if (!dicComplete.ContainsKey(shape))
                        dicComplete.Add(shape, false);
                }
                // The queue is rebuilt from shapes whose video has not played yet, in ascending id
                // order.
                sortedCompleteList = dicComplete.Where(s => !s.Value && !sortedCompleteList.Contains(s.Key)).OrderBy(s => s.Key).Select(s => s.Key).ToList();
            }
        }

        public override void Update(Rectangle mouseRect, GameTime gameTime)
        {
            if (IsEnabled)
            {
                foreach (Control control in Controls)
                {
                    control.Update(mouseRect, gameTime);
                }
                // Pointer input counts only for the front board, only while it is opened, and only
                // while the game is active.
                if (IsFront && IsOpened && Manager.isActiveGame)
                {
                    Rectangle thisrect = Rect;
                    if (thisrect.Intersects(mouseRect))
                    {
                        // The open/close button sits in the top 30 pixels, so hover and click on
                        // the board itself start below that strip.
                        if (mouseRect.Y > Rect.Top + 30)
                        {
                            if (onCursorEventDele != null)
                                onCursorEventDele.Invoke(this, null);

                            if ((Mouse.GetState().LeftButton == ButtonState.Pressed) || InputTouch.GetTouchPressed())
                            {
                                if (!isPressed)
                                    isPressed = true;
                            }
                            else
                            {
                                // A click fires on release after a press inside the board; leaving
                                // the board clears isPressed, so a press dragged outside never
                                // clicks.
                                if (isPressed)
                                {
                                    isPressed = false;

                                    if (mouseClickEventDele != null)
                                        mouseClickEventDele(this, null);
                                }
                            }
                        }
                    }
                    if (!thisrect.Intersects(mouseRect))
                    {
                        isPressed = false;

                        if (offCursorEventDele != null)
                            offCursorEventDele.Invoke(this, null);
                    }
                }
            }
            if (IsEnabled)
            {
                // Each frame either finishes the current shape, once VideoPanel sets IsNext, or
                // starts the next shape when nothing is playing.
                if (!IsAbleNextBall && sortedCompleteList.Count > 0)
                {
                    if (videoPnl.IsNext)
                    {
                        dicComplete[sortedCompleteList[0]] = true;
                        sortedCompleteList.RemoveAt(0);
                        videoPnl.IsNext = false;
                        // With the queue empty, the board returns to play: Profit is matched to
                        // TotalProfit, the next ball is allowed, skipping is cleared and the
                        // highlights are removed.
                        if (sortedCompleteList.Count == 0)
                        {
                            IsPlayingVideo = false;
                            Profit = TotalProfit;
                            IsAbleNextBall = true;
                            videoPnl.IsSkip = false;
                            MarkBlue(null);
                        }
                    }
                    else
                    {
                        if (!videoPnl.IsPlaying)
                        {


                            IsPlayingVideo = true;
                            int shape = sortedCompleteList[0];
                            int number = 0;
                            // For shapes 0 and 3, the modified list encodes a variant as number *
                            // 100 + shape. For example, 203 gives shape 3 with variant 2. Find
                            // returns 0 when nothing matches, which gives variant 0.
                            if (shape == 0 || shape == 3)
                                number = chkShape.ModifiedCompleteShapeList.Find(c => c % 100 == shape) / 100;
                            bool[,] shapeMark = refMark.GetRefMark(shape, number);
                            MarkBlue(shapeMark);
                            isUpProfit = true;
                            time = 0;
                            // The payout is the shape's Precio entry times the bet, added both
                            // here and to the Manager's total. With a Precio of 5 and a bet of 2,
                            // each one grows by 10.
                            Profit += CheckShape.Precio[sortedCompleteList[0]] * Bet;
                            (Parent as Manager).MainProfit += CheckShape.Precio[sortedCompleteList[0]] * Bet;
                            videoPnl.IsJackpot = false;
                            videoPnl.Play(sortedCompleteList[0]);

                            // Shape 13 calls the jackpot only when the latest mark was not an
                            // extra ball.
                            if (sortedCompleteList[0] == 13 && !isExtra)
                            {
                                (Parent as Manager).CallBingoJackpot();
                                videoPnl.IsJackpot = true;
                            }
                        }
                    }
                }
                // After a payout, the profit text scales to 1.2 until the summed frame
                // milliseconds pass 1000, then returns to 1.
                if (isUpProfit)
                {
                    fontSize = 1.2f;
                    time += gameTime.ElapsedGameTime.Milliseconds;
                    if (time > 1000)
                    {
                        time = 0;
                        isUpProfit = false;
                        fontSize = 1f;
                    }
                }
                else if (time != 0)
                {
                    time = 0;
                    fontSize = 1f;
                }
            }
        }

        /// <summary>
        /// A null mask clears every highlight. Otherwise, cells in the mask are highlighted and all
        /// others are cleared with their edges reset, so only the current shape shows.
        /// </summary>
        private void MarkBlue(bool[,] shapeMark)
        {
            if (shapeMark != null)
            {
                for (int row = 0; row < 4; row++)
                {
                    for (int col = 0; col < 5; col++)
                    {
                        if (shapeMark[row, col])
                        {
                            numPnlArr[row, col].HasCompleteShape = true;
                        }
                        else
                        {
                            numPnlArr[row, col].HasCompleteShape = false;
                            numPnlArr[row, col].ResetEdge();
                        }
                    }
                }
            }
            else
            {
                for (int row = 0; row < 4; row++)
                {
                    for (int col = 0; col < 5; col++)
                    {
                        numPnlArr[row, col].HasCompleteShape = false;
                        numPnlArr[row, col].ResetEdge();
                    }
                }
            }
        }
        public void SetCountLineLoc(Point loc, int cntLine, bool isLast)
        {
            // loc.X selects the row and loc.Y the column.
            numPnlArr[loc.X, loc.Y].SetCountLine(cntLine, isLast);
        }

        public void SkipVideo()
        {
            // Skipping only sets VideoPanel.IsSkip; Update clears it once the queue empties.
            if (videoPnl.IsPlaying)
            {
                videoPnl.IsSkip = true;
            }
        }
        public void StopVideo()
        {
            if (videoPnl.IsPlaying)
            {
                videoPnl.Stop();
            }
        }

        float fontSize;
        public override void Draw(SpriteBatch sp)
        {
            base.Draw(sp);
            if (IsVisible)
            {
                // The bet picks the board tint: up to 2 is tan, up to 12 is white and up to 32 is
                // silver. Above 32, the tint from the last assignment stays.
                if (bet <= 2)
                {
                    DefaultColor = Color.Tan;
                }
                else if (bet <= 12)
                {
                    DefaultColor = Color.White;
                }
                else if (bet <= 32)
                {
                    DefaultColor = Color.Silver;
                }

                //보드 그림
                sp.Draw(openedBoardImage, Pos, null, BackColor, 0, Vector2.Zero, 1, 0, Level / 1000.0f + Priority + 0.04f);
                // Images and strings are drawn twice, with the second copy offset by a few pixels
                // in translucent dark grey as a shadow, at a slightly different layer depth.
                sp.Draw(openedBoardImage, Pos + new Vector2(4, 4), null, new Color(0.1f, 0.1f, 0.1f, 0.5f), 0, Vector2.Zero, 1, 0, Level / 1000.0f + Priority + 0.039f);
                if (IsOpened)
                {
                    sp.DrawString(comicSansMs18, Translation.Trans("Bet") + " = " + Bet, Pos + new Vector2(110, 5), Color.Black, 0, Vector2.Zero, 0.6f, 0, Level / 1000.0f + Priority + 0.068f);
                    if (Profit > 0)
                    {
                        sp.Draw(gana, Pos + new Vector2(60, -10), null, Color.WhiteSmoke, 0, Vector2.Zero, 1, 0, Level / 1000.0f + Priority + 0.069f);
                        // The origin is half the measured text size, so scaling by fontSize grows
                        // the profit text around its centre.
                        sp.DrawString(comicSansMs18, Translation.Trans("Profit") + " " + Profit, Pos + new Vector2(155, 13), Color.Red, 0, new Vector2(comicSansMs18.MeasureString(Translation.Trans("Profit") + " " + Profit).X / 2, comicSansMs18.MeasureString(Translation.Trans("Profit") + " " + Profit).Y / 2), fontSize, 0, Level / 1000.0f + Priority + 0.071f);
                        sp.DrawString(comicSansMs18, Translation.Trans("Profit") + " " + Profit, Pos + new Vector2(157, 15), new Color(0.1f, 0.1f, 0.1f, 0.5f), 0, new Vector2(comicSansMs18.MeasureString(Translation.Trans("Profit") + " " + Profit).X / 2, comicSansMs18.MeasureString(Translation.Trans("Profit") + " " + Profit).Y / 2), fontSize, 0, Level / 1000.0f + Priority + 0.070f);
                    }
                }
                else
                {
                    // A closed board draws its closed image 26 pixels down, over the number area,
                    // and shows neither bet nor profit.
                    sp.Draw(closedBoardImage, Pos + new Vector2(0, 26), null, Color.White, 0, Vector2.Zero, 1, 0, Level / 1000.0f + Priority + 0.07f);
                    sp.Draw(closedBoardImage, Pos + new Vector2(0, 26) + new Vector2(4, 4), null, new Color(0.1f, 0.1f, 0.1f, 0.5f), 0, Vector2.Zero, 1, 0, Level / 1000.0f + Priority + 0.069f);
                }
                if (videoPnl.IsPlaying)
                {
                    // While a shape video plays, the number area is covered and no guide lines are
                    // drawn.
                    sp.Draw(coverImage, Pos + new Vector2(1, 26), null, Color.White, 0, Vector2.Zero, 1, 0, Level / 1000.0f + Priority + 0.066f);
                }
                else
                {
                    //line
                    for (int row = 0; row < 4; row++)
                    {
                        for (int col = 0; col < 5; col++)
                        {
                            // Guide lines are drawn only for cells that are pre-checked but not
                            // yet checked, one line for each entry in their PreShapeList.
                            if (numPnlArr[row, col].IsPreChecked && !numPnlArr[row, col].IsChecked)
                            {
                                for (int i = 0; i < numPnlArr[row, col].PreShapeList.Count; i++)
                                {
                                    switch (numPnlArr[row, col].PreShapeList[i] % 100)
                                    {
                                        case 0:
                                            line.DrawLine(sp, new Vector2(Pos.X, numPnlArr[row, col].Pos.Y), new Vector2(Pos.X + 287.5f, numPnlArr[row, col].Pos.Y), 0, Priority + 0.0601f);
                                            break;
                                        case 3:
                                            line.DrawLine(sp, new Vector2(Pos.X, numPnlArr[row, col].Pos.Y), new Vector2(Pos.X + 287.5f, numPnlArr[row, col].Pos.Y), 3, Priority + 0.0601f);
                                            break;
                                        default:
                                            line.DrawShape(sp, numPnlArr[0, 0].Pos, numPnlArr[3, 4].Pos, numPnlArr[row, col].PreShapeList[i], new Point(57, 43), Priority + 0.0601f);
                                            break;
                                    }
                                }
                            }
                        }
                    }
                }

            }
        }
    }
}
