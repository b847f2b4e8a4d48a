/*
 * Downloads an update package over HTTP into the Downloads folder under external storage, then
 * hands the saved file to the system package installer. The work runs on a background thread that
 * reads the response in 1 KB chunks and posts each progress change to the UI thread through
 * RunOnUiThread. A failure anywhere in the download shows its message on screen instead of
 * starting the installer. The same final step runs after both outcomes.
 */
using System;
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Util;
using Android.Widget;
using Java.IO;
using System.IO;
using Java.Net;
using System.Threading;
using Android.Views;

namespace AndroidBingo
{
    [Activity(Label = "AndroidBingo", MainLauncher = true, Icon = "@drawable/icon", Theme = "@style/MyTheme")]
    public class BingoUpdater : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.UpdateLayout);

            ProgressBar pBar1 = FindViewById<ProgressBar>(Resource.Id.progressBar1);
            TextView tv = FindViewById<TextView>(Resource.Id.TextView01);
            TextView test = FindViewById<TextView>(Resource.Id.TextView02);
            test.Text = "";
            tv.Text = "Downloading...";
            // The network and file work run on this thread; inside the read loop, views are
            // changed only through RunOnUiThread.
            new Thread(() =>
                {
                    try
                    {
                        try
                        {

                            Game1.NewVersion.Remove(Game1.NewVersion.Length - 1);
                            // The file name is appended straight onto Game1.UpdateUrl, so that
                            // value must already end with the separator that comes before the file
                            // name.
                            var myURL = new URL(Game1.UpdateUrl + "com.elrotix.bingo.apk");
                            var myConnection = (HttpURLConnection)myURL.OpenConnection();

                            var pathToSaveApk = Android.OS.Environment.ExternalStorageDirectory;
                            // The same full path is used again to build the install intent, so the
                            // installer opens exactly the file written here.
                            var apkStorageFullPath = Path.Combine(pathToSaveApk.Path, Android.OS.Environment.DirectoryDownloads, "com.elrotix.bingo.apk");

                            var file = new Java.IO.File(apkStorageFullPath);
                            var output = new Java.IO.FileOutputStream(file);

                            Log.Info("DOWNLOAD", "saving...");//saving...

                            var stream = myConnection.InputStream;
                            // ContentLength is the size the server declares, in bytes; it becomes
                            // both the progress bar maximum and the total shown in the text.
                            int totalSize = myConnection.ContentLength;

                            pBar1.Progress = 0;
                            pBar1.Max = totalSize;

                            // The unit is picked once from the total. For example, 3,500,000 bytes
                            // becomes 3417 at order 1 and then 3 at order 2, so the unit is MB.
                            // The loop stops at GB even for larger totals.
                            string[] sizes = { "B", "KB", "MB", "GB" };
                            int order = 0;
                            int scaledSize = totalSize;
                            while (scaledSize >= 1024 && order + 1 < sizes.Length)
                            {
                                order++;
                                scaledSize = scaledSize / 1024;
                            }


                            int downloadedSize = 0;
                            byte[] buffer = new byte[1024];
                            int readSize = 0;
                            // Read can fill fewer than 1024 bytes, so only readSize bytes are
                            // written and counted. The loop ends at the first non-positive count,
                            // which marks the end of the stream.
                            while ((readSize = stream.Read(buffer, 0, buffer.Length)) > 0)
                            {
                                output.Write(buffer, 0, readSize);
                                downloadedSize += readSize;
                                // The lambda captures the downloadedSize variable itself, so when
                                // it runs it shows the value at that moment, which may be ahead of
                                // the chunk that queued it.
                                RunOnUiThread(() =>
                                    {
                                        pBar1.Progress = downloadedSize;
                                        // Both figures are divided by 1024 raised to the order
                                        // picked above. At order 2, 1,048,576 bytes shows as "1
                                        // MB" and a 3,500,000-byte total as "3.34 MB", because the
                                        // 0.## format drops trailing zeros.
                                        tv.Text = "Downloading... " + String.Format("{0:0.##} {1}", downloadedSize / Math.Pow(1024, order), sizes[order]) + " / " + String.Format("{0:0.##} {1}", totalSize / Math.Pow(1024, order), sizes[order]);
                                        Log.Error("DOWNLOAD", "saving...");
                                    });
                            }

                            // The output is closed before the installer starts, so the file on
                            // disk is complete when the installer opens it.
                            output.Close();
                            Log.Error("DOWNLOAD", "end");

                            // Common command to prompt the user to install an APK. Note the extra flag set

                            Log.Error("DOWNLOAD", "InstallAPK Method Called");
                            Intent intent = new Intent(Intent.ActionView);
                            // The package-archive MIME type makes ActionView open the saved file
                            // in the package installer.
                            intent.SetDataAndType(Android.Net.Uri.FromFile(new Java.IO.File(apkStorageFullPath)), "application/vnd.android.package-archive");
                            intent.SetFlags(ActivityFlags.NewTask);
                            this.StartActivity(intent);
                        }
                        catch (Exception ex)
                        {
                            // The screen says why no update is installed.
                            RunOnUiThread(() => tv.Text = "Download failed: " + ex.Message);
                        }
                    }
                    finally
                    {
                        // This runs after both the install request and a caught failure.
                        System.Diagnostics.Process.GetCurrentProcess().CloseMainWindow();
                    }

                }).Start();

        }

    }
}
