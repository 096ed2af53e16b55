/*
 * Shows a full-screen, portrait help tour: four drawable slides in a ViewPager with a circle page
 * indicator bound to it. The user leaves the tour the same way whether they tap the skip image or
 * swipe to the fourth page. The NagivateToHomeOrLogin user preference picks the next screen:
 * LoginActivity when it is null or empty, HomeActivity otherwise. This activity then finishes. The
 * toolbar Home item and the back key just finish it.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.View;
using Android.Widget;
using Project9Android.Adapters;
using Project9Android.Models;
using Android.Content.PM;
using Android.Views;
using Android.Util;
using Android.Graphics;
using Project9Android.Util;

namespace Project9Android.Activities
{
    [Activity(Label = "HelpSliderActivity", Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait,
                    WindowSoftInputMode = Android.Views.SoftInput.AdjustPan,
                    MainLauncher = false)]
    public class HelpSliderActivity : Activity
    {
        /// <summary>
        /// Holds the same CirclePageIndicator that OnCreate binds to the pager, typed through its
        /// IPageIndicator interface.
        /// </summary>
        private IPageIndicator sliderIndicator;
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                // Only the toolbar Home (up) item is handled here, by finishing; every other item
                // gets the base implementation's result.
                switch (item.ItemId)
                {
                    case Android.Resource.Id.Home:
                        {
                            this.Finish();
                            return true;
                        }
                    default:
                        return base.OnOptionsItemSelected(item);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this);
            }
            // Reached only when the switch threw and the exception was handled; the item then
            // falls back to the base result.
            return base.OnOptionsItemSelected(item);
        }

        public override void OnBackPressed()
        {
            try
            {
                base.OnBackPressed();
                this.Finish();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            try
            {
                // Create your application here
                SetContentView(Resource.Layout.HelpSlider);

                // Hiding the status bar through the decor view and also setting the Fullscreen
                // window flag lets the slides use the whole screen.
                View view = this.Window.DecorView;
                view.SystemUiVisibility = StatusBarVisibility.Hidden;
                Window.SetFlags(WindowManagerFlags.Fullscreen, WindowManagerFlags.Fullscreen);

                // Each MenuItem carries a drawable resource id in ImageUrl. The adapter gets the
                // list in this order, so index 3 is the last page, the one
                // ViewpagerChanged_Selected checks for.
                List<MenuItem> listOfImagesForViewPager = new List<MenuItem>()
                {
                    new MenuItem() { ImageUrl = Resource.Drawable.SlideOne, isLast = false},
                    new MenuItem() { ImageUrl = Resource.Drawable.SlideTwo, isLast = false},
                    new MenuItem() { ImageUrl = Resource.Drawable.SlideThree, isLast = false},
                    new MenuItem() { ImageUrl = Resource.Drawable.SlideOne, isLast = false},
                };

                ImageView skip = FindViewById<ImageView>(Resource.Id.imgSkip);
                skip.Visibility = ViewStates.Visible;
                skip.Click += (sender, e) =>
                {
                    // The preference works as a flag: null or empty sends the user to login, and
                    // any stored value sends them home. ViewpagerChanged_Selected repeats the same
                    // rule.
                    string result = Utility.GetUserPreference("NagivateToHomeOrLogin");
                    if (String.IsNullOrEmpty(result))
                    {
                        StartActivity(new Intent(this, typeof(LoginActivity)));
                        this.Finish();
                    }
                    else
                    {
                        StartActivity(new Intent(this, typeof(HomeActivity)));
                        this.Finish();
                    }
                    return;
                };

                // The adapter is attached to the pager before the indicator is bound to it, so the
                // indicator has pages to count when SetViewPager runs.
                TakeTourPagerAdapter adapter = new TakeTourPagerAdapter(this, listOfImagesForViewPager);
                var viewPager = FindViewById<ViewPager>(Resource.Id.viewpagerSlider);
                viewPager.Adapter = adapter;
                var circleView = FindViewById<CirclePageIndicator>(Resource.Id.indicator);
                sliderIndicator = circleView;
                circleView.SetViewPager(viewPager);
                circleView.SetSnap(true);

                viewPager.PageSelected += ViewpagerChanged_Selected;
            }
            catch (Exception ex)
            {
                // Logs the message under an ERROR:: tag before the shared handler runs; a failure
                // part way leaves the screen only partly set up.
                Log.Error("ERROR::", ex.Message);
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }

        /// <summary>
        /// Reaching position 3, the fourth and last slide, leaves the tour at once by the same
        /// preference rule as the skip image, so that slide is seen only during the page change.
        /// </summary>
        private void ViewpagerChanged_Selected(object sender, ViewPager.PageSelectedEventArgs e)
        {
            try
            {
                if (e.Position == 3)
                {
                    string result = Utility.GetUserPreference("NagivateToHomeOrLogin");
                    if (String.IsNullOrEmpty(result))
                    {
                        Intent registrationOne = new Intent(this, typeof(LoginActivity));
                        StartActivity(registrationOne);
                        this.Finish();
                    }
                    else
                    {
                        Intent registrationOne = new Intent(this, typeof(HomeActivity));
                        StartActivity(registrationOne);
                        this.Finish();
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }
    }
}
