// Stands in for the Android host API: java.io files, descriptors and exceptions (Java.IO), over System.IO.
namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path) { Path = path; }
        public File(string parent, string child) : this(parent == null ? child : parent.TrimEnd('/') + "/" + child.TrimStart('/')) { }
        public File(File parent, string child) : this(parent?.Path, child) { }
        public virtual string Path { get; }
        public virtual string AbsolutePath => System.IO.Path.GetFullPath(Path);
        public virtual bool Exists() => System.IO.File.Exists(Path) || System.IO.Directory.Exists(Path);
        public virtual bool Mkdirs()
        {
            if (Exists()) return false;
            try { System.IO.Directory.CreateDirectory(Path); return true; } catch (System.Exception) { return false; }
        }
        public virtual bool Delete()
        {
            try
            {
                if (System.IO.File.Exists(Path)) System.IO.File.Delete(Path);
                else if (System.IO.Directory.Exists(Path)) System.IO.Directory.Delete(Path);
                else return false;
                return true;
            }
            catch (System.Exception) { return false; }
        }
        public override string ToString() => Path;
    }

    // names the file it was opened on
    public sealed class FileDescriptor : Java.Lang.Object
    {
        internal readonly string Path;
        internal FileDescriptor(string path) { Path = path; }
    }


    public class IOException : Java.Lang.Exception
    {
        public IOException() { }
        public IOException(string message) : base(message) { }
    }
    public class FileNotFoundException : IOException { public FileNotFoundException(string message) : base(message) { } }
}

// Not a java.io type: the app's unused alias `using FileStream = Java.IO.FileStream;` names it. A namespace (rather than
// a class) lets the alias resolve without making FileStream ambiguous in files that import both Java.IO and System.IO.
namespace Java.IO.FileStream
{
    static class Placeholder { }
}
