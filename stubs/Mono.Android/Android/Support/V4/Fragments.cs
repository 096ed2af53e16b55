// Stand-in for Xamarin.Android.Support.Fragment (Android.Support.V4.App): fragments, their manager and transactions, dialog and pager fragments.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Views;

namespace Android.Support.V4.App
{
    using View = global::Android.Views.View;

    public class Fragment : Java.Lang.Object
    {
        // 0 none, 1 created, 2 view created, 3 started, 4 resumed
        internal int State;
        internal int ContainerId;
        internal ViewGroup Container;
        internal string TagName;
        internal FragmentManager Manager;

        public Bundle Arguments { get; set; }
        public FragmentActivity Activity { get; internal set; }
        public Context Context => Activity;
        /// <summary>
        /// With no activity this falls back to a shared Resources instance, whereas the support
        /// library throws IllegalStateException for a fragment not attached to an activity.
        /// </summary>
        public Resources Resources => Activity?.Resources ?? Android.Content.Res.Resources.Instance;
        public virtual View View { get; internal set; }
        internal bool IsAdded => Manager != null && Manager.Added.Contains(this);
        public LayoutInflater GetLayoutInflater(Bundle savedFragmentState) => new LayoutInflater(Activity);

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnActivityCreated(Bundle savedInstanceState) { }
        public virtual void OnResume() { }
        public virtual void OnDestroy() { }
        public virtual void OnActivityResult(int requestCode, int resultCode, Intent data) { }

        public void StartActivity(Intent intent) => Activity.StartActivity(intent);
        public void StartActivityForResult(Intent intent, int requestCode) => ActivityStack.Start(Activity, this, intent, requestCode);
    }

    public class DialogFragment : Fragment
    {
        public Dialog Dialog { get; internal set; }
        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(Activity);
        public virtual void Show(FragmentManager manager, string tag) => manager.BeginTransaction().Add(this, tag).Commit();
        public virtual void Dismiss() { if (Dialog != null) Dialog.Dismiss(); else Manager?.RemoveNow(this, false); }
        internal void MakeDialog()
        {
            Dialog = OnCreateDialog(null);
            if (View != null) Dialog.SetContentView(View);
            Dialog.DismissEvent += (s, e) => { if (IsAdded) Manager.RemoveNow(this, false); };
        }
    }

    public class FragmentManager : Java.Lang.Object
    {
        internal readonly FragmentActivity Host;
        internal readonly List<Fragment> Added = new List<Fragment>();
        readonly List<FragmentTransaction> backStack = new List<FragmentTransaction>();
        readonly List<FragmentTransaction> pending = new List<FragmentTransaction>();
        internal int State;
        internal FragmentManager(FragmentActivity host) { Host = host; }

        public virtual FragmentTransaction BeginTransaction() => new FragmentTransaction(this);
        internal bool PopBackStackImmediate()
        {
            ExecutePendingTransactions();
            if (backStack.Count == 0) return false;
            var t = backStack[backStack.Count - 1];
            backStack.RemoveAt(backStack.Count - 1);
            t.Revert();
            return true;
        }
        internal bool ExecutePendingTransactions()
        {
            bool any = false;
            while (pending.Count > 0) { var t = pending[0]; pending.RemoveAt(0); t.Apply(); if (t.OnBackStack) backStack.Add(t); any = true; }
            return any;
        }

        internal void Enqueue(FragmentTransaction t) { pending.Add(t); Looper.Post(() => ExecutePendingTransactions()); }
        internal void SetState(int state) { ExecutePendingTransactions(); State = state; foreach (var f in Added.ToList()) MoveTo(f, state); }

        internal void AddNow(Fragment f, int containerId, ViewGroup container, string tag)
        {
            f.Manager = this; f.Activity = Host; f.ContainerId = containerId; f.Container = container; f.TagName = tag;
            Added.Add(f);
            MoveTo(f, State);
        }
        // a fragment kept on the back stack keeps its instance but loses its view
        internal void RemoveNow(Fragment f, bool keep)
        {
            if (!Added.Remove(f)) return;
            MoveTo(f, keep ? Math.Min(f.State, 1) : 0);
        }

