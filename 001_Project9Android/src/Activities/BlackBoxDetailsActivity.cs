/*
 * Shows a single logger entry full screen. OnCreate reads the entry as JSON from the
 * "LoggerDetails" extra, inflates the list's row layout into MyFrame, and fills in the date,
 * screen, method and message fields. The up arrow finishes the screen.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using Project9Android.Util;
using Project9Entities.Entities;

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
            try
            {
                // The entry is shown in full, with the fields of its row in the list.
                var item = JsonConvert.DeserializeObject<BlackBoxModel>(Intent.GetStringExtra("LoggerDetails"));
                // The row layout is inflated with no parent, then attached to MyFrame by AddView.
                var view = LayoutInflater.Inflate(Resource.Layout.BlackBoxRow, null, false);
                FindViewById<FrameLayout>(Resource.Id.MyFrame).AddView(view);
                view.FindViewById<TextView>(Resource.Id.blackboxrow_txtCreatedDateTime).Text = item.CreatedDateTime.ToString();
                view.FindViewById<TextView>(Resource.Id.blackboxrow_txtScreenNameValue).Text = item.ScreenName;
                view.FindViewById<TextView>(Resource.Id.blackboxrow_txtMethodNameValue).Text = item.MethodName;
                view.FindViewById<TextView>(Resource.Id.blackboxrow_txtMessageValue).Text = item.Message;
            }
            catch (Exception ex)
            {
                // A missing extra makes DeserializeObject throw before anything is added, so the
                // frame stays empty and the error goes to ExceptionHandler.
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }

        /// <summary>
        /// Home finishes the screen, and any other item goes to the base class.
        /// </summary>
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
