/*
 * A label with a check-mark box at its left edge that flips IsChecked and raises MouseClick when a
 * press over it is released. The "arial16" and "chkMark" dictionary entries must exist by the time
 * LoadContent runs. LoadContent replaces the base font and then widens Size to make room for the
 * box.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace AndroidBingo.Controls
{
    class CheckBox : Label
    {
        private Texture2D chkMark;//对号

        private Dictionary<string, Texture2D> dicImage;
        private Dictionary<string, SpriteFont> dicFont;

        public bool IsChecked { get; set; }//是否被选中

        #region Event
        public event MouseEventHandler MouseClick;//当按钮被按下时触发
        #endregion

        private bool isPressed;

        public CheckBox(Dictionary<string, Texture2D> dicImage, Dictionary<string, SpriteFont> dicFont)
            : base(dicFont)
        {
            this.dicImage = dicImage;
            this.dicFont = dicFont;
            FontSize = 1f;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            Font = dicFont["arial16"];
            // Size is recomputed because the base Font setter measures only the text; the extra 30
            // pixels of width cover the box drawn left of the text.
            Size = new Point((int)Font.MeasureString(Text).X + 30, (int)Font.MeasureString(Text).Y);
            chkMark = dicImage["chkMark"];
        }

        public override void Update(Rectangle mouseRect, GameTime gameTime)
        {
            // Label's Update is empty, so all input handling happens below; unlike Button, this
            // neither checks Manager.isActiveGame nor consults the parent.
            base.Update(mouseRect, gameTime);

            if (IsEnabled && IsFront)
            {
                if (Rect.Intersects(mouseRect))
                {
                    if (Mouse.GetState().LeftButton == ButtonState.Pressed || InputTouch.GetTouchPressed())
                        isPressed = true;
                    // The toggle needs the mouse up, InputTouch.GetTouchReleased() true, and a
                    // press seen earlier while over the box; leaving the box clears that press
                    // below.
                    if (Mouse.GetState().LeftButton == ButtonState.Released && InputTouch.GetTouchReleased() && isPressed == true)
                    {
                        isPressed = false;
                        IsChecked = !IsChecked;
                        OnMouseClick(null);
                    }
                }
                if (!Rect.Intersects(mouseRect))
                    isPressed = false;
            }
        }

        private void OnMouseClick(MouseEventArgs e)
        {
            if (MouseClick != null)
            {
                MouseClick(this, e);
            }
        }

        public override void Draw(SpriteBatch sp)
        {
            // The text is shifted 35 pixels right, scaled by the same factors as its size, leaving
            // the box at Pos; a disabled box draws in translucent grey instead.
            sp.DrawString(Font, Text, Pos + new Vector2(35, 0) * FontSize * Scale * ImageScale * Zoom, IsEnabled ? FontColor : new Color(50, 50, 50, 50), 0, Center, FontSize * Scale * ImageScale * Zoom, SpriteEffects.None, Level / 1000f + Priority + 0.093f);
            // The tick is the right 32x32 cell of chkMark at depth offset 0.094, while the empty
            // box is the left cell at 0.093, the same offset as the text.
            if (IsChecked)
                sp.Draw(chkMark, Pos, new Rectangle(32, 0, 32, 32), IsEnabled ? Color.White : new Color(50, 50, 50, 50), 0, Center, Scale * ImageScale * Zoom, SpriteEffects.None, Level / 1000f + Priority + 0.094f);
            sp.Draw(chkMark, Pos, new Rectangle(0, 0, 32, 32), IsEnabled ? Color.White : new Color(50, 50, 50, 50), 0, Center, Scale * ImageScale * Zoom, SpriteEffects.None, Level / 1000f + Priority + 0.093f);
        }
    }
}
