/*
 * Shows a new guest account's ID and password and lets the player log in with them. Setting
 * GuestId or GuestPwd stores the value and copies it into its label, so the login button sends
 * exactly what is displayed. SetResultMsg turns the server's '#'-separated reply into text. On
 * success it shows a day count, and on failure it shows a limit and a list of entries, then turns
 * login off. LoadContent scales every child control and the window by 1.65 after the base load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AndroidBingo.Controls;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace AndroidBingo.UI
{
	class CreateGuestWindow : Window
	{

        string guestId;
        public string GuestId
        {
            get { return guestId; }
            set
            {
                guestId = value;
                lblGuestId.Text = value;
            }
        }

        string guestPwd;
        public string GuestPwd
        {
            get { return guestPwd; }
            set
            {
                guestPwd = value;
                lblGuestPwd.Text = value;
            }
        }

        readonly Label lblGuestIdCaption;
        readonly Label lblGuestPwdCaption;
        readonly Label lblGuestId;
        readonly Label lblGuestPwd;
        readonly Label lblResult;
        readonly Label lblInfo;
        readonly MainButton btnLogin;

        public CreateGuestWindow(Dictionary<string, Texture2D> dicImage, Dictionary<string, SpriteFont> dicFont, Hashtable htEffect = null)
            : base(dicImage, dicFont, htEffect)
		{
			HasComboBox = true;
			HasCloseWin = true;

            lblGuestIdCaption = new Label(dicFont);
            lblGuestIdCaption.Location = new Vector2(10, 35);
            lblGuestIdCaption.Text = Translation.Trans("Guest ID") + " : ";

            lblGuestPwdCaption = new Label(dicFont);
            // Each label is placed relative to an earlier one, 30 units down or 120 across, so
            // moving the ID caption shifts the whole layout.
            lblGuestPwdCaption.Location = lblGuestIdCaption.Location + new Vector2(0, 30);
            lblGuestPwdCaption.Text = Translation.Trans("Guest password") + " : ";

            lblGuestId = new Label(dicFont);
            lblGuestId.Location = lblGuestIdCaption.Location + new Vector2(120, 0);

            lblGuestPwd = new Label(dicFont);
            lblGuestPwd.Location = lblGuestPwdCaption.Location + new Vector2(120, 0);

            lblResult = new Label(dicFont);
            lblResult.Location = lblGuestPwdCaption.Location + new Vector2(0, 30);

            lblInfo = new Label(dicFont);
            lblInfo.Location = lblResult.Location + new Vector2(0, 90);
            lblInfo.Text = "* " + Translation.Trans("Please make note of the ID and password.");
            lblInfo.FontColor = Color.Red;

            btnLogin = new MainButton(dicImage, dicFont);
            btnLogin.Location = lblInfo.Location + new Vector2(100, 50);
            btnLogin.Text = Translation.Trans("Log in");
            // The button and the window are disabled before the "login#id#password" line is
            // written, which keeps a second click from resending it.
            btnLogin.MouseClick += (s, e) =>
            {
                btnLogin.IsEnabled = false;
                string buf = "login" + "#" + GuestId + "#" + GuestPwd;
                IsEnabled = false;
                RWConnection.BWrite(buf, true);
            };

            Controls.Add(lblGuestIdCaption);
            Controls.Add(lblGuestPwdCaption);
            Controls.Add(lblGuestId);
            Controls.Add(lblGuestPwd);
            Controls.Add(lblResult);
            Controls.Add(lblInfo);
            Controls.Add(btnLogin);
		}

        public void SetResultMsg(string retVal, string retMsg)
        {
            try
            {
                if (retVal == "success")
                {
                    // The first non-empty '#' field fills {0}. For example, retMsg "30#" produces
                    // a 30-day message.
                    lblResult.Text = Translation.Trans("Success") + "\r\n" + Translation.Trans("Not used for {0} days Guest ID will be deleted.", new[] { retMsg.Split(new[] { '#' }, StringSplitOptions.RemoveEmptyEntries)[0] });
                }
                else if (retVal == "fail")
                {
                    // A failure reply needs at least three non-empty '#' fields: index 1 is the
                    // limit and index 2 is an '@'-separated list, and index 0 is ignored. With
                    // fewer fields the indexing throws, and the catch leaves the label as it was.
                    string[] strArr = retMsg.Split(new[] { '#' }, StringSplitOptions.RemoveEmptyEntries);
                    string cnt = strArr[1];
                    string[] ipArr = strArr[2].Split(new[] { '@' }, StringSplitOptions.RemoveEmptyEntries);
                    string ipList = string.Empty;
                    // Entries are joined with ", ", and a line break goes before entries 0, 5, 10
                    // and so on. Seven entries therefore give a break, five entries, another
                    // break, then two, so the list always starts on a new line.
                    for (int i = 0; i < ipArr.Length; i++)
                    {
                        if (i % 5 == 0) ipList += "\r\n";
                        ipList += ipArr[i] + (i < ipArr.Length - 1 ? ", " : string.Empty);
                    }

                    lblResult.Text =
                        Translation.Trans("Each ip can generate to guest ID to max") + " " + cnt + ".\r\n" +
                        Translation.Trans("Please create the account or be the member.") + "\r\n\r\n" +
                        Translation.Trans("The guest ID list in your ip") + " : \r\n" + ipList;

                    btnLogin.IsEnabled = false;
                    lblInfo.IsEnabled = false;
                }
            }
            catch (Exception)
            {
            }
        }

		/// <summary>
		/// Graphic Resource 를 로드한다.
		/// </summary>
        public override void LoadContent()
		{
            base.LoadContent();

            // Each child's position and zoom are multiplied by 1.65 from the window origin, so a
            // label at (10, 35) lands at (16.5, 57.75). This must follow base.LoadContent and run
            // only once, because a second call would scale the positions again.
            Controls.ForEach(c =>
            {
                c.Zoom = new Vector2(1.65f);
                c.Location *= new Vector2(1.65f);
            });
            // The close button is set after the loop, so this position overrides any scaling
            // applied above.
            iBtnClose.Location = new Vector2(0, 7);

            Zoom = new Vector2(1.65f);
            Size = new Point(400, 280);
		}
	}
}
