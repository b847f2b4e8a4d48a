/*
 * Implements a container control that owns a scroll bar and child controls, and turns mouse or
 * touch input into hover and click events. Update first updates every child. Then, when the panel
 * is in front, it tracks press-then-release: a release over the panel but not over a child Button
 * raises MouseClick, and a release elsewhere raises MouseOutClick. OnCursor and OffCursor swap
 * BackColor on hover. The scroll bar's events shift ElementPanel children by whole rows and enable
 * only those inside the panel's height, or scroll TextBox children. Update, Draw and scrolling all
 * lock Controls.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace AndroidBingo.Controls
{
    class Panel : Control
    {
        public event MouseEventHandler MouseClick;
        public event MouseEventHandler MouseOutClick;
        public event MouseEventHandler OnCursor;
        public event MouseEventHandler OffCursor;

        private Dictionary<string, Texture2D> dicImage = null;
        private Dictionary<string, SpriteFont> dicFont = null;
        /// <summary>
        /// Created in the constructor and kept in Controls, so it is loaded, updated and drawn like
        /// the other children. It stays disabled until HasScrollBar is set to true.
        /// </summary>
        private ScrollBar sb = null;
        private bool hasScrollBar = false;
        /// <summary>
        /// Both the over-panel branch and the outside branch of Update share this flag. A press is
        /// remembered until the first frame with no press, and whichever branch runs on that frame
        /// handles the release.
        /// </summary>
        private bool isPressed = false;
        public bool HasScrollBar { 
            get
            {
                return hasScrollBar;
            }
            set
            {
                // Uses the current Size to put the bar at the right edge, so set this after Size.
                // Setting false only stores the flag and leaves the bar's enabled state as it was.
                hasScrollBar = value;
                if (hasScrollBar)
                {
                    sb.IsEnabled = true;
                    sb.Location = new Vector2(this.Size.X - sb.Size.X, sb.Size.X);
                    sb.SetMinMax(0, 1);
                }
            }
        }

        public Color DefaultBackColor { get; set; }
        public Color OnCursorBackColor { get; set; }

        public Panel(Dictionary<string, Texture2D> dicImage, Dictionary<string, SpriteFont> dicFont) : base()
        {
            this.sb = new ScrollBar(dicImage, true);
            this.sb.ThumbMoved += this.ScrollMoveThumb;
            this.sb.ClickedUpButton += this.ScrollUp;
            this.sb.ClickedDownButton += this.ScrollDown;
            this.sb.IsEnabled = false;

            this.dicImage = dicImage;
            this.dicFont = dicFont;

            this.OnCursor += Panel_OnCursor;
            this.OffCursor += Panel_OffCursor;

            this.DefaultBackColor = Color.RoyalBlue;
            this.OnCursorBackColor = Color.CornflowerBlue;
            this.BackColor = DefaultBackColor;

            this.Controls.Add(sb);
            Text = "";
        }

        void Panel_OffCursor(object sender, System.EventArgs e)
        {
            this.BackColor = DefaultBackColor;
        }

        void Panel_OnCursor(object sender, System.EventArgs e)
        {
            this.BackColor = OnCursorBackColor;
        }

        public override void LoadContent()
        {
            lock (this.Controls)
            { 
                foreach (Control c in this.Controls)
                {
                    c.LoadContent();
                }
            }

            // Every child is loaded before the panel takes its own image. The dictionary indexer
            // throws KeyNotFoundException if the "unit" key is missing. Draw stretches this image
            // by Size for the body and the border.
            Image = dicImage["unit"];
        }

        public void ScrollMoveThumb(object sender, System.EventArgs e)
        {
            if (this.HasScrollBar)
            {
                lock (this.Controls)
                {  
                    foreach (Control c in this.Controls)
                    {
                        if (!(c is ScrollBar))
                        {
                            if (c is TextBox)
                            {
                                (c as TextBox).SetTxtScrollPos(this.sb.ThumbLocOnTrack);
                            }
                            else if (c is ElementPanel)
                            {
                                // movelen is how far the rows overflow the panel, taking this
                                // row's height as every row's height. Example: 10 rows of 20 in a
                                // 100-high panel give movelen = 100, and a ThumbLocOnTrack of 0.37
                                // gives move.Y = 37.
                                var movelen = (c as ElementPanel).Size.Y * this.Controls.Count(n => n is ElementPanel) - this.Size.Y;
                                var move = new Vector2(0, (movelen) * (float)this.sb.ThumbLocOnTrack);
                                // The offset is rounded down to whole rows (37 - 37 % 20 = 20), so
                                // the row with Order 3 lands at 60 - 20 = 40. A negative move, as
                                // when the rows fit inside the panel, leaves locations unchanged.
                                if (move.Y >= 0)
                                {
                                    c.Location = new Vector2(c.Location.X, (c as ElementPanel).Order * (c as ElementPanel).Size.Y
                                        - (move.Y - move.Y % (c as ElementPanel).Size.Y));
                                }

                                // Only rows whose top lies in [0, Size.Y) stay enabled. With the
                                // offset of 20 above, Order 0 at -20 and Order 6 at 100 are
                                // disabled, and Order 5 at 80 is enabled.
                                if (c.Location.Y < 0 || c.Location.Y >= this.Size.Y)
                                {
                                    c.IsEnabled = false;
                                }
                                else
                                {
                                    c.IsEnabled = true;
                                }
                            }
                        }
                    }
                }
            }
        }

        private void ScrollUp(object sender, System.EventArgs e)
        {
            if (this.HasScrollBar)
            {
                lock (this.Controls)
                {  
                    bool isScroll = false;

                    if (this.Controls.Count(c => c is ElementPanel) > 0)
                    {
                        var first = (this.Controls.Where(p => p is ElementPanel && (p as ElementPanel).Order == 0).Select(p => p as ElementPanel)).ToArray();
                        // Scrolls only when the first row is above the top. The thumb is set to
                        // the hidden fraction of the overflow after the shift, times the bar
                        // height. With 10 rows of 20 in a 100-high panel, the first row at -40
                        // gives (-40 + 20) / (100 - 200) = 0.2 of sb.Size.Y, which matches the
                        // first row at -20 once the rows move down.
                        if (first[0].Location.Y < Vector2.Zero.Y)
                        {
                            isScroll = true;
                            var thumbLoc = new Vector2(0, (first[0].Location.Y + first[0].Size.Y)
                                / (this.Size.Y - first[0].Size.Y * this.Controls.Count(n => n is ElementPanel)) * this.sb.Size.Y);
                            this.sb.SetThumbLoc(thumbLoc);
                        }
                    }

                    foreach (Control c in this.Controls)
                    {                     
                        if (!(c is ScrollBar))
                        {
                            if (c is TextBox)
                            {
                                int iResult = 0;
                                (c as TextBox).SetTxtScrollPos(-1, out iResult);
                                // The value the TextBox returns through iResult becomes the bar's
                                // ThumbDiff.
                                this.sb.ThumbDiff = iResult;
                            }
                            else if (c is ElementPanel)
                            {
                                if (isScroll)
                                {
                                    // Every row moves down by one row height. The enabled check
                                    // below runs whether or not a shift happened.
                                    c.Location += new Vector2(0, (c as ElementPanel).Size.Y);
                                }

                                if (c.Location.Y < 0 || c.Location.Y >= this.Size.Y)
                                {
                                    c.IsEnabled = false;
                                }
                                else
                                {
                                    c.IsEnabled = true;
                                }
                            }
                        }
                    }
                }
            }
        }

        private void ScrollDown(object sender, System.EventArgs e)
        {
            // Any exception thrown inside, including in the lookups of the first and last rows, is
            // caught and discarded, and the handler returns with no further effect.
            try
            {
                if (this.HasScrollBar)
                {
                    lock (this.Controls)
                    {   
                        bool isScroll = false;

                        if (this.Controls.Count(c => c is ElementPanel) > 0)
                        {
                            // last holds the row with the highest Order, which is the bottom row.
                            var last = (this.Controls.Where(p => p is ElementPanel && (p as ElementPanel).Order == this.Controls.Count(n => n is ElementPanel) - 1)
                                .Select(p => p as ElementPanel)).ToArray();
                            // The row with Order 0 gives the current offset for the thumb
                            // calculation.
                            var first = (this.Controls.Where(p => p is ElementPanel && (p as ElementPanel).Order == 0)
                                .Select(p => p as ElementPanel)).ToArray();

                            // Scrolls only while the last row's bottom is below the panel's
                            // bottom, and every row then moves up by one row height. The thumb
                            // uses the same formula as ScrollUp, one row further on. With 10 rows
                            // of 20 in a 100-high panel, the first row at -20 gives (-20 - 20) /
                            // (100 - 200) = 0.4 of sb.Size.Y, which matches the first row at -40
                            // after the shift.
                            if (last[0].Location.Y + last[0].Size.Y > this.Size.Y)
                            {
                                isScroll = true;
                                var thumbLoc = new Vector2(0, (first[0].Location.Y + first[0].Size.Y * -1) /
                                    (this.Size.Y - first[0].Size.Y * this.Controls.Count(n => n is ElementPanel)) * this.sb.Size.Y);
                                this.sb.SetThumbLoc(thumbLoc);
                            }
                        }

                        foreach (Control c in this.Controls)
                        {
                            if (!(c is ScrollBar))
                            {
                                if (c is TextBox)
                                {
                                    int iResult = 0;
                                    (c as TextBox).SetTxtScrollPos(1, out iResult);
                                    this.sb.ThumbDiff = iResult;
                                }
                                else if (c is ElementPanel)
                                {
                                    if (isScroll)
                                    {
                                        c.Location -= new Vector2(0, (c as ElementPanel).Size.Y);
                                    }

                                    if (c.Location.Y < 0 || c.Location.Y >= this.Size.Y)
                                    {
                                        c.IsEnabled = false;
                                    }
                                    else
                                    {
                                        c.IsEnabled = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception)
            {

            }
        }

        /// <summary>
        /// Forwards to the scroll bar's MoveThumbToLast.
        /// </summary>
        public void SetThumbLoc()
        {
            this.sb.MoveThumbToLast();
        }

        public override void Update(Rectangle mouseRect, GameTime gameTime)
        {
            if (this.IsEnabled)
            {
                lock (this.Controls)
                {   
                    foreach (Control c in this.Controls)
                    {
                        // Children update first, even when this panel is not in front, so their
                        // state for this frame is set before the panel handles the pointer.
                        c.Update(mouseRect, gameTime);
                    }

                    if (this.IsFront)
                    {
                        bool isOverPanel = false;

                        if (this.Rect.Intersects(mouseRect))
                        {
                            // Hovering a child Button does not count as being over the panel.
                            // OnCursor and MouseClick are not raised, and a release there goes to
                            // the outside branch and raises MouseOutClick.
                            var btnList = this.Controls.Where(c => c is Button).Select(c => c as Button);
                            if (btnList.Count(b => b.Rect.Intersects(mouseRect)) == 0)
                            {
                                isOverPanel = true;

                                // When the parent's HasActiveControl(this) is true, isOverPanel
                                // has already been set, so neither branch raises an event on this
                                // frame.
                                if (Parent == null || (Parent != null && !(Parent as Control).HasActiveControl(this)))
                                {
                                    // Raised on every frame the pointer rests here, not only when
                                    // it enters.
                                    OnOnCursor(null);

                                    // A click is a press followed by a release. The press only
                                    // sets isPressed. MouseClick fires on the first later frame
                                    // with neither the left mouse button nor a touch pressed, and
                                    // IsFocus is set just before it.
                                    if (Mouse.GetState().LeftButton == ButtonState.Pressed || InputTouch.GetTouchPressed())
                                    {
                                        if (!isPressed)
                                        {
                                            isPressed = true;
                                        }
                                    }
                                    else
                                    {
                                        if (isPressed)
                                        {
                                            isPressed = false;
                                            this.IsFocus = true;

                                            var args = new MouseEventArgs();
                                            args.MouseRect = mouseRect;

                                            this.OnMouseClick(args);
                                        }
                                    }
                                }
                            }
                        }

                        if (!isOverPanel)
                        {
                            // Same press-then-release tracking, but the release raises
                            // MouseOutClick; ComboBox uses this event to close its list.
                            if (Mouse.GetState().LeftButton == ButtonState.Pressed
                                || InputTouch.GetTouchPressed())
                            {
                                if (!isPressed)
                                {
                                    isPressed = true;
                                }
                            }
                            else
                            {
                                if (isPressed)
                                {
                                    isPressed = false;

                                    var args = new MouseEventArgs();
                                    args.MouseRect = mouseRect;

                                    this.OnMouseOutClick(args);
                                }
                            }
                        }

                        // Leaving the panel's rectangle restores DefaultBackColor through
                        // OffCursor, which is also raised on each such frame.
                        if (!this.Rect.Intersects(mouseRect))
                        {
                            this.OnOffCursor(null);
                        }
                    }
                }
            }
        }

        new private void OnOffCursor(MouseEventArgs e)
        {
            if (OffCursor != null)
                OffCursor(this, e);
        }

        new private void OnMouseClick(MouseEventArgs e)
        {
            if (MouseClick != null)
                MouseClick(this, e);
        }

        /// <summary>
        /// Unlike the other event raisers here, this one is protected virtual, so derived panels
        /// can override it.
        /// </summary>
        protected virtual void OnMouseOutClick(MouseEventArgs e)
        {
            if (MouseOutClick != null)
                MouseOutClick(this, e);
        }

        new private void OnOnCursor(MouseEventArgs e)
        {
            if (OnCursor != null)
                OnCursor(this, e);
        }

        public override void Draw(SpriteBatch sp)
        {
            if (IsVisible)
            {
                // Any exception during drawing, such as a missing "arial10" font key, is caught,
                // and the rest of this panel's drawing is skipped for the frame.
                try
                {
                    // Layer depths order the panel's parts: the body at 0.08, the border at 0.081,
                    // and the text at 0.082 on top. All of them are offset by Level/1000 and
                    // Priority.
                    sp.DrawString(this.dicFont["arial10"], this.Text, Pos + new Vector2(5, 0) * Zoom, Color.Black, 0, Vector2.Zero, Zoom, SpriteEffects.None, Level / 1000f + Priority + 0.082f);
                    // The body stretches the image by Size and tints it with BackColor.
                    sp.Draw(Image, Pos, null, BackColor, 0f, Vector2.Zero, new Vector2(Size.X, Size.Y), SpriteEffects.None, Level / 1000f + Priority + 0.08f);
                    // Children draw between the body and the border. The border is 2*Zoom thick,
                    // and the bottom and right edges are extended by 2*Zoom to fill the
                    // lower-right corner.
                    lock (this.Controls)
                    {  
                        foreach (Control c in this.Controls)
                        {
                            c.Draw(sp);
                        }
                    }

                    //top
                    sp.Draw(Image, Pos, null, Color.Black, 0f, Vector2.Zero, new Vector2(Size.X, 2 * Zoom.Y), SpriteEffects.None, Level / 1000f + Priority + 0.081f);
                    //left
                    sp.Draw(Image, Pos, null, Color.Black, 0f, Vector2.Zero, new Vector2(2 * Zoom.X, Size.Y), SpriteEffects.None, Level / 1000f + Priority + 0.081f);
                    //down
                    sp.Draw(Image, new Vector2(Pos.X, Pos.Y + Size.Y), null, Color.Black, 0f, Vector2.Zero, new Vector2(Size.X + 2 * Zoom.X, 2 * Zoom.Y), SpriteEffects.None, Level / 1000f + Priority + 0.081f);
                    //right
                    sp.Draw(Image, new Vector2(Pos.X + Size.X, Pos.Y), null, Color.Black, 0f, Vector2.Zero, new Vector2(2 * Zoom.X, Size.Y + 2 * Zoom.Y), SpriteEffects.None, Level / 1000f + Priority + 0.081f);
                }
                catch (System.Exception)
                {
                }
            }
        }
    }
}
