/*
 * A button drawn from two fixed textures: a base image tinted with BackColor and an untinted cover
 * above it, with text centered on the same point. Hover sets Scale to 1.1, a press sets it to 0.9
 * and leaving sets it back to 1, and the images and text scale with it and with Zoom. While
 * disabled, the base is tinted a translucent dark gray and the drop shadow is left out; while
 * IsHide is set, nothing of this class is drawn. Layers stack by depth offset: shadow 0.08, base
 * 0.081, cover 0.082, text 0.083.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AndroidBingo.Controls
{
    class MainButton : Button
    {
        private Texture2D btnImage;
        private Texture2D btnCover;
        private SpriteFont font;

        private Dictionary<string, Texture2D> dicImage;
        private Dictionary<string, SpriteFont> dicFont;

        /// <summary>
        /// Scale for the text only, multiplied with Scale and Zoom in Draw.
        /// </summary>
        public Vector2 FontScale { get; set; }

        public MainButton(Dictionary<string, Texture2D> dicImage, Dictionary<string, SpriteFont> dicFont)
        {
            this.dicImage = dicImage;
            this.dicFont = dicFont;

            BackColor = Color.DarkBlue;
            FontColor = Color.White;

            KeyPress += Btn_KeyPress;
            OnCursor += Btn_OnCursor;
            OffCursor += Btn_OffCursor;
        }

        private void Btn_OffCursor(object sender, MouseEventArgs e)
        {
            ((Control)sender).Scale = 1f;
        }

        private void Btn_OnCursor(object sender, MouseEventArgs e)
        {
            ((Control)sender).Scale = 1.1f;
        }

        private void Btn_KeyPress(object sender, MouseEventArgs e)
        {
            ((Control)sender).Scale = 0.9f;
        }

        public override void LoadContent()
        {
            base.LoadContent();

            // Both keys must exist in the image dictionary or the indexer throws.
            btnImage = dicImage["btnWhite"];
            btnCover = dicImage["btnCover"];

            // Center and Size come from the base texture: a 120 x 40 image gives a center of (60,
            // 20).
            Center = new Vector2(btnImage.Width / 2, btnImage.Height / 2);

            Size = new Point(btnImage.Width, btnImage.Height);

            // Looked up by key, so "arial11" must exist in the font dictionary.
            font = dicFont["arial11"];

            // ImageScale and FontScale reset to 1 on every load, discarding values set earlier.
            ImageScale = new Vector2(1f, 1f);

            FontScale = new Vector2(1f, 1f);
        }

        public override void Draw(SpriteBatch sp)
        {
            base.Draw(sp);

            if (!IsHide)
            {
                sp.Draw(
                    btnImage,
                    Pos,
                    null,
                    IsEnabled ? BackColor : new Color(50, 50, 50, 50),
                    0,
                    Center,
                    Scale * ImageScale * Zoom,
                    SpriteEffects.None,
                    Level / 1000f + Priority + 0.081f);

                sp.Draw(
                    btnCover,
                    Pos,
                    null,
                    Color.White,
                    0f,
                    Center,
                    Scale * ImageScale * Zoom,
                    SpriteEffects.None,
                    Level / 1000f + Priority + 0.082f);

                if (IsEnabled)
                {
                    // Shadow offset is 3 pixels scaled and rounded up: at hover scale 1.1 this is
                    // ceil(3.3) = 4 pixels, times Zoom. Depth 0.08 keeps it below the base.
                    sp.Draw(
                        btnImage,
                        Pos + new Vector2((float)System.Math.Ceiling(3f * Scale), (float)System.Math.Ceiling(3f * Scale)) * Zoom,
                        null,
                        new Color(0.1f, 0.1f, 0.1f, 0.5f),
                        0,
                        Center,
                        Scale * ImageScale * Zoom,
                        SpriteEffects.None,
                        Level / 1000f + Priority + 0.08f);
                }

                // Setting the origin at half the measured text puts the middle of the text on Pos,
                // the same point the images are centered on.
                sp.DrawString(
                    font,
                    Text,
                    Pos,
                    FontColor,
                    0,
                    (font.MeasureString(Text) / 2f),
                    Scale * FontScale * Zoom,
                    SpriteEffects.None,
                    Level / 1000f + Priority + 0.083f);
            }
        }
    }
}
