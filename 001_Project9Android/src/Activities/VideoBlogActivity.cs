/*
 * Landscape screen that plays the blog video named by the "BLOGERURL" extra. When online, links
 * containing "http" or "youtube" are handed to the YouTube app and the activity finishes. Any
 * other value is appended to LibraryConstants.IMAGECDNPATH and streamed in a VideoView with a
 * MediaController. When offline, an alert offers wireless settings or a retry, and the retry shows
 * the link in an iframe inside a WebView created on demand. The save, restore and resume overrides
 * act on that WebView only once it exists. The class also carries MediaPlayer helpers: asset
 * playback drawn onto a surface through the ISurfaceHolderCallback methods, and stream playback
 * that toggles on repeat calls.
 */
using System;
using Android.App;
using Android.OS;
using Android.Content;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Widget;
using Android.Graphics;

using System.Threading;
using Java.Lang;
using Android.Media;
using Android.Content.Res;
using Android.Net;
using PCLServiceLib;
using System.Timers;
using Android.Webkit;
using Android.Content.PM;
using Android.Hardware;
using Android.Views;
using Project9Android.Util;


namespace Project9Android.Activities
{
    [Activity(Label = "VideoBlogActivity", Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Landscape, WindowSoftInputMode = Android.Views.SoftInput.StateHidden)]
    public class VideoBlogActivity : BaseActivity, MediaPlayer.IOnPreparedListener, ISurfaceHolderCallback
    {
        /// <summary>
        /// Null until LoadBlogData builds it on the offline-retry path. Every lifecycle override
        /// checks it before use.
        /// </summary>
        private WebView webView;
        /// <summary>
        /// Created with a 100 ms auto-reset interval each time PlayRadioUsingStreamUrl starts a
        /// stream, and stopped when the same call finds the player already playing.
        /// </summary>
        private System.Timers.Timer playAudioTimer;
        /// <summary>
        /// Built with the activity and reused by PlayRadioUsingStreamUrl, which recreates it if it
        /// is null.
        /// </summary>
        private MediaPlayer mediaPlayer = new MediaPlayer();
        /// <summary>
        /// Created fresh by each PlayVideo call and given a drawing surface in SurfaceCreated.
        /// </summary>
        private MediaPlayer player;
        private VideoView videoView;
        private ProgressDialog progressDialog;

        
        /// <summary>
        /// Up finishes and returns true so the base handler does not also process the event. If
        /// handling throws, the exception is reported and the base handler still decides the
        /// result.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                int id = item.ItemId;
                if (id == Android.Resource.Id.Home)
                {
                    Finish();
                    return true;
                }
                return base.OnOptionsItemSelected(item);
            }
            catch (System.Exception e)
            {
                ExceptionHandler.Instance.HandleException(e, this);
            }

