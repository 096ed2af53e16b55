using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Project9Android.Util;

namespace Project9Android.Activities
{
    /// <summary>
    /// Opened from the logger list with the entry as JSON in the "LoggerDetails" extra.
    /// </summary>
    [Activity(Label = "BlackBoxDetailsActivity", Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class BlackBoxDetailsActivity : BaseActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Title = "Logger";
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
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
