// Stand-in for Mono.Android's Android.Views.InputMethods: the soft keyboard (nothing to hide here).
namespace Android.Views.InputMethods
{
    public enum HideSoftInputFlags { None = 0 }
    public enum ImeAction { Done = 6 }

    public class InputMethodManager : Java.Lang.Object
    {
        public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags) => true;
        public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, int flags) => true;
    }
}
