/*
 * Shows a coupon-code entry dialog with a text box, a count label, a result label, OK and Cancel
 * buttons, and a nested message window for pop-up notices. Enabling the window focuses the text
 * box and writes a "failCnt$" request through RWConnection. Pressing OK writes "coupon$" followed
 * by the typed code. Replies come back through SetLeftCnt and SetResult, which update the labels
 * and flash the result in the pop-up. Closing or cancelling clears the text and restores the
 * prompt.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AndroidBingo.Controls;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AndroidBingo.UI
{
	/// <summary>
	/// 쿠폰 창
	/// </summary>
	class CouponWindow : Window
	{
		MessageWindow resultWin;
		TextBox txtCoupon;
		Label lblCntLimit;
		Label lblResult;
		MainButton btnOK;
		MainButton btnCancel;
		Dictionary<string, Texture2D> dicImage;
		Dictionary<string, SpriteFont> dicFont;

		/// <summary>
		/// Hides the base property so that enabling also gives the code box keyboard focus and
		/// sends the fail-count request; disabling only removes the focus and sends nothing.
		/// </summary>
		public bool IsEnabled
		{
		    get { return base.IsEnabled; }
		    set
			{
				base.IsEnabled = value;
				txtCoupon.IsFocus = value;

				if (value)
				{
					RWConnection.BWrite("failCnt$", true);
					Manager.WriteLine("쿠폰 윈도우 오픈");
				}
			}

		}
		
		public CouponWindow(Dictionary<string, Texture2D> dicImage, Dictionary<string, SpriteFont> dicFont, Hashtable htEffect)
			: base(dicImage, dicFont)
		{
			this.dicImage = dicImage;
			this.dicFont = dicFont;

			HasComboBox = true;
			HasCloseWin = true;

			txtCoupon = new TextBox(dicImage, dicFont, "arial16");
			txtCoupon.Location = new Vector2(15, 50);
			txtCoupon.Name = "txtCoupon";
			txtCoupon.IsCapital = true;
			txtCoupon.MaxChar = 20;
			
			lblCntLimit = new Label(dicFont);
			lblCntLimit.Location = new Vector2(20, 90);
			lblCntLimit.Text = "123";


			lblResult = new Label(dicFont);
			lblResult.Location = new Vector2(20, 120);
			lblResult.Text = Translation.Trans("Please enter a code.");


			btnOK = new MainButton(dicImage, dicFont);
			btnOK.Location = new Vector2(20, 200);
			btnOK.Text = Translation.Trans("Confirm");
			btnOK.MouseClick += new MouseEventHandler(BtnOK_MouseClick);

			btnCancel = new MainButton(dicImage, dicFont);
			btnCancel.Location = new Vector2(160, 200);
			btnCancel.Text = Translation.Trans("Cancel");
			btnCancel.MouseClick += new MouseEventHandler(BtnCancel_MouseClick);
			
			// The pop-up is created disabled and added as a child, and it appears only when
			// NoticeResult calls NoticeMsg on it.
			resultWin = new MessageWindow(dicImage, dicFont, htEffect);
			resultWin.IsEnabled = false;
			resultWin.Priority = 0.87f;
			
			this.CloseWindow += new MouseEventHandler(CouponWindow_CloseWindow);

			Controls.Add(txtCoupon);
			Controls.Add(lblCntLimit);
			Controls.Add(lblResult);
			Controls.Add(btnOK);
			Controls.Add(btnCancel);
			Controls.Add(resultWin);

		}

		/// <summary>
		/// 쿠폰 창을 닫을 때 발생.. 값과 TextBox 초기화..
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void CouponWindow_CloseWindow(object sender, MouseEventArgs e)
		{
			txtCoupon.TextClear();
			lblResult.Text = Translation.Trans("Please enter a code.");
		}

		public void ClearTxtCoupon()
		{
			txtCoupon.TextClear();
		}

		void BtnCancel_MouseClick(object sender, MouseEventArgs e)
		{
			// Cancel disables the window itself before resetting the text and prompt, while the
			// close handler only resets.
			this.IsEnabled = false;
			txtCoupon.TextClear();
			lblResult.Text = Translation.Trans("Please enter a code.");
		}

		/// <summary>
		/// Graphic Resource 를 로드한다.
		/// </summary>
		public override void LoadContent()
		{
			base.LoadContent();
			txtCoupon.Size = new Point(215, 30);
			this.Size = new Point(250, 250);

			resultWin.StartLocation = WindowLocation.Center;
		}

		public void SetLeftCnt(string cnt)
		{
			lblCntLimit.Text = cnt;
		}

		public void SetResult(string result)
		{
			lblResult.Text = result;
			// The same text goes to the label, where it stays, and to the pop-up, which is given
			// 3000 ms.
			NoticeResult(result, 3000);
		}

		public void NoticeResult(string msg, int dueTime)
		{
			// The pop-up is re-centred on every notice, not just once in LoadContent.
			resultWin.StartLocation = WindowLocation.Center;
			resultWin.NoticeMsg(msg, dueTime, false);
		}
		
		void SendCoupon()
		{
			// An empty code sends nothing, so OK on a blank box leaves everything unchanged.
			if (!string.IsNullOrEmpty(txtCoupon.Text))
			{
				RWConnection.BWrite("coupon$" + txtCoupon.Text, true);
			}
		}

		/// <summary>
		/// Switches only the OK button and the text box, so Cancel and the close box keep working
		/// either way.
		/// </summary>
		public void SetEnabled(Boolean pIsEnabled)
		{
			btnOK.IsEnabled = pIsEnabled;
			txtCoupon.IsEnabled = pIsEnabled;
		}

		void BtnOK_MouseClick(object sender, MouseEventArgs e)
		{
			SendCoupon();
		}
		
	}
}
