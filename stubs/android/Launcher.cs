// Plain stand-in for Android's app launch (not the real API): the program's entry point does what
// the device does when the launcher icon is tapped - create the main activity and call OnCreate(null) -
// and, once the game has ended and the activity is finished, calls its OnDestroy().
using Android.App;

namespace AndroidBingo
{
    internal static class Launcher
    {
        // OnCreate returns when the game ends (desktop Game.Run blocks); then the process exits.
        private static void Main()
        {
            var activity = new MainActivity();
            Activity.Launch(activity);
            Activity.Destroy(activity);
        }
    }
}
