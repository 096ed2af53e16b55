// Stand-in for Mono.Android's Android.App.Activity and the activity stack the host drives (lifecycle, flags, results).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Android.Widget;
using Fragment = Android.Support.V4.App.Fragment;

namespace Android.App
{
    public enum Result { Canceled = 0, FirstUser = 1, Ok = -1 }

    public class Activity : ContextThemeWrapper
    {
        internal readonly FrameLayout Content;
        readonly Window window;
        internal View Focus;
        internal bool Started, Resumed, Destroyed;
        internal Activity Caller;
        internal Fragment CallerFragment;
        internal int RequestCode = -1;
        internal Result ResultCode = Result.Canceled;
        internal Intent ResultData;
        internal readonly List<(int code, Result result, Intent data, Fragment fragment)> Results = new List<(int, Result, Intent, Fragment)>();

        public Activity()
        {
            Content = new FrameLayout(this) { Id = 16908290 };
            window = new Window(Content);
        }

        public Application Application => Application.Instance;
        public Android.Graphics.Color TitleColor { get; set; }
        public string Title { get; set; }
        public virtual IWindowManager WindowManager { get; } = new WindowManager();
        public virtual Intent Intent { get; set; }
        public virtual LayoutInflater LayoutInflater => new LayoutInflater(this);
        public virtual View CurrentFocus => Focus;
        public virtual Window Window => window;
        public bool IsFinishing { get; internal set; }

        public virtual View FindViewById(int id) => Content.FindViewById(id);
        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);
        /// <summary>
        /// Each call gets a new LayoutInflater here, unlike Android, where an activity hands back
        /// the same inflater every time.
        /// </summary>
        public virtual void SetContentView(int layoutResID) { Content.RemoveAllViews(); LayoutInflater.Inflate(layoutResID, Content, true); }
        public virtual void SetContentView(View view) { Content.RemoveAllViews(); Content.AddView(view); }

        public override void StartActivity(Intent intent) => ActivityStack.Start(this, null, intent, -1);
        public virtual void StartActivityForResult(Intent intent, int requestCode) => ActivityStack.Start(this, null, intent, requestCode);
        public virtual void Finish() => ActivityStack.Finish(this);
        public virtual void Recreate() => Looper.Post(() => ActivityStack.Recreate(this));
        public void SetResult(Result resultCode, Intent data) { ResultCode = resultCode; ResultData = data; }
        public void RunOnUiThread(Action action) => Looper.RunOnUi(action);
        public void RunOnUiThread(Java.Lang.IRunnable action) => Looper.RunOnUi(action.Run);

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnPostCreate(Bundle savedInstanceState) { }
        protected virtual void OnResume() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnNewIntent(Intent intent) { }
        protected virtual void OnSaveInstanceState(Bundle outState) { }
        protected virtual void OnRestoreInstanceState(Bundle savedInstanceState) { }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
        public virtual void OnBackPressed() => Finish();
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
        public virtual bool OnTouchEvent(MotionEvent e) => false;
        public virtual void OnConfigurationChanged(Configuration newConfig) { }
        /// <summary>
        /// Does nothing in this stub, unlike Android, where it makes the options menu be built and
        /// prepared again.
        /// </summary>
        public virtual void InvalidateOptionsMenu() { }
        /// <summary>
        /// Ignores both animations, unlike Android, which plays them on the next activity
        /// transition.
        /// </summary>
        public virtual void OverridePendingTransition(int enterAnim, int exitAnim) { }

