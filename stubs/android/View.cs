// Plain stand-in for Android's View, KeyEvent, Window and their enums (not the real API), written
// from how the game's code calls them. The game's view hooks the desktop window's keys: the
// device's Back button is the Escape key.
using System;
using Android.Content;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Android.Views
{
    public enum Keycode
    {
        Back = 4,
    }

    public enum KeyEventActions
    {
        Down = 0,
        Up = 1,
    }

    [Flags]
    public enum WindowManagerFlags
    {
        KeepScreenOn = 0x80,
    }

    public class KeyEvent
    {
        public KeyEvent(KeyEventActions action, Keycode code)
        {
            Action = action;
            KeyCode = code;
        }

        public KeyEventActions Action { get; }
        public Keycode KeyCode { get; }
    }

    public class Window
    {
        /// <summary>No-op here.</summary>
        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask)
        {
        }
    }

    public class View
    {
        public View(Context context)
        {
        }

        /// <summary>
        /// The game's view (MonoGame's Android layer registers one in Game.Services). Escape pressed
        /// or released in the game window raises KeyPress with Keycode.Back, Down or Up; the event
        /// is raised on the game loop's thread.
        /// </summary>
        public View(Game game)
        {
            game.Window.KeyDown += (s, e) => OnWindowKey(e.Key, KeyEventActions.Down);
            game.Window.KeyUp += (s, e) => OnWindowKey(e.Key, KeyEventActions.Up);
        }

        public event EventHandler<KeyEventArgs> KeyPress;

        public bool RequestFocus()
        {
            return true;
        }

        private void OnWindowKey(Keys key, KeyEventActions action)
        {
            if (key == Keys.Escape)
            {
                var keyEvent = new KeyEvent(action, Keycode.Back);
                KeyPress?.Invoke(this, new KeyEventArgs(keyEvent));
            }
        }

        public class KeyEventArgs : EventArgs
        {
            public KeyEventArgs(KeyEvent keyEvent)
            {
                Event = keyEvent;
            }

            public KeyEvent Event { get; }
            public Keycode KeyCode => Event.KeyCode;
        }
    }
}
