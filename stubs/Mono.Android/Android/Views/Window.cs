// Stand-in for Mono.Android's Android.Views Window, display, surface and window-flag types.
using System;
using Android.Content;
using Android.Util;

namespace Android.Views
{
    /// <summary>
    /// Window setters ignore their arguments and the surface holder ignores its callbacks. Android
    /// applies flags, gravity, layout and background to the window, and calls SurfaceCreated,
    /// SurfaceChanged and SurfaceDestroyed as the surface comes and goes; here none of that
    /// happens.
    /// </summary>
    [Flags] public enum GravityFlags { Left = 3, Right = 5, Top = 48, Bottom = 80, Center = 17 }
    [Flags] public enum SoftInput { StateHidden = 2, StateAlwaysHidden = 3, StateVisible = 4, AdjustResize = 16, AdjustPan = 32, AdjustNothing = 48 }
    public enum WindowFeatures { NoTitle = 1 }
    [Flags] public enum WindowManagerFlags { Fullscreen = 1024 }
    public enum SurfaceType { PushBuffers = 3 }

    public class Window : Java.Lang.Object
    {
        internal Window(View decor) { DecorView = decor; }
        public View DecorView { get; }
        public void SetBackgroundDrawable(Android.Graphics.Drawables.Drawable drawable) { }
        public virtual void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) { }
        public virtual void SetGravity(GravityFlags gravity) { }
        public virtual void SetLayout(int width, int height) { }
    }

    public class WindowManagerLayoutParams : ViewGroup.LayoutParams
    {
        WindowManagerLayoutParams() : base(MatchParent, MatchParent) { }
    }

    public interface IWindowManager : Java.Lang.IJavaObject { Display DefaultDisplay { get; } }
    sealed class WindowManager : Java.Lang.Object, IWindowManager { public Display DefaultDisplay { get; } = new Display(); }

    // a 1080 x 1920 phone at 3x density
    public class Display : Java.Lang.Object
    {
        public virtual void GetMetrics(DisplayMetrics outMetrics) { outMetrics.WidthPixels = 1080; outMetrics.HeightPixels = 1920; outMetrics.Density = 3; }
        public virtual void GetSize(Android.Graphics.Point outSize) { outSize.X = 1080; outSize.Y = 1920; }
    }

    public interface ISurfaceHolder : Java.Lang.IJavaObject
    {
        void AddCallback(ISurfaceHolderCallback callback);
        void SetType(SurfaceType type);
    }
    public interface ISurfaceHolderCallback : Java.Lang.IJavaObject
    {
        void SurfaceChanged(ISurfaceHolder holder, Android.Graphics.Format format, int width, int height);
        void SurfaceCreated(ISurfaceHolder holder);
        void SurfaceDestroyed(ISurfaceHolder holder);
    }

    public class SurfaceView : View
    {
        sealed class SurfaceHolder : Java.Lang.Object, ISurfaceHolder
        {
            public void AddCallback(ISurfaceHolderCallback callback) { }
            public void SetType(SurfaceType type) { }
        }
        public SurfaceView(Context context) : base(context) { }
        public virtual ISurfaceHolder Holder { get; } = new SurfaceHolder();
    }
}
