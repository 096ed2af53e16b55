// Stand-in for Mono.Android's Android.Net: Uri, and a connectivity manager: the device is online.
using System;
using System.Linq;

namespace Android.Net
{
    public class Uri : Java.Lang.Object, Android.OS.IParcelable
    {
        readonly string text, path;
        Uri(string text, string path) { this.text = text; this.path = path; }
        public static Uri Parse(string uriString)
        {
            string path = null;
            if (System.Uri.TryCreate(uriString, UriKind.Absolute, out var u) && uriString.Contains("://")) path = System.Uri.UnescapeDataString(u.AbsolutePath);
            else if (!uriString.Contains(':')) path = uriString;
            return new Uri(uriString, path);
        }
        public static Uri FromFile(Java.IO.File file) => new Uri("file://" + string.Join("/", file.AbsolutePath.Split('/').Select(System.Uri.EscapeDataString)), file.AbsolutePath);
        public virtual string Path => path;
        public virtual string Scheme { get { int i = text.IndexOf(':'); return i > 0 ? text.Substring(0, i) : null; } }
        public override string ToString() => text;
        public override bool Equals(object obj) => obj is Uri u && u.text == text;
        public override int GetHashCode() => text.GetHashCode();
    }

    public class ConnectivityManager : Java.Lang.Object
    {
        public virtual NetworkInfo ActiveNetworkInfo => new NetworkInfo();
    }

    public class NetworkInfo : Java.Lang.Object
    {
        public virtual State GetState() => State.Connected;

        public sealed class State : Java.Lang.Object
        {
            public static State Connected { get; } = new State();
        }
    }
}
