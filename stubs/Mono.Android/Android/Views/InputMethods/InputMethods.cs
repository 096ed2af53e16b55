// Stand-in for Mono.Android's Android.Views.InputMethods: the soft keyboard (nothing to hide here).
namespace Android.Views.InputMethods
{
    public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1 }
    public enum ImeAction { Unspecified = 0, None = 1, Go = 2, Search = 3, Send = 4, Next = 5, Done = 6 }
    public enum ShowFlags { Implicit = 1, Forced = 2 }

    public class InputMethodManager : Java.Lang.Object
    {
        public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags) => true;
        public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, int flags) => true;
        public bool ShowSoftInput(View view, ShowFlags flags) => true;
    }
}
