// Stand-in for Mono.Android's Android.OS.Bundle / BaseBundle: a string-keyed map of values.
using System.Collections.Generic;

namespace Android.OS
{
    public interface IParcelable : Java.Lang.IJavaObject { }

    public class BaseBundle : Java.Lang.Object
    {
        readonly Dictionary<string, object> map = new Dictionary<string, object>();
        internal void Put(string key, object value) { lock (map) map[key] = value; }
        internal object Raw(string key) { lock (map) return map.TryGetValue(key, out var v) ? v : null; }
        /// <summary>
        /// Returns a copy of the keys, whereas Android's keySet is a view backed by the bundle's
        /// own map.
        /// </summary>
        public virtual ICollection<string> KeySet() { lock (map) return new List<string>(map.Keys); }
        public virtual Java.Lang.Object Get(string key) => Box(Raw(key));
        public virtual int GetInt(string key) => Raw(key) is int i ? i : 0;
        public virtual string GetString(string key) => Raw(key) as string;
        public virtual void PutInt(string key, int value) => Put(key, value);
        public virtual void PutString(string key, string value) => Put(key, value);
    }

    public sealed class Bundle : BaseBundle, IParcelable
    {
        public Bundle() { }
        public IParcelable GetParcelable(string key) => Raw(key) as IParcelable;
    }
}
