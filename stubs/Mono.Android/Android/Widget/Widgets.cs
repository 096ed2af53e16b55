// Stand-in for Mono.Android's Android.Widget views: text, buttons, images, progress, layouts, search, date picker, video, toasts.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Text;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class TextView : View
    {
        string text = "";
        public TextView(Context context) : base(context) { }
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public string Text
        {
            get => text;
            set
            {
                string before = text;
                text = value ?? "";
                TextChanged?.Invoke(this, new TextChangedEventArgs(text, 0, before.Length, text.Length));
                AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(null));
            }
        }
        public string Hint { get; set; }
        public string Error { get; set; }
        public virtual GravityFlags Gravity { get; set; }
        public virtual float TextSize { get; set; } = 14;
        public virtual int MaxLines { get; set; }
        public virtual void SetError(string error, Android.Graphics.Drawables.Drawable icon) { Error = error; if (error != null) RequestFocus(); }
        public virtual void SetMaxWidth(int maxpixels) { }
        public virtual void SetTextColor(Android.Graphics.Color color) { }
        public virtual void SetTextSize(ComplexUnitType unit, float size) => TextSize = size;
        public virtual void SetTypeface(Android.Graphics.Typeface tf, Android.Graphics.TypefaceStyle style) { }
        public virtual void SetText(string text, BufferType type) => Text = text;
        public virtual void Append(string text) => Text += text;

        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;
        public event EventHandler<EditorActionEventArgs> EditorAction;
        // the keyboard's action key (Done, Go, Search...)
        internal bool RaiseEditorAction(Android.Views.InputMethods.ImeAction action)
        {
            if (EditorAction == null) return false;
            var e = new EditorActionEventArgs(false, action, null);
            EditorAction(this, e);
            return e.Handled;
        }

        public enum BufferType { Normal = 0, Spannable = 1, Editable = 2 }

        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(bool handled, Android.Views.InputMethods.ImeAction actionId, KeyEvent e) { Handled = handled; ActionId = actionId; Event = e; }
            public bool Handled { get; set; }
            public Android.Views.InputMethods.ImeAction ActionId { get; }
            public KeyEvent Event { get; }
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { Focusable = Clickable = true; }
        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { Focusable = Clickable = true; }
        public virtual int SelectionStart { get; private set; }
        public virtual void SetSelection(int index) => SelectionStart = index;
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { Clickable = true; }
        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; }
    }

    public interface ICheckable : Java.Lang.IJavaObject { bool Checked { get; set; } void Toggle(); }

    public abstract class CompoundButton : Button, ICheckable
    {
        bool isChecked;
        protected CompoundButton(Context context) : base(context) { }
        protected CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public virtual bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                if (value && ParentGroup is RadioGroup group) group.Checked(this);
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
            }
        }
        public virtual void Toggle() => Checked = !Checked;
        public override bool PerformClick() { Toggle(); base.PerformClick(); return true; }
        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }
            public bool IsChecked { get; }
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context) { }
        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class Switch : CompoundButton
    {
        public Switch(Context context) : base(context) { }
        public Switch(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context) { }
        public RadioButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        // a radio button is only ever checked by a click
        public override void Toggle() { if (!Checked) Checked = true; }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        internal int ImageResource;
        internal object Image;
        public virtual void SetColorFilter(Android.Graphics.Color color) { }
        public virtual void SetImageBitmap(Android.Graphics.Bitmap bm) { Image = bm; ImageResource = 0; }
        public virtual void SetImageResource(int resId) { ImageResource = resId; Image = null; }
        public virtual void SetImageURI(Android.Net.Uri uri) { Image = uri; ImageResource = 0; }
        public virtual void SetImageDrawable(Android.Graphics.Drawables.Drawable drawable) { Image = drawable; ImageResource = 0; }
        public virtual void SetMaxHeight(int maxHeight) { }
        public virtual void SetMaxWidth(int maxWidth) { }
        public virtual void SetScaleType(ScaleType scaleType) { }

        public sealed class ScaleType : Java.Lang.Object
        {
            public static ScaleType Center { get; } = new ScaleType();
            public static ScaleType CenterCrop { get; } = new ScaleType();
            public static ScaleType FitXy { get; } = new ScaleType();
        }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context) { Clickable = true; }
        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; }
    }

    public class ProgressBar : View
    {
        int progress;
        public ProgressBar(Context context) : base(context) { }
        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public virtual int Max { get; set; } = 100;
        public virtual int Progress { get => progress; set => progress = Math.Max(0, Math.Min(value, Max)); }
    }

    public abstract class AbsSeekBar : ProgressBar
    {
        protected AbsSeekBar(Context context) : base(context) { }
        protected AbsSeekBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class SeekBar : AbsSeekBar
    {
        public SeekBar(Context context) : base(context) { }
        public SeekBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public virtual Orientation Orientation { get; set; }
        public virtual void SetGravity(GravityFlags gravity) { }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, float weight) : base(width, height) { Weight = weight; }
            public float Weight { get; set; }
            public GravityFlags Gravity { get; set; }
        }
    }
    public enum Orientation { Horizontal = 0, Vertical = 1 }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }
        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public virtual void SetGravity(GravityFlags gravity) { }
    }

    public class AbsoluteLayout : ViewGroup
    {
        public AbsoluteLayout(Context context) : base(context) { }
        public AbsoluteLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context) { }
        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public virtual bool FullScroll(FocusSearchDirection direction) => true;
    }

    public class HorizontalScrollView : FrameLayout
    {
        public HorizontalScrollView(Context context) : base(context) { }
        public HorizontalScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class RadioGroup : LinearLayout
    {
        public RadioGroup(Context context) : base(context) { }
        public RadioGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public virtual int CheckedRadioButtonId { get; private set; } = -1;
        internal void Checked(CompoundButton button)
        {
            CheckedRadioButtonId = button.Id;
            foreach (var c in Children) if (c != button && c is RadioButton r) r.Checked = false;
        }
    }

    public class DatePicker : FrameLayout
    {
        public DatePicker(Context context) : base(context) { }
        public DatePicker(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public DateTime DateTime { get; set; } = DateTime.Today;
        public virtual int Year => DateTime.Year;
        public virtual int Month => DateTime.Month - 1;
        public virtual int DayOfMonth => DateTime.Day;
        public virtual long MinDate { get; set; }
        public virtual long MaxDate { get; set; }
        public virtual void UpdateDate(int year, int month, int dayOfMonth) => DateTime = new DateTime(year, month + 1, dayOfMonth);
    }

    public class MediaController : FrameLayout
    {
        public interface IMediaPlayerControl : Java.Lang.IJavaObject { }
        public MediaController(Context context) : base(context) { }
        public virtual void SetAnchorView(View view) { }
    }

    public class VideoView : SurfaceView, MediaController.IMediaPlayerControl
    {
        public VideoView(Context context) : base(context) { }
        public VideoView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        internal string Source;
        public virtual bool IsPlaying { get; private set; }
        public virtual void SetMediaController(MediaController controller) { }
        public virtual void SetVideoPath(string path) => Source = path;
        public virtual void SetVideoURI(Android.Net.Uri uri) => Source = uri?.ToString();
        public virtual void Start() => IsPlaying = Source != null;
        public virtual void Pause() => IsPlaying = false;
        public virtual void StopPlayback() => IsPlaying = false;
    }

    // holds the query field and the close button under the framework ids that Resources.GetIdentifier gives
    public class SearchView : LinearLayout
    {
        readonly EditText query;
        public SearchView(Context context) : this(context, null) { }
        public SearchView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            query = new EditText(context) { Id = ResourceIds.Framework["search_src_text"] };
            var close = new ImageView(context) { Id = ResourceIds.Framework["search_close_btn"] };
            close.Click += (s, e) => query.Text = "";
            AddView(query);
            AddView(close);
            query.TextChanged += (s, e) => QueryTextChange?.Invoke(this, new QueryTextChangeEventArgs(false, query.Text));
            query.EditorAction += (s, e) => { var a = new QueryTextSubmitEventArgs(false, query.Text); QueryTextSubmit?.Invoke(this, a); e.Handled = a.Handled; };
        }
        public virtual string Query => query.Text;
        public virtual void SetQuery(string q, bool submit) { query.Text = q; if (submit) query.RaiseEditorAction(Android.Views.InputMethods.ImeAction.Search); }
        public virtual void SetQueryHint(string hint) => query.Hint = hint;
        public virtual void SetIconifiedByDefault(bool iconified) { }
        public event EventHandler<QueryTextChangeEventArgs> QueryTextChange;
        public event EventHandler<QueryTextSubmitEventArgs> QueryTextSubmit;

        public class QueryTextChangeEventArgs : EventArgs
        {
            public QueryTextChangeEventArgs(bool handled, string newText) { Handled = handled; NewText = newText; }
            public bool Handled { get; set; }
            public string NewText { get; }
        }
        public class QueryTextSubmitEventArgs : EventArgs
        {
            public QueryTextSubmitEventArgs(bool handled, string query) { Handled = handled; Query = query; }
            public bool Handled { get; set; }
            public string Query { get; }
        }
    }

    public enum ToastLength { Short = 0, Long = 1 }

    public class Toast : Java.Lang.Object
    {
        // shown toasts, oldest first, until the host takes them
        internal static readonly List<string> Shown = new List<string>();
        string text;
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { text = text };
        public void Show() { lock (Shown) Shown.Add(text); }
        public virtual void SetGravity(GravityFlags gravity, int xOffset, int yOffset) { }
    }
}
