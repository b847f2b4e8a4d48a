/*
 * Lets the player pick a language from a combo box of display name and code pairs, then save it.
 * Saving raises Save. If OpenMsgBox has a subscriber, it then shows a bilingual message asking for
 * a restart, disables the window and raises CloseSelectModeWin. The window's own close also raises
 * CloseSelectModeWin. LoadContent scales the whole layout by 1.65, once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AndroidBingo.Controls;

namespace AndroidBingo.UI
{
    class SelectModeWindow : Window
    {
        public event Action<string> OpenMsgBox;
        public event Action CloseSelectModeWin;

        readonly Label lblLang;
        readonly ComboBox cbLang;

        /// <summary>
        /// Reads and writes the code half of the pair ('en' or 'es'), not the display name; the
        /// setter finds the entry by that code.
        /// </summary>
        public string SelectedLang
        {
            get { return this.cbLang.SelectedKeyValue.Value; }
            set { this.cbLang.SetKeyByValue(value); }
        }

        readonly MainButton btnSave;
        public event EventHandler Save;
        protected virtual void OnSave(EventArgs e)
        {
            if (Save != null)
            {
                Save(this, e);
            }
        }

		/// <summary>
		/// Set by the first LoadContent so the scaling there runs only once.
		/// </summary>
		bool isLoaded;

        public SelectModeWindow(Dictionary<string, Texture2D> dicImage, Dictionary<string, SpriteFont> dicFont, Hashtable htEffect)
            : base(dicImage, dicFont, htEffect)
        {
            this.HasComboBox = true;
            this.HasCloseWin = true;
            this.CloseWindow += (s, e) => { if (CloseSelectModeWin != null) CloseSelectModeWin(); };

            #region 언어선택
            lblLang = new Label(dicFont);
            lblLang.Location = new Vector2(10, 50);
            lblLang.Text = Translation.Trans("Language") + " : ";

            List<KeyValuePair<string, string>> langPairList = new List<KeyValuePair<string, string>>() { 
                new KeyValuePair<string, string>("English", "en"),
                new KeyValuePair<string, string>("Español", "es")
			};
            cbLang = new ComboBox(dicImage, dicFont, langPairList);
            cbLang.Location = new Vector2(160, 50);
            // English stays selected until SelectedLang is set.
            cbLang.SelectedKeyValue = new KeyValuePair<string, string>("English", "en");
            #endregion

            btnSave = new MainButton(dicImage, dicFont);
            btnSave.Location = new Vector2(110, 100);
            btnSave.Text = Translation.Trans("Save");
            btnSave.MouseClick += (s, e) =>
            {
                this.OnSave(null);
                // The message, the disabling and CloseSelectModeWin all sit inside this check, so
                // with no subscriber Save still fires but the window stays open.
                if (OpenMsgBox != null)
                {
                    OpenMsgBox("Has been saved.\r\nPlease restart the game to apply setting.\r\n * Quit : double touch the back button.\r\n\r\nSe ha guardado.\r\nPor favor, reinicie el juego para aplicar configuración.\r\n * Salir : doble toque en el botón atrás.\r\n"); IsEnabled = false; if (CloseSelectModeWin != null) CloseSelectModeWin();
                }
            };

            this.Controls.Add(lblLang);
            this.Controls.Add(cbLang);
            this.Controls.Add(btnSave);
        }

		public override void LoadContent()
		{
			// Scaling multiplies positions, so a second pass would compound. cbLang at (160, 50)
			// becomes (264, 82.5) after one pass and would move to about (435.6, 136.1) after
			// another.
			if (!isLoaded)
			{
				isLoaded = true;
				base.LoadContent();
				this.Controls.ForEach(c =>
				{
					c.Zoom = new Vector2(1.65f);
					c.Location *= new Vector2(1.65f);
					// ImageButton children get an extra offset of (20, 7) after being scaled.
					if (c is ImageButton)
					{
						c.Location += new Vector2(20, 7);
					}
				});

				// The ForEach above reaches only direct children, so the combo box's inner Panels
				// and their ElementPanels are scaled here, one level at a time.
				foreach (var control in cbLang.Controls)
				{
					if (control is Panel)
					{
						control.Zoom = new Vector2(1.65f);
						control.Location *= new Vector2(1.65f);

						foreach (var control2 in control.Controls)
						{
							if (control2 is ElementPanel)
							{
								control2.Zoom = new Vector2(1.65f);
								control2.Location *= new Vector2(1.65f);
							}
						}
					}
				}

				this.Zoom = new Vector2(1.65f);
				this.Size = new Point(300, 150);
			}
		}
    }
}
