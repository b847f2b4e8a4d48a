// Plain stand-in for Android's Activity, Context and ActivityAttribute (not the real API), written
// from how the game's code calls them. One stand-in UI thread (a background thread with a queue)
// runs RunOnUiThread work, dialogs' button presses and started activities' OnCreate.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Views;

namespace Android.Content
{
    public class Context
    {
        private Resources resources;

        public Resources Resources => resources ??= new Resources();
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
    }

    public class Activity : Context
    {
        private readonly Dictionary<int, View> views = new Dictionary<int, View>();
        private Window window;
        private View contentView;
        private int contentLayoutId;

        public Window Window => window ??= new Window();

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnDestroy()
        {
        }

        /// <summary>What the device does at launch: calls the activity's OnCreate(null).</summary>
        internal static void Launch(Activity activity)
        {
            activity.OnCreate(null);
        }

        /// <summary>What the device does when a finished activity goes: calls its OnDestroy().</summary>
        internal static void Destroy(Activity activity)
        {
            activity.OnDestroy();
        }

        public void SetContentView(View view)
        {
            contentView = view;
        }

        public void SetContentView(int layoutResId)
        {
            contentLayoutId = layoutResId;
        }

        /// <summary>One view per id, created on first ask and kept.</summary>
        public T FindViewById<T>(int id) where T : View
        {
            lock (views)
            {
                if (!views.TryGetValue(id, out View view))
                {
                    view = (View)Activator.CreateInstance(typeof(T), this);
                    views.Add(id, view);
                }
                return (T)view;
            }
        }

        /// <summary>Runs the action on the stand-in UI thread (at once if already on it).</summary>
        public void RunOnUiThread(Action action)
        {
            if (Thread.CurrentThread == uiThread)
            {
                action();
            }
            else
            {
                PostToUiThread(action);
            }
        }

        /// <summary>
        /// The activity StartActivity created last: the screen in front of the game (e.g. the
        /// update screen), which the stand-in does not draw.
        /// </summary>
        internal static Activity Front { get; private set; }

        public void StartActivity(Intent intent)
        {
            if (intent.ComponentType != null)
            {
                var activity = (Activity)Activator.CreateInstance(intent.ComponentType);
                Front = activity;
                PostToUiThread(() => Launch(activity));
            }
            else if (intent.Action == Intent.ActionView)
            {
                // The browser's / package installer's part: say what would be opened.
                string line = "ActionView " + intent.Data;
                if (intent.DataType != null)
                {
                    line += " " + intent.DataType;
                }
                Console.WriteLine(line);
            }
        }

        // The stand-in UI thread.
        private static readonly BlockingCollection<Action> uiQueue = new BlockingCollection<Action>();
        private static readonly object uiLock = new object();
        private static Thread uiThread;

        /// <summary>Queues the action for the stand-in UI thread, starting that thread on first use.</summary>
        internal static void PostToUiThread(Action action)
        {
            lock (uiLock)
            {
                if (uiThread == null)
                {
                    uiThread = new Thread(RunUiThread) { IsBackground = true, Name = "Android UI stand-in" };
                    uiThread.Start();
                }
            }
            uiQueue.Add(action);
        }

        private static void RunUiThread()
        {
            foreach (Action action in uiQueue.GetConsumingEnumerable())
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine("UI thread: " + ex);
                }
            }
        }
    }
}
