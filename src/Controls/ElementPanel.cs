/*
 * Defines list rows for Panel: an ElementPanel holds a key/value pair, whose key becomes its Text,
 * and an Order index that Panel's scroll methods use to place rows. ComboBoxElementPnl positions
 * itself by Order. When clicked, it hands its pair to the enclosing ComboBox and closes the list.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AndroidBingo.Controls
{
    class ElementPanel : Panel
    {
        public int Order { get; set; }
        private KeyValuePair<string, string> keyValue = new KeyValuePair<string, string>();
        public KeyValuePair<string, string> KeyValue
        {
            get
            {
                return this.keyValue;
            }
            set
            {
                this.keyValue = value;
                Text = value.Key.ToString();
            }
        }

        public ElementPanel(Dictionary<string, Texture2D> dicImage, Dictionary<string, SpriteFont> dicFont)
            : base(dicImage, dicFont)
        {
        }
    }

    class ComboBoxElementPnl : ElementPanel
    {
        private Dictionary<string, SpriteFont> dicFont;
        public new int Order
        {
            get
            {
                return base.Order;
            }
            set
            {
                base.Order = value;
                // Places the row Order rows down using the current Size; for example, Order 3 with
                // height 20 gives y=60. ComboBox later sets Location again to i*20.
                Location = new Vector2(0, base.Order * this.Size.Y);
            }
        }

        public ComboBoxElementPnl(Dictionary<string, Texture2D> dicImage, Dictionary<string, SpriteFont> dicFont, int order)
            : base(dicImage, dicFont)
        {
            this.dicFont = dicFont;
            this.Order = order;
            MouseClick += ComboBoxElementPnl_MouseClick;

            this.DefaultBackColor = Color.White;
            this.OnCursorBackColor = Color.WhiteSmoke;
        }

        /// <summary>
        /// Expects the row to sit inside a ComboBox's element container, so that its grandparent is
        /// the ComboBox. It selects this row's pair there and closes the list.
        /// </summary>
        void ComboBoxElementPnl_MouseClick(object sender, MouseEventArgs e)
        {
            (Parent.Parent as ComboBox).SelectedKeyValue = KeyValue;
            (Parent.Parent as ComboBox).SetActive(false);
        }

        public override void LoadContent()
        {
            base.LoadContent();
            Size = new Point(80, 20);
        }
    }
}
