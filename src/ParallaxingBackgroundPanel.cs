using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AndroidBingo.Controls;

namespace AndroidBingo
{
    /// <summary>
    /// One layer of the jackpot background. The layer image drifts sideways by speed pixels per
    /// update, tiled twice so it wraps without a gap, and every msPerFrame ms a lightning flash
    /// lights the layer for a moment.
    /// </summary>
    class ParallaxingBackgroundPanel : GamePanel
    {
        Texture2D layerImage;
        Texture2D unitImage;
        Dictionary<string, Texture2D> dicImage;

        int speed;
        int msPerFrame;
        int layer;

        /// <summary>
        /// Drawn at the scale BackPanel uses for bgLayer, so one tile covers the 800x600 screen.
        /// </summary>
        float scale = 1.25f;
        Vector2 layerPos = Vector2.Zero;

        int time = 0;
        /// <summary>
        /// How long one flash lasts; it fades out over this time.
        /// </summary>
        int lightningLength = 500;

        /// <summary>
        /// True while this layer's lightning shows; BackImagePanel plays the layer's thunder cue
        /// when it turns true.
        /// </summary>
        public bool ready;

        public ParallaxingBackgroundPanel(Dictionary<string, Texture2D> dicImage, int speed, int msPerFrame, int layer)
        {
            this.dicImage = dicImage;
            this.speed = speed;
            this.msPerFrame = msPerFrame;
            this.layer = layer;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            layerImage = dicImage["bgLayer"];
            unitImage = dicImage["unit"];
        }

        public override void Update(GameTime gameTime, bool isItemShowing)
        {
            base.Update(gameTime, isItemShowing);

            // Speeds are negative, so the layer moves left; after one tile width it is moved back
            // by that width, which looks the same because the second tile is drawn right behind.
            layerPos.X += speed;
            if (layerPos.X <= -layerImage.Width * scale)
                layerPos.X += layerImage.Width * scale;

            // The flash starts each time msPerFrame ms have passed and lasts lightningLength ms.
            time += gameTime.ElapsedGameTime.Milliseconds;
            if (time > msPerFrame)
            {
                time = 0;
                ready = true;
            }
            else if (ready && time > lightningLength)
            {
                ready = false;
            }
        }

        public override void Draw(SpriteBatch sp)
        {
            base.Draw(sp);
            if (IsVisible)
            {
                // Half transparent, so both layers and the bgLayer under them show through; layer
                // 1 sits just above layer 0.
                sp.Draw(layerImage, Pos + layerPos, null, new Color(0.5f, 0.5f, 0.5f, 0.5f), 0, Vector2.Zero,
                    scale, SpriteEffects.None, Level / 1000.0f + Priority + 0.021f + layer / 1000.0f);
                sp.Draw(layerImage, Pos + layerPos + new Vector2(layerImage.Width * scale, 0), null, new Color(0.5f, 0.5f, 0.5f, 0.5f), 0, Vector2.Zero,
                    scale, SpriteEffects.None, Level / 1000.0f + Priority + 0.021f + layer / 1000.0f);

                if (ready)
                {
                    // The flash is the one-pixel unit image stretched over the layer, fading from
                    // white to clear over lightningLength ms.
                    float alpha = 1f - (float)time / lightningLength;
                    sp.Draw(unitImage, Pos, null, Color.White * alpha, 0, Vector2.Zero,
                        new Vector2(layerImage.Width, layerImage.Height) * scale, SpriteEffects.None, Level / 1000.0f + Priority + 0.025f + layer / 1000.0f);
                }
            }
        }
    }
}
