// Stands in for the vertical view pager binding: namespace VerticalViewPagerXamarin, imported by the app though none of its types is used.
namespace VerticalViewPagerXamarin
{
    public class DefaultTransformer : Java.Lang.Object { }
}
