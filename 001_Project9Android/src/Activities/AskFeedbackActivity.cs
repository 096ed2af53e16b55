/*
 * Runs one feedback or query conversation over the main socket connection and the local SQLite
 * store. A new thread is created on the server from the first text. Replies and photos are written
 * to the database first and then sent, and photos are uploaded on a pool thread by SendFile before
 * FileUploaded sends them. Each response handler unsubscribes itself and then ends in Answered on
 * the UI thread, which dismisses the progress dialog and redraws the list from the database. The
 * fields conversation, isQuery and adapter are shared by every path, and conversation stays null
 * until the server has created the thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Media;
using Android.OS;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using PCLServiceLib;
using PCLServiceLib.Engines;
using Project9Android.Adapters;
using Project9Android.LocalDB;
using Project9Android.Util;
using Project9Entities.Entities;
using Project9Entities.Helpers;
using Project9Entities.OperationalEntities;
using static Project9Entities.CommonEnums;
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

        /// <summary>
        /// Null while a new thread is being composed; ConversationCreated sets it from the server's
        /// reply. NewMessage and Close_Click read its Id. PopulateMessages hides the close and
        /// attach buttons while it is null, so those paths run only for an existing thread.
        /// </summary>
        private Activity2PersonClientModel conversation;
        /// <summary>
        /// Set once from the extra. It picks the title, the hints, which create call is made and
        /// the category that files are uploaded under.
        /// </summary>
        private bool isQuery;
        /// <summary>
        /// Created by the first PopulateMessages call and reused afterwards; the download and
        /// upload paths also redraw through it.
        /// </summary>
        private AskQueryAdapter adapter;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            try
            {
                // A missing extra gives null, which never equals the enum name, so the screen
                // opens as feedback.
                isQuery = ConverseType.Query.ToString().Equals(Intent.GetStringExtra("ConverseType"));
                Title = isQuery ? "Query" : "Feedback";
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                // Inflating with MyFrame as root attaches the layout there, so the FindViewById
                // calls below can see its views.
                LayoutInflater.Inflate(Resource.Layout.layout_ask_feedback, FindViewById<FrameLayout>(Resource.Id.MyFrame));
                var queries = Intent.GetStringExtra("Queries");
                if (!string.IsNullOrEmpty(queries))
                    conversation = JsonConvert.DeserializeObject<Activity2PersonClientModel>(queries);
                // An existing thread asks for a reply; otherwise the hint matches the kind of new
                // thread.
                FindViewById<EditText>(Resource.Id.edtConversationMessage).Hint = conversation != null ? "reply" : isQuery ? "ask your question" : "your feedback";
                FindViewById<Button>(Resource.Id.btnSendConversationMessage).Click += Send_Click;
                FindViewById<Button>(Resource.Id.btnCloseConversation).Click += Close_Click;
                FindViewById<Button>(Resource.Id.btnAttachPhoto).Click += AttachPhoto_Click;
                // Runs after the layout is in place because it also sets which buttons and whether
                // the input box are visible.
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
                // Example: messages at 09:00 and 15:00 on one day and 10:00 the next give five
                // rows: a date row, 09:00, 15:00, a date row, 10:00. Sorting before grouping keeps
                // each day's messages in time order inside its group.
                foreach (var day in SQLiteDB.Instance.GetAllConversationMessages(conversation.Id.ToString()).OrderBy(m => m.CreatedDateTime).GroupBy(m => m.CreatedDateTime.Date))
                {
                    // The date row is a Message that carries only the day as its CreatedDateTime.
                    rows.Add(new Message { CreatedDateTime = day.Key });
                    rows.AddRange(day);
                }
            }
            // Later calls swap the list and notify, so the ListView keeps a single adapter.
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
            // The status is compared as the enum name string; any other status, or no thread at
            // all, counts as open.
            bool answered = conversation != null && ConversationStatusType.MarkedItHasAnswer.ToString().Equals(conversation.Status);
            FindViewById<TextView>(Resource.Id.txtConversationStatus).Text = conversation == null ? string.Empty : conversation.RelevantDataTitle + " : " + conversation.Status;
            // Close and attach need a thread that is still open. The input and send button stay
            // visible for a new thread and disappear only once it is answered.
            FindViewById<Button>(Resource.Id.btnCloseConversation).Visibility = conversation == null || answered ? ViewStates.Gone : ViewStates.Visible;
            FindViewById<Button>(Resource.Id.btnAttachPhoto).Visibility = conversation == null || answered ? ViewStates.Gone : ViewStates.Visible;
            FindViewById<Button>(Resource.Id.btnSendConversationMessage).Visibility = answered ? ViewStates.Gone : ViewStates.Visible;
            FindViewById<EditText>(Resource.Id.edtConversationMessage).Visibility = answered ? ViewStates.Gone : ViewStates.Visible;
        }

        private void Send_Click(object sender, EventArgs e)
        {
            try
            {
                var input = FindViewById<EditText>(Resource.Id.edtConversationMessage);
                string text = input.Text.Trim();
                // Text that is empty after trimming, including whitespace only, puts an error on
                // the box, focuses it, vibrates and sends nothing.
                if (string.IsNullOrEmpty(text))
                {
                    input.SetError(conversation != null ? "please enter message" : isQuery ? "please enter your question" : "please enter your feedback", Resources.GetDrawable(Android.Resource.Drawable.StatNotifyError));
                    input.RequestFocus();
                    Utility.VibrateMe(this);
                    return;
                }
                Utility.ShowProgressDialogWithOutHeader(this, "Sending..", "");
                // Removing before adding keeps at most one subscription of this handler however
                // many times Send is pressed; the same pattern guards each socket event below.
                Utility.MainConnection.OnErrorOrCloseResponse -= ConversationErrorOrCloseResponse;
                Utility.MainConnection.OnErrorOrCloseResponse += ConversationErrorOrCloseResponse;
                if (conversation == null)
                {
                    // A new thread: the server keeps the text as its first message.
                    var helper = new ActivityHelperModel { Activity = new Activity2Person { ActionType = isQuery ? ActivityType.Question.ToString() : ActivityType.Feedback.ToString(), RelevantDataTitle = text, RelevantDataDescription = text, CreatedDateTime = DateTime.Now } };
                    // Only the query call takes a client-generated id; the feedback call sends the
                    // helper alone.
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
                    var message = NewMessage(MessageContentTypeEnum.Text);
                    message.DetailedData = text;
                    SQLiteDB.Instance.InsertConversation(message);
                    VALSAVANSocketManager.OnSendConversationMessagResponse -= SendConversationMessageResponse;
                    VALSAVANSocketManager.OnSendConversationMessagResponse += SendConversationMessageResponse;
                    // The message goes out with the same locally made Guid as the stored row.
                    Utility.MainConnection.SendConversationMessageAsync(message.Id.ToString(), conversation.Id.ToString(), message);
                    PopulateMessages();
                }
                // The box is cleared as soon as the request is issued, before any response
                // arrives.
                input.Text = string.Empty;
            }
            catch (Exception ex)
            {
                // Dismissed here so that an exception after ShowProgressDialogWithOutHeader does
                // not leave the dialog on screen.
                Utility.DismissProgressDialogWithOutHeader();
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }

        /// <summary>
        /// A message of this user in this conversation, written now.
        /// </summary>
        private Message NewMessage(MessageContentTypeEnum contentType)
        {
            // Requires conversation to be set. The author id is parsed from the UserUniqueId
            // preference, and the Guid constructor throws if that value is missing or is not a
            // Guid. CreatedDateTime uses local time, which matches the day grouping in
            // PopulateMessages.
            return new Message { Id = Guid.NewGuid(), ActivityId = conversation.Id, ContentTypeId = (int)contentType, CreatedByPersonId = new Guid(Utility.GetUserPreference("UserUniqueId")), CreatedByPersonName = Utility.GetUserPreference("UserName"), CreatedDateTime = DateTime.Now };
        }

        /// <summary>
        /// Opens the gallery picker as the profile photo does; the picked photo comes back to
        /// OnActivityResult.
        /// </summary>
        private void AttachPhoto_Click(object sender, EventArgs e)
        {
            try
            {
                Intent intent = new Intent(Intent.ActionGetContent);
                intent.SetType("image/*");
                // Request code 0 is the one OnActivityResult accepts.
                StartActivityForResult(intent, 0);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }

        /// <summary>
        /// The picked photo is stored as an image message with its local path in F6, then sent.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            try
            {
                // A cancelled pick or any other request code does nothing.
                if (resultCode != Result.Ok || requestCode != 0)
                    return;
                var message = NewMessage(MessageContentTypeEnum.Image);
                // When the Uri's path has no file extension it is not used as a file path, and
                // Utility.GetPathToImage resolves one from the Uri instead.
                message.F6 = string.IsNullOrEmpty(Path.GetExtension(data.Data.Path)) ? Utility.GetPathToImage(this, data.Data) : data.Data.Path;
                message.FileStatus = (int)ChatFileStatusEnum.FileUploadInProgress;
                // The row is stored and drawn with its upload-in-progress status before the upload
                // starts, so the photo appears at once.
                SQLiteDB.Instance.InsertConversation(message);
                PopulateMessages();
                SendFile(message);
            }
            catch (Exception ex)
            {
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
                // The local status changes only when UpdateConversationStatusResponse reports
                // success, so a failed close leaves the buttons as they were.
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
            // Each handler unsubscribes itself first, so one response runs it once; the next
            // request subscribes again.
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
            // The toast and list updates are posted to the UI thread. On success the server's
            // activity becomes the conversation, so the next Send is a reply into it.
            RunOnUiThread(() => Answered(serverEx, () =>
            {
                conversation = data.Activity;
                Toast.MakeText(this, done, ToastLength.Long).Show();
            }));
        }

        public void SendConversationMessageResponse(Exception serverEx, string tempConversationId, Message message, Message m)
        {
            VALSAVANSocketManager.OnSendConversationMessagResponse -= SendConversationMessageResponse;
            // A sent reply needs no extra step; Answered dismisses the dialog and redraws the
            // stored messages.
            RunOnUiThread(() => Answered(serverEx, () => { }));
        }

        public void UpdateConversationStatusResponse(Exception serverEx, string id, Message m)
        {
            VALSAVANSocketManager.OnUpdateConversationStatusResponse -= UpdateConversationStatusResponse;
            RunOnUiThread(() => Answered(serverEx, () =>
            {
                // Setting the status locally is what makes PopulateMessages hide the input, send,
                // close and attach controls.
                conversation.Status = ConversationStatusType.MarkedItHasAnswer.ToString();
                Toast.MakeText(this, "Marked as answered.", ToastLength.Long).Show();
            }));
        }

        public void ConversationErrorOrCloseResponse(ErrorType type)
        {
            // Handles a connection error or close while subscribed. It unsubscribes itself, drops
            // the progress dialog and shows a generic message.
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
                // Unsubscribing here means a connection error after this response does not show a
                // second failure toast.
                Utility.MainConnection.OnErrorOrCloseResponse -= ConversationErrorOrCloseResponse;
                Utility.DismissProgressDialogWithOutHeader();
                // A server error is both shown as a toast and passed to ExceptionHandler. In that
                // case done does not run, so conversation is left unchanged.
                if (serverEx != null)
                {
                    Toast.MakeText(this, serverEx.Message, ToastLength.Long).Show();
                    ExceptionHandler.Instance.HandleException(serverEx, this);
                }
                else
                    done();
                // The redraw runs after either outcome.
                PopulateMessages();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }

        #endregion

        /// <summary>
        /// The action bar's up arrow finishes this screen; other items fall through to the base
        /// class.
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

        /// <summary>
        /// Uploads the message's local file (F6) as the compose screens do, unless an earlier try
        /// already did, then sends the message with the file's address in DetailedData. A failed
        /// upload leaves the row's retry icon, which calls this again.
        /// </summary>
        public void SendFile(Message message)
        {
            // Set again here because a retry tap comes through this method while the message holds
            // the failed status.
            message.FileStatus = (int)ChatFileStatusEnum.FileUploadInProgress;
            // The upload runs on a pool thread, and every outcome returns to the UI thread through
            // FileUploaded.
            ThreadPool.QueueUserWorkItem(f =>
            {
                try
                {
                    // DetailedData is filled only by a successful upload, so a message that
                    // already has a server path goes straight to sending.
                    if (string.IsNullOrEmpty(message.DetailedData))
                    {
                        // Opening throws if the local file at F6 is gone, and the catch turns that
                        // into a failed upload.
                        using (var filestream = new FileStream(message.F6, FileMode.Open))
                        {
                            var content = new MultipartFormDataContent();
                            content.Add(new StreamContent(filestream), "file", Path.GetFileName(message.F6));
                            // Image maps to IMAGE, AudioMusic to AUDIO, and any other content type
                            // to VIDEO.
                            var contentType = message.ContentTypeId == (int)MessageContentTypeEnum.Image ? ChatContentType.IMAGE : message.ContentTypeId == (int)MessageContentTypeEnum.AudioMusic ? ChatContentType.AUDIO : ChatContentType.VIDEO;
                            // Files are filed under Question or Feedback according to isQuery.
                            var resultServer = CommunicationEngine.SaveMultMediaFile((isQuery ? ActivityType.Question : ActivityType.Feedback).ToString(), contentType.ToString(), content);
                            // Only the first returned entry's Path is kept as the file's server
                            // address.
                            message.DetailedData = resultServer[0].Path;
                            // Images reuse that same address as their thumbnail.
                            if (message.ContentTypeId == (int)MessageContentTypeEnum.Image)
                                message.ThumbnailUrl = message.DetailedData;
                        }
                    }
                    RunOnUiThread(() => FileUploaded(message, null));
                }
                catch (Exception ex)
                {
                    RunOnUiThread(() => FileUploaded(message, ex));
                }
            });
        }

        private void FileUploaded(Message message, Exception uploadEx)
        {
            try
            {
                // A successful upload stores FileUploaded with MessageStatus.Success. An exception
                // stores FileUploadFailed with MessageStatus.Failed.
                message.FileStatus = (int)(uploadEx == null ? ChatFileStatusEnum.FileUploaded : ChatFileStatusEnum.FileUploadFailed);
                SQLiteDB.Instance.UpdateMessage(null, message, (int)(uploadEx == null ? MessageStatus.Success : MessageStatus.Failed));
                if (uploadEx == null)
                {
                    VALSAVANSocketManager.OnSendConversationMessagResponse -= SendConversationMessageResponse;
                    VALSAVANSocketManager.OnSendConversationMessagResponse += SendConversationMessageResponse;
                    // The message is sent only after the upload, so it carries the server address
                    // in DetailedData and not just the local path.
                    Utility.MainConnection.SendConversationMessageAsync(message.Id.ToString(), conversation.Id.ToString(), message);
                }
                else
                    ExceptionHandler.Instance.HandleException(uploadEx, this);
                PopulateMessages();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }

        /// <summary>
        /// Plays the clip in place, or stops it on a second tap, as the wall's audio card does; the
        /// first tap downloads it.
        /// </summary>
        public void LoadOrShowAudioFile(object sender, EventArgs e, Activity activity, AskQueryAdapter.ChatAudioMessageViewHolder holder, Message message, int position)
        {
            try
            {
                ShowOrDownload(message, () =>
                {
                    // Each row holder gets one player, made on first use and reused for later
                    // taps.
                    if (holder.AudiomediaPlayer == null)
                        holder.AudiomediaPlayer = new MediaPlayer();
                    // A tap while the clip is playing stops it instead of restarting it.
                    if (holder.AudiomediaPlayer.IsPlaying)
                    {
                        StopAudio(holder, message);
                        return;
                    }
                    // Reset returns the player to its idle state, which SetDataSource needs when a
                    // clip was loaded before.
                    holder.AudiomediaPlayer.Reset();
                    holder.AudiomediaPlayer.SetDataSource(message.F6);
                    // Prepare loads the clip synchronously before Start, so Duration is known when
                    // the timer below is set.
                    holder.AudiomediaPlayer.Prepare();
                    holder.AudiomediaPlayer.Start();
                    // F7 "play" keeps the adapter from resetting this row's player on a redraw.
                    message.F7 = "play";
                    holder.AudioPlayIcon.SetImageResource(Resource.Drawable.ic_pause_black_48dp);
                    // A timer set to the clip's end puts the play icon back once it has played.
                    var player = holder.AudiomediaPlayer;
                    // Example: a clip of 12,000 ms gives a 12,100 ms timer, and AutoReset false
                    // makes it fire only once.
                    holder.PlayAudioTimer = new System.Timers.Timer(player.Duration + 100) { AutoReset = false };
                    // Elapsed is raised on a pool thread, so the icon change is posted to the UI
                    // thread.
                    holder.PlayAudioTimer.Elapsed += (s, ev) => RunOnUiThread(() =>
                    {
                        // If F7 is still "play" and the player has stopped, this play ran to its
                        // end. A play already stopped by a tap has F7 cleared and is left alone.
                        if (message.F7 == "play" && !player.IsPlaying)
                            StopAudio(holder, message);
                    });
                    holder.PlayAudioTimer.Start();
                });
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }

        private void StopAudio(AskQueryAdapter.ChatAudioMessageViewHolder holder, Message message)
        {
            // Relies on the timer made by the play that is being stopped.
            holder.PlayAudioTimer.Stop();
            message.F7 = null;
            holder.AudioPlayIcon.SetImageResource(Resource.Drawable.chat_audio_play);
            holder.AudioSeekBar.Progress = 0;
            // Reset leaves the player idle so the next tap can load the clip again.
            holder.AudiomediaPlayer.Reset();
        }

        /// <summary>
        /// Shows the photo full screen as a gallery post's photos are shown; the first tap
        /// downloads it.
        /// </summary>
        public void DownLoadOrShowChatImageFile(object sender, EventArgs e, Activity activity, AskQueryAdapter.ChatImageMessageViewHolder holder, Message message, int position)
        {
            try
            {
                ShowOrDownload(message, () =>
                {
                    var intent = new Intent(this, typeof(GalleryActivity));
                    // The gallery is given the server address from DetailedData in a one-item JSON
                    // list, not the cached file.
                    intent.PutExtra("ProductDetails", JsonConvert.SerializeObject(new List<string> { message.DetailedData }));
                    StartActivity(intent);
                });
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }

        /// <summary>
        /// Plays the video as the wall's video card does; the first tap downloads it.
        /// </summary>
        public void DownLoadOrPlayVideoFile(object sender, EventArgs e, Activity activity, AskQueryAdapter.ChatVideoMessageViewHolder holder, Message message, int position)
        {
            try
            {
                ShowOrDownload(message, () =>
                {
                    var intent = new Intent(this, typeof(VideoBlogActivity));
                    // The player screen gets the server address, not the cached file.
                    intent.PutExtra("BLOGERURL", message.DetailedData);
                    StartActivity(intent);
                });
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }

        /// <summary>
        /// Runs show when the message's file is in the app's media folder (F6); otherwise
        /// downloads it there once, as the wall does, and then runs show.
        /// </summary>
        private void ShowOrDownload(Message message, Action show)
        {
            // A cached file on disk means no network is used. A path whose file was deleted falls
            // through to a new download.
            if (!string.IsNullOrEmpty(message.F6) && File.Exists(message.F6))
            {
                show();
                return;
            }
            // Offline, only a toast is shown and the file status is left as it was.
            if (!Utility.ISNETWORKAVAILABLE)
            {
                Toast.MakeText(this, "No internet connection. Please check network", ToastLength.Long).Show();
                return;
            }
            // The download-in-progress status is drawn before the request starts.
            message.FileStatus = (int)ChatFileStatusEnum.FileDownloadInProgress;
            adapter.NotifyDataSetChanged();
            using (WebClient client = new WebClient())
            {
                // The completion is posted to the UI thread, where the file is written, the row is
                // saved and the list is redrawn.
                client.DownloadDataCompleted += (s, e) => RunOnUiThread(() =>
                {
                    try
                    {
                        if (e.Error == null && !e.Cancelled)
                        {
                            // Example: a DetailedData of "chat/a1.jpg" is saved as a1.jpg in the
                            // app's image and video folder, and F6 then points there.
                            message.F6 = Path.Combine(Utility.CreateFilePathsForImageOrVideo.Dir.ToString(), Path.GetFileName(message.DetailedData));
                            File.WriteAllBytes(message.F6, e.Result);
                        }
                        // An error or cancel marks the download failed and leaves F6 unchanged, so
                        // the next tap tries again. show runs only for a cached file.
                        message.FileStatus = (int)(e.Error == null && !e.Cancelled ? ChatFileStatusEnum.FileCached : ChatFileStatusEnum.FileDownloadFailed);
                        SQLiteDB.Instance.UpdateMessage(null, message, (int)MessageStatus.Success);
                        adapter.NotifyDataSetChanged();
                        if (message.FileStatus == (int)ChatFileStatusEnum.FileCached)
                            show();
                    }
                    catch (Exception ex)
                    {
                        ExceptionHandler.Instance.HandleException(ex, this);
                    }
                });
                // The address is the CDN base followed by the message's DetailedData.
                client.DownloadDataAsync(new Uri(LibraryConstants.IMAGECDNPATH + message.DetailedData));
            }
        }
    }
}
