// Stand-in for Mono.Android's Java.Lang types (Object with boxing conversions, String, Runnable, Class, exceptions).
using System;
using System.Collections;
using System.Collections.Generic;

namespace Java.Lang
{
    /// <summary>
    /// Mimics Mono.Android's Java.Lang types with plain .NET objects: an Object wraps a .NET value,
    /// converts implicitly from primitives and hands out counter-based handles kept in a table.
    /// </summary>
    public interface IJavaObject : IDisposable { nint Handle { get; } }
    public interface ICharSequence : IJavaObject, IEnumerable<char> { string ToString(); }
    public interface IRunnable : IJavaObject { void Run(); }

    public class Object : IJavaObject
    {
        static long next;
        static readonly Dictionary<nint, Object> handles = new Dictionary<nint, Object>();
        nint handle;
        internal object Value;

        public Object() { }
        internal Object(object value) { Value = value; }

        // a fake JNI handle: registered so that JNIEnv can find the object again
        public virtual nint Handle
        {
            get
            {
                lock (handles)
                {
                    if (handle == 0) { handle = (nint)(++next); handles[handle] = this; }
                    return handle;
                }
            }
        }
        internal static Object FromHandle(nint h) { lock (handles) return handles.TryGetValue(h, out var o) ? o : null; }

        internal static Object Box(object v) => v == null ? null : v as Object ?? new Object(v);
        internal static object Unbox(object v) => v is Object o && o.Value != null ? o.Value : v;

        public virtual bool Equals(Object obj) => Equals((object)obj);
        /// <summary>
        /// Equality compares the wrapped .NET values in this stub, whereas Mono.Android calls the
        /// Java object's equals.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (Value != null) return Equals(Value, Unbox(obj));
            return ReferenceEquals(this, obj);
        }
        public override int GetHashCode() => Value?.GetHashCode() ?? base.GetHashCode();
        public override string ToString() => Value != null ? Convert.ToString(Value, System.Globalization.CultureInfo.InvariantCulture) : GetType().FullName + "@" + base.GetHashCode().ToString("x");
        public void Dispose() { Dispose(true); }
        /// <summary>
        /// Dispose releases nothing in this stub, unlike Mono.Android, where it frees the object's
        /// JNI reference.
        /// </summary>
        protected virtual void Dispose(bool disposing) { }

        public static implicit operator Object(string v) => v == null ? null : new String(v);
        public static implicit operator Object(int v) => new Integer(v);
        /// <summary>
        /// This stub makes long, bool, double, float and char plain Objects, where Mono.Android
        /// wraps them as Java.Lang.Long, Boolean, Double, Float and Character.
        /// </summary>
        public static implicit operator Object(long v) => new Object(v);
        public static implicit operator Object(bool v) => new Object(v);
        public static implicit operator Object(double v) => new Object(v);
        public static implicit operator Object(float v) => new Object(v);
        public static implicit operator Object(char v) => new Object(v);
        public static explicit operator string(Object o) => o?.ToString();
        public static explicit operator int(Object o) => Convert.ToInt32(o.Value);
    }

    // a boxed int, as Mono.Android's Java.Lang.Integer: Convert.ToInt32(view.Tag) reads it back
    public sealed class Integer : Object, IConvertible
    {
        public Integer(int v) : base(v) { }
        IConvertible V => (IConvertible)Value;
        public TypeCode GetTypeCode() => TypeCode.Int32;
        public bool ToBoolean(IFormatProvider p) => V.ToBoolean(p);
        public byte ToByte(IFormatProvider p) => V.ToByte(p);
        public char ToChar(IFormatProvider p) => V.ToChar(p);
        public DateTime ToDateTime(IFormatProvider p) => V.ToDateTime(p);
        public decimal ToDecimal(IFormatProvider p) => V.ToDecimal(p);
        public double ToDouble(IFormatProvider p) => V.ToDouble(p);
        public short ToInt16(IFormatProvider p) => V.ToInt16(p);
        public int ToInt32(IFormatProvider p) => V.ToInt32(p);
        public long ToInt64(IFormatProvider p) => V.ToInt64(p);
        public sbyte ToSByte(IFormatProvider p) => V.ToSByte(p);
        public float ToSingle(IFormatProvider p) => V.ToSingle(p);
        public string ToString(IFormatProvider p) => V.ToString(p);
        public object ToType(Type t, IFormatProvider p) => V.ToType(t, p);
        public ushort ToUInt16(IFormatProvider p) => V.ToUInt16(p);
        public uint ToUInt32(IFormatProvider p) => V.ToUInt32(p);
        public ulong ToUInt64(IFormatProvider p) => V.ToUInt64(p);
    }

    public sealed class String : Object, ICharSequence
    {
        public String(string s) : base(s) { }
        public IEnumerator<char> GetEnumerator() => ((string)Value).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Runnable : Object, IRunnable
    {
        readonly Action action;
        public Runnable(Action handler) { action = handler; }
        public void Run() => action?.Invoke();
    }

    public class Class : Object
    {
        public Type Type { get; private set; }
        public static Class FromType(Type type) => new Class { Type = type };
    }

    public class Throwable : System.Exception
    {
        public Throwable() { }
        public Throwable(string message) : base(message) { }
        public virtual void PrintStackTrace() => Console.Error.WriteLine(this);
    }
    public class Exception : Throwable { public Exception() { } public Exception(string message) : base(message) { } }
    public class RuntimeException : Exception { public RuntimeException() { } public RuntimeException(string message) : base(message) { } }
}
