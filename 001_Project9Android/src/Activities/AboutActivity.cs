/*
 * Shows the static About screen. OnCreate sets the title, turns on the action bar's up arrow and
 * adds the aboutus layout to the base activity's MyFrame container. OnOptionsItemSelected finishes
 * the screen when that arrow is tapped and leaves other items to the base class.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Project9Android.Util;

namespace Project9Android.Activities
{
    /// <summary>
    /// Opened from the drawer's "About Us" item.
    /// </summary>
    [Activity(Label = "AboutActivity", Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class AboutActivity : BaseActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Title = "About Us";
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            // The layout is inflated with no parent and then added, so it joins MyFrame only
            // through AddView.
            FindViewById<Android.Widget.FrameLayout>(Resource.Id.MyFrame).AddView(LayoutInflater.Inflate(Resource.Layout.aboutus, null, false));
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                if (item.ItemId == Android.Resource.Id.Home)
                {
                    Finish();
                    return true;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this);
            }
            return base.OnOptionsItemSelected(item);
        }
    }
}
