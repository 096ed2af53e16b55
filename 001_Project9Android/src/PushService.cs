/*
 * Handles Google Cloud Messaging callbacks through the PushSharp base classes. The nested receiver
 * listens for the RECEIVE, REGISTRATION and RETRY intents and passes them to this service, and the
 * service's constructor hands the receiver's sender ids to the base. A changed registration id is
 * stored both in user preferences and in the token manager. Each incoming message is text in the
 * form "value{:PUSH:}methodName": the method name selects a SignalRReceiver handler, and the value
 * is passed to that handler.
 */
using System;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.Support.V4.App;
using Android.Util;
using PCLServiceLib;
using Project9Android.Util;
using static Android.App.ActivityManager;

namespace Project9Android
{
    [Service(Exported = false)]
    public class PushService : PushHandlerServiceBase
    {
        /// <summary>
        /// The sender ids come from the nested receiver, whose property builds a new array on every
        /// read.
        /// </summary>
        public PushService() : base(PushHandlerBroadcastReceiver.SENDER_IDS) { }
        protected override void OnRegistered(Context context, string registrationId)
        {
			string RegId = Project9Android.Util.Utility.GetUserPreference("REGISTERID");
            Log.Verbose("PushSharp-GCM", "GCM Registered: New REGID : " + registrationId + " =========  Old REGID : " + RegId);
            // Writes happen only when the stored id is empty or differs. For example, if the
            // stored id is "A" and "A" arrives again, nothing is written; if "B" arrives, it is
            // saved under REGISTERID and under NewDeviceToken in both stores.
            if (String.IsNullOrEmpty(RegId) || !RegId.Equals(registrationId))
            {
                Project9Android.Util.Utility.SetUserPreference("REGISTERID", registrationId);
                Project9Android.Util.TokenManager.SetToken(registrationId, "NewDeviceToken");
                Project9Android.Util.Utility.SetUserPreference("NewDeviceToken", registrationId);
                string DeviceToken = Project9Android.Util.Utility.GetUserPreference("DeviceToken");
                string NewDeviceToken = Project9Android.Util.TokenManager.GetToken("NewDeviceToken");
                string NewDeviceToken1 = Project9Android.Util.Utility.GetUserPreference("NewDeviceToken");
            }
        }

        protected override void OnUnRegistered(Context context, string registrationId)
        {
            Log.Verbose("PushSharp-GCM", "GCM Unregistered: " + registrationId);
        }

        protected override void OnMessage(Context context, Intent intent)
        {
            try
            {
                Log.Info("PushSharp-GCM", "GCM Message Received......!");
                BlackBox.Comment("PushService", "OnMessage", "Called:: CM Message Received......");
                // The flag is set before the message is inspected, so it stays true even when no
                // message is found and the method returns early.
                Project9Android.Util.Utility.ISITFROMPUSH = true;

                String message = string.Empty;
                if (intent != null && intent.Extras != null)
                {
                    // The key match ignores case through ToUpper, so "message" and "Message" both
                    // match. The first matching key wins.
                    foreach (string key in intent.Extras.KeySet())
                    {
                        if (key.ToUpper().Equals("MESSAGE"))
                        {
                            message = intent.Extras.Get(key).ToString();
                            break;
                        }
                    }
                }

                if (string.IsNullOrEmpty(message))
                    return;

                // For example, "42{:PUSH:}ActivityFound" splits into ["42", "ActivityFound"],
                // giving value "42" and key1 "ActivityFound". Text without the separator yields
                // one element, so splitarr[1] throws IndexOutOfRangeException, which the catch
                // below logs.
                var splitarr = message.Split(new string[] { "{:PUSH:}" }, StringSplitOptions.None);
                string key1 = splitarr[1];
                String value = splitarr[0];
                PushNotificationMethods enumKey = Utility.ParseEnum<PushNotificationMethods>(key1);
                // AcknowledgeChatReached and InboxMessageSent are accepted but do nothing. Any
                // other parsed value matches no case and is ignored.
                switch (enumKey)
                {
                    case (PushNotificationMethods.AcknowledgeChatRead):
                        SignalRReceiver.PushMsgRead(value);
                        break;
                    case (PushNotificationMethods.ActivityFound):
                        SignalRReceiver.ActivityFound(value);
                        break;
                    case (PushNotificationMethods.AcknowledgeChatReached):
                        break;
                    case (PushNotificationMethods.InboxMessageSent):
                        break;
                }
            }
            catch (Exception exc)
            {
                // Every exception from extracting, parsing or dispatching the message is logged
                // here and not passed on to the base class.
                BlackBox.LogError("PushService", "OnMessage", exc);
                Log.Debug("YUVA KERATALU", exc.Message);
            }
        }

