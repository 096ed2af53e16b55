// Stand-in for Mono.Android's Android.App application, services, notifications and manifest attributes.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.Views;

namespace Android.App
{
    public class Application : ContextWrapper
    {
        internal static readonly Application Instance = new Application();
        public static Context Context => Instance;
    }

    public class ActivityManager : Java.Lang.Object { }

    public abstract class Service : ContextWrapper { }

    public abstract class IntentService : Service
    {
        protected IntentService() { }
        protected IntentService(string name) { }
        protected virtual void OnHandleIntent(Intent intent) { }
    }

    public class Notification : Java.Lang.Object
    {
        internal string Title, Text;
        internal PendingIntent ContentIntent;
        public Android.Net.Uri Sound { get; set; }
        public int Number { get; set; }
    }

    public class NotificationManager : Java.Lang.Object
    {
        // posted notifications, for the host to show
        internal static readonly List<Notification> Posted = new List<Notification>();
        /// <summary>
        /// The id argument is ignored and every call appends, so posting twice with the same id
        /// leaves two entries in this stub, unlike Android, where a later notification with the
        /// same id replaces the earlier one.
        /// </summary>
        public void Notify(int id, Notification notification) { lock (Posted) Posted.Add(notification); }
    }

    [Flags] public enum PendingIntentFlags { UpdateCurrent = 134217728 }

    public sealed class PendingIntent : Java.Lang.Object
    {
        internal Intent Intent;
        /// <summary>
        /// The request code and flags are ignored and each call returns a new object in this stub,
        /// unlike Android, where UpdateCurrent with a matching intent reuses the existing
        /// PendingIntent and updates its extras.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent { Intent = intent };
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public bool MainLauncher { get; set; }
        public string Label { get; set; }
        public string Theme { get; set; }
        public string Icon { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public SoftInput WindowSoftInputMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public bool Exported { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
        public string[] Categories { get; set; }
    }
}

namespace Android.Content
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
        public string Label { get; set; }
        public string Permission { get; set; }
    }
}
