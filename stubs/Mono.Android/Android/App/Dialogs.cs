// Stand-in for Mono.Android's Android.App dialogs: Dialog, AlertDialog(.Builder), ProgressDialog, DatePickerDialog; the host shows the top one.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public class Dialog : Java.Lang.Object
    {
        // shown dialogs, oldest first
        internal static readonly List<Dialog> Shown = new List<Dialog>();
        internal readonly FrameLayout Content;
        readonly Window window;
        internal bool Cancelable = true;
        internal string TitleText;

        public Dialog(Context context) : this(context, 0) { }
        public Dialog(Context context, int themeResId)
        {
            Context = context;
            Content = new FrameLayout(context) { Id = 16908290 };
            window = new Window(Content);
        }
        public Context Context { get; }
        internal Activity Owner => Context as Activity;
        public virtual Window Window => window;
        public virtual bool IsShowing { get { lock (Shown) return Shown.Contains(this); } }
        public virtual View FindViewById(int id) => Content.FindViewById(id);
        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);
        /// <summary>
        /// This stub always returns true and records nothing, unlike Android, which reports whether
        /// the feature is supported and throws if it is requested after content has been added.
        /// </summary>
        public bool RequestWindowFeature(int featureId) => true;
        public virtual void SetContentView(int layoutResID) { Content.RemoveAllViews(); new LayoutInflater(Context).Inflate(layoutResID, Content, true); }
        public virtual void SetContentView(View view) { Content.RemoveAllViews(); Content.AddView(view); }
        public virtual void SetCancelable(bool flag) => Cancelable = flag;
        /// <summary>
        /// This stub ignores the setting, unlike Android, where true makes a touch outside the
        /// window cancel a cancelable dialog.
        /// </summary>
        public virtual void SetCanceledOnTouchOutside(bool cancel) { }
        internal void SetTitle(string title) => TitleText = title;
        public virtual void Show() { lock (Shown) if (!Shown.Contains(this)) Shown.Add(this); }
        internal void Hide() { lock (Shown) Shown.Remove(this); }
        public virtual void Dismiss()
        {
            bool was;
            lock (Shown) was = Shown.Remove(this);
            if (was) DismissEvent?.Invoke(this, EventArgs.Empty);
        }
        public virtual void Cancel() => Dismiss();
        internal event EventHandler DismissEvent;
    }

    public class AlertDialog : Dialog
    {
        internal readonly LinearLayout Root;
        internal readonly TextView MessageView;
        protected AlertDialog(Context context) : this(context, 0) { }
        protected AlertDialog(Context context, int themeResId) : base(context, themeResId)
        {
            Root = new LinearLayout(context);
            MessageView = new TextView(context) { Id = ResourceIds.Framework["message"], Visibility = ViewStates.Gone };
            Root.AddView(MessageView);
            base.SetContentView(Root);
        }
        public virtual void SetMessage(string message) { MessageView.Text = message; MessageView.Visibility = message == null ? ViewStates.Gone : ViewStates.Visible; }
        internal void AddButton(int which, string text, EventHandler<DialogClickEventArgs> handler)
        {
            var b = new Button(Context) { Id = ResourceIds.Framework["button" + -which], Text = text };
            b.Click += (s, e) => { handler?.Invoke(this, new DialogClickEventArgs(which)); Dismiss(); };
            Root.AddView(b);
        }
        internal void AddList(IListAdapter adapter, int checkedItem, EventHandler<DialogClickEventArgs> handler)
        {
            var list = new ListView(Context) { Id = ResourceIds.Framework["list"], Adapter = adapter, SelectedItemPosition = checkedItem };
            list.ItemClick += (s, e) => { list.SelectedItemPosition = e.Position; handler?.Invoke(this, new DialogClickEventArgs(e.Position)); };
            Root.AddView(list, Math.Min(1, Root.Children.Count));
        }

        public class Builder : Java.Lang.Object
        {
            readonly Context context;
            readonly List<Action<AlertDialog>> steps = new List<Action<AlertDialog>>();
            public Builder(Context context) { this.context = context; }
            public Builder(Context context, int themeResId) : this(context) { }
            Builder Step(Action<AlertDialog> step) { steps.Add(step); return this; }
            public virtual Builder SetTitle(string title) => Step(d => d.SetTitle(title));
            public virtual Builder SetMessage(string message) => Step(d => d.SetMessage(message));
            /// <summary>
            /// This stub ignores the icon, unlike Android, which shows it beside the title.
            /// </summary>
            public virtual Builder SetIcon(int iconId) => this;
            public virtual Builder SetCancelable(bool cancelable) => Step(d => d.SetCancelable(cancelable));
            public virtual Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => Step(d => d.AddButton(-1, text, handler));
            public virtual Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => Step(d => d.AddButton(-2, text, handler));
            public virtual Builder SetSingleChoiceItems(IListAdapter adapter, int checkedItem, EventHandler<DialogClickEventArgs> handler) => Step(d => d.AddList(adapter, checkedItem, handler));
            public virtual AlertDialog Create()
            {
                var d = new AlertDialog(context);
                foreach (var s in steps) s(d);
                return d;
            }
            public virtual AlertDialog Show() { var d = Create(); d.Show(); return d; }
        }
    }

    public class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context) : base(context) { }
    }

    public class DatePickerDialog : AlertDialog
    {
        public interface IOnDateSetListener : Java.Lang.IJavaObject { void OnDateSet(DatePicker view, int year, int month, int dayOfMonth); }

        public DatePickerDialog(Context context, IOnDateSetListener listener, int year, int month, int dayOfMonth) : base(context)
        {
            DatePicker = new DatePicker(context) { Id = ResourceIds.Framework["datePicker"] };
            DatePicker.DateTime = new DateTime(year, month + 1, dayOfMonth);
            Root.AddView(DatePicker);
            AddButton(-1, "OK", (s, e) => listener?.OnDateSet(DatePicker, DatePicker.DateTime.Year, DatePicker.DateTime.Month - 1, DatePicker.DateTime.Day));
            AddButton(-2, "Cancel", null);
        }
        public DatePicker DatePicker { get; }
    }
}
