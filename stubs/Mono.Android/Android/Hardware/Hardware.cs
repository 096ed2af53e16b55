// Stands in for the Android host API: namespace Android.Hardware, imported by the app though none of its types is used.
namespace Android.Hardware
{
    public class SensorManager : Java.Lang.Object { }
}
