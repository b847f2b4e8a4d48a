/*
 * Builds an orange button that owns a CheckBox child and toggles it whenever the button is
 * clicked. FontColor, IsChecked, FontSize and Text forward to the child, so the child must exist
 * before any of them is set, which is why the constructor creates it first. Handlers subscribed to
 * the inherited Button events scale the button and its children to 1.1 while hovered, 0.9 while
 * pressed and 1 after leaving. LoadContent sizes the button from its texture. Draw paints the
 * children first, then the body and its offset shadow.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace AndroidBingo.Controls
{
    class CheckButton : Button
    {
        private float fontSize;//字体大小
        private Texture2D btnImage;//按钮纹理
        private Texture2D btnCover;
        private SpriteFont font;//按钮字体

        private CheckBox chkBox;//复选框

        private Dictionary<string, Texture2D> dicImage;
        private Dictionary<string, SpriteFont> dicFont;


        /// <summary>
        /// 字体颜色
        /// </summary>
        public Color FontColor
        {
            get { return chkBox.FontColor; }
            set { chkBox.FontColor = value; }
        }

        /// <summary>
        /// 是否被选中
        /// </summary>
        public bool IsChecked
        {
            get { return chkBox.IsChecked; }
            set { chkBox.IsChecked = value; }
        }

        /// <summary>
        /// 字体大小
        /// </summary>
        public float FontSize
        {
            get { return fontSize; }
            set
            {
                fontSize = value;
                chkBox.FontSize = value;
            }
        }

        private string text = "";

        /// <summary>
        /// 字符
        /// </summary>
        public string Text
        {
            get { return text; }
            set
            {
                text = value;
                chkBox.Text = value;
            }
        }

        public CheckButton(Dictionary<string ,Texture2D> dicImage, Dictionary<string ,SpriteFont> dicFont)
        {
            this.dicImage = dicImage;
            this.dicFont = dicFont;
            chkBox = new CheckBox(dicImage, dicFont);
            chkBox.ImageScale = new Vector2(0.6f, 0.7f);
            // The child's Priority gains the button's Priority plus 0.01, which lifts its draw
            // depth above the button's own layers.
            chkBox.Priority += Priority + 0.01f;

            BackColor = Color.DarkOrange;
            FontColor = Color.White;

            // Clicking the button flips the child's IsChecked directly, so the CheckBox's own
            // MouseClick event is not raised.
            MouseClick += new MouseEventHandler(CheckButton_MouseClick);
            KeyPress += new MouseEventHandler(Btn_KeyPress);
            OnCursor += new MouseEventHandler(Btn_OnCursor);
            OffCursor += new MouseEventHandler(Btn_OffCursor);

            Controls.Add(chkBox);

            // Going through the forwarding property gives the child its text too; the text is
            // remeasured only once the child has a font.
            Text = "";
        }

        private void CheckButton_MouseClick(object sender, MouseEventArgs e)
        {
            chkBox.IsChecked = !chkBox.IsChecked;
        }

        private void Btn_OffCursor(object sender, MouseEventArgs e)
        {
            // Locking Controls matches the lock in Draw, so rescaling and drawing the children
            // never overlap.
            lock (Controls)
            {
                foreach (var ctl in Controls)
                {
                    ctl.Scale = 1f;
                }
                (sender as Control).Scale = 1f;
            }
        }

        private void Btn_OnCursor(object sender, MouseEventArgs e)
        {
            lock (Controls)
            {
                foreach (var ctl in Controls)
                {
                    ctl.Scale = 1.1f;
                }
                (sender as Control).Scale = 1.1f;
            }
        }

        private void Btn_KeyPress(object sender, MouseEventArgs e)
        {
            lock (Controls)
            {
                foreach (var ctl in Controls)
                {
                    ctl.Scale = 0.9f;
                }
                (sender as Control).Scale = 0.9f;
            }
        }

        public override void LoadContent()
        {
            base.LoadContent();
            btnImage = dicImage["btnOrange"];
            btnCover = dicImage["btnCover"];
            // Center is the texture midpoint; a 200x60 texture gives (100, 30). It is copied to
            // the child so both scale about the same origin.
            Center = new Vector2(btnImage.Width / 2, btnImage.Height / 2);
            Size = new Point(btnImage.Width, btnImage.Height);
            font = dicFont["arial11"];
            ImageScale = new Vector2(1, 1);
            chkBox.Location = new Vector2(5, 5);
            chkBox.Center = Center;
        }

        public override void Draw(SpriteBatch sp)
        {
            base.Draw(sp);

            lock (Controls)
            {
                foreach (var ctl in Controls)
                {
                    ctl.Draw(sp);
                }
            }
            if (IsEnabled)
            {
                // The body uses depth offset 0.091 and the shadow 0.090. The shadow is shifted by
                // ceil(3*Scale) pixels on each axis: 3 at scale 1, 4 at 1.1 because ceil(3.3) is
                // 4, and 3 at 0.9 because ceil(2.7) is 3.
                sp.Draw(btnImage, Pos, null, BackColor, 0, Center, Scale * ImageScale, SpriteEffects.None, Level / 1000f + Priority + 0.091f);
                sp.Draw(btnImage, Pos + new Vector2((float)Math.Ceiling(3f * Scale), (float)Math.Ceiling(3f * Scale)), null, new Color(0.1f, 0.1f, 0.1f, 0.5f), 0, Center, Scale * ImageScale, SpriteEffects.None, Level / 1000f + Priority + 0.090f);
            }
            else
                sp.Draw(btnImage, Pos, null, new Color(50, 50, 50, 50), 0, Center, Scale * ImageScale, SpriteEffects.None, Level / 1000f + Priority + 0.091f);
        }
    }
}
