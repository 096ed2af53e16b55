/*
 * Lists the user's feedback conversations from the local database. OnCreate inflates the thread
 * layout and wires the add button to AskFeedbackActivity with no extras, which that screen treats
 * as a new feedback thread. OnResume rebuilds the list each time, pairing each stored feedback
 * activity with its messages sorted oldest first, and shows the empty-state layout when there are
 * none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Project9.Models;
using Project9Android.Adapters;
using Project9Android.LocalDB;
using Project9Android.Util;

namespace Project9Android.Activities
{
    /// <summary>
    /// Opened from the "+" menu's feedback item: the feedback conversations, each with its
    /// messages, which open under the row when it is tapped.
    /// </summary>
    [Activity(Label = "FeedbackActivity", Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class FeedbackActivity : BaseActivity
    {
        /// <summary>
        /// Made on the first resume and refilled on later ones.
        /// </summary>
        private MessagingDataAdapter adapter;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Title = "Feedback";
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            try
            {
                LayoutInflater.Inflate(Resource.Layout.layout_feedback_threads, FindViewById<FrameLayout>(Resource.Id.MyFrame));
                FindViewById<ImageView>(Resource.Id.btnAddFeedBack).Click += (a, e) => StartActivity(new Intent(this, typeof(AskFeedbackActivity)));
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }

        /// <summary>
        /// Reloads on every resume, so feedback given in AskFeedbackActivity shows on return.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            try
            {
                // A null result from the database counts as no threads. Each thread's messages
                // come from a separate query, so building the list takes one query per thread.
                var threads = (SQLiteDB.Instance.GetActivitiesDataByActionType(ActivityType.Feedback.ToString()) ?? new List<Project9Entities.OperationalEntities.Activity2PersonClientModel>())
                    .Select(a => new MessageClientModel { ActivityModel = a, ClientMessages = SQLiteDB.Instance.GetAllConversationMessages(a.Id.ToString()).OrderBy(m => m.CreatedDateTime).ToList() }).ToList();
                // The empty-state layout shows only when there are no feedback threads.
                FindViewById<RelativeLayout>(Resource.Id.faqsProblemLayout).Visibility = threads.Count == 0 ? ViewStates.Visible : ViewStates.Gone;
                if (adapter == null)
                {
                    adapter = new MessagingDataAdapter(this, threads);
                    FindViewById<ListView>(Resource.Id.feedbackThreads).Adapter = adapter;
                }
                else
                {
                    // SetListToAdapter replaces the rows and NotifyDataSetChanged redraws them,
                    // keeping the same adapter on the ListView.
                    adapter.SetListToAdapter(threads);
                    adapter.NotifyDataSetChanged();
                }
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
                // Home finishes the screen; other items go to the base class.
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
