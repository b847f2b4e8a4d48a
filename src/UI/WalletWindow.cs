/*
 * Lets the player split credit and bonus between the wallet and the bingo game with two sliders.
 * SetCreditMinMax and SetBonusMinMax take the totals, put each thumb at its maximum and refresh
 * the labels. Each thumb move recomputes the bingo share and shows the remainder as the wallet
 * share. OK sends both bingo shares through RWConnection, Cancel only disables the window, and
 * Update presses OK once by itself in auto-wallet mode.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using AndroidBingo.Controls;
using AndroidBingo.UI;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using System.Net.NetworkInformation;

namespace AndroidBingo.UI
{
	class WalletWindow : Window
	{
		/// <summary>
		/// The totals come from the Set...MinMax calls, the bingo fields hold the current slider
		/// choice, and the wallet amount shown is total minus bingo.
		/// </summary>
		Decimal totalCredit = 0;
		Decimal totalBonus = 0;
		Decimal bingoCredit = 0;
		Decimal bingoBonus = 0;

		Label lblMainCredit;
		Label lblBingoCredit;
		Slider slCredit;
		Label lblMainBonus;
		Label lblBingoBonus;
		Slider slBonus;
		MainButton btnOk;
		MainButton btnCancel;

		public WalletWindow(Dictionary<string, Texture2D> dicImage, Dictionary<String, SpriteFont> dicFont) : base(dicImage, dicFont)
		{
			this.HasComboBox = true;
			Text = Translation.Trans("Wallet");
            Name = "cashier";

			lblMainCredit = new Label(dicFont);
			lblMainCredit.Location = new Vector2(20, 50);
			lblMainCredit.Text = Translation.Trans("Wallet") + " Credit : ";

			lblBingoCredit = new Label(dicFont);
			lblBingoCredit.Location = new Vector2(20, 70);
			lblBingoCredit.Text = "Bingo Credit(" + Translation.Trans("for playing") + ") : ";

			slCredit = new Slider(dicImage);
			slCredit.Location = new Vector2(20, 120);
			slCredit.Size = new Point(300, 10);
			slCredit.SetMinMax(0, 0);
			slCredit.ThumbMoved += new EventHandler(SlCredit_ThumbMoved);
			// Calling the handler once over a 0 to 0 range fills the labels with zero amounts
			// before any total is known.
			SlCredit_ThumbMoved(slCredit, null);

			lblMainBonus = new Label(dicFont);
			lblMainBonus.Location = new Vector2(20, 170);
			lblMainBonus.Text = Translation.Trans("Wallet") + " Bonus : ";

			lblBingoBonus = new Label(dicFont);
			lblBingoBonus.Location = new Vector2(20, 190);
			lblBingoBonus.Text = "Bingo Bonus(" + Translation.Trans("for playing") + ") : ";

			slBonus = new Slider(dicImage);
			slBonus.Location = new Vector2(20, 240);
			slBonus.Size = new Point(300, 10);
			slBonus.SetMinMax(0, 0);
			slBonus.ThumbMoved += new EventHandler(SlBonus_ThumbMoved);
			SlBonus_ThumbMoved(slBonus, null);

			btnOk = new MainButton(dicImage, dicFont);
			btnOk.Location = new Vector2(80, 290);
			btnOk.Text = "OK";
			btnOk.MouseClick += new MouseEventHandler(BtnOk_MouseClick);

			btnCancel = new MainButton(dicImage, dicFont);
			btnCancel.Text = Translation.Trans("Cancel");
			btnCancel.Location = new Vector2(200, 290);
			btnCancel.MouseClick += new MouseEventHandler(BtnCancel_MouseClick);

			this.Controls.Add(lblMainCredit);
			this.Controls.Add(lblBingoCredit);
			this.Controls.Add(slCredit);

			this.Controls.Add(lblMainBonus);
			this.Controls.Add(lblBingoBonus);
			this.Controls.Add(slBonus);

			this.Controls.Add(btnOk);
			this.Controls.Add(btnCancel);
			this.IsFront = true;
		}

		void SlBonus_ThumbMoved(object sender, EventArgs e)
		{
			Decimal val = (sender as Slider).ThumbLocOnTrack;
			// At or past the maximum the exact Max is taken; otherwise the value is rounded to two
			// decimals. With a total of 50 and the thumb at 12.347, bingo gets 12.35 and the
			// wallet shows 37.65. "0.##" drops trailing zeros, so 37.50 shows as 37.5.
			bingoBonus = val >= (sender as Slider).Max ? (sender as Slider).Max : Math.Round(val, 2);
			lblBingoBonus.Text = "Bingo Bonus(" + Translation.Trans("for playing") + ") : " + bingoBonus.ToString("0.##");
			lblMainBonus.Text = Translation.Trans("Wallet") + " Bonus : " + (totalBonus - bingoBonus).ToString("0.##");
		}

		public override void LoadContent()
		{
			base.LoadContent();

			// 350 by 350 matches the layout with the bonus row shown; SetBonusMinMax switches
			// between this size and 260 tall.
			Size = new Point(350, 350);
		}

		void SlCredit_ThumbMoved(object sender, EventArgs e)
		{
			Decimal val = (sender as Slider).ThumbLocOnTrack;
			bingoCredit = val >= (sender as Slider).Max ? (sender as Slider).Max : Math.Round(val, 2);
			lblBingoCredit.Text = "Bingo Credit(" + Translation.Trans("for playing") + ") : " + bingoCredit.ToString("0.##");
			lblMainCredit.Text = Translation.Trans("Wallet") + " Credit : " + (totalCredit - bingoCredit).ToString("0.##");
		}

		void BtnCancel_MouseClick(object sender, AndroidBingo.Controls.MouseEventArgs e)
		{
			// Nothing is sent on cancel, and the chosen amounts stay in the fields until the next
			// Set...MinMax call or thumb move.
			this.IsEnabled = false;
		}

		void BtnOk_MouseClick(object sender, AndroidBingo.Controls.MouseEventArgs e)
		{
			this.IsEnabled = false;
			// The amounts are sent as "setMainCredit$credit$bonus", written with a '.' whatever the
			// device's language, as the server writes them.
			RWConnection.BWrite("setMainCredit$" + bingoCredit.ToString(CultureInfo.InvariantCulture) + "$" + bingoBonus.ToString(CultureInfo.InvariantCulture), true);
		}

		public void SetCreditMinMax(Decimal min, Decimal max)
		{
			totalCredit = max;
			slCredit.SetMinMax(min, max);
			// The thumb starts at the maximum, so by default the whole credit goes to bingo and
			// the wallet shows 0.
			slCredit.SetThumbLoc(max);
			SlCredit_ThumbMoved(slCredit, null);
		}

		public void SetBonusMinMax(Decimal min, Decimal max)
		{
			// A zero bonus disables the bonus labels and slider, moves the buttons up to y 200 and
			// shrinks the window to 260 tall. Any other maximum restores the full layout.
			if (max == 0)
			{
				lblBingoBonus.IsEnabled = false;
				lblMainBonus.IsEnabled = false;
				slBonus.IsEnabled = false;
				btnOk.Location = new Vector2(80, 200);
				btnCancel.Location = new Vector2(200, 200);
				Size = new Point(350, 260);
			}
			else
			{
				lblBingoBonus.IsEnabled = true;
				lblMainBonus.IsEnabled = true;
				slBonus.IsEnabled = true;
				btnOk.Location = new Vector2(80, 290);
				btnCancel.Location = new Vector2(200, 290);
				Size = new Point(350, 350);
			}
			totalBonus = max;
			slBonus.SetMinMax(min, max);
			slBonus.SetThumbLoc(max);
			SlBonus_ThumbMoved(slBonus, null);
		}

        bool isWallet = false;
        public override void Update(Rectangle mouseRect, GameTime gameTime)
        {
            base.Update(mouseRect, gameTime);
            // isWallet is never reset, so the automatic OK fires only the first time this window
            // is enabled with auto-wallet on, after base.Update has run.
            if (IsEnabled && (!isWallet) && MainActivity.IsAutoWallet)
            {
                isWallet = true;
                BtnOk_MouseClick(this, null);
            }
        }
	}
}
