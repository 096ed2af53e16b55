using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using Project9Android.Adapters;
using Project9Android.LocalDB;
using Project9Android.Util;
using Project9Entities.Entities;
using Project9Entities.Helpers;
using Project9Entities.OperationalEntities;
using Message = Project9Entities.Entities.Message;

namespace Project9Android.Activities
{
    /// <summary>
    /// A feedback or query conversation, opened without extras for a new one or with the thread
    /// as JSON in the "Queries" extra; "ConverseType" tells a query from feedback.
    /// </summary>
    [Activity(Label = "AskFeedbackActivity", Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustResize)]
    public class AskFeedbackActivity : BaseActivity
    {
        /// <summary>
        /// Upload progress of a message's file: sender, percent, client, message position.
        /// </summary>
        public static Action<object, int, HttpClient, int> FeedbackProgressChanged { get; set; }

        private Activity2PersonClientModel conversation;
        private bool isQuery;
        private AskQueryAdapter adapter;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            try
            {
                isQuery = ConverseType.Query.ToString().Equals(Intent.GetStringExtra("ConverseType"));
                Title = isQuery ? "Query" : "Feedback";
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                LayoutInflater.Inflate(Resource.Layout.layout_ask_feedback, FindViewById<FrameLayout>(Resource.Id.MyFrame));
                var queries = Intent.GetStringExtra("Queries");
                if (!string.IsNullOrEmpty(queries))
                    conversation = JsonConvert.DeserializeObject<Activity2PersonClientModel>(queries);
                FindViewById<EditText>(Resource.Id.edtConversationMessage).Hint = conversation != null ? "reply" : isQuery ? "ask your question" : "your feedback";
                FindViewById<Button>(Resource.Id.btnSendConversationMessage).Click += Send_Click;
                FindViewById<Button>(Resource.Id.btnCloseConversation).Click += Close_Click;
                PopulateMessages();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }

        /// <summary>
        /// Shows the stored messages of the conversation, oldest first, under a date row per day.
        /// </summary>
        private void PopulateMessages()
        {
            var rows = new List<Message>();
            if (conversation != null)
            {
                foreach (var day in SQLiteDB.Instance.GetAllConversationMessages(conversation.Id.ToString()).OrderBy(m => m.CreatedDateTime).GroupBy(m => m.CreatedDateTime.Date))
                {
                    rows.Add(new Message { CreatedDateTime = day.Key });
                    rows.AddRange(day);
                }
            }
            if (adapter == null)
            {
                adapter = new AskQueryAdapter(this, rows);
                FindViewById<ListView>(Resource.Id.list_messages).Adapter = adapter;
            }
            else
            {
                adapter.ListOfMessages = rows;
                adapter.NotifyDataSetChanged();
            }
            bool answered = conversation != null && ConversationStatusType.MarkedItHasAnswer.ToString().Equals(conversation.Status);
            FindViewById<TextView>(Resource.Id.txtConversationStatus).Text = conversation == null ? string.Empty : conversation.RelevantDataTitle + " : " + conversation.Status;
            FindViewById<Button>(Resource.Id.btnCloseConversation).Visibility = conversation == null || answered ? ViewStates.Gone : ViewStates.Visible;
            FindViewById<Button>(Resource.Id.btnSendConversationMessage).Visibility = answered ? ViewStates.Gone : ViewStates.Visible;
            FindViewById<EditText>(Resource.Id.edtConversationMessage).Visibility = answered ? ViewStates.Gone : ViewStates.Visible;
        }

