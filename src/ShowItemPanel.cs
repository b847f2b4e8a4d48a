using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AndroidBingo.Controls;
using System.Collections.Generic;

namespace AndroidBingo
{
    /// <summary>
    /// Box of the second item held while a multiplier spins, turning about the panel's Center.
    /// ItemEventPanel places it, enables it and sets Kind; it is only ever drawn, never updated,
    /// so the turn advances in Draw.
    /// </summary>
    class ShowItemPanel : GamePanel
    {
        /// <summary>
        /// Kind indexes this array: 0 wood, 1 black, 2 gold, 3 green.
        /// </summary>
        Texture2D[] boxImageArr = new Texture2D[4];

        Dictionary<String, Texture2D> dicImage;
        Dictionary<String, SpriteFont> dicFont;

        public int Kind { get; set; }
        public float Rotation { get; set; }

        public ShowItemPanel(Dictionary<String, Texture2D> dicImage, Dictionary<String, SpriteFont> dicFont)
        {
            this.dicImage = dicImage;
            this.dicFont = dicFont;
            this.Kind = -1;
            this.IsEnabled = false;
        }

        public override void LoadContent()
        {
            boxImageArr[0] = this.dicImage["box_wood"];
            boxImageArr[1] = this.dicImage["box_black"];
            boxImageArr[2] = this.dicImage["box_gold"];
            boxImageArr[3] = this.dicImage["box_green"];
        }

        public void Reset()
        {
            this.IsEnabled = false;
            this.Rotation = 0;
            this.Kind = -1;
        }

        public override void Update(Rectangle mouseRect, GameTime gameTime)
        {
        }

        public override void Draw(SpriteBatch sp)
        {
            if (this.IsVisible)
            {
                // 0.05 rad per drawn frame, about one turn every two seconds at 60 fps.
                this.Rotation += 0.05f;
                this.Rotation %= MathHelper.TwoPi;

                // Pos is the panel's Center on screen, and the box turns about its own middle
                // there; the shadow keeps the same turn, 4 px down and right, just below in depth.
                Vector2 origin = new Vector2(boxImageArr[Kind].Width, boxImageArr[Kind].Height) / 2;
                sp.Draw(boxImageArr[Kind], this.Pos, null, Color.White, this.Rotation, origin, 1f, SpriteEffects.None, (Level / 1000f) + Priority + 0.075f);
                sp.Draw(boxImageArr[Kind], this.Pos + new Vector2(4, 4), null, new Color(0.1f, 0.1f, 0.1f, 0.5f), this.Rotation, origin, 1f, SpriteEffects.None, (Level / 1000f) + Priority + 0.074f);
            }
        }
    }
}
