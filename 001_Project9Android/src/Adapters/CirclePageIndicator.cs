/*
 * Draws a row of dots centred in the view, one for each page of the attached pager's adapter. The
 * current page gets a full-size dot and every other page a half-size one. Nothing is drawn until
 * SetViewPager attaches a pager, which also subscribes to its selection and scroll events. The
 * snap flag decides which of those two handlers moves currentPage, and every change triggers a
 * redraw.
 */
using Android.Content;
using Android.Graphics;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;

namespace Project9Android.Adapters
{
    /// <summary>
    /// One dot per page of the pager, the current page's larger. With snap on, the large
    /// dot moves when a page is selected; otherwise it follows the scrolling.
    /// </summary>
    public class CirclePageIndicator : View, IPageIndicator
    {
        private ViewPager viewPager;
        private bool snap;
        private int currentPage;
        private readonly Paint paint = new Paint { AntiAlias = true };

        public CirclePageIndicator(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public void SetViewPager(ViewPager viewPager)
        {
            this.viewPager = viewPager;
            // Starts from the pager's current page, so the right dot is large even before any
            // event arrives.
            currentPage = viewPager.CurrentItem;
            viewPager.PageSelected += PageSelected;
            viewPager.PageScrolled += PageScrolled;
            Invalidate();
        }

        public void SetSnap(bool snap)
        {
            this.snap = snap;
            Invalidate();
        }

        private void PageSelected(object sender, ViewPager.PageSelectedEventArgs e)
        {
            if (snap)
            {
                currentPage = e.Position;
                Invalidate();
            }
        }

        private void PageScrolled(object sender, ViewPager.PageScrolledEventArgs e)
        {
            if (!snap)
            {
                // Without snap, the large dot moves on once a scroll passes halfway: position 2
                // with offset 0.6 marks page 3, while offset 0.4 keeps page 2.
                currentPage = e.PositionOffset > 0.5f ? e.Position + 1 : e.Position;
                Invalidate();
            }
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            // No pager or no adapter gives a count of zero, so only the base drawing happens.
            int count = viewPager == null || viewPager.Adapter == null ? 0 : viewPager.Adapter.Count;
            // A radius of a quarter of the height makes the full dot half as tall as the view, and
            // centres sit three radii apart. With height 40, width 200 and 3 pages, the radius is
            // 10 and the centres fall at x 70, 100 and 130.
            float radius = Height / 4f;
            for (int i = 0; i < count; i++)
                canvas.DrawCircle(Width / 2f + (i - (count - 1) / 2f) * radius * 3, Height / 2f, i == currentPage ? radius : radius / 2, paint);
        }
    }
}
