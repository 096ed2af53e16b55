// Stands in for the Android host API: namespace Java.Net, imported by the app though none of its types is used.
namespace Java.Net
{
    public class URLDecoder : Java.Lang.Object { }
}
