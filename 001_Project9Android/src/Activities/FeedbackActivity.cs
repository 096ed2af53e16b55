using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Project9Android.Fragments;
using Project9Android.Util;

namespace Project9Android.Activities
{
    /// <summary>
    /// Opened from the "+" menu's feedback item: the person's feedback, as on the home Feedback tab.
    /// </summary>
    [Activity(Label = "FeedbackActivity", Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class FeedbackActivity : BaseActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Title = "Feedback";
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SetFragmentToParentContainer(new HomeFragment.FeedbackFragment());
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
