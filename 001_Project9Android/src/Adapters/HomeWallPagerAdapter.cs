/*
 * Supplies the fragments of the home screen's ViewPager, one page per tab string. GetItem turns a
 * tab name into a new fragment and records it in listOfFrag at its position. DestroyItem clears
 * that slot when the pager drops the page, and GetCurrentFragment reads the slot back so callers
 * can reach the live fragment. GetItemPosition returns PositionNone, so a NotifyDataSetChanged
 * makes the pager rebuild every page through GetItem.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Object = Java.Lang.Object;
using System.Collections.Generic;
using Android.Support.V4.View;
using static Project9Android.Fragments.HomeFragment;
using Android.Support.V4.App;

namespace Project9Android.Adapters
{
    public class HomeWallPagerAdapter : FragmentStatePagerAdapter
    {
        private BaseActivity activity;
        private List<Android.Support.V4.App.Fragment> listOfFrag;
        /// <summary>
        /// The constructor replaces this with the list it is given, and that list's length is the
        /// page count.
        /// </summary>
        private List<string> tabStrings = new List<string>();

        public HomeWallPagerAdapter(Android.Support.V4.App.FragmentManager fragMentMgr,
        BaseActivity context, List<string> values ) : base(fragMentMgr)
        {
            this.activity = context;
            this.tabStrings = values;
        }

        public override int Count
        {
            get
            {
				return this.tabStrings.Count;
            }
        }

        /// <summary>
        /// Holds the fragment that GetItem built most recently.
        /// </summary>
        public Android.Support.V4.App.Fragment Fragment { set; get; }

        public override int GetItemPosition(Object @object)
        {
            return PagerAdapter.PositionNone;
        }

        public override void DestroyItem(ViewGroup container, int position, Object @object)
        {
            // Nulling the slot stops GetCurrentFragment from handing out a fragment the pager has
            // already destroyed.
            if (this.listOfFrag != null && position < this.listOfFrag.Count)
                this.listOfFrag[position] = null;
            base.DestroyItem(container, position, @object);
        }

        public Android.Support.V4.App.Fragment GetCurrentFragment(int position)
        {
            if (this.listOfFrag == null || position >= this.listOfFrag.Count)
                return null;
            // Pages are stored at their own position, so this index always matches a position.
            return this.listOfFrag[position];
        }

        public override Android.Support.V4.App.Fragment GetItem(int position)
        {
            // This read happens outside the try, so a position beyond tabStrings throws back to
            // the pager.
            var homeCategory = tabStrings[position];
            if (this.listOfFrag == null)
            this.listOfFrag = new List<Android.Support.V4.App.Fragment>();
            try
            {
                // Matching ignores case. "Walls" gives MainWallsFragment, and "Third", "Fourth"
                // and "Fifth" give the schedule, feedback and profile fragments. A name that
                // matches no case leaves Fragment unchanged, so the fragment built before, or null
                // on the first call, is stored and returned.
                switch (homeCategory.ToLower())
                {
                    case "walls":
                        this.Fragment = new MainWallsFragment();
                        break;
                    case "third":
                        this.Fragment = new ScheduleWallsFragment();
                        break;
                    case "fourth":
                        this.Fragment = new FeedbackFragment();
                        break;
                    case "fifth":
                        this.Fragment = new ProfileFragment();
                        break;

                }
                // listOfFrag holds one fragment per position, replaced when the pager recreates a
                // page.
                while (this.listOfFrag.Count <= position)
                    this.listOfFrag.Add(null);
                this.listOfFrag[position] = this.Fragment;
            }
            catch (System.Exception ex)
            {
                Log.Debug("ViewPager", ex.Message);
            }
            return Fragment;
        }
    }
}
