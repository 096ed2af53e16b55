// Stand-in for Mono.Android's Android.Util: Log (to stderr when HostBridge.Verbose), DisplayMetrics, attribute sets, sparse arrays.
using System;
using System.Collections.Generic;

namespace Android.Util
{
    public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2 }

    public interface IAttributeSet : Java.Lang.IJavaObject
    {
        int AttributeCount { get; }
        string GetAttributeValue(string namespaceUri, string name);
    }

    public class Log : Java.Lang.Object
    {
        internal static bool Echo;
        static int Write(string level, string tag, string msg) { if (Echo) Console.Error.WriteLine(level + "/" + tag + ": " + msg); return 0; }
        public static int Debug(string tag, string msg) => Write("D", tag, msg);
        public static int Error(string tag, string msg) => Write("E", tag, msg);
        public static int Info(string tag, string msg) => Write("I", tag, msg);
        public static int Verbose(string tag, string msg) => Write("V", tag, msg);
        public static int Warn(string tag, string msg) => Write("W", tag, msg);
    }

    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; } = 3;
        public int DensityDpi { get; set; } = 480;
        public float ScaledDensity { get; set; } = 3;
        public int HeightPixels { get; set; } = 1920;
        public int WidthPixels { get; set; } = 1080;
    }

    public class TypedValue : Java.Lang.Object
    {
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics) => unit == ComplexUnitType.Px ? value : value * metrics.Density;
    }

    public class SparseBooleanArray : Java.Lang.Object
    {
        readonly SortedDictionary<int, bool> map = new SortedDictionary<int, bool>();
        public virtual bool Get(int key) => map.TryGetValue(key, out bool v) && v;
        public virtual void Put(int key, bool value) => map[key] = value;
        public virtual void Delete(int key) => map.Remove(key);
        public virtual int Size() => map.Count;
    }

    public class LruCache : Java.Lang.Object
    {
        readonly Dictionary<Java.Lang.Object, Java.Lang.Object> map = new Dictionary<Java.Lang.Object, Java.Lang.Object>();
        public LruCache(int maxSize) { }
        public Java.Lang.Object Get(Java.Lang.Object key) => map.TryGetValue(key, out var v) ? v : null;
        public Java.Lang.Object Put(Java.Lang.Object key, Java.Lang.Object value) { map.TryGetValue(key, out var old); map[key] = value; return old; }
    }
}
