// Stand-in for Mono.Android's Android.Views.Animations: animations are not played.
namespace Android.Views.Animations
{
    public class Animation : Java.Lang.Object { }

    public class AnimationUtils : Java.Lang.Object
    {
        public static Animation LoadAnimation(Android.Content.Context context, int id) => new Animation();
    }
}
