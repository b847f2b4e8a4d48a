using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AndroidBingo.Controls;
using System.Collections.Generic;

namespace AndroidBingo
{
    /// <summary>
    /// Full-screen item shows of the Manager: a won item box dropping in with a white flash
    /// (SetItem), and the paper naming the item the player used (UseItem). Each show ends by
    /// itself in Update, and the play buttons stay off while it runs.
    /// </summary>
    class ShowItemMainPanel : GamePanel
    {
        ShowWhiteEffPanel showWhiteEffPnl;

        /// <summary>
        /// Kind indexes this array: 0 wood, 1 black, 2 gold, 3 green.
        /// </summary>
        Texture2D[] boxImageArr = new Texture2D[4];
        Texture2D paperImage;
        SpriteFont comicSansMs18;

        Dictionary<String, Texture2D> dicImage;
        Dictionary<String, SpriteFont> dicFont;

        ButtonEnableHandler SetBtnEnable;

        /// <summary>
        /// Where the dropped box comes to rest and the paper is centred, the middle of the 800x600
        /// game area.
        /// </summary>
        Vector2 showPos = new Vector2(400, 300);

        int dropKind;
        Vector2 dropPos;
        bool isLanded;
        int dropTime = 0;

        int useKind;
        string useText = "";
        int useTime = 0;

        /// <summary>
        /// True from SetItem until the dropped box has landed, flashed and been held for a second.
        /// </summary>
        public bool IsDropShowing { get; set; }
        /// <summary>
        /// True from UseItem for 2.5 seconds while the chosen item is shown.
        /// </summary>
        public bool IsUsingShow { get; set; }

        public ShowItemMainPanel(Dictionary<String, Texture2D> dicImage, Dictionary<String, SpriteFont> dicFont, ButtonEnableHandler SetBtnEnable)
        {
            this.dicImage = dicImage;
            this.dicFont = dicFont;
            this.SetBtnEnable = SetBtnEnable;

            showWhiteEffPnl = new ShowWhiteEffPanel(dicImage);
            this.Controls.Add(showWhiteEffPnl);
        }

        public override void LoadContent()
        {
            base.LoadContent();

            boxImageArr[0] = this.dicImage["box_wood"];
            boxImageArr[1] = this.dicImage["box_black"];
            boxImageArr[2] = this.dicImage["box_gold"];
            boxImageArr[3] = this.dicImage["box_green"];
            paperImage = this.dicImage["paper"];
            comicSansMs18 = this.dicFont["comicSansMs18"];

            // The flash's Center is known only after its LoadContent, so it is placed here so that
            // its Pos, the middle of the flash, falls on the landing point.
            showWhiteEffPnl.Location = showPos - showWhiteEffPnl.Center;
        }

        /// <summary>
        /// Starts the drop show of a won item box of the given kind (0..3).
        /// </summary>
        public void SetItem(int kind)
        {
            dropKind = kind;
            // The box starts just above the screen and falls straight down to showPos.
            dropPos = new Vector2(showPos.X, -boxImageArr[kind].Height);
            isLanded = false;
            dropTime = 0;
            IsDropShowing = true;

            SetBtnEnable("extra", false);
            SetBtnEnable("jugar", false);
        }

        /// <summary>
        /// Starts the show of the item the player chose. plusMoney is shown for the credit item
        /// (kind 0) and freeRollCnt for the free roll item (kind 3).
        /// </summary>
        public void UseItem(int kind, decimal plusMoney, int freeRollCnt)
        {
            useKind = kind;
            string itemText = "";
            if (kind == 0)
                itemText = plusMoney.ToString("0.##") + " credit";
            else if (kind == 1)
                itemText = Translation.Trans("Multiple");
            else if (kind == 2)
                itemText = Translation.Trans("Select");
            else if (kind == 3)
                itemText = freeRollCnt + Translation.Trans(" times free");
            useText = Translation.Trans("You have chosen a \n") + itemText;
            useTime = 0;
            IsUsingShow = true;

            SetBtnEnable("extra", false);
            SetBtnEnable("jugar", false);
        }

