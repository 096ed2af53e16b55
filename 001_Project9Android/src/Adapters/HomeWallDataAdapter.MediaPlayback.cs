/*
 * Handles the taps on home wall rows. It opens fixed web pages, launches the engaged-people, video
 * and gallery screens, casts attendance votes, plays recorded voice clips, downloads audio files
 * and builds each post's context menu. Every handler looks up the row's model by position in
 * AdapterWallsList. Most handlers log failures and pass them to ExceptionHandler with the
 * adapter's context. The audio state is shared by all rows: the mediaPlayer, playAudioTimer and
 * progressCount fields. The video handlers call StopPlaying first, so a voice clip stops before
 * another screen opens. DownloadFile saves a clip locally, writes its path into F3, persists the
 * row and refreshes the list, so the next play tap on that row plays the local file instead of
 * downloading again.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Media;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Newtonsoft.Json;
using PCLServiceLib;
using Project9Entities.Entities;
using Project9Entities.OperationalEntities;
using Project9Android.Activities;
using Project9Android.Fragments;
using Project9Android.LocalDB;
using Project9Android.Models;
using Project9Android.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Timers;

namespace Project9Android.Adapters
{
    public partial class HomeWallDataAdapter : BaseAdapter<Activity2PersonClientModel>
    {
        #region priavte methods

        /// <summary>
        /// Picks a destination by comparing the row's RelevantDataTitle, lowercased, with two fixed
        /// titles; any other title does nothing. The committee page opens directly with
        /// ACTION_VIEW. The program PDF is opened through an online document viewer instead.
        /// </summary>
        private void OpenPdf(object obj, EventArgs sen, int position)
        {
            try
            {
                var model = AdapterWallsList[position];
                var uri = string.Empty;
                if (model.RelevantDataTitle.ToLower().Equals("committee's information"))
                {
                    uri = "http://www.conference.example/functionalcommittees";
                    var intent = new Intent(Intent.ActionView);
                    intent.SetData(Android.Net.Uri.Parse(uri));
                    context.StartActivity(intent);
                }
                else if (model.RelevantDataTitle.ToLower().Equals("technical program information"))
                {
                    uri = "http://www.conference.example/Documents/Technical-Programs.pdf";
                    var intent = new Intent(Intent.ActionView);
                    // The PDF address is appended to the viewer's query string, and the intent is
                    // typed text/html because the target is the viewer page rather than the PDF,
                    // so a browser can handle it.
                    intent.SetDataAndType(Android.Net.Uri.Parse("http://docs.google.com/viewer?url=" + uri), "text/html");
                    context.StartActivity(intent);
                }
            }
            catch (Exception ex)
            {
                Android.Util.Log.Error("WALL ADAPTER", ex.Message);
                ExceptionHandler.Instance.HandleException(ex, context);

            }
        }

        /// <summary>
        /// The "POTENTIAL" action type only shows a toast. Any other type opens EngagedActivity
        /// with the whole row model serialized as JSON under "EngagedData" and the action type
        /// under "ActionType"; the receiving activity must read those exact keys.
        /// </summary>
        private void PeopleEngaged(object obj, EventArgs sen, string actiontype, int position)
        {
            try
            {
                if (actiontype == "POTENTIAL")
                {
                    Toast.MakeText(context, "Potential Reach not provided yet", ToastLength.Short).Show();
                    return;
                }
                var model = AdapterWallsList[position];
                Intent i = new Intent(context, typeof(EngagedActivity));
                i.PutExtra("EngagedData", JsonConvert.SerializeObject(model));
                i.PutExtra("ActionType", actiontype);
                context.StartActivity(i);
            }
            catch (Exception ex)
            {
                Android.Util.Log.Error("WALL ADAPTER", ex.Message);
                Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, context);
            }
        }

        #endregion

        /// <summary>
        /// Both overrides return the position itself, so item ids equal row positions and change
        /// whenever rows are inserted or removed above them.
        /// </summary>
        public override Java.Lang.Object GetItem(int position) { return position;}

        public override long GetItemId(int position) { return position;}

        #region Voting Event

        /// <summary>
        /// Resolves the tapped attendance choice to a poll option and submits it. The options are
        /// the entries in the static HomeFragment.OptionsList whose ActivityId equals the row's Id,
        /// kept in list order. The tag "accept" takes the first, "tentative" the second and
        /// "decline" the third. Example: matching options [A, T, D] and tag "Tentative" lowercase
        /// to "tentative", pick T and send {T.QuestionId: [T.Id]} to LetMeVote.
        /// </summary>
        private void ScheduleVoteSelectoption(object sender, EventArgs e, View view, int position)
        {
            try
            {
                // Highlights are reset before the network check, so even an offline attempt leaves
                // all three choices unhighlighted.
                this.ClearTabIndicators(view);
                if(!Utility.ISNETWORKAVAILABLE)
                {
                    Toast.MakeText(context, "Your are not connected to internet check it and retry", ToastLength.Short).Show();
                    return;
                }
                var model = AdapterWallsList[position];
                var optionData = HomeFragment.OptionsList;
                var selecteoption = new List<OptionModel>();
                if (optionData != null && optionData.Count > 0)
                {
                    selecteoption = optionData.Where(m => m.ActivityId.Equals(model.Id)).ToList();
                }
                // With no options for this activity, the tap is ignored silently.
                if (selecteoption ==null || selecteoption.Count <=0) return;
                var optionType = new OptionModel();
                // The sender is cast to LinearLayout and its Tag text selects the option. A
                // different sender type or a null Tag throws into the catch below.
                var word=((LinearLayout)sender).Tag.ToString();
                switch (word.ToLower())
                {
                    case "accept":
                      optionType= selecteoption[0];
                        break;
                    case "tentative":
                        optionType = selecteoption[1];
                        break;
                    case "decline":
                        optionType = selecteoption[2];
                        break;
                }
                Dictionary<string, string[]> status = new Dictionary<string, string[]>();
                status.Add(optionType.QuestionId.ToString(), new[] { optionType.Id.ToString() });
                LetMeVote(model, status);
            }
            catch (Exception ex)
            {
                Android.Util.Log.Error("WALL ADAPTER", ex.Message);
                Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, context);

            }

        }


        /// <summary>
        /// Paints the three attendance layouts of the given row view white, clearing whichever
        /// choice was highlighted. A missing view id throws and is reported through
        /// ExceptionHandler.
        /// </summary>
        private void ClearTabIndicators(View view)
        {
            try
            {
                view.FindViewById<LinearLayout>(Resource.Id.lnrlay_wall_comingforsure).SetBackgroundColor(Color.ParseColor("#ffffff"));
                view.FindViewById<LinearLayout>(Resource.Id.lnrlay_wall_patialattendance).SetBackgroundColor(Color.ParseColor("#ffffff"));
                view.FindViewById<LinearLayout>(Resource.Id.lnrlay_wall_nocomming).SetBackgroundColor(Color.ParseColor("#ffffff"));

            }
            catch (Exception ex)
            {
                Android.Util.Log.Error("error", ex.Message);
                Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, context);

            }
        }

        #endregion

        #region File Downloading Event

        /// <summary>
        /// Receives WebClient progress events forwarded by DownloadFile. It shows the row's
        /// progress container and sets the bar to ProgressPercentage (0 to 100), marshalled onto
        /// the UI thread because the view is touched. listViewItem is the row view captured when
        /// the download began.
        /// </summary>
        private void FileDownloadingProgress(object sender, DownloadProgressChangedEventArgs e, int position, View listViewItem)
        {
            try
            {
                Console.WriteLine("Downloading Position :: " + position + "   Percentage :: " + e.ProgressPercentage);
                context.RunOnUiThread(() =>
                {
                    listViewItem.FindViewById<RelativeLayout>(Resource.Id.rlvw_progressbar).Visibility = ViewStates.Visible;
                    listViewItem.FindViewById<ProgressBar>(Resource.Id.prgbr_attachmentFileProgress).Progress = e.ProgressPercentage;
                });
            }
            catch (Exception ex)
            {
                Android.Util.Log.Debug("Erroer in FileDownloadingProgress method", ex.Message);
                Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, context);

            }
        }
        #endregion

        #region Image Or Video/Audio Click Events

        /// <summary>
        /// Stops any voice clip and checks the network, then branches on F2. "video" prepares a
        /// VideoBlogActivity intent with the URL under "BLOGERURL" and also plays the clip in the
        /// in-app dialog. "gallery" turns F1 into an image list passed as JSON under
        /// "ProductDetails".
        /// </summary>
        private void PlayBlogVideoMessage_Click(object sender, EventArgs e, int position, View view)
        {
            try
            {
               
                StopPlaying();
                if (!Utility.ISNETWORKAVAILABLE)
                {
                    Toast.MakeText(context, "No internet connection. Please check network", ToastLength.Long).Show();
                    return;
                }
                Intent i = null;
                var model = AdapterWallsList[position];
                if (!string.IsNullOrEmpty(model.F2) && model.F2.ToLower().Equals("video"))
                {
                    i = new Intent(context, typeof(VideoBlogActivity));
                    i.PutExtra("BLOGERURL", model.URL);
                    ShowFilterDetailsDialog(model.URL);
                }
                else if (!string.IsNullOrEmpty(model.F2) && model.F2.ToLower().Equals("gallery"))
                {
                    i = new Intent(context, typeof(GalleryActivity));
                    i.SetFlags(Android.Content.ActivityFlags.NewTask);
                    List<string> filteredimagesList = new List<string>();
                    // Regex.Split treats the separator as a pattern, but "~::~" has no special
                    // characters, so it splits literally. Example: "a.jpg~::~b.jpg" gives
                    // ["a.jpg", "b.jpg"]; an F1 without the separator gives a one-item list.
                    string[] temp = Regex.Split(model.F1, "~::~");
                    foreach (var item in temp)
                    {
                        filteredimagesList.Add(item);
                    }
                    i.PutExtra("ProductDetails", JsonConvert.SerializeObject(filteredimagesList));
                }
                context.StartActivity(i);
            }
            catch (Exception ex)
            {
                Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, context);

            }
        }

        /// <summary>
        /// Shows a cancelable, untitled dialog with a transparent background. Its WebView is hidden
        /// and the video plays in its VideoView with a standard MediaController. The window is full
        /// width, wraps its content height and is centred.
        /// </summary>
        private void ShowFilterDetailsDialog(string blogURL)
        {
            try
            {
                Dialog dialog = new Dialog(context, Resource.Style.CustomCalenderDialog);
                // Android requires window features to be requested before SetContentView, so this
                // call must stay above the next one.
                dialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
                dialog.SetContentView(Resource.Layout.VideoBlogWindowlayout);
                dialog.SetCancelable(true);
                dialog.SetCanceledOnTouchOutside(true);
                dialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
                WebView blogerView = dialog.FindViewById<WebView>(Resource.Id.wbVwvideos);
                blogerView.Visibility = ViewStates.Gone;
                dialog.FindViewById<FrameLayout>(Resource.Id.frame_videoview).Visibility = ViewStates.Visible;
                // blogURL is a relative path joined directly to the base URL constant.
                var blogPath = LibraryConstants.PROJECTSHARPBASEURL + blogURL;
                var videoView2 = dialog.FindViewById<VideoView>(Resource.Id.videoView1);
                MediaController mediaController = new MediaController(context);
                mediaController.SetAnchorView(videoView2);
                Android.Net.Uri pathOfPhoto = Android.Net.Uri.Parse(blogPath);
                videoView2.SetMediaController(mediaController);
                videoView2.SetVideoURI(pathOfPhoto);
                videoView2.Start();
                Window window = dialog.Window;
                window.SetLayout(WindowManagerLayoutParams.MatchParent, WindowManagerLayoutParams.WrapContent);
                window.SetGravity(GravityFlags.Center);
                dialog.Show();
            }
            catch (Exception ex)
            {
                Android.Util.Log.Warn("WALL ADAPTER", ex.Message);
                Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, context);

            }

        }


        /// <summary>
        /// After the network check, this only toggles visibility: the row's download container is
        /// hidden and its progress container shown.
        /// </summary>
        private void DownLoadAudioOrVideoAnnouncement_Click(object sender, EventArgs e, int position, View view)
        {
            try
            {
                if (!Utility.ISNETWORKAVAILABLE)
                {
                    Toast.MakeText(context, "No internet connection. Please check network", ToastLength.Long).Show();
                    return;
                }
                var model = AdapterWallsList[position];
                view.FindViewById<RelativeLayout>(Resource.Id.rlvw_progressbar).Visibility = ViewStates.Visible;
                view.FindViewById<RelativeLayout>(Resource.Id.rlvw_downloadcontainer).Visibility = ViewStates.Gone;
            }
            catch (Exception ex)
            {
                Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, context);
            }
        }

        /// <summary>
        /// Opens VideoBlogActivity with the URL under "BLOGERURL" when Type is "video" (any case)
        /// or ActionType equals the Video enum name; otherwise nothing happens. NoAnimation,
        /// NewTask and SingleTop are added to the intent.
        /// </summary>
        private void PlayVideoAnnouncement_Click(object sender, EventArgs e, int position, View view)
        {
            try
            {
                StopPlaying();
                if (!Utility.ISNETWORKAVAILABLE)
                {
                    Toast.MakeText(context, "No internet connection. Please check network", ToastLength.Long).Show();
                    return;
                }
                Intent i = null;
                var model = AdapterWallsList[position];
                if ((!string.IsNullOrEmpty(model.Type) && model.Type.ToLower().Equals("video")) || model.ActionType.Equals(ActivityType.Video.ToString()))
                {
                    i = new Intent(context, typeof(VideoBlogActivity));
                    i.PutExtra("BLOGERURL", model.URL);
                    i.AddFlags(ActivityFlags.NoAnimation);
                    i.AddFlags(ActivityFlags.NewTask | ActivityFlags.SingleTop);
                    context.StartActivity(i);
                }
            }
            catch (Exception ex)
            {
                Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, context);
            }
        }

        /// <summary>
        /// Acts as a play/stop toggle for a voice clip. F3 holds the local file path written by
        /// DownloadFile. When F3 is set and the shared player is playing, the tap stops and resets
        /// it and returns; this stops whatever clip is playing, even one started from another row.
        /// When the player is idle, it loads F3, plays it and starts the progress timer. When F3 is
        /// empty, the clip is downloaded instead, and a later tap plays it.
        /// </summary>
        private void PlayRecordedViceMessage_Click(object sender, EventArgs e, int position, View view)
        {
            try
            {
                Activity2PersonClientModel act = AdapterWallsList[position];

                if (!string.IsNullOrEmpty(act.F3))
                {
                    string durtn = Utility.GetVideoDuration(act.F3, context);
                    // expandicon marks the row as playing; the stop path below and HandleAudioPlay
                    // switch it back to collapseicon.
                    view.FindViewById<ImageView>(Resource.Id.img_addtolist).SetImageResource(Resource.Drawable.expandicon);
                    // Created lazily because StopPlaying releases the player and sets the field to
                    // null.
                    if (mediaPlayer == null)
                    {
                        mediaPlayer = new MediaPlayer();
                    }
                    if (mediaPlayer.IsPlaying)
                    {
                        if (playAudioTimer != null) playAudioTimer.Stop();
                        progressCount = 0;
                        mediaPlayer.Stop();
                        mediaPlayer.Reset();
                        view.FindViewById<ImageView>(Resource.Id.img_addtolist).SetImageResource(Resource.Drawable.collapseicon);
                        return;
                    }
                    if (mediaPlayer.IsPlaying)
                    {
                        if (playAudioTimer != null)
                        {
                            playAudioTimer.AutoReset = true;
                            progressCount = 0;
                            playAudioTimer.Stop();
                        }
                        progressCount = 0;
                        view.FindViewById<ImageView>(Resource.Id.play_button_icon).SetImageResource(Resource.Drawable.collapseicon);
                        view.FindViewById<TextView>(Resource.Id.tv_Info_location).Text = act.F2;
                    }
                    // Reset returns the player to its idle state, which MediaPlayer requires
                    // before SetDataSource can be called after a previous clip.
                    mediaPlayer.Reset();
                    if (!string.IsNullOrEmpty(act.F3))
                        mediaPlayer.SetDataSource(act.F3);
                    else
                        mediaPlayer.SetDataSource(LibraryConstants.PROJECTSHARPBASEURL + act.URL);

                    // Prepare is synchronous, so Duration on the next lines is valid once it
                    // returns.
                    mediaPlayer.Prepare();
                    mediaPlayer.Start();
                    int totalDurationInMs = mediaPlayer.Duration;

                    // A new 100 ms timer is created for each play. HandleAudioPlay adds 100 to
                    // progressCount on each tick and ends playback when the count reaches
                    // totalDurationInMs. Example: a 2,350 ms clip ends on the 24th tick, at 2,400
                    // ms.
                    playAudioTimer = new Timer();
                    playAudioTimer.Interval = 100;
                    playAudioTimer.AutoReset = true;
                    // The lambda reads the mediaPlayer and playAudioTimer fields each time a tick
                    // fires, not when it is attached, so it always passes whatever instances the
                    // fields hold at that moment.
                    playAudioTimer.Elapsed += new ElapsedEventHandler((s, value) => HandleAudioPlay(s, value, totalDurationInMs, act.F2, mediaPlayer, playAudioTimer, view));
                    playAudioTimer.Start();
                }
                else
                {
                    // The full URL is IMAGECDNPATH plus the row's URL. Once saved, DownloadFile
                    // fills F3 and refreshes the list, so the next tap takes the local branch
                    // above.
                    DownloadFile(LibraryConstants.IMAGECDNPATH + act.URL, position, view);
                }

            }
            catch (Exception ex)
            {
                Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, context);
            }
        }


        /// <summary>
        /// Stops the timer, zeroes the progress counter, then stops and releases the player and
        /// clears the field so the next play creates a fresh one. There is no try/catch here, so a
        /// failure surfaces in the calling handler's catch.
        /// </summary>
        private void StopPlaying()
        {
            if (playAudioTimer != null)
            {
                playAudioTimer.Stop();
            }
            progressCount = 0;
            if (mediaPlayer != null)
            {
                mediaPlayer.Stop();
                mediaPlayer.Release();
                mediaPlayer = null;
            }
        }

        /// <summary>
        /// Runs once per timer tick. All work is posted through RunOnUiThread, so progressCount and
        /// the row views are changed on the UI thread. The mediaPlayer and playAudioTimer
        /// parameters shadow the fields of the same names, so the method acts on the instances
        /// passed by the tick lambda. On finish, the player is stopped and reset but not released,
        /// so the next tap can reuse it.
        /// </summary>
        private void HandleAudioPlay(object obj, ElapsedEventArgs e, int totalDurationInMs, string duration, MediaPlayer mediaPlayer, Timer playAudioTimer, View view)
        {
            try
            {
                context.RunOnUiThread(() =>
                {
                    try
                    {
                        progressCount = progressCount + 100;
                        // progressCount advances 100 ms per tick and is compared with the clip
                        // length in milliseconds. Playback is treated as finished on the first
                        // tick at or past the end, so the check cannot skip past the end between
                        // ticks.
                        if (progressCount >= totalDurationInMs)
                        {
                            // The timer is stopped and AutoReset disabled so no further ticks
                            // arrive for this clip.
                            playAudioTimer.Stop();
                            playAudioTimer.AutoReset = false;
                            progressCount = 0;
                            view.FindViewById<ImageView>(Resource.Id.img_addtolist).SetImageResource(Resource.Drawable.collapseicon);
                            mediaPlayer.Stop();
                            mediaPlayer.Reset();
                        }
                    }
                    catch (Exception ex)
                    {
                        Android.Util.Log.Error("WALL ADAPTER", ex.Message);
                        Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, context);
                    }

                });
            }
            catch (Exception ex)
            {
                Android.Util.Log.Error("WALL ADAPTER", ex.Message);
                Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, context);

            }
        }

        /// <summary>
        /// Download File from server or database using WebClient.
        /// </summary>
        /// <param name="urlAddress">URL of File to be downloaded</param>
        private void DownloadFile(string urlAddress, int position, View view)
        {
            try
            {
                // Offline, it returns without any message, unlike the click handlers, which show a
                // toast.
                if (!Utility.ISNETWORKAVAILABLE)
                {
                    return;
                }
                using (WebClient client = new WebClient())
                {
                    // Progress events are forwarded with the row position and view captured when
                    // the download started.
                    client.DownloadProgressChanged += delegate (object obj, DownloadProgressChangedEventArgs sender2)
                    {
                        FileDownloadingProgress(obj, sender2, position, view);
                    };
                    // Runs when the download finishes. It writes the bytes into the shared media
                    // directory, asks the media scanner to index the file, records the local path
                    // in F3 and a duration string in F2, saves the row to SQLite and refreshes the
                    // list on the UI thread. Errors are reported on the UI thread.
                    client.DownloadDataCompleted += delegate (object sender2, DownloadDataCompletedEventArgs e)
                    {
                        try
                        {
                            if (e.Cancelled)
                            {
                                Android.Util.Log.Debug("Aborting downloadfile file.", e.Error.InnerException.ToString());
                                return;
                            }
                            byte[] bytes = e.Result;
                            // The local name is the last segment of the URL; for example, a URL
                            // ending in /voice/clip.mp3 gives clip.mp3. WriteAllBytes overwrites
                            // an existing file of the same name.
                            var filename = System.IO.Path.GetFileName(urlAddress);
                            string localPath = Utility.CreateFilePathsForImageOrVideo.Dir.ToString();
                            // The shared Utility.CreateFilePathsForImageOrVideo.File is set to the
                            // new file because the scan URI and the duration lookup below both
                            // read it from there.
                            Utility.CreateFilePathsForImageOrVideo.File = new Java.IO.File(Utility.CreateFilePathsForImageOrVideo.Dir, filename);
                            string fileName = System.IO.Path.Combine(localPath, filename);
                            System.IO.File.WriteAllBytes(fileName, bytes);
                            // The media scan broadcast makes the saved file appear in the device's
                            // media listings.
                            var mediaScanIntent = new Intent(Intent.ActionMediaScannerScanFile);
                            var contentUri = Android.Net.Uri.FromFile(Utility.CreateFilePathsForImageOrVideo.File);
                            mediaScanIntent.SetData(contentUri);
                            context.SendBroadcast(mediaScanIntent);
                            // A non-empty F3 is what routes the next play tap on this row to local
                            // playback.
                            AdapterWallsList[position].F3 = fileName;
                            AdapterWallsList[position].F2 = Utility.GetVideoDuration(Utility.CreateFilePathsForImageOrVideo.File.ToString(), context);
                            // Persisting the row lets the local path survive a reload of the wall
                            // from the local database.
                            SQLiteDB.Instance.UpdateActivity2PersonModelWithAudioLocalPath(AdapterWallsList[position]);
                            context.RunOnUiThread(() =>
                            {
                                NotifyDataSetChanged();
                            });
                        }
                        catch (Exception ex)
                        {
                            context.RunOnUiThread(() =>
                            {
                                Android.Util.Log.Error("Error", ex.Message);
                                Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, context);
                            });

                        }

                    };
                    var uri = new Uri(urlAddress);
                    // DownloadDataAsync returns at once; the progress and completion handlers
                    // attached above run later.
                    client.DownloadDataAsync(uri);
                }
            }
            catch (Exception ex)
            {
                Android.Util.Log.Debug("Error in DownloadFile method.", ex.Message);
                Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, context);

            }
        }

        #endregion

        #region Context Menu Examples
        /// <summary>
        /// Builds and shows a per-post options dialog. Posts by the signed-in user get owner
        /// actions that depend on ActionType. AnnouncementPublished gets Delete plus Hide, or
        /// Delete alone when Type is empty or "text". ImageGallery gets Delete plus Hide. Every
        /// other type gets Delete plus Edit. Posts by others get an Add or Remove Important List
        /// entry plus Hide. The chosen option is handled by ListviewItem_ItemClick.
        /// </summary>
        private void OpenContextMenuDialog_Click(object sender, EventArgs e, BaseActivity activity, int count, string actionType = "")
        {
            try
            {
                Project9Android.Util.Utility.VibrateMe(activity);
                ImageView menu = sender as ImageView;
                // The ImageView's Tag, when present, takes precedence over the count argument as
                // the row position.
                var position = menu.Tag == null ? count : Convert.ToInt32(menu.Tag);
                var wallModel = AdapterWallsList[position];
                List<string> followingList = new List<string>();
                // "ImportantList" is a JSON list of person ids stored as strings. When the
                // preference is empty, the list stays empty and every author counts as not
                // followed.
                var stringData = Utility.GetUserPreference("ImportantList");
                if (!string.IsNullOrEmpty(stringData))
                {
                    followingList = JsonConvert.DeserializeObject<List<string>>(stringData);
                }
                // Membership is tested on the author's Guid in its default ToString form, so
                // stored ids must use the same form.
                bool IsAlreadyFollowed = followingList.Contains(wallModel.CreatedByPersonId.ToString());
                 string name = string.Empty;
                string type1 = string.Empty;
                if (IsAlreadyFollowed)
                {
                    name = "Remove from Important List";
                    type1 = LandingPageContentTypes.REMOVEFROMIMPORTANT.ToString();
                }
                else
                {
                    name = "Add to Important List";
                    type1 = LandingPageContentTypes.ADDTOIMPORTANT.ToString();
                }

                List<MenuOptionModel> menuOptionsList = null;
                // F7 is parsed first; the menu list is then filled below as for any other post. A
                // parse failure of F7 is reported but does not stop the dialog from opening.
                if (!string.IsNullOrEmpty(wallModel.F7))
                {
                    try
                    {
                        var optionsList = JsonConvert.DeserializeObject<List<Question>>(wallModel.F7);
                    }
                    catch (Exception ex)
                    {

                        Console.WriteLine(ex.Message);
                        ExceptionHandler.Instance.HandleException(ex, context);
                    }
                }
                // Ownership compares the author's id with the "UserUniqueId" preference parsed as
                // a Guid. A missing or malformed preference makes the Guid constructor throw, and
                // the dialog is not shown.
                if (wallModel.CreatedByPersonId.Equals(new Guid(Utility.GetUserPreference("UserUniqueId"))))
                {
                    var parsedType = Utility.ParseEnum<ActivityType>(wallModel.ActionType);
                    switch (parsedType)
                    {
                        case ActivityType.AnnouncementPublished:
                            // An empty Type or Type "text" leads to the Delete-only list in the
                            // else branch.
                            if (!string.IsNullOrEmpty(wallModel.Type)&&!wallModel.Type.ToLower().Equals("text"))
                            {
                               
                                menuOptionsList = new List<MenuOptionModel>(){
                            new MenuOptionModel(){Name="Delete",Description="Delete This Item",ImagerResource=Resource.Drawable.deleteicon,Type = LandingPageContentTypes.DELETE.ToString()},
                        new MenuOptionModel(){ Name="Hide this Post",Description="hide the post from my wall",ImagerResource= Resource.Drawable.hideicon,Type= LandingPageContentTypes.HIDE.ToString()}};
                                break;
                            }
                            else
                            {
                                menuOptionsList = new List<MenuOptionModel>(){
                            new MenuOptionModel(){Name="Delete",Description="Delete This Item",ImagerResource=Resource.Drawable.deleteicon,Type = LandingPageContentTypes.DELETE.ToString()}
                        
                            };
                                break;
                            }
                        case ActivityType.ImageGallery:
                            menuOptionsList = new List<MenuOptionModel>(){
                            new MenuOptionModel(){Name="Delete",Description="Delete This Item",ImagerResource=Resource.Drawable.deleteicon,Type = LandingPageContentTypes.DELETE.ToString()},
                        new MenuOptionModel(){ Name="Hide this Post",Description="hide the post from my wall",ImagerResource= Resource.Drawable.hideicon,Type= LandingPageContentTypes.HIDE.ToString()}};
                            break;
                        default:
                            menuOptionsList = new List<MenuOptionModel>();
                            var deleteMenu = new MenuOptionModel() { Name = "Delete", Description = "Delete This Item", ImagerResource = Resource.Drawable.deleteicon, Type = LandingPageContentTypes.DELETE.ToString() };
                            var editMenu = new MenuOptionModel() { Name = "Edit", Description = "Edit This Item", ImagerResource = Resource.Drawable.editicon, Type = LandingPageContentTypes.EDIT.ToString() };
                            menuOptionsList.Add(deleteMenu);
                            menuOptionsList.Add(editMenu);
                            break;
                    }
                }
                else
                {
                    menuOptionsList = new List<MenuOptionModel>(){
                        new MenuOptionModel(){ Name = name, Description="Add this person to important list ",ImagerResource= Resource.Drawable.Starwhite,Type= type1},
                        new MenuOptionModel(){ Name="Hide this Post",Description="hide the post from my wall",ImagerResource= Resource.Drawable.hideicon,Type= LandingPageContentTypes.HIDE.ToString()}};

                }
                Dialog bloodRequestDialog = new Dialog(activity);
                // socialadapter is replaced each time a menu opens, so it always refers to the
                // latest dialog's list.
                socialadapter = new ContextMenuAdapter(activity, menuOptionsList);
                bloodRequestDialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
                bloodRequestDialog.SetCanceledOnTouchOutside(true);
                bloodRequestDialog.SetContentView(Resource.Layout.SocialMediaAccountsPopup);
                var contextMenuList = bloodRequestDialog.FindViewById<ListView>(Resource.Id.listView_context_menu_items);
                contextMenuList.Adapter = socialadapter;
                bloodRequestDialog.Show();
                // The row model is looked up in AdapterWallsList when a menu item is clicked,
                // using the position captured here. The dialog is passed along to the click
                // handler.
                contextMenuList.ItemClick += (sender1, e1) => ListviewItem_ItemClick(sender1, e1, activity, AdapterWallsList[position], bloodRequestDialog);

                Console.Out.WriteLine(((ImageView)sender).Tag);
                
            }
            catch (Exception ex)
            {
                Android.Util.Log.Debug("Error", ex.Message);
                Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, context);
            }

        }
        #endregion
    }
}
