// Stands in for the Android host API: namespace Android.Animation, imported by the app though none of its types is used.
namespace Android.Animation
{
    public class ValueAnimator : Java.Lang.Object { }
}