        /// <summary>
        /// Moving between states calls only OnCreateView with OnActivityCreated, OnResume and
        /// OnDestroy, whereas the support library also calls OnCreate, OnStart, OnPause, OnStop and
        /// OnDestroyView on the way.
        /// </summary>
        void MoveTo(Fragment f, int target)
        {
            while (f.State < target)
            {
                int s = f.State;
                f.State++;
                if (s == 1) CreateView(f);
                else if (s == 2 && f is DialogFragment df) df.Dialog?.Show();
                else if (s == 3) f.OnResume();
            }
            while (f.State > target)
            {
                int s = f.State;
                f.State--;
                if (s == 3 && f is DialogFragment df) df.Dialog?.Hide();
                else if (s == 2) DestroyView(f);
                else if (s == 1) f.OnDestroy();
            }
        }

        void CreateView(Fragment f)
        {
            var container = f.Container ?? (f.ContainerId != 0 ? Host.FindViewById(f.ContainerId) as ViewGroup : null);
            if (f.ContainerId != 0 && container == null) throw new Java.Lang.RuntimeException("IllegalArgumentException: No view found for id 0x" + f.ContainerId.ToString("x") + " for fragment " + f.GetType().Name);
            var v = f.OnCreateView(new LayoutInflater(Host), container, null);
            f.View = v;
            if (v != null && container != null && !(f is DialogFragment)) container.AddView(v);
            f.OnActivityCreated(null);
            if (f is DialogFragment df) df.MakeDialog();
        }

        void DestroyView(Fragment f)
        {
            if (f is DialogFragment df) { var d = df.Dialog; df.Dialog = null; d?.Dismiss(); }
            var v = f.View;
            if (v == null) return;
            (v.ParentGroup)?.RemoveView(v);
            f.View = null;
            // fragments shown inside this view (pager pages) go with it
            foreach (var inner in Added.Where(o => o.Container != null && Inside(o.Container, v)).ToList()) RemoveNow(inner, false);
        }

        static bool Inside(View child, View root) { for (var p = child; p != null; p = p.ParentGroup) if (p == root) return true; return false; }
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        readonly FragmentManager manager;
        readonly List<(char op, int id, Fragment f, string tag)> ops = new List<(char, int, Fragment, string)>();
        readonly List<Fragment> replaced = new List<Fragment>();
        internal bool OnBackStack;
        internal FragmentTransaction(FragmentManager manager) { this.manager = manager; }

        FragmentTransaction Op(char op, int id, Fragment f, string tag) { ops.Add((op, id, f, tag)); return this; }
        internal FragmentTransaction Add(Fragment fragment, string tag) => Op('a', 0, fragment, tag);
        public virtual FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag) => Op('r', containerViewId, fragment, tag);
        /// <summary>
        /// The name is ignored here, whereas the support library records it on the back stack
        /// entry.
        /// </summary>
        public virtual FragmentTransaction AddToBackStack(string name) { OnBackStack = true; return this; }
        /// <summary>
        /// Always returns 0, whereas the support library returns the back stack entry's id after
        /// AddToBackStack and a negative number otherwise.
        /// </summary>
        public virtual int Commit() { manager.Enqueue(this); return 0; }

        internal void Apply()
        {
            foreach (var (op, id, f, tag) in ops)
            {
                if (op == 'r')
                    foreach (var old in manager.Added.Where(x => x.ContainerId == id && x != f).ToList()) { replaced.Add(old); manager.RemoveNow(old, OnBackStack); }
                manager.AddNow(f, id, null, tag);
            }
        }

