// Stand-in for Mono.Android's ContentResolver: file uris and the media store, answered from the files on the fake sd card.
using System;
using System.IO;
using System.Linq;
using Android.Content.Res;
using Android.Database;

namespace Android.Content
{
    public class ContentResolver : Java.Lang.Object
    {
        internal static readonly ContentResolver Instance = new ContentResolver();
        static readonly string[] videos = { ".mp4", ".3gp", ".mkv", ".webm" }, images = { ".jpg", ".jpeg", ".png", ".gif" };

        public ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            projection ??= new[] { "_data" };
            var cursor = new MatrixCursor(projection);
            string s = uri.ToString();
            // the media store: the sd card's pictures or videos (a picture stands for its own thumbnail); the internal store is empty
            var files = s.StartsWith("content://media/")
                ? (s.StartsWith("content://media/internal/") ? new string[0] : Directory.EnumerateFiles(Android.OS.Environment.ExternalStorageDirectory.Path, "*", SearchOption.AllDirectories)
                    .Where(f => (s.Contains("/video/") ? videos : images).Contains(Path.GetExtension(f).ToLowerInvariant())).OrderBy(f => f).ToArray())
                : new[] { uri.Path };
            foreach (var f in files) cursor.AddRow(projection.Select(c => c == "_data" ? f : null).ToArray());
            return cursor;
        }

        public AssetFileDescriptor OpenAssetFileDescriptor(Android.Net.Uri uri, string mode) => new AssetFileDescriptor(uri.Path);
    }
}
