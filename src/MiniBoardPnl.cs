/*
 * Draws a strip of 14 small shape panels for a bingo board and animates them through one round.
 * While started and before a shape is chosen, a highlight spins over the last ten panels;
 * SetSelectedShape stops it and points an arrow at the chosen panel. A shaded curtain then grows
 * down the strip until MarkShape completes the chosen shape, which sets a star flag, blinks the
 * board and pulls the curtain back up. Each MiniShapePnl keeps a 4x5 grid of cell states, a
 * blinking arrow and star, an optional rising count with dots circling its border, and a prize
 * equal to its CheckShape.Precio entry times the parent's Bet.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using AndroidBingo.Controls;

namespace AndroidBingo
{
    /// <summary>
    /// Owns the shape panels and forwards box, shape and count calls to them by index. Its Update
    /// and Draw also drive the board-wide spin, blink and curtain effects.
    /// </summary>
    class MiniBoardPnl : GamePanel
    {
        /// <summary>
        /// Index of the chosen shape panel, set to -1 by Reset; Update only reads it after
        /// SetSelectedShape has run while IsStarted was true.
        /// </summary>
        public int SelectedShape { get; set; }
        public bool IsStarted { get; set; }
        /// <summary>
        /// Set once by MarkShape when the selected shape is completed; it switches Update from
        /// growing the curtain to blinking and shrinking it.
        /// </summary>
        public bool HasStar { get; set; }
        /// <summary>
        /// Multiplied by each child's CheckShape.Precio entry to give the prize text that child
        /// draws.
        /// </summary>
        public decimal Bet { get; set; }

        /// <summary>
        /// True once a shape has been chosen; it stops the spinning highlight in Update.
        /// </summary>
        private bool isSelected = false;

        private Texture2D unitLine;
        /// <summary>
        /// One tint per curtain row, so its length of 80 also caps lineCnt and sets the height of
        /// the blink overlay.
        /// </summary>
        private Color[] lineColor = new Color[80];

        MiniShapePnl[] miniShapePnl = new MiniShapePnl[14];

        Dictionary<string, Texture2D> dicImage;
        /// <summary>
        /// Millisecond accumulator shared by the spin timer and the blink timer, and reset to zero
        /// when the selection is applied so blinking starts from a clean count.
        /// </summary>
        int time = 0;

        /// <summary>
        /// Guards the one-time step that moves the highlight and arrow to the selected shape.
        /// </summary>
        bool isSetShape;
        /// <summary>
        /// Number of curtain rows currently drawn, ranging from 0 to lineColor.Length.
        /// </summary>
        int lineCnt = 0;

        bool isBlinkBoard = false;
        /// <summary>
        /// Counts completed on/off blink cycles; after 7 of them the curtain starts to shrink.
        /// </summary>
        int cntBlinkBoard = 0;
        /// <summary>
        /// Index of the panel the spinning highlight moves to next; it runs from 13 down to 4 and
        /// then wraps.
        /// </summary>
        int spinShape = 13;

        /// <summary>
        /// Builds the 14 child panels, places them in two rows and adds them as controls so the
        /// base panel updates and draws them.
        /// </summary>
        public MiniBoardPnl(Dictionary<string, Texture2D> dicImage, Dictionary<string, SpriteFont> dicFont, Dictionary<int, Color> dicColor)
        {
            this.dicImage = dicImage;
            for (int i = 0; i < miniShapePnl.Length; i++)
            {
                miniShapePnl[i] = new MiniShapePnl(i, dicImage, dicFont, dicColor);
                // Panels 0 to 3 form a 2x2 block on the right; for example, i = 3 gives x = 540 -
                // 55 = 485 and y = (1 + 1) % 2 * 40 = 0. Panels 4 to 13 form two rows of five,
                // running leftward from x = 250; for example, i = 9 gives k = 5, x = 250 and y =
                // 0.
                if (i < 4)
                    miniShapePnl[i].Location = new Vector2(540 - (i % 2) * 55, ((i/2) + 1) % 2 * 40);
                else
                    miniShapePnl[i].Location = new Vector2(250 - ((i-4) % 5) * 55, (((i-4) / 5) + 1) % 2 * 40);
                miniShapePnl[i].Size = new Point(45, 35);
            }
            this.Controls.AddRange(miniShapePnl);
        }

        public override void LoadContent()
        {
            base.LoadContent();
            // The curtain and the blink overlay are drawn by stretching this single unit texture.
            unitLine = dicImage["unit"];

            // Alpha rises with the row index, starting at 200 for row 0.
            for (int i = 0; i < lineColor.Length; i++)
                lineColor[i] = new Color(50, 50, 50, i + 200);
        }

        /// <summary>
        /// Returns the board and every child to the pre-round state. The spin position and the
        /// shared timer keep their values.
        /// </summary>
        public void Reset()
        {
            foreach (var item in miniShapePnl)
                item.Reset();
            isSelected = false;
            isSetShape = false;
            IsStarted = false;
            cntBlinkBoard = 0;
            isBlinkBoard = false;
            HasStar = false;
            lineCnt = 0;
            SelectedShape = -1;
        }

        /// <summary>
        /// Shape selects the child panel; loc is passed as (row, column) of that child's 4x5 grid.
        /// </summary>
        public void MarkBox(int shape, Point loc)
        {
            miniShapePnl[shape].MarkBox(loc);
        }

        public void EraseBox(int shape, Point loc)
        {
            miniShapePnl[shape].EraseBox(loc);
        }

        /// <summary>
        /// Flags the child as completed. If it is the selected shape and no star has been given
        /// yet, this sets HasStar and calls CallItemDrop on the parent once, so repeated calls do
        /// nothing more.
        /// </summary>
        public void MarkShape(int shape)
        {
            miniShapePnl[shape].IsMarked = true;
            if (shape == SelectedShape && !HasStar)
            {
                HasStar = true;
                (Parent as Manager).CallItemDrop();
            }
        }

        /// <summary>
        /// Ignored unless the round has started, so a choice made before the start is not kept.
        /// </summary>
        public void SetSelectedShape(int shape)
        {
            if (IsStarted)
            {
                SelectedShape = shape;
                isSelected = true;
            }
        }

        /// <summary>
        /// Only child 0 receives the count animation.
        /// </summary>
        public void SetCountLine(int cntLine, bool isLast)
        {
            miniShapePnl[0].SetCountLine(cntLine, isLast);
        }

        /// <summary>
        /// Handles, in order: the spinning highlight or the one-time selection step, then either
        /// the star sequence (blink, then shrink the curtain) or curtain growth.
        /// </summary>
        public override void Update(Rectangle mouseRect, GameTime gameTime)
        {
            base.Update(mouseRect, gameTime);

            if (IsStarted)
            {
                if (!isSelected)
                {
                    time += gameTime.ElapsedGameTime.Milliseconds;
                    // The spin advances once more than 30 ms have built up, clearing every
                    // highlight and lighting one panel.
                    if (time > 30)
                    {
                        time = 0;
                        foreach (var item in miniShapePnl)
                            item.IsSelected = false;
                        miniShapePnl[spinShape].IsSelected = true;
                        spinShape--;
                        // Wrapping at 3 keeps panels 0 to 3 out of the spin; for example, the
                        // sequence runs 13, 12, …, 4, 13.
                        if (spinShape == 3)
                            spinShape = 13;
                    }
                }
                else if (!isSetShape)
                {
                    // Runs once, after the round is started and a selection exists. It clears the
                    // spin highlight and shows the arrow on the chosen panel.
                    time = 0;
                    isSetShape = true;
                    foreach (var item in miniShapePnl)
                        item.IsSelected = false;
                    miniShapePnl[SelectedShape].IsSelected = true;
                    miniShapePnl[SelectedShape].IsShowArrow = true;
                }

                if (HasStar)
                {
                    // Once the star flag is set, the child's own star, arrow and highlight are
                    // turned off so the board blink replaces them.
                    if (miniShapePnl[SelectedShape].IsShowStar)
                    {
                        miniShapePnl[SelectedShape].IsShowStar = false;
                        miniShapePnl[SelectedShape].IsSelected = false;
                        miniShapePnl[SelectedShape].IsShowArrow = false;
                    }

                    // Each phase lasts more than 100 ms. One cycle is off to on to off, so 7
                    // cycles take at least 1.4 s before the curtain shrinks.
                    if (cntBlinkBoard < 7)
                    {
                        time += gameTime.ElapsedGameTime.Milliseconds;
                        if (time > 100)
                        {
                            time = 0;

                            if (!isBlinkBoard)
                                isBlinkBoard = true;
                            else
                            {
                                isBlinkBoard = false;
                                cntBlinkBoard++;
                            }
                        }
                    }
                    else
                    {
                        // The curtain shrinks by one row per frame, not per time step.
                        if (lineCnt > 0)
                            lineCnt--;
                    }
                }
                else
                {
                    // Until the star arrives, the curtain grows by one row per frame up to 80
                    // rows.
                    if (lineCnt < lineColor.Length)
                        lineCnt++;
                }
            }
        }
        /// <summary>
        /// Draws the children first, then the curtain rows, red side rails, a red bottom bar and,
        /// while blinking, a white overlay over the full curtain height.
        /// </summary>
        public override void Draw(SpriteBatch sp)
        {

            base.Draw(sp);
            // Nothing in this loop draws when lineCnt is 0, so the bottom bar disappears along
            // with the curtain.
            for (int i = 0; i < lineCnt; i++)
            {
                // Each row is the unit texture scaled to 290x1 and tinted with that row's alpha.
                sp.Draw(unitLine, Pos + new Vector2(16, i), null, lineColor[i], 0f, Vector2.Zero, new Vector2(290, 1), SpriteEffects.None, Level / 1000f + Priority + 0.04f);

                // Red 3x3 squares on row i at x = 16 and x = 306 stack into the two side rails.
                // Each shadow is offset by (3, 3) and drawn 0.002 lower in depth than its square.
                sp.Draw(unitLine, Pos + new Vector2(16, i), null, Color.Red, 0f, Vector2.Zero, new Vector2(3, 3), SpriteEffects.None, Level / 1000f + Priority + 0.041f);
                sp.Draw(unitLine, Pos + new Vector2(16, i) + new Vector2(3, 3), null, new Color(0.1f, 0.1f, 0.1f, 0.5f), 0f, Vector2.Zero, new Vector2(3, 3), SpriteEffects.None, Level / 1000f + Priority + 0.039f);

                sp.Draw(unitLine, Pos + new Vector2(306, i), null, Color.Red, 0f, Vector2.Zero, new Vector2(3, 3), SpriteEffects.None, Level / 1000f + Priority + 0.041f);
                sp.Draw(unitLine, Pos + new Vector2(306, i) + new Vector2(3, 3), null, new Color(0.1f, 0.1f, 0.1f, 0.5f), 0f, Vector2.Zero, new Vector2(3, 3), SpriteEffects.None, Level / 1000f + Priority + 0.039f);

                // The bar sits at row lineCnt, so it follows the curtain's lower edge as the
                // curtain grows and shrinks.
                sp.Draw(unitLine, Pos + new Vector2(16, lineCnt), null, Color.Red, 0f, Vector2.Zero, new Vector2(293, 3), SpriteEffects.None, Level / 1000f + Priority + 0.041f);
                sp.Draw(unitLine, Pos + new Vector2(16, lineCnt) + new Vector2(3, 3), null, new Color(0.1f, 0.1f, 0.1f, 0.5f), 0f, Vector2.Zero, new Vector2(290, 3), SpriteEffects.None, Level / 1000f + Priority + 0.039f);
            }

            // The overlay is as tall as lineColor.Length (80), whatever the current curtain
            // height.
            if (isBlinkBoard)
                sp.Draw(unitLine, Pos + new Vector2(21, 0), null, Color.White, 0f, Vector2.Zero, new Vector2(287, lineColor.Length), SpriteEffects.None, Level / 1000f + Priority + 0.042f);
        }
    }

    /// <summary>
    /// One shape card. It draws its 4x5 grid, a fixed label for shapes 0 and 3, the prize text and
    /// timed effects: a blinking arrow, an animated star, and a rising count with circling border
    /// dots.
    /// </summary>
    class MiniShapePnl : GamePanel
    {
        public int Shape { get; set; }
        public bool IsSelected { get; set; }
        public bool IsShowArrow { get; set; }
        public bool IsShowStar { get; set; }
        public bool IsMarked { get; set; }

        Rectangle numRectOuter;
        Texture2D miniBoxImage;
        Texture2D miniSelectBox;
        Texture2D windArrow;
        Texture2D star;
        Texture2D unitImage;
        SpriteFont arial10;
        SpriteFont impact24;
        Color shapeColor;

        Dictionary<string, Texture2D> dicImage;
        Dictionary<string, SpriteFont> dicFont;
        Dictionary<int, Color> dicColor;
        Vector2 diffPos = Vector2.Zero;

        /// <summary>
        /// Cell states: 0 is empty, 1 is marked (blinks red and yellow), and 2 belongs to the
        /// reference pattern (drawn in shapeColor).
        /// </summary>
        int[,] miniBox = new int[4, 5];
        /// <summary>
        /// Stays all false for shapes 0 and 3, so their grids start empty.
        /// </summary>
        bool[,] refShape = new bool[4, 5];

        /// <summary>
        /// Count-line timer steps; the first five raise the count and the step after the twentieth
        /// ends the animation.
        /// </summary>
        int countLineStep = 0;
        bool hasCountLine;
        int cntLine;
        /// <summary>
        /// Set when the count animation finishes; it stops count drawing and dot movement.
        /// </summary>
        bool isTop;
        bool isLast;

        int cntBlinkArrow = 0;
        bool isBlinkArrow = false;
        int time = 0;
        int countLineTime = 0;
        int colorTime = 0;

        /// <summary>
        /// Toggles between 0 and 1 every 100 ms to make marked cells alternate red and yellow.
        /// </summary>
        int colorFrame = 0;

        RefMark refMark = new RefMark();
        /// <summary>
        /// Fifteen 3x3 dots; dotRect holds their positions for intersection tests and dotPos the
        /// matching draw positions.
        /// </summary>
        Vector2[] dotPos = new Vector2[15];
        Rectangle[] dotRect = new Rectangle[15];
        bool[] isLeft = new bool[15];

        /// <summary>
        /// Only X is used, as the star sprite-sheet column from 0 to 3, each column 60 px wide.
        /// </summary>
        Point starFrame = new Point();

        /// <summary>
        /// Stores the shared asset dictionaries and seeds the grid from the reference pattern, so
        /// every pattern cell starts in state 2.
        /// </summary>
        public MiniShapePnl(int shape, Dictionary<string, Texture2D> dicImage, Dictionary<string, SpriteFont> dicFont, Dictionary<int, Color> dicColor)
        {
            this.Shape = shape;
            this.dicImage = dicImage;
            this.dicFont = dicFont;
            this.dicColor = dicColor;
            switch (shape)
            {
                case 0:
                    break;
                case 3:
                    break;
                default:
                    refShape = refMark.GetRefMark(shape, 0);
                    break;
            }

            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 5; j++)
                    if (refShape[i, j])
                        miniBox[i, j] = 2;
        }

        /// <summary>
        /// Pulls textures and fonts by key; shapeColor is looked up by this panel's Shape index.
        /// </summary>
        public override void LoadContent()
        {
            miniBoxImage = dicImage["miniWhite"];
            miniSelectBox = dicImage["miniSelectBox"];
            windArrow = dicImage["windArrow"];
            star = dicImage["star"];
            unitImage = dicImage["unit"];

            impact24 = dicFont["impact24"];
            arial10 = dicFont["arial10"];

            shapeColor = dicColor[Shape];
        }

        /// <summary>
        /// loc.X is the row (0 to 3) and loc.Y the column (0 to 4), the same order Draw uses.
        /// </summary>
        public void MarkBox(Point loc)
        {
            miniBox[loc.X, loc.Y] = 1;
        }

        /// <summary>
        /// Restores a cell to its starting state: 2 if it is in the reference pattern, otherwise 0.
        /// </summary>
        public void EraseBox(Point loc)
        {
            if (refShape[loc.X, loc.Y])
                miniBox[loc.X, loc.Y] = 2;
            else
                miniBox[loc.X, loc.Y] = 0;
        }

        /// <summary>
        /// Clears marks back to the reference pattern and stops every effect. ResetEdge uses Rect,
        /// so Location and Size must already be set.
        /// </summary>
        public void Reset()
        {
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 5; j++)
                    if (refShape[i, j])
                        miniBox[i, j] = 2;
                    else
                        miniBox[i, j] = 0;

            IsShowStar = false;
            IsSelected = false;
            IsShowArrow = false;
            IsMarked  = false;
            isLast = false;
            hasCountLine = false;
            cntLine = 0;
            isTop = false;
            countLineTime = 0;
            countLineStep = 0;
            diffPos = Vector2.Zero;
            ResetEdge();
        }

        /// <summary>
        /// Restarts the count animation from the bottom. The leading clears make a repeat call
        /// start over instead of continuing, then the new count and last-flag are stored.
        /// </summary>
        public void SetCountLine(int cntLine, bool isLast)
        {
            this.isLast = false;
            hasCountLine = false;
            this.cntLine = 0;
            isTop = false;
            countLineTime = 0;
            countLineStep = 0;
            diffPos = Vector2.Zero;

            hasCountLine = true;
            this.cntLine = cntLine;
            this.isLast = isLast;
        }

        /// <summary>
        /// The outer rectangle is Rect grown by 3 px on each side and 2 px lower at the bottom. For
        /// example, a 45x35 panel gives 51x40. All 15 dots are lined up along its top edge, 3 px
        /// apart.
        /// </summary>
        public void ResetEdge()
        {
            numRectOuter = new Rectangle(Rect.X - 3, Rect.Y - 3, Rect.Width + 6, Rect.Height + 5);

            for (int i = 0; i < dotPos.Length; i++)
            {
                dotPos[i] = new Vector2(Rect.X + (i * 3), Rect.Y - 3);
                dotRect[i] = new Rectangle(Rect.X + (i * 3), Rect.Y - 3, 3, 3);
                isLeft[i] = false;
            }
        }

        /// <summary>
        /// Moves every dot 3 px per frame around the outer rectangle. A dot moving right steps
        /// right while it still overlaps the rectangle, otherwise steps down, and at the corner
        /// where both fail it turns left. A dot moving left mirrors this, going left then up.
        /// Together the dots loop around the border.
        /// </summary>
        void MovingEdge()
        {
            for (int i = 0; i < dotPos.Length; i++)
            {
                if (!isLeft[i])
                {
                    dotRect[i].X += 3;
                    // A failed move is undone before the other direction is tried, so a dot never
                    // leaves the rectangle.
                    if (!dotRect[i].Intersects(numRectOuter))
                    {
                        dotRect[i].X -= 3;
                        dotRect[i].Y += 3;
                        if (!dotRect[i].Intersects(numRectOuter))
                        {
                            isLeft[i] = true;
                            dotRect[i].Y -= 3;
                        }
                    }
                }

                // This runs in the same pass as the check above, so a dot that just turned left
                // also moves left this frame.
                if (isLeft[i])
                {
                    dotRect[i].X -= 3;
                    if (!dotRect[i].Intersects(numRectOuter))
                    {
                        dotRect[i].X += 3;
                        dotRect[i].Y -= 3;
                        if (!dotRect[i].Intersects(numRectOuter))
                        {
                            isLeft[i] = false;
                            dotRect[i].Y += 3;
                        }
                    }
                }

                // The draw position is copied from the moved rectangle.
                dotPos[i] = new Vector2(dotRect[i].X, dotRect[i].Y);
            }
        }

        /// <summary>
        /// Moves the arrow blink into the star animation, runs the count rise and dot motion, and
        /// always advances the red/yellow colour toggle.
        /// </summary>
        public override void Update(Rectangle mouseRect, GameTime gameTime)
        {
            base.Update(mouseRect, gameTime);

            if (IsShowArrow)
            {
                time += gameTime.ElapsedGameTime.Milliseconds;
                if (time > 200)
                {
                    time = 0;
                    cntBlinkArrow++;
                    if (isBlinkArrow)
                        isBlinkArrow = false;
                    else
                        isBlinkArrow = true;

                    // The arrow toggles every 200 ms or more. After 21 toggles, at least 4.2 s, it
                    // is hidden and the star is shown.
                    if (cntBlinkArrow > 20)
                    {
                        isBlinkArrow = false;
                        IsShowArrow = false;
                        cntBlinkArrow = 0;

                        IsShowStar = true;
                    }
                }
            }
            else if (IsShowStar)
            {
                // The star advances one sprite frame every 240 ms or more, looping through frames
                // 0 to 3.
                time += gameTime.ElapsedGameTime.Milliseconds;
                if (time > 240)
                {
                    time = 0;
                    starFrame.X++;
                    if (starFrame.X >= 4)
                        starFrame.X = 0;
                }
            }

            if (hasCountLine && !isTop)
            {
                countLineTime += gameTime.ElapsedGameTime.Milliseconds;
                if (countLineTime > 100)
                {
                    countLineTime = 0;

                    // The count rises 4 px per step for the first five steps, 20 px in total, then
                    // holds until the step counter passes 20.
                    if (countLineStep < 5)
                        diffPos -= new Vector2(0, 4);

                    countLineStep++;
                    if (countLineStep > 20)
                    {
                        countLineStep = 0;
                        isTop = true;
                        ResetEdge();
                    }
                }

                // The dots move once per frame rather than on the 100 ms timer.
                MovingEdge();
            }

            colorTime += gameTime.ElapsedGameTime.Milliseconds;
            if (colorTime > 100)
            {
                colorTime = 0;
                colorFrame++;
                colorFrame %= 2;
            }
            
        }

        /// <summary>
        /// Draws grid cells with shadows, the labels and count for shapes 3 and 0, the selection
        /// box, the blinking arrow, the star and the prize text. Draws are layered by depth offsets
        /// added to Level / 1000 + Priority.
        /// </summary>
        public override void Draw(SpriteBatch sp)
        {

            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 5; j++)
                {
                    float preLevel = 0f;

                    Color color = Color.White;
                    // Marked cells get 0.05 added to their depth, and their shadows too, so both
                    // sit in a separate depth band above the other cells.
                    if (miniBox[i, j] == 1)
                    {
                        preLevel = 0.05f;
                        if (colorFrame == 0)
                            color = Color.Red;
                        else
                            color = Color.Yellow;
                    }
                    else if (miniBox[i, j] == 2)
                        color = shapeColor;

                    // Cells are spaced one pixel apart using the cell texture's own size; i gives
                    // the row and j the column.
                    sp.Draw(miniBoxImage, Pos + new Vector2((miniBoxImage.Width + 1) * j, (miniBoxImage.Height + 1) * i), null, color, 0f, Vector2.Zero, 1f, SpriteEffects.None, Level / 1000f + Priority + 0.05f + preLevel);
                    sp.Draw(miniBoxImage, Pos + new Vector2((miniBoxImage.Width + 1) * j, (miniBoxImage.Height + 1) * i) + new Vector2(2,2), null, new Color(0.1f, 0.1f, 0.1f, 0.5f), 0f, Vector2.Zero, 1f, SpriteEffects.None, Level / 1000f + Priority + 0.048f + preLevel);
                }
            }

            if (Shape == 3)
                sp.DrawString(impact24, "2L", Pos + new Vector2(8, -5), dicColor[Shape], 0f, Vector2.Zero, 1f, SpriteEffects.None, Level / 1000f + Priority + 0.055f);
            else if (Shape == 0)
            {
                sp.DrawString(impact24, "1L", Pos + new Vector2(10, -5), dicColor[Shape], 0f, Vector2.Zero, 1f, SpriteEffects.None, Level / 1000f + Priority + 0.055f);
                // The rising count and the circling dots appear only on panel 0, between
                // SetCountLine and the end of the animation.
                if (hasCountLine && !isTop)
                {
                    // A normal count draws its number; the last one draws the first star frame
                    // instead, offset 8 px to the left.
                    if (!isLast)
                    {
                        sp.DrawString(impact24, cntLine.ToString(), Pos + diffPos + new Vector2(16, 0), Color.BlanchedAlmond, 0f, Vector2.Zero, 1f, SpriteEffects.None, Level / 1000f + Priority + 0.159f);
                        sp.DrawString(impact24, cntLine.ToString(), Pos + diffPos + new Vector2(16, 0) + new Vector2(3, 3), new Color(0.1f, 0.1f, 0.1f, 0.8f), 0f, Vector2.Zero, 1f, SpriteEffects.None, Level / 1000f + Priority + 0.158f);
                    }
                    else
                    {
                        sp.Draw(star, Pos + diffPos + new Vector2(-8, 0), new Rectangle(0, 0, 60, 58), new Color(150, 255, 180, 190), 0f, Vector2.Zero, 1f, SpriteEffects.None, Level / 1000f + Priority + 0.159f);
                        sp.Draw(star, Pos + diffPos + new Vector2(-8, 0) + new Vector2(3, 3), new Rectangle(0, 0, 60, 58), new Color(0.1f, 0.1f, 0.1f, 0.8f), 0f, Vector2.Zero, 1f, SpriteEffects.None, Level / 1000f + Priority + 0.158f);
                    }

                    for (int i = 0; i < dotPos.Length; i++)
                        sp.Draw(unitImage, dotPos[i], null, Color.Yellow, 0f, Vector2.Zero, new Vector2(3, 3), SpriteEffects.None, Level / 1000f + Priority + 0.0571f);
                }
            }

            // The selection box starts 3 px above and to the left of the panel, so it frames the
            // grid.
            if (IsSelected)
                sp.Draw(miniSelectBox, Pos - new Vector2(3, 3), null, new Color(150, 150, 180, 130), 0f, Vector2.Zero, 1f, SpriteEffects.None, Level / 1000f + Priority + 0.061f);
            
            // While the arrow is active it is drawn only in the visible half of each blink.
            if (IsShowArrow)
            {
                if (isBlinkArrow)
                {
                    sp.Draw(windArrow, Pos + new Vector2(50, 0), null, new Color(255, 255, 255, 255), 0f, Vector2.Zero, 1f, SpriteEffects.None, Level / 1000f + Priority + 0.062f);
                    sp.Draw(windArrow, Pos + new Vector2(50, 0) + new Vector2(3, 3), null, new Color(0.1f, 0.1f, 0.1f, 0.8f), 0f, Vector2.Zero, 1f, SpriteEffects.None, Level / 1000f + Priority + 0.061f);
                }
            }

            if (IsShowStar)
            {
                // Draws the current 60x58 star frame at 0.4 scale, shifted 8 px up and left.
                sp.Draw(star, Pos - new Vector2(8, 8), new Rectangle(starFrame.X * 60, 0, 60, 58), new Color(150, 150, 180, 190), 0f, Vector2.Zero, .4f, SpriteEffects.None, Level / 1000f + Priority + .07f);
                sp.Draw(star, Pos - new Vector2(8, 8) + new Vector2(2,2), new Rectangle(starFrame.X * 60, 0, 60, 58), new Color(0.1f, 0.1f, 0.1f, 0.8f), 0f, Vector2.Zero, .4f, SpriteEffects.None, Level / 1000f + Priority + .069f);
            }

            // The prize is CheckShape.Precio[Shape] times the parent's Bet. The origin is half the
            // text width, so the text is centred on x = 20.
            if (!IsMarked)
            {
                sp.DrawString(arial10, (CheckShape.Precio[Shape] * (Parent as MiniBoardPnl).Bet).ToString(), Pos + new Vector2(20, 25), Color.LightGoldenrodYellow, 0f, new Vector2(arial10.MeasureString((CheckShape.Precio[Shape] * (Parent as MiniBoardPnl).Bet).ToString()).X * 1f, 0) / 2, 1f, SpriteEffects.None, Level / 1000f + Priority + 0.055f);
                sp.DrawString(arial10, (CheckShape.Precio[Shape] * (Parent as MiniBoardPnl).Bet).ToString(), Pos + new Vector2(20, 25) + new Vector2(2, 2), new Color(0.1f, 0.1f, 0.1f, 0.8f), 0f, new Vector2( arial10.MeasureString((CheckShape.Precio[Shape] * (Parent as MiniBoardPnl).Bet).ToString()).X * 1f, 0) / 2, 1f, SpriteEffects.None, Level / 1000f + Priority + 0.054f);
            }
            else
            {
                // After the shape is marked, the prize turns red and its shadow offset shrinks to
                // 1 px.
                sp.DrawString(arial10, (CheckShape.Precio[Shape] * (Parent as MiniBoardPnl).Bet).ToString(), Pos + new Vector2(20, 25), Color.Red, 0f, new Vector2(arial10.MeasureString((CheckShape.Precio[Shape] * (Parent as MiniBoardPnl).Bet).ToString()).X * 1f, 0) / 2, 1f, SpriteEffects.None, Level / 1000f + Priority + 0.055f);
                sp.DrawString(arial10, (CheckShape.Precio[Shape] * (Parent as MiniBoardPnl).Bet).ToString(), Pos + new Vector2(20, 25) + new Vector2(1, 1), new Color(0.1f, 0.1f, 0.1f, 0.8f), 0f, new Vector2(arial10.MeasureString((CheckShape.Precio[Shape] * (Parent as MiniBoardPnl).Bet).ToString()).X * 1f, 0) / 2, 1f, SpriteEffects.None, Level / 1000f + Priority + 0.054f);
            }
        }
    }
}
