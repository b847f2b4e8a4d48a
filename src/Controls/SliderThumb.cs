/*
 * Implements the draggable thumb of a Slider. It clamps its own position to the parent's track and
 * starts a drag when the pointer presses over it. While dragging it follows the pointer along the
 * slider's axis and calls the parent's OnThumbMoved every frame. The parent must be a Slider for
 * both LoadContent and dragging, because IsVertical, MinThumbValueLoc and Pos are read from it.
 * The pointer rectangle given to Update is global, while Location is relative to the parent.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;

namespace AndroidBingo.Controls {
    class SliderThumb : Control {
        Texture2D thumbImage;
        Dictionary<string, Texture2D> dicImage;
        bool isPressed;
        Vector2 diffLoc;

        /// <summary>
        /// On the slider's axis the value is clamped to the range from MinThumbValueLoc to the
        /// parent's size on that axis. For example, on a vertical slider with MinThumbValueLoc 0
        /// and Size.Y 100, a Y of -5 becomes 0 and 130 becomes 100. No clamping happens before a
        /// parent is set.
        /// </summary>
        public new Vector2 Location {
            get { return base.Location; }
            set {
                base.Location = value;
                if (Parent != null)
                {
                    if (!(Parent as Slider).IsVertical)
                    {
                        if (base.Location.X < (Parent as Slider).MinThumbValueLoc) {
                            base.Location = new Vector2((Parent as Slider).MinThumbValueLoc, base.Location.Y);
                        }
                        else if (base.Location.X > Parent.Size.X) {
                            base.Location = new Vector2(Parent.Size.X, base.Location.Y);
                        }
                    }
                    else {
                        if (base.Location.Y < (Parent as Slider).MinThumbValueLoc) {
                            base.Location = new Vector2(base.Location.X, (Parent as Slider).MinThumbValueLoc);
                        }
                        else if (base.Location.Y > Parent.Size.Y)
                        {
                            base.Location = new Vector2(base.Location.X, Parent.Size.Y);
                        }
                    }
                }
            }
        }

        public SliderThumb(Dictionary<string, Texture2D> dicImage)
        {
            this.dicImage = dicImage;
        }

        public override void LoadContent() {
            thumbImage = dicImage["sliderThumb"];
            Center = new Vector2(thumbImage.Width, thumbImage.Height) / 2;
            Size = new Point(thumbImage.Width, thumbImage.Height);
            ImageScale = new Vector2(1, 5);

            // thumbImage.Height / 2 is integer division, so heights 10 and 11 both give 5 and Y
            // becomes -5 * 5 + 5 = -20. This lifts the stretched thumb above a horizontal track.
            if (!(Parent as Slider).IsVertical)
                Location = new Vector2(0, -thumbImage.Height / 2 * ImageScale.Y + 5);
            else
                Location = new Vector2(0, 0);
        }

        public override void Update(Rectangle mouseRect, GameTime gameTime) {//mouseRect는 global
            if (IsEnabled && IsFront && Manager.isActiveGame)
            {
                if (Rect.Intersects(mouseRect))
                {
                    OnOnCursor(null);
                    if (Mouse.GetState().LeftButton == ButtonState.Pressed || InputTouch.GetTouchPressed()) {
                        // The pointer's offset from Pos is recorded once, when the press starts,
                        // so the thumb keeps the same grip point instead of jumping under the
                        // pointer.
                        if (!isPressed) {
                            isPressed = true;
                            if (!(Parent as Slider).IsVertical) {
                                diffLoc = new Vector2(mouseRect.X - Pos.X, 0);
                            }
                            else {
                                diffLoc = new Vector2(0, mouseRect.Y - Pos.Y);
                            }
                        }
                        OnKeyPress(null);
                    }
                    else if (isPressed)
                    {
                        isPressed = false;
                        OnMouseClick(null);
                    }
                }

                // This sits outside the hit test so the drag continues after the pointer leaves
                // the thumb. Horizontal example: pressing at X 110 with Pos.X 100 stores 10.
                // Moving to X 150 with Center.X 8, ImageScale.X 1 and parent Pos.X 40 then gives
                // Location.X 150 - 10 - 8 - 40 = 92, before clamping.
                if (isPressed){
                    if (!(Parent as Slider).IsVertical)
                    {
                        Location = new Vector2(mouseRect.X - diffLoc.X - Center.X * ImageScale.X - (Parent as Slider).Pos.X, Location.Y);
                    }
                    else
                    {
                        Location = new Vector2(Location.X, mouseRect.Y - diffLoc.Y - Center.Y * ImageScale.Y - (Parent as Slider).Pos.Y);
                    }
                    (Parent as Slider).OnThumbMoved(null);
                }

                // Away from the thumb, the drag ends only when both the mouse button and touch
                // report released.
                if (!Rect.Intersects(mouseRect)) {
                    if (Mouse.GetState().LeftButton == ButtonState.Released && InputTouch.GetTouchReleased())
                        if (isPressed)
                            isPressed = false;
                    OnOffCursor(null);
                }
            }
        }

        void OnOffCursor(object p) {
        }

        void OnMouseClick(object p) {
        }

        void OnKeyPress(object p) {
        }

        void OnOnCursor(object p) {
        }

        public override void Draw(SpriteBatch sp)
        {
            // The thumb is drawn around Center at depth 0.084. A translucent dark copy, offset by
            // 2 pixels at depth 0.083, serves as its shadow.
            sp.Draw(thumbImage, Pos, null, Color.White, 0, Center, Scale * ImageScale, SpriteEffects.None, Level / 1000f + Priority + 0.084f);
            sp.Draw(thumbImage, Pos+ new Vector2(2, 2), null, new Color(0.1f, 0.1f, 0.1f, 0.3f), 0, Center, Scale * ImageScale, SpriteEffects.None, Level / 1000f + Priority + 0.083f);
        }
    }
}
