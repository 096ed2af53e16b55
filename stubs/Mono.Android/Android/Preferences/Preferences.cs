// Stands in for the Android host API: namespace Android.Preferences, imported by the app though none of its types is used.
namespace Android.Preferences
{
    public class PreferenceManager : Java.Lang.Object { }
}
