// Stand-in for the VerticalViewPager binding (me.kaelaela.verticalviewpager): a ViewPager that pages up and down.
using Android.Content;

namespace ME.Kaelaela.Verticalviewpager
{
    public class VerticalViewPager : Android.Support.V4.View.ViewPager
    {
        public VerticalViewPager(Context context) : base(context) { }
    }
}