        internal void Revert()
        {
            foreach (var (op, id, f, tag) in Enumerable.Reverse(ops))
            {
                manager.RemoveNow(f, false);
                if (op == 'r') foreach (var old in replaced) manager.AddNow(old, old.ContainerId, null, old.TagName);
            }
        }
    }

    public class FragmentActivity : Android.App.Activity
    {
        FragmentManager fragments;
        public virtual FragmentManager SupportFragmentManager => fragments ??= new FragmentManager(this);
        internal override void DoCreate() { base.DoCreate(); SupportFragmentManager.SetState(1); }
        internal override void DoStart() { SupportFragmentManager.SetState(3); base.DoStart(); }
        internal override void DoResume() { base.DoResume(); SupportFragmentManager.SetState(4); }
        internal override void DoPause() { SupportFragmentManager.SetState(3); base.DoPause(); }
        internal override void DoStop() { SupportFragmentManager.SetState(2); base.DoStop(); }
        internal override void DoDestroy() { SupportFragmentManager.SetState(0); base.DoDestroy(); }
        public override void OnBackPressed() { if (!SupportFragmentManager.PopBackStackImmediate()) base.OnBackPressed(); }
    }

    public abstract class FragmentPagerAdapter : Android.Support.V4.View.PagerAdapter
    {
        readonly FragmentManager manager;
        readonly Dictionary<int, Fragment> made = new Dictionary<int, Fragment>();
        protected FragmentPagerAdapter(FragmentManager fm) { manager = fm; }
        public abstract Fragment GetItem(int position);
        /// <summary>
        /// The fragment is added at once and cached by position here, whereas the support library
        /// looks it up by its tag and batches adds and detaches in a transaction it commits in
        /// FinishUpdate.
        /// </summary>
        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            if (!made.TryGetValue(position, out var f)) made[position] = f = GetItem(position);
            manager.AddNow(f, container.Id, container, "android:switcher:" + container.Id + ":" + position);
            return f;
        }
        // a page out of reach keeps its fragment, without its view
        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) => manager.RemoveNow((Fragment)@object, true);
        public override bool IsViewFromObject(View view, Java.Lang.Object @object) => ((Fragment)@object).View == view;
    }

    public abstract class FragmentStatePagerAdapter : Android.Support.V4.View.PagerAdapter
    {
        readonly FragmentManager manager;
        protected FragmentStatePagerAdapter(FragmentManager fm) { manager = fm; }
        public abstract Fragment GetItem(int position);
        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            var f = GetItem(position);
            manager.AddNow(f, container.Id, container, null);
            return f;
        }
        /// <summary>
        /// Removes the page's fragment without saving its state, whereas the support library's
        /// state adapter saves each destroyed page's state and restores it when that page is made
        /// again.
        /// </summary>
        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) => manager.RemoveNow((Fragment)@object, false);
        public override bool IsViewFromObject(View view, Java.Lang.Object @object) => ((Fragment)@object).View == view;
    }

    public class NotificationCompat : Java.Lang.Object
    {
        public class Builder : Java.Lang.Object
        {
            readonly Notification n = new Notification();
            public Builder(Context context) { }
            public virtual Notification Build() => n;
            /// <summary>
            /// SetAutoCancel, SetSmallIcon, SetTicker and SetWhen ignore their arguments here, as
            /// the constructor ignores its context, whereas the support library records each of
            /// them on the notification.
            /// </summary>
            public virtual Builder SetAutoCancel(bool autoCancel) => this;
            public virtual Builder SetContentIntent(PendingIntent intent) { n.ContentIntent = intent; return this; }
            public virtual Builder SetContentText(string text) { n.Text = text; return this; }
            public virtual Builder SetContentTitle(string title) { n.Title = title; return this; }
            public virtual Builder SetSmallIcon(int icon) => this;
            public virtual Builder SetTicker(string tickerText) => this;
            public virtual Builder SetWhen(long when) => this;
        }
    }
}

namespace Android.Support.V4.Content
{
    // imported by the app, nothing of it used
    public class ContextCompat : Java.Lang.Object { }
}
