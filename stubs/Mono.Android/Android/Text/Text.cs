// Stand-in for Mono.Android's Android.Text: text-change event args, spannables (spans kept in a list), TextUtils.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Android.Text
{
    public enum SpanTypes { ExclusiveExclusive = 33 }

    public interface ISpanned : Java.Lang.ICharSequence
    {
        Java.Lang.Object[] GetSpans(int start, int end, Java.Lang.Class type);
        int GetSpanStart(Java.Lang.Object what);
        int GetSpanEnd(Java.Lang.Object what);
    }
    public interface ISpannable : ISpanned
    {
        void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags);
        void RemoveSpan(Java.Lang.Object what);
    }

    sealed class Spannable : Java.Lang.Object, ISpannable
    {
        readonly string text;
        readonly List<(Java.Lang.Object what, int start, int end)> spans = new List<(Java.Lang.Object, int, int)>();
        public Spannable(string text) { this.text = text; }
        public Java.Lang.Object[] GetSpans(int start, int end, Java.Lang.Class type) => spans.Where(s => s.start < end && s.end > start && type.Type.IsInstanceOfType(s.what)).Select(s => s.what).ToArray();
        public int GetSpanStart(Java.Lang.Object what) { int i = spans.FindIndex(s => s.what == what); return i < 0 ? -1 : spans[i].start; }
        public int GetSpanEnd(Java.Lang.Object what) { int i = spans.FindIndex(s => s.what == what); return i < 0 ? -1 : spans[i].end; }
        /// <summary>
        /// Flags are ignored and start and end are not checked against the text; Android's setSpan
        /// throws IndexOutOfBoundsException for a range outside the text.
        /// </summary>
        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags) { RemoveSpan(what); spans.Add((what, start, end)); }
        public void RemoveSpan(Java.Lang.Object what) => spans.RemoveAll(s => s.what == what);
        public override string ToString() => text;
        public IEnumerator<char> GetEnumerator() => text.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public static class Html
    {
        // the text a reader sees: tags dropped, entities decoded, runs of white space folded
        public static ISpanned FromHtml(string source) => new Spannable(System.Text.RegularExpressions.Regex.Replace(System.Net.WebUtility.HtmlDecode(System.Text.RegularExpressions.Regex.Replace(source, "<[^>]*>", " ")), @"\s+", " "));
    }

    public class SpannableFactory : Java.Lang.Object
    {
        public static SpannableFactory Instance { get; } = new SpannableFactory();
        public virtual ISpannable NewSpannable(Java.Lang.ICharSequence source) => new Spannable(source?.ToString() ?? "");
    }

    public class TextUtils : Java.Lang.Object
    {
        public static string HtmlEncode(string s) => System.Net.WebUtility.HtmlEncode(s);
    }

    public class AfterTextChangedEventArgs : EventArgs { }
}

namespace Android.Text.Style
{
    public abstract class DynamicDrawableSpan : Java.Lang.Object { }
    public class ImageSpan : DynamicDrawableSpan
    {
        public ImageSpan(Android.Content.Context context, int resourceId) { ResourceId = resourceId; }
        internal int ResourceId { get; }
    }
}

namespace Android.Text.Method
{
    // imported by the app, nothing of it used
    public class PasswordTransformationMethod : Java.Lang.Object { }
}
