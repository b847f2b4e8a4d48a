/*
 * Builds the option panel of checkboxes, buttons and labels. Each click becomes one of three
 * things: an event for the owner (full screen, sound stop, coupon window, language window), a
 * request sent through RWConnection.BWrite, or a web page opened through Game1.OpenWebPage with
 * the user's login details in the query string. IsFullScreen and IsMute can be set by the owner
 * and are also updated by the checkbox clicks, and each setter keeps its checkbox in step. The
 * daily bonus button starts disabled until SetBtnDailyBonus enables it, and LoadContent finishes
 * the layout after the base content is loaded.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AndroidBingo.Controls;

namespace AndroidBingo.UI
{
	class OptionWindow : Window
	{
		public event Action OpenSelectModeWin;
		public event EventHandler OpenCouponWin;
		protected virtual void OnOpenCouponWin(EventArgs e)
		{
			if (OpenCouponWin != null)
			{
				OpenCouponWin(this, e);
			}
		}

		public event EventHandler<BooleanEventArgs> SetFullScreen;
		protected virtual void OnSetFullScreen(BooleanEventArgs e)
		{
			if (SetFullScreen != null)
			{
				SetFullScreen(this, e);
			}
		}

		public event EventHandler StopSound;
		protected virtual void OnStopSound(EventArgs e)
		{
			if (StopSound != null)
			{
				StopSound(this, e);
			}
		}

		private bool isFullScreen;
		/// <summary>
		/// Setting the flag from outside also moves the checkbox, so the owner can restore a saved
		/// choice; while the checkbox is null only the flag is stored.
		/// </summary>
		public bool IsFullScreen
		{
			get
			{
				return this.isFullScreen;
			}
			set
			{
				this.isFullScreen = value;
				if (this.chkFullScreen != null)
				{
					chkFullScreen.IsChecked = value;
				}
			}
		}

		private bool isMute;
		public bool IsMute
		{
			get
			{
				return this.isMute;
			}
			set
			{
				this.isMute = value;
				if (chkMute != null)
				{
					chkMute.IsChecked = value;
				}
			}
		}

		Label lblBuyCredit;
		Label lblWithdrawal;
		MainButton btnBitcoin;
		MainButton btnCoupon;
		MainButton btnRefresh;
		CheckBox chkFullScreen;
		CheckBox chkMute;
		MainButton btnCobro;
		Label lblMsg2;
		MainButton btnDailyBonus;
		MainButton btnQuit;
        MainButton btnLang;
		/// <summary>
		/// Kept so LoadContent can look up the font for lblMsg2.
		/// </summary>
		Dictionary<string, Texture2D> dicImage;
		Dictionary<string, SpriteFont> dicFont;
		public OptionWindow(Dictionary<string, Texture2D> dicImage, Dictionary<string, SpriteFont> dicFont)
			: base(dicImage, dicFont)
		{
			this.dicImage = dicImage;
			this.dicFont = dicFont;
			HasComboBox = true;
			HasCloseWin = true;
			Text = Translation.Trans("Option");

			chkFullScreen = new CheckBox(dicImage, dicFont);
			chkFullScreen.Location = new Vector2(5, 40);
			chkFullScreen.Text = Translation.Trans("Full screen");
			chkFullScreen.MouseClick += ChkFullScreen_MouseClick;

			chkMute = new CheckBox(dicImage, dicFont);
			chkMute.Location = new Vector2(5, 75);
			chkMute.Text = Translation.Trans("Mute");
			chkMute.MouseClick += ChkMute_MouseClick;

            btnLang = new MainButton(dicImage, dicFont);
            btnLang.Location = new Vector2(5, 115);
            btnLang.Text = Translation.Trans("Language");
            // The Language button opens nothing itself; it only raises OpenSelectModeWin for the
            // owner.
            btnLang.MouseClick += (s, e) => { this.OpenSelectModeWin(); };

			lblBuyCredit = new Label(dicFont);
			lblBuyCredit.Location = new Vector2(4, 165);
			lblBuyCredit.Text = Translation.Trans("Buy") + " Credit";

			btnBitcoin = new MainButton(dicImage, dicFont);
			btnBitcoin.Location = new Vector2(4, 185);
			btnBitcoin.Text = Translation.Trans("Buy");
			btnBitcoin.BackColor = Color.CadetBlue;
			btnBitcoin.MouseClick += BtnBitcoin_MouseClick;

			btnCoupon = new MainButton(dicImage, dicFont);
			btnCoupon.Location = new Vector2(120, 185);
			btnCoupon.Text = Translation.Trans("Coupon");
			btnCoupon.BackColor = Color.CadetBlue;
			btnCoupon.MouseClick += BtnCoupon_MouseClick;

			lblWithdrawal = new Label(dicFont);
			lblWithdrawal.Location = new Vector2(4, 245);
			lblWithdrawal.Text = Translation.Trans("Withdrawal ") + "Credit";

			btnCobro = new MainButton(dicImage, dicFont);
			btnCobro.Location = new Vector2(4, 265);
			btnCobro.Text = Translation.Trans("Withdrawal");
			btnCobro.BackColor = Color.CadetBlue;
			btnCobro.MouseClick += BtnCobro_MouseClick;

			btnRefresh = new MainButton(dicImage, dicFont);
			btnRefresh.Location = new Vector2(4, 330);
			btnRefresh.Text = Translation.Trans("Refresh");
			btnRefresh.MouseClick += BtnRefresh_MouseClick;

			lblMsg2 = new Label(dicFont);
			lblMsg2.Location = new Vector2(4, 370);
			lblMsg2.Text = Translation.Trans("After charging,\r\n press the refresh button please.");
			lblMsg2.FontColor = Color.Blue;

			btnDailyBonus = new MainButton(dicImage, dicFont);
			btnDailyBonus.Location = new Vector2(4, 440);
			btnDailyBonus.Text = Translation.Trans("Daily") + "\r\nBonus";
			btnDailyBonus.MouseClick += BtnDailyBonus_MouseClick;
			// Starts disabled; SetBtnDailyBonus is what turns it on.
			btnDailyBonus.IsEnabled = false;

			btnQuit = new MainButton(dicImage, dicFont);
			btnQuit.Location = new Vector2(4, 490);
			btnQuit.Text = Translation.Trans("Quit\r\nthe game");
			btnQuit.BackColor = Color.Aquamarine;
			btnQuit.MouseClick += BtnQuit_MouseClick;

			this.Controls.Add(chkFullScreen);
			this.Controls.Add(chkMute);
            this.Controls.Add(btnLang);
			this.Controls.Add(btnBitcoin);
			this.Controls.Add(btnCoupon);
			this.Controls.Add(btnCobro);
			this.Controls.Add(lblMsg2);
			this.Controls.Add(btnQuit);
			this.Controls.Add(btnRefresh);
			this.Controls.Add(btnDailyBonus);
			this.Controls.Add(lblBuyCredit);
			this.Controls.Add(lblWithdrawal);
		}

		/// <summary>
		/// The request ends in the '$' separator with nothing after it, unlike 'enterRoom$', which
		/// has a room number appended.
		/// </summary>
		void BtnDailyBonus_MouseClick(object sender, Controls.MouseEventArgs e)
		{
			RWConnection.BWrite("getDailyBonus$", true);
		}

		/// <summary>
		/// Opens the auto-login page with Id, Kind=Bingo, LCode and ServName taken from UserInfo,
		/// and the charge page as Target. BtnCobro_MouseClick builds the same query with the
		/// withdrawal page as Target.
		/// </summary>
		private void BtnBitcoin_MouseClick(object sender, MouseEventArgs e)
		{
            // 유저정보를 웹서버로 보냄
            Game1.OpenWebPage(WebSite.AutoLoginUrl + "?" + "Id=" + UserInfo.Id + "&Kind=Bingo&LCode=" + UserInfo.LoginCode + "&ServName=" + UserInfo.ServerName + "&Target=" + WebSite.ChargeUrl);
		}
		/// <summary>
		/// IsMute copies the checkbox's state after the click. StopSound is raised on every click,
		/// whether muting or unmuting, so handlers can read IsMute to tell which.
		/// </summary>
		void ChkMute_MouseClick(object sender, MouseEventArgs e)
		{
			this.IsMute = this.chkMute.IsChecked;
			OnStopSound(EventArgs.Empty);
		}

		/// <summary>
		/// Copies the checkbox into IsFullScreen and passes the same value to SetFullScreen in
		/// BooleanEventArgs.Flag, so handlers need not read the property.
		/// </summary>
		void ChkFullScreen_MouseClick(object sender, MouseEventArgs e)
		{
			this.IsFullScreen = this.chkFullScreen.IsChecked;
			BooleanEventArgs arg = new BooleanEventArgs();
			arg.Flag = this.IsFullScreen;
			OnSetFullScreen(arg);
		}

		void BtnCoupon_MouseClick(object sender, MouseEventArgs e)
		{
			// Handlers receive null, not EventArgs.Empty, as the event data.
			OnOpenCouponWin(null);
		}

		/// <summary>
		/// Public, so code outside the window can send the same 'refresh' request as the button.
		/// </summary>
		public void BtnRefresh_MouseClick(object sender, MouseEventArgs e)
		{
			RWConnection.BWrite("refresh", true);
		}

		void BtnCobro_MouseClick(object sender, MouseEventArgs e)
		{
			Game1.OpenWebPage(WebSite.AutoLoginUrl + "?Id=" + UserInfo.Id + "&Kind=Bingo&LCode=" + UserInfo.LoginCode + "&ServName=" + UserInfo.ServerName + "&Target=" + WebSite.WithdrawalUrl);
		}

		void BtnClose_MouseClick(object sender, MouseEventArgs e)
		{
			this.IsEnabled = false;
		}

		/// <summary>
		/// Quitting is left to the parent, which must be a Manager; this window only calls its
		/// OnCloseGame.
		/// </summary>
		void BtnQuit_MouseClick(object sender, MouseEventArgs e)
		{
            (this.Parent as Manager).OnCloseGame(null);
		}

		/// <summary>
		/// Only the enabled state changes; the button keeps its click handler.
		/// </summary>
		public void SetBtnDailyBonus(bool isEnabled)
		{
			btnDailyBonus.IsEnabled = isEnabled;
		}

		/// <summary>
		/// Runs base.LoadContent first. The 'arial10' key must exist in the font dictionary by now,
		/// or the indexer throws KeyNotFoundException. The checkbox images are drawn at 70% and the
		/// window ends at 300 by 550.
		/// </summary>
		public override void LoadContent()
		{
			base.LoadContent();
			lblMsg2.Font = dicFont["arial10"];
			chkFullScreen.ImageScale = new Vector2(0.7f, 0.7f);
			chkMute.ImageScale = new Vector2(0.7f, 0.7f);

			this.Size = new Point(300, 550);
		}
	}
}
