/*
 * A text button built around a child Label, sized to the label's width plus 10 and to the label's
 * height. Hover turns the text red, a press turns it dark red, and leaving restores the color last
 * set through FontColor. Update and Draw pass on to the child controls under a lock on Controls,
 * and Update does so only while the button is enabled. Draw can outline the button in black, and
 * when its parent is an active TabElement it lifts the button 4 pixels and makes it 4 taller, so
 * the bottom edge stays in place.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;

namespace AndroidBingo.Controls
{
    class LabelButton : Button
    {
        private SpriteFont font;
        private float fontSize;

        private string text;
        private Label lblTitle;
        /// <summary>
        /// Color restored on OffCursor; the FontColor setter keeps it equal to the label's color.
        /// </summary>
        private Color fontDefaultColor;

        private Dictionary<string, Texture2D> dicImage;

        /// <summary>
        /// Whether the button draws lifted; it is recomputed on every Draw.
        /// </summary>
        private bool isUp;

        public bool IsVisibleRound { get; set; }

        /// <summary>
        /// Setting this changes both the current text color and the color restored when hover ends.
        /// The getter returns the label's current color, which may be red while the cursor is over
        /// the button.
        /// </summary>
        public Color FontColor
        {
            get
            {
                return lblTitle.FontColor;
            }
            set
            {
                lblTitle.FontColor = value;
                fontDefaultColor = value;
            }
        }

        public SpriteFont Font
        {
            get
            {
                return font;
            }
            set
            {
                font = value;
                if (lblTitle != null)
                {
                    lblTitle.Font = font;
                }
            }
        }

        public float FontSize
        {
            get
            {
                return fontSize;
            }
            set
            {
                fontSize = value;
                if (lblTitle != null)
                {
                    lblTitle.FontSize = fontSize;
                }
            }
        }

        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                text = value;
                if (lblTitle != null)
                {
                    lblTitle.Text = text;
                    // Resizes from the label's current size: a label 60 wide gives a button 70
                    // wide.
                    Size = new Point(lblTitle.Size.X + 10, lblTitle.Size.Y);
                }
            }
        }

        public bool HasShadow
        {
            get
            {
                return lblTitle.HasShadow;
            }
            set
            {
                lblTitle.HasShadow = value;
            }
        }

        public LabelButton(Dictionary<string, Texture2D> dicImage, Dictionary<string, SpriteFont> dicFont)
        {
            this.dicImage = dicImage;

            lblTitle = new Label(dicFont);
            // With the label at x 5 and the button 10 wider than the label, the text has 5 pixels
            // on each side.
            lblTitle.Location = new Vector2(5, 0);
            lblTitle.FontColor = Color.Black;

            fontDefaultColor = Color.Black;

            Controls.Add(lblTitle);

            // Fully transparent, so the background quad drawn last in Draw shows nothing until
            // BackColor is changed.
            BackColor = new Color(0, 0, 0, 0);

            KeyPress += LBtn_KeyPress;
            OnCursor += LBtn_OnCursor;
            OffCursor += LBtn_OffCursor;
        }

        private void LBtn_OffCursor(object sender, MouseEventArgs e)
        {
            lblTitle.FontColor = fontDefaultColor;
        }

        private void LBtn_OnCursor(object sender, MouseEventArgs e)
        {
            lblTitle.FontColor = Color.Red;
        }

        private void LBtn_KeyPress(object sender, MouseEventArgs e)
        {
            lblTitle.FontColor = Color.DarkRed;
        }

        public override void LoadContent()
        {
            base.LoadContent();

            Image = dicImage["unit"];

            // Size is set again after the base load, from the label's size at that point.
            Size = new Point(lblTitle.Size.X + 10, lblTitle.Size.Y);
        }

        public override void Update(Rectangle mouseRect, GameTime gameTime)
        {
            base.Update(mouseRect, gameTime);

            if (IsEnabled)
            {
                lock (Controls)
                {
                    foreach (var c in Controls)
                    {
                        c.Update(mouseRect, gameTime);
                    }
                }
            }
        }

        public override void Draw(SpriteBatch sp)
        {
            base.Draw(sp);

            if (IsVisible)
            {
                lock (Controls)
                {
                    foreach (var c in Controls)
                    {
                        c.Draw(sp);
                    }
                }

                // Without the outline the button is never raised.
                isUp = false;
                if (IsVisibleRound)
                {
                    // Only a TabElement parent can lift the button, and only while its tab is
                    // active.
                    if (Parent != null)
                    {
                        if (Parent is TabElement)
                        {
                            isUp = ((TabElement)Parent).IsTabActive;
                        }
                    }
                    // Top edge: Size.X wide and 2 high, lifted along with the button.
                    sp.Draw(
                        Image,
                        Pos + (isUp ? new Vector2(0, -4) : Vector2.Zero),
                        null,
                        Color.Black,
                        0f,
                        Center,
                        new Vector2(Size.X, 2),
                        SpriteEffects.None,
                        Level / 1000f + Priority + 0.082f);

                    // Left edge, made 4 longer when lifted so it still reaches the bottom edge,
                    // which does not move.
                    sp.Draw(
                        Image,
                        Pos + (isUp ? new Vector2(0, -4) : Vector2.Zero),
                        null,
                        Color.Black,
                        0f,
                        Center,
                        new Vector2(2, Size.Y) + (isUp ? new Vector2(0, 4) : Vector2.Zero),
                        SpriteEffects.None,
                        Level / 1000f + Priority + 0.082f);

                    // The bottom edge never moves, and it is 2 wider so it covers the corner where
                    // it meets the right edge.
                    sp.Draw(
                        Image,
                        new Vector2(Pos.X, Pos.Y + Size.Y),
                        null,
                        Color.Black,
                        0,
                        Center,
                        new Vector2(Size.X + 2, 2),
                        SpriteEffects.None,
                        Level / 1000f + Priority + 0.082f);

                    // Right edge at Pos.X + Size.X, lengthened like the left edge when lifted.
                    sp.Draw(
                        Image,
                        new Vector2(Pos.X + Size.X + 0, Pos.Y) + (isUp ? new Vector2(0, -4) : Vector2.Zero),
                        null,
                        Color.Black,
                        0,
                        Center,
                        new Vector2(2, Size.Y + 2) + (isUp ? new Vector2(0, 4) : Vector2.Zero),
                        SpriteEffects.None,
                        Level / 1000f + Priority + 0.082f);
                }

                // Background at offset 0.081, one step below the outline's 0.082. When lifted, a
                // 70 x 20 button draws from Pos.Y - 4 with height 24.
                sp.Draw(
                    Image,
                    Pos + (isUp ? new Vector2(0, -4) : Vector2.Zero),
                    null,
                    BackColor,
                    0f,
                    Vector2.Zero,
                    new Vector2(Size.X, Size.Y) + (isUp ? new Vector2(0, 4) : Vector2.Zero),
                    SpriteEffects.None,
                    Level / 1000f + Priority + 0.081f);
            }
        }
    }
}
