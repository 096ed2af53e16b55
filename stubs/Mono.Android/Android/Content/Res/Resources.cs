// Stand-in for Mono.Android's Android.Content.Res: assets from <app dir>/Assets, resources resolved through the app's generated Resource class.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Android.Content.Res
{
    public class Configuration : Java.Lang.Object { }

    public class AssetManager : Java.Lang.Object
    {
        internal static readonly AssetManager Instance = new AssetManager();
        internal static string Root => Path.Combine(ResourceIds.BaseDir, "Assets");
        public Stream Open(string fileName) => File.OpenRead(Path.Combine(Root, fileName));
        public AssetFileDescriptor OpenFd(string fileName) => new AssetFileDescriptor(Path.Combine(Root, fileName));
    }

    public class AssetFileDescriptor : Java.Lang.Object
    {
        internal readonly string FilePath;
        internal AssetFileDescriptor(string path) { FilePath = path; }
        public Java.IO.FileDescriptor FileDescriptor => new Java.IO.FileDescriptor(FilePath);
        /// <summary>
        /// The descriptor always starts at zero and spans the whole file in this stub, unlike
        /// Android, where an asset inside the package usually starts at a nonzero offset.
        /// </summary>
        public long StartOffset => 0;
        public long Length => new FileInfo(FilePath).Length;
        public Java.IO.FileInputStream CreateInputStream() => new Java.IO.FileInputStream(FilePath);
    }

    public class Resources : Java.Lang.Object
    {
        internal static readonly Resources Instance = new Resources();
        // drawables are not drawn here
        public virtual Android.Graphics.Drawables.Drawable GetDrawable(int id) => null;
        public virtual int GetIdentifier(string name, string defType, string defPackage)
        {
            // "package:type/name"
            string pkg = defPackage, type = defType;
            int c = name.IndexOf(':'); if (c >= 0) { pkg = name.Substring(0, c); name = name.Substring(c + 1); }
            int s = name.IndexOf('/'); if (s >= 0) { type = name.Substring(0, s); name = name.Substring(s + 1); }
            // For the android package this stub resolves only the few ids in the Framework table
            // and gives 0 for every other type or name, unlike Android, which finds any framework
            // resource.
            if (pkg == "android") return type == "id" && ResourceIds.Framework.TryGetValue(name, out int f) ? f : 0;
            return ResourceIds.Value(type, name);
        }
    }

    // the app's aapt-generated Resource class, found by reflection, and the few framework ids the stand-in uses
    internal static class ResourceIds
    {
        // the folder holding the app's Resources/ and Assets/
        internal static string BaseDir = AppContext.BaseDirectory;
        internal static readonly Dictionary<string, int> Framework = new Dictionary<string, int>
        {
            ["home"] = 16908332, ["button1"] = 16908313, ["button2"] = 16908314, ["button3"] = 16908315,
            ["text1"] = 16908308, ["message"] = 16908299, ["list"] = 16908298, ["empty"] = 16908292,
            ["search_src_text"] = 16909340, ["search_close_btn"] = 16909336, ["datePicker"] = 16909000,
        };
        static Type app;
        static readonly Dictionary<string, Dictionary<string, int>> byName = new Dictionary<string, Dictionary<string, int>>();
        static readonly Dictionary<string, Dictionary<int, string>> byValue = new Dictionary<string, Dictionary<int, string>>();

        static Type App => app ??= AppDomain.CurrentDomain.GetAssemblies().Where(a => a != typeof(ResourceIds).Assembly)
            .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
            .FirstOrDefault(t => t.FullName.EndsWith(".Resource") && t.GetNestedType("Id") != null && t.GetNestedType("Layout") != null);

        static Dictionary<string, int> Names(string kind)
        {
            lock (byName)
            {
                if (byName.TryGetValue(kind, out var d)) return d;
                d = new Dictionary<string, int>();
                var nested = App?.GetNestedTypes().FirstOrDefault(t => string.Equals(t.Name, kind, StringComparison.OrdinalIgnoreCase) || (kind == "anim" && t.Name == "Animation"));
                if (nested != null)
                    foreach (var f in nested.GetFields(BindingFlags.Public | BindingFlags.Static))
                        if (f.FieldType == typeof(int)) d[f.Name] = (int)f.GetValue(null);
                byName[kind] = d;
                var v = new Dictionary<int, string>();
                foreach (var p in d) v.TryAdd(p.Value, p.Key);
                byValue[kind] = v;
                return d;
            }
        }

        internal static int Value(string kind, string name) => Names(kind).TryGetValue(name, out int v) ? v : 0;
        internal static string Name(string kind, int value)
        {
            Names(kind);
            lock (byName) return byValue[kind].TryGetValue(value, out var n) ? n : null;
        }

        // "@+id/x", "@id/x", "@android:id/x" -> the id's value; unknown names get a made-up value
        internal static int ParseId(string reference)
        {
            string r = reference.TrimStart('@', '+');
            bool fw = r.StartsWith("android:");
            string name = r.Substring(r.IndexOf('/') + 1);
            if (fw) return Framework.TryGetValue(name, out int f) ? f : 0x01030000 + (name.GetHashCode() & 0xffff);
            int v = Value("id", name);
            return v != 0 ? v : 0x7f7f0000 + (name.GetHashCode() & 0xffff);
        }

        // id value -> its name, app ids first, then framework ids
        internal static string IdName(int id)
        {
            string n = Name("id", id);
            if (n != null) return n;
            foreach (var p in Framework) if (p.Value == id) return p.Key;
            return null;
        }
    }
}
