// Stands in for the Picasso binding: namespace Com.Squareup.Picasso, imported by the app though none of its types is used.
namespace Com.Squareup.Picasso
{
    public class BuildConfig : Java.Lang.Object { }
}
