/*
 * Builds a drop-down selector on top of Panel: a 20-pixel-high box shows the selected key, and a
 * child panel of ComboBoxElementPnl rows sits directly beneath it. Clicking the box opens or
 * closes the list through SetActive. A click outside both the box and the open list closes it. A
 * row click sets SelectedKeyValue and closes the list. Each pair's key is the shown text, and its
 * value is what SetKeyByValue matches. LoadContent must run before Draw, because it fetches the
 * marker image and sizes the box and rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AndroidBingo.Controls
{
    class ComboBox : Panel
    {
        private KeyValuePair<string, string> selectedKeyValue = new KeyValuePair<string, string>();
        private Panel elementContainerPnl;
        private Texture2D scBtnMark;
        private readonly Dictionary<string, Texture2D> dicImage;
        private readonly Dictionary<string, SpriteFont> dicFont;

        public KeyValuePair<string, string> SelectedKeyValue
        {
            get
            {
                return this.selectedKeyValue;
            }
            set
            {
                this.selectedKeyValue = value;
                Text = value.Key.ToString();
            }
        }

        public void SetKeyByValue(string val)
        {
            // FirstOrDefault returns a default pair with a null key when no element has this
            // value, so the null check leaves the selection unchanged. With duplicate values, the
            // first match wins. For elements [("One","1"),("Two","2")], val "2" selects
            // ("Two","2") and sets Text to "Two".
            var key = this.elements.FirstOrDefault(e => e.Value == val).Key;
            if (key != null)
            {
                this.SelectedKeyValue = new KeyValuePair<string, string>(key, val);
            }
        }

        /// <summary>
        /// This is the same list passed to the constructor. Rows are built from it only once, so
        /// later changes to the list reach SetKeyByValue but not the rows shown.
        /// </summary>
        private readonly List<KeyValuePair<string, string>> elements;

        public ComboBox(Dictionary<string, Texture2D> dicImage, Dictionary<string, SpriteFont> dicFont, List<KeyValuePair<string, string>> elements)
            : base(dicImage, dicFont)
        {
            this.dicImage = dicImage;
            this.dicFont = dicFont;
            this.elements = elements;

            var elementPnls = new List<ComboBoxElementPnl>();
            for (int i = 0; i < elements.Count; i++)
            {
                var ele = new ComboBoxElementPnl(dicImage, dicFont, i);
                // Rows stack 20 pixels apart in list order, matching the row height LoadContent
                // gives them; the index also becomes the row's Order for scrolling.
                ele.Location = new Vector2(0, i * 20);
                ele.KeyValue = elements[i];
                elementPnls.Add(ele);
            }
            this.elementContainerPnl = new Panel(dicImage, dicFont);
            this.elementContainerPnl.Controls.AddRange(elementPnls);
            // The container sits at y=20, right under the 20-high box, and starts disabled so the
            // list begins closed.
            this.elementContainerPnl.Location = new Vector2(0, 20);
            this.elementContainerPnl.IsEnabled = false;
            this.Controls.Add(this.elementContainerPnl);

            this.MouseClick += this.ComboBox_MouseClick;
            this.MouseOutClick += this.ComboBox_MouseOutClick;

            Text = "PPP";
            this.DefaultBackColor = Color.LightGreen;
            this.OnCursorBackColor = Color.Wheat;
        }

        void ComboBox_MouseOutClick(object sender, MouseEventArgs e)
        {
            // This handler does nothing while the parent's HasActiveControl(this) is true.
            // Otherwise it closes an open list only when the click lies outside both the box and
            // the list.
            if (Parent != null && !(Parent as Control).HasActiveControl(this))
            {
                if (!Rect.Intersects(e.MouseRect))
                {
                    if (this.elementContainerPnl.IsEnabled)
                    {
                        if (!this.elementContainerPnl.Rect.Intersects(e.MouseRect))
                        {
                            SetActive(false);
                        }
                    }
                }
            }
        }

        void ComboBox_MouseClick(object sender, MouseEventArgs e)
        {
            if (Parent != null && !(Parent as Control).HasActiveControl(this))
            {
                if (Rect.Intersects(e.MouseRect))
                {
                    SetActive(!elementContainerPnl.IsEnabled);
                }
            }
        }

        public void SetActive(bool isActive)
        {
            lock (this.Controls)
            { 
                this.elementContainerPnl.IsEnabled = isActive;
                // The box and each of its direct children (its scroll bar and the element
                // container) take the container's new enabled state as their IsActive.
                this.IsActive = this.elementContainerPnl.IsEnabled;

                foreach (var item in this.Controls)
                {
                    item.IsActive = this.elementContainerPnl.IsEnabled;
                }
                // This moves rows only when the container's HasScrollBar is true, and LoadContent
                // sets it to false.
                this.elementContainerPnl.ScrollMoveThumb(this, null);
            }
        }

        public override void LoadContent()
        {
            lock (this.elementContainerPnl.Controls)
            {
                base.LoadContent();
                this.scBtnMark = dicImage["scBtnMark"];
                // Height follows the row count at 20 pixels each; for example, three elements give
                // 120x60. The type filter leaves out the container's scroll bar.
                this.elementContainerPnl.Size = new Point(120, this.elementContainerPnl.Controls.Count(e => e is ComboBoxElementPnl) * 20);
                this.elementContainerPnl.HasScrollBar = false;
                foreach (var element in this.elementContainerPnl.Controls)
                {
                    // This replaces the 80x20 each row gave itself in its own LoadContent, which
                    // ran inside base.LoadContent above. With HasScrollBar just set to false,
                    // every row becomes 120 wide.
                    if(element is ComboBoxElementPnl)
                        element.Size = this.elementContainerPnl.HasScrollBar ? new Point(100, 20) : new Point(120, 20);
                }
                Size = new Point(120, 20);
                this.elementContainerPnl.ScrollMoveThumb(this, null);
            }
        }

        public override void Draw(SpriteBatch sp)
        {
            base.Draw(sp);
            if (IsVisible)
            {
                // Draws a 20x20 slice of the marker image at the box's right end, flipped
                // vertically, at the same depth as the panel text.
                sp.Draw(this.scBtnMark, this.Pos + new Vector2(this.Size.X - 20, 0), new Rectangle(0, 0, 20, 20), Color.White,
                    0, Vector2.Zero, 1f, SpriteEffects.FlipVertically, Level / 1000f + Priority + 0.082f);
            }
        }
    }
}
