// Plain stand-in for Android's AlertDialog (not the real API), written from how the game's code
// calls it. Show prints the dialog to standard output. A dialog holding an EditText reads one line
// from standard input into it and presses the positive button (the negative one at end of input);
// the reading and the press happen on the stand-in UI thread.
using System;
using Android.Content;
using Android.Text;
using Android.Views;
using Android.Widget;

namespace Android.Content
{
    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        /// <summary>-1 for the positive button, -2 for the negative one.</summary>
        public int Which { get; }
    }
}

namespace Android.App
{
    public class AlertDialog
    {
        private string title;
        private string message;
        private View view;
        private string positiveText;
        private string negativeText;
        private EventHandler<DialogClickEventArgs> positiveHandler;
        private EventHandler<DialogClickEventArgs> negativeHandler;

        private AlertDialog()
        {
        }

        public void SetTitle(string title)
        {
            this.title = title;
        }

        public void SetMessage(string message)
        {
            this.message = message;
        }

        public void SetView(View view)
        {
            this.view = view;
        }

        /// <summary>The positive button.</summary>
        public void SetButton(string text, EventHandler<DialogClickEventArgs> handler)
        {
            positiveText = text;
            positiveHandler = handler;
        }

        /// <summary>The negative button.</summary>
        public void SetButton2(string text, EventHandler<DialogClickEventArgs> handler)
        {
            negativeText = text;
            negativeHandler = handler;
        }

        public void Show()
        {
            string buttons = "";
            if (positiveText != null)
            {
                buttons += "[" + positiveText + "]";
            }
            if (negativeText != null)
            {
                buttons += (buttons.Length > 0 ? " " : "") + "[" + negativeText + "]";
            }
            string text = "[Dialog]" + (string.IsNullOrEmpty(title) ? "" : " " + title);
            if (message != null)
            {
                text += Environment.NewLine + message;
            }
            if (buttons.Length > 0)
            {
                text += Environment.NewLine + buttons;
            }
            Console.WriteLine(text);

            if (view is EditText editText)
            {
                Activity.PostToUiThread(() => ReadInto(editText));
            }
        }

        private void ReadInto(EditText editText)
        {
            string line = Console.ReadLine();
            if (line == null)
            {
                negativeHandler?.Invoke(this, new DialogClickEventArgs(-2));
                return;
            }
            editText.Text = line;
            positiveHandler?.Invoke(this, new DialogClickEventArgs(-1));
        }

        public class Builder
        {
            public Builder(Context context)
            {
            }

            public AlertDialog Create()
            {
                return new AlertDialog();
            }
        }
    }
}
