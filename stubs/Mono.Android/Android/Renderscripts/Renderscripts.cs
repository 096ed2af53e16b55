// Stands in for the Android host API: namespace Android.Renderscripts, imported by the app though none of its types is used.
namespace Android.Renderscripts
{
    public class RenderScript : Java.Lang.Object { }
}
