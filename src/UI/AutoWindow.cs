/*
 * Dialog for auto-play settings: a ball-count threshold slider from 0 to 15, a credit-price
 * threshold slider, and an auto-play checkbox. Moving a slider only updates a pending value and
 * its label, and OK copies the pending values into CntExtra, AmtPrice and IsAutoJugar, then hides
 * the window. Setting IsEnabled to true reloads the sliders and checkbox from the committed
 * values, so edits not confirmed with OK are replaced the next time the window opens. SetBet
 * rescales the price slider to the parent Manager's bet.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AndroidBingo.Controls;
using System.Collections.Generic;

namespace AndroidBingo.UI
{
    class AutoWindow : Window
    {
        /// <summary>
        /// This is the committed auto-play flag; the checkbox holds the pending one.
        /// </summary>
        bool isAutoJugar;

        Label lblExtra;
        Label lblCntExtra;
        Slider slCntExtra;
        /// <summary>
        /// The pending ball count shown on the label; it becomes CntExtra only when OK is pressed.
        /// </summary>
        int tempCntExtra;
        public int CntExtra { get; set; }

        Label lblPrice;
        Label lblAmtPrice;
        Slider slAmtPrice;
        decimal tempAmtPrice;
        public decimal AmtPrice { get; set; }

        Label lblExplain;

        CheckBox chkAutoJugar;
        bool isTempAutoJugar;

        MainButton btnOk;

        Dictionary<String, Texture2D> dicImage;
        Dictionary<String, SpriteFont> dicFont;

        /// <summary>
        /// Declared without override, so this property hides the base one: the sync below runs only
        /// when code sets IsEnabled through an AutoWindow reference.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return base.IsEnabled;
            }
            set
            {
                base.IsEnabled = value;
                if (value)
                {
                    // Each thumb moves to its committed value, then the handler is called directly
                    // so the pending value and label match it; the handlers ignore their
                    // EventArgs, so null is fine.
                    slCntExtra.SetThumbLoc(CntExtra);
                    SlCntExtra_ThumbMoved(slCntExtra, null);

                    slAmtPrice.SetThumbLoc(AmtPrice);
                    SlAmtPrice_ThumbMoved(slAmtPrice, null);

                    // Assigning the field back through the property pushes the committed flag into
                    // the checkbox.
                    IsAutoJugar = isAutoJugar;
                }
            }
        }

        public bool IsAutoJugar
        {
            get
            {
                return isAutoJugar;
            }
            set
            {
                isAutoJugar = value;
                if (chkAutoJugar != null)
                {
                    chkAutoJugar.IsChecked = value;
                }
            }
        }

        public AutoWindow(Dictionary<String, Texture2D> dicImage, Dictionary<String, SpriteFont> dicFont)
            : base(dicImage, dicFont)
        {
            this.dicImage = dicImage;
            this.dicFont = dicFont;

            this.HasComboBox = true;
            this.HasCloseWin = true;

            this.Text = Translation.Trans("Auto Option");

            this.lblExtra = new Label(dicFont);
            this.lblExtra.Location = new Vector2(5, 50);
            this.lblExtra.Text = "#1 " + Translation.Trans("Quantity of extra") + " => ";

            this.lblCntExtra = new Label(dicFont);
            this.lblCntExtra.Location = new Vector2(250, 50);
            this.lblCntExtra.Text = "12";
            this.lblCntExtra.BackColor = Color.Red;

            this.slCntExtra = new Slider(dicImage);
            this.slCntExtra.Location = new Vector2(10, 100);
            this.slCntExtra.Size = new Point(300, 10);
            // The thumb position is fractional; SlCntExtra_ThumbMoved rounds it to a whole ball
            // count.
            this.slCntExtra.SetMinMax(0, 15);
            this.slCntExtra.ThumbMoved += SlCntExtra_ThumbMoved;
            // Calling the handler once replaces the "12" placeholder with the slider's starting
            // value.
            SlCntExtra_ThumbMoved(slCntExtra, null);

            this.lblPrice = new Label(dicFont);
            this.lblPrice.Location = new Vector2(5, 150);
            this.lblPrice.Text = "#2 " + Translation.Trans("Price of extra") + " => ";

            this.lblAmtPrice = new Label(dicFont);
            this.lblAmtPrice.Location = new Vector2(225, 150);
            this.lblAmtPrice.Text = "12";
            this.lblAmtPrice.BackColor = Color.Red;

            this.slAmtPrice = new Slider(dicImage);
            this.slAmtPrice.Location = new Vector2(10, 200);
            this.slAmtPrice.Size = new Point(300, 10);
            // This range changes when SetBet runs.
            this.slAmtPrice.SetMinMax(0, 50);
            this.slAmtPrice.ThumbMoved += SlAmtPrice_ThumbMoved;
            SlAmtPrice_ThumbMoved(slAmtPrice, null);

            this.lblExplain = new Label(dicFont);
            this.lblExplain.Location = new Vector2(10, 250);
            this.lblExplain.Text = "* " + Translation.Trans("If you meet # 1 or # 2 conditions,\r\n trigger the automatic mode.");

            this.chkAutoJugar = new CheckBox(dicImage, dicFont);
            this.chkAutoJugar.Location = new Vector2(5, 300);
            this.chkAutoJugar.Text = Translation.Trans("Auto Play");
            this.chkAutoJugar.MouseClick += ChkAutoJugar_MouseClick;

            this.btnOk = new MainButton(dicImage, dicFont);
            this.btnOk.Location = new Vector2(144, 350);
            this.btnOk.Text = "OK";
            this.btnOk.MouseClick += BtnOk_MouseClick;

            this.Controls.Add(lblExtra);
            this.Controls.Add(lblCntExtra);
            this.Controls.Add(slCntExtra);
            this.Controls.Add(lblPrice);
            this.Controls.Add(lblAmtPrice);
            this.Controls.Add(slAmtPrice);
            this.Controls.Add(lblExplain);
            this.Controls.Add(chkAutoJugar);
            this.Controls.Add(btnOk);
        }

        private void ChkAutoJugar_MouseClick(object sender, MouseEventArgs e)
        {
            isTempAutoJugar = chkAutoJugar.IsChecked;
        }

        private void BtnOk_MouseClick(object sender, MouseEventArgs e)
        {
            this.CntExtra = tempCntExtra;
            this.AmtPrice = tempAmtPrice;
            // What the box shows, which reopening or a reset may have changed since the last click.
            this.IsAutoJugar = chkAutoJugar.IsChecked;
            this.IsEnabled = false;
            this.IsVisible = false;
        }

        void SlAmtPrice_ThumbMoved(object sender, EventArgs e)
        {
            // Rounds to 2 decimals while the slider maximum is below 100, and to whole credits
            // otherwise; for example, 12.347 gives 12.35 at maximum 50, and 12 at maximum 100.
            tempAmtPrice = Math.Round((sender as Slider).ThumbLocOnTrack, (sender as Slider).Max < 100 ? 2 : 0);
            lblAmtPrice.Text = tempAmtPrice + " Credit";
        }

        void SlCntExtra_ThumbMoved(object sender, EventArgs e)
        {
            // Math.Round rounds a midpoint to the even neighbour, so 6.5 gives 6 and 7.5 gives 8.
            tempCntExtra = (int)Math.Round((sender as Slider).ThumbLocOnTrack);
            lblCntExtra.Text = tempCntExtra + " " + Translation.Trans("Ball");
        }

        public void SetBet()
        {
            // The parent must be a Manager; a bet of 3 makes the range 0–150, which also switches
            // price rounding to whole credits.
            this.slAmtPrice.SetMinMax(0, 50 * (this.Parent as Manager).Bet);
        }

        public void Reset()
        {
            // This clears the committed values; the pending values and labels follow them the next
            // time IsEnabled is set true.
            this.CntExtra = 0;
            this.AmtPrice = 0;
            this.slCntExtra.Reset();
            this.slAmtPrice.Reset();
            this.IsAutoJugar = false;
        }

        public override void LoadContent()
        {
            base.LoadContent();

            this.lblExtra.Font = dicFont["arial16"];
            this.lblCntExtra.Font = dicFont["arial16"];
            this.lblPrice.Font = dicFont["arial16"];
            this.lblAmtPrice.Font = dicFont["arial16"];

            this.Size = new Point(350, 400);

            // With the activity's flag set, this turns auto-play on, sets the ball count to the
            // maximum of 15 and commits through the OK handler as if it were clicked, which also
            // hides the window. The price commits whatever the slider held at that point.
            if (MainActivity.IsAutoCheck)
            {
                this.IsAutoJugar = true;
                this.slCntExtra.SetThumbLoc(15);
                SlCntExtra_ThumbMoved(this.slCntExtra, null);
                BtnOk_MouseClick(null, null);
            }
        }

        public override void Draw(SpriteBatch sp)
        {
            base.Draw(sp);
        }
    }
}
