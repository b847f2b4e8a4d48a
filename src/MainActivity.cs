/*
 * Runs the game as the Android launcher activity and gives it the native Android features it asks
 * for. OnCreate keeps the screen on, records the display size, builds the game, shows its view and
 * subscribes handlers to the game's events for opening web pages, showing message boxes, starting
 * the updater activity and editing text boxes. A text box that asks for input gets a native dialog
 * built on the UI thread, and the typed text is handed back through SetTypedText only when OK is
 * pressed. Pressing the back key twice within one second quits the game.
 */
using System;
using System.Diagnostics;
using System.IO;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input.Touch;
using Android.Content.Res;
using Android.Text;
using AndroidBingo.Controls;
using Microsoft.Xna.Framework.Input;

namespace AndroidBingo 
{
    [Activity(
    Label = "@string/app_name",
    MainLauncher = true,
    Icon = "@drawable/icon"
    )]
    public class MainActivity : AndroidGameActivity
    {
        /// <summary>
        /// Display size in pixels, zero until OnCreate sets it from DisplayMetrics, which happens
        /// before the game object is built.
        /// </summary>
        public static int ScreenWidth;
        public static int ScreenHeight;

        public static bool IsMobile = true;
        public static bool IsAndroid = true;

        //=================================

        public static bool IsTest = false;
        public static bool IsTestAddress = false;
        public static bool SkipEvent = false;

        public static bool IsAutoWallet = false;
        public static bool IsAutoCheck = false;
        public static bool IsAutoStart = false;

        Game1 g;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            this.Window.SetFlags(WindowManagerFlags.KeepScreenOn, WindowManagerFlags.KeepScreenOn);
            ScreenWidth = this.Resources.DisplayMetrics.WidthPixels;
            ScreenHeight = this.Resources.DisplayMetrics.HeightPixels;

            // The game's View comes from its service container. The content view and key handler
            // are set on that View, so back presses reach Activity_KeyPress only through it.
            g = new Game1();
            Game1.OpenWebPage += new Action<string>(OpenWebPage);
            var view = g.Services.GetService(typeof(View)) as View;
            this.SetContentView(view);
            view.KeyPress += new EventHandler<View.KeyEventArgs>(Activity_KeyPress);
            g.UpdateVersion += new Action(() =>
                {
                    // Opens BingoUpdater as a separate activity on top of this one.
                    var intent = new Android.Content.Intent(this, typeof(BingoUpdater));
                    intent.PutExtra("", "");
                    this.StartActivity(intent);
                });

            Game1.OpenMsgBox += new Action<string, int>(MsgBox);
            Game1.OpenMsgBox2 += new Action<string, string>(MsgBox2);
            TextBox.OpenInputDialog += new EventHandler<StateEventArgs>(TextBox_OpenInputDialog);
            // Desktop MonoGame's Run blocks until the game ends, so it comes after the handlers.
            g.Run();
        }

        protected override void OnDestroy()
        {
            // The events are static, so this activity's handlers are taken off again; a recreated
            // activity adds its own in OnCreate.
            Game1.OpenWebPage -= new Action<string>(OpenWebPage);
            Game1.OpenMsgBox -= new Action<string, int>(MsgBox);
            Game1.OpenMsgBox2 -= new Action<string, string>(MsgBox2);
            TextBox.OpenInputDialog -= new EventHandler<StateEventArgs>(TextBox_OpenInputDialog);
            base.OnDestroy();
        }

        private void TextBox_OpenInputDialog(object sender, StateEventArgs e)
        {

            try
            {
                RunOnUiThread(() =>
                {
                    // The cast assumes the event is always raised by a TextBox; its MaxChar, Text
                    // and flags set up the editor.
                    var tbSender = sender as TextBox;
                    EditText et = new EditText(Game.Activity);

                    // The length filter caps typed input at MaxChar characters.
                    et.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(tbSender.MaxChar) });
                    et.Text = tbSender.Text;
                    if (tbSender.IsNumber)
                    {
                        et.InputType = Android.Text.InputTypes.ClassNumber;
                    }
                    if (tbSender.IsPassword)
                    {
                        // This assignment replaces any number class set just above, so a box that
                        // is both number and password ends up a text password.
                        et.InputType = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationPassword;
                    }
                    // Puts the cursor after the existing text so typing appends to it.
                    et.SetSelection(et.Text.Length);
                    et.RequestFocus();

                    AlertDialog dialog = new Android.App.AlertDialog.Builder(Game.Activity).Create();
                    dialog.SetTitle("Text Input");
                    // The title falls back in this order: "Number Input" for number boxes, then
                    // the box's Name, then "Text Input". A named number box still shows "Number
                    // Input".
                    if (tbSender.IsNumber)
                    {
                        dialog.SetTitle("Number Input");
                    }
                    else if (!string.IsNullOrEmpty(tbSender.Name))
                    {
                        dialog.SetTitle(tbSender.Name);
                    }
                    dialog.SetView(et);

                    // Cancel only closes the dialog, so the text box keeps its old text.
                    dialog.SetButton2(Translation.Trans("Cancel"), (s, e2) =>
                    {
                    });
                    dialog.SetButton(Translation.Trans("OK"), (s, e2) =>
                    {
                        // The edited text is passed back only from the OK button.
                        tbSender.SetTypedText(et.Text);
                    });
                    dialog.Show();
                });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Shows a message with a single OK button that just closes the dialog.
        /// </summary>
        private void MsgBox(string msg,int delay) 
        {
            AlertDialog dialog = new Android.App.AlertDialog.Builder(this).Create();
            dialog.SetMessage(msg);
            dialog.SetButton("OK", (s, e) =>
                {
                });
            dialog.Show();
        }
        /// <summary>
        /// Like MsgBox, but the caller chooses the button caption.
        /// </summary>
        private void MsgBox2(string msg, string btnMsg)
        {
            AlertDialog dialog = new Android.App.AlertDialog.Builder(this).Create();
            dialog.SetMessage(msg);
            dialog.SetButton(btnMsg, (s, e) =>
            {
            });
            dialog.Show();
        }
        /// <summary>
        /// Hands the URL to whichever app handles an ActionView intent for it.
        /// </summary>
        public void OpenWebPage(string url)
        {
            Android.Net.Uri uri = Android.Net.Uri.Parse(url);
            Intent intent = new Intent(Intent.ActionView, uri);
            this.StartActivity(intent);
        }
        /// <summary>
        /// Set when the activity object is created, so a back press within one second of that
        /// already counts as the second press.
        /// </summary>
        DateTime backKeyPressedTime = DateTime.Now;
        private void Activity_KeyPress(object sender, View.KeyEventArgs e)
        {
            // Only key-down events count, so each physical press is judged once even though a
            // key-up also arrives.
            if (e.Event.Action == KeyEventActions.Down && e.KeyCode == Keycode.Back)
            {
                // Example: a first press at 0 ms stores its time. A second press at 600 ms
                // satisfies 0 + 1000 > 600 and quits. A second press at 1200 ms fails the test and
                // becomes the new first press.
                if (backKeyPressedTime.AddMilliseconds(1000) > DateTime.Now)
                {
                    g.QuitGame();
                }
                else
                {
                    backKeyPressedTime = DateTime.Now;
                }
            }
        }
    }
}
