/*
 * A tab page: an ElementPanel with a LabelButton header that the page places at TabLoc and labels
 * with its Text. Clicking the header activates the page, which asks the parent TabContainer to
 * disable the other pages and then moves the scroll thumbs of its scrolling child panels. The page
 * draws its children and a black frame just below the header.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using System.Linq;

namespace AndroidBingo.Controls {
    class TabElement : ElementPanel {
        Vector2 tabLoc;

        LabelButton lBtnTab;//상단의 버튼

        Dictionary<string, SpriteFont> dicFont;

        /// <summary>
        /// The private setter ignores its value, so the size always comes from the header button.
        /// </summary>
        public Point TabSize { get { return lBtnTab.Size; } private set { } }
        public Vector2 TabLoc { 
            get { return tabLoc; }
            set { tabLoc = value; lBtnTab.Location = value; }
        }

        public new string Text {
            get { return base.Text; }
            set { base.Text = value; lBtnTab.Text = Text; }
        }

        public bool IsTabActive { get; set; }
        public TabElement(Dictionary<string, Texture2D> dicImage, Dictionary<string, SpriteFont> dicFont, int order) : base(dicImage, dicFont) {
            this.dicFont = dicFont;
            Order = order;

            lBtnTab = new LabelButton(dicImage, dicFont);
            lBtnTab.IsVisibleRound = true;
            lBtnTab.MouseClick += new MouseEventHandler(LBtnTab_MouseClick);
            Controls.Add(lBtnTab);

            DefaultBackColor = Color.White;
            OnCursorBackColor = Color.White;
        }

        /// <summary>
        /// Content is shifted down 20 pixels so it starts below the header button.
        /// </summary>
        public void AddControl(Control control) {
            control.Location += new Vector2(0, 20);
            lock (Controls)
                Controls.Add(control);
        }

        /// <summary>
        /// Every LabelButton child, including the header, is left alone, so an inactive tab can
        /// still be clicked. YellowGreen marks the active header.
        /// </summary>
        public void SetTabEnabled(bool isEnabled) {
            IsTabActive = isEnabled;
            if (isEnabled)
                lBtnTab.BackColor = Color.YellowGreen;
            else
                lBtnTab.BackColor = Color.White;
            lock (Controls)
                foreach (Control control in Controls) {
                    if (!(control is LabelButton))
                        control.IsEnabled = isEnabled;
                }
        }

        void LBtnTab_MouseClick(object sender, MouseEventArgs e) {
            SetTabActive();
        }

        /// <summary>
        /// Order matters: this page is enabled first, and then the parent, which must be a
        /// TabContainer, disables every other page. Afterwards each child Panel with HasScrollBar
        /// gets ScrollMoveThumb with this page as the sender.
        /// </summary>
        public void SetTabActive() {
            SetTabEnabled(true);
            (Parent as TabContainer).SetElementsDisabled(this);

            lock (Controls) {
                List<Panel> panels = Controls.Where(c => c is Panel && (c as Panel).HasScrollBar).Select(c => c as Panel).ToList();
                foreach (Panel panel in panels) 
                    panel.ScrollMoveThumb(this, null);
            }
        }
        public override void LoadContent() {
            base.LoadContent();
        }

        public override void Draw(SpriteBatch sp){
            if(IsEnabled && IsVisible){
                lock (Controls)
                    foreach (Control control in Controls)
                        control.Draw(sp);

                // The frame starts below the header: a top edge, a left edge, a bottom edge and a
                // right edge 2 pixels longer, each 2 pixels thick and drawn at depth 0.081.
                sp.Draw(Image, Pos + new Vector2(0, lBtnTab.Size.Y), null, Color.Black, 0, Vector2.Zero, new Vector2(Size.X, 2), SpriteEffects.None, Level / 1000f + Priority + 0.081f);
                sp.Draw(Image, Pos + new Vector2(0, lBtnTab.Size.Y), null, Color.Black, 0, Vector2.Zero, new Vector2(2, Size.Y), SpriteEffects.None, Level / 1000f + Priority + 0.081f);
                sp.Draw(Image, new Vector2(Pos.X, Pos.Y + Size.Y + lBtnTab.Size.Y), null, Color.Black, 0, Vector2.Zero, new Vector2(Size.X + 2, 2), SpriteEffects.None, Level / 1000f + Priority + 0.081f);
                sp.Draw(Image, new Vector2(Pos.X + Size.X, Pos.Y + lBtnTab.Size.Y), null, Color.Black, 0, Vector2.Zero, new Vector2(2, Size.Y + 2), SpriteEffects.None, Level / 1000f + Priority + 0.081f);
            }
        }
    }
}
