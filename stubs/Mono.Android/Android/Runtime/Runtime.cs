// Stand-in for Mono.Android's Android.Runtime (JNI array helpers over the fake handles, binding attributes).
using System;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class RegisterAttribute : Attribute
    {
        /// <summary>
        /// The name is discarded here, unlike Mono.Android, whose attribute keeps it in its Name
        /// property.
        /// </summary>
        public RegisterAttribute(string name) { }
        public bool DoNotGenerateAcw { get; set; }
    }

    public static class JNIEnv
    {
        static Array ArrayOf(nint handle) => Java.Lang.Object.FromHandle(handle)?.Value as Array ?? throw new ArgumentException("not an array handle");
        public static T[] GetArray<T>(nint array_ptr)
        {
            var a = ArrayOf(array_ptr);
            var r = new T[a.Length];
            for (int i = 0; i < a.Length; i++) r[i] = a.GetValue(i) is T t ? t : (T)(object)Java.Lang.Object.Box(a.GetValue(i));
            return r;
        }
        public static int GetArrayLength(nint array_ptr) => ArrayOf(array_ptr).Length;
        public static void CopyArray(nint src, byte[] dest) => Array.Copy(ArrayOf(src), dest, dest.Length);
    }
}
