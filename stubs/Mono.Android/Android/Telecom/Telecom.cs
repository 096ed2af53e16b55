// Stands in for the Android host API: namespace Android.Telecom, imported by the app though none of its types is used.
namespace Android.Telecom
{
    public class TelecomManager : Java.Lang.Object { }
}
