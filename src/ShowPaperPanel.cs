/*
 * Draws a paper sheet with a dark offset shadow and a text string on top of it, using one of two
 * paper textures depending on the mode. LoadContent must run before SetPaper, because SetPaper
 * reads the loaded texture's size to set the origin that Draw then uses for both the image and the
 * shadow. Update is empty, so what the panel shows depends only on values set from outside.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AndroidBingo.Controls;
using System.Collections.Generic;

namespace AndroidBingo
{
    class ShowPaperPanel : GamePanel
    {
        /// <summary>
        /// Chooses the texture and text layout that Draw uses; it is set only through SetPaper.
        /// </summary>
        bool inMulti = false;
        Texture2D paperImage;
        Texture2D paper2;
        SpriteFont comicSansMs18;
        SpriteFont impact24;

        Dictionary<String, Texture2D> dicImage;
        Dictionary<String, SpriteFont> dicFont;

        /// <summary>
        /// When this is true in single-paper mode, Text is drawn large and red in the Impact font
        /// instead of black Comic Sans.
        /// </summary>
        public bool IsShowingPlusMoney { get; set; }

        public ShowPaperPanel(Dictionary<String, Texture2D> dicImage, Dictionary<String, SpriteFont> dicFont)
        {
            this.dicImage = dicImage;
            this.dicFont = dicFont;
            this.Text = "";
            this.IsEnabled = false;
        }

        public override void LoadContent()
        {
            this.paperImage = this.dicImage["paper"];
            this.paper2 = this.dicImage["paper2"];
            this.comicSansMs18 = this.dicFont["comicSansMs18"];
            this.impact24 = this.dicFont["impact24"];
        }

        /// <summary>
        /// Sets the origin to half the chosen texture's size so the sheet is centred on Pos; for
        /// example, a 400x300 image gives Center (200,150).
        /// </summary>
        public void SetPaper(bool inMulti)
        {
            this.inMulti = inMulti;
            if (inMulti == false)
                this.Center = new Vector2(paperImage.Width, paperImage.Height) / 2;
            else
                this.Center = new Vector2(paper2.Width, paper2.Height) / 2;
        }

        public override void Update(Rectangle mouseRect, GameTime gameTime)
        {
        }

        public override void Draw(SpriteBatch sp)
        {
            if (this.IsVisible)
            {
                if (inMulti == false)
                {
                    // Layer depth is Level/1000 + Priority plus a small offset: shadow 0.073 under
                    // paper 0.074 under text 0.076, so the text stays on top.
                    sp.Draw(paperImage, this.Pos, null, Color.White, 0f, Center, 1f, SpriteEffects.None, (Level / 1000f) + Priority + 0.074f);
                    // The shadow is the same texture tinted near-black at half alpha and offset 20
                    // px down and right.
                    sp.Draw(paperImage, this.Pos + new Vector2(20, 20), null, new Color(0.1f, 0.1f, 0.1f, 0.5f), 0f, Center, 1f, SpriteEffects.None, (Level / 1000f) + Priority + 0.073f);

                    if (IsShowingPlusMoney)
                    {
                        // The origin is half the measured size of " + " followed by Text, and a
                        // scale of 2.5 enlarges the glyphs around that point.
                        sp.DrawString(impact24, this.Text, this.Pos + new Vector2(20, 0), Color.Red, 0, new Vector2(impact24.MeasureString(" + " + this.Text).X / 2, impact24.MeasureString(" + " + this.Text).Y / 2), 2.5f, SpriteEffects.None, (Level / 1000f) + Priority + 0.076f);
                    }
                    else
                    {
                        // The text origin reuses the paper's Center scaled by 0.7 rather than the
                        // string's own size, so where the text lands depends on the texture's
                        // dimensions.
                        sp.DrawString(comicSansMs18, this.Text, this.Pos + new Vector2(65, 30), Color.Black, 0, Center * 0.7f, 1f, SpriteEffects.None, (Level / 1000f) + Priority + 0.076f);
                    }
                }
                else
                {
                    sp.Draw(paper2, this.Pos, null, Color.White, 0f, Center, 1f, SpriteEffects.None, (Level / 1000f) + Priority + 0.074f);
                    // The multi-paper shadow sits only 10 px away, half the single-paper offset.
                    sp.Draw(paper2, this.Pos + new Vector2(10, 10), null, new Color(0.1f, 0.1f, 0.1f, 0.5f), 0f, Center, 1f, SpriteEffects.None, (Level / 1000f) + Priority + 0.073f);
                    sp.DrawString(comicSansMs18, this.Text, this.Pos + new Vector2(5, 5), Color.Black, 0, Center * 0.7f, 1f, SpriteEffects.None, (Level / 1000f) + Priority + 0.076f);
                }
            }
        }
    }
}
