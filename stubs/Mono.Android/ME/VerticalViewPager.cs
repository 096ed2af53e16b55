// Stand-in for the VerticalViewPager binding (me.kaelaela.verticalviewpager): a ViewPager that pages up and down.
using Android.Content;
using Android.Util;

namespace ME.Kaelaela.Verticalviewpager
{
    public class VerticalViewPager : Android.Support.V4.View.ViewPager
    {
        public VerticalViewPager(Context context) : base(context) { }
        public VerticalViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}
