// Stand-in for Mono.Android's Android.Manifest and the framework's Android.Resource constants (android.R).
namespace Android
{
    public sealed class Manifest : Java.Lang.Object
    {
        public sealed class Permission : Java.Lang.Object
        {
            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
        }
    }

    public sealed class Resource
    {
        public sealed class Id { public const int Home = 16908332; }
        public sealed class Layout { public const int SimpleListItem1 = 17367043; }
        public sealed class Drawable { public const int StatNotifyError = 17301624; public const int IcDialogAlert = 17301543; }
    }
}