        public override void Update(Rectangle mouseRect, GameTime gameTime)
        {
            // Runs the white flash child.
            base.Update(mouseRect, gameTime);

            if (IsDropShowing)
            {
                if (!isLanded)
                {
                    // Falls 0.6 px per ms, so from the top edge to the middle takes about half a
                    // second.
                    dropPos.Y += gameTime.ElapsedGameTime.Milliseconds * 0.6f;
                    if (dropPos.Y >= showPos.Y)
                    {
                        dropPos.Y = showPos.Y;
                        isLanded = true;
                        showWhiteEffPnl.IsDone = false;
                        showWhiteEffPnl.IsEnabled = true;
                    }
                }
                else
                {
                    // The landed box stays until the flash has finished and a second has passed.
                    dropTime += gameTime.ElapsedGameTime.Milliseconds;
                    if (showWhiteEffPnl.IsDone && dropTime > 1000)
                    {
                        dropTime = 0;
                        IsDropShowing = false;

                        SetBtnEnable("extra", true);
                        SetBtnEnable("jugar", true);
                    }
                }
            }

            if (IsUsingShow)
            {
                useTime += gameTime.ElapsedGameTime.Milliseconds;
                if (useTime > 2500)
                {
                    useTime = 0;
                    IsUsingShow = false;

                    SetBtnEnable("extra", true);
                    SetBtnEnable("jugar", true);
                }
            }
        }

        public override void Draw(SpriteBatch sp)
        {
            // Draws the white flash child.
            base.Draw(sp);

            if (this.IsVisible)
            {
                if (IsDropShowing)
                {
                    Vector2 boxCenter = new Vector2(boxImageArr[dropKind].Width, boxImageArr[dropKind].Height) / 2;
                    sp.Draw(boxImageArr[dropKind], this.Pos + dropPos, null, Color.White, 0f, boxCenter, 1f, SpriteEffects.None, (Level / 1000f) + Priority + 0.076f);
                    sp.Draw(boxImageArr[dropKind], this.Pos + dropPos + new Vector2(10, 10), null, new Color(0.1f, 0.1f, 0.1f, 0.5f), 0f, boxCenter, 1f, SpriteEffects.None, (Level / 1000f) + Priority + 0.075f);
                }

                if (IsUsingShow)
                {
                    // The paper sits in the middle with its shadow 20 px off, the chosen box on
                    // its upper edge and the text centred on it above both.
                    Vector2 paperCenter = new Vector2(paperImage.Width, paperImage.Height) / 2;
                    sp.Draw(paperImage, this.Pos + showPos, null, Color.White, 0f, paperCenter, 1f, SpriteEffects.None, (Level / 1000f) + Priority + 0.074f);
                    sp.Draw(paperImage, this.Pos + showPos + new Vector2(20, 20), null, new Color(0.1f, 0.1f, 0.1f, 0.5f), 0f, paperCenter, 1f, SpriteEffects.None, (Level / 1000f) + Priority + 0.073f);

                    Vector2 boxCenter = new Vector2(boxImageArr[useKind].Width, boxImageArr[useKind].Height) / 2;
                    sp.Draw(boxImageArr[useKind], this.Pos + showPos - new Vector2(0, paperCenter.Y), null, Color.White, 0f, boxCenter, 1f, SpriteEffects.None, (Level / 1000f) + Priority + 0.076f);
                    sp.Draw(boxImageArr[useKind], this.Pos + showPos - new Vector2(0, paperCenter.Y) + new Vector2(10, 10), null, new Color(0.1f, 0.1f, 0.1f, 0.5f), 0f, boxCenter, 1f, SpriteEffects.None, (Level / 1000f) + Priority + 0.075f);

                    sp.DrawString(comicSansMs18, useText, this.Pos + showPos, Color.Black, 0, comicSansMs18.MeasureString(useText) / 2, 1f, SpriteEffects.None, (Level / 1000f) + Priority + 0.077f);
                }
            }
        }
    }
}
