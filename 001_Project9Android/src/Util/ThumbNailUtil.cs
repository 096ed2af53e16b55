/*
 * Builds a Bitmap preview for a video file and falls back to a bundled drawable when no frame is
 * extracted.
 */
namespace Project9Android.Util
{
    using Android.Content;
    using Android.Graphics;
    using Android.Media;
    using Android.OS;
    using Android.Provider;
    using Android.Runtime;
    using Android.Util;
    using Java.Lang;
    using System;

    [Register("android/media/ThumbnailUtils", DoNotGenerateAcw = true)]
    public class ThumbNailUtil : Java.Lang.Object
    {
        private const int VideoPlaceholderDrawableId = 2130837680;

        public static Bitmap GetVideoThumbNail(string fileName, Context context)
        {
            Bitmap bitmap = null;
            try
            {
               // If this call or the fallback throws, the catch logs the message and the method
               // returns null, so callers must handle a null result.
               bitmap = ThumbnailUtils.CreateVideoThumbnail(fileName, ThumbnailKind.MiniKind);

                if (bitmap == null)
                {
                    bitmap = BitmapFactory.DecodeResource(context.Resources, VideoPlaceholderDrawableId);
                }
            }
            catch (System.Exception ex)
            {

                Log.Error("YUVA KERATALU", ex.Message);
            }
            
            return bitmap;
        }
    }
}
