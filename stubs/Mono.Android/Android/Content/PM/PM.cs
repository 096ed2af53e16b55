// Stand-in for Mono.Android's Android.Content.PM enums.
namespace Android.Content.PM
{
    public enum Permission { Granted = 0 }
    public enum ScreenOrientation { Landscape = 0, Portrait = 1 }
}
