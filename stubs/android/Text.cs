// Plain stand-in for Android's input filters and input types (not the real API), written from how
// the game's code calls them.
using System;

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        ClassText = 0x1,
        ClassNumber = 0x2,
        TextVariationPassword = 0x80,
    }

    /// <summary>A filter on a text field's content: given the new text, returns what is kept.</summary>
    public interface IInputFilter
    {
        string Filter(string text);
    }

    /// <summary>Keeps at most Max characters.</summary>
    public class InputFilterLengthFilter : IInputFilter
    {
        public InputFilterLengthFilter(int max)
        {
            Max = max;
        }

        public int Max { get; }

        public string Filter(string text)
        {
            return text.Length > Max ? text.Substring(0, Math.Max(Max, 0)) : text;
        }
    }
}
