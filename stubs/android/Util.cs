// Plain stand-in for Android's Log, DisplayMetrics and Resources (not the real API), written
// from how the game's code calls them. Setting: BINGO_SCREEN ("<width>x<height>", e.g. 1280x720)
// is the device's display size in pixels, 1024x600 by default.
using System;

namespace Android.Util
{
    public static class Log
    {
        public static int Info(string tag, string msg)
        {
            Console.Error.WriteLine("I/" + tag + ": " + msg);
            return 0;
        }

        public static int Error(string tag, string msg)
        {
            Console.Error.WriteLine("E/" + tag + ": " + msg);
            return 0;
        }
    }

    public class DisplayMetrics
    {
        public int WidthPixels { get; set; }
        public int HeightPixels { get; set; }
    }
}

namespace Android.Content.Res
{
    public class Resources
    {
        private Android.Util.DisplayMetrics displayMetrics;

        /// <summary>The display size from env BINGO_SCREEN ("1280x720"), 1024x600 by default.</summary>
        public Android.Util.DisplayMetrics DisplayMetrics
        {
            get
            {
                if (displayMetrics == null)
                {
                    int width = 1024;
                    int height = 600;
                    string setting = Environment.GetEnvironmentVariable("BINGO_SCREEN");
                    if (!string.IsNullOrWhiteSpace(setting))
                    {
                        string[] parts = setting.Trim().ToLowerInvariant().Split('x');
                        if (parts.Length == 2 && int.TryParse(parts[0], out int w) && int.TryParse(parts[1], out int h)
                            && w > 0 && h > 0)
                        {
                            width = w;
                            height = h;
                        }
                        else
                        {
                            Console.Error.WriteLine("BINGO_SCREEN: expected <width>x<height>, got \"" + setting
                                + "\"; using 1024x600");
                        }
                    }
                    displayMetrics = new Android.Util.DisplayMetrics { WidthPixels = width, HeightPixels = height };
                }
                return displayMetrics;
            }
        }
    }
}
