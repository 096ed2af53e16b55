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
        public virtual ICollection<string> KeySet() { lock (map) return new List<string>(map.Keys); }
        public virtual bool ContainsKey(string key) { lock (map) return map.ContainsKey(key); }
        public virtual Java.Lang.Object Get(string key) => Box(Raw(key));
        public virtual int GetInt(string key) => GetInt(key, 0);
        public virtual int GetInt(string key, int defaultValue) => Raw(key) is int i ? i : defaultValue;
        public virtual string GetString(string key) => Raw(key) as string;
        public virtual string GetString(string key, string defaultValue) => Raw(key) as string ?? defaultValue;
        public virtual void PutInt(string key, int value) => Put(key, value);
        public virtual void PutString(string key, string value) => Put(key, value);
        public virtual bool GetBoolean(string key) => Raw(key) is bool b && b;
        public virtual void PutBoolean(string key, bool value) => Put(key, value);
    }

    public sealed class Bundle : BaseBundle, IParcelable
    {
        public Bundle() { }
        public IParcelable GetParcelable(string key) => Raw(key) as IParcelable;
        public void PutParcelable(string key, IParcelable value) => Put(key, value);
    }
}
