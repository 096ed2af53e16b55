/*
 * Provides string search and span helpers for showing emoticon images inside text. IndexesOf
 * yields every non-overlapping position of a substring. AddSmiles uses it to place an ImageSpan
 * over each occurrence of a dictionary key, taking the dictionary value as the drawable resource
 * id. GetSmiledText only wraps text in a new spannable and adds no images.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Text;
using Android.Text.Style;
using Java.Lang;

namespace Project9Android.Util
{
    public static class StringExtensions
    {
        public static IEnumerable<int> IndexesOf(this string haystack, string needle)

        {

            int index = 0;

            while (true)
            {
                index = haystack.IndexOf(needle, index);

                if (index == -1)

                    yield break;

                yield return index;

                // Jumping past the whole match keeps results non-overlapping: searching "aa" in
                // "aaaa" yields 0 and 2, not 0, 1 and 2.
                index += needle.Length;

            }
        }

    }
    public static class SpannableTools
    {

        internal static readonly Dictionary<int, int> RecentEmotDictionary = new Dictionary<int, int>
        {

        };

        public static bool AddSmiles(Context context, ISpannable spannable)

        {

            bool hasChanges = false;

            foreach (KeyValuePair<int, int> entry in EmotDictionary)

            {

                // Keys are ints, so the text searched for is their digit form; for example, key 12
                // matches "12".
                string key = entry.Key.ToString();




                var indexes = spannable.ToString().IndexesOf(key);



                foreach (int index in indexes)

                {

                    bool canAddSmile = true;



                    foreach (ImageSpan span in spannable.GetSpans(index, index + key.Length, Java.Lang.Class.FromType(typeof(ImageSpan))))

                    {

                        // A span lying entirely inside the match is removed and replaced; a span
                        // that extends past either end blocks the new image for this occurrence
                        // only.
                        if (spannable.GetSpanStart(span) >= index && spannable.GetSpanEnd(span) <= index + key.Length)
                        {
                            spannable.RemoveSpan(span);
                        }

                        else
                        {

                            canAddSmile = false;

                            break;

                        }
                    }

                    if (canAddSmile)
                    {

                        hasChanges = true;

                        spannable.SetSpan(new ImageSpan(context, entry.Value), index, index + key.Length, SpanTypes.ExclusiveExclusive);

                    }



                }

            }



            return hasChanges;

        }

        internal static readonly Dictionary<int, int> EmotDictionary = new Dictionary<int, int>

        {


        };

        public static ISpannable GetSmiledText(Context context, ICharSequence text)

        {

            ISpannable spannable = SpannableFactory.Instance.NewSpannable(text);

            return spannable;

        }

    }
}
