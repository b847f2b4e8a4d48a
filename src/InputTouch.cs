/*
 * Holds two public static touch flags, pressed and released, which other code assigns and the two
 * getters simply return unchanged.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
namespace AndroidBingo
{
    class InputTouch
    {
        public static bool IsPressed = false;
        public static bool IsReleased = false;
        public static bool GetTouchPressed()
        {
            return IsPressed;
        }
        public static bool GetTouchReleased()
        {
            return IsReleased;
        }
    }
}
