/*
 * Holds one selectable server entry: a panel with a title label plus the name, host, port and list
 * position that the selection window reads when the entry is clicked.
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
	class ServerInfoPnl : Panel
	{
		readonly Label lblTitle;
        Dictionary<string, SpriteFont> dicFont;

		public string ServerName { get; set; }
		public int Order { get; set; }
		public string ServerHost { get; set; }
		public int Port { get; set; }

		public ServerInfoPnl(Dictionary<string, Texture2D> dicImage, Dictionary<String, SpriteFont> dicFont, int order, string pName, string pTitle)
			: base(dicImage, dicFont)
		{
			this.Order = order;
            this.dicFont = dicFont;
			this.ServerName = pName;
			lblTitle = new Label(dicFont);
			lblTitle.Location = new Vector2(5, 5);
			lblTitle.Text = pTitle;

			this.Controls.Add(lblTitle);

			Size = new Point(400, 80);
			
			this.DefaultBackColor = Color.LemonChiffon;
			this.OnCursorBackColor = Color.AliceBlue;
		}

		public override void LoadContent()
		{
			base.LoadContent();
			// The font comes from the shared dictionary, and the key must exist or the indexer
			// throws.
			lblTitle.Font = dicFont["arial20"];
		}

		public void SetBackColor()
		{
			// Even positions get LightSlateGray and odd ones LightGray, striping the list and
			// replacing the LemonChiffon set in the constructor.
			DefaultBackColor = Order % 2 == 0 ? Color.LightSlateGray : Color.LightGray;
		}
	}
}
