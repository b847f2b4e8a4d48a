// Plain stand-in for Android's Uri (not the real API), written from how the game's code calls it:
// it keeps the address as text.
namespace Android.Net
{
    public class Uri
    {
        private readonly string text;

        private Uri(string text)
        {
            this.text = text;
        }

        public static Uri Parse(string uriString)
        {
            return new Uri(uriString);
        }

        /// <summary>A file:// address of the file's absolute path.</summary>
        public static Uri FromFile(Java.IO.File file)
        {
            return new Uri(new System.Uri(System.IO.Path.GetFullPath(file.Path)).AbsoluteUri);
        }

        public override string ToString()
        {
            return text;
        }
    }
}
