// Stands in for the Android host API: Android.Graphics drawing types (Canvas, Paint, Matrix, Path, Rect, Point, Shader,
// Typeface) as plain state; nothing is drawn, but drawing a bitmap into another carries its image bytes over.
using Android.Content.Res;

namespace Android.Graphics
{
    public enum Format { Unknown = 0 }
    public enum TypefaceStyle { Normal = 0, Bold = 1 }

    public class Canvas : Java.Lang.Object
    {
        readonly Bitmap bitmap;
        public Canvas(Bitmap bitmap) { this.bitmap = bitmap; }
        public virtual bool ClipPath(Path path) => true;
        public virtual void DrawBitmap(Bitmap bitmap, Rect src, Rect dst, Paint paint) { this.bitmap.Bytes = bitmap.Bytes; }
        public virtual void DrawCircle(float cx, float cy, float radius, Paint paint)
        {
            if (paint?.Shader is BitmapShader s) bitmap.Bytes = s.Bitmap.Bytes;
        }
    }

    public class Paint : Java.Lang.Object
    {
        public virtual bool AntiAlias { get; set; }
        internal Shader Shader;
        public virtual Shader SetShader(Shader shader) { Shader = shader; return shader; }
    }

    public class Shader : Java.Lang.Object
    {
        public sealed class TileMode : Java.Lang.Object { public static TileMode Clamp { get; } = new TileMode(); }
    }

    public class BitmapShader : Shader
    {
        internal readonly Bitmap Bitmap;
        public BitmapShader(Bitmap bitmap, TileMode tileX, TileMode tileY) { Bitmap = bitmap; }
    }

    public class Matrix : Java.Lang.Object
    {
        internal float Degrees;
        public virtual bool PostRotate(float degrees) { Degrees += degrees; return true; }
    }

    public class Path : Java.Lang.Object
    {
        public virtual void AddCircle(float x, float y, float radius, Direction dir) { }
        public sealed class Direction : Java.Lang.Object { public static Direction Ccw { get; } = new Direction(); }
    }

    public class Rect : Java.Lang.Object
    {
        public int Left, Top, Right, Bottom;
        public Rect(int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
    }

    public class Point : Java.Lang.Object
    {
        public int X, Y;
    }

    public class Typeface : Java.Lang.Object
    {
        public static Typeface CreateFromAsset(AssetManager mgr, string path) => new Typeface();
    }
}
