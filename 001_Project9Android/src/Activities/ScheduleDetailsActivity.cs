/*
 * Shows one schedule entry in full. The entry arrives as JSON in the "ScheduleData" extra and is
 * deserialized to CustomScheduleModel. The outer model gives the event name, and its nested
 * PersonClientModel gives the dates, venue, description and author. The layout is inflated
 * straight into MyFrame and filled field by field, and the Up arrow finishes the screen.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using Project9Android.Models;
using Project9Android.Util;

namespace Project9Android.Activities
{
    /// <summary>
    /// Opened from the schedule list with the entry as JSON in the "ScheduleData" extra: shows the
    /// event as the wall's schedule card does.
    /// </summary>
    [Activity(Label = "ScheduleDetailsActivity", Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ScheduleDetailsActivity : BaseActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Title = "Schedule";
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            try
            {
                // Passing MyFrame as the root attaches the layout to it, so the activity-level
                // FindViewById calls below can find its views.
                LayoutInflater.Inflate(Resource.Layout.layout_schedule_details, FindViewById<FrameLayout>(Resource.Id.MyFrame));
                // A missing or malformed extra makes Newtonsoft throw here. A JSON "null" gives a
                // null model, which fails on the next line. Both cases end in the catch.
                var schedule = JsonConvert.DeserializeObject<CustomScheduleModel>(Intent.GetStringExtra("ScheduleData"));
                var item = schedule.PersonClientModel;
                FindViewById<TextView>(Resource.Id.carrypuropose).Text = schedule.EventName;
                // Without the nested model, only the event name is filled in, and every other
                // field keeps the layout's default text.
                if (item == null)
                    return;
                // With no start date, all four date fields stay unfilled, but venue, description
                // and author are still set below.
                if (item.FromDateTime.HasValue)
                {
                    // A missing end date falls back to the start, so the range and difference
                    // helpers get a zero-length span.
                    DateTime da = item.FromDateTime.Value, di = item.ToDateTime ?? da;
                    // The day of the month is always two digits, so the 5th shows as "05".
                    FindViewById<TextView>(Resource.Id.tvEventDate).Text = string.Format("{0:dd}", da);
                    // The month abbreviation follows the current culture and is then upper-cased,
                    // for example "MAR" in English.
                    FindViewById<TextView>(Resource.Id.tvEventDay).Text = string.Format("{0:MMM}", da).ToUpperInvariant();
                    FindViewById<TextView>(Resource.Id.dateinfo).Text = Utility.PassFromDateToDate(da, di);
                    FindViewById<TextView>(Resource.Id.remainstime).Text = Utility.DifferenceFromDateToDate(da, di);
                }
                FindViewById<TextView>(Resource.Id.venue).Text = item.Remarks;
                FindViewById<TextView>(Resource.Id.blogDescription).Text = item.RelevantDataDescription;
                FindViewById<TextView>(Resource.Id.authorname).Text = item.CreatedByPersonName;
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this);
            }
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
