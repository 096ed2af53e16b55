/*
 * Binds a list of chat Message objects to a ListView using five row layouts: a date header, text,
 * image, video and audio. Each message's ContentTypeId picks the layout. GetView inflates a layout
 * only when no recycled row is given, caches that layout's widgets in a holder kept in the view's
 * Tag, and rebinds every field from the message at the current position on each call. Taps on
 * media rows read the row position from a Tag that is refreshed at each bind, then pass the
 * message to AskFeedbackActivity to download, show, play or resend it. Upload progress comes in
 * through a static activity callback set in the constructor; it is written into the visible row
 * and the message, and a full refresh follows once it reaches 100. A SparseBooleanArray records
 * which positions the user has selected.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using System.Net.Http;

using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.Views;
using Android.Widget;
using Android.App;
using Android.Util;

using Java.IO;

using PCLServiceLib;

using Project9Android.Util;
using Project9Android.Activities;
using static Project9Android.Util.Utility;

using Project9Entities.Entities;
using System.Threading;

using Square.Picasso;

namespace Project9Android.Adapters
{
	/// <summary>
	/// Holds a reference to the caller's list, not a copy, so changes the owner makes to that list
	/// show up after the next NotifyDataSetChanged.
	/// </summary>
	public class AskQueryAdapter : BaseAdapter<Message>
    {
        /// <summary>
        /// Typed as BaseActivity, but the click, resend and progress paths cast it to
        /// AskFeedbackActivity with 'as' and call its members. The adapter must therefore be
        /// created by that activity for those paths to work.
        /// </summary>
        private BaseActivity context;
        /// <summary>
        /// Backing field for ListOfMessages. It may be null, and in that case the property returns
        /// a new empty list instead.
        /// </summary>
        private List<Message> listOfMessages;
        /// <summary>
        /// Stores only selected positions, each as true. Deselected positions are deleted rather
        /// than kept as false, so Size() equals the number of selected rows.
        /// </summary>
        private SparseBooleanArray selectedMessagesIds;
        /// <summary>
        /// Handler for the custom video scheme. Its SCHEME_VIDEO prefix is joined with a local file
        /// path in PopulateVideMessageInfo so that picassoInstance can produce a frame from a video
        /// file.
        /// </summary>
        public VideoRequestHandler videoRequestHandler;
        /// <summary>
        /// Static, so every adapter instance shares it; it is built only while it is still null.
        /// </summary>
        public static Picasso picassoInstance;
        /// <summary>
        /// Field initializer, so the preference is read once, when the adapter is constructed.
        /// GetView compares each message's creator id with this cached value. When it is null or
        /// empty, every row is drawn as incoming. IsChatOutGoing, by contrast, reads the preference
        /// again on each call.
        /// </summary>
        private string myprofileId = Utility.GetUserPreference("UserUniqueId");

        #region class initializers

        /// <summary>
        /// Assigns UpdateProgressBar to the static AskFeedbackActivity.FeedbackProgressChanged,
        /// replacing any earlier receiver. As a result, only the most recently constructed adapter
        /// gets upload progress events.
        /// </summary>
        public AskQueryAdapter(BaseActivity context, List<Message> messagesList)
        {
            this.context = context;
            selectedMessagesIds = new Android.Util.SparseBooleanArray();
            this.ListOfMessages = messagesList;
            AskFeedbackActivity.FeedbackProgressChanged = new Action<object, int,HttpClient,int>(UpdateProgressBar);

            // A new handler is made for each adapter, but only the handler of the adapter that
            // first builds picassoInstance is registered in it. Later adapters keep their own
            // handler here only for its SCHEME_VIDEO prefix.
            videoRequestHandler = new VideoRequestHandler(context.ApplicationContext);

            // A separate Picasso instance is needed because only this one has the video request
            // handler; the first adapter builds it and the later ones reuse it. Video frames load
            // through it, while plain images and thumbnails use the default Picasso.
            picassoInstance = picassoInstance ?? new Picasso.Builder(context.ApplicationContext).AddRequestHandler(videoRequestHandler).Build();
        }

        #endregion

        #region properties
        /// <summary>
        /// Android requires each value from GetItemViewType to lie between 0 and ViewTypeCount - 1.
        /// GetItemViewType returns 0 to 4, so 6 covers them, and any new row type must stay below
        /// this count.
        /// </summary>
        public override int ViewTypeCount {
            get {
                return 6;
            }
        }

        /// <summary>
        /// Maps ContentTypeId to a layout index: 5 gives 4 (audio holder), 1 gives 1 (text), 2 and
        /// 4 both give 2 (image holder), 3 gives 3 (video holder), and 0 gives 0 (date header). Any
        /// other id falls through the switch and keeps 0. A null message from a bad position also
        /// gives 0, so such rows are drawn as date headers.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            int viewType = 0;
            try {

                // GetItemAtPosition is called twice. Each call yields null instead of throwing for
                // a bad position, and the ternary turns that null into id 0.
                switch (GetItemAtPosition(position) != null ? GetItemAtPosition(position).ContentTypeId : 0)
                {
                    case 5:
                        viewType = 4;
                        break;
                    case 1:
                        viewType = 1;
                        break;
                    case 2:
                    case 4:
                        viewType = 2;
                        break;
                    case 3:
                        viewType = 3;
                        break;
                    case 0:
                        viewType = 0;
                        break;
                }

            } catch (Exception ex) {
                // An exception here is only logged, and the row keeps view type 0.
                Log.Error ("YUVA KERATALU", ex.Message);
            }
            return viewType;
        }

        /// <summary>
        /// Non-throwing counterpart of the indexer. An out-of-range position is reported to
        /// ExceptionHandler and the method returns null, so callers must check for null.
        /// </summary>
        public Message GetItemAtPosition(int position)
        {
            Message message = null;
            try
            {
                message = ListOfMessages[position];
            }
            catch (Exception ex)
            {
                Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, context);
            }
            return message;
        }

        /// <summary>
        /// Never returns null. When the backing field is null, each get builds a fresh empty list,
        /// so anything added to or removed from it in that state is discarded.
        /// </summary>
        public List<Message> ListOfMessages
        {
            get { return listOfMessages ?? new List<Message>(); }
            set { listOfMessages = value; }
        }

        /// <summary>
        /// The ListView reads this to know how many rows to ask for. It is zero when the backing
        /// list is null, because the getter then supplies an empty list.
        /// </summary>
        public override int Count
        {
            get { return ListOfMessages.Count; }
        }

        /// <summary>
        /// Unlike GetItemAtPosition, this throws ArgumentOutOfRangeException for a position outside
        /// the list.
        /// </summary>
        public override Message this[int position]
        {
            get { return ListOfMessages[position]; }
        }

        /// <summary>
        /// Set by UpdateProgressBar to the HttpClient that came with the latest progress event.
        /// </summary>
        public HttpClient UploadingClient { get; set; }

        #endregion

        /// <summary>
        /// Rebinds one row. It takes the view type for the position, reuses convertView when one is
        /// given, and otherwise inflates that type's layout and builds its holder. The ListView
        /// hands back only views of the same type, because GetItemViewType separates them. Click
        /// handlers are attached only at inflation, so every position-specific value must be set
        /// again on every call. Any exception is logged and reported, and the partly bound view is
        /// returned as it is. If the failure comes before inflation, the result can be null.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            try
            {
                // Uses the throwing indexer, so a bad position jumps straight to the catch.
                var item = ListOfMessages[position];
                int viewType = GetItemViewType(position);

                switch (viewType)
                {
                    case 0:
                        {
                            DateTimeViewHolder dateHolder = null;
                            // convertView is null only when the ListView has no recycled row of
                            // this type. A new holder is then built and stored in Tag; otherwise
                            // the existing holder is taken back from Tag.
                            if (view == null)
                            {
                                dateHolder = new DateTimeViewHolder();
                                view = context.LayoutInflater.Inflate(2130903112, parent, false);
                                dateHolder.MessageDate = view.FindViewById<TextView>(2131427760);
                                // The font is set once at inflation because the label keeps it
                                // across rebinds.
                                Utility.SetTypeFacePoppinsLight(context, dateHolder.MessageDate, TypefaceStyle.Normal);
                                view.Tag = dateHolder;
                            }
                            else
                            {
                                dateHolder = (DateTimeViewHolder)view.Tag;
                            }

                            // Chooses the header label from the calendar fields of CreatedDateTime
                            // against the device clock. Same day, month and year gives TODAY. A
                            // day number one less in the same month and year gives YESTERDAY.
                            // Anything else is formatted with the pattern MMM dd, yyyy in the
                            // current culture.
                            string dateText;
                            DateTime now = DateTime.Now;
                            DateTime createdDate = item.CreatedDateTime;
                            if (createdDate.Day == now.Day && createdDate.Year == now.Year && createdDate.Month == now.Month)
                                dateText = "TODAY";
                            else if (createdDate.Day == now.Day - 1 && createdDate.Year == now.Year && createdDate.Month == now.Month)
                                dateText = "YESTERDAY";
                            else
                                dateText = createdDate.ToString("MMM dd, yyyy");

                            dateHolder.MessageDate.Text = dateText;
                            break;
                        }
                    case 1:
                        {
                            // Text rows: bubble background, alignment and timestamp side depend on
                            // whether the message is outgoing. Two timestamp containers exist, and
                            // only one is shown depending on message length.
                            ChatTextMessageViewHolder textHolder = null;
                            if (view == null)
                            {
                                textHolder = new ChatTextMessageViewHolder();
                                view = context.LayoutInflater.Inflate(2130903095, parent, false);
                                textHolder.TxtMessage = view.FindViewById<TextView>(2131427625);
                                textHolder.TxtDate = view.FindViewById<TextView>(2131427642);
                                textHolder.TxtDate2 = view.FindViewById<TextView>(2131427645);
                                textHolder.MessageSendPersonNameInGroup = view.FindViewById<TextView>(2131427624);
                                textHolder.ViewTickMark = view.FindViewById<View>(2131427643);
                                textHolder.DateAndTime = view.FindViewById<LinearLayout>(2131427641);
                                textHolder.DateAndTime2 = view.FindViewById<LinearLayout>(2131427644);
                                textHolder.RelativeMainChatItem = view.FindViewById<RelativeLayout>(2131427621);
                                textHolder.LinearItem = view.FindViewById<LinearLayout>(2131427623);
                                // Fonts are applied only once here, at inflation, because the
                                // holder's views keep them when the row is recycled.
                                Utility.SetTypeFaceRobotoLight(context, textHolder.MessageSendPersonNameInGroup, "", TypefaceStyle.Normal);
                                Utility.SetTypeFaceRobotoLight(context, textHolder.TxtMessage, string.Empty, TypefaceStyle.Normal);
                                Utility.SetTypeFaceRobotoLight(context, textHolder.TxtDate, string.Empty, TypefaceStyle.Normal);
                                Utility.SetTypeFaceRobotoLight(context, textHolder.TxtDate2, string.Empty, TypefaceStyle.Normal);
                                view.Tag = textHolder;
                            }
                            else
                            {
                                textHolder = (ChatTextMessageViewHolder)view.Tag;
                            }

                            textHolder.ViewTickMark.Visibility = ViewStates.Gone;
                            // Records which position the recycled view currently shows.
                            textHolder.TxtMessage.Tag = position;
                            // Caps the message width at 80 percent of the screen width. For
                            // example, 1080 px gives (int)(1080 * 80 / 100) = 864 px.
                            textHolder.TxtMessage.SetMaxWidth((int)(Utility.GetScreenWidth(context) * 80f / 100f));
                            textHolder.MessageSendPersonNameInGroup.Text = Utility.GetUserPreference("UserName").Equals(item.CreatedByPersonName) ? string.Empty : item.CreatedByPersonName;
                            textHolder.MessageSendPersonNameInGroup.Visibility = ViewStates.Gone;

                            // A message counts as outgoing when its creator id, as a string,
                            // equals the cached myprofileId. This one flag picks the bubble
                            // background resource, aligns the row right or left, and puts the
                            // timestamp on the opposite side.
                            bool isOutgoing = !string.IsNullOrEmpty(myprofileId) && myprofileId.Equals(item.CreatedByPersonId.ToString());
                            textHolder.LinearItem.SetBackgroundResource(isOutgoing ? 2130837788 : 2130837695);
                            textHolder.RelativeMainChatItem.SetGravity(isOutgoing ? GravityFlags.Right : GravityFlags.Left);
                            // Both timestamp views get the same text in the pattern d MMM yy hh:mm
                            // tt, a 12-hour clock with an AM/PM designator. The length check below
                            // decides which container is visible.
                            textHolder.TxtDate2.Text = textHolder.TxtDate.Text = item.CreatedDateTime.ToString("d MMM yy hh:mm tt");
                            textHolder.TxtDate.Gravity = isOutgoing ? GravityFlags.Left : GravityFlags.Right;
                            textHolder.TxtDate2.Gravity = isOutgoing ? GravityFlags.Left : GravityFlags.Right;
                            textHolder.TxtMessage.Text = item.DetailedData;
                            // The text color depends on Utility.VlidateTestMessage applied to the
                            // body: true gives a light blue, false gives black.
                            textHolder.TxtMessage.SetTextColor(Color.ParseColor(Utility.VlidateTestMessage(item.DetailedData) ? "#7AD1FF" : "#000000"));
                            // F2, when present, must be a color string that Color.ParseColor
                            // accepts, such as #RRGGBB. A value it cannot parse throws, the catch
                            // at the end of GetView takes over, and the remaining fields of this
                            // row stay unbound. An empty F2 gives a transparent background.
                            textHolder.RelativeMainChatItem.SetBackgroundColor(string.IsNullOrEmpty(item.F2) ? Color.Transparent : Color.ParseColor(item.F2));

                            // A message is short when it is non-empty, under 30 characters and has
                            // no line break. For example, a 12-character reply shows the
                            // DateAndTime container, while a 45-character message, or any message
                            // with a newline, shows DateAndTime2 instead.
                            bool isShortMessage = !string.IsNullOrEmpty(item.DetailedData) && item.DetailedData.Length < 30 && !item.DetailedData.Contains("\n");
                            textHolder.DateAndTime.Visibility = isShortMessage ? ViewStates.Visible : ViewStates.Gone;
                            textHolder.DateAndTime2.Visibility = isShortMessage ? ViewStates.Gone : ViewStates.Visible;
                            break;
                        }
                    case 2:
                        {
                            // Image rows are used for content types 2 and 4. Layout, sizing and
                            // colors are set here; the picture, download, retry and progress state
                            // come from PopulateDefaultImageMessage.
                            ChatImageMessageViewHolder imageHolder = null;
                            if (view == null)
                            {
                                imageHolder = new ChatImageMessageViewHolder();
                                view = context.LayoutInflater.Inflate(2130903094, parent, false);
                                imageHolder.RetryIcon = view.FindViewById<RelativeLayout>(2131427636);
                                imageHolder.ChatImage = view.FindViewById<ImageView>(2131427627);
                                imageHolder.DownloadIcon = view.FindViewById<RelativeLayout>(2131427634);
                                imageHolder.TxtDate = view.FindViewById<TextView>(2131427642);
                                imageHolder.TxtDayInfo = view.FindViewById<TextView>(2131427622);
                                imageHolder.RelativeMainChatItem = view.FindViewById<RelativeLayout>(2131427621);
                                imageHolder.MessageSendPersonNameInGroup = view.FindViewById<TextView>(2131427624);
                                imageHolder.ViewTickMark = view.FindViewById<View>(2131427643);
                                imageHolder.ImageProgressBarBG = view.FindViewById<RelativeLayout>(Resource.Id.chat_image_progressbarbg);
                                imageHolder.ImageProgressBar = view.FindViewById<ProgressBar>(Resource.Id.chat_send_image_progress);
                                imageHolder.ImageContainer = view.FindViewById<RelativeLayout>(2131427626);
                                imageHolder.FileSize = view.FindViewById<TextView>(2131427635);
                                imageHolder.DateAndTime = view.FindViewById<LinearLayout>(2131427641);
                                imageHolder.AnimationLayout = view.FindViewById<RelativeLayout>(2131427631);
                                imageHolder.LinearItem = view.FindViewById<LinearLayout>(2131427623);
                                Utility.SetTypeFaceRobotoLight(context, imageHolder.MessageSendPersonNameInGroup, "", TypefaceStyle.Normal);
                                Utility.SetTypeFaceRobotoLight(context, imageHolder.TxtDate, string.Empty, TypefaceStyle.Normal);
                                Utility.SetTypeFaceRobotoLight(context, imageHolder.TxtDayInfo, string.Empty, TypefaceStyle.Normal);
                                Utility.SetTypeFaceRobotoLight(context, imageHolder.FileSize, string.Empty, TypefaceStyle.Normal);

                                // These handlers are added only once, when the holder is created.
                                // The position the lambda captured belongs to that first bind, so
                                // the current row is read from ChatImage.Tag, which is reset on
                                // every bind further down. The captured value is used only when
                                // the tag is null.
                                imageHolder.ImageContainer.Click += (send, obj) =>
                                {
                                    ImageContainer_Click(send, obj, context, imageHolder, imageHolder.ChatImage.Tag == null ? position : Convert.ToInt32(imageHolder.ChatImage.Tag.ToString()));
                                };
                                imageHolder.RetryIcon.Click += (sender, e) =>
                                {
                                    int tappedPosition = imageHolder.ChatImage.Tag == null ? position : Convert.ToInt32(imageHolder.ChatImage.Tag.ToString());
                                    // When the tagged position lies outside the list, the message
                                    // captured at inflation is passed instead of indexing the
                                    // list.
                                    var tappedItem = tappedPosition >= 0 && tappedPosition < ListOfMessages.Count ? ListOfMessages[tappedPosition] : item;
                                    Retry_Click(sender, e, context, imageHolder, tappedItem, tappedPosition);
                                };
                                view.Tag = imageHolder;
                            }
                            else
                            {
                                imageHolder = (ChatImageMessageViewHolder)view.Tag;
                            }

                            // Must be refreshed on every bind, because the click handlers attached
                            // at inflation read it to find the row.
                            imageHolder.ChatImage.Tag = position;
                            // Media boxes are 65 percent of the screen width and at most as tall
                            // as they are wide. For example, 1080 px gives a width of (int)(1080 *
                            // 65 / 100) = 702 px, with a height limit of 702 px.
                            int imageWidth = (int)(Utility.GetScreenWidth(context) * 65f / 100f);
                            var imageLayoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                            imageLayoutParams.Width = imageWidth;
                            imageHolder.ChatImage.SetMaxWidth(imageWidth);
                            imageHolder.ChatImage.SetMinimumWidth(imageWidth);
                            imageHolder.ChatImage.SetMaxHeight(imageWidth);
                            imageHolder.ImageContainer.LayoutParameters = imageLayoutParams;

                            // Same outgoing test as for text rows, based on the cached
                            // myprofileId.
                            bool isOutgoing = !string.IsNullOrEmpty(myprofileId) && myprofileId.Equals(item.CreatedByPersonId.ToString());
                            imageHolder.LinearItem.SetBackgroundResource(isOutgoing ? 2130837788 : 2130837695);
                            imageHolder.RelativeMainChatItem.SetGravity(isOutgoing ? GravityFlags.Right : GravityFlags.Left);
                            imageHolder.MessageSendPersonNameInGroup.Text = Utility.GetUserPreference("UserName").Equals(item.CreatedByPersonName) ? string.Empty : item.CreatedByPersonName;
                            imageHolder.MessageSendPersonNameInGroup.Visibility = ViewStates.Gone;
                            imageHolder.ViewTickMark.Visibility = ViewStates.Gone;
                            // An unparsable F2 throws here as well and ends binding for this row
                            // in the outer catch.
                            imageHolder.RelativeMainChatItem.SetBackgroundColor(string.IsNullOrEmpty(item.F2) ? Color.Transparent : Color.ParseColor(item.F2));
                            imageHolder.TxtDate.Text = item.CreatedDateTime.ToString("d MMM yy hh:mm tt");
                            imageHolder.TxtDate.Gravity = isOutgoing ? GravityFlags.Left : GravityFlags.Right;
                            // Hidden here as a starting state; PopulateDefaultImageMessage decides
                            // it again from FileStatus.
                            imageHolder.ImageProgressBarBG.Visibility = ViewStates.Gone;

                            PopulateDefaultImageMessage(item, imageHolder);
                            break;
                        }
                    case 3:
                        {
                            // Video rows share the image row's sizing and tag rules, and add a
                            // duration label and a play overlay.
                            ChatVideoMessageViewHolder videoHolder = null;
                            if (view == null)
                            {
                                videoHolder = new ChatVideoMessageViewHolder();
                                view = context.LayoutInflater.Inflate(2130903096, parent, false);
                                videoHolder.RetryIcon = view.FindViewById<RelativeLayout>(2131427636);
                                videoHolder.ChatImage = view.FindViewById<ImageView>(2131427627);
                                videoHolder.DownloadIcon = view.FindViewById<RelativeLayout>(2131427634);
                                videoHolder.TxtDate = view.FindViewById<TextView>(2131427642);
                                videoHolder.TxtDayInfo = view.FindViewById<TextView>(2131427622);
                                videoHolder.MessageSendPersonNameInGroup = view.FindViewById<TextView>(2131427624);
                                videoHolder.ViewTickMark = view.FindViewById<View>(2131427643);
                                videoHolder.RelativeMainChatItem = view.FindViewById<RelativeLayout>(2131427621);
                                videoHolder.ImageProgressBarBG = view.FindViewById<RelativeLayout>(Resource.Id.chat_image_progressbarbg);
                                videoHolder.ImageProgressBar = view.FindViewById<ProgressBar>(Resource.Id.chat_send_image_progress);
                                videoHolder.ImageContainer = view.FindViewById<RelativeLayout>(2131427626);
                                videoHolder.FileSize = view.FindViewById<TextView>(2131427635);
                                videoHolder.DateAndTime = view.FindViewById<LinearLayout>(2131427641);
                                videoHolder.AnimationLayout = view.FindViewById<RelativeLayout>(2131427631);
                                videoHolder.LinearItem = view.FindViewById<LinearLayout>(2131427623);
                                videoHolder.VideoDurationAndIcon = view.FindViewById<LinearLayout>(2131427442);
                                videoHolder.VideoDuration = view.FindViewById<TextView>(2131427444);
                                videoHolder.VideoPlayIcon = view.FindViewById<ImageView>(2131427491);
                                Utility.SetTypeFaceRobotoLight(context, videoHolder.MessageSendPersonNameInGroup, "", TypefaceStyle.Normal);
                                Utility.SetTypeFaceRobotoLight(context, videoHolder.TxtDate, string.Empty, TypefaceStyle.Normal);
                                Utility.SetTypeFaceRobotoLight(context, videoHolder.TxtDayInfo, string.Empty, TypefaceStyle.Normal);
                                Utility.SetTypeFaceRobotoLight(context, videoHolder.FileSize, string.Empty, TypefaceStyle.Normal);
                                Utility.SetTypeFaceRobotoLight(context, videoHolder.VideoDuration, string.Empty, TypefaceStyle.Normal);

                                // Same tag-based lookup as the image retry handler. Falls back to
                                // the message captured at inflation when the tagged position is
                                // outside the list.
                                videoHolder.RetryIcon.Click += (sender, e) =>
                                {
                                    int tappedPosition = videoHolder.ChatImage.Tag == null ? position : Convert.ToInt32(videoHolder.ChatImage.Tag.ToString());
                                    var tappedItem = tappedPosition >= 0 && tappedPosition < ListOfMessages.Count ? ListOfMessages[tappedPosition] : item;
                                    RetryvideoMessage_Click(sender, e, context, videoHolder, tappedItem, tappedPosition);
                                };
                                // Sends a tap on the frame to the activity's video
                                // download-or-play handling, for the row stored in ChatImage.Tag.
                                videoHolder.ImageContainer.Click += (send, obj) =>
                                {
                                    DownLoadOrPlayVideoMessage(send, obj, context, videoHolder, videoHolder.ChatImage.Tag == null ? position : Convert.ToInt32(videoHolder.ChatImage.Tag.ToString()));
                                };
                                view.Tag = videoHolder;
                            }
                            else
                            {
                                videoHolder = (ChatVideoMessageViewHolder)view.Tag;
                            }

                            // Refreshed on every bind so that both handlers above act on the row
                            // now shown.
                            videoHolder.ChatImage.Tag = position;
                            int imageWidth = (int)(Utility.GetScreenWidth(context) * 65f / 100f);
                            var videoLayoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                            videoLayoutParams.Width = imageWidth;
                            videoHolder.ChatImage.SetMaxWidth(imageWidth);
                            videoHolder.ChatImage.SetMinimumWidth(imageWidth);
                            videoHolder.ChatImage.SetMaxHeight(imageWidth);
                            videoHolder.ImageContainer.LayoutParameters = videoLayoutParams;

                            videoHolder.MessageSendPersonNameInGroup.Text = Utility.GetUserPreference("UserName").Equals(item.CreatedByPersonName) ? string.Empty : item.CreatedByPersonName;
                            videoHolder.MessageSendPersonNameInGroup.Visibility = ViewStates.Gone;

                            bool isOutgoing = !string.IsNullOrEmpty(myprofileId) && myprofileId.Equals(item.CreatedByPersonId.ToString());
                            videoHolder.LinearItem.SetBackgroundResource(isOutgoing ? 2130837788 : 2130837695);
                            videoHolder.ViewTickMark.Visibility = ViewStates.Gone;
                            videoHolder.RelativeMainChatItem.SetGravity(isOutgoing ? GravityFlags.Right : GravityFlags.Left);
                            videoHolder.TxtDate.Text = item.CreatedDateTime.ToString("d MMM yy hh:mm tt");
                            videoHolder.TxtDate.Gravity = isOutgoing ? GravityFlags.Left : GravityFlags.Right;
                            // F4 is shown as the duration text; a missing value shows 00:00.
                            videoHolder.VideoDuration.Text = string.IsNullOrEmpty(item.F4) ? "00:00" : item.F4;

                            // Sets the frame, play icon, download, retry and progress state from
                            // FileStatus.
                            PopulateVideMessageInfo(item, videoHolder);
                            break;
                        }
                    case 4:
                        {
                            // Audio rows can hold a MediaPlayer and a timer in their holder. Both
                            // survive recycling, which is why the check at the end of this branch
                            // stops them.
                            ChatAudioMessageViewHolder audioHolder = null;
                            if (view == null)
                            {
                                audioHolder = new ChatAudioMessageViewHolder();
                                view = context.LayoutInflater.Inflate(2130903093, parent, false);
                                audioHolder.RetryIcon = view.FindViewById<RelativeLayout>(2131427636);
                                audioHolder.DownloadIcon = view.FindViewById<RelativeLayout>(2131427634);
                                audioHolder.AudioDurationAndIcon = view.FindViewById<LinearLayout>(2131427628);
                                audioHolder.AudioDuration = view.FindViewById<TextView>(2131427430);
                                audioHolder.AudioSeekBar = view.FindViewById<SeekBar>(2131427431);
                                audioHolder.AudioPlayIcon = view.FindViewById<ImageView>(2131427630);
                                audioHolder.TxtDate = view.FindViewById<TextView>(2131427642);
                                audioHolder.TxtDayInfo = view.FindViewById<TextView>(2131427622);
                                audioHolder.SenderImageView = view.FindViewById<ImageView>(2131427629);
                                audioHolder.MessageSendPersonNameInGroup = view.FindViewById<TextView>(2131427624);
                                audioHolder.ViewTickMark = view.FindViewById<View>(2131427643);
                                audioHolder.ImageProgressBarBG = view.FindViewById<RelativeLayout>(Resource.Id.chat_image_progressbarbg);
                                audioHolder.ImageProgressBar = view.FindViewById<ProgressBar>(Resource.Id.chat_send_image_progress);
                                audioHolder.RelativeMainChatItem = view.FindViewById<RelativeLayout>(2131427621);
                                audioHolder.FileSize = view.FindViewById<TextView>(2131427635);
                                audioHolder.AnimationLayout = view.FindViewById<RelativeLayout>(2131427631);
                                audioHolder.DateAndTime = view.FindViewById<LinearLayout>(2131427641);
                                audioHolder.ViewTickMark1 = view.FindViewById<View>(2131427639);
                                audioHolder.LinearItem = view.FindViewById<LinearLayout>(2131427623);

                                // The download icon and the play icon share one handler. Both read
                                // the row from AudioPlayIcon.Tag, so that tag is the position
                                // source for audio rows.
                                audioHolder.DownloadIcon.Click += (send, obj) =>
                                {
                                    DownLoadOrPlayAudioMessages_Click(send, obj, context, audioHolder, audioHolder.AudioPlayIcon.Tag == null ? position : Convert.ToInt32(audioHolder.AudioPlayIcon.Tag.ToString()));
                                };
                                audioHolder.AudioPlayIcon.Click += (send, obj) =>
                                {
                                    DownLoadOrPlayAudioMessages_Click(send, obj, context, audioHolder, audioHolder.AudioPlayIcon.Tag == null ? position : Convert.ToInt32(audioHolder.AudioPlayIcon.Tag.ToString()));
                                };
                                // Looked up at inflation and used below only for the container
                                // width.
                                audioHolder.ImageContainer = view.FindViewById<RelativeLayout>(2131427626);
                                audioHolder.RetryIcon.Click += (sender, e) =>
                                {
                                    // Same tagged-position lookup with a fallback to the captured
                                    // message as the other retry handlers, but read from
                                    // AudioPlayIcon.Tag.
                                    int tappedPosition = audioHolder.AudioPlayIcon.Tag == null ? position : Convert.ToInt32(audioHolder.AudioPlayIcon.Tag.ToString());
                                    var tappedItem = tappedPosition >= 0 && tappedPosition < ListOfMessages.Count ? ListOfMessages[tappedPosition] : item;
                                    RetryAudioMessage_Click(sender, e, context, audioHolder, tappedItem, tappedPosition);
                                };

                                Utility.SetTypeFaceRobotoLight(context, audioHolder.MessageSendPersonNameInGroup, "", TypefaceStyle.Normal);
                                Utility.SetTypeFaceRobotoLight(context, audioHolder.TxtDate, string.Empty, TypefaceStyle.Normal);
                                Utility.SetTypeFaceRobotoLight(context, audioHolder.TxtDayInfo, string.Empty, TypefaceStyle.Normal);
                                Utility.SetTypeFaceRobotoLight(context, audioHolder.FileSize, string.Empty, TypefaceStyle.Normal);
                                Utility.SetTypeFaceRobotoLight(context, audioHolder.AudioDuration, string.Empty, TypefaceStyle.Normal);
                                view.Tag = audioHolder;
                            }
                            else
                            {
                                audioHolder = (ChatAudioMessageViewHolder)view.Tag;
                            }

                            // Refreshed on every bind, because all three audio handlers above read
                            // it.
                            audioHolder.AudioPlayIcon.Tag = position;
                            var audioLayoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                            // Same 65 percent width as image rows, for example 702 px on a 1080 px
                            // screen. There is no height cap here.
                            audioLayoutParams.Width = (int)(Utility.GetScreenWidth(context) * 65f / 100f);
                            audioHolder.ImageContainer.LayoutParameters = audioLayoutParams;

                            bool isOutgoing = !string.IsNullOrEmpty(myprofileId) && myprofileId.Equals(item.CreatedByPersonId.ToString());
                            audioHolder.LinearItem.SetBackgroundResource(isOutgoing ? 2130837788 : 2130837695);
                            audioHolder.RelativeMainChatItem.SetGravity(isOutgoing ? GravityFlags.Right : GravityFlags.Left);
                            audioHolder.ViewTickMark.Visibility = ViewStates.Gone;
                            audioHolder.RelativeMainChatItem.SetBackgroundColor(string.IsNullOrEmpty(item.F2) ? Color.Transparent : Color.ParseColor(item.F2));
                            audioHolder.TxtDate.Text = item.CreatedDateTime.ToString("d MMM yy hh:mm tt");
                            audioHolder.TxtDate.Gravity = isOutgoing ? GravityFlags.Left : GravityFlags.Right;
                            // Unlike video rows, a missing duration leaves the label empty rather
                            // than showing 00:00.
                            audioHolder.AudioDuration.Text = string.IsNullOrEmpty(item.F4) ? string.Empty : item.F4;
                            audioHolder.MessageSendPersonNameInGroup.Text = Utility.GetUserPreference("UserName").Equals(item.CreatedByPersonName) ? string.Empty : item.CreatedByPersonName;
                            audioHolder.MessageSendPersonNameInGroup.Visibility = ViewStates.Gone;

                            // Sets the sender picture and the download, retry and progress state.
                            // It does not touch playback state.
                            PopulateAudioChatMessage(item, audioHolder);

                            // F7 equal to "play" marks the message whose audio is currently
                            // playing. A recycled holder may still hold the player from another
                            // row. When this row is not the one playing, that player is stopped,
                            // reset and its seek bar zeroed, and its progress timer is stopped
                            // with auto-reset turned off so it does not fire again.
                            bool isPlaying = !string.IsNullOrEmpty(item.F7) && item.F7.Equals("play");
                            if (!isPlaying && audioHolder.AudiomediaPlayer != null)
                            {
                                audioHolder.AudioPlayIcon.SetImageResource(2130837605);
                                if (audioHolder.AudiomediaPlayer.IsPlaying)
                                    audioHolder.AudiomediaPlayer.Stop();
                                audioHolder.AudiomediaPlayer.Reset();
                                audioHolder.AudioSeekBar.Progress = 0;
                                if (audioHolder.PlayAudioTimer != null)
                                {
                                    audioHolder.PlayAudioTimer.Stop();
                                    audioHolder.PlayAudioTimer.AutoReset = false;
                                }
                            }
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                // Logged before reporting, so the message also reaches the device log.
                Log.Debug("Error", ex.Message);
                Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, context);
            }
            return view;
        }

        #region internal classes

        /// <summary>
        /// Deriving from Java.Lang.Object lets a holder be stored in View.Tag, which accepts only
        /// Java objects. The same applies to every holder class below. This class gathers widget
        /// references for all row kinds in one type.
        /// </summary>
        public class ViewHolder : Java.Lang.Object
        {
            public LinearLayout LinearItem { get; set; }

            public TextView TxtMessage { get; set; }
            public TextView TxtDate { get; set; }
            public TextView TxtDate1 { get; set; }
            public TextView TxtDayInfo{ get; set; }

            public View ViewTickMark { get; set; }
            public View ViewTickMark1 { get; set; }

            public RelativeLayout RelativeMainChatItem { get; set; }

            public RelativeLayout ImageContainer { get; set; }
            public ImageView ChatImage { get; set; }
            public RelativeLayout DownloadIcon { get; set; }
            public ProgressBar ImageProgressBar { get; set; }
            public RelativeLayout ImageProgressBarBG { get; set; }
            public ProgressBar ImageSpinnerProgress { get; set; }
            public ImageView VideoPlayIcon { get; set; }
            public RelativeLayout RetryIcon { get; set; }
            public TextView FileSize { get; set; }
            public LinearLayout DateAndTime { get; set; }

            public LinearLayout VideoDurationAndIcon { get; set; }
            public TextView VideoDuration { get; set; }
            public RelativeLayout AnimationLayout { get; set; }
            public ImageView VideoSmallIcon { get; set; }


            public LinearLayout AudioDurationAndIcon { get; set; }
            public TextView AudioDuration { get; set; }
            public SeekBar AudioSeekBar { get; set; }
            public ImageView AudioPlayIcon { get; set; }

            public TextView MessageSendPersonNameInGroup { get; set; }
        }

        /// <summary>
        /// Holder for date header rows; it holds only the label.
        /// </summary>
        public class DateTimeViewHolder : Java.Lang.Object
        {
            public TextView MessageDate { get; set; }
        }

        /// <summary>
        /// Filled in GetView's text branch. TxtDayInfo is never looked up there, so it stays null
        /// on these holders.
        /// </summary>
        public class ChatTextMessageViewHolder : Java.Lang.Object
        {
            public RelativeLayout RelativeMainChatItem { get; set; }
            public LinearLayout DateAndTime { get; set; }
            public LinearLayout LinearItem { get; set; }
            public TextView MessageSendPersonNameInGroup { get; set; }

            public TextView TxtMessage { get; set; }
            public TextView TxtDate { get; set; }
            public TextView TxtDate2 { get; set; }
            public LinearLayout DateAndTime2 { get; set; }
            public TextView TxtDayInfo { get; set; }
            public View ViewTickMark { get; set; }
        }

        /// <summary>
        /// Filled in GetView's image branch. Its progress bar and background are driven both by
        /// FileStatus during binding and directly by UpdateProgressBar through view ids.
        /// </summary>
        public class ChatImageMessageViewHolder : Java.Lang.Object
        {
            public RelativeLayout RelativeMainChatItem { get; set; }
            public RelativeLayout ImageContainer { get; set; }
            public ImageView ChatImage { get; set; }
            public RelativeLayout DownloadIcon { get; set; }
            public ProgressBar ImageProgressBar { get; set; }
            public RelativeLayout ImageProgressBarBG { get; set; }
            public ProgressBar ImageSpinnerProgress { get; set; }
            public ImageView VideoPlayIcon { get; set; }
            public RelativeLayout RetryIcon { get; set; }
            public TextView FileSize { get; set; }
            public LinearLayout DateAndTime { get; set; }
            public LinearLayout LinearItem { get; set; }
            public TextView MessageSendPersonNameInGroup { get; set; }


            public TextView TxtMessage { get; set; }
            public TextView TxtDate { get; set; }
            public TextView TxtDate1 { get; set; }
            public TextView TxtDayInfo { get; set; }
            public View ViewTickMark { get; set; }
            public RelativeLayout AnimationLayout { get; set; }

            public ImageView VideoSmallIcon { get; set; }
        }

        /// <summary>
        /// Besides widgets, this holder carries the player and progress timer tied to the recycled
        /// view. GetView stops the player, resets it, zeroes the seek bar and halts the timer when
        /// the row is rebound to a message not marked as playing.
        /// </summary>
        public class ChatAudioMessageViewHolder : Java.Lang.Object
        {
            /// <summary>
            /// System.Timers.Timer raises Elapsed on a thread-pool thread, so any handler that
            /// touches the seek bar has to marshal to the UI thread.
            /// </summary>
            public System.Timers.Timer PlayAudioTimer { get; set; }
            public MediaPlayer AudiomediaPlayer { get; set; }

            public RelativeLayout AnimationLayout { get; set; }
            public RelativeLayout RelativeMainChatItem { get; set; }
            public LinearLayout AudioDurationAndIcon { get; set; }
            public TextView AudioDuration { get; set; }
            public SeekBar AudioSeekBar { get; set; }
            public ImageView AudioPlayIcon { get; set; }
            public RelativeLayout ImageContainer { get; set; }
            public ImageView SenderImageView { get; set; }
            public RelativeLayout DownloadIcon { get; set; }
            public ProgressBar ImageProgressBar { get; set; }
            public RelativeLayout ImageProgressBarBG { get; set; }
            public ProgressBar ImageSpinnerProgress { get; set; }
            public ImageView VideoPlayIcon { get; set; }
            public RelativeLayout RetryIcon { get; set; }
            public TextView FileSize { get; set; }
            public LinearLayout DateAndTime { get; set; }
            public LinearLayout LinearItem { get; set; }
            public TextView MessageSendPersonNameInGroup { get; set; }


            public TextView TxtMessage { get; set; }
            public TextView TxtDate { get; set; }
            public TextView TxtDate1 { get; set; }
            public TextView TxtDayInfo { get; set; }
            public View ViewTickMark { get; set; }
            public View ViewTickMark1 { get; set; }
        }

        /// <summary>
        /// Filled in GetView's video branch. VideoDurationAndIcon and AnimationLayout are looked up
        /// there but not changed during binding.
        /// </summary>
        public class ChatVideoMessageViewHolder : Java.Lang.Object
        {
            public RelativeLayout AnimationLayout { get; set; }
            public LinearLayout VideoDurationAndIcon { get; set; }
            public TextView VideoDuration { get; set; }

            public RelativeLayout RelativeMainChatItem { get; set; }
            public RelativeLayout ImageContainer { get; set; }
            public ImageView ChatImage { get; set; }
            public RelativeLayout DownloadIcon { get; set; }
            public ProgressBar ImageProgressBar { get; set; }
            public RelativeLayout ImageProgressBarBG { get; set; }
            public ProgressBar ImageSpinnerProgress { get; set; }
            public ImageView VideoPlayIcon { get; set; }
            public RelativeLayout RetryIcon { get; set; }
            public TextView FileSize { get; set; }
            public LinearLayout DateAndTime { get; set; }
            public LinearLayout LinearItem { get; set; }
            public TextView MessageSendPersonNameInGroup { get; set; }

            public TextView TxtMessage { get; set; }
            public TextView TxtDate { get; set; }
            public TextView TxtDate1 { get; set; }
            public TextView TxtDayInfo { get; set; }
            public View ViewTickMark { get; set; }
            public View ViewTickMark1 { get; set; }
        }
        #endregion

        #region custom methods

        /// <summary>
        /// Whole days from the given time to now, taken from TimeSpan.Days, which truncates toward
        /// zero. For example, 36 hours ago gives 1, 23 hours ago gives 0, and a time in the future
        /// gives 0 or a negative number.
        /// </summary>
        private int TotalDaysElapsed(DateTime dtYourDate)
        {
            int totalDays = 0;
            try
            {

                DateTime currentDate = DateTime.Now;

                TimeSpan t = currentDate.Subtract(dtYourDate);

                totalDays += t.Days;

            }
            catch (Exception ex)
            {
                Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, context);
            }
            return totalDays;
        }

        /// <summary>
        /// Flips one position. Get returns false for a missing key, so an unselected position
        /// becomes selected and a selected one is removed.
        /// </summary>
        public void ToggleSelection(int position)
        {
            try
            {
                SelectView(position, !selectedMessagesIds.Get(position));
            }
            catch (Exception ex)
            {
                Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, context);
            }
        }

        /// <summary>
        /// Replaces the array rather than clearing it. A reference obtained earlier from
        /// GetSelectedIds therefore keeps the old selection, while the adapter starts empty. The
        /// list is then redrawn.
        /// </summary>
        public void RemoveSelection()
        {
            try
            {
                selectedMessagesIds = new SparseBooleanArray();
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, context);
            }
        }

        /// <summary>
        /// Returns the live array, not a copy. Later SelectView calls change what the caller sees,
        /// until RemoveSelection swaps in a new array.
        /// </summary>
        public SparseBooleanArray GetSelectedIds()
        {
            return selectedMessagesIds;
        }

        /// <summary>
        /// Selecting stores true; deselecting deletes the key, so only selected positions are
        /// present. Every call triggers a full NotifyDataSetChanged, even when the value is
        /// unchanged.
        /// </summary>
        public void SelectView(int position, bool value)
        {
            try
            {
                if (value)
                    selectedMessagesIds.Put(position, value);
                else
                    selectedMessagesIds.Delete(position);

                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, context);
            }

        }

        /// <summary>
        /// Equals the number of selected positions, because deselected ones are removed rather than
        /// stored as false.
        /// </summary>
        public int GetSelectedCount()
        {
            return selectedMessagesIds.Size();
        }

        /// <summary>
        /// Returns the position itself wrapped as a Java object, not the message. Use the indexer
        /// or GetItemAtPosition to get the Message.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return position;
        }

        /// <summary>
        /// Row ids are just positions, so an item's id changes when earlier items are removed.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }


        /// <summary>
        /// Removes the item from the backing list without calling NotifyDataSetChanged, so the
        /// caller must refresh the list. A bad position, or a null backing field (the getter then
        /// returns a throwaway empty list), throws ArgumentOutOfRangeException, which is logged and
        /// reported.
        /// </summary>
        public void RemoveItem(int position)
        {
            try
            {
                if (ListOfMessages != null)
                    ListOfMessages.RemoveAt(position);
            }
            catch (Exception ex)
            {
                Log.Debug("Error in RemoveItem method", ex.Message);
                Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, context);
            }
        }

        /// <summary>
        /// Sets the picture and the download, retry and progress icons of an image row from
        /// FileStatus and the direction of the message. Content types Image and AudioMusic both use
        /// this layout; the local file path in F6 and ThumbnailUrl choose the source.
        /// </summary>
        private void PopulateDefaultImageMessage(Message item, ChatImageMessageViewHolder holder)
        {
            try
            {

                // Starts from everything hidden, so a recycled view shows no leftover icons from
                // the message it showed before.
                holder.ImageProgressBarBG.Visibility = ViewStates.Gone;
                holder.DownloadIcon.Visibility = ViewStates.Gone;
                holder.RetryIcon.Visibility = ViewStates.Gone;



                if (!string.IsNullOrEmpty(item.F6))
                {
                    if (item.ContentTypeId == (int)MessageContentTypeEnum.Image || item.ContentTypeId == (int)MessageContentTypeEnum.AudioMusic)
                    {
                        if (!string.IsNullOrEmpty(item.F6))
                        {

                            // A cached or uploaded file is final. The local image is shown and the
                            // method returns early, so download, retry and progress stay hidden
                            // and the thumbnail below is never requested.
                            if (item.FileStatus == (int)ChatFileStatusEnum.FileCached || item.FileStatus == (int)ChatFileStatusEnum.FileUploaded)
                            {
                                Picasso.With(context).Load("file://" + item.F6)
                            .Error(Resource.Drawable.M2)
                            .NoPlaceholder()
                            .Resize(300, 300)
                            .CenterCrop()
                            .Transform(new CropSquareTransformation(context))
                            .Into(holder.ChatImage);

                                holder.ChatImage.SetScaleType(ImageView.ScaleType.CenterCrop);
                                return;

                            }
                        }
                        // For any other status the local file is still shown first, and processing
                        // continues, so the thumbnail request below can replace it on the same
                        // ImageView.
                        Picasso.With(context).Load("file://" + item.F6)
                            	              .Error(Resource.Drawable.M2)
                            	              .Error(Resource.Drawable.M2)
                            	              .NoPlaceholder()
                            	              .Resize(300, 300)
                            	              .CenterCrop()
                                .Transform(new CropSquareTransformation(context))
                            	              .Into(holder.ChatImage);
                        holder.ChatImage.SetScaleType(ImageView.ScaleType.CenterCrop);
                    }
                }
                // Image messages with a ThumbnailUrl load it from the CDN path. Picasso cancels an
                // earlier pending request for the same ImageView, so this thumbnail replaces the
                // local file request.
                if (!string.IsNullOrEmpty(item.ThumbnailUrl) && item.ContentTypeId == (int)MessageContentTypeEnum.Image)
                {
                    Picasso.With(context).Load(LibraryConstants.IMAGECDNPATH + item.ThumbnailUrl)
                        .Error(Resource.Drawable.M2)
                        .NoPlaceholder()
                        .Resize(300, 300)
                        .CenterCrop()
                        .NoFade()
                        .Transform(new CropSquareTransformation(context))
                        .Into(holder.ChatImage);
                }
                else if (item.ContentTypeId == (int)MessageContentTypeEnum.AudioMusic)
                {
                    // AudioMusic messages drawn in this layout get a fixed music drawable instead
                    // of a thumbnail.
                    holder.ChatImage.SetImageResource(Resource.Drawable.chat_music_small);
                }
                // The download icon, together with the size text from F3, appears only for
                // incoming messages in the RestoredInitiated state.
                if (item.FileStatus == (int)ChatFileStatusEnum.RestoredInitiated && IsChatOutGoing(item) == false)
                {
                    holder.DownloadIcon.Visibility = ViewStates.Visible;
                    holder.FileSize.Text = item.F3;
                }

                // Retry is offered only for outgoing messages whose upload or download failed; it
                // is hidden in every other case.
                holder.RetryIcon.Visibility = IsChatOutGoing(item) && ((item.FileStatus == (int)ChatFileStatusEnum.FileUploadFailed || item.FileStatus == (int)ChatFileStatusEnum.FileDownloadFailed)) ? ViewStates.Visible : ViewStates.Gone;

                holder.ImageProgressBarBG.Visibility = IsChatOutGoing(item) && item.FileStatus == (int)ChatFileStatusEnum.FileUploadInProgress || item.FileStatus == (int)ChatFileStatusEnum.FileDownloadInProgress ? ViewStates.Visible : ViewStates.Gone;

                holder.ChatImage.SetScaleType(ImageView.ScaleType.CenterCrop);
            }

            catch (Exception ex)
            {
                Log.Debug("Error in PopulateDefaultImageOrVideo method. ", ex.Message);
                Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, context);
            }
        }

        /// <summary>
        /// Sets a video row's frame, icons and progress from FileStatus. Local statuses (uploaded,
        /// cached, download failed, upload in progress) draw a frame from the file at F6 through
        /// picassoInstance, whose request handler serves the SCHEME_VIDEO prefix. A
        /// RestoredInitiated message with a thumbnail loads the CDN image instead. Any other status
        /// makes no load request, so the ImageView keeps whatever drawable it already had.
        /// </summary>
        private void PopulateVideMessageInfo(Message item, ChatVideoMessageViewHolder holder)
        {
            try
            {
                holder.ImageProgressBarBG.Visibility = ViewStates.Gone;
                holder.DownloadIcon.Visibility = ViewStates.Gone;
                if (item.FileStatus == (int)ChatFileStatusEnum.FileUploaded || item.FileStatus == (int)ChatFileStatusEnum.FileCached || item.FileStatus == (int)ChatFileStatusEnum.FileDownloadFailed || item.FileStatus == (int)ChatFileStatusEnum.FileUploadInProgress)
                {
                    // The URI is the handler's scheme, a colon and the local path. Only
                    // picassoInstance has that handler registered, so the default Picasso could
                    // not load this.
                    picassoInstance.Load(videoRequestHandler.SCHEME_VIDEO + ":" + item.F6).Error(Resource.Drawable.M2).Resize(300, 300).CenterCrop().NoFade().Into(holder.ChatImage);
                }
                else if (!string.IsNullOrEmpty(item.ThumbnailUrl) && item.FileStatus == (int)ChatFileStatusEnum.RestoredInitiated)
                {
                    // A remote thumbnail is used only before the video has been fetched, in the
                    // RestoredInitiated state.
                    Picasso.With(context).Load(LibraryConstants.IMAGECDNPATH + item.ThumbnailUrl).Error(Resource.Drawable.M2).Resize(300, 300).CenterCrop().NoFade().Transform(new CropSquareTransformation(context))
                        .Into(holder.ChatImage);
                }

                // Incoming messages that have not been downloaded show the download icon, with F3
                // as the size text.
                if (item.FileStatus == (int)ChatFileStatusEnum.RestoredInitiated && IsChatOutGoing(item) == false)
                {
                    holder.DownloadIcon.Visibility = ViewStates.Visible;
                    holder.FileSize.Text = item.F3;
                }
                else if (IsChatOutGoing(item) && item.FileStatus == (int)ChatFileStatusEnum.FileUploadInProgress || item.FileStatus == (int)ChatFileStatusEnum.FileDownloadInProgress)
                {
                    holder.ImageProgressBarBG.Visibility = ViewStates.Visible;
                }
                // This assignment sets the final progress visibility: shown for an upload or
                // download in progress, whatever the direction of the message.
                holder.ImageProgressBarBG.Visibility = item.FileStatus == (int)ChatFileStatusEnum.FileUploadInProgress || item.FileStatus == (int)ChatFileStatusEnum.FileDownloadInProgress ? ViewStates.Visible : ViewStates.Gone;

                // Retry appears only for outgoing messages whose upload or download failed.
                holder.RetryIcon.Visibility = IsChatOutGoing(item) && (item.FileStatus == (int)ChatFileStatusEnum.FileUploadFailed || item.FileStatus == (int)ChatFileStatusEnum.FileDownloadFailed) ? ViewStates.Visible : ViewStates.Gone;

                // The play overlay appears when a local file is expected: cached, uploaded, or
                // download failed.
                holder.VideoPlayIcon.Visibility = item.FileStatus == (int)ChatFileStatusEnum.FileDownloadFailed || item.FileStatus == (int)ChatFileStatusEnum.FileCached || item.FileStatus == (int)ChatFileStatusEnum.FileUploaded ? ViewStates.Visible : ViewStates.Gone;

                holder.ChatImage.SetScaleType(ImageView.ScaleType.CenterCrop);
            }

            catch (Exception ex)
            {
                Log.Debug("Error in PopulateDefaultImageOrVideo method. ", ex.Message);
                Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, context);
            }
        }

        /// <summary>
        /// Sets an audio row's sender picture and its download, retry and progress icons from
        /// FileStatus and the direction of the message. Playback state is handled in GetView, not
        /// here.
        /// </summary>
        private void PopulateAudioChatMessage(Message item, ChatAudioMessageViewHolder holder)
        {
            try
            {

                holder.ImageProgressBarBG.Visibility = ViewStates.Gone;
                holder.DownloadIcon.Visibility = ViewStates.Gone;

                // The sender's picture URL is built from the CDN path, Images/ProfileImages/, the
                // creator id and _BigImage.jpg. Fetching and display are left to the activity's
                // BeginDownloadingImage.
                context.BeginDownloadingImage(holder.SenderImageView, LibraryConstants.IMAGECDNPATH + "Images/ProfileImages/" + item.CreatedByPersonId.ToString() + "_BigImage.jpg", context, true, "H", null);

                // Incoming messages that are RestoredInitiated or whose download failed show the
                // download icon and the F3 size text, so a failed download can be started again
                // from this row.
                if (item.FileStatus == (int)ChatFileStatusEnum.RestoredInitiated || item.FileStatus == (int)ChatFileStatusEnum.FileDownloadFailed)
                {
                    if (IsChatOutGoing(item) == false)
                    {
                        holder.DownloadIcon.Visibility = ViewStates.Visible;
                        holder.FileSize.Text = item.F3;
                    }
                }

                // Retry appears only for outgoing messages whose upload or download failed.
                holder.RetryIcon.Visibility = IsChatOutGoing(item) && (item.FileStatus == (int)ChatFileStatusEnum.FileUploadFailed || item.FileStatus == (int)ChatFileStatusEnum.FileDownloadFailed) ? ViewStates.Visible : ViewStates.Gone;

                // Progress is shown while an upload or download is in progress; UpdateProgressBar
                // then moves the bar directly.
                holder.ImageProgressBarBG.Visibility = item.FileStatus == (int)ChatFileStatusEnum.FileUploadInProgress || item.FileStatus == (int)ChatFileStatusEnum.FileDownloadInProgress ? ViewStates.Visible : ViewStates.Gone;
            }

            catch (Exception ex)
            {
                Log.Debug("Error in PopulateDefaultImageOrVideo method. ", ex.Message);
                Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, context);
            }
        }

        /// <summary>
        /// Stops playback of an outgoing message whose local file at F6 no longer exists, showing a
        /// toast. Every other case, including an empty F6, is passed to the activity's
        /// LoadOrShowAudioFile with the message at the tagged position. A position outside the list
        /// throws, and the error is reported.
        /// </summary>
        private void DownLoadOrPlayAudioMessages_Click(object sender, EventArgs obj, Activity activity, ChatAudioMessageViewHolder holder, int position)
        {
            try
            {
                var msg = ListOfMessages[position];

                if (!string.IsNullOrEmpty(msg.F6))
                {
                    // Java.IO.File only wraps the path; Exists() checks the file system at tap
                    // time.
                    var file = new Java.IO.File(msg.F6);

                    if (IsChatOutGoing(msg) && !file.Exists())
                    {
                        Toast.MakeText(context, "Sorry, this media file doesn't exist on your SD card.", ToastLength.Long).Show();
                        return;
                    }
                    else
                    {
                        (activity as AskFeedbackActivity).LoadOrShowAudioFile(sender, obj, activity, holder, msg, position);
                    }
                }
                else
                {
                    (activity as AskFeedbackActivity).LoadOrShowAudioFile(sender, obj, activity, holder, msg, position);
                }

            }
            catch (Exception ex)
            {
                Log.Debug("Error image container click event ", ex.Message);
                Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, context);
            }
        }

        #endregion

        #region listeners

        /// <summary>
        /// The context parameter shadows the field, so the toast and error reporting use
        /// this.context explicitly. When Utility.ISNETWORKAVAILABLE is false the method stops with
        /// a toast; otherwise the image is resent.
        /// </summary>
        void Retry_Click(object sender, EventArgs e, Activity context, ChatImageMessageViewHolder holder, Message item, int position)
        {
            try
            {
                if (!Utility.ISNETWORKAVAILABLE)
                {
                    Toast.MakeText(this.context, "Check your wifi or cellular data connection and retry ...!", ToastLength.Short).Show();
                    return;
                }
                ResendChatImageFile(holder, item, position);
            }
            catch (Exception ex)
            {
                Log.Debug("Error retry click event.", ex.Message);
                Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, this.context);
            }
        }

        /// <summary>
        /// Same network check and shadowing as Retry_Click, but it resends a video.
        /// </summary>
        void RetryvideoMessage_Click(object sender, EventArgs e, Activity context, ChatVideoMessageViewHolder holder, Message item, int position)
        {
            try
            {
                if (!Utility.ISNETWORKAVAILABLE)
                {
                    Toast.MakeText(this.context, "Check your wifi or cellular data connection and retry ...!", ToastLength.Short).Show();
                    return;
                }
                ResendChatVideoFile(holder, item, position);
            }
            catch (Exception ex)
            {
                Log.Debug("Error retry click event.", ex.Message);
                Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, this.context);
            }
        }

        /// <summary>
        /// Same network check and shadowing as Retry_Click, but it resends an audio file.
        /// </summary>
        void RetryAudioMessage_Click(object sender, EventArgs e, Activity context, ChatAudioMessageViewHolder holder, Message item, int position)
        {
            try
            {
                if (!Utility.ISNETWORKAVAILABLE)
                {
                    Toast.MakeText(this.context, "Check your wifi or cellular data connection and retry ...!", ToastLength.Short).Show();
                    return;
                }
                ResendChatAudioFile(holder, item, position);
            }
            catch (Exception ex)
            {
                Log.Debug("Error retry click event.", ex.Message);
                Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, this.context);
            }
        }

        /// <summary>
        /// Text messages are ignored. Both branches, on the UI thread, hide retry, show the
        /// progress overlay at 0 and call the activity's SendFile. When DetailedData is empty, the
        /// message is also marked FileUploadInProgress and the list is refreshed, so rebinding
        /// shows progress based on the status. Otherwise only this holder's widgets change and
        /// FileStatus keeps its old value, so a later rebind redraws from that old status.
        /// </summary>
        private void ResendChatImageFile(ChatImageMessageViewHolder holder, Message item, int position)
        {
            try
            {
                if (item.ContentTypeId != (int)MessageContentTypeEnum.Text)
                {
                    if (string.IsNullOrEmpty(item.DetailedData))
                    {
                        context.RunOnUiThread(() =>
                        {
                            try
                            {
                                holder.RetryIcon.Visibility = ViewStates.Gone;
                                holder.ImageProgressBarBG.Visibility = ViewStates.Visible;
                                holder.ImageProgressBar.Progress = 0;

                                // The status is set before SendFile and before the refresh, so the
                                // rebind triggered just after shows the in-progress state.
                                item.FileStatus = (int)ChatFileStatusEnum.FileUploadInProgress;
                                (context as AskFeedbackActivity).SendFile(item);

                                NotifyDataSetChanged();
                            }
                            catch(Exception ex)
                            {
                                Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, context);
                            }
                        });
                    }
                    else
                    {
                        context.RunOnUiThread(() =>
                        {
                            try
                            {
                                holder.RetryIcon.Visibility = ViewStates.Gone;
                                holder.ImageProgressBarBG.Visibility = ViewStates.Visible;
                                holder.ImageProgressBar.Progress = 0;

                                (context as AskFeedbackActivity).SendFile(item);
                            }
                            catch (Exception ex)
                            {
                                Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, context);
                            }
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, context);
            }
        }

        /// <summary>
        /// Same flow as ResendChatImageFile for video rows. Only the empty-DetailedData branch
        /// updates FileStatus and refreshes the list.
        /// </summary>
        private void ResendChatVideoFile(ChatVideoMessageViewHolder holder, Message item, int position)
        {
            try
            {
                if (item.ContentTypeId != (int)MessageContentTypeEnum.Text)
                {
                    if (string.IsNullOrEmpty(item.DetailedData))
                    {
                        context.RunOnUiThread(() =>
                        {
                            try
                            {
                                holder.RetryIcon.Visibility = ViewStates.Gone;
                                holder.ImageProgressBarBG.Visibility = ViewStates.Visible;
                                holder.ImageProgressBar.Progress = 0;

                                // Setting the status before the refresh makes
                                // PopulateVideMessageInfo show the progress background on the
                                // rebind.
                                item.FileStatus = (int)ChatFileStatusEnum.FileUploadInProgress;
                                (context as AskFeedbackActivity).SendFile(item);

                                NotifyDataSetChanged();
                            }
                            catch (Exception ex)
                            {
                                Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, context);
                            }
                        });
                    }
                    else
                    {
                        context.RunOnUiThread(() =>
                        {
                            try
                            {
                                holder.RetryIcon.Visibility = ViewStates.Gone;
                                holder.ImageProgressBarBG.Visibility = ViewStates.Visible;
                                holder.ImageProgressBar.Progress = 0;

                                (context as AskFeedbackActivity).SendFile(item);
                            }
                            catch (Exception ex)
                            {
                                Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, context);
                            }
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, context);
            }
        }

        /// <summary>
        /// Same flow as ResendChatImageFile for audio rows. Only the empty-DetailedData branch
        /// updates FileStatus and refreshes the list.
        /// </summary>
        private void ResendChatAudioFile(ChatAudioMessageViewHolder holder, Message item, int position)
        {
            try
            {
                if (item.ContentTypeId != (int)MessageContentTypeEnum.Text)
                {
                    if (string.IsNullOrEmpty(item.DetailedData))
                    {
                        context.RunOnUiThread(() =>
                        {
                            try
                            {
                                holder.RetryIcon.Visibility = ViewStates.Gone;
                                holder.ImageProgressBarBG.Visibility = ViewStates.Visible;
                                holder.ImageProgressBar.Progress = 0;

                                // Setting the status before the refresh makes
                                // PopulateAudioChatMessage show the progress background on the
                                // rebind.
                                item.FileStatus = (int)ChatFileStatusEnum.FileUploadInProgress;
                                (context as AskFeedbackActivity).SendFile(item);

                                NotifyDataSetChanged();
                            }
                            catch (Exception ex)
                            {
                                Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, context);
                            }
                        });
                    }
                    else
                    {
                        context.RunOnUiThread(() =>
                        {
                            try
                            {
                                holder.RetryIcon.Visibility = ViewStates.Gone;
                                holder.ImageProgressBarBG.Visibility = ViewStates.Visible;
                                holder.ImageProgressBar.Progress = 0;

                                (context as AskFeedbackActivity).SendFile(item);
                            }
                            catch (Exception ex)
                            {
                                Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, context);
                            }
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, context);
            }
        }

        /// <summary>
        /// Passes the message at the tagged position to the activity's DownLoadOrShowChatImageFile.
        /// A position outside the list throws, and the error is reported.
        /// </summary>
        void ImageContainer_Click(object sender, EventArgs obj, Activity activity, ChatImageMessageViewHolder holder, int position)
        {
            try
            {
                var msg = ListOfMessages[position];

                (activity as AskFeedbackActivity).DownLoadOrShowChatImageFile(sender, obj, activity, holder, msg, position);

            }
            catch (Exception ex)
            {
                Log.Debug("Error image container click event ", ex.Message);
                Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, context);
            }
        }

        /// <summary>
        /// Passes the message at the tagged position to the activity's DownLoadOrPlayVideoFile. A
        /// position outside the list throws, and the error is reported.
        /// </summary>
        void DownLoadOrPlayVideoMessage(object sender, EventArgs obj, Activity activity, ChatVideoMessageViewHolder holder, int position)
        {
            try
            {
                var msg = ListOfMessages[position];

                (activity as AskFeedbackActivity).DownLoadOrPlayVideoFile(sender, obj, activity, holder, msg, position);

            }
            catch (Exception ex)
            {
                Log.Debug("Error image container click event ", ex.Message);
                Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, context);
            }
        }        

        #endregion

        #region BroadcastMethods

        /// <summary>
        /// Receives progress events through AskFeedbackActivity.FeedbackProgressChanged, each with
        /// a percentage and the list position of the message being uploaded. It keeps the
        /// HttpClient, maps the position to a visible child view and updates that row's progress
        /// bar directly. A full refresh happens only when the upload completes.
        /// </summary>
        void UpdateProgressBar(object sender, int uploadingProgress, HttpClient client, int position)
        {
            try
            {

                // Overwritten on every event, so it always refers to the client from the latest
                // report.
                UploadingClient = client;
                System.Console.WriteLine("Uploading Position :: " + position + "   Percentage :: " + uploadingProgress);
                var listview = (context as AskFeedbackActivity).FindViewById<ListView>(Resource.Id.list_messages);
                // Child index = list position, plus one when exactly one header view exists, minus
                // the first visible position. For example, position 10 with one header and
                // FirstVisiblePosition 5 gives (10 + 1) - 5 = 6. A row that is off screen gives
                // null.
                var listItem = listview.GetChildAt((listview.HeaderViewsCount == 1 ? position + 1 : position) - listview.FirstVisiblePosition);

                // For an off-screen row the method returns before the UI-thread block, so neither
                // F5 nor FileStatus is updated for this event.
                if (listItem == null)
                    return;

                context.RunOnUiThread(() =>
                    {
                        try
                        {
                            // F5 keeps the last reported percentage as text on the message itself.
                            ListOfMessages[position].F5 = uploadingProgress.ToString();

                            // Looked up by id on the row view, so this works for image, video and
                            // audio rows alike, since each layout has these two ids.
                            listItem.FindViewById<RelativeLayout>(Resource.Id.chat_image_progressbarbg).Visibility = ViewStates.Visible;
                            listItem.FindViewById<ProgressBar>(Resource.Id.chat_send_image_progress).Progress = uploadingProgress;

                            // Any value above 99, meaning 100 in normal reporting, marks the
                            // message uploaded and refreshes the whole list. The rebind then
                            // redraws the row from its new status, which hides the progress
                            // overlay.
                            if (uploadingProgress > 99)
                            {
                                ListOfMessages[position].FileStatus = (int)ChatFileStatusEnum.FileUploaded;
                                NotifyDataSetChanged();
                            }
                        }

                        catch (Exception ex)
                        {
                            Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, context);
                        }
                    });

            }
            catch (Exception ex)
            {
                Log.Debug("Error in UpdateProgressBar method", ex.Message);
                Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, context);
            }
        }

        #endregion

        /// <summary>
        /// Compares the creator id string with the UserUniqueId preference, read on every call,
        /// unlike the myprofileId field, which is read once. A null message throws; the exception
        /// is reported and the result stays false.
        /// </summary>
        public bool IsChatOutGoing(Message chat)
        {
            bool resultFlag = false;

            try
            {
                resultFlag = chat.CreatedByPersonId.ToString().Equals(Utility.GetUserPreference("UserUniqueId"));
            }
            catch (Exception ex)
            {
                Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, context);
            }
            return resultFlag;
        }
    }
}