        // the steps the stack takes; FragmentActivity moves its fragments along
        internal virtual void DoCreate() => OnCreate(null);
        internal void DoPostCreate() => OnPostCreate(null);
        internal virtual void DoStart() => Started = true;
        internal virtual void DoResume()
        {
            foreach (var r in Results.ToList()) { Results.Remove(r); DeliverResult(r.code, r.result, r.data, r.fragment); }
            Resumed = true; OnResume();
            // as on devices before Android 9, the window's first text field takes the focus when it is shown
            if (Focus == null || Focus.RootView != Content) Focus = FirstField(Content);
        }
        static View FirstField(View v) => v.Visibility != ViewStates.Visible ? null : v is EditText e && e.Enabled && e.Focusable ? e : v.ShownChildren.Select(FirstField).FirstOrDefault(f => f != null);
        internal virtual void DoPause() => Resumed = false;
        internal virtual void DoStop() => Started = false;
        internal virtual void DoDestroy() { Destroyed = true; OnDestroy(); }
        internal void DoNewIntent(Intent intent) => OnNewIntent(intent);
        internal void DeliverResult(int code, Result result, Intent data, Fragment fragment)
        {
            if (fragment != null) fragment.OnActivityResult(code, (int)result, data);
            else OnActivityResult(code, result, data);
        }
    }

    // the task: activities bottom to top; intents for other apps are recorded, and those started for a result wait for the host
    internal static class ActivityStack
    {
        internal static readonly List<Activity> Stack = new List<Activity>();
        internal static readonly List<string> Outside = new List<string>();
        internal sealed class Pick { public Activity Activity; public Fragment Fragment; public int Code; public Intent Intent; }
        internal static readonly List<Pick> Picks = new List<Pick>();
        internal static Activity Top => Stack.Count == 0 ? null : Stack[Stack.Count - 1];

        internal static void Start(Activity from, Fragment fragment, Intent intent, int requestCode)
        {
            // An implicit intent never throws here, unlike Android, which raises
            // ActivityNotFoundException when no installed app can handle it.
            if (intent.Component == null)
            {
                var shown = intent.Action == Intent.ActionChooser && intent.Extras?.GetParcelable(Intent.ExtraIntent) is Intent inner ? inner : intent;
                string data = shown.Data?.ToString() ?? string.Join(" ", new[] { shown.Type }.Concat(shown.Extras?.KeySet().Select(k => k + "=" + Describe(shown.Extras.Raw(k))) ?? new string[0]).Where(s => s != null));
                lock (Outside) Outside.Add((shown.Action + " " + data).Trim());
                if (requestCode >= 0 && from != null)
                {
                    lock (Picks) Picks.Add(new Pick { Activity = from, Fragment = fragment, Code = requestCode, Intent = intent });
                    Looper.Post(() => { if (from.Resumed) from.DoPause(); if (from.Started) from.DoStop(); });
                }
                return;
            }
            if (!typeof(Activity).IsAssignableFrom(intent.Component)) throw new ActivityNotFoundException("Unable to find explicit activity class " + intent.Component);
            Looper.Post(() => Launch(from, fragment, intent, requestCode));
        }

        static string Describe(object v) => v is string[] a ? "[" + string.Join(",", a) + "]" : v?.ToString();

        static void Launch(Activity from, Fragment fragment, Intent intent, int code)
        {
            var type = intent.Component;
            var flags = intent.Flags;
            if (flags.HasFlag(ActivityFlags.ClearTask) && flags.HasFlag(ActivityFlags.NewTask))
                foreach (var a in Stack.AsEnumerable().Reverse().ToList()) Remove(a, false);
            else if (flags.HasFlag(ActivityFlags.ClearTop) || flags.HasFlag(ActivityFlags.ReorderToFront))
            {
                int i = Stack.FindLastIndex(a => a.GetType() == type && !a.IsFinishing);
                if (i >= 0)
                {
                    var existing = Stack[i];
                    if (flags.HasFlag(ActivityFlags.ClearTop))
                        foreach (var a in Stack.Skip(i + 1).Reverse().ToList()) Remove(a, false);
                    if (flags.HasFlag(ActivityFlags.SingleTop) || !flags.HasFlag(ActivityFlags.ClearTop))
                    {
                        var top = Top;
                        if (top != existing) { if (top.Resumed) top.DoPause(); Stack.Remove(existing); Stack.Add(existing); if (top.Started) top.DoStop(); }
                        Renew(existing, intent);
                        return;
                    }
                    Remove(existing, false);
                }
            }
            else if (flags.HasFlag(ActivityFlags.SingleTop) && Top != null && Top.GetType() == type && !Top.IsFinishing)
            {
                Renew(Top, intent);
                return;
            }

            var prev = Top;
            if (prev != null && prev.Resumed) prev.DoPause();
            var act = (Activity)Activator.CreateInstance(type);
            act.Intent = intent;
            if (code >= 0) { act.Caller = from; act.CallerFragment = fragment; act.RequestCode = code; }
            Stack.Add(act);
            try
            {
                act.DoCreate();
                if (!act.IsFinishing) act.DoStart();
                if (!act.IsFinishing) act.DoPostCreate();
                if (!act.IsFinishing) act.DoResume();
            }
            finally
            {
                if (prev != null && Stack.Contains(prev) && prev.Started) prev.DoStop();
                if (prev != null && prev.Intent != null && prev.Intent.Flags.HasFlag(ActivityFlags.NoHistory)) Remove(prev, false);
            }
        }

        // an existing activity gets the new intent and comes (back) to the front
        static void Renew(Activity a, Intent intent)
        {
            if (a.Resumed) a.DoPause();
            a.DoNewIntent(intent);
            if (!a.Started) a.DoStart();
            a.DoResume();
        }

        // a new instance takes the activity's place, with its intent and caller
        internal static void Recreate(Activity a)
        {
            int i = Stack.IndexOf(a);
            if (i < 0) return;
            bool resumed = a.Resumed;
            if (a.Resumed) a.DoPause();
            if (a.Started) a.DoStop();
            a.DoDestroy();
            var act = (Activity)Activator.CreateInstance(a.GetType());
            act.Intent = a.Intent; act.Caller = a.Caller; act.CallerFragment = a.CallerFragment; act.RequestCode = a.RequestCode;
            Stack[i] = act;
            // The new instance's OnCreate gets a null bundle, and OnSaveInstanceState and
            // OnRestoreInstanceState are never called. On Android, by contrast, a recreated
            // activity receives the state its predecessor saved.
            act.DoCreate();
            act.DoStart();
            act.DoPostCreate();
            if (resumed) act.DoResume();
        }

        internal static void Finish(Activity a)
        {
            if (a.IsFinishing) return;
            a.IsFinishing = true;
            Looper.Post(() => Remove(a, true));
        }

        internal static void Remove(Activity a, bool resumeBelow)
        {
            if (!Stack.Contains(a)) return;
            bool wasTop = Top == a;
            a.IsFinishing = true;
            if (a.Resumed) a.DoPause();
            Stack.Remove(a);
            if (a.Caller != null) a.Caller.Results.Add((a.RequestCode, a.ResultCode, a.ResultData, a.CallerFragment));
            if (wasTop && resumeBelow && Top != null && !Top.Resumed)
            {
                var b = Top;
                if (!b.Started) b.DoStart();
                b.DoResume();
            }
            if (a.Started) a.DoStop();
            if (!a.Destroyed) a.DoDestroy();
            lock (Dialog.Shown) Dialog.Shown.RemoveAll(d => d.Owner == a);
        }

        // the answer of another app (camera, gallery, file picker, settings) to the latest request still waiting
        internal static bool Answer(Result result, Intent data)
        {
            Pick p;
            lock (Picks) { if (Picks.Count == 0) return false; p = Picks[Picks.Count - 1]; Picks.RemoveAt(Picks.Count - 1); }
            p.Activity.Results.Add((p.Code, result, data, p.Fragment));
            if (!p.Activity.Destroyed && Top == p.Activity && !p.Activity.Resumed)
            {
                if (!p.Activity.Started) p.Activity.DoStart();
                p.Activity.DoResume();
            }
            else if (p.Activity.Resumed)
            {
                var r = p.Activity.Results.Last(); p.Activity.Results.Remove(r);
                p.Activity.DeliverResult(r.code, r.result, r.data, r.fragment);
            }
            return true;
        }
    }
}
