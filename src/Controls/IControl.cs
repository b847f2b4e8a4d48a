/*
 * Declares the common contract for UI elements: a name, a parent link for nesting, position,
 * bounds and size, caption text, image, background colour, and enabled and visible flags.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace AndroidBingo.Controls
{
    interface IControl
    {
        string Name { get; set; }
        IControl Parent { get; set; }
        Vector2 Location { get; set; }
        Rectangle Rect { get; set; }
        Point Size { get; set; }
        string Text { get; set; }
        Texture2D Image { get; set; }

        Color BackColor { get; set; }
        bool IsEnabled { get; set; }

        bool IsVisible { get; set; }
    }
}
