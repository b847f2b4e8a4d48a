/*
 * Small window with a single button that opens the withdrawal web page through the
 * Game1.OpenWebPage delegate. Its size is set in LoadContent, after the base content has loaded.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AndroidBingo.Controls;
using System.Collections.Generic;

namespace AndroidBingo.UI
{
    class CashierWindow : Window
    {
        MainButton btnCobro;

        Dictionary<String, Texture2D> dicImage;
        Dictionary<String, SpriteFont> dicFont;

        public CashierWindow(Dictionary<String, Texture2D> dicImage, Dictionary<String, SpriteFont> dicFont)
            : base(dicImage, dicFont)
        {
            this.dicImage = dicImage;
            this.dicFont = dicFont;

            this.HasComboBox = true;
            this.HasCloseWin = true;

            this.btnCobro = new MainButton(dicImage, dicFont);
            this.btnCobro.Location = new Vector2(20, 150);
            this.btnCobro.Text = Translation.Trans("Withdrawal");
            this.btnCobro.MouseClick += BtnCobro_MouseClick;

            this.Controls.Add(btnCobro);
        }

        void BtnCobro_MouseClick(object sender, MouseEventArgs e)
        {
            // Game1.OpenWebPage must be assigned before the first click, because calling Invoke on
            // a null delegate throws.
            Game1.OpenWebPage.Invoke(WebSite.WithdrawalUrl);
        }

        public override void LoadContent()
        {
            base.LoadContent();
            this.Size = new Point(280, 200);
        }
    }
}
