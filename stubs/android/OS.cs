// Plain stand-in for Android's Bundle, Build and Environment (not the real API), written from how
// the game's code calls them. Settings: BINGO_SERIAL (Build.Serial, default "STANDIN") and
// BINGO_STORAGE (the external storage folder, default <user data folder>/AndroidBingo/storage).
using System.IO;

namespace Android.OS
{
    public class Bundle
    {
    }

    public enum BuildVersionCodes
    {
        Kitkat = 19,
        Lollipop = 21,
    }

    public static class Build
    {
        /// <summary>The device serial: env BINGO_SERIAL, "STANDIN" by default.</summary>
        public static string Serial =>
            string.IsNullOrEmpty(System.Environment.GetEnvironmentVariable("BINGO_SERIAL"))
                ? "STANDIN"
                : System.Environment.GetEnvironmentVariable("BINGO_SERIAL");

        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Kitkat;
        }
    }

    public static class Environment
    {
        public const string DirectoryDownloads = "Download";

        /// <summary>
        /// The storage folder (env BINGO_STORAGE, else AndroidBingo/storage under the user's local
        /// data folder, or under the temp folder if there is none), with its Download folder made.
        /// </summary>
        public static Java.IO.File ExternalStorageDirectory
        {
            get
            {
                string path = System.Environment.GetEnvironmentVariable("BINGO_STORAGE");
                if (string.IsNullOrEmpty(path))
                {
                    string dataFolder = System.Environment.GetFolderPath(
                        System.Environment.SpecialFolder.LocalApplicationData);
                    if (string.IsNullOrEmpty(dataFolder))
                    {
                        dataFolder = Path.GetTempPath();
                    }
                    path = Path.Combine(dataFolder, "AndroidBingo", "storage");
                }
                Directory.CreateDirectory(Path.Combine(path, DirectoryDownloads));
                return new Java.IO.File(path);
            }
        }
    }
}
