// Stand-in for Mono.Android's Android.Views.View / ViewGroup: an in-memory view tree with state and raisable events; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Util;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }
    public enum OverScrollMode { Never = 2 }
    public enum FocusSearchDirection { Down = 130 }
    [Flags] public enum StatusBarVisibility { Visible = 0, Hidden = 1 }
    [Flags] public enum SystemUiFlags { LowProfile = 1 }

    public interface IViewParent : Java.Lang.IJavaObject { }

    public class View : Java.Lang.Object
    {
        public View(Context context) { Context = context; }
        /// <summary>
        /// The attribute set is ignored; Android reads the view's XML attributes from it here.
        /// </summary>
        public View(Context context, IAttributeSet attrs) : this(context) { }

        public virtual Context Context { get; }
        public virtual int Id { get; set; } = -1;
        public virtual Java.Lang.Object Tag { get; set; }
        public virtual ViewStates Visibility { get; set; }
        public virtual bool Enabled { get; set; } = true;
        public virtual bool Clickable { get; set; }
        public virtual bool LongClickable { get; set; }
        public virtual bool Focusable { get; set; }
        public virtual float Rotation { get; set; }
        public virtual OverScrollMode OverScrollMode { get; set; }
        public virtual StatusBarVisibility SystemUiVisibility { get; set; }
        public virtual ViewGroup.LayoutParams LayoutParameters { get; set; }
        // nothing is laid out: a view measures what its layout parameters ask for
        public int Width => LayoutParameters?.Width > 0 ? LayoutParameters.Width : 0;
        /// <summary>
        /// MatchParent (-1), WrapContent (-2) or no layout parameters give 0, where Android reports
        /// the size the view was laid out at.
        /// </summary>
        public int Height => LayoutParameters?.Height > 0 ? LayoutParameters.Height : 0;
        public virtual IViewParent Parent => ParentGroup;
        internal ViewGroup ParentGroup;
        /// <summary>
        /// Each view gets its own new Binder, so two views of one window have different tokens; on
        /// Android they share the window's token, and a view not attached to a window gives null.
        /// </summary>
        public virtual Android.OS.IBinder WindowToken { get; } = new Android.OS.Binder();
        internal View RootView { get { View v = this; while (v.ParentGroup != null) v = v.ParentGroup; return v; } }
        internal Android.App.Activity Activity => Context as Android.App.Activity;

        public event EventHandler Click;
        public event EventHandler<LongClickEventArgs> LongClick;

        public virtual View FindViewById(int id) => Find(id);
        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);
        internal virtual View Find(int id) => Id == id ? this : null;
        // children as the host sees them (list rows, pager pages included)
        internal virtual IEnumerable<View> ShownChildren => Enumerable.Empty<View>();

        public virtual bool PerformClick()
        {
            if (Click == null) return false;
            Click(this, EventArgs.Empty);
            return true;
        }
        public virtual bool PerformLongClick()
        {
            if (LongClick == null) return false;
            var e = new LongClickEventArgs(true);
            LongClick(this, e);
            return e.Handled;
        }
        internal bool HasClick => Click != null;
        internal bool HasLongClick => LongClick != null;

        public bool Post(Action action) { Android.OS.Looper.Post(action); return true; }
        public bool PostDelayed(Action action, long delayMillis) { Android.OS.Looper.Post(action, delayMillis); return true; }

        /// <summary>
        /// Focus is always granted and true returned, even for a hidden or non-focusable view;
        /// Android returns false for such a view.
        /// </summary>
        public virtual bool RequestFocus() { if (Activity != null) Activity.Focus = this; return true; }
        public virtual bool RequestFocus(FocusSearchDirection direction) => RequestFocus();
        public virtual void ClearFocus() { if (Activity?.Focus == this) Activity.Focus = null; }
        public virtual void RequestLayout() { }
        public virtual void Invalidate() { }
        protected virtual void OnDraw(Android.Graphics.Canvas canvas) { }
        public virtual void SetBackgroundColor(Android.Graphics.Color color) { }
        public virtual void SetBackgroundResource(int resid) { }
        public virtual void SetMinimumHeight(int minHeight) { }
        public virtual void SetMinimumWidth(int minWidth) { }
        public virtual void StartAnimation(Android.Views.Animations.Animation animation) { }

        public class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool handled) { Handled = handled; }
            public bool Handled { get; set; }
        }
        public class TouchEventArgs : EventArgs { }
    }

    public class ViewGroup : View, IViewParent
    {
        internal readonly List<View> Children = new List<View>();
        public ViewGroup(Context context) : base(context) { }

        public virtual View GetChildAt(int index) => index >= 0 && index < Children.Count ? Children[index] : null;
        public virtual void AddView(View child) => AddView(child, -1);
        public virtual void AddView(View child, int index)
        {
            if (child.ParentGroup != null) throw new Java.Lang.RuntimeException("IllegalStateException: The specified child already has a parent. You must call removeView() on the child's parent first.");
            child.ParentGroup = this;
            if (index < 0 || index > Children.Count) Children.Add(child); else Children.Insert(index, child);
        }
        public virtual void AddView(View child, int width, int height) { child.LayoutParameters = new LayoutParams(width, height); AddView(child); }
        public virtual void RemoveView(View view) { if (Children.Remove(view)) view.ParentGroup = null; }
        public virtual void RemoveAllViews() { foreach (var c in Children) c.ParentGroup = null; Children.Clear(); }

        internal override View Find(int id)
        {
            if (Id == id) return this;
            foreach (var c in SearchChildren) { var v = c.Find(id); if (v != null) return v; }
            return null;
        }
        internal virtual IEnumerable<View> SearchChildren => Children.ToList();
        internal override IEnumerable<View> ShownChildren => Children.ToList();

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;
            public LayoutParams(int width, int height) { Width = width; Height = height; }
            public int Width { get; set; }
            public int Height { get; set; }
        }
        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }
            /// <summary>
            /// The margins are dropped; Android stores them in the layout parameters.
            /// </summary>
            public virtual void SetMargins(int left, int top, int right, int bottom) { }
        }
    }

    public class ContextThemeWrapper : ContextWrapper { }

    public sealed class MotionEvent : Java.Lang.Object { }

    public interface IMenuItem : Java.Lang.IJavaObject { int ItemId { get; } }
    sealed class MenuItem : Java.Lang.Object, IMenuItem { public MenuItem(int id) { ItemId = id; } public int ItemId { get; } }
}
