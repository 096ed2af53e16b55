// Stand-in for Mono.Android's Android.Util: Log, DisplayMetrics, attribute sets, sparse arrays.
using System.Collections.Generic;

namespace Android.Util
{
    public enum ComplexUnitType { Dip = 1, Sp = 2 }

    public interface IAttributeSet : Java.Lang.IJavaObject { }

    // the device log is not kept
    public class Log : Java.Lang.Object
    {
        /// <summary>
        /// Each level drops its message and returns 0; Android writes the message to the device log
        /// and returns the number of bytes written.
        /// </summary>
        public static int Debug(string tag, string msg) => 0;
        public static int Error(string tag, string msg) => 0;
        public static int Info(string tag, string msg) => 0;
        public static int Verbose(string tag, string msg) => 0;
        public static int Warn(string tag, string msg) => 0;
    }

    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; } = 3;
        public int HeightPixels { get; set; } = 1920;
        public int WidthPixels { get; set; } = 1080;
    }

    public class SparseBooleanArray : Java.Lang.Object
    {
        readonly SortedDictionary<int, bool> map = new SortedDictionary<int, bool>();
        public virtual bool Get(int key) => map.TryGetValue(key, out bool v) && v;
        public virtual void Put(int key, bool value) => map[key] = value;
        public virtual void Delete(int key) => map.Remove(key);
        public virtual int Size() => map.Count;
    }

    public class LruCache : Java.Lang.Object { }
}
