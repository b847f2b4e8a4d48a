/*
 * Shows a yellow notice recommending one of two games, with a button that either launches the
 * installed game or starts a downloader with '$'-separated setup arguments. SetRecommend stores
 * the game index and install flag, sets the message and button text, and stretches the button
 * image to fit the text. The click handler reads the same two fields to choose which executable
 * under the Program Files folder to start. Update counts milliseconds while the window is enabled
 * and hides it once DueTime passes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AndroidBingo.Controls;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AndroidBingo.UI
{
	class GameSelectWindow : Window
	{
		string msg;
		Label lblMsg;
        Label lblClick;
        MainButton btnExecute;

		Dictionary<string, Texture2D> dicImage;
		Dictionary<string, SpriteFont> dicFont;
		int time;


		/// <summary>
		/// Enabling or disabling the window resets the elapsed time, so each showing gets the full
		/// DueTime.
		/// </summary>
		public bool IsEnabled
		{
		    get { return base.IsEnabled; }
		    set
			{
				base.IsEnabled = value;
				time = 0;
			}
		}

        /// <summary>
        /// Message 사라지기전 시간
        /// </summary>
        public int DueTime { get; set; }

		
		public string Msg
		{
			get { return msg; }
			set
			{
				msg = value;
				// The null check lets Msg be assigned before the controls exist; in that case the
				// text is stored but nothing is sized.
				if (lblMsg != null && btnExecute != null)
				{
					lblMsg.Text = msg;
					lblMsg.Size = new Point((int)lblMsg.Font.MeasureString(lblMsg.Text).X, (int)lblMsg.Font.MeasureString(lblMsg.Text).Y);
					// The base size is 300 by 100 and grows by however far the text exceeds 290
					// wide or 50 high. For example, text measuring 350 by 40 gives a 360 by 100
					// window.
					this.Size = new Point(300 + (lblMsg.Size.X > 290 ? lblMsg.Size.X - 290 : 0), 100 + (lblMsg.Size.Y > 50 ? lblMsg.Size.Y - 50 : 0));
				}
			}
		}
        /// <summary>
        /// An index of -1 means nothing has been recommended yet, so a click matches neither branch
        /// and starts nothing.
        /// </summary>
        int index = -1;
        bool isInstalled = false;

		public GameSelectWindow(Dictionary<string, Texture2D> dicImage, Dictionary<string, SpriteFont> dicFont, Hashtable htEffect)
			: base(dicImage, dicFont, htEffect)
		{
			this.dicImage = dicImage;
			this.dicFont = dicFont;

			HasComboBox = false;
			HasCloseWin = true;

			lblMsg = new Label(dicFont);
			lblMsg.Location = new Vector2(5, 15);

            lblClick = new Label(dicFont);
            lblClick.Location = new Vector2(5, 55);
            lblClick.Text = "Click => ";

			btnExecute = new MainButton(dicImage, dicFont);
			btnExecute.Location = new Vector2(90, 50);
			btnExecute.Text = "Download";
            btnExecute.MouseClick += new MouseEventHandler(BtnExecute_MouseClick);

			Controls.Add(lblMsg);
            Controls.Add(lblClick);
			Controls.Add(btnExecute);
		}

        void BtnExecute_MouseClick(object sender, MouseEventArgs e)
        {
            string baseDir = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + @"\Altabsoft\";
            string dir = string.Empty;
            string file = string.Empty;
            // Index 0 and index 1 each launch the game's own executable when installed; otherwise
            // they start a downloader with an argument string naming the setup files and a
            // download location.
            if (index == 0)
            {
                if (isInstalled)
                {
                    dir = baseDir + @"Bingo\";
                    file = dir + "Bingo.exe";
                    System.Diagnostics.Process.Start(file);
                }
                else
                {
                    dir = baseDir + @"Holdem\";
                    file = dir + "GameDownloader.exe";
					System.Diagnostics.Process.Start(file, "Bingo$Bingo$Bingo_setup.zip$Bingo_setup.msi$http://cylaro.com/Full/");
                }
            }
            else if (index == 1)
            {
                if (isInstalled)
                {
                    dir = baseDir + @"Holdem\";
                    file = dir + "Holdem.exe";
                    System.Diagnostics.Process.Start(file);
                }
                else
                {
                    dir = baseDir + @"Bingo\";
                    file = dir + "GameDownloader.exe";
					System.Diagnostics.Process.Start(file, "Holdem$Holdem$Holdem_Setup.zip$Holdem_Setup.msi$http://cylaro.com/Full/");
                }
            }
        }

		/// <summary>
		/// Graphic Resource 를 로드한다.
		/// </summary>
		public override void LoadContent()
		{
			base.LoadContent();
			// The fonts are looked up by key, so "arial20" and "arial16" must exist in the
			// dictionary or the indexer throws.
			lblMsg.Font = dicFont["arial20"];
			lblMsg.Size = new Point((int)lblMsg.Font.MeasureString(lblMsg.Text).X, (int)lblMsg.Font.MeasureString(lblMsg.Text).Y);
            lblClick.Font = dicFont["arial16"];
            lblClick.Size = new Point((int)lblClick.Font.MeasureString(lblClick.Text).X, (int)lblClick.Font.MeasureString(lblClick.Text).Y);

			this.BackColor = Color.Yellow;
		}
		
		/// <summary>
		/// 윈도우 상태를 업데이트 한다.
		/// </summary>
		/// <param name="mouseRect"></param>
		/// <param name="gameTime"></param>
		public override void Update(Rectangle mouseRect, GameTime gameTime)
		{
			base.Update(mouseRect, gameTime);

			// Only a positive DueTime counts down. SetRecommend passes -1, so a recommendation
			// stays up until the window is closed.
			if (base.IsEnabled && DueTime > 0)
			{
				// Milliseconds is only the millisecond part of the frame time, so a 1.2 s frame
				// adds 200.
				time += gameTime.ElapsedGameTime.Milliseconds;

				if (time > DueTime)
				{
					time = 0;
					// After a timeout, DueTime reverts to 3000 and the stored text is cleared
					// without going through Msg, so the label keeps its old text until the next
					// NoticeMsg.
					DueTime = 3000;
					IsEnabled = false;
					this.IsActive = false;
					msg = "";
				}
			}
		}

		public void NoticeMsg(string msg, int dueTime)
        {
            // Enabling first resets the timer, Msg then resizes the window, and DueTime is set
            // last.
            IsEnabled = true;
            Msg = msg;
            DueTime = dueTime;
        }

        public void SetRecommend(int pIndex, bool pIsInstalled)
        {
            index = pIndex;
            isInstalled = pIsInstalled;
            if (pIndex == 0)
            {
                if (pIsInstalled)
                {
                    NoticeMsg("Play Bingo", -1);
                    btnExecute.Text = "Play Bingo";
                }
                else
                {
                    NoticeMsg("Download Bingo", -1);
                    btnExecute.Text = "Download Bingo";
                }
            }
            else if (pIndex == 1)
            {
                if (pIsInstalled)
                {
                    NoticeMsg("Play Texas Holdem", -1);
                    btnExecute.Text = "Play Texas Holdem";
                }
                else
                {
                    NoticeMsg("Download Texas Holdem", -1);
                    btnExecute.Text = "Download Texas Holdem";
                }
            }

            // The image is stretched horizontally by text width over button width times 0.7,
            // measured with the window's Font. Text 200 wide on a 100-wide button gives a scale of
            // 1.4.
            btnExecute.ImageScale = new Vector2(this.Font.MeasureString(btnExecute.Text).X / btnExecute.Size.X * 0.7f, 1);
        }
	}
}
