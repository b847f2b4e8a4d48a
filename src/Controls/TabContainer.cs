/*
 * Hosts a set of TabElement pages, lays their header buttons out in a row and switches which page
 * is enabled. Tabs are added with AddTab and then numbered and positioned with SetTabLoc.
 * LoadContent leaves only the tab with Order 0 enabled. Clicking a header later goes through
 * TabElement.SetTabActive, which calls back into SetElementsDisabled.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace AndroidBingo.Controls {
    class TabContainer : Control {
        Dictionary<string, Texture2D> dicImage;
        Dictionary<string, SpriteFont> dicFont;

        Vector2 prevEndPointTabLoc;

        /// <summary>
        /// Every ElementPanel child, which includes each TabElement, is resized to 5 pixels less
        /// than the container in both directions.
        /// </summary>
        public new Point Size { 
            get { return base.Size; } 
            set{
                base.Size = value;

                lock (Controls)
                    foreach (Control control in Controls)
                    {
                        if (control is ElementPanel)
                        {
                            control.Size = new Point(Size.X - 5, Size.Y - 5);
                        }
                    }
            } 
        }

        List<TabElement> elementList = new List<TabElement>();

        public TabContainer(Dictionary<string, Texture2D> dicImage, Dictionary<string, SpriteFont> dicFont) {
            this.dicImage = dicImage;
            this.dicFont = dicFont;
            IsFront = true;
        }

        /// <summary>
        /// The tab goes into both elementList and Controls. The list is used to switch tabs on and
        /// off, and Controls to update, draw and lay them out.
        /// </summary>
        public void AddTab(TabElement tElement) {
            elementList.Add(tElement);
            lock (Controls)
                Controls.Add(tElement);
        }

        /// <summary>
        /// Passing null disables every tab.
        /// </summary>
        public void SetElementsDisabled(TabElement sender) {
            foreach (TabElement element in elementList) {
                if(element != sender)
                    element.SetTabEnabled(false);
            }
        }

        /// <summary>
        /// The tab is matched on Order, so the numbering from SetTabLoc or from the constructor
        /// decides which tab is picked.
        /// </summary>
        public void SetTabActive(int order)
        {
            lock (Controls)
                (Controls.Find(c => c is TabElement && (c as TabElement).Order == order) as TabElement).SetTabActive();
        }

        public override void LoadContent() {
            lock (Controls)
                foreach (Control control in Controls) {
                    control.LoadContent();
                }
            // After every tab is disabled, only the one whose Order is 0 is switched back on.
            SetElementsDisabled(null);
            
            foreach (TabElement element in elementList) {
                if (element.Order == 0)
                    element.SetTabEnabled(true);
                else
                    element.SetTabEnabled(false);
            }
        }

        /// <summary>
        /// Order follows each tab's position in Controls, and each header is placed where the
        /// previous one ended. With header widths 60 and 80 and a start at X 0, the tabs go to X 0
        /// and 60, and the field ends at X 140.
        /// </summary>
        public void SetTabLoc() {
            lock (Controls)
            {
                int order = 0;
                foreach (Control control in Controls)
                {
                    if (control is TabElement)
                    {
                        TabElement tabE = control as TabElement;
                        tabE.Order = order;
                        order++;
                        tabE.TabLoc = new Vector2(prevEndPointTabLoc.X, prevEndPointTabLoc.Y);
                        prevEndPointTabLoc = new Vector2(tabE.TabLoc.X + tabE.TabSize.X, tabE.TabLoc.Y);
                    }
                }
            }
        }

        /// <summary>
        /// Children are updated only while the container is enabled and in front.
        /// </summary>
        public override void Update(Rectangle mouseRect, GameTime gameTime) {
            if (IsEnabled && IsFront)
            {
                lock (Controls)
                {
                    foreach (Control control in Controls)
                        control.Update(mouseRect, gameTime);
                }
            }
        }

        public override void Draw(SpriteBatch sp) {
            if (IsEnabled) {
                lock (Controls)
                {
                    foreach (Control control in Controls)
                        control.Draw(sp);
                }
            }
        }
    }
}
