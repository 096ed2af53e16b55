using System;
using System.Net.Http;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Project9Android.Adapters;
using Project9Android.Util;
using Message = Project9Entities.Entities.Message;

namespace Project9Android.Activities
{
    /// <summary>
    /// A feedback or query conversation, opened without extras for a new one or with the thread
    /// as JSON in the "Queries" extra.
    /// </summary>
    [Activity(Label = "AskFeedbackActivity", Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustResize)]
    public class AskFeedbackActivity : BaseActivity
    {
        /// <summary>
        /// Upload progress of a message's file: sender, percent, client, message position.
        /// </summary>
        public static Action<object, int, HttpClient, int> FeedbackProgressChanged { get; set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Title = "Feedback";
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

        public void SendFile(Message message)
        {
        }

        public void LoadOrShowAudioFile(object sender, EventArgs e, Activity activity, AskQueryAdapter.ChatAudioMessageViewHolder holder, Message message, int position)
        {
        }

        public void DownLoadOrShowChatImageFile(object sender, EventArgs e, Activity activity, AskQueryAdapter.ChatImageMessageViewHolder holder, Message message, int position)
        {
        }

        public void DownLoadOrPlayVideoFile(object sender, EventArgs e, Activity activity, AskQueryAdapter.ChatVideoMessageViewHolder holder, Message message, int position)
        {
        }
    }
}
