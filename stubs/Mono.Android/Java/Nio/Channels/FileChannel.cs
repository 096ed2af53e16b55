// Stands in for the Android host API: java.nio.channels.FileChannel (Java.Nio.Channels), over a System.IO stream.
namespace Java.Nio.Channels
{
    public class FileChannel : Java.Lang.Object
    {
        readonly System.IO.Stream s;
        internal FileChannel(System.IO.Stream stream) { s = stream; }
        public virtual long Size() => s.Length;
    }
}
