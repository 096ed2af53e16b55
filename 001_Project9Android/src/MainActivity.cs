/*
 * Launcher splash activity that prepares the app and then hands off to the right first screen. In
 * order, it sets server URLs and communication hooks, creates the socket manager, logging
 * delegates, media folder and local SQLite database, and registers for push when needed. It then
 * reads the stored screen preference, starts that activity as a new task and finishes itself. For
 * users with a stored unique id, the socket connection is opened on a thread-pool thread so
 * startup is not blocked. An exception outside the inner handlers stops the process before any
 * screen is started.
 */
using System;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using BILLogger;
using PCLServiceLib;
using PCLServiceLib.Engines;
using Project9Android.Util;

namespace Project9Android
{
    [Activity(Label = "COMMUNITY APP", MainLauncher = true, Icon = "@drawable/Icon", Theme = "@style/Theme.Splash", ScreenOrientation = ScreenOrientation.Portrait)]
    public class MainActivity : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            try
            {
                // Runs first so the library constants and token hooks are in place before any
                // communication object is used.
                InitialiseServerUrls();
                Utility.MainConnection = new VALSAVANSocketManager();
                // Points the library's comment, HMAC and error-logging delegates at BlackBox and
                // BILHMAC.
                PCLLoggerHelper.writeCommentLogger = new WriteLogComment(BlackBox.Comment);
                PCLLoggerHelper.generateHMAC = new GenerateHMAC(BILHMAC.CreateHMAC);
                PCLLoggerHelper.writeLogError = new WriteLogError(BlackBox.LogError);
                SetContentView(Resource.Layout.SplashLayout);
                // the app's media folder, where captures and downloads are written
                Utility.CreateFilePathsForImageOrVideo.CreateDirectoryForPictures("COMMUNITY APP");
                // Also assigned inside InitialiseServerUrls; it is set again here.
                CommunicationEngine.ISNETWORKAVAILABLE = Utility.IsNetworkAvailable;
                try
                {
                    // Create your connection.
                    var sqlToolConnection = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);

                    // Create then open. An IOException only shows a debug message and startup
                    // continues, while other exceptions go to the outer catch and stop navigation.
                    SQLiteHelper sql = new SQLiteHelper(this);
                    try
                    {
                        sql.CreateDataBase();
                        sql.OpenDataBase();
                    }
                    catch (System.IO.IOException)
                    {
                        Utility.ShowDebugMessage("Unable to create database", this);
                    }
                }
                catch (System.IO.IOException)
                {
                    Utility.ShowDebugMessage("Unable to create database", this);
                }

                // Push registration happens only when the network is available and no
                // "NotificationPreferences" value is stored yet.
                if (Utility.ISNETWORKAVAILABLE)
                {
                    string notificationPreferences = Utility.GetUserPreference("NotificationPreferences");
                    if (string.IsNullOrEmpty(notificationPreferences))
                    {
                        PushClient.CheckDevice(ApplicationContext);
                        PushClient.Register(ApplicationContext, PushService.PushHandlerBroadcastReceiver.SENDER_IDS);
                    }
                }

                // The preference holds the InitialScreens value as an integer string; if it is
                // empty, the welcome screen is used.
                string enumInitialScreens = Utility.GetUserPreference("INITIALSCREENS");
                if (string.IsNullOrEmpty(enumInitialScreens))
                {
                    enumInitialScreens = ((int)InitialScreens.WELCOME_SCREEN).ToString();
                }

                string uniqueID = Utility.GetUserPreference("UserUniqueId");
                if (!string.IsNullOrEmpty(uniqueID))
                {
                    // Opening the connection runs on a pool thread, so failures there are handled
                    // on that thread and do not reach the outer catch.
                    ThreadPool.QueueUserWorkItem(delegate(object x)
                    {
                        try
                        {
                            Utility.MainConnection.Open();
                        }
                        catch (System.Exception exp)
                        {
                            ExceptionHandler.Instance.HandleException(exp, this);
                        }
                    });
                }
                // Without a stored unique id, the welcome screen is forced, overriding any stored
                // screen preference.
                if (string.IsNullOrEmpty(uniqueID))
                {
                    enumInitialScreens = ((int)InitialScreens.WELCOME_SCREEN).ToString();
                }

                Intent intent = null;
                // A non-numeric stored value makes Convert.ToInt32 throw, which lands in the outer
                // catch and starts no screen.
                switch ((InitialScreens)Convert.ToInt32(enumInitialScreens))
                {
                    case InitialScreens.WELCOME_SCREEN:
                        intent = new Intent(this, typeof(Activities.LoginActivity));
                        break;
                    case InitialScreens.HOME_SCREEN:
                        intent = new Intent(this, typeof(HomeActivity));
                        break;
                    case InitialScreens.OTP_SCREEN:
                        intent = new Intent(this, typeof(OTPActivity));
                        break;
                    case InitialScreens.HELP_SCREEN:
                        intent = new Intent(this, typeof(Activities.HelpSliderActivity));
                        break;
                }

                // The target starts as a new task and the splash finishes, so it does not stay on
                // the back stack.
                intent.SetFlags(ActivityFlags.NewTask);
                StartActivity(intent);
                this.Finish();
            }
            catch (System.Exception exp)
            {
                Android.Util.Log.Error(string.Empty, exp.Message);
                ExceptionHandler.Instance.HandleException(exp, this);
            }
        }

        /// <summary>
        /// For initialsing urls which is used for socket, webapi and common(non windows)
        /// </summary>
        private void InitialiseServerUrls()
        {
            try
            {
                // The setting COMMUNITY_SERVER (host[:port]) points the app at another server.
                string server = System.Environment.GetEnvironmentVariable("COMMUNITY_SERVER") ?? "app.community.example";
                // COMMUNITY_SERVER, or a default host if unset, fills all four constants: http for
                // the hub, API and image paths, ws for the socket base, each with a trailing
                // slash.
                LibraryConstants.SOCKETHUBURL = "http://" + server + "/";
                LibraryConstants.SOCKETBASEURL = "ws://" + server + "/";
                LibraryConstants.PROJECTSHARPBASEURL = "http://" + server + "/";
                LibraryConstants.IMAGECDNPATH = "http://" + server + "/";
                CommunicationEngine.ISNETWORKAVAILABLE = Utility.IsNetworkAvailable;
                // Token storage and lookup for the communication engine are delegated to
                // TokenManager.
                CommunicationEngine.SetToken = TokenManager.SetToken;
                CommunicationEngine.GetToken = TokenManager.GetToken;
            }
            catch (System.Exception exp)
            {
                // A failure is only written to the console; startup continues with whatever
                // constants were already set.
                System.Console.WriteLine("Error In InitialiseServerUrls  :: " + exp.Message);
            }
        }
    }
}