            return base.OnOptionsItemSelected(item);
        }

        public override void OnBackPressed()
        {
            try
            {
                base.OnBackPressed();
                if (webView != null)
                {
                    webView.OnResume();
                }
                Finish();
            }
            catch (System.Exception e)
            {
                ExceptionHandler.Instance.HandleException(e, this);
            }
        }

        public override void OnConfigurationChanged(Configuration newConfig)
        {
            try
            {
                base.OnConfigurationChanged(newConfig);
            }
            catch (System.Exception e)
            {
                ExceptionHandler.Instance.HandleException(e, this);
            }
        }

        
        /// <summary>
        /// Stretches the VideoView to at least the display's pixel size, attaches playback controls
        /// and starts streaming the given path. The local videoView shadows the field of the same
        /// name.
        /// </summary>
        public void GetInit(string url)
        {
            try
            {
                var videoView = (VideoView)FindViewById(Resource.Id.VideoView);
                var mediaController = new MediaController(this);

                DisplayMetrics dm = new DisplayMetrics();
                WindowManager.DefaultDisplay.GetMetrics(dm);
                int height = dm.HeightPixels;
                int width = dm.WidthPixels;

                videoView.SetMinimumWidth(width);
                videoView.SetMinimumHeight(height);

                //set up the player
                videoView.SetMediaController(mediaController);

                videoView.SetVideoPath(url);
                videoView.Start();

                Project9Android.Util.Utility.DismissProgressDialogWithOutHeader();
            }
            catch (System.Exception e)
            {
                ExceptionHandler.Instance.HandleException(e, this);
            }
        }

        /// <summary>
        /// The intent is limited to the YouTube package. If that app is missing, StartActivity
        /// throws ActivityNotFoundException, which is caught, so Finish is skipped and the activity
        /// stays open with no message.
        /// </summary>
        public void WatchYoutubeVideo(string id)
        {
            try
            {
                var isParsed = Android.Net.Uri.Parse(id);
                Intent intent = new Intent(Intent.ActionView, isParsed);
                intent.SetPackage("com.google.android.youtube");
                StartActivity(intent);
                Finish();
            }

            catch (ActivityNotFoundException ex)
            {
            }
        }

        public void OnPrepared(MediaPlayer mp)
        {

        }

        /// <summary>
        /// Registers this class for surface callbacks before creating the player, so SurfaceCreated
        /// can attach the display. The asset's start offset and length are passed because an asset
        /// descriptor points into a larger file. Prepare blocks until the player is ready.
        /// </summary>
        public void PlayVideo(string fullPath)
        {

            ISurfaceHolder holder = videoView.Holder;
            holder.SetType(SurfaceType.PushBuffers);
            holder.AddCallback(this);
            player = new MediaPlayer();

            AssetFileDescriptor afd = Assets.OpenFd(fullPath);
            if (afd != null)
            {
                player.SetDataSource(afd.FileDescriptor, afd.StartOffset, afd.Length);
                player.Prepare();
                player.Start();
            }
        }

        public void SurfaceChanged(ISurfaceHolder holder, [Android.Runtime.GeneratedEnum] Android.Graphics.Format format, int width, int height)
        {
            System.Console.WriteLine("SurfaceChanged");
        }

        /// <summary>
        /// Depends on PlayVideo having assigned player before the surface appears.
        /// </summary>
        public void SurfaceCreated(ISurfaceHolder holder)
        {
            System.Console.WriteLine("SurfaceCreated");
            player.SetDisplay(holder);
        }

        public void SurfaceDestroyed(ISurfaceHolder holder)
        {
            System.Console.WriteLine("SurfaceDestroyed");
        }

        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                base.OnCreate(bundle);
                // Shown before the layout is set. Each branch below dismisses it.
                Utility.ShowProgressDialogWithOutHeader(this, "Preparing to stream your video", string.Empty);
                SetContentView(Resource.Layout.BlogFragment);
                string blogURL = Intent.GetStringExtra("BLOGERURL");
                string blogCategories = Intent.GetStringExtra("BlogCategories");
                if (!Utility.ISNETWORKAVAILABLE)
                {
                    Alert dialog = null;
                    // OnCreate already runs on the UI thread, so this action runs at once.
                    // Dismissing the progress dialog first keeps it from covering the alert.
                    RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        dialog = new Alert(this, AlertType.ERROR, string.Empty, "Check your wifi or cellular data connection and retry ...!",
                        "go to settings", "retry", true);
                        dialog.Click += (o, e) =>
                        {
                            // The Alert raises Click with the chosen AlertResult as the sender.
                            // Negative opens the system wireless settings and leaves the alert
                            // open, while any other result takes the retry path.
                            AlertResult result = (AlertResult)o;
                            switch (result)
                            {
                                case AlertResult.Negative:
                                    StartActivity(new Intent(Android.Provider.Settings.ActionWirelessSettings));
                                    break;
                                default:
                                    // LoadBlogData creates webView on first use, so the retry path
                                    // can show the link.
                                    LoadBlogData(blogURL);
                                    dialog.Dismiss();
                                    break;
                            }
                        };
                    });
                }

                else
                {
                    string linkSource = string.Empty;
                    if (!string.IsNullOrEmpty(blogURL) && (blogURL.Contains("youtube") || blogURL.Contains("http")))
                    {
                        linkSource = blogURL.Contains("http") ? blogURL : "http://" + blogURL;
                        WatchYoutubeVideo(linkSource);
                    }
                    else
                    {
                        linkSource = LibraryConstants.IMAGECDNPATH + blogURL;
                        GetInit(linkSource);
                    }

                    // GetInit also dismisses the dialog, so on the streaming path this second call
                    // follows it.
                    Utility.DismissProgressDialogWithOutHeader();
                }
            }
            catch (System.Exception ex)
            {
                Log.Error("ERROR::", ex.Message);
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            if (webView != null)
            {
                webView.SaveState(outState);
            }
        }

        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            base.OnRestoreInstanceState(savedInstanceState);

            if (webView != null)
            {
                webView.RestoreState(savedInstanceState);
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (webView != null)
            {
                webView.OnResume();
                webView.ResumeTimers();
            }
        }

        /// <summary>
        /// On first use it creates a WebView and replaces the whole layout with it. Later calls
        /// reuse it and only reload the page.
        /// </summary>
        private void LoadBlogData(string blogURL)
        {
            try
            {
                if (webView == null)
                {
                    webView = new WebView(this);
                    SetContentView(webView);
                }
                webView.Settings.LoadWithOverviewMode = true;
                webView.Settings.UseWideViewPort = true;
                // Used as the viewport width in the generated page, so the iframe is laid out to
                // the device's screen size.
                float width = Utility.GetScreenSize(this);
                string linkSource = string.Empty;
                if (!string.IsNullOrEmpty(blogURL) && blogURL.Contains("http"))
                {
                    linkSource = blogURL;
                }
                else
                {
                    linkSource = LibraryConstants.IMAGECDNPATH + blogURL;
                }

                // Wraps the link in an iframe that is 100% wide and 600px high, with an initial
                // scale of 0.65.
                string summary = "<html><head><title>Example</title><meta name=\"viewport\"\"content=\"width=" + width + ", initial-scale=0.65 \" /></head>";
                summary = summary + "<body><center><iframe  width=\"100%\" height= 600px src=\"" + linkSource + "\" /></center></body></html>";

                // The page is loaded from a string rather than fetched, and only the iframe's src
                // hits the network.
                webView.LoadDataWithBaseURL(" ", summary, "text/html", "utf-8", " ");
            }
            catch (System.Exception ex)
            {
                Utility.DismissProgressDialogWithOutHeader();
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }

        /// <summary>
        /// Acts as a toggle. If the player is already playing, it stops the timer and the player
        /// and resets it, so the call ends playback. Otherwise it resets, loads the URL, prepares
        /// synchronously, starts playback and starts a new 100 ms timer.
        /// </summary>
        private void PlayRadioUsingStreamUrl(string url)
        {
            try
            {
                if (mediaPlayer == null)
                {
                    mediaPlayer = new MediaPlayer();
                }

                if (mediaPlayer.IsPlaying)
                {
                    if (playAudioTimer != null)
                    {
                        playAudioTimer.Stop();
                    }
                    mediaPlayer.Stop();
                    mediaPlayer.Reset();
                }
                else
                {
                    if (mediaPlayer.IsPlaying)
                    {
                        if (playAudioTimer != null)
                        {
                            playAudioTimer.AutoReset = true;
                            playAudioTimer.Stop();
                        }
                    }

                    mediaPlayer.Reset();
                    mediaPlayer.SetDataSource(url); //set the data source
                    // Synchronous prepare fetches from the network on the calling thread before
                    // returning.
                    mediaPlayer.Prepare(); //prepare the Mediaplayer.
                    mediaPlayer.Start();
                    int totalDuration = mediaPlayer.Duration;
                    playAudioTimer = new System.Timers.Timer();
                    playAudioTimer.Interval = 100;
                    playAudioTimer.AutoReset = true;
                    playAudioTimer.Start();
                }
            }
            catch (System.Exception e)
            {
                ExceptionHandler.Instance.HandleException(e, this);
            }
        }
    }
}
