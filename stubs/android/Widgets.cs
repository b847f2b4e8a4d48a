// Plain stand-in for Android's TextView, EditText and ProgressBar (not the real API), written from
// how the game's code calls them: plain holders of their values.
using System;
using Android.Content;
using Android.Text;
using Android.Views;

namespace Android.Widget
{
    public class TextView : View
    {
        private string text = "";

        public TextView(Context context) : base(context)
        {
        }

        /// <summary>The text; the input filters apply to what is set.</summary>
        public string Text
        {
            get => text;
            set
            {
                string newText = value ?? "";
                foreach (IInputFilter filter in filters)
                {
                    newText = filter.Filter(newText);
                }
                text = newText;
            }
        }

        private IInputFilter[] filters = Array.Empty<IInputFilter>();

        public void SetFilters(IInputFilter[] filters)
        {
            this.filters = filters ?? Array.Empty<IInputFilter>();
        }

        public InputTypes InputType { get; set; }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }

        public int SelectionStart { get; private set; }

        public void SetSelection(int index)
        {
            SelectionStart = index;
        }
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context)
        {
        }

        public int Progress { get; set; }
        public int Max { get; set; } = 100;
    }
}
