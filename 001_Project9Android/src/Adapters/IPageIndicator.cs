using Android.Support.V4.View;

namespace Project9Android.Adapters
{
    /// <summary>
    /// A view that shows which page of a ViewPager is current.
    /// </summary>
    public interface IPageIndicator
    {
        void SetViewPager(ViewPager viewPager);
    }
}
