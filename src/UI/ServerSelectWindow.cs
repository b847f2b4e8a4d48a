/*
 * Lists servers for the player to pick from. Each AddServerList call builds a ServerInfoPnl,
 * stacks it below a 30-pixel title strip by its order, and grows the window to fit. Clicking a
 * panel, or the one-time automatic pick of the order-0 panel when IsNoSelect is set, copies that
 * panel's name, host and port into UserInfo, then closes and disables the window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
	class ServerSelectWindow : Window
	{
		Dictionary<string, Texture2D> dicImage;
        Dictionary<String, SpriteFont> dicFont;
        public bool IsNoSelect { get; set; }
        bool isConnected = false;

		public ServerSelectWindow(Dictionary<string, Texture2D> dicImage, Dictionary<String, SpriteFont> dicFont) : base(dicImage, dicFont)
		{
			this.HasComboBox = true;
			this.dicImage = dicImage;
            this.dicFont = dicFont;
		}

		public override void LoadContent()
		{
			base.LoadContent();

			Text = Translation.Trans("Select Server");
			Size = new Point(400, 30);
		}

		public void AddServerList(string pName, string pTitle, string serverHost, int port, int order)
		{
            // Any exception while building or adding the panel is swallowed, so the caller gets no
            // sign of it.
            try
            {
                ServerInfoPnl panel = SetSiPnl(order, pName, pTitle, serverHost, port);

                this.Controls.Add(panel);
                // The height assumes orders arrive from 0 without gaps: order 2 with 80-pixel
                // panels gives 30 + 80 * 3 = 270.
                Size = new Point(Size.X, 30 + panel.Size.Y * (order + 1));
                panel.SetBackColor();
            }
            catch (Exception)
            {
            }
		}

		private ServerInfoPnl SetSiPnl(int order, string pName, string pTitle, string serverHost, int port)
		{
			ServerInfoPnl pnl = new ServerInfoPnl(dicImage, dicFont, order, pName, pTitle);
			pnl.LoadContent();
			pnl.ServerHost = serverHost;
			pnl.Port = port;
			pnl.Location = new Vector2(0, 30 + order * pnl.OriginSize.Y);
			pnl.Priority = 0.3f;
			pnl.MouseClick += new MouseEventHandler((object s, AndroidBingo.Controls.MouseEventArgs e) =>
				{
					UserInfo.ServerName = (s as ServerInfoPnl).ServerName;
					UserInfo.ServerHost = (s as ServerInfoPnl).ServerHost;
					UserInfo.Port = (s as ServerInfoPnl).Port;
					OnCloseWindow(null);
					this.IsEnabled = false;
				});

			return pnl;
		}

        public void ConnectDefaultServer()
        {
            // Only the panel with Order 0 counts; if there is none, UserInfo is untouched and the
            // window stays open.
            ServerInfoPnl pnl = Controls.FirstOrDefault(c => c is ServerInfoPnl && ((c as ServerInfoPnl).Order == 0)) as ServerInfoPnl;
			if (pnl != null)
			{
				UserInfo.ServerName = pnl.ServerName;
				UserInfo.ServerHost = pnl.ServerHost;
				UserInfo.Port = pnl.Port;
				OnCloseWindow(null);
				this.IsEnabled = false;
			}
        }

        public override void Update(Rectangle mouseRect, GameTime gameTime)
        {
            if (IsNoSelect && !isConnected)
            {
                // The flag is set before the attempt, so the automatic pick runs once per window
                // even if no order-0 panel existed yet.
                isConnected = true;
                ConnectDefaultServer();
            }
            base.Update(mouseRect, gameTime);
        }
	}
}
