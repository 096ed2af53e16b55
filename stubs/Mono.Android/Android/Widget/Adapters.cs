// Stand-in for Mono.Android's adapters and adapter views (ListView, GridView, Spinner): rows come from the adapter's GetView, with convertView reuse.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    /// <summary>
    /// Adapter views build a row for every adapter position in one pass, after a posted layout,
    /// unlike Android, which makes only the rows on screen. A row's earlier view comes back as
    /// convertView only for the same position and the same view type, while Android may hand back
    /// any recycled view of that type, so GetView here is never shown a view taken from another
    /// position.
    /// </summary>
    public interface IAdapter : Java.Lang.IJavaObject
    {
        int Count { get; }
        int ViewTypeCount { get; }
        Java.Lang.Object GetItem(int position);
        long GetItemId(int position);
        int GetItemViewType(int position);
        View GetView(int position, View convertView, ViewGroup parent);
    }
    public interface IListAdapter : IAdapter { bool AreAllItemsEnabled(); bool IsEnabled(int position); }
    public interface ISpinnerAdapter : IAdapter { }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        internal event Action Changed;
        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
        public virtual int GetItemViewType(int position) => 0;
        public virtual int ViewTypeCount => 1;
        public virtual bool AreAllItemsEnabled() => true;
        public virtual bool IsEnabled(int position) => true;
        public virtual void NotifyDataSetChanged() => Changed?.Invoke();
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }
        public override Java.Lang.Object GetItem(int position) => Box(this[position]);
    }

    public class ArrayAdapter : BaseAdapter
    {
        readonly Context context;
        readonly int resource, textViewResourceId;
        internal readonly List<object> Items = new List<object>();
        public ArrayAdapter(Context context, int resource, int textViewResourceId) { this.context = context; this.resource = resource; this.textViewResourceId = textViewResourceId; }
        public ArrayAdapter(Context context, int resource, System.Collections.IList objects) : this(context, resource, 0) { foreach (var o in objects) Items.Add(o); }
        public override int Count => Items.Count;
        public override Java.Lang.Object GetItem(int position) => Box(Items[position]);
        public override long GetItemId(int position) => position;
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView ?? new LayoutInflater(context).Inflate(resource, parent, false);
            var text = (TextView)(textViewResourceId == 0 ? view : view.FindViewById(textViewResourceId));
            text.Text = Items[position]?.ToString();
            return view;
        }
        public virtual void Add(Java.Lang.Object @object) { Items.Add(@object); NotifyDataSetChanged(); }
    }

    public class ArrayAdapter<T> : ArrayAdapter
    {
        public ArrayAdapter(Context context, int resource, int textViewResourceId) : base(context, resource, textViewResourceId) { }
        public ArrayAdapter(Context context, int resource, IList<T> objects) : base(context, resource, (System.Collections.IList)objects.ToList()) { }
        public void Add(T @object) { Items.Add(@object); NotifyDataSetChanged(); }
    }

    public abstract class AdapterView : ViewGroup
    {
        List<View> rows = new List<View>();
        List<int> rowTypes = new List<int>();
        IAdapter raw;
        bool dirty;
        protected AdapterView(Context context) : base(context) { }

        internal IAdapter RawAdapter
        {
            get => raw;
            set
            {
                if (raw is BaseAdapter old) old.Changed -= DataChanged;
                raw = value;
                if (raw is BaseAdapter b) b.Changed += DataChanged;
                rows = new List<View>(); rowTypes = new List<int>(); SelectedItemPosition = -1;
                DataChanged();
            }
        }
        // rows are laid out soon after, as on a device; a finishing screen draws nothing
        internal virtual void DataChanged() { dirty = true; Android.OS.Looper.Post(() => { if (Activity?.IsFinishing != true) Rows(); }); }

        // the adapter's rows, made again after a change, each reusing the earlier view of its position and type
        internal List<View> Rows()
        {
            if (!dirty) return rows;
            dirty = false;
            var made = new List<View>(); var types = new List<int>();
            int count = raw?.Count ?? 0;
            for (int i = 0; i < count; i++)
            {
                int type = raw.GetItemViewType(i);
                var convert = i < rows.Count && rowTypes[i] == type ? rows[i] : null;
                var v = raw.GetView(i, convert, this);
                if (v != null && v.ParentGroup == null) v.ParentGroup = this;
                made.Add(v); types.Add(type);
            }
            rows = made; rowTypes = types;
            return rows;
        }

        internal virtual List<View> Headers => new List<View>();
        internal virtual List<View> Footers => new List<View>();
        // every row the host can see: headers, adapter rows, footers
        internal List<View> AllRows() => Headers.Concat(Rows()).Concat(Footers).ToList();
        // FindViewById sees the rows laid out so far; the host's screen lays them out first
        internal override IEnumerable<View> SearchChildren => Children.Concat(Headers).Concat(rows).Concat(Footers).Where(v => v != null).ToList();
        internal override IEnumerable<View> ShownChildren => Children.Concat(AllRows().Where(v => v != null)).ToList();

        public virtual int FirstVisiblePosition { get; internal set; }
        internal int SelectedItemPosition = -1;
        // the laid-out rows from the first visible one, as on a device
        public override View GetChildAt(int index) { var all = AllRows(); int i = FirstVisiblePosition + index; return i >= 0 && i < all.Count ? all[i] : null; }

        public event EventHandler<ItemClickEventArgs> ItemClick;
        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        long IdAt(int position) { int h = Headers.Count; return raw != null && position >= h && position - h < raw.Count ? raw.GetItemId(position - h) : -1; }
        internal bool PerformItemClick(int position)
        {
            var all = AllRows();
            if (position < 0 || position >= all.Count) throw new ArgumentOutOfRangeException(nameof(position), "no row " + position);
            if (ItemClick == null) return false;
            ItemClick(this, new ItemClickEventArgs(this, all[position], position, IdAt(position)));
            return true;
        }
        internal void RaiseItemSelected(int position)
        {
            SelectedItemPosition = position;
            var all = AllRows();
            ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, position < all.Count ? all[position] : null, position, IdAt(position)));
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }
        public class ItemSelectedEventArgs : ItemClickEventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) : base(parent, view, position, id) { }
        }
    }

    public abstract class AdapterView<T> : AdapterView where T : IAdapter
    {
        protected AdapterView(Context context) : base(context) { }
        public virtual T Adapter { get => (T)RawAdapter; set => RawAdapter = value; }
    }

    public abstract class AbsListView : AdapterView<IListAdapter>
    {
        protected AbsListView(Context context) : base(context) { }
        public event EventHandler<ScrollEventArgs> Scroll;
        // the host scrolls so that row `first` is at the top; a screen shows 5 rows
        internal void ScrollTo(int first)
        {
            int total = AllRows().Count;
            FirstVisiblePosition = Math.Max(0, Math.Min(first, total - 1));
            // A screen is taken to hold 5 rows, where Android reports the rows that actually fit.
            // Scrolling moves no views and makes no new rows.
            Scroll?.Invoke(this, new ScrollEventArgs(this, FirstVisiblePosition, Math.Min(5, total - FirstVisiblePosition), total));
        }

        public class ScrollEventArgs : EventArgs
        {
            public ScrollEventArgs(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount) { View = view; FirstVisibleItem = firstVisibleItem; VisibleItemCount = visibleItemCount; TotalItemCount = totalItemCount; }
            public AbsListView View { get; }
            public int FirstVisibleItem { get; }
            public int VisibleItemCount { get; }
            public int TotalItemCount { get; }
        }
    }

    public class ListView : AbsListView
    {
        readonly List<View> headers = new List<View>(), footers = new List<View>();
        public ListView(Context context) : base(context) { }
        internal override List<View> Headers => headers;
        internal override List<View> Footers => footers;
        public virtual int HeaderViewsCount => headers.Count;
        public virtual void AddHeaderView(View v) { headers.Add(v); v.ParentGroup ??= this; }
        public virtual void AddFooterView(View v) { footers.Add(v); v.ParentGroup ??= this; }
    }

    public class GridView : AbsListView
    {
        public GridView(Context context) : base(context) { }
    }

    public abstract class AbsSpinner : AdapterView<ISpinnerAdapter>
    {
        protected AbsSpinner(Context context) : base(context) { }
        // as on a device, a spinner with items selects the first one and reports it after layout
        internal override void DataChanged()
        {
            base.DataChanged();
            if (RawAdapter != null && RawAdapter.Count > 0 && SelectedItemPosition < 0) { SelectedItemPosition = 0; Android.OS.Looper.Post(() => RaiseItemSelected(SelectedItemPosition)); }
        }
        public virtual void SetSelection(int position)
        {
            if (position == SelectedItemPosition) return;
            SelectedItemPosition = position;
            Android.OS.Looper.Post(() => RaiseItemSelected(position));
        }
    }

    public class Spinner : AbsSpinner
    {
        public Spinner(Context context) : base(context) { }
        // a closed spinner shows only its selected row
        internal override IEnumerable<View> ShownChildren { get { var r = Rows(); return SelectedItemPosition >= 0 && SelectedItemPosition < r.Count ? new[] { r[SelectedItemPosition] } : new View[0]; } }
    }
}
