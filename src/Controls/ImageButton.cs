/*
 * A button drawn from a region of a texture looked up by key, scaled about the region's center.
 * Hover sets Scale to 1.1, a press sets it to 0.9 and leaving the cursor sets it back to 1, and
 * Draw multiplies that Scale with ImageScale and Zoom. LoadContent fetches the "unit" texture and
 * the one named by the constructor's key, so both keys must exist in the dictionary or the indexer
 * throws.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;

namespace AndroidBingo.Controls
{
    class ImageButton : Button
    {
        private Rectangle srcRect;
        private Texture2D btnImage;
        private SpriteFont font;
        private string imgStr;

        private Dictionary<string, Texture2D> dicImage;

        public bool HasRound { get; set; }
        public bool IsFlipVert { get; set; }

        /// <summary>
        /// Changing the region after LoadContent does not update Size or Center, which are taken
        /// from it only there.
        /// </summary>
        public Rectangle SrcRect
        {
            get
            {
                return srcRect;
            }
            set
            {
                srcRect = value;
            }
        }

        public ImageButton(Dictionary<string, Texture2D> dicImage, string imgStr, Rectangle srcRect)
        {
            this.dicImage = dicImage;

            this.imgStr = imgStr;
            this.srcRect = srcRect;

            KeyPress += Btn_KeyPress;
            OnCursor += Btn_OnCursor;
            OffCursor += Btn_OffCursor;

            BackColor = Color.DarkBlue;
            FontColor = Color.White;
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

            Image = dicImage["unit"];
            btnImage = dicImage[imgStr];

            // This uses integer division, so a 33 x 20 region gives a center of (16, 10).
            Center = new Vector2(srcRect.Width / 2, srcRect.Height / 2);

            Size = new Point(srcRect.Width, srcRect.Height);
        }

        public override void Draw(SpriteBatch sp)
        {
            base.Draw(sp);

            if (IsEnabled)
            {
                // The optional rim is the fixed 20 x 20 region at x 20 of the same texture, tinted
                // BackColor, at a depth 0.001 below the main image.
                if (HasRound)
                {
                    sp.Draw(
                          btnImage,
                          Pos + new Vector2(0, 0),
                          new Rectangle(20, 0, 20, 20),
                          BackColor,
                          0,
                          Center,
                          Scale * ImageScale * Zoom,
                          IsFlipVert ? SpriteEffects.FlipVertically : SpriteEffects.None,
                          Level / 1000f + Priority + 0.083f);
                }

                // The depth sum Level / 1000 + Priority + offset keeps this control's layers
                // together, and this image has the larger offset of the two.
                sp.Draw(
                   btnImage,
                   Pos + new Vector2(0, 0),
                   srcRect,
                   Color.White,
                   0,
                   Center,
                   Scale * ImageScale * Zoom,
                   IsFlipVert ? SpriteEffects.FlipVertically : SpriteEffects.None,
                   Level / 1000f + Priority + 0.084f);
            }
        }
    }
}
