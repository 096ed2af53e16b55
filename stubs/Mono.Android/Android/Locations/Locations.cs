// Stands in for the Android host API: Android.Locations. The device's last fix is the one the host's `gps LAT LNG` sets.
namespace Android.Locations
{
    public class Location : Java.Lang.Object, Android.OS.IParcelable
    {
        public Location(string provider) { Provider = provider; }
        public virtual string Provider { get; set; }
        public virtual double Latitude { get; set; }
        public virtual double Longitude { get; set; }
        // ms since 1970
        public virtual long Time { get; set; }
    }

    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";
        public const string NetworkProvider = "network";
        // the device's last fix, of one provider; null until the host sets one
        public static Location LastKnown { get; set; }
        public virtual Location GetLastKnownLocation(string provider) => LastKnown != null && LastKnown.Provider == provider ? LastKnown : null;
    }
}
