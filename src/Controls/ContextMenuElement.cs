/*
 * One clickable row of a context menu: its Order fixes its vertical slot, and clicking it closes
 * the parent menu.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AndroidBingo.Controls
{
    class ContextMenuElement : ElementPanel
    {
        private Dictionary<string, SpriteFont> dicFont;

        /// <summary>
        /// Hides the base Order. Setting it also moves the row to y = Order * Size.Y, using the
        /// height at that moment, so order 2 with height 20 sits at y 40.
        /// </summary>
        public new int Order
        {
            get
            {
                return base.Order;
            }
            set
            {
                base.Order = value;
                Location = new Vector2(0, Order * Size.Y);
            }
        }

        public ContextMenuElement(Dictionary<string, Texture2D> dicImage, Dictionary<string, SpriteFont> dicFont, int order)
            : base(dicImage, dicFont)
        {
            this.dicFont = dicFont;
            Order = order;

            MouseClick += ContextMenuElement_MouseClick;

            DefaultBackColor = Color.White;
            OnCursorBackColor = Color.WhiteSmoke;
        }

        /// <summary>
        /// Parent is cast to ContextMenu, so the row must sit inside one.
        /// </summary>
        private void ContextMenuElement_MouseClick(object sender, MouseEventArgs e)
        {
            ((ContextMenu)Parent).IsEnabled = false;
        }

        public override void LoadContent()
        {
            base.LoadContent();

            Size = new Point(120, 20);
        }
    }
}
