// Not an Android API: the hook the host program (stubs/AndroidHost) and the tests use to run the app on this stand-in:
// start activities, pump the UI thread, act as the user and the outside world, and render the screen as text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;

namespace Android.Runtime
{
    public static class HostBridge
    {
        sealed class UiContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => Looper.Post(() => d(state));
            public override void Send(SendOrPostCallback d, object state) => Looper.RunOnUi(() => d(state));
        }

        // where preferences and the fake sd card live (default: the user's Personal folder)
        public static string DataDirectory { set { Android.Content.SharedPreferences.Directory = value; Android.OS.Environment.Root = value; } }

        // the calling thread becomes the app's UI thread
        public static void AttachUiThread()
        {
            Looper.UiThread = System.Environment.CurrentManagedThreadId;
            SynchronizationContext.SetSynchronizationContext(new UiContext());
        }

        public static Type FindLauncher(Assembly app) => app.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);

        public static void Start(Type activity)
        {
            var intent = new Intent(Application.Context, activity).SetAction("android.intent.action.MAIN").AddCategory("android.intent.category.LAUNCHER").SetFlags(ActivityFlags.NewTask);
            ActivityStack.Start(null, null, intent, -1);
            RunPending();
        }

        // starts a registered screen of the app by class name with string extras, as "am start -n PKG/.NAME --es KEY VALUE" does
        public static bool Launch(string name, IEnumerable<KeyValuePair<string, string>> extras) => Act(() =>
        {
            var type = Top?.GetType().Assembly.GetTypes().FirstOrDefault(t => t.Name == name && typeof(Activity).IsAssignableFrom(t)) ?? throw new ArgumentException("no activity '" + name + "'");
            var intent = new Intent(Application.Context, type);
            foreach (var e in extras) intent.PutExtra(e.Key, e.Value);
            ActivityStack.Start(Top, null, intent, -1);
            return true;
        });

        public static Activity Top => ActivityStack.Top;

        // runs the UI work that is due now; returns how many items ran
        public static int RunPending() => Looper.RunDue();

        // runs UI work as it comes, for the given time
        public static void Wait(double seconds)
        {
            long end = Looper.Now + (long)(seconds * 1000);
            while (true)
            {
                Looper.RunDue();
                long left = end - Looper.Now;
                if (left <= 0) break;
                Looper.WaitForWork((int)Math.Min(left, 50));
            }
            Looper.RunDue();
        }

        // lines since the last call: "toast: TEXT", "external: ACTION DATA", "notification: TITLE: TEXT", "media: play/stop SOURCE", "crash: TYPE: MESSAGE"
        public static List<string> TakeMessages()
        {
            var lines = new List<string>();
            lock (Toast.Shown) { lines.AddRange(Toast.Shown.Select(t => "toast: " + t)); Toast.Shown.Clear(); }
            lock (ActivityStack.Outside) { lines.AddRange(ActivityStack.Outside.Select(o => "external: " + o)); ActivityStack.Outside.Clear(); }
            lock (NotificationManager.Posted) { lines.AddRange(NotificationManager.Posted.Select(n => "notification: " + n.Title + ": " + n.Text)); NotificationManager.Posted.Clear(); }
            lock (Android.Media.MediaPlayer.Events) { lines.AddRange(Android.Media.MediaPlayer.Events.Select(m => "media: " + m)); Android.Media.MediaPlayer.Events.Clear(); }
            lock (Looper.Crashes) { lines.AddRange(Looper.Crashes.Select(e => "crash: " + e.GetType().Name + ": " + e.Message)); Looper.Crashes.Clear(); }
            return lines;
        }

        // the dialog on top of the top activity, if one is shown
        public static Dialog TopDialog
        {
            get { lock (Dialog.Shown) return Dialog.Shown.LastOrDefault(d => d.Owner == null || d.Owner == Top); }
        }

        static View Screen => (View)TopDialog?.Content ?? Top?.Content;

        static IEnumerable<View> Visible(View v)
        {
            if (v == null || v.Visibility != ViewStates.Visible) yield break;
            yield return v;
            foreach (var c in v.ShownChildren) foreach (var d in Visible(c)) yield return d;
        }

        // a view on screen by id name, "name#k" for the k-th (from 0) of that name
        public static View Find(string id)
        {
            int k = 0, hash = id.LastIndexOf('#');
            if (hash > 0) { k = int.Parse(id.Substring(hash + 1)); id = id.Substring(0, hash); }
            var v = Visible(Screen).Where(x => x.Id != -1 && ResourceIds.IdName(x.Id) == id).Skip(k).FirstOrDefault();
            return v ?? throw new ArgumentException("no view '" + id + "' on screen");
        }

        static T Act<T>(Func<T> action) { var r = action(); RunPending(); return r; }

        public static bool Tap(string id) => Act(() =>
        {
            if (id == "home" && !Visible(Screen).Any(x => ResourceIds.IdName(x.Id) == "home")) return Top.OnOptionsItemSelected(new MenuItem(Android.Resource.Id.Home));
            return Touch(Find(id), false);
        });

        public static bool LongTap(string id) => Act(() => Touch(Find(id), true));

        // as on a device, a touch goes to the first view up from the touched one that takes clicks; a list row raises the list's item click
        static bool Touch(View v, bool longPress)
        {
            for (View n = v; n != null; n = n.ParentGroup)
            {
                bool handles = longPress ? n.HasLongClick : n.HasClick || n is CompoundButton;
                if (handles || n.Clickable) return n.Enabled && handles && (longPress ? n.PerformLongClick() : n.PerformClick());
                if (n.ParentGroup is AdapterView list && list.AllRows().IndexOf(n) is int i && i >= 0)
                    return !longPress && list.PerformItemClick(i);
            }
            return false;
        }

        public static bool Type(string id, string text, bool pressDone = false) => Act(() =>
        {
            var v = Find(id);
            if (v is SearchView s) v = s.QueryField;
            switch (v)
            {
                case DatePicker d: d.DateTime = DateTime.Parse(text, System.Globalization.CultureInfo.InvariantCulture); return true;
                case TextView t:
                    t.RequestFocus();
                    t.Text = text;
                    if (t is EditText e) e.SetSelection(text.Length);
                    if (pressDone) t.RaiseEditorAction(Android.Views.InputMethods.ImeAction.Done);
                    return true;
                default: throw new ArgumentException("'" + id + "' is a " + v.GetType().Name + ", not a text field");
            }
        });

        public static bool Item(string id, int n) => Act(() =>
        {
            switch (Find(id))
            {
                case AbsSpinner s: s.SetSelection(n); return true;
                case AdapterView a: return a.PerformItemClick(n);
                case ViewPager p: p.SetCurrentItem(n, true); return true;
                case var v: throw new ArgumentException("'" + id + "' is a " + v.GetType().Name + ", not a list");
            }
        });

        // a long press on row n
        public static bool LongItem(string id, int n) => Act(() => Find(id) is AdapterView a && n >= 0 && n < a.AllRows().Count ? Touch(a.AllRows()[n], true) : throw new ArgumentException("'" + id + "' has no row " + n));

        // lists scroll so that row n is at the top; a pull-to-refresh layout is pulled
        public static bool Scroll(string id, int n) => Act(() =>
        {
            switch (Find(id))
            {
                case AbsListView l: l.ScrollTo(n); return true;
                case SwipeRefreshLayout s: s.Pull(); return true;
                case ViewPager p: p.SetCurrentItem(n, true); return true;
                case var v: throw new ArgumentException("'" + id + "' is a " + v.GetType().Name + ", it does not scroll");
            }
        });

        public static bool Back() => Act(() =>
        {
            var d = TopDialog;
            if (d != null) { if (d.Cancelable) d.Cancel(); return true; }
            foreach (var drawer in Visible(Screen).OfType<DrawerLayout>())
                if (drawer.Drawers.Any(drawer.IsDrawerOpen)) { drawer.CloseDrawers(); return true; }
            if (Top == null) return false;
            Top.OnBackPressed();
            return true;
        });

        // answers the waiting camera / gallery / video / file picker with a file, or cancels it;
        // with none waiting, the file goes into the phone's media store (sdcard/DCIM), where the app's own galleries find it
        public static bool Pick(string path) => Act(() =>
        {
            var request = ActivityStack.Picks.LastOrDefault()?.Intent;
            if (request == null)
            {
                var dcim = System.IO.Path.Combine(Android.OS.Environment.ExternalStorageDirectory.Path, "DCIM");
                System.IO.Directory.CreateDirectory(dcim);
                System.IO.File.Copy(path, System.IO.Path.Combine(dcim, System.IO.Path.GetFileName(path)), true);
                return true;
            }
            var uri = Android.Net.Uri.FromFile(new Java.IO.File(path));
            if (request.Extras?.GetParcelable(Android.Provider.MediaStore.ExtraOutput) is Android.Net.Uri output && output.Path != null)
            {
                System.IO.File.Copy(path, output.Path, true);
                uri = output;
            }
            return ActivityStack.Answer(Result.Ok, new Intent().SetData(uri));
        });

        public static bool Cancel() => Act(() => ZXing.Mobile.MobileBarcodeScannerBase.Scanning ? ZXing.Mobile.MobileBarcodeScannerBase.Complete(null) : ActivityStack.Answer(Result.Canceled, null));

        // an SMS arrives: its pdu is the UTF-8 text "FROM\nBODY" (Android.Telephony.SmsMessage reads it back)
        public static void Sms(string from, string body) => Act(() =>
        {
            var pdu = new Java.Lang.Object(Encoding.UTF8.GetBytes(from + "\n" + body));
            var intent = new Intent("android.provider.Telephony.SMS_RECEIVED");
            intent.PutExtra("format", "3gpp");
            intent.Extras.Put("pdus", new Java.Lang.Object(new Java.Lang.Object[] { pdu }));
            Application.Instance.SendBroadcast(intent);
            return RunPending();
        });

        // a push message arrives from the push service: the push client hands it to the app's push service as the extra "message"
        public static bool Push(string text) => Act(() =>
        {
            var intent = new Intent("com.google.android.c2dm.intent.RECEIVE");
            intent.PutExtra("message", text);
            PushHandlerServiceBase.Deliver(intent);
            return true;
        });

        // the QR scanner reads text (null: the user backs out of it)
        public static bool Scan(string text) => Act(() => ZXing.Mobile.MobileBarcodeScannerBase.Complete(text));

        public static void Gps(double latitude, double longitude) =>
            Android.Locations.LocationManager.LastKnown = new Android.Locations.Location(Android.Locations.LocationManager.GpsProvider)
            { Latitude = latitude, Longitude = longitude, Time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() };

        // the screen as text: the top activity, the dialog over it if any, and each visible view with an id or content
        public static string Dump()
        {
            var sb = new StringBuilder();
            var top = Top;
            if (top == null) return "(no activity)\n";
            string title = top is Android.Support.V7.App.AppCompatActivity a ? a.SupportActionBar.Title : top.Title;
            sb.Append("activity: ").Append(top.GetType().Name).Append(title != null ? " \"" + title + "\"" : "").Append('\n');
            var d = TopDialog;
            if (d != null) sb.Append("dialog: ").Append(d.GetType().Name).Append(!string.IsNullOrEmpty(d.TitleText) ? " \"" + d.TitleText + "\"" : "").Append('\n');
            Render(sb, (View)d?.Content ?? top.Content, 1);
            return sb.ToString();
        }

        static void Render(StringBuilder sb, View v, int depth)
        {
            if (v.Visibility != ViewStates.Visible) return;
            string name = v.Id != -1 ? ResourceIds.IdName(v.Id) : null;
            string props = Describe(v);
            bool line = name != null || props.Length > 0;
            if (line) sb.Append(' ', depth * 2).Append(name ?? "-").Append(' ').Append(v.GetType().Name).Append(props).Append('\n');
            int inner = line ? depth + 1 : depth;
            if (v is AdapterView list && !(v is AbsSpinner))
            {
                var rows = list.AllRows();
                foreach (var c in v is ViewGroup g ? g.Children : new List<View>()) Render(sb, c, inner);
                for (int i = 0; i < rows.Count; i++)
                {
                    sb.Append(' ', inner * 2).Append('[').Append(i).Append("]\n");
                    if (rows[i] != null) Render(sb, rows[i], inner + 1);
                }
                return;
            }
            foreach (var c in v.ShownChildren) Render(sb, c, inner);
        }

        static string Describe(View v)
        {
            var p = new StringBuilder();
            void Add(string k, object val) { if (val != null) p.Append(' ').Append(k).Append('=').Append(val is string s ? "\"" + s.Replace("\n", "\\n") + "\"" : val); }
            switch (v)
            {
                case SearchView _: break;
                case TextView t:
                    if (t.Text.Length > 0) Add("text", t.Text); else if (!string.IsNullOrEmpty(t.Hint)) Add("hint", t.Hint);
                    if (t.Error != null) Add("error", t.Error);
                    if (t is CompoundButton c) p.Append(c.Checked ? " checked" : " unchecked");
                    break;
                case ImageView i when i.ImageResource != 0 || i.ColorFilter != null:
                    if (i.ImageResource != 0) Add("image", ResourceIds.Name("drawable", i.ImageResource) ?? i.ImageResource.ToString());
                    if (i.ColorFilter != null) Add("tint", i.ColorFilter.ToString());
                    break;
                case ProgressBar b when b.Progress > 0: Add("progress", b.Progress + "/" + b.Max); break;
                case DatePicker dp: Add("date", dp.DateTime.ToString("yyyy-MM-dd")); break;
                case AbsSpinner s: Add("selected", s.SelectedItemPosition); Add("items", s.RawAdapter?.Count ?? 0); break;
                case AdapterView l: Add("rows", l.AllRows().Count); break;
                case ViewPager pg: Add("page", pg.CurrentItem + "/" + (pg.Adapter?.Count ?? 0)); break;
                case SwipeRefreshLayout r when r.Refreshing: p.Append(" refreshing"); break;
                case VideoView vv when vv.Source != null: Add("video", vv.Source); if (vv.IsPlaying) p.Append(" playing"); break;
                case Android.Webkit.WebView wv when wv.Url != null: Add("url", wv.Url); break;
                case Android.Support.V7.Widget.Toolbar tb when tb.Title != null: Add("title", tb.Title); break;
            }
            if (!v.Enabled) p.Append(" disabled");
            return p.ToString();
        }
    }
}
