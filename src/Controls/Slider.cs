/*
 * A horizontal or vertical slider whose SliderThumb child sits at an offset along the track. That
 * offset, as a fraction of the track length, times Max is the value read from ThumbLocOnTrack, and
 * SetThumbLoc does the reverse. Update jumps the thumb to the pointer when the left button or a
 * touch is down inside the track but off the thumb. Draw paints the track, then a filled part up
 * to the thumb on horizontal sliders, then the children. ThumbMoved is raised only through
 * OnThumbMoved, which Reset calls; moving the thumb here raises nothing.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;

namespace AndroidBingo.Controls
{
    class Slider : Control
    {
        public event EventHandler ThumbMoved;

        protected SliderThumb thumb;

        /// <summary>
        /// Last fraction computed by the ThumbLocOnTrack getter, which is the only code that writes
        /// it.
        /// </summary>
        private float thumbFraction;
        protected Texture2D track;

        public bool IsVertical { get; set; }
        /// <summary>
        /// Set only as a side effect of reading ThumbLocOnTrack.
        /// </summary>
        public bool IsMax { get; set; }
        public bool IsTouchedSlider { get; set; }

        /// <summary>
        /// Pixel offset of Min on the track; with Min 20, Max 100 and length 200 this is 40. The
        /// length is the width, or the height of a vertical slider. If Max is 0 it is 0.
        /// </summary>
        public float MinThumbValueLoc
        {
            get
            {
                return Max != 0 ? (float)Min / (float)Max * (IsVertical ? Size.Y : Size.X) : 0f;
            }
            private set { }
        }

        public Vector2 ThumbSize
        {
            get
            {
                return new Vector2(thumb.Size.X, thumb.Size.Y);
            }
            private set { }
        }

        public decimal Min { get; set; }

        public decimal Max { get; set; }

        /// <summary>
        /// Min is not subtracted. A thumb at x 150 on a 200-wide track gives 0.75, and with Max 100
        /// the value is 75.
        /// </summary>
        public decimal ThumbLocOnTrack
        {
            get
            {
                if (!IsVertical)
                {
                    // Rounded to five places away from zero, so 199.9999 / 200 = 0.9999995 becomes
                    // 1 and IsMax turns true.
                    thumbFraction = (float)Math.Round(thumb.Location.X / Size.X, 5, MidpointRounding.AwayFromZero);
                }
                else
                {
                    thumbFraction = (float)Math.Round(thumb.Location.Y / Size.Y, 5, MidpointRounding.AwayFromZero);
                }

                if (thumbFraction == 1f)
                {
                    IsMax = true;
                }
                else
                {
                    IsMax = false;
                }

                return (decimal)thumbFraction * Max;
            }
        }

        protected Dictionary<string, Texture2D> dicImage;

        public Slider(Dictionary<string, Texture2D> dicImage)
        {
            this.dicImage = dicImage;

            Location = new Vector2(0, 0);
            Size = new Point(200, 10);

            thumb = new SliderThumb(dicImage);

            Controls.Add(thumb);
        }

        private bool isPressed;

        /// <summary>
        /// Moves the thumb to x 0, not to Min's offset, and raises ThumbMoved with null event data.
        /// </summary>
        public void Reset()
        {
            thumb.Location = new Vector2(0f, thumb.Location.Y);

            OnThumbMoved(null);
        }

        /// <summary>
        /// Only a horizontal thumb moves to Min's offset; a vertical thumb stays where it is.
        /// </summary>
        public void SetMinMax(decimal min, decimal max)
        {
            Min = min;
            Max = max;

            if (!IsVertical)
            {
                thumb.Location = new Vector2(MinThumbValueLoc, thumb.Location.Y);
            }
        }

        /// <summary>
        /// Inverse of ThumbLocOnTrack: value 50 with Max 100 on a 200-wide track puts the thumb at
        /// 100. A zero value short-circuits to 0, and ThumbMoved is not raised.
        /// </summary>
        public void SetThumbLoc(decimal val)
        {
            if (!IsVertical)
            {
                thumb.Location = new Vector2(val != 0 ? ((float)val / (float)Max * Size.X) : 0, thumb.Location.Y);
            }
            else
            {
                thumb.Location = new Vector2(thumb.Location.X, val != 0 ? ((float)val / (float)Max * Size.Y) : 0);
            }
        }

        /// <summary>
        /// Children are loaded directly here, before the horizontal layout shift below.
        /// </summary>
        public override void LoadContent()
        {
            track = dicImage["sliderTrack"];

            Center = Vector2.Zero;

            lock (Controls)
            {
                foreach (var c in Controls)
                {
                    c.LoadContent();
                }
            }

            if (!IsVertical)
            {
                // Extra thickness for a horizontal track 2.5 times taller: height 10 gives (25 -
                // 10) / 2 = 7.5, so the slider moves up 7.5, the thumb moves down 7.5, and the y
                // of ImageScale grows 2.5 times.
                var shiftY = (this.Size.Y * 2.5f - this.Size.Y) / 2f;
                Location -= new Vector2(0, shiftY);
                thumb.Location += new Vector2(0, shiftY);
                ImageScale *= new Vector2(1f, 2.5f);
            }
        }

        public override void Update(Rectangle mouseRect, GameTime gameTime)
        {
            // Input counts only while the slider is enabled and in front, and nothing, children
            // included, is updated while Manager.isActiveGame is false.
            if (IsEnabled && IsFront)
            {
                if (!Manager.isActiveGame)
                {
                    return;
                }

                lock (Controls)
                {
                    foreach (var c in Controls)
                    {
                        c.Update(mouseRect, gameTime);
                    }

                    if (Mouse.GetState().LeftButton == ButtonState.Pressed || InputTouch.GetTouchPressed())
                    {
                        if (!IsVertical)
                        {
                            // The hit area reaches thumb.Size.X past the end of the track,
                            // matching the background drawn in Draw, because the thumb's left edge
                            // can sit at x = Size.X.
                            if (new Rectangle(Rect.X, Rect.Y, Rect.Width + thumb.Size.X, Rect.Height).Intersects(mouseRect))
                            {
                                // Pressing on the thumb itself leaves it in place; only presses
                                // elsewhere on the track make it jump.
                                if (!thumb.Rect.Intersects(mouseRect))
                                {
                                    // Puts the thumb's scaled center under the pointer's left
                                    // edge, converted to a position relative to the slider's Pos.
                                    thumb.Location = new Vector2(mouseRect.X - thumb.Center.X * thumb.ImageScale.X - Pos.X, thumb.Location.Y);
                                }
                            }
                        }
                        else
                        {
                            if (new Rectangle(Rect.X, Rect.Y, Rect.Width, Rect.Height + thumb.Size.Y).Intersects(mouseRect))
                            {
                                if (!thumb.Rect.Intersects(mouseRect))
                                {
                                    thumb.Location = new Vector2(thumb.Location.X, mouseRect.Y - thumb.Center.Y * thumb.ImageScale.Y - Pos.Y);
                                }
                            }
                        }
                    }
                }
            }
        }

        public override void Draw(SpriteBatch sp)
        {
            if (IsVisible && IsEnabled)
            {
                if (!IsVertical)
                {
                    // Fill width is the thumb's x plus its OriginSize.X, as a multiple of the
                    // texture width, before ImageScale is applied.
                    var scaleVec = new Vector2((thumb.Location.X + thumb.OriginSize.X) / track.Width, 1f);

                    sp.Draw(
                        track,
                        Pos,
                        null,
                        BackColor,
                        0f,
                        Center,
                        new Vector2((Size.X + thumb.Size.X) / (float)track.Width, Size.Y / (float)track.Height),
                        SpriteEffects.None,
                        Level / 1000f + Priority + 0.083f);

                    // The filled part is drawn in OrangeRed at offset 0.084, one step off the
                    // background's 0.083. Vertical sliders draw no fill.
                    sp.Draw(
                        track,
                        Pos,
                        new Rectangle(0, 0, track.Width, track.Height),
                        Color.OrangeRed,
                        0f,
                        Center,
                        scaleVec * ImageScale,
                        SpriteEffects.None,
                        Level / 1000f + Priority + 0.084f);                    
                }
                else
                {
                    sp.Draw(
                        track,
                        Pos,
                        null,
                        BackColor,
                        0f,
                        Center,
                        new Vector2(Size.X / (float)track.Width, (Size.Y + thumb.Size.Y) / (float)track.Height),
                        SpriteEffects.None,
                        Level / 1000f + Priority + 0.083f);
                }

                lock (Controls)
                {
                    foreach (var c in Controls)
                    {
                        c.Draw(sp);
                    }
                }
            }
        }

        public void OnThumbMoved(EventArgs e)
        {
            // Copying the delegate first means a handler removed between the check and the call
            // cannot leave a null to invoke.
            EventHandler handler = ThumbMoved;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
