/*
 * Shows one bingo box as a Button: Kind picks one of four box textures, and a blinking overlay is
 * drawn on top. Kind -1 hides the box and skips base hover handling. Hovering enlarges it and
 * plays a sound once per entry unless HasMulti is set, which also freezes the overlay on its third
 * frame. LoadContent must run first to fill textures, size and origin.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AndroidBingo.Controls;
using Microsoft.Xna.Framework.Input;

namespace AndroidBingo
{
    class ItemButton : Controls.Button
    {
        public int Num
        {
            get;
            set;
        }
        public int Kind
        {
            get;
            set;
        }
        public bool HasMulti
        {
            get;
            set;
        }
        bool isOnCursor;
        public bool IsOnCursor
        {
            get 
            {
                return isOnCursor;
            }
            set
            {
                // Only a change counts, so the cue plays once on entry rather than every frame; it
                // needs an ItemPanel parent whose parent is a Manager.
                if (isOnCursor != value)
                {
                    isOnCursor = value;
                    if (isOnCursor)
                    {
                        (((this.Parent as ItemPanel).Parent) as Manager).PlayEffectCue("boxClick");
                    }
                }
            }
        }

        Texture2D preCheckItem;
        private Texture2D[] btnImageArr = new Texture2D[4];
        Dictionary<string, Texture2D> dicImage;
        int blinkTime = 0;
        /// <summary>
        /// X is the column in the overlay strip: 0 and 1 blink, 2 is the still waiting frame.
        /// </summary>
        public Point currBlinkFrame;
        public ItemButton(Dictionary<string, Texture2D> dicImage, int num)
        {
            this.dicImage = dicImage;
            this.Num = num;
            Kind = -1;
            OnCursor += new MouseEventHandler(ItemButton_OnCursor);
            OffCursor += new MouseEventHandler(ItemButton_OffCursor);
            
        }

        void ItemButton_OffCursor(object sender, EventArgs e)
        {
            IsOnCursor = false;
            Scale = 0.213f;
        }

        void ItemButton_OnCursor(object sender, EventArgs e)
        {
            // HasMulti boxes keep normal size and never fire the hover cue.
            if (!HasMulti)
            {
                IsOnCursor = true;
                Scale = 0.313f;
            }
            
        }
        public override void LoadContent()
        {
            for (int i = 0; i < 4; i++)
            {
                if (i == 0)
                {
                    btnImageArr[0] = dicImage["box_wood"];
                }
                else if (i == 1)
                {
                    btnImageArr[1] = dicImage["box_black"];
                }
                else if (i == 2)
                {
                    btnImageArr[2] = dicImage["box_gold"];
                }
                else if (i == 3)
                {
                    btnImageArr[3] = dicImage["box_green"];
                }
            }
            preCheckItem = dicImage["preCheckItem"];
            Scale = 0.213f;
            // Origin and hit size come from the wood texture alone, so the other three boxes are
            // drawn around the same center.
            Center = new Vector2(btnImageArr[0].Width / 2, btnImageArr[0].Height / 2);
            Size = new Point(btnImageArr[0].Width, btnImageArr[0].Height);
            ImageScale = new Vector2(0.213f, 0.213f);
            
        }
        /// <summary>
        /// Unless HasMulti is set, the next blink step moves X from 2 to 3, which wraps to 0,
        /// ending the waiting frame.
        /// </summary>
        public void SetBtnWaiting()
        {
            this.currBlinkFrame.X = 2;
            Scale = 0.213f;
        }
        public override void Update(Rectangle mouseRect, GameTime gameTime)
        {
            if (IsEnabled)
            {
                if (Kind != -1)
                {
                    base.Update(mouseRect, gameTime);
                }
                if (!HasMulti)
                {
                    blinkTime += gameTime.ElapsedGameTime.Milliseconds;
                    // At 16 ms a frame the sum reaches 64 on the fourth frame, so the overlay
                    // toggles about every 64 ms.
                    if (blinkTime > 50)
                    {
                        blinkTime = 0;
                        currBlinkFrame.X++;
                        if (currBlinkFrame.X > 1)
                        {
                            currBlinkFrame.X = 0;
                        }
                    }
                }
                else
                {
                    currBlinkFrame.X = 2;
                }
            }
        }
        public override void Draw(SpriteBatch sp)
        {
            if (Kind != -1)
            {
                // Kind indexes the four-texture array directly, so only 0 to 3 draw.
                sp.Draw(btnImageArr[Kind], Pos, null, Color.White, 0, Center, Scale, SpriteEffects.None, Level / 1000f + Priority + 0.06f);
                // Overlay frames are 32 by 25; hovered Scale 0.313 gives overlay scale 1.1 and
                // lowers its depth by 0.1.
                sp.Draw(preCheckItem, Pos, new Rectangle(currBlinkFrame.X * 32, 0, 32, 25), Color.White, 0, new Vector2(preCheckItem.Width / 3, preCheckItem.Height) / 2, 1 * (1 + Scale - 0.213f), SpriteEffects.None, Level / 1000f + Priority + 0.061f - (Scale - 0.213f));
                
            }
        }
    }
}
