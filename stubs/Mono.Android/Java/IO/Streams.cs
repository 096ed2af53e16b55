// Stands in for the Android host API: java.io streams and readers (Java.IO), over System.IO streams.
using System.IO;
using Java.Nio.Channels;

namespace Java.IO
{
    /// <summary>
    /// Calls pass straight to the wrapped System.IO stream, so a bad offset or length raises a .NET
    /// argument exception rather than Java's IndexOutOfBoundsException.
    /// </summary>
    public abstract class InputStream : Java.Lang.Object
    {
        internal Stream S;
        public virtual int Read(byte[] b) => Read(b, 0, b.Length);
        // Java gives -1 at the end of the stream
        public virtual int Read(byte[] b, int off, int len) { int n = S.Read(b, off, len); return n == 0 && len > 0 ? -1 : n; }
        public virtual void Close() => S.Dispose();
    }

    public class FileInputStream : InputStream
    {
        public FileInputStream(string name) { S = Open(name, FileMode.Open, FileAccess.Read); }
        public virtual FileChannel Channel => new FileChannel(S);
        internal static Stream Open(string name, FileMode mode, FileAccess access)
        {
            try { return new System.IO.FileStream(name, mode, access); }
            catch (System.Exception e) { throw new FileNotFoundException(name + " (" + e.Message + ")"); }
        }
    }

    public abstract class OutputStream : Java.Lang.Object
    {
        internal Stream S;
        public virtual void Write(byte[] b) => Write(b, 0, b.Length);
        public virtual void Write(byte[] b, int off, int len) => S.Write(b, off, len);
        public virtual void Close() => S.Dispose();
    }

    public class FileOutputStream : OutputStream
    {
        public FileOutputStream(string name) { S = FileInputStream.Open(name, FileMode.Create, FileAccess.Write); }
        public FileOutputStream(File file) : this(file.Path) { }
    }

    public class ByteArrayOutputStream : OutputStream { public ByteArrayOutputStream() { S = new MemoryStream(); } }

    public abstract class Reader : Java.Lang.Object { internal TextReader R; }

    public class InputStreamReader : Reader
    {
        public InputStreamReader(Stream @in, string charsetName) { R = new StreamReader(@in, System.Text.Encoding.GetEncoding(charsetName)); }
    }

    public class BufferedReader : Reader
    {
        public BufferedReader(Reader @in) { R = @in.R; }
        public virtual string ReadLine() => R.ReadLine();
    }
}
