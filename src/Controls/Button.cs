/*
 * Turns the per-frame pointer rectangle into hover, press, click and leave events for a base
 * button whose own Draw paints nothing. Update runs only while the button is enabled, in front and
 * Manager.isActiveGame is true. If the button has a parent, it also runs only when that parent's
 * HasActiveControl check on it returns false. A click fires on the first frame the pointer is
 * released over the button after being held there. Subclasses subscribe to the events and do the
 * drawing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace AndroidBingo.Controls
{
    class Button : Control
    {
        #region Event
        public event MouseEventHandler MouseClick;//键被按下事件
        public event MouseEventHandler KeyPress;//键被按住事件
        public event MouseEventHandler OnCursor;//鼠标划过事件
        public event MouseEventHandler OffCursor;//鼠标离开事件
        #endregion

        public Color DefaultColor { get; set; }//默认背景颜色
        public Color OnCursorColor { get; set; }//划过时背景颜色
        public Color FontColor { get; set; }//字体颜色
        public bool IsHide { get; set; }//是否被隐藏

        private bool isPressed = false;//按钮是否处于按住状态

        public Button()
        {
            IsFront = true;
            DefaultColor = Color.RoyalBlue;
            OnCursorColor = Color.CornflowerBlue;
            BackColor = DefaultColor;
        }

        public override void LoadContent()
        {
            foreach (var ctl in Controls)
            {
                ctl.LoadContent();
            }
        }

        /// <summary>
        /// 更新鼠标事件
        /// </summary>
        public override void Update(Rectangle mouseRect, GameTime gameTime)
        {
            if (IsEnabled && IsFront && Manager.isActiveGame)
            {
                // Because && binds before ||, this reads as: no parent, or a parent whose
                // HasActiveControl(this) is false.
                if (Parent != null && !(Parent as Control).HasActiveControl(this) || Parent == null)
                {
                    //如果鼠标划过该按钮
                    if (Rect.Intersects(mouseRect))
                    {
                        // OnCursor fires on every frame the pointer is over the button, not only
                        // when it enters, so handlers must tolerate repeats; the same holds for
                        // KeyPress while held and OffCursor while away.
                        OnOnCursor(null);
                        if (Mouse.GetState().LeftButton == ButtonState.Pressed || InputTouch.GetTouchPressed())
                        {
                            // isPressed records the hold so that a later frame with the button up
                            // can be recognised as the release that makes a click.
                            if (!isPressed)
                                isPressed = true;
                            OnKeyPress(null);
                        }
                        else if (isPressed)
                        {
                            isPressed = false;
                            OnMouseClick(null);
                        }
                    }

                    //如果鼠标离开该按钮
                    if (!Rect.Intersects(mouseRect))
                    {
                        // Clearing the hold here means a press dragged off the button and released
                        // elsewhere never raises MouseClick.
                        isPressed = false;
                        OnOffCursor(null);
                    }
                }
            }
        }

        private void OnOffCursor(MouseEventArgs e)
        {
            if (OffCursor != null)
            {
                OffCursor(this, e);
            }
        }

        private void OnMouseClick(MouseEventArgs e)
        {
            if (MouseClick != null)
            {
                MouseClick(this, e);
            }
        }

        private void OnKeyPress(MouseEventArgs e)
        {
            if (KeyPress != null)
            {
                KeyPress(this, e);
            }
        }

        private void OnOnCursor(MouseEventArgs e)
        {
            if (OnCursor != null)
            {
                OnCursor(this, e);
            }
        }

        public override void Draw(SpriteBatch sp)
        {
            
        }
    }
}
