/*
 * Shows one game-server tile with bet, jackpot amount and player count labels, plus a "Click" hint
 * that appears on hover only on non-mobile builds. The constructor builds the labels and places
 * the tile in a grid by Num. LoadContent then assigns fonts and the shading texture, and
 * UpdateInfo refreshes the texts. Blink cycles the background through gold shades, and Draw lays
 * darkening bands over the panel.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using AndroidBingo.Controls;
using AndroidBingo.UI;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

namespace AndroidBingo.UI
{
	class ServerEntry:Panel
	{
		Label lblJackPot;
		Label lblJPAmt;
		Label lblBet;
		Label lblCntUser;
		Label lblClick;
		Dictionary<string, Texture2D> dicImage;
		Dictionary<String, SpriteFont> dicFont;
		Texture2D unit;

		public int Num { get; set; } 
		public Decimal Bet { get; set; }
		public bool IsJPMode { get; set; }

		public ServerEntry(Dictionary<string, Texture2D> dicImage, Dictionary<String, SpriteFont> dicFont, int num)
			: base(dicImage, dicFont)
		{
			this.Num = num;
			this.dicImage = dicImage;
			this.dicFont = dicFont;
			lblJackPot = new Label(dicFont);
			lblJackPot.Text = "JACKPOT ";
			lblJackPot.Location = new Vector2(100, 10);
			lblJackPot.FontColor = Color.Black;
			lblJPAmt = new Label(dicFont);
			lblJPAmt.Text = "12345";
			lblJPAmt.Location = new Vector2(240, 10);
			lblJPAmt.FontColor = Color.DarkRed;

			lblBet = new Label(dicFont);
			lblBet.Text = "X " + Bet;
			lblBet.Location = new Vector2(15, 10);
			lblBet.FontColor = Color.DarkSlateBlue;

			lblCntUser = new Label(dicFont);
			lblCntUser.Text = "17";
			lblCntUser.Location = new Vector2(200, 40);
			lblCntUser.FontColor = Color.Black;

			lblClick = new Label(dicFont);
			lblClick.Text = "Click";
			lblClick.Location = new Vector2(300, 80);
			lblClick.IsVisible = false;
			lblClick.FontColor = Color.Red;
			lblClick.HasShadow = true;

			this.Controls.Add(lblJackPot);
			this.Controls.Add(lblJPAmt);
			this.Controls.Add(lblBet);
			this.Controls.Add(lblCntUser);
			if (!MainActivity.IsMobile)
				this.Controls.Add(lblClick);

			Size = !MainActivity.IsMobile ? new Point(400, 100) : new Point(400, 93);
			// Tiles fill a two-column grid row by row: Num 3 with a 400 by 100 tile lands at x
			// 400, y 100.
			Location = new Vector2(Num % 2 * Size.X, Num / 2 * Size.Y);
			SetDefaultColor();
			this.OnCursor += new MouseEventHandler(ServerEntry_OnCursor);
			this.OffCursor += new MouseEventHandler(ServerEntry_OffCursor);
			// Tiles start disabled, and Blink changes nothing while this stays false.
			IsEnabled = false;
		}

		public override void LoadContent()
		{
			base.LoadContent();

			lblJackPot.Font = dicFont["arial20"];
			lblJPAmt.Font = dicFont["arial20"];
			lblBet.Font = dicFont["arial20"];
			lblCntUser.Font = dicFont["arial20"];
			lblClick.Font = dicFont["arial11"];
			unit = dicImage["unit"];
		}

		void ServerEntry_OffCursor(object sender, EventArgs e)
		{
			lblClick.IsVisible = false;
		}

		void ServerEntry_OnCursor(object sender, EventArgs e)
		{
			lblClick.IsVisible = true;
		}

		public void UpdateInfo(Decimal bet, int cntUser, int cntUserMax, string jpAmt, bool isJPMode)
		{
			lblJPAmt.Text = jpAmt;
			lblBet.Text = "X " + bet;
			lblCntUser.Text = cntUser + " / " + cntUserMax;
			this.IsJPMode = isJPMode;
			// A full room replaces the count: 5 of 5 gives "Full", while 3 of 5 gives "3 / 5".
			if (cntUser == cntUserMax) lblCntUser.Text = "Full";
		}

		public void SetDefaultColor()
		{
			DefaultBackColor = Color.LemonChiffon;
			OnCursorBackColor = Color.AliceBlue;
		}

		int blink = 0;
		bool isPlus = false;
		public void Blink(object sender, EventArgs e)
		{
			// Each call moves blink through 1, 2, 3, 2, 1, 0, 1 and so on, a six-step cycle: 0
			// paints DarkGoldenrod, 1 Goldenrod, and 2 or 3 PaleGoldenrod. When the tile is
			// disabled or out of jackpot mode, nothing changes and the last colours stay.
			if (IsEnabled && IsJPMode)
			{
				if (blink >= 3) isPlus = false;
				else if (blink <= 0) isPlus = true;
				if (isPlus) blink++; else blink--;
				if (blink == 0)
				{
					lblJackPot.BackColor = Color.Red;
					DefaultBackColor = Color.DarkGoldenrod;
				}
				else if (blink == 1)
				{
					lblJackPot.BackColor = Color.Red;
					DefaultBackColor = Color.Goldenrod;
				}
				else
				{
					lblJackPot.BackColor = Color.Red;
					DefaultBackColor = Color.PaleGoldenrod;
				}
				
			}
		}

		public override void Draw(SpriteBatch sp)
		{
			base.Draw(sp);
			// One 5-pixel band per step, with alpha rising by 5, so a 100-tall tile gets 20 bands
			// from alpha 0 to 95, darker toward the bottom. On mobile the bands shift down 3
			// pixels. unit must already be set by LoadContent.
			for (int i = 0; i < Size.Y / 5; i++)
			{
				sp.Draw(unit, this.Pos + new Vector2(0, i * 5 + (MainActivity.IsMobile?3:0)), null, new Color(0, 0, 0, i * 5), 0f, Vector2.Zero, new Vector2(Size.X, 5f), SpriteEffects.None, Level / 1000f + Priority + .082f);
			}
		}
	}
}
