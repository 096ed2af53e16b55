// Stand-in for Xamarin.Android.Support (Android.Support.V4.View / .Widget): PagerAdapter, ViewPager, DrawerLayout, SwipeRefreshLayout.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;

namespace Android.Support.V4.View
{
    using View = global::Android.Views.View;

    public abstract class PagerAdapter : Java.Lang.Object
    {
        public const int PositionNone = -2;
        internal event Action Changed;
        public abstract int Count { get; }
        public abstract bool IsViewFromObject(View view, Java.Lang.Object @object);
        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position) => throw new Java.Lang.RuntimeException("UnsupportedOperationException: Required method instantiateItem was not overridden");
        public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) => throw new Java.Lang.RuntimeException("UnsupportedOperationException: Required method destroyItem was not overridden");
        // POSITION_UNCHANGED
        public virtual int GetItemPosition(Java.Lang.Object @object) => -1;
        public virtual float GetPageWidth(int position) => 1f;
        public virtual Java.Lang.ICharSequence GetPageTitleFormatted(int position) => null;
        public virtual void NotifyDataSetChanged() => Changed?.Invoke();
    }

    public class ViewPager : ViewGroup
    {
        PagerAdapter adapter;
        int current, limit = 1;
        readonly SortedDictionary<int, Java.Lang.Object> items = new SortedDictionary<int, Java.Lang.Object>();
        public ViewPager(Context context) : base(context) { }

        public virtual PagerAdapter Adapter
        {
            get => adapter;
            set
            {
                if (adapter != null)
                {
                    adapter.Changed -= DataChanged;
                    foreach (var p in items.ToList()) adapter.DestroyItem(this, p.Key, p.Value);
                    items.Clear();
                }
                adapter = value;
                current = 0;
                if (adapter == null) return;
                adapter.Changed += DataChanged;
                Populate();
            }
        }
        public virtual int CurrentItem { get => current; set => SetCurrentItem(value, true); }
        public virtual int OffscreenPageLimit { get => limit; set { limit = Math.Max(1, value); Populate(); } }

        /// <summary>
        /// The smoothScroll argument is ignored and the page changes at once; one PageScrolled with
        /// offset 0 is raised before PageSelected, whereas Android's ViewPager raises
        /// onPageSelected first and then scroll callbacks as the page moves.
        /// </summary>
        public virtual void SetCurrentItem(int item, bool smoothScroll)
        {
            if (adapter == null || adapter.Count == 0) return;
            item = Math.Max(0, Math.Min(item, adapter.Count - 1));
            bool changed = item != current;
            current = item;
            Populate();
            if (!changed) return;
            PageScrolled?.Invoke(this, new PageScrolledEventArgs(item, 0));
            PageSelected?.Invoke(this, new PageSelectedEventArgs(item));
        }

        void DataChanged()
        {
            foreach (var p in items.ToList())
            {
                int np = adapter.GetItemPosition(p.Value);
                if (np == PagerAdapter.PositionNone) { items.Remove(p.Key); adapter.DestroyItem(this, p.Key, p.Value); }
                else if (np >= 0 && np != p.Key) { items.Remove(p.Key); items[np] = p.Value; }
            }
            current = Math.Max(0, Math.Min(current, adapter.Count - 1));
            Populate();
        }

        // the current page and `limit` pages either side exist; the others are destroyed
        void Populate()
        {
            if (adapter == null) return;
            int count = adapter.Count;
            foreach (var p in items.ToList())
                if (p.Key < current - limit || p.Key > current + limit || p.Key >= count) { items.Remove(p.Key); adapter.DestroyItem(this, p.Key, p.Value); }
            for (int p = Math.Max(0, current - limit); p <= Math.Min(count - 1, current + limit); p++)
                if (!items.ContainsKey(p)) items[p] = adapter.InstantiateItem(this, p);
        }

        // the host sees the current page only
        internal override IEnumerable<View> ShownChildren => adapter != null && items.TryGetValue(current, out var o) ? Children.Where(v => adapter.IsViewFromObject(v, o)).ToList() : new List<View>();

        public event EventHandler<PageSelectedEventArgs> PageSelected;
        public event EventHandler<PageScrolledEventArgs> PageScrolled;

        public class PageSelectedEventArgs : EventArgs
        {
            public PageSelectedEventArgs(int position) { Position = position; }
            public int Position { get; }
        }
        public class PageScrolledEventArgs : EventArgs
        {
            public PageScrolledEventArgs(int position, float positionOffset) { Position = position; PositionOffset = positionOffset; }
            public int Position { get; }
            public float PositionOffset { get; }
        }
    }
}

namespace Android.Support.V4.Widget
{
    using View = global::Android.Views.View;

    // the first child is the content, the others are drawers, shown while open
    public class DrawerLayout : ViewGroup
    {
        readonly HashSet<View> open = new HashSet<View>();
        IDrawerListener listener;
        public DrawerLayout(Context context) : base(context) { }

        public virtual bool IsDrawerOpen(View drawer) => open.Contains(drawer);
        public virtual void OpenDrawer(View drawer)
        {
            if (drawer == null) throw new ArgumentNullException(nameof(drawer));
            // Any non-null view is accepted, the content view included, and the listener hears at
            // once; Android throws IllegalArgumentException for a view that is not a drawer and
            // reports it opened only after the slide.
            if (!open.Add(drawer)) return;
            listener?.OnDrawerOpened(drawer);
        }
        public virtual void CloseDrawer(View drawer)
        {
            if (drawer == null) throw new ArgumentNullException(nameof(drawer));
            if (!open.Remove(drawer)) return;
            // as on Android, the drawer reports closed after its slide, once the caller's UI work is done
            Android.OS.Looper.Post(() =>
            {
                listener?.OnDrawerClosed(drawer);
                DrawerClosed?.Invoke(this, new DrawerClosedEventArgs());
            });
        }
        public virtual void CloseDrawers() { foreach (var d in open.ToList()) CloseDrawer(d); }
        public virtual void SetDrawerListener(IDrawerListener listener) => this.listener = listener;
        internal IEnumerable<View> Drawers => Children.Skip(1);
        internal override IEnumerable<View> ShownChildren => Children.Take(1).Concat(Children.Skip(1).Where(open.Contains)).ToList();

        public event EventHandler<DrawerClosedEventArgs> DrawerClosed;

        /// <summary>
        /// Android's DrawerLayout.IDrawerListener also declares OnDrawerSlide and
        /// OnDrawerStateChanged; this stub has only the two callbacks it raises.
        /// </summary>
        public interface IDrawerListener : Java.Lang.IJavaObject
        {
            void OnDrawerClosed(View drawerView);
            void OnDrawerOpened(View drawerView);
        }
        public class DrawerClosedEventArgs : EventArgs { }
    }

    public class SwipeRefreshLayout : ViewGroup
    {
        public SwipeRefreshLayout(Context context) : base(context) { }
        public virtual bool Refreshing { get; set; }
        /// <summary>
        /// The colours are ignored, as nothing is drawn here.
        /// </summary>
        public virtual void SetColorSchemeResources(params int[] colorResIds) { }
        public event EventHandler Refresh;
        // the user pulls the list down
        internal void Pull() { Refreshing = true; Refresh?.Invoke(this, EventArgs.Empty); }
    }
}
