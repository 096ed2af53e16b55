// Stand-in for Mono.Android's Android.Views.View / ViewGroup: an in-memory view tree with state and raisable events; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Util;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }
    public enum OverScrollMode { Always = 0, IfContentScrolls = 1, Never = 2 }
    public enum FocusSearchDirection { Up = 33, Down = 130, Left = 17, Right = 66 }
    [Flags] public enum StatusBarVisibility { Visible = 0, Hidden = 1 }
    [Flags] public enum SystemUiFlags { Visible = 0, LowProfile = 1, HideNavigation = 2, Fullscreen = 4 }

    public interface IViewParent : Java.Lang.IJavaObject { }
    public interface IViewManager : Java.Lang.IJavaObject { }

    public class View : Java.Lang.Object
    {
        public View(Context context) { Context = context; }
        public View(Context context, IAttributeSet attrs) : this(context) { }

        public virtual Context Context { get; }
        public virtual int Id { get; set; } = -1;
        public virtual Java.Lang.Object Tag { get; set; }
        public virtual ViewStates Visibility { get; set; }
        public virtual bool Enabled { get; set; } = true;
        public virtual bool Clickable { get; set; }
        public virtual bool LongClickable { get; set; }
        public virtual bool Focusable { get; set; }
        public virtual bool Selected { get; set; }
        public virtual float Rotation { get; set; }
        public virtual float Alpha { get; set; } = 1;
        public virtual OverScrollMode OverScrollMode { get; set; }
        public virtual StatusBarVisibility SystemUiVisibility { get; set; }
        public virtual ViewGroup.LayoutParams LayoutParameters { get; set; }
        public virtual IViewParent Parent => ParentGroup;
        internal ViewGroup ParentGroup;
        public virtual int Width => LayoutParameters?.Width > 0 ? LayoutParameters.Width : 0;
        public virtual int Height => LayoutParameters?.Height > 0 ? LayoutParameters.Height : 0;
        public virtual int Left => 0;
        public virtual int Top => 0;
        public virtual Android.OS.IBinder WindowToken { get; } = new Android.OS.Binder();
        public virtual View RootView { get { View v = this; while (v.ParentGroup != null) v = v.ParentGroup; return v; } }
        public virtual bool IsFocused => Activity?.Focus == this;
        internal Android.App.Activity Activity => Context as Android.App.Activity;

        public event EventHandler Click;
        public event EventHandler<LongClickEventArgs> LongClick;
        public event EventHandler<TouchEventArgs> Touch;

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

        public virtual bool RequestFocus() { if (Activity != null) Activity.Focus = this; return true; }
        public virtual bool RequestFocus(FocusSearchDirection direction) => RequestFocus();
        public virtual void ClearFocus() { if (Activity?.Focus == this) Activity.Focus = null; }
        public virtual void RequestLayout() { }
        public virtual void Invalidate() { }
        protected virtual void OnDraw(Android.Graphics.Canvas canvas) { }
        public virtual void SetBackgroundColor(Android.Graphics.Color color) { }
        public virtual void SetBackgroundResource(int resid) { }
        public virtual void SetBackgroundDrawable(Android.Graphics.Drawables.Drawable d) { }
        public virtual void SetMinimumHeight(int minHeight) { }
        public virtual void SetMinimumWidth(int minWidth) { }
        public virtual void StartAnimation(Android.Views.Animations.Animation animation) { }
        public virtual void ClearAnimation() { }

        public class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool handled) { Handled = handled; }
            public bool Handled { get; set; }
        }
        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e) { Handled = handled; Event = e; }
            public bool Handled { get; set; }
            public MotionEvent Event { get; }
        }
    }

    public class ViewGroup : View, IViewManager, IViewParent
    {
        internal readonly List<View> Children = new List<View>();
        public ViewGroup(Context context) : base(context) { }
        public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public virtual int ChildCount => Children.Count;
        public virtual View GetChildAt(int index) => index >= 0 && index < Children.Count ? Children[index] : null;
        public virtual void AddView(View child) => AddView(child, -1);
        public virtual void AddView(View child, int index)
        {
            if (child.ParentGroup != null) throw new Java.Lang.RuntimeException("IllegalStateException: The specified child already has a parent. You must call removeView() on the child's parent first.");
            child.ParentGroup = this;
            if (index < 0 || index > Children.Count) Children.Add(child); else Children.Insert(index, child);
        }
        public virtual void AddView(View child, int width, int height) { child.LayoutParameters = new LayoutParams(width, height); AddView(child); }
        public virtual void AddView(View child, LayoutParams @params) { child.LayoutParameters = @params; AddView(child); }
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
            public const int FillParent = -1;
            public const int WrapContent = -2;
            public LayoutParams(int width, int height) { Width = width; Height = height; }
            public int Width { get; set; }
            public int Height { get; set; }
        }
        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }
            public int LeftMargin, TopMargin, RightMargin, BottomMargin;
            public virtual void SetMargins(int left, int top, int right, int bottom) { LeftMargin = left; TopMargin = top; RightMargin = right; BottomMargin = bottom; }
        }
    }

    public class ContextThemeWrapper : ContextWrapper { }

    public class InputEvent : Java.Lang.Object { }
    public sealed class MotionEvent : InputEvent, Android.OS.IParcelable { }
    public class KeyEvent : InputEvent, Android.OS.IParcelable { }

    public interface IMenuItem : Java.Lang.IJavaObject { int ItemId { get; } }
    sealed class MenuItem : Java.Lang.Object, IMenuItem { public MenuItem(int id) { ItemId = id; } public int ItemId { get; } }
}
