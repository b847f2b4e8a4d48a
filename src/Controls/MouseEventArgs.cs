/*
 * Event data for mouse handlers: a Button string, the cursor rectangle and a Scroll amount.
 */
using System;
using Microsoft.Xna.Framework;

namespace AndroidBingo.Controls
{
    class MouseEventArgs : EventArgs
    {
        public string Button { get; set; }
        public Rectangle MouseRect { get; set; }
        public float Scroll { get; set; }
    }
}
