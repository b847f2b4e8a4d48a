/*
 * Builds a scroll bar on top of Slider by adding an up button above the track and a down button
 * below it. Each button raises its own event and then moves the thumb by ThumbDiff along Y. The
 * thumb's own Location setter keeps it inside the track, so clicks and MoveThumbToLast cannot push
 * it past either end. Draw paints nothing unless the parent, read as a Panel, reports
 * HasScrollBar; in that case it paints the track, a dark outline and the buttons.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;

namespace AndroidBingo.Controls {
    class ScrollBar : Slider {
        public event EventHandler<MouseEventArgs> ClickedUpButton;

        protected virtual void OnClickedUpButton(MouseEventArgs e) {
            if (ClickedUpButton != null)
                ClickedUpButton(this, e);
        }
        public event EventHandler<MouseEventArgs> ClickedDownButton;

        protected virtual void OnClickedDownButton(MouseEventArgs e) {
            if (ClickedDownButton != null)
                ClickedDownButton(this, e);
        }

        /// <summary>
        /// btnDown is re-placed here so it stays just below the track, whose drawn length is Size.Y
        /// plus the thumb height; for Size.Y 100 and a thumb 20 tall it goes to Y 120.
        /// </summary>
        public new Point Size {
            get { return base.Size; }
            set {
                base.Size = value;
                btnDown.Location = new Vector2(0, Size.Y + thumb.Size.Y);
            }
        }

        /// <summary>
        /// Pixels the thumb moves per button click. It starts at 0, so clicks raise events but
        /// leave the thumb still until a caller sets it.
        /// </summary>
        public int ThumbDiff { get; set; }

        ImageButton btnUp, btnDown;

        public ScrollBar(Dictionary<string, Texture2D> dicImage, bool isVertical)
            : base(dicImage) {
            IsVertical = isVertical;

            btnUp = new ImageButton(dicImage, "scBtnMark", new Rectangle(0, 0, 20, 20));
            btnUp.HasRound = true;
            btnUp.BackColor = Color.CadetBlue;
            btnUp.MouseClick += new MouseEventHandler(BtnUp_MouseClick);

            btnDown = new ImageButton(dicImage, "scBtnMark", new Rectangle(0, 0, 20, 20));
            btnDown.HasRound = true;
            btnDown.IsFlipVert = true;
            btnDown.BackColor = Color.CadetBlue;
            btnDown.MouseClick += new MouseEventHandler(BtnDown_MouseClick);

            Controls.Add(btnUp);
            Controls.Add(btnDown);
            IsFront = true;
        }

        public void SetThumbLoc(Vector2 loc) {
            thumb.Location = loc;
        }

        /// <summary>
        /// A Y equal to Size.Y is the largest value the thumb's setter allows, so this puts the
        /// thumb at the bottom of the track.
        /// </summary>
        public void MoveThumbToLast() {
            thumb.Location = new Vector2(thumb.Location.X, Size.Y);
        }

        /// <summary>
        /// Handlers run before the thumb moves and receive null args. With ThumbDiff 10 and the
        /// thumb at Y 95 on a track with Size.Y 100, the new Y of 105 is clamped to 100.
        /// </summary>
        void BtnDown_MouseClick(object sender, MouseEventArgs e) {
            OnClickedDownButton(null);
            thumb.Location += new Vector2(0, ThumbDiff);
        }

        void BtnUp_MouseClick(object sender, MouseEventArgs e) {
            OnClickedUpButton(null);
            thumb.Location -= new Vector2(0, ThumbDiff);
        }

        public override void LoadContent() {
            base.LoadContent();
            Image = dicImage["unit"];
            BackColor = Color.LightSlateGray;
            Center = Vector2.Zero;

            btnUp.Size = new Point(20, 20);
            // A 20-pixel button at Y -19 sits above the track and overlaps its top edge by one
            // pixel.
            btnUp.Location = new Vector2(0, -19);
            btnUp.BackColor = Color.LightGray;

            btnDown.Size = new Point(20, 20);
            btnDown.BackColor = Color.LightGray;

            thumb.ImageScale = new Vector2(1.3f, 4);
        }

        public override void Update(Rectangle mouseRect, GameTime gameTime) {
            base.Update(mouseRect, gameTime);
        }

        public override void Draw(SpriteBatch sp) {
            if ((Parent as Panel).HasScrollBar)
            {
                // The track texture is stretched to Size.X by Size.Y plus the thumb height and
                // drawn at depth 0.082, so the outline at 0.083 and the thumb draw over it.
                sp.Draw(Image, Pos, null, BackColor, 0, Vector2.Zero, new Vector2(Size.X, Size.Y + thumb.Size.Y), SpriteEffects.None, Level / 1000f + Priority + 0.082f);

                if (IsVertical) {
                    // The outline is the top, left, right and bottom edges, each one pixel thick.
                    sp.Draw(Image, Pos, null, Color.Black, 0, Vector2.Zero, new Vector2(19, 1), SpriteEffects.None, Level / 1000f + Priority + 0.083f);
                    sp.Draw(Image, Pos, null, Color.Black, 0, Vector2.Zero, new Vector2(1, Size.Y + thumb.Size.Y), SpriteEffects.None, Level / 1000f + Priority + 0.083f);
                    sp.Draw(Image, Pos + new Vector2(Size.X - 1, 0), null, Color.Black, 0, Vector2.Zero, new Vector2(1, Size.Y + thumb.Size.Y), SpriteEffects.None, Level / 1000f + Priority + 0.083f);
                    sp.Draw(Image, Pos + new Vector2(0, Size.Y + thumb.Size.Y), null, Color.Black, 0, Vector2.Zero, new Vector2(20, 1), SpriteEffects.None, Level / 1000f + Priority + 0.083f);
                }

                lock (Controls)
                    foreach (Control control in Controls)
                        control.Draw(sp);
            }
        }
    }
}
