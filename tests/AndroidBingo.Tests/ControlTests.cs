using System.Collections.Generic;
using AndroidBingo.Controls;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace AndroidBingo.Tests
{
    /// <summary>
    /// The controls every window is made of: placing children, sliders and the text box's keys.
    /// </summary>
    public class ControlTests
    {
        [Fact]
        public void AChildInsertedBeforeAnotherIsPlacedByItsParentAndTheOtherStays()
        {
            var parent = new GamePanel { Location = new Vector2(100, 50) };
            var first = new GamePanel { Location = new Vector2(10, 10) };
            parent.Controls.Add(first);
            var inserted = new GamePanel { Location = new Vector2(20, 20) };
            parent.Controls.Insert(0, inserted);
            Assert.Equal(new Vector2(110, 60), first.Pos);
            Assert.Equal(new Vector2(120, 70), inserted.Pos);
        }

        [Fact]
        public void AVerticalSliderPutsItsThumbAlongItsHeightAndKeepsItAtMinOrAbove()
        {
            var slider = new Slider(new Dictionary<string, Texture2D>()) { IsVertical = true, Size = new Point(10, 200) };
            slider.SetMinMax(20, 100);
            slider.SetThumbLoc(50);
            Assert.Equal(50m, slider.ThumbLocOnTrack);
            slider.SetThumbLoc(10);
            Assert.Equal(20m, slider.ThumbLocOnTrack);
        }

        [Fact]
        public void MultiLineTextBoxArrowKeysKeepTheCursorWithinTheText()
        {
            using (var host = new GameHost(withServer: false))
            {
                host.OnGame(() =>
                {
                    var box = new TextBox(GameHost.Get<Dictionary<string, Texture2D>>(host.Game, "dicImage"), GameHost.Get<Dictionary<string, SpriteFont>>(host.Game, "dicFont"), "arial10") { IsMultiLine = true };
                    box.LoadContent();
                    // The cursor at the end: Down on the last row stays there.
                    box.SetTypedText("abcdefghijklmnopqrstu");
                    var rows = GameHost.Get<List<string>>(box, "dispRowList");
                    Assert.True(rows.Count > 1);
                    box.SpecialKey = (int)Keys.Down;
                    Assert.Equal(rows.Count - 1, GameHost.Get<Point>(box, "dispCursorPos").Y);

                    // Right to after the first letter of row 1, Left to its start, Up to the start
                    // of row 0, then Left: the cursor is at the start of the text.
                    box.SpecialKey = (int)Keys.Home;
                    for (int i = 0; i < rows[0].Length + 2; i++)
                        box.SpecialKey = (int)Keys.Right;
                    Assert.Equal(rows[0].Length + 1, GameHost.Get<int>(box, "cursorPos"));
                    box.SpecialKey = (int)Keys.Left;
                    box.SpecialKey = (int)Keys.Up;
                    box.SpecialKey = (int)Keys.Left;
                    Assert.Equal(0, GameHost.Get<int>(box, "cursorPos"));
                });
            }
        }
    }
}
