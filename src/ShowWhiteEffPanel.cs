/*
 * Plays a one-shot white burst that grows from nothing. Each Update while the panel is enabled and
 * not done adds 0.2 to the draw scale. Once the scale passes 5, it resets the scale, sets IsDone
 * and disables itself. A caller replays the burst by clearing IsDone and enabling the panel again.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AndroidBingo.Controls;
using System.Collections.Generic;

namespace AndroidBingo
{
    class ShowWhiteEffPanel : GamePanel
    {
        Texture2D whiteEffImage;

        float sizeWhite = 0f;

        Dictionary<String, Texture2D> dicImage;

        public bool IsDone { get; set; }

        public ShowWhiteEffPanel(Dictionary<String, Texture2D> dicImage)
        {
            this.dicImage = dicImage;
            this.IsEnabled = false;
        }

        public override void LoadContent()
        {
            this.whiteEffImage = this.dicImage["whiteEff"];
            this.Center = new Vector2(whiteEffImage.Width, whiteEffImage.Height) / 2;
        }

        public override void Update(Rectangle mouseRect, GameTime gameTime)
        {
            if (this.IsEnabled && this.IsDone == false)
            {
                // The scale grows by a fixed amount per update, not per elapsed time, so the burst
                // lasts about 25 updates whatever the frame time.
                sizeWhite += 0.2f;

                if (sizeWhite > 5)
                {
                    sizeWhite = 0f;
                    this.IsDone = true;
                    this.IsEnabled = false;
                }
            }
        }

        public override void Draw(SpriteBatch sp)
        {
            if (this.IsVisible)
            {
                // Draw still runs while the panel is visible after it finishes, but the scale is
                // back at 0 by then, so nothing shows.
                sp.Draw(whiteEffImage, this.Pos, null, Color.White, 0f, this.Center, sizeWhite, SpriteEffects.None, 1f);
            }
        }
    }
}
