using System.Collections.Generic;
using AndroidBingo.Controls;
using AndroidBingo.UI;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace AndroidBingo
{
	class SelectWindow : Window
	{
		System.Threading.Timer timer1;
		bool isEnabled;
		public bool IsEnabled
		{
			get
			{
				return this.isEnabled;
			}
			set
			{
				this.isEnabled = value;
				if (!isEnabled)
				{
					// A period of -1 stops the timer. Entries are reset to their default colour so
					// none stays stuck in its blink colour. Blink holds the same lock, so a blink
					// already running ends first, and a later one sees the window disabled.
					timer1.Change(-1,-1);
					lock (timer1)
					{
						for (int i = 0; i < servEntryList.Count; i++)
						{
							if (servEntryList[i] != null)
								servEntryList[i].SetDefaultColor();
						}
					}
				}
				else
				{
					// Blinking starts after 200 ms and then repeats every 70 ms. Blink runs on a
					// thread-pool thread, not the game loop.
					timer1.Change(200, 70);
				}
			}
		}

		public SelectWindow(Dictionary<string, Texture2D> dicImage, Dictionary<string, SpriteFont> dicFont)
			: base(dicImage, dicFont)
		{
			timer1 = new System.Threading.Timer(Blink);
			HasComboBox = false;
			this.Size = new Point(800, 600);
			// ServerEntry 추가
			for (int i = 0; i < 12; i++)
			{
				ServerEntry servEntry = new ServerEntry(dicImage, dicFont, i);
				servEntry.MouseClick += ServEntry_MouseClick;
				servEntryList.Add(servEntry);
			}
			this.Controls.AddRange(servEntryList);
		}

		void ServEntry_MouseClick(object sender, MouseEventArgs e)
		{
            // The entry's Num, 0 to 11 for the entries created here, is appended to the room
            // request.
            RWConnection.BWrite("enterRoom$" + (sender as ServerEntry).Num, true);
		}

		void Blink(object state)
		{
			// A blink that was already due when the window was disabled does nothing.
			lock (timer1)
			{
				if (!isEnabled)
					return;
				for (int i = 0; i < servEntryList.Count; i++)
				{
					if (servEntryList[i] != null)
						servEntryList[i].Blink(this, null);
				}
			}
		}

		List<ServerEntry> servEntryList = new List<ServerEntry>();

		public void SetServerEntry(List<ServerEntry> servEntryList)
		{
			// Replaces the list and its entries among the children; the new entries send their room
			// request as the first ones do. The lock keeps a running Blink on the list it started with.
			foreach (ServerEntry servEntry in this.servEntryList)
				this.Controls.Remove(servEntry);
			foreach (ServerEntry servEntry in servEntryList)
				servEntry.MouseClick += ServEntry_MouseClick;
			lock (timer1)
				this.servEntryList = servEntryList;
			this.Controls.AddRange(servEntryList);
		}

		public void SetServInfo(int num, decimal bet, int cntUser, int cntUserMax, string jpAmt, bool isJPMode)
		{
			// num indexes the list directly; a value outside it throws
			// ArgumentOutOfRangeException.
			servEntryList[num].IsEnabled = true;
			servEntryList[num].UpdateInfo(bet, cntUser, cntUserMax, jpAmt, isJPMode);
		}
	}
}