        private void Send_Click(object sender, EventArgs e)
        {
            try
            {
                var input = FindViewById<EditText>(Resource.Id.edtConversationMessage);
                string text = input.Text.Trim();
                if (string.IsNullOrEmpty(text))
                {
                    input.SetError(conversation != null ? "please enter message" : isQuery ? "please enter your question" : "please enter your feedback", Resources.GetDrawable(17301624));
                    input.RequestFocus();
                    Utility.VibrateMe(this);
                    return;
                }
                Utility.ShowProgressDialogWithOutHeader(this, "Sending..", "");
                Utility.MainConnection.OnErrorOrCloseResponse -= ConversationErrorOrCloseResponse;
                Utility.MainConnection.OnErrorOrCloseResponse += ConversationErrorOrCloseResponse;
                if (conversation == null)
                {
                    // A new thread: the server keeps the text as its first message.
                    var helper = new ActivityHelperModel { Activity = new Activity2Person { ActionType = isQuery ? ActivityType.Question.ToString() : ActivityType.Feedback.ToString(), RelevantDataTitle = text, RelevantDataDescription = text, CreatedDateTime = DateTime.Now } };
                    if (isQuery)
                    {
                        VALSAVANSocketManager.OnCreateOrUpdateQueryResponse -= CreateOrUpdateQueryResponse;
                        VALSAVANSocketManager.OnCreateOrUpdateQueryResponse += CreateOrUpdateQueryResponse;
                        Utility.MainConnection.CreateOrUpdateQueryAsync(Guid.NewGuid().ToString(), helper);
                    }
                    else
                    {
                        VALSAVANSocketManager.OnCreateOrUpdateFeedbackResponse -= CreateOrUpdateFeedbackResponse;
                        VALSAVANSocketManager.OnCreateOrUpdateFeedbackResponse += CreateOrUpdateFeedbackResponse;
                        Utility.MainConnection.CreateOrUpdateFeedbackAsync(helper);
                    }
                }
                else
                {
                    // The reply is stored at once; the server's copy replaces it on the response.
                    var message = new Message { Id = Guid.NewGuid(), ActivityId = conversation.Id, DetailedData = text, ContentTypeId = (int)MessageContentTypeEnum.Text, CreatedByPersonId = new Guid(Utility.GetUserPreference("UserUniqueId")), CreatedByPersonName = Utility.GetUserPreference("UserName"), CreatedDateTime = DateTime.Now };
                    SQLiteDB.Instance.InsertConversation(message);
                    VALSAVANSocketManager.OnSendConversationMessagResponse -= SendConversationMessageResponse;
                    VALSAVANSocketManager.OnSendConversationMessagResponse += SendConversationMessageResponse;
                    Utility.MainConnection.SendConversationMessageAsync(message.Id.ToString(), conversation.Id.ToString(), message);
                    PopulateMessages();
                }
                input.Text = string.Empty;
            }
            catch (Exception ex)
            {
                Utility.DismissProgressDialogWithOutHeader();
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }

        private void Close_Click(object sender, EventArgs e)
        {
            try
            {
                Utility.ShowProgressDialogWithOutHeader(this, "Closing..", "");
                VALSAVANSocketManager.OnUpdateConversationStatusResponse -= UpdateConversationStatusResponse;
                VALSAVANSocketManager.OnUpdateConversationStatusResponse += UpdateConversationStatusResponse;
                Utility.MainConnection.UpdateConversationStatusAsync(conversation.Id.ToString(), ConversationStatusType.MarkedItHasAnswer.ToString());
            }
            catch (Exception ex)
            {
                Utility.DismissProgressDialogWithOutHeader();
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }

        #region --WebSocketCallBackResponse--

        public void CreateOrUpdateQueryResponse(Exception serverEx, string clientId, ClientResponseHelper data, Message m)
        {
            VALSAVANSocketManager.OnCreateOrUpdateQueryResponse -= CreateOrUpdateQueryResponse;
            // The list of queries picks the new question up from this preference when it resumes.
            if (serverEx == null && data != null && data.Message != null)
                Utility.SetUserPreference("AskQueryData", JsonConvert.SerializeObject(new List<Message> { data.Message }));
            ConversationCreated(serverEx, data, "Your question has been sent.");
        }

        public void CreateOrUpdateFeedbackResponse(Exception serverEx, ClientResponseHelper data, Message m)
        {
            VALSAVANSocketManager.OnCreateOrUpdateFeedbackResponse -= CreateOrUpdateFeedbackResponse;
            ConversationCreated(serverEx, data, "Thank you for your feedback.");
        }

        private void ConversationCreated(Exception serverEx, ClientResponseHelper data, string done)
        {
            RunOnUiThread(() => Answered(serverEx, () =>
            {
                conversation = data.Activity;
                Toast.MakeText(this, done, ToastLength.Long).Show();
            }));
        }

        public void SendConversationMessageResponse(Exception serverEx, string tempConversationId, Message message, Message m)
        {
            VALSAVANSocketManager.OnSendConversationMessagResponse -= SendConversationMessageResponse;
            RunOnUiThread(() => Answered(serverEx, () => { }));
        }

        public void UpdateConversationStatusResponse(Exception serverEx, string id, Message m)
        {
            VALSAVANSocketManager.OnUpdateConversationStatusResponse -= UpdateConversationStatusResponse;
            RunOnUiThread(() => Answered(serverEx, () =>
            {
                conversation.Status = ConversationStatusType.MarkedItHasAnswer.ToString();
                Toast.MakeText(this, "Marked as answered.", ToastLength.Long).Show();
            }));
        }

        public void ConversationErrorOrCloseResponse(ErrorType type)
        {
            Utility.MainConnection.OnErrorOrCloseResponse -= ConversationErrorOrCloseResponse;
            RunOnUiThread(() =>
            {
                Utility.DismissProgressDialogWithOutHeader();
                Toast.MakeText(this, "Something went wrong. Please try again later.", ToastLength.Long).Show();
            });
        }

        /// <summary>
        /// Ends a request on the UI thread: a server error is shown, otherwise done runs; the list
        /// then shows what the local database holds.
        /// </summary>
        private void Answered(Exception serverEx, Action done)
        {
            try
            {
                Utility.MainConnection.OnErrorOrCloseResponse -= ConversationErrorOrCloseResponse;
                Utility.DismissProgressDialogWithOutHeader();
                if (serverEx != null)
                {
                    Toast.MakeText(this, serverEx.Message, ToastLength.Long).Show();
                    ExceptionHandler.Instance.HandleException(serverEx, this);
                }
                else
                    done();
                PopulateMessages();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }

        #endregion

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