        protected override bool OnRecoverableError(Context context, string errorId)
        {
            Log.Warn("PushSharp-GCM", "Recoverable Error: " + errorId);
            // The return value comes from the base class, so the base still decides whether to
            // retry.
            return base.OnRecoverableError(context, errorId);
        }

        protected override void OnError(Context context, string errorId)
        {
            Log.Error("PushSharp-GCM", "GCM Error: " + errorId);
        }

        /// <summary>
        /// Builds a notification that opens uiIntent when tapped. Request code 1 with UpdateCurrent
        /// reuses one pending intent and replaces its extras. The shared counter is incremented
        /// before use, so each notification gets a new id and does not replace the previous one.
        /// Failures are logged under the name "Subscribe".
        /// </summary>
        private void CreateNotification(string title, string desc, Intent uiIntent)
        {
            try
            {
                NotificationManager notificationManager = GetSystemService(Context.NotificationService) as NotificationManager;
                NotificationCompat.Builder notification = new NotificationCompat.Builder(this);
                var notify = notification.SetContentIntent(PendingIntent.GetActivity(this, 1, uiIntent, PendingIntentFlags.UpdateCurrent))
                .SetSmallIcon(Resource.Drawable.notification_Icon).SetTicker(desc).SetWhen(10).SetAutoCancel(true).SetContentTitle(title).SetContentText(desc).Build();

                notify.Sound = RingtoneManager.GetDefaultUri(RingtoneType.Notification);
                notify.Number = ++Constants.NOTIFICATION_COUNTER;
                notificationManager.Notify(notify.Number, notify);
            }
            catch (Exception exc)
            {
                BlackBox.LogError("PushService", "Subscribe", exc);
                Log.Debug("YUVA KERATALU", exc.Message);
            }
        }

        /// <summary>
        /// Returns without doing anything when the network flag is false, the registration id is
        /// empty, or no UserUniqueId preference is stored.
        /// </summary>
        void Subscribe(Android.App.Activity activity, string registrationId)
        {
            try
            {
                if (Utility.ISNETWORKAVAILABLE)
                {
                    if (string.IsNullOrEmpty(registrationId))
                    {
                        Log.Error("YUVA KERATALU", "Your device is not properly registred in sangger. Please restart, and try again.");
                        return;
                    }
                    if (string.IsNullOrEmpty(Utility.GetUserPreference("UserUniqueId")))
                        return;
                    ThreadPool.QueueUserWorkItem(state => { return; });
					
                }
            }
            catch (Exception exc)
            {
                // On an exception, any visible progress dialog is dismissed before the error is
                // logged.
                Utility.DismissProgressDialogWithOutHeader();
                BlackBox.LogError("PushService", "Subscribe", exc);
                Log.Error("YUVA KERATALU", exc.Message);
            }
        }

        /// <summary>
        /// HANDLES PUSH COMMANDS
        /// </summary>
        [BroadcastReceiver(Permission = "com.google.android.c2dm.permission.SEND")]  //Must use the full SEND permission for security reasons.
        [IntentFilter(new[] { "com.google.android.c2dm.intent.RECEIVE" }, Categories = new[] { "@PACKAGE_NAME@" })]
        [IntentFilter(new[] { "com.google.android.c2dm.intent.REGISTRATION" }, Categories = new[] { "@PACKAGE_NAME@" })] //Receive the registration Id
        [IntentFilter(new[] { "com.google.android.gcm.intent.RETRY" }, Categories = new[] { "@PACKAGE_NAME@" })]
        public class PushHandlerBroadcastReceiver : PushHandlerBroadcastReceiverBase<PushService>
        {
            // IMPORTANT: Change this to your own Sender ID!
            // The SENDER_ID is your Google API Console App Project Number
            public const string TAG = "PushSharp-GCM"; //PushHandlerBroadcastReceiver.cs will need this to match this string exactly
            public static string[] SENDER_IDS { get { return new[] { "YOUR_SENDER_ID" }; } }
        }
    }
}
