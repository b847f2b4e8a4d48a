/*
 * Draws a spinning disc in the middle of the board. Once play has begun in extra mode, it either
 * splits the disc into two halves sliding apart or shows it with an extra overlay, a
 * counter-rotating ring and the newest extra price from the parent Manager. Update drives the spin
 * and brings a hidden panel back after half a second, provided no other animation is running. It
 * then re-enables the extra and play buttons through the supplied delegate. Draw reads several
 * Manager members, so Parent must be a Manager.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using AndroidBingo.Controls;

namespace AndroidBingo
{
    class CenterPnl : GamePanel
    {
        #region Field
        /// <summary>
        /// Polled on enabled frames while the re-show condition otherwise holds; while it returns
        /// true the timer does not advance.
        /// </summary>
        IsShowCenterBallHandler IsShowingSomeEvent;
        ButtonEnableHandler SetBtnEnable;
        SpriteFont impact24;

        Texture2D center;
        Texture2D center_cover;
        Texture2D center_extra;
        Texture2D centerRing;
        Dictionary<string, Texture2D> dicImage;
        Dictionary<string, SpriteFont> dicFont;

        //animation
        int extraShowTime;
        int spinTime;        
        float rotation;
        #endregion

        #region Property
        /// <summary>
        /// Gap used while IsOpening: each half moves X pixels outward and fades as X grows.
        /// </summary>
        public Vector2 OpenCenterDis { get; set; }
        public bool IsOpening { get; set; }
        public bool IsShowTime { get; set; }
        public bool IsBegin { get; set; }
        public bool IsExtra { get; set; }
        public bool IsEnabledBtnExtra { get; set; }
        public bool IsEnabledBtnJugar { get; set; }
        #endregion

        #region Constructor
        public CenterPnl(Dictionary<string, Texture2D> dicImage, Dictionary<string, SpriteFont> dicFont, IsShowCenterBallHandler IsShowingSomeEvent, ButtonEnableHandler SetBtnEnable)
        {
            this.dicImage = dicImage;
            this.dicFont = dicFont;
            this.IsShowingSomeEvent = IsShowingSomeEvent;
            this.SetBtnEnable = SetBtnEnable;
            this.IsEnabledBtnExtra = true;
            this.IsEnabledBtnJugar = true;
        }
        #endregion

        #region Override Method
        public override void LoadContent()
        {
            base.LoadContent();
            impact24 = dicFont["impact24"];

            center = dicImage["center"];
            center_cover = dicImage["center_cover"];
            center_extra = dicImage["center_extra"];
            centerRing = dicImage["centerRing"];
            Center = new Vector2(center.Width, center.Height) / 2;
            Size = new Point(center.Width, center.Height);
        }

        /// <summary>
        /// extraPrice and prevIndex cache the price last read from Manager, so the sound choice is
        /// made once per new list entry rather than every frame.
        /// </summary>
        decimal extraPrice;
        int prevIndex;
        /// <summary>
        /// Setting prevIndex to -1 forces the next Draw to read and evaluate the latest price
        /// again.
        /// </summary>
        public void Reset()
        {
            extraPrice = 0;
            prevIndex = -1;
        }

        /// <summary>
        /// Left and right halves of the disc texture, each 75 by 150 pixels.
        /// </summary>
        Rectangle cuttedLeftRect = new Rectangle(0, 0, 75, 150);
        Rectangle cuttedRightRect = new Rectangle(75, 0, 75, 150);
        public override void Update(Rectangle mouseRect, GameTime gameTime)
        {
            base.Update(mouseRect, gameTime);

            if (IsEnabled)
            {
                //spin
                spinTime += gameTime.ElapsedGameTime.Milliseconds;
                // Each step over 25 ms adds 0.06283186 rad, a hundredth of a full turn, so one
                // revolution takes at least 100 steps; spinTime restarts at 0, dropping leftover
                // milliseconds.
                if (spinTime > 25)
                {
                    spinTime = 0;
                    rotation += 0.06283186f;
                    rotation %= MathHelper.TwoPi;
                }

                //롤맆이 시작되고 꺼젓다 아무 애니메이션도 안나오면 0.5초 후에 다시 나오게
                if (IsBegin && IsExtra && !IsVisible && !IsShowingSomeEvent())
                {
                    // The timer grows only on frames where the condition holds and is cleared only
                    // when it fires, so interrupted waits add up; e.g. 300 ms, a pause while an
                    // event shows, then 201 ms more triggers it.
                    extraShowTime += gameTime.ElapsedGameTime.Milliseconds;
                    if (extraShowTime > 500)
                    {
                        extraShowTime = 0;
                        IsVisible = true;

                        IsEnabledBtnExtra = true;
                        IsEnabledBtnJugar = true;
                        // The extra and jugar buttons are re-enabled both in these flags and
                        // through the delegate.
                        SetBtnEnable("extra", true);
                        SetBtnEnable("jugar", true);
                    }
                }                
            }
        }

        public override void Draw(SpriteBatch sp)
        {
            base.Draw(sp);

            if (IsVisible)
            {                
                //roulette 보이기 전
                if (!IsBegin)
                {
                    // Before play begins, the disc spins over an unrotated shadow, and depths
                    // 0.05, 0.06 and 0.061 stack shadow, disc and cover.
                    sp.Draw(center, Pos, null, Color.White, rotation, Center, 1, 0, (Level / 1000f) + Priority + 0.06f);
                    sp.Draw(center, Pos + new Vector2(3,3), null, new Color(0.1f, 0.1f, 0.1f, 0.5f), 0, Center, 1, 0, (Level / 1000f) + Priority + 0.05f);
                    sp.Draw(center_cover, Pos, null, Color.White, 0, Center, 1, 0, (Level / 1000f) + Priority + 0.061f);
                }
                //roulette 보일 때
                else
                {
                    if (IsExtra)
                    {
                        if (IsOpening)
                        {
                            // Rotation is zeroed on every frame while opening, so the halves slide
                            // apart upright.
                            rotation = 0;
                            // Alpha falls 0.4 per pixel of gap; X = 100 gives 255 - 40 = 215.
                            int alpha = 255 - (int)(OpenCenterDis.X * 0.1*4);
                            sp.Draw(center, Pos + new Vector2(-OpenCenterDis.X, 0), cuttedLeftRect, new Color(255, 255, 255, alpha), rotation, Center, 1, 0, (Level / 1000f) + Priority + 0.06f);
                            sp.Draw(center, Pos + new Vector2(-OpenCenterDis.X, 0) + new Vector2(3, 3), cuttedLeftRect, new Color(0.1f, 0.1f, 0.1f, 0.5f), 0, Center, 1, 0, (Level / 1000f) + Priority + 0.05f);
                            sp.Draw(center_cover, Pos + new Vector2(-OpenCenterDis.X, 0), cuttedLeftRect, Color.White, rotation, Center, 1, 0, (Level / 1000f) + Priority + 0.061f);

                            // Both halves use the full-disc origin, so the right half, whose
                            // source starts 75 pixels in, needs +75 to sit beside the left one.
                            sp.Draw(center, Pos + new Vector2(75 + OpenCenterDis.X, 0), cuttedRightRect, new Color(255, 255, 255, alpha), rotation, Center, 1, 0, (Level / 1000f) + Priority + 0.06f);
                            sp.Draw(center, Pos + new Vector2(75 + OpenCenterDis.X, 0) + new Vector2(3, 3), cuttedRightRect, new Color(0.1f, 0.1f, 0.1f, 0.5f), 0, Center, 1, 0, (Level / 1000f) + Priority + 0.05f);
                            sp.Draw(center_cover, Pos + new Vector2(75 + OpenCenterDis.X, 0), cuttedRightRect, Color.White, rotation, Center, 1, 0, (Level / 1000f) + Priority + 0.061f);
                            // While opening, the ring and price are not drawn.
                            return;
                        }
                        else
                        {
                            sp.Draw(center, Pos, null, Color.White, 0, Center, 1, 0, (Level / 1000f) + Priority + 0.06f);
                            sp.Draw(center_extra, Pos, null, Color.White, 0, Center, 1, 0, (Level / 1000f) + Priority + 0.061f);
                        }

                        // Ring turns opposite to the disc about its own (80, 80) origin, while its
                        // shadow stays unrotated.
                        sp.Draw(centerRing, Pos - new Vector2(0, 0), null, Color.White, -rotation, new Vector2(80, 80), 1, 0, (Level / 1000f) + Priority + 0.061f);

                        sp.Draw(centerRing, Pos + new Vector2(3, 3), null, new Color(0.1f, 0.1f, 0.1f, 0.5f), 0, new Vector2(80, 80), 1, 0, (Level / 1000f) + Priority + 0.05f);

                        // Price appears only when Manager holds at least one extra price and is in
                        // neither select nor roll mode.
                        if ((this.Parent as Manager).CountExtraPriceList() > 0 && !((this.Parent as Manager).IsSelectMode) && !((this.Parent as Manager).IsRollMode))
                        {
                            int index = (this.Parent as Manager).CountExtraPriceList() - 1;
                            if (prevIndex != index)
                            {
                                prevIndex = index;
                                extraPrice = (this.Parent as Manager).GetExtraPrice(index);
                                // On a new price, anything above 50 times the bet plays "h2" and
                                // otherwise the situation sound stops; e.g. with bet 2, a price of
                                // 150 exceeds 100 and plays it.
                                if (extraPrice > (this.Parent as Manager).Bet * 50)
                                    (this.Parent as Manager).PlaySituationCue("h2");
                                else
                                    (this.Parent as Manager).StopBGSituation();
                            }
                            string extraPriceStr = "";
                            // A zero price is shown as "Free".
                            if (extraPrice == 0)
                                extraPriceStr = "Free";
                            else
                                extraPriceStr = extraPrice.ToString();
                            // Text is centred on Pos using its measured size and drawn at the
                            // highest depth here, 0.071.
                            sp.DrawString(impact24, extraPriceStr, Pos, Color.Red, 0, new Vector2(impact24.MeasureString(extraPriceStr).X / 2, impact24.MeasureString(extraPriceStr).Y / 2), 1, 0, (Level / 1000f) + Priority + 0.071f);
                        }
                    }
                }
            }
        }
        #endregion
    }
}
