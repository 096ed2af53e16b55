// Stand-in for Mono.Android's Android.Content.Context / ContextWrapper: services, assets, resources, preferences, activities and broadcasts.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content.Res;

namespace Android.Content
{
    public enum FileCreationMode { Private = 0 }

    public abstract class Context : Java.Lang.Object
    {
        public const string ConnectivityService = "connectivity";
        public const string InputMethodService = "input_method";
        public const string LayoutInflaterService = "layout_inflater";
        public const string LocationService = "location";
        public const string NotificationService = "notification";
        public const string TelephonyService = "phone";
        public const string VibratorService = "vibrator";

        public abstract AssetManager Assets { get; }
        public abstract ContentResolver ContentResolver { get; }
        public abstract Resources Resources { get; }
        public abstract Context ApplicationContext { get; }
        public abstract string PackageName { get; }
        public abstract ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode);
        public abstract Java.Lang.Object GetSystemService(string name);
        public abstract void StartActivity(Intent intent);
        public abstract void SendBroadcast(Intent intent);
        public abstract Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter);
        public abstract void UnregisterReceiver(BroadcastReceiver receiver);
        /// <summary>
        /// Every permission is reported as granted in this stub, unlike Android, which returns
        /// Denied unless the permission is declared and granted.
        /// </summary>
        public virtual Android.Content.PM.Permission CheckCallingOrSelfPermission(string permission) => Android.Content.PM.Permission.Granted;
    }

    public class ContextWrapper : Context
    {
        static readonly Dictionary<string, Java.Lang.Object> services = new Dictionary<string, Java.Lang.Object>();
        internal static readonly List<(BroadcastReceiver receiver, IntentFilter filter)> Receivers = new List<(BroadcastReceiver, IntentFilter)>();

        public override AssetManager Assets => AssetManager.Instance;
        public override ContentResolver ContentResolver => ContentResolver.Instance;
        public override Resources Resources => Resources.Instance;
        public override Context ApplicationContext => Application.Context;
        public override string PackageName => "com.project9.android";
        public override ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => SharedPreferences.Get(name);

        public override Java.Lang.Object GetSystemService(string name)
        {
            if (name == LayoutInflaterService) return new Android.Views.LayoutInflater(this);
            lock (services)
            {
                if (!services.TryGetValue(name, out var s))
                {
                    s = name switch
                    {
                        ConnectivityService => new Android.Net.ConnectivityManager(),
                        InputMethodService => new Android.Views.InputMethods.InputMethodManager(),
                        LocationService => new Android.Locations.LocationManager(),
                        NotificationService => new NotificationManager(),
                        TelephonyService => new Android.Telephony.TelephonyManager(),
                        VibratorService => new Android.OS.Vibrator(),
                        _ => null
                    };
                    services[name] = s;
                }
                return s;
            }
        }

        // outside an activity: a new task on top of the current one
        public override void StartActivity(Intent intent) => ActivityStack.Start(null, null, intent, -1);

        public override void SendBroadcast(Intent intent)
        {
            List<BroadcastReceiver> hit = new List<BroadcastReceiver>();
            lock (Receivers) foreach (var r in Receivers) if (r.filter.Matches(intent)) hit.Add(r.receiver);
            // Only receivers registered on this process get the intent, each callback posted to
            // the looper, in this stub, unlike Android, which also delivers to receivers declared
            // in the manifest.
            foreach (var r in hit) Android.OS.Looper.Post(() => r.OnReceive(this, intent));
        }

        public override Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (Receivers) Receivers.Add((receiver, filter));
            return null;
        }

        public override void UnregisterReceiver(BroadcastReceiver receiver)
        {
            lock (Receivers) Receivers.RemoveAll(r => r.receiver == receiver);
        }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    public class IntentFilter : Java.Lang.Object
    {
        readonly List<string> actions = new List<string>();
        public IntentFilter(string action) { actions.Add(action); }
        /// <summary>
        /// This stub compares the action alone, unlike Android, whose filters also check categories
        /// and data against the intent.
        /// </summary>
        internal bool Matches(Intent intent) => actions.Contains(intent.Action);
    }

    public class ActivityNotFoundException : Java.Lang.RuntimeException
    {
        public ActivityNotFoundException(string message) : base(message) { }
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; }
    }
}
