/*
 * Event data holding a single flag, IsFocus, for focus-change handlers.
 */
using System;

namespace AndroidBingo.Controls
{
    class FocusEventArgs : EventArgs
    {
        public bool IsFocus { get; set; }
    }
}
