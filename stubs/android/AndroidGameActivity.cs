// Plain stand-in for MonoGame's Android layer (not the real API): AndroidGameActivity and the static
// Game.Activity property, written from how the game's code calls them.
using Android.OS;

namespace Microsoft.Xna.Framework
{
    public class AndroidGameActivity : global::Android.App.Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            Game.Activity = this;
        }
    }

    public static class GameActivityExtensions
    {
        private static global::Android.App.Activity activity;

        extension(Game)
        {
            /// <summary>The activity hosting the game; set by AndroidGameActivity.OnCreate.</summary>
            public static global::Android.App.Activity Activity
            {
                get => activity;
                set => activity = value;
            }
        }
    }
}
