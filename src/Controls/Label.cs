/*
 * Draws one string with an optional drop shadow and keeps Size equal to the measured string. The
 * Font and Text setters both remeasure, each only when the other is already set, so whichever is
 * assigned last fixes the size. LoadContent assigns the "arial10" font and then loads any children
 * under a lock on Controls. Update does nothing, so a plain label takes no input.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace AndroidBingo.Controls
{
    class Label : Control
    {
        private SpriteFont font;//字体
        private string text;//字符

        public Color FontColor { get; set; }//字体颜色
        public bool HasShadow { get; set; }//是否有阴影

        /// <summary>
        /// 字体
        /// </summary>
        public SpriteFont Font
        {
            get { return font; }
            set
            {
                font = value;
                if (Text != null)
                {
                    // MeasureString returns floats and the casts truncate, so a measure of 57.8 by
                    // 18.4 gives a Size of 57 by 18.
                    Size = new Point((int)Font.MeasureString(Text).X, (int)Font.MeasureString(Text).Y);
                }
            }
        }

        public float FontSize { get; set; }//字体大小

        /// <summary>
        /// 字符
        /// </summary>
        public string Text
        {
            get { return text; }
            set
            {
                text = value;
                if (Font != null)
                {
                    Size = new Point((int)Font.MeasureString(Text).X, (int)Font.MeasureString(Text).Y);
                }
            }
        }

        private Dictionary<string, SpriteFont> dicFont;

        public Label(Dictionary<string, SpriteFont> dicFont)
        {
            this.dicFont = dicFont;
            FontColor = Color.Black;
            BackColor = Color.White;
            // No font exists yet, so this does not measure; Size is first set when LoadContent
            // assigns Font.
            Text = "";
            FontSize = 1f;
        }
        public override void LoadContent()
        {
            Font = dicFont["arial10"];

            lock (this.Controls)
            {
                foreach (var ctl in Controls)
                {
                    ctl.LoadContent();
                }
            }
        }
        public override void Update(Rectangle mouseRect, GameTime gameTime)
        {

        }
        public override void Draw(SpriteBatch sp)
        {
            // A disabled label draws nothing at all.
            if (IsEnabled)
            {
                // Draw depth is Level / 1000 plus Priority plus a fixed offset; the shadow below
                // uses 0.082, one thousandth under the text.
                sp.DrawString(Font, Text, Pos, FontColor, 0, Center, FontSize * Zoom, SpriteEffects.None, Level / 1000f + Priority + 0.083f);
                // The shadow offset grows with FontSize but ignores Zoom: at 1 it is (1, 3), and
                // at 1.5 it is (2, 5), since ceil(1.5) is 2 and ceil(4.5) is 5.
                if (HasShadow)
                    sp.DrawString(Font, Text, Pos + new Vector2((float)Math.Ceiling(1f * FontSize), (float)Math.Ceiling(3f * FontSize)), new Color(0.1f, 0.1f, 0.1f, 0.5f), 0, Center, FontSize * Zoom, SpriteEffects.None, Level / 1000f + Priority + 0.082f);
            }
        }
    }
}
