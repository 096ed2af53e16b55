// Stands in for the Android host API: namespace Java.Util, imported by the app though none of its types is used.
namespace Java.Util
{
    public interface IRandomAccess { }
}
