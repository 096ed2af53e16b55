// Stands in for the Android host API: Android.Graphics.Drawables (plain drawables that keep their state).
namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object { }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color) { Color = color; }
        public virtual Color Color { get; set; }
    }
}
