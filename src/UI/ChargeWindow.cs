/*
 * Insufficient-funds window that points the player toward buying credit. The buy button does
 * nothing itself; it raises OpenOption so the owner can open the screen that handles purchases.
 * Close only disables the window. LoadContent sets the fonts and size, then centres the close
 * button using the final width.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AndroidBingo.Controls;
using System.Collections.Generic;

namespace AndroidBingo.UI
{
    class ChargeWindow : Window
    {
        public event EventHandler OpenOption;
        /// <summary>
        /// The event is copied to a local before the null check, so a handler removed in between
        /// cannot lead to a null call; with no subscribers, raising it does nothing.
        /// </summary>
        protected virtual void OnOpenOption(EventArgs e)
        {
            EventHandler handler = OpenOption;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        MainButton btnCharge;
        Label lblMsg;
        Label lblMsg2;
        MainButton btnClose;

        Dictionary<String, Texture2D> dicImage;
        Dictionary<String, SpriteFont> dicFont;

        public ChargeWindow(Dictionary<String, Texture2D> dicImage, Dictionary<String, SpriteFont> dicFont)
            : base(dicImage, dicFont)
        {
            this.dicImage = dicImage;
            this.dicFont = dicFont;

            this.HasComboBox = true;
            this.Text = Translation.Trans("You do not have enough money.");

            this.lblMsg = new Label(dicFont);
            this.lblMsg.Location = new Vector2(4, 50);
            this.lblMsg.Text = Translation.Trans("Charge credit");
            this.lblMsg.FontColor = Color.Red;

            this.btnCharge = new MainButton(dicImage, dicFont);
            this.btnCharge.Location = new Vector2(4, 100);
            this.btnCharge.Text = Translation.Trans("Buy") + "\r\nCredit";
            this.btnCharge.BackColor = Color.CadetBlue;
            this.btnCharge.MouseClick += BtnCharge_MouseClick;

            this.lblMsg2 = new Label(dicFont);
            this.lblMsg2.Location = new Vector2(4, 150);
            this.lblMsg2.Text = Translation.Trans("After charging,\r\n press the refresh button please.");
            this.lblMsg2.FontColor = Color.Blue;

            this.btnClose = new MainButton(dicImage, dicFont);
            this.btnClose.Location = new Vector2(180, 230);
            this.btnClose.Text = Translation.Trans("Close");
            this.btnClose.MouseClick += BtnClose_MouseClick;

            this.Controls.Add(lblMsg);
            this.Controls.Add(btnCharge);
            this.Controls.Add(lblMsg2);
            this.Controls.Add(btnClose);
        }

        void BtnCharge_MouseClick(object sender, MouseEventArgs e)
        {
            // This passes null EventArgs, so subscribers must not read e.
            OnOpenOption(null);
        }

        void BtnClose_MouseClick(object sender, MouseEventArgs e)
        {
            this.IsEnabled = false;
        }

        public override void LoadContent()
        {   
            base.LoadContent();

            this.lblMsg.Font = dicFont["arial20"];
            this.lblMsg2.Font = dicFont["arial16"];
            
            this.Size = new Point(500, 300);

            // Centring has to come after Size is set: x = 500 / 2 − the button's Center.X, so a
            // button with Center.X of 60 lands at 190, while y keeps the constructor's 230.
            this.btnClose.Location = new Vector2(this.Size.X / 2 - this.btnClose.Center.X, this.btnClose.Location.Y);
        }
    }
}
