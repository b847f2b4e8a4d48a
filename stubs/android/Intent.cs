// Plain stand-in for Android's Intent and ActivityFlags (not the real API), written from how the
// game's code calls them. Activity.StartActivity acts on it.
using System;
using System.Collections.Generic;

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags
    {
        NewTask = 0x10000000,
    }

    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";

        private readonly Dictionary<string, string> extras = new Dictionary<string, string>();

        /// <summary>An intent naming the activity type to start.</summary>
        public Intent(Context packageContext, Type type)
        {
            ComponentType = type;
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        internal Type ComponentType { get; }
        internal string Action { get; }
        internal Android.Net.Uri Data { get; private set; }
        internal string DataType { get; private set; }
        internal ActivityFlags Flags { get; private set; }

        public Intent PutExtra(string name, string value)
        {
            extras[name] = value;
            return this;
        }

        public Intent SetDataAndType(Android.Net.Uri data, string type)
        {
            Data = data;
            DataType = type;
            return this;
        }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }
    }
}
