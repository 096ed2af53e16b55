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
    /// <summary>
    /// Widgets keep the state they are given, such as text, checked state, progress, image source,
    /// video source and toasts. They ignore styling calls such as text color, typeface, maximum
    /// sizes, scale type and anchor view, which Android applies to how the view is drawn.
    /// </summary>
    public class TextView : View
    {
        string text = "";
        public TextView(Context context) : base(context) { }

        public string Text
        {
            get => text;
            set
            {
                text = value ?? "";
                AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs());
            }
        }
        public string Hint { get; set; }
        public string Error { get; set; }
        public virtual GravityFlags Gravity { get; set; }
        public virtual float TextSize { get; set; } = 14;
        public virtual void SetError(string error, Android.Graphics.Drawables.Drawable icon) { Error = error; if (error != null) RequestFocus(); }
        public virtual void SetMaxWidth(int maxpixels) { }
        public virtual void SetTextColor(Android.Graphics.Color color) { }
        public virtual void SetTextSize(ComplexUnitType unit, float size) => TextSize = size;
        public virtual void SetTypeface(Android.Graphics.Typeface tf, Android.Graphics.TypefaceStyle style) { }
        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;
        public event EventHandler<EditorActionEventArgs> EditorAction;
        // the keyboard's action key (Done, Go, Search...)
        internal bool RaiseEditorAction(Android.Views.InputMethods.ImeAction action)
        {
            if (EditorAction == null) return false;
            var e = new EditorActionEventArgs(false, action);
            EditorAction(this, e);
            return e.Handled;
        }

        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(bool handled, Android.Views.InputMethods.ImeAction actionId) { Handled = handled; ActionId = actionId; }
            public bool Handled { get; set; }
            public Android.Views.InputMethods.ImeAction ActionId { get; }
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { Focusable = Clickable = true; }
        public virtual void SetSelection(int index) { }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { Clickable = true; }
    }

    public abstract class CompoundButton : Button
    {
        bool isChecked;
        protected CompoundButton(Context context) : base(context) { }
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
        internal virtual void Toggle() => Checked = !Checked;
        /// <summary>
        /// Always returns true, unlike Android, where the result is true only when a click listener
        /// ran.
        /// </summary>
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
    }

    public class Switch : CompoundButton
    {
        public Switch(Context context) : base(context) { }
    }

    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context) { }
        // a radio button is only ever checked by a click
        internal override void Toggle() { if (!Checked) Checked = true; }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        internal int ImageResource;
        internal object Image;
        internal Android.Graphics.Color? ColorFilter;
        public virtual void SetColorFilter(Android.Graphics.Color color) { ColorFilter = color; }
        public virtual void SetImageBitmap(Android.Graphics.Bitmap bm) { Image = bm; ImageResource = 0; }
        /// <summary>
        /// Only a drawable set through SetImageDrawable comes back. After SetImageResource,
        /// SetImageBitmap or SetImageURI this gives null, unlike Android, which returns the
        /// drawable it built.
        /// </summary>
        public virtual Android.Graphics.Drawables.Drawable Drawable => Image as Android.Graphics.Drawables.Drawable;
        public virtual void SetImageDrawable(Android.Graphics.Drawables.Drawable drawable) { Image = drawable; ImageResource = 0; }
        public virtual void SetImageResource(int resId) { ImageResource = resId; Image = null; }
        public virtual void SetImageURI(Android.Net.Uri uri) { Image = uri; ImageResource = 0; }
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

    public class ProgressBar : View
    {
        int progress;
        public ProgressBar(Context context) : base(context) { }
        public virtual int Max { get; set; } = 100;
        public virtual int Progress { get => progress; set => progress = Math.Max(0, Math.Min(value, Max)); }
    }

    public class SeekBar : ProgressBar
    {
        public SeekBar(Context context) : base(context) { }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
        }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }
        public virtual void SetGravity(GravityFlags gravity) { }
    }

    public class RadioGroup : LinearLayout
    {
        public RadioGroup(Context context) : base(context) { }
        internal void Checked(CompoundButton button)
        {
            foreach (var c in Children) if (c != button && c is RadioButton r) r.Checked = false;
        }
    }

    public class DatePicker : FrameLayout
    {
        public DatePicker(Context context) : base(context) { }
        public DateTime DateTime { get; set; } = DateTime.Today;
    }

    public class MediaController : FrameLayout
    {
        public MediaController(Context context) : base(context) { }
        public virtual void SetAnchorView(View view) { }
    }

    public class VideoView : SurfaceView
    {
        public VideoView(Context context) : base(context) { }
        internal string Source;
        public virtual bool IsPlaying { get; private set; }
        public virtual void SetMediaController(MediaController controller) { }
        public virtual void SetVideoPath(string path) => Source = path;
        public virtual void SetVideoURI(Android.Net.Uri uri) => Source = uri?.ToString();
        /// <summary>
        /// Playing is reported as soon as any source is set, with nothing loaded, unlike Android,
        /// which reports playing only once the video is prepared and started.
        /// </summary>
        public virtual void Start() => IsPlaying = Source != null;
    }

    // holds the query field and the close button under the framework ids that Resources.GetIdentifier gives
    public class SearchView : LinearLayout
    {
        readonly EditText query;
        public SearchView(Context context) : base(context)
        {
            query = new EditText(context) { Id = ResourceIds.Framework["search_src_text"] };
            var close = new ImageView(context) { Id = ResourceIds.Framework["search_close_btn"] };
            close.Click += (s, e) => query.Text = "";
            AddView(query);
            AddView(close);
            query.AfterTextChanged += (s, e) => QueryTextChange?.Invoke(this, new QueryTextChangeEventArgs());
        }
        internal EditText QueryField => query;
        public virtual void SetQueryHint(string hint) => query.Hint = hint;
        public event EventHandler<QueryTextChangeEventArgs> QueryTextChange;

        public class QueryTextChangeEventArgs : EventArgs { }
    }

    public enum ToastLength { Short = 0, Long = 1 }

    public class Toast : Java.Lang.Object
    {
        // shown toasts, oldest first, until the host takes them
        internal static readonly List<string> Shown = new List<string>();
        string text;
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { text = text };
        /// <summary>
        /// The text is only recorded and the duration is ignored, unlike Android, which puts the
        /// toast on screen for a short or long time.
        /// </summary>
        public void Show() { lock (Shown) Shown.Add(text); }
    }
}
