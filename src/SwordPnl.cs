/*
 * Plays a sword animation over a background strip that is revealed upward from its bottom edge.
 * Setting IsShow to true plays a cue through the parent, which must be a Manager. Update then
 * advances one frame each time more than 10 ms have built up, plays a second cue on frame 4, and
 * from frame 6 onward grows the revealed strip by 28 px per frame up to 280. Reset rewinds all of
 * this and hides the panel, and the animation holds on the last frame of the "sword" array.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AndroidBingo.Controls;
using System.Collections.Generic;

namespace AndroidBingo
{
    class SwordPnl : GamePanel
    {
        bool isShow;
        public bool IsShow
        {
            get
            {
                return isShow;
            }
            set
            {
                isShow = value;
                if (isShow)
                {
                    (this.Parent as Manager).PlayEtcCue("afterSword");
                }
            }
        }

        Texture2D extraBg;
        Texture2D[] sword;

        Dictionary<String, Texture2D> dicImage;
        Dictionary<String, Texture2D[]> dicVideo;

        int time = 0;
        int swordFrame = 0;
        Point extraBgFrame;

        public SwordPnl(Dictionary<String, Texture2D> dicImage, Dictionary<String, Texture2D[]> dicVideo)
        {
            this.dicImage = dicImage;
            this.dicVideo = dicVideo;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            this.extraBg = this.dicImage["extraBg"];
            this.sword = this.dicVideo["sword"];
        }

        public void Reset()
        {
            time = 0;
            swordFrame = 0;
            extraBgFrame = new Point();
            // This assignment goes through the property; setting false plays no cue.
            this.IsShow = false;
        }

        public override void Update(Rectangle mouseRect, GameTime gameTime)
        {
            base.Update(mouseRect, gameTime);
            if (this.IsEnabled && this.IsShow)
            {
                // Frames stop at the last index, so Draw never indexes past the array, and the
                // final frame stays on screen.
                if (swordFrame < sword.Length - 1)
                {
                    time = time + gameTime.ElapsedGameTime.Milliseconds;
                    // Time left over beyond 10 ms is discarded, so when updates are slower than 10
                    // ms the animation advances one frame per update.
                    if (time > 10)
                    {
                        time = 0;
                        swordFrame = swordFrame + 1;

                        if (swordFrame == 4)
                        {
                            (this.Parent as Manager).PlayEtcCue("sword");
                        }

                        if (swordFrame > 5)
                        {
                            if (extraBgFrame.Y < 280)
                            {
                                // Each step adds 28, so ten steps reach exactly 280 and the strip
                                // stops growing.
                                extraBgFrame.Y += 28;
                            }
                        }
                    }
                }
            }
        }

        public override void Draw(SpriteBatch sp)
        {
            base.Draw(sp);
            if (this.IsVisible && this.IsShow)
            {
                // The source and destination both start 280 − Y down, so the bottom Y pixels of
                // the 118-wide image are drawn in place; with Y = 84, rows 196–279 are drawn 196
                // px below Pos and 51 px to the right.
                sp.Draw(extraBg, this.Pos + new Vector2(51, 280 - extraBgFrame.Y), new Rectangle(0, 280 - extraBgFrame.Y, 118, extraBgFrame.Y), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, (Level / 1000f) + Priority + 0.010f);
                sp.Draw(sword[swordFrame], this.Pos, null, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, (Level / 1000f) + Priority + 0.013f);
                sp.Draw(sword[swordFrame], this.Pos + new Vector2(4, 4), null, new Color(0.1f, 0.1f, 0.1f, 0.5f), 0f, Vector2.Zero, 1f, SpriteEffects.None, (Level / 1000f) + Priority + 0.011f);
            }
        }
    }
}
