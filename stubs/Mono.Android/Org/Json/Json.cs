// Stands in for the Android host API: namespace Org.Json, imported by the app though none of its types is used.
namespace Org.Json
{
    public class JSONTokener : Java.Lang.Object { }
}
