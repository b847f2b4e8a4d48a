/*
 * Holds one numbered cell of a card, draws it in a state chosen from its flags, and animates those
 * states once per frame. The constructor stores shared texture, font and digit-rectangle
 * dictionaries, and LoadContent copies the named entries into fields that Draw needs, so
 * LoadContent must run before the first Draw. Callers set flags such as IsChecked, IsPreChecked,
 * IsSelectMode and IsOnCursor, and can start a rising count label with SetCountLine. Update
 * advances timers for a zoom, a spin, a colour pulse, a blinking mark, a delayed payout sum, the
 * label's rise and a dot chain that circles the tile. Draw reads the state those timers leave.
 * Reset returns the cell to its starting state, and ResetEdge rebuilds the dot track from Rect as
 * it stands at the time of the call.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using AndroidBingo.Controls;

namespace AndroidBingo
{
    /// <summary>
    /// Pos, Center, Size, Rect, Level and Priority are inherited from GamePanel. The constructor
    /// sets Center to half of Size, so draws that pass Center as origin place the tile's middle at
    /// Pos.
    /// </summary>
    class NumberPanel :GamePanel
    {
        /// <summary>
        /// Also the key into dicNumber for the digit's source rectangle. The constructor sets it to
        /// -1, and Draw draws nothing while it stays -1. Any other value must be a key of
        /// dicNumber, or the lookup in Draw throws.
        /// </summary>
        public int Number { get; set; }
        /// <summary>
        /// Multiplies each CheckShape.Precio entry, both in the summed payout that Update computes
        /// and in the per-shape labels that Draw shows.
        /// </summary>
        public decimal Bet { get; set; }
        /// <summary>
        /// Backing field for IsChecked. Draw reads it directly to pick the checked branch.
        /// </summary>
        bool isChecked;
        /// <summary>
        /// Setting this always clears IsStarShape. In select mode, checking a cell lowers it again
        /// if the cursor had lifted it. Assigning false never moves it.
        /// </summary>
        public bool IsChecked
        {
            get
            {
                return isChecked;
            }
            set
            {
                isChecked = value;
                IsStarShape = false;
                if(isChecked && IsSelectMode)
                {
                    IsOnCursor = false;
                }
            }
        }
        /// <summary>
        /// Gates the spin, colour-pulse, mark-blink and sum timers in Update. It also gates Draw's
        /// overlay branch, which is used only while the cell is not checked.
        /// </summary>
        public bool IsPreChecked { get; set; }
        /// <summary>
        /// Starts a one-time zoom in Update: scale holds at 1.3 for a little over 650 ms, then
        /// isZoom stops it repeating until Reset.
        /// </summary>
        public bool IsCheckedExtra { get; set; }
        /// <summary>
        /// Shape ids for this cell. Each id modulo 100 indexes CheckShape.Precio. Reset assigns a
        /// new list instead of clearing this one, so a list a caller passed in keeps its items.
        /// </summary>
        public List<int> PreShapeList { get; set; }


        /// <summary>
        /// Together with IsChecked, this enables the circling dots in MovingEdge and the light-blue
        /// overlay in Draw.
        /// </summary>
        public bool HasCompleteShape { get; set; }
        public bool IsSelectMode { get; set; }
        /// <summary>
        /// The three arrays are parallel, one slot per dot in a 15-dot chain. dotRect holds the
        /// integer box used for the Intersects tests, dotPos is its float copy for drawing, and
        /// isLeft is the dot's current direction.
        /// </summary>
        Vector2[] dotPos = new Vector2[15];
        Rectangle[] dotRect = new Rectangle[15];
        bool[] isLeft = new bool[15];
        /// <summary>
        /// Starts true so the first extra-shape spin runs. Update clears it when the angle reaches
        /// 2π, and only Reset sets it again.
        /// </summary>
        bool isRotating = true;
        /// <summary>
        /// Filled by LoadContent from dicImage. They stay null until that call.
        /// </summary>
        Texture2D numBG, numFrame, numberImage, unitImage, preCheckMark,star;

        /// <summary>
        /// Draw uses impact24 for the count label and arial10 for payout amounts.
        /// </summary>
        SpriteFont arial8, arial10, impact24;
        /// <summary>
        /// Draw tests for exactly 1 and for greater than 1 to choose between resting and zoomed
        /// layers. Only the values 1 and 1.3 are ever assigned.
        /// </summary>
        float scale = 1f;
        /// <summary>
        /// Box the dots travel around: 60 by 44 px, placed 3 px left of and 2 px above Rect's
        /// corner. ResetEdge rebuilds it.
        /// </summary>
        Rectangle numRectOuter;
        bool isOnCursor;
        /// <summary>
        /// Pos moves only when the value actually changes, so repeated assignments don't pile up.
        /// For example, Pos.Y 100 becomes 94 on true, stays 94 on a second true, and returns to 100
        /// on false.
        /// </summary>
        public bool IsOnCursor
        {
            get
            {
                return isOnCursor;
            }
            set
            {
                if(isOnCursor != value)
                {
                    isOnCursor = value;
                    if(isOnCursor)
                    {
                        Pos -= new Vector2(0, 6);                      
                    }
                    else
                    {
                        Pos += new Vector2(0, 6);                      
                    }
                }
                
                
            }
        }
        bool isPreBingo;
        /// <summary>
        /// Setting this, to either value, clears IsStarShape.
        /// </summary>
        public bool IsPreBingo
        {
            get
            {
                return isPreBingo;
            }
            set
            {
                isPreBingo = value;
                IsStarShape = false;
            }
        }
        /// <summary>
        /// In the unchecked pre-check state, enables the spin in Update and the rotated,
        /// colour-pulsed tile in Draw.
        /// </summary>
        public bool HasExtraShape { get; set; }
        /// <summary>
        /// Drawn only in the unchecked pre-check branch of Draw. Setting IsChecked or IsPreBingo
        /// clears it.
        /// </summary>
        public bool IsStarShape { get; set; }


        Dictionary<string, Texture2D> dicImage;
        Dictionary<int, Rectangle> dicNumber;
        Dictionary<string, SpriteFont> dicFont;

        /// <summary>
        /// The dictionaries are kept by reference and read only in LoadContent. Center becomes (27,
        /// 20), half of the 54 by 40 size.
        /// </summary>
        public NumberPanel(Dictionary<string, Texture2D> dicImage,
            Dictionary<string, SpriteFont> dicFont, Dictionary<int, Rectangle> dicNumber)
        {
            PreShapeList = new List<int>();
            this.dicImage = dicImage;
            this.dicNumber = dicNumber;
            this.dicFont = dicFont;
            Center = new Vector2(54, 40) / 2;
            Size = new Point(54, 40);
            Number = -1;
        }
        /// <summary>
        /// Each indexer throws KeyNotFoundException if its name is absent. The texture keys are
        /// numBG, numFrame, number, unit, preCheck and star; the font keys are arial8, arial10 and
        /// impact24.
        /// </summary>
        public override void LoadContent()
        {
            numBG = dicImage["numBG"]; numFrame = dicImage["numFrame"]; numberImage = dicImage["number"]; unitImage = dicImage["unit"];
            preCheckMark = dicImage["preCheck"]; star = dicImage["star"];
            arial8 = dicFont["arial8"]; arial10 = dicFont["arial10"]; impact24 = dicFont["impact24"];


        }

        /// <summary>
        /// Returns the cell to its plain, unmarked state for a new round. A cell the cursor lifted
        /// is lowered again. IsChecked is set to false, which leaves Pos unchanged.
        /// </summary>
        public void Reset()
        {
            // Goes through the property, so a lifted cell has its 6 px lift undone before the
            // other fields are cleared.
            IsOnCursor = false;
            isLast = false;
            hasCountLine = false;
            IsSum = false;
            cntLine = 0;
            isTop = false;
            countLineTime = 0;
            countLineStep = 0;
            diffPos = Vector2.Zero;
            HasExtraShape = false;
            HasCompleteShape = false;
            // Rebuilds the dot chain and its track at Rect's present place, so dots from an
            // earlier round don't keep circling an old spot.
            ResetEdge();
            PreShapeList = new List<int>();
            IsStarShape = false;
            IsPreBingo = false;
            IsChecked = false;
            IsPreChecked = false;
            IsCheckedExtra = false;
            isZoom = false;
            scale = 1;
            timeSinceLastFrame = 0;
            isZoom = false;
            toSumTime = 0;
            // Re-arms the extra-shape spin for the next pre-check.
            sumPrecio = 0; isRotating = true;
            isPlus = false;
            colorChange = 0;
        }
        /// <summary>
        /// Lines up the 15 dots along the top edge, 3 px apart, with dot i at Rect.X + 3i and 3 px
        /// above Rect.Y. All of them start moving right.
        /// </summary>
        public void ResetEdge()
        {
            numRectOuter = new Rectangle(Rect.X - 3, Rect.Y + 1 - 3, 60, 44);
            for (int i = 0; i < dotPos.Length; i++)
            {
                dotPos[i] = new Vector2(Rect.X + i * 3, Rect.Y - 3);
                dotRect[i] = new Rectangle(Rect.X + i * 3, Rect.Y - 3, 3, 3);
                isLeft[i] = false;
            }
        }
        /// <summary>
        /// Runs once per Update call with no timer, so the chain advances 3 px each frame and its
        /// speed follows the frame rate. Overlap, not containment, decides the turns, so a dot
        /// turns once a step would carry it fully off the box. With no turns this traces a
        /// clockwise loop: right along the top, down the right side, left along the bottom, up the
        /// left side.
        /// </summary>
        void MovingEdge()
        {
            // Outside this state the dots stay where they are and are not drawn.
            if(IsChecked && HasCompleteShape)
            {
                for (int i = 0; i < dotPos.Length; i++)
                {
                    //오른쪽으로 돌때
                    if (!isLeft[i])
                    {
                        dotRect[i].X += 3;
                        // For example, a dot at Rect.X + 54 stepping to Rect.X + 57 no longer
                        // overlaps the box, whose right edge is at Rect.X + 57. It steps back and
                        // moves down 3 px instead.
                        if(!dotRect[i].Intersects(numRectOuter))
                        {
                            dotRect[i].X -= 3;
                            dotRect[i].Y += 3;
                            if (!dotRect[i].Intersects(numRectOuter))
                            {
                                // At the lower right corner it turns left. Because the isLeft
                                // block below runs in the same pass, the dot also moves left 3 px
                                // on this frame.
                                isLeft[i] = true;
                                dotRect[i].Y -= 3;
                            }
                        }
                    }
                    //왼쪽으로 돌때
                    if (isLeft[i])
                    {
                        dotRect[i].X -= 3;
                        if (!dotRect[i].Intersects(numRectOuter))
                        {
                            dotRect[i].X += 3;
                            dotRect[i].Y -= 3;
                            if (!dotRect[i].Intersects(numRectOuter))
                            {
                                // At the upper left corner the dot turns right again, closing the
                                // loop. The right-moving block waits for the next frame.
                                isLeft[i] = false;
                                dotRect[i].Y += 3;
                            }
                        }
                    }
                    // Copies the integer box back to the float position that Draw uses.
                    dotPos[i] = new Vector2(dotRect[i].X, dotRect[i].Y);
                }
            }
        }
        bool hasCountLine;
        int cntLine;
        bool isTop;
        bool isLast;
        /// <summary>
        /// Starts the count label. Update lifts it and hides it after its run, and Draw shows
        /// cntLine or, when isLast is true, a star. It is visible only in the unchecked pre-check
        /// state. Once isTop is set, a new call has no effect until Reset clears isTop.
        /// </summary>
        public void SetCountLine(int cntLine,bool isLast)
        {
            hasCountLine = true;
            this.cntLine = cntLine;
            this.isLast = isLast;
        }
        int countLineTime, colorChangeTime;
        int colorChange;
        bool isPlus;
        int rotationTime;
        Color colors = Color.White;
        float rotation;
        bool isZoom;
        int timeSinceLastFrame;
        int checkFrameTime;
        Point currCheckFrame = new Point(0, 0);
        Vector2 diffPos;
        int countLineStep; int toSumTime;
        /// <summary>
        /// Total payout for PreShapeList, computed once in Update when IsSum turns true. Draw shows
        /// it as the green total.
        /// </summary>
        decimal sumPrecio;
        /// <summary>
        /// While false, Update counts toward computing the sum. Once true, no further sum is taken
        /// and Draw shows sumPrecio instead of per-shape labels.
        /// </summary>
        public bool IsSum { get; set; }
        public override void Update(Rectangle mouseRect, GameTime gameTime)
        {
            // Runs before this cell's own timers.
            base.Update(mouseRect, gameTime);
            // ElapsedGameTime.Milliseconds is the milliseconds part of the TimeSpan, so it equals
            // the frame's whole-millisecond length only for frames shorter than one second. The
            // same holds for every timer below.
            if (IsCheckedExtra && !isZoom)
            {
                scale = 1.3f;
                timeSinceLastFrame += gameTime.ElapsedGameTime.Milliseconds;
                if (timeSinceLastFrame > 650)
                {
                    timeSinceLastFrame = 0;
                    scale = 1f;
                    isZoom = true;
                }
            }
            if (IsPreChecked)
            {
                // One spin runs in 25 ms steps. Because the angle is fed back through a sine
                // scaled by 2.1π, it can rise past 2π and stop the spin. For example, 0 + 0.1
                // gives sin(0.1) × 6.597 ≈ 0.659 on the first step. Once stopped, isRotating
                // stays false until Reset.
                if (HasExtraShape && isRotating)
                {
                    // The timer is zeroed rather than reduced by 25, so leftover time is dropped
                    // and at most one step runs per frame.
                    rotationTime += gameTime.ElapsedGameTime.Milliseconds;
                    if (rotationTime > 25)
                    {
                        rotationTime = 0;
                        rotation += 0.1f;                        
                        rotation = (float)(Math.Sin(rotation) * Math.PI * 2.1f);
                        colors = new Color((float)(Math.Sin(rotation % 0.5f)),
                            (float)(Math.Sin(rotation % 0.6f)), (float)(Math.Sin(rotation % 0.4f)));
                        
                        if (rotation >= Math.PI * 2)
                        {
                            rotation = 0f;
                            isRotating = false;
                        }
                    }
                }
                // colorChange swings between 0 and 4, one step per tick of more than 300 ms. It
                // starts at 0 with isPlus false, so the first tick gives -1, which flips isPlus.
                // Ticks then give 0, 1, 2, 3, 4, then back down to 0, and repeat.
                colorChangeTime += gameTime.ElapsedGameTime.Milliseconds;
                if (colorChangeTime >300)
                {
                    colorChangeTime = 0;
                    if(isPlus)
                    {
                        colorChange++;
                    }
                    else
                    {
                        colorChange--;
                    }
                    if(colorChange >= 4)
                    {
                        isPlus = false;
                    }
                    else if(colorChange <= 0)
                    {
                        isPlus = true;
                    }
                }
                // Every tick of more than 100 ms toggles the mark frame between columns 0 and 1
                // and advances the sum countdown.
                checkFrameTime += gameTime.ElapsedGameTime.Milliseconds;
                if (checkFrameTime > 100)
                {
                    checkFrameTime = 0;

                    currCheckFrame.X+= 1;
                    if (currCheckFrame.X > 1)
                    {
                        currCheckFrame.X = 0;
                    }
                    if(!IsSum)
                    {
                        toSumTime++;
                        // With exactly one shape there is nothing to show one by one, so the
                        // countdown jumps past its limit and the sum is taken on this first tick.
                        // Otherwise 16 ticks pass, at least 1.6 s.
                        if(PreShapeList.Count == 1)
                        {
                            toSumTime = 16;
                        }
                        if(toSumTime > 15)
                        {
                            toSumTime = 0;
                            IsSum = true;
                            sumPrecio = 0;
                            for (int i = 0; i < PreShapeList.Count; i++)
                            {
                                // Ids that share a remainder read the same entry, so 207 and 7
                                // both read index 7. For example, with Bet 2 and two shapes whose
                                // entries are 5 and 10, sumPrecio is 5×2 + 10×2 = 30.
                                sumPrecio += CheckShape.Precio[(PreShapeList[i] % 100)] * Bet;
                            }
                        }
                    }
                    
                }

            }
            // This runs whatever the check state is, but the label is drawn only in the unchecked
            // pre-check state.
            if(hasCountLine && !isTop)
            {
                countLineTime += gameTime.ElapsedGameTime.Milliseconds;
                if(countLineTime>100)
                {
                    countLineTime = 0;
                    
                    // Steps 0 to 4 lift the label 4 px each, 20 px in all. It then holds until
                    // step 21, about 2.1 s after the start, when isTop hides it for good.
                    if (countLineStep < 5)
                    {
                        diffPos -= new Vector2(0, 4);
                    }
                    countLineStep++;
                    if (countLineStep > 20)
                    {
                        countLineStep = 0;
                        isTop = true;
                    }
                        
                }
            }
            MovingEdge();
        }
        /// <summary>
        /// Depth is Level/1000 + Priority plus a small offset. The offsets fix the stacking order of
        /// background, frame, digit, shadow and overlays within this cell, so changing one can
        /// reorder the layers.
        /// </summary>
        public override void Draw(SpriteBatch sp)
        {
            // An unassigned cell draws nothing at all.
            if (Number != -1)
            {                
                if(isChecked)
                {
                    // Plain checked tile: it sits 2 px down and right at scale 0.95, as if pressed
                    // in, with a black background, red frame and white digit.
                    if(!IsCheckedExtra)
                    {
                        sp.Draw(numBG, Pos+new Vector2(2,2), null, Color.Black, 0, Center, 0.95f, SpriteEffects.None, Level /1000f+ Priority +0.05f);
                        sp.Draw(numFrame,Pos + new Vector2(2, 2), null, Color.Red, 0, Center, 0.95f, SpriteEffects.None, Level / 1000f + Priority + 0.052f);
                        sp.Draw(numberImage,Pos + new Vector2(2, 2), dicNumber[Number], Color.White, 0, Center, 0.95f, SpriteEffects.None, Level / 1000f + Priority + 0.051f);
                    }
                    else
                    {
                        // Zoom finished: alpha is -1 + 2 = 1, so the checked tile shows fully
                        // opaque in pink and red tones.
                        if(scale == 1)
                        {
                            sp.Draw(numBG, Pos + new Vector2(2, 2), null, new Color(0,0,0,-scale+2), 0, Center, 0.95f, SpriteEffects.None, Level / 1000f + Priority + 0.05f);
                            sp.Draw(numFrame, Pos + new Vector2(2, 2), null, new Color(1, 0, 0,-scale+2), 0, Center, 0.95f, SpriteEffects.None, Level / 1000f + Priority + 0.052f);
                            sp.Draw(numberImage, Pos + new Vector2(2, 2), dicNumber[Number], new Color(1, 0.5f, 0.5f, -scale+2), 0, Center, 0.95f, SpriteEffects.None, Level / 1000f + Priority + 0.051f);
                        }
                        // While zooming, scale is 1.3, so alpha is 2 - 1.3 = 0.7. A faded,
                        // enlarged copy is drawn above a normal-size white tile.
                        if (scale > 1)
                        {
                            sp.Draw(numBG, Pos, null, new Color(0, 0, 0, -scale + 2), 0, Center, scale, SpriteEffects.None, Level / 1000f + Priority + 0.065f);
                            sp.Draw(numFrame, Pos, null, new Color(1, 0, 0, -scale + 2), 0, Center, scale, SpriteEffects.None, Level / 1000f + Priority + 0.067f);
                            sp.Draw(numberImage, Pos, dicNumber[Number], new Color(1, 0.5f, 0.5f, -scale + 2), 0, Center, scale, SpriteEffects.None, Level / 1000f + Priority + 0.066f);

                            sp.Draw(numBG, Pos, null, Color.White, 0, Center, 1f, SpriteEffects.None, Level / 1000f + Priority + 0.061f);
                            sp.Draw(numFrame, Pos, null, Color.Black, 0, Center, 1f, SpriteEffects.None, Level / 1000f + Priority + 0.063f);
                            sp.Draw(numberImage,Pos, dicNumber[Number], Color.Black, 0, Center, 1f, SpriteEffects.None, Level / 1000f + Priority + 0.062f);
                        }
                        
                    }
                    

                    // The light-blue completed-shape overlay sits at higher depths than the
                    // checked layers above, so it covers them.
                    if (HasCompleteShape)
                    {
                        if(scale == 1)
                        {
                            sp.Draw(numBG, Pos, null, new Color(126, 206, 244), 0, Center, scale, SpriteEffects.None, Level / 1000f + Priority + 0.068f);
                            sp.Draw(numBG, Pos + new Vector2(4, 4), null, new Color(0.1f, 0.1f, 0.1f, 0.5f), 0, Center, scale, SpriteEffects.None, Level / 1000f + Priority + 0.067f);

                            sp.Draw(numFrame, Pos, null, Color.Red, 0, Center, scale, SpriteEffects.None, Level / 1000f + Priority + 0.0684f);
                            sp.Draw(numberImage, Pos, dicNumber[Number], Color.Black, 0, Center, scale, SpriteEffects.None, Level / 1000f + Priority + 0.0682f);

                            // The circling dots are drawn only at rest, not during the zoom.
                            for (int i = 0; i < dotPos.Length; i++)
                            {
                                sp.Draw(unitImage, dotPos[i], null, Color.Yellow, 0, Vector2.Zero, new Vector2(3, 3), SpriteEffects.None, Level / 1000f + Priority + 0.0685f);
                            }
                        }
                        if (scale > 1)
                        {
                            sp.Draw(numBG, Pos, null, new Color(126, 206, 244), 0, Center, scale, SpriteEffects.None, Level / 1000f + Priority + 0.069f);
                            sp.Draw(numBG, Pos + new Vector2(4, 4), null, new Color(0.1f, 0.1f, 0.1f, 0.5f), 0, Center, scale, SpriteEffects.None, Level / 1000f + Priority + 0.068f);

                            sp.Draw(numFrame, Pos, null, Color.Red, 0, Center, scale, SpriteEffects.None, Level / 1000f + Priority + 0.0694f);
                            sp.Draw(numberImage, Pos, dicNumber[Number], Color.Black, 0, Center, scale, SpriteEffects.None, Level / 1000f + Priority + 0.0692f);
                        }
                    }
                }
                else
                {
                    // A cell that is not checked but is marked in advance gets the star, count
                    // label, payout text, a state-dependent tile and the blinking mark.
                    if (IsPreChecked)
                    {
                        if(IsStarShape)
                        {
                            // The 60 by 58 star region is drawn at 0.4 scale from its top-left
                            // corner, offset up and left from Pos. A grey copy 2 px lower and to
                            // the right acts as its shadow.
                            sp.Draw(star, Pos- new Vector2(35,29f), new Rectangle(0,0,60,58), Color.White, 0, Vector2.Zero, .4f, SpriteEffects.None, Level / 1000f + Priority+0.069f);
                            sp.Draw(star, Pos- new Vector2(35, 29f)+new Vector2(2,2), new Rectangle(0, 0, 60, 58), new Color(0.1f,0.1f,0.1f,0.5f), 0, Vector2.Zero, .4f, SpriteEffects.None, Level / 1000f + Priority + 0.068f);
                        }
                        if(hasCountLine && !isTop)
                        {
                            // MeasureString halves are used as the origin, so the count is centred
                            // on Pos + diffPos. diffPos rises as Update lifts it.
                            if (!isLast)
                            {
                                sp.DrawString(impact24, cntLine.ToString(), Pos + diffPos, Color.BlanchedAlmond, 0, new Vector2(impact24.MeasureString(cntLine.ToString()).X/2, impact24.MeasureString(cntLine.ToString()).Y / 2), 1, SpriteEffects.None, Level / 1000f + Priority + 0.071f);
                                sp.DrawString(impact24, cntLine.ToString(), Pos + diffPos + new Vector2(4, 4), new Color(0.1f, 0.1f, 0.1f, 0.8f), 0, new Vector2(impact24.MeasureString(cntLine.ToString()).X / 2, impact24.MeasureString(cntLine.ToString()).Y / 2), 1, SpriteEffects.None, Level / 1000f + Priority + 0.07f);
                            }
                            else
                            {
                                // Origin (30, 29) is the middle of the 60 by 58 star region, so
                                // the last-count star is centred like the number it replaces.
                                sp.Draw(star, Pos + diffPos, new Rectangle(0, 0, 60, 58), new Color(150, 255, 180, 190), 0, new Vector2(30, 29), 1, SpriteEffects.None, Level / 1000f + Priority + 0.071f);
                                sp.Draw(star, Pos + diffPos + new Vector2(4, 4), new Rectangle(0, 0, 60, 58), new Color(0.1f, 0.1f, 0.1f,0.8f), 0, new Vector2(30, 29), 1, SpriteEffects.None, Level / 1000f + Priority + 0.07f);
                            }
                        }
                        if(!IsSum)
                        {
                            // Before the sum, each shape with a non-zero payout gets its own red
                            // label. A zero payout is skipped and takes no row.
                            if (PreShapeList.Count > 1)
                            {
                                int row = 0;
                                for (int i = 0; i < PreShapeList.Count; i++)
                                {
                                    int shape = PreShapeList[i] % 100;
                                    if (CheckShape.Precio[shape] * Bet != 0)
                                    {
                                        // The origin at the label's full scaled size aligns each
                                        // label's right edge to Pos.X + numBG.Width/2 - 3. Rows
                                        // step down by half of a scaled line height, so labels
                                        // overlap a little.
                                        sp.DrawString(arial10, (CheckShape.Precio[shape] * Bet).ToString(), new Vector2(Pos.X + numBG.Width / 2 - 3, Pos.Y + row * (arial10.MeasureString((CheckShape.Precio[shape] * Bet).ToString()).Y / 2 * 0.9f)), Color.Red, 0, new Vector2(arial10.MeasureString((CheckShape.Precio[shape] * Bet).ToString()).X * 0.9f, arial10.MeasureString((CheckShape.Precio[shape] * Bet).ToString()).Y * 0.9f), 0.9f, SpriteEffects.None, Level / 1000f + Priority + 0.065f);
                                        sp.DrawString(arial10, (CheckShape.Precio[shape] * Bet).ToString(), new Vector2(Pos.X + numBG.Width / 2 - 3, Pos.Y + row * (arial10.MeasureString((CheckShape.Precio[shape] * Bet).ToString()).Y / 2 * 0.9f)) + new Vector2(2, 2), new Color(0.1f, 0.1f, 0.1f, 0.5f), 0, new Vector2(arial10.MeasureString((CheckShape.Precio[shape] * Bet).ToString()).X * 0.9f, arial10.MeasureString((CheckShape.Precio[shape] * Bet).ToString()).Y * 0.9f), 0.9f, SpriteEffects.None, Level / 1000f + Priority + 0.064f);
                                        row++;
                                    }
                                }
                            }
                            else
                            {
                                // With one shape or none, the total is shown instead. It stays 0
                                // until Update computes it, which with one shape happens on the
                                // first 100 ms tick.
                                sp.DrawString(arial10, sumPrecio.ToString(), new Vector2(Pos.X - numBG.Width / 2 + (numBG.Width - arial10.MeasureString(sumPrecio.ToString()).X * 1), Pos.Y + 0), Color.Chartreuse, 0, Vector2.Zero, 1f, SpriteEffects.None, Level / 1000f + Priority + 0.065f);
                                sp.DrawString(arial10, sumPrecio.ToString(), new Vector2(Pos.X - numBG.Width / 2 + (numBG.Width - arial10.MeasureString(sumPrecio.ToString()).X * 1), Pos.Y + 0) + new Vector2(2, 2), new Color(0.1f, 0.1f, 0.1f, 0.5f), 0, Vector2.Zero, 1f, SpriteEffects.None, Level / 1000f + Priority + 0.064f);
                            }
                        }
                        else
                        {
                            // X works out to Pos.X + Width/2 - textWidth, so the total's right
                            // edge lines up with the tile's right half-width. Width/2 uses integer
                            // division.
                            sp.DrawString(arial10, sumPrecio.ToString(), new Vector2(Pos.X - numBG.Width / 2 + (numBG.Width - arial10.MeasureString(sumPrecio.ToString()).X * 1), Pos.Y + 0), Color.Chartreuse, 0, Vector2.Zero, 1f, SpriteEffects.None, Level / 1000f + Priority + 0.065f);
                            sp.DrawString(arial10, sumPrecio.ToString(), new Vector2(Pos.X - numBG.Width / 2 + (numBG.Width - arial10.MeasureString(sumPrecio.ToString()).X * 1), Pos.Y + 0) + new Vector2(2, 2), new Color(0.1f, 0.1f, 0.1f, 0.5f), 0, Vector2.Zero, 1f, SpriteEffects.None, Level / 1000f + Priority + 0.064f);
                        }
                        

                        // These defaults serve the non-select tiles and the blinking mark. The
                        // select-mode tiles use their own fixed offsets and scales.
                        Vector2 shadowPos = new Vector2(4, 4);
                        float scales = 1.05f;
                        if(IsSelectMode && isOnCursor)
                        {
                            shadowPos = new Vector2(7, 7);
                            scales = 1.1f;
                        }
                        
                        if (IsSelectMode)
                        {
                            // A pre-bingo cell in select mode gets a red tile at higher depth. The
                            // yellow and green tiles below are then skipped.
                            if(IsPreBingo)
                            {
                                sp.Draw(numBG, Pos , null, Color.Red, 0, Center, 1f, SpriteEffects.None, Level / 1000f + Priority + 0.07f);
                                sp.Draw(numFrame, Pos , null, Color.Black, 0, Center, 1f, SpriteEffects.None, Level / 1000f + Priority + 0.072f);
                                sp.Draw(numberImage, Pos, dicNumber[Number], Color.WhiteSmoke, 0, Center, 1f, SpriteEffects.None, Level / 1000f + Priority + 0.071f);
                            }
                            // The shadow under a resting tile is drawn even for pre-bingo cells,
                            // at a depth below every other layer.
                            if (!isOnCursor)
                            {
                                
                                if(!IsPreBingo)
                                {                                 
                                     sp.Draw(numBG, Pos, null, Color.Yellow, 0, Center, 1f, SpriteEffects.None, Level / 1000f + Priority + 0.061f);
                                    sp.Draw(numFrame, Pos, null, Color.Red, 0, Center, 1f, SpriteEffects.None, Level / 1000f + Priority + 0.063f);
                                    sp.Draw(numberImage, Pos, dicNumber[Number], Color.Blue, 0, Center, 1f, SpriteEffects.None, Level / 1000f + Priority + 0.062f);
                                   
                                }    
                                sp.Draw(numBG, Pos + new Vector2(4, 4), null, new Color(0.1f, 0.1f, 0.1f, 0.5f), 0, Center, 1f, SpriteEffects.None, Level / 1000f + Priority + 0.049f);
                            }
                            else
                            {
                                if(!IsPreBingo)
                                {
                                    // A lifted tile grows to 1.1 with a 7 px shadow, matching the
                                    // 6 px upward move that IsOnCursor applies.
                                    sp.Draw(numBG, Pos, null, Color.Green, 0, Center, 1.1f, SpriteEffects.None, Level / 1000f + Priority + 0.067f);
                                    sp.Draw(numBG, Pos + new Vector2(7, 7), null, new Color(0.1f, 0.1f, 0.1f, 0.5f), 0, Center, 1.1f, SpriteEffects.None, Level / 1000f + Priority + 0.066f);
                                    sp.Draw(numFrame, Pos, null, Color.Red, 0, Center, 1.1f, SpriteEffects.None, Level / 1000f + Priority + 0.0674f);
                                    sp.Draw(numberImage, Pos, dicNumber[Number], Color.AliceBlue, 0, Center, 1.1f, SpriteEffects.None, Level / 1000f + Priority + 0.0672f);
                                }
                                
                            }
                        }
                        else
                        {
                            // The whole tile turns by the spin angle from Update, and its
                            // background colour follows the pulse value.
                            if (HasExtraShape)
                            {
                                sp.Draw(numFrame, Pos, null, Color.Red, rotation, Center, scales, SpriteEffects.None, Level / 1000f + Priority + 0.06201f); 
                                sp.Draw(numberImage, Pos, dicNumber[Number], Color.Black, rotation, Center, scales, SpriteEffects.None, Level / 1000f + Priority + 0.06201f);
                                // Values 0, 1 and 2 pick browns with less and less blue. Every
                                // other value, including the -1 after the first tick and 3 and 4,
                                // falls to DarkGoldenrod.
                                if(colorChange ==0)
                                {
                                    sp.Draw(numBG, Pos, null, new Color(184, 134, 90, 255), rotation, Center, scales, SpriteEffects.None, Level / 1000f + Priority + 0.062f);
                                }
                                else if(colorChange == 1)
                                {
                                    sp.Draw(numBG, Pos, null, new Color(184, 134, 60, 255), rotation, Center, scales, SpriteEffects.None, Level / 1000f + Priority + 0.062f);
                                }
                                else if(colorChange ==2)
                                {
                                    sp.Draw(numBG, Pos, null, new Color(184, 134, 40, 255), rotation, Center, scales, SpriteEffects.None, Level / 1000f + Priority + 0.062f);
                                }
                                else
                                {
                                    sp.Draw(numBG, Pos, null, Color.DarkGoldenrod, rotation, Center, scales, SpriteEffects.None, Level / 1000f + Priority + 0.062f);
                                }                              
                                sp.Draw(numBG, Pos+shadowPos, null, new Color(0.1f, 0.1f, 0.1f, 0.5f), rotation, Center, scales, SpriteEffects.None, Level / 1000f + Priority + 0.061f);
                                
                              
                                
                            }
                            else
                            {
                                sp.Draw(numBG, Pos, null, Color.DarkCyan, 0, Center, scales, SpriteEffects.None, Level / 1000f + Priority + 0.061f);
                                sp.Draw(numBG, Pos + shadowPos, null, new Color(0.1f, 0.1f, 0.1f, 0.5f), 0, Center, scales, SpriteEffects.None, Level / 1000f + Priority + 0.06f);
                                sp.Draw(numFrame, Pos, null, Color.Red, 0, Center, scales, SpriteEffects.None, Level / 1000f + Priority + 0.063f);
                                sp.Draw(numberImage, Pos, dicNumber[Number], Color.Black, 0, Center, scales, SpriteEffects.None, Level / 1000f + Priority + 0.062f);
                            }
                        }                        
                        
                        // The mark texture is split into three equal-width columns, and
                        // currCheckFrame.X picks column 0 or 1. Y stays 0, so the source starts at
                        // the top. It scales with scales, so it grows when the tile is lifted.
                        sp.Draw(preCheckMark, Pos, new Rectangle(currCheckFrame.X*(preCheckMark.Width/3),currCheckFrame.Y*preCheckMark.Height,
                            (preCheckMark.Width / 3), preCheckMark.Height), Color.White, 0, Center, scales, SpriteEffects.None, Level/1000f+Priority+0.064f);
                        
                    }
                    else
                    {
                        // Select mode without a pre-check draws the same yellow or lifted-green
                        // tile as the pre-check branch, without the payout text or mark.
                        if (IsSelectMode)
                        {
                            
                            if (!isOnCursor)
                            {
                                if (!IsPreBingo)
                                {
                                    sp.Draw(numBG, Pos, null, Color.Yellow, 0, Center, 1f, SpriteEffects.None, Level / 1000f + Priority + 0.061f);
                                    sp.Draw(numFrame, Pos, null, Color.Red, 0, Center, 1f, SpriteEffects.None, Level / 1000f + Priority + 0.063f);
                                    sp.Draw(numberImage, Pos, dicNumber[Number], Color.Blue, 0, Center, 1f, SpriteEffects.None, Level / 1000f + Priority + 0.062f);
                                }
                                sp.Draw(numBG, Pos + new Vector2(4, 4), null, new Color(0.1f, 0.1f, 0.1f, 0.5f), 0, Center, 1f, SpriteEffects.None, Level / 1000f + Priority + 0.049f);
                            }
                            else
                            {
                                if (!IsPreBingo)
                                {
                                    sp.Draw(numBG, Pos, null, Color.Green, 0, Center, 1.1f, SpriteEffects.None, Level / 1000f + Priority + 0.067f);
                                    sp.Draw(numBG, Pos + new Vector2(7, 7), null, new Color(0.1f, 0.1f, 0.1f, 0.5f), 0, Center, 1.1f, SpriteEffects.None, Level / 1000f + Priority + 0.066f);
                                    sp.Draw(numFrame, Pos, null, Color.Red, 0, Center, 1.1f, SpriteEffects.None, Level / 1000f + Priority + 0.0674f);
                                    sp.Draw(numberImage, Pos, dicNumber[Number], Color.AliceBlue, 0, Center, 1.1f, SpriteEffects.None, Level / 1000f + Priority + 0.0672f);
                                }
                            }
                        }
                        else
                        {
                            // Idle tile: white at 1.05 scale with a 4 px shadow, a black frame and
                            // a black digit.
                            sp.Draw(numBG, Pos, null, Color.White, 0, Center, 1.05f, SpriteEffects.None, Level / 1000f + Priority + 0.05f);
                            sp.Draw(numBG, Pos + new Vector2(4, 4), null, new Color(0.1f, 0.1f, 0.1f, 0.5f), 0, Center, 1.05f, SpriteEffects.None, Level / 1000f + Priority + 0.049f);
                            sp.Draw(numFrame, Pos , null, Color.Black, 0, Center, 1.05f, SpriteEffects.None, Level / 1000f + Priority + 0.052f);
                            sp.Draw(numberImage, Pos , dicNumber[Number], Color.Black, 0, Center, 1.05f, SpriteEffects.None, Level / 1000f + Priority + 0.051f);

                        }
                        
                    }
                   
                }
            }
        }
    }
}
