using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Project9Android.Util;

namespace Project9Android.Activities
{
    /// <summary>
    /// Opened from the schedule list with the entry as JSON in the "ScheduleData" extra.
    /// </summary>
    [Activity(Label = "ScheduleDetailsActivity", Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ScheduleDetailsActivity : BaseActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Title = "Schedule";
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
