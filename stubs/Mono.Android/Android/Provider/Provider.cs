// Stands in for the Android host API: Android.Provider contracts (settings actions, the secure device id, media store and contacts constants).
using Android.Content;
using Android.Database;

namespace Android.Provider
{
    public enum ThumbnailKind { MiniKind = 1, MicroKind = 3 }

    public class Settings : Java.Lang.Object
    {
        public const string ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS";
        public const string ActionWifiSettings = "android.settings.WIFI_SETTINGS";
        public const string ActionWirelessSettings = "android.settings.WIRELESS_SETTINGS";

        public class Secure : Java.Lang.Object
        {
            /// <summary>
            /// GetString ignores its resolver and gives one fixed id for this name and null for any
            /// other, whereas Android reads the named secure setting.
            /// </summary>
            public const string AndroidId = "android_id";
            // this device's id
            public static string GetString(ContentResolver resolver, string name) => name == AndroidId ? "7c1f0e2b9a4d3856" : null;
        }
    }

    public class MediaStore : Java.Lang.Object
    {
        public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
        public const string ActionVideoCapture = "android.media.action.VIDEO_CAPTURE";
        public const string ExtraOutput = "output";

        public class Images : Java.Lang.Object
        {
            public class Media : Java.Lang.Object
            {
                public static class InterfaceConsts { public const string Data = "_data"; }
            }
            public class Thumbnails : Java.Lang.Object
            {
                public static Android.Net.Uri ExternalContentUri => Android.Net.Uri.Parse("content://media/external/images/thumbnails");
                public static Android.Net.Uri InternalContentUri => Android.Net.Uri.Parse("content://media/internal/images/thumbnails");
                /// <summary>
                /// A null projection becomes the _data column alone in this stub, whereas Android
                /// passes null on to the query, which returns all columns.
                /// </summary>
                public static ICursor QueryMiniThumbnails(ContentResolver cr, Android.Net.Uri uri, ThumbnailKind kind, string[] projection)
                    => cr.Query(uri, projection ?? new[] { Media.InterfaceConsts.Data }, "kind = " + (int)kind, null, "image_id ASC");
            }
        }

        public class Video : Java.Lang.Object
        {
            public class Media : Java.Lang.Object
            {
                public static Android.Net.Uri ExternalContentUri => Android.Net.Uri.Parse("content://media/external/video/media");
                public static class InterfaceConsts { public const string Data = "_data"; }
            }
        }
    }

    public class ContactsContract : Java.Lang.Object
    {
        public class Intents : Java.Lang.Object
        {
            public const string ActionShowOrCreateContact = "com.android.contacts.action.SHOW_OR_CREATE_CONTACT";
            public const string ExtraForceCreate = "com.android.contacts.action.FORCE_CREATE";
            public class Insert : Java.Lang.Object
            {
                public const string Email = "email";
                public const string Name = "name";
            }
        }
    }
}
