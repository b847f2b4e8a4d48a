/*
 * A right-click popup panel that holds ContextMenuElement rows. Update latches a right-button
 * press and acts when the button is released: the menu opens at the cursor if the cursor is over
 * the parent's rectangle, and is disabled otherwise. A click outside the menu's rectangle also
 * disables it, unless the parent reports the menu as its active control. SetContextElement
 * installs the rows and sizes the panel, and Draw shows nothing until that call has counted at
 * least one row.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Linq;
using System;
using Microsoft.Xna.Framework.Input;

namespace AndroidBingo.Controls
{
    class ContextMenu : Panel
    {
        /// <summary>
        /// Row count from the last SetContextElement call only. LoadContent does not change it, so
        /// rows added any other way never draw until that method runs.
        /// </summary>
        private int cntElement;
        private Dictionary<string, Texture2D> dicImage;
        private Dictionary<string, SpriteFont> dicFont;

        /// <summary>
        /// Stays set while the right button is down, so the menu acts once per click, on release,
        /// not on every frame the button is held.
        /// </summary>
        private bool isMouseRightPressed;
        private MouseState mouseState;

        public ContextMenu(Dictionary<string, Texture2D> dicImage, Dictionary<string, SpriteFont> dicFont)
            : base(dicImage, dicFont)
        {
            this.dicImage = dicImage;
            this.dicFont = dicFont;

            MouseOutClick += ContextMenu_MouseOutClick;
        }

        private void ContextMenu_MouseOutClick(object sender, MouseEventArgs e)
        {
            if (Parent != null)
            {
                // Parent is cast to Control, so a non-null Parent must be a Control or the cast
                // throws.
                if (!((Control)Parent).HasActiveControl(this))
                {
                    if (!Rect.Intersects(e.MouseRect))
                    {
                        if (IsEnabled)
                        {
                            if (!Rect.Intersects(e.MouseRect))
                            {
                                IsEnabled = false;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens the menu with its position at the given point; Update passes the top-left of the
        /// cursor rectangle.
        /// </summary>
        public void SetContextMenu(Point pPos)
        {
            IsEnabled = true;
            Pos = new Vector2(pPos.X, pPos.Y);
        }

        /// <summary>
        /// Replaces only the ContextMenuElement children; other child controls stay. Each entry
        /// takes the menu's Priority so it draws at the same depth. Height is 20 per entry, so three
        /// entries give 170 x 60; an empty list gives height 0.
        /// </summary>
        public void SetContextElement(List<ContextMenuElement> cmElementList)
        {
            cntElement = cmElementList.Count;
            Controls.RemoveAll(c => c is ContextMenuElement);
            Controls.AddRange(cmElementList);

            foreach(var cmElement in cmElementList)
            {
                cmElement.Priority = Priority;
            }

            Size = new Point(170, cntElement * 20);
        }

        public override void LoadContent()
        {
            // Holds the Controls lock while loading and sizing children, so other code that locks
            // the same list cannot change it mid-loop.
            lock (Controls)
            {
                base.LoadContent();

                // Counts rows from Controls rather than using cntElement: four rows give 170 x 80.
                Size = new Point(170, Controls.Count(e => e is ContextMenuElement) * 20);

                // HasScrollBar is set false just before the loop, so every row gets 170 x 20.
                HasScrollBar = false;
                foreach (var control in Controls)
                {
                    if (control is ContextMenuElement)
                    {
                        control.Size = HasScrollBar ? new Point(100, 20) : new Point(170, 20);
                    }
                }
            }
        }

        public override void Update(Rectangle mouseRect, GameTime gameTime)
        {
            base.Update(mouseRect, gameTime);

            mouseState = Mouse.GetState();

            if (mouseState.RightButton == ButtonState.Pressed)
            {
                isMouseRightPressed = true;
            }
            if (mouseState.RightButton == ButtonState.Released && isMouseRightPressed)
            {
                isMouseRightPressed = false;
                // Parent is dereferenced without a check, so the menu must have a parent before
                // Update runs.
                if (Parent.Rect.Intersects(mouseRect))
                {
                    SetContextMenu(mouseRect.Location);
                }
                else
                {
                    IsEnabled = false;
                }
            }
        }

        public override void Draw(SpriteBatch sp)
        {
            if (cntElement > 0)
            {
                base.Draw(sp);
            }
        }
    }
}
