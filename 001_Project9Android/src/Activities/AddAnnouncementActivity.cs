/*
 * Builds an Android screen for composing and posting an announcement as text, recorded or picked
 * audio, or video with a thumbnail image, addressed to chosen groups. The activity only hosts the
 * nested fragment, which wires its views in OnActivityCreated. Pickers, the camera and the group
 * filter return through OnActivityResult, which routes by request code into the shared files list,
 * audioUrlPath and announcementVideoImageBytes. Posting validates by the Post button's Tag,
 * uploads any files on a pool thread, then sends over a socket connection whose response or error
 * handler, whichever fires first, detaches both.
 */
using System;
using Android.App;
using Android.Content;
using Android.Views;
using Android.OS;
using Android.Widget;
using Android.Graphics;
using System.Linq;
using System.Collections.Generic;
using Project9Android.Adapters;
using System.Timers;
using System.Net.Http;
using Newtonsoft.Json;
using Square.Picasso;
using Project9Android.LocalDB;
using PCLServiceLib.Engines;
using Android.Net;
using Android.Content.PM;
using Android.Runtime;
using Android.Provider;
using Project9Android.Fragments;
using Project9Android.Util;
using Project9Entities.Exceptions;
using PCLServiceLib;
using System.Threading;
using System.Threading.Tasks;
using Project9Android.Models;
using Project9Entities.Entities;
using Project9Entities.Helpers;
using Java.IO;
using Android.Support.V7.Widget;
using Project9Entities.OperationalEntities;
using System.IO;
using Android.Media;
using Uri = Android.Net.Uri;

namespace Project9Android.Activities
{
    /// <summary>
    /// Locked to portrait. AdjustPan keeps the focused title box visible by panning the window,
    /// rather than resizing it, when the soft keyboard opens.
    /// </summary>
    [Activity(Label = "AddAnnouncementActivity", Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class AddAnnouncementActivity : BaseActivity
    {
        /// <summary>
        /// The action bar's up arrow reports the platform Home id and finishes the screen; other
        /// items go to the base class. If anything throws, the error is handed to ExceptionHandler
        /// and the base result is still returned.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                int id = item.ItemId;
                if (id == Android.Resource.Id.Home)
                {
                    Finish();
                    return true;
                }
                return base.OnOptionsItemSelected(item);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this);
            }
            return base.OnOptionsItemSelected(item);
        }
        /// <summary>
        /// Finish is called after the base back handling, so the composer is closed from here as
        /// well. A failure in either call is reported through ExceptionHandler instead of
        /// propagating.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                base.OnBackPressed();
                this.Finish();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }
        /// <summary>
        /// All of the screen's work lives in the nested fragment; a fresh instance is handed to the
        /// base class's container each time the activity is created.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            this.SetFragmentToParentContainer(new AddAnnouncementFragmentActivity());
        }
        /// <summary>
        /// Holds all composer state: the chosen type, the selected-groups adapter, the ordered list
        /// of files to upload, the recorder and player, and the model being edited when opened from
        /// an existing announcement. Its fields are shared between UI-thread handlers, pool-thread
        /// work and timer callbacks.
        /// </summary>
        public class AddAnnouncementFragmentActivity : BaseFragment
        {
            /// <summary>
            /// Groups the user belongs to, loaded in OnActivityCreated; within this class it is
            /// only consulted for its count when the groups adapter is first bound.
            /// </summary>
            List<Project9Entities.Entities.Groups> structureBaseLevelData = new List<Project9Entities.Entities.Groups>();
            /// <summary>
            /// Ticks once a second while recording to refresh the elapsed-time label;
            /// StartRecording starts it and CompletedRecordingAudio_Click stops it.
            /// </summary>
            System.Timers.Timer recordAudioTimer = new System.Timers.Timer();

            /// <summary>
            /// Raw PCM is captured to this name inside audioRecorderFolder, then CopyWaveFile
            /// copies it, behind a WAV header, to the fixed file built with
            /// audioRecorderFileExtWav.
            /// </summary>
            private string audioRecoderTempFile = "record_temp.wav";
            private string audioRecorderFolder = "AudioRecorder";
            private string audioRecorderFileExtWav = ".wav";
            /// <summary>
            /// Shared by the recorder, the buffer sizing and the WAV header; with 16 bits and 2
            /// channels it gives 44100 × 16 × 2 / 8 = 176400 bytes per second.
            /// </summary>
            private int recorderSampleRate = 44100; // Hz
            private int recorderBpp = 16; // Bits per sample
            /// <summary>
            /// Sent as Activity.Type for non-text posts. The source menu sets it to "audio" or
            /// "video", OnActivityResult to "VIDEO" or "AUDIO" from a picked file's extension, and
            /// the text branch of SendAnnouncement_Click to "text".
            /// </summary>
            string announcementType = "audio";
            AnnouncementOptionDataAdapter announceMentOptionAdapter;
            AudioRecord audioRecorder;
            /// <summary>
            /// Loop flag for WriteAudioDataToFile on its pool thread; clearing it is what ends the
            /// capture loop, and it is cleared before the recorder is stopped so the loop leaves
            /// after its current read.
            /// </summary>
            bool isRecording = false;
            /// <summary>
            /// Minimum recorder buffer computed in OnActivityCreated; it sizes the AudioRecord,
            /// each read in WriteAudioDataToFile and the copy buffer in CopyWaveFile, so those run
            /// only after that setup.
            /// </summary>
            int bufferSize;
            /// <summary>
            /// Server results of the last media upload; index 0 becomes ImageURL and index 1 URL of
            /// a newly created announcement, following the order in which files were added to the
            /// upload.
            /// </summary>
            List<MultiMediaFileInfo> SavedFilesDetails;
            MediaPlayer mediaPlayer;
            /// <summary>
            /// Paths to upload, in order: a picked thumbnail image is inserted at index 0 and audio
            /// or video paths are appended. SendAnnouncement sends at most the first two, and both
            /// delete handlers clear the whole list.
            /// </summary>
            readonly List<string> files = new List<string>();
            /// <summary>
            /// Playback timer plus the milliseconds it has counted; HandleAudioPlay adds 100 per
            /// tick and resets the count to 0 when the clip ends, as does the stop branch of the
            /// play toggle.
            /// </summary>
            System.Timers.Timer playAudioTimer;
            int progressCount;
            /// <summary>
            /// Path of the current media, whichever step wrote it last: captured video, picked
            /// file, gallery video URL, temp recording or the fixed WAV. The play-video chooser and
            /// audio playback read it.
            /// </summary>
            string audioUrlPath;
            string audioDuration;
            /// <summary>
            /// Encoded thumbnail for a video post; SendAnnouncement_Click refuses a video post
            /// while this is null.
            /// </summary>
            byte[] announcementVideoImageBytes;
            /// <summary>
            /// Upload streams are kept in fields so CloseFileStream can close them from the success
            /// path and from the error paths of the pool-thread upload.
            /// </summary>
            FileStream filestream;
            FileStream filestream1;
            readonly List<Project9Entities.Entities.Groups> customClientGroupsModel = new List<Project9Entities.Entities.Groups>();
            /// <summary>
            /// Announcement being edited, deserialized from the intent; null means a new
            /// announcement, which CreateOrUpdateAnnouncementResponse uses to choose between
            /// inserting and updating in place.
            /// </summary>
            Activity2PersonClientModel activity2PersonClientModel;
            /// <summary>
            /// Adapter behind the group list; its UserSelectedGroupsList is the selection that
            /// SendAnnouncement_Click turns into GroupInfo and that AddSelectOrTeam_Click passes to
            /// the filter screen.
            /// </summary>
            AllGroupsDataAdapter allGroupsDataAdapter;

            /// <summary>
            /// Inflates the layout without attaching it, since the fragment manager adds the
            /// returned view; if inflation throws, the error is logged and reported and null is
            /// returned, leaving the fragment without a view.
            /// </summary>
            public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
            {
                View view = null;
                try
                {
                    view = inflater.Inflate(Resource.Layout.AddAnnouncement, container, false);
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error("error", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
                return view;
            }
            /// <summary>
            /// The socket manager's event is reached through its type, so it outlives this
            /// fragment; detaching here stops a late server response from calling into a destroyed
            /// screen.
            /// </summary>
            public override void OnDestroy()
            {
                Project9Android.Util.VALSAVANSocketManager.OnCreateOrUpdateAnnouncementResponse -= CreateOrUpdateAnnouncementResponse;
                base.OnDestroy();
            }
            /// <summary>
            /// Wires every view once the activity exists, since views are looked up through
            /// Activity rather than the fragment's own view. It sets up the title and back arrow,
            /// computes the recorder buffer, attaches handlers, tags icons so shared handlers know
            /// which fired, adds the group footer, and finally switches to edit mode when an
            /// announcement was passed in.
            /// </summary>
            public override void OnActivityCreated(Bundle p0)
            {
                try
                {
                    base.OnActivityCreated(p0);
                    // The host is cast to BaseActivity to set the title, a black title colour and
                    // the up arrow that OnOptionsItemSelected turns into Finish.
                    var himActivity = this.Activity as BaseActivity;
                    himActivity.Title = Constants.Announcement;
                    himActivity.TitleColor = Color.Black;
                    himActivity.SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                    CurrentActivity = this.Activity;

                    // Loaded before the adapter is bound below, which checks its count.
                    structureBaseLevelData = Utility.GetAllMyGroupsData();
                    // The minimum buffer is worked out for the recorder's own rate and stereo
                    // layout, and the same size is also used for the copy buffers.
                    bufferSize = AudioRecord.GetMinBufferSize(recorderSampleRate,
                        ChannelIn.Stereo, Android.Media.Encoding.Pcm16bit);
                    Activity.FindViewById<LinearLayout>(Resource.Id.deleteRec).Click += new EventHandler(Delete_Record_Click);
                    Activity.FindViewById<LinearLayout>(Resource.Id.deleteVideoRec).Click += new EventHandler(Delete_VideoRecord_Click);
                    Activity.FindViewById<LinearLayout>(Resource.Id.CompletedRecordingLL).Click += new EventHandler(CompletedRecordingAudio_Click);
                    // MRecordVoiceMessage and playVideo share one handler; their Tag values,
                    // "audio" and "video", decide which option list
                    // ChooseAudioFileFromSource_Click offers.
                    Activity.FindViewById<ImageView>(Resource.Id.MRecordVoiceMessage).Click += new EventHandler(ChooseAudioFileFromSource_Click);
                    Activity.FindViewById<ImageView>(Resource.Id.MRecordVoiceMessage).Tag = "audio";
                    Activity.FindViewById<ImageView>(Resource.Id.playVideo).Tag = "video";
                    Activity.FindViewById<ImageView>(Resource.Id.playVideo).Click += new EventHandler(ChooseAudioFileFromSource_Click);
                    // imgVideo starts highlighted with the text icon and tagged "text", so the
                    // screen opens in text mode, matching the Post button's initial "text" tag.
                    Activity.FindViewById<ImageView>(Resource.Id.imgVideo).SetImageResource(Resource.Drawable.TextImg);
                    Activity.FindViewById<ImageView>(Resource.Id.imgVideo).Visibility = ViewStates.Visible;
                    Activity.FindViewById<ImageView>(Resource.Id.imgVideo).SetColorFilter(Color.ParseColor("#d40025"));
                    Activity.FindViewById<ImageView>(Resource.Id.imgAudio).Visibility = ViewStates.Visible;
                    Activity.FindViewById<ImageView>(Resource.Id.imgAudio).SetImageResource(Resource.Drawable.mic);
                    Activity.FindViewById<ImageView>(Resource.Id.imgVideo).Tag = "text";
                    Activity.FindViewById<ImageView>(Resource.Id.imgAudio).Tag = "audio";

                    Activity.FindViewById<ImageView>(Resource.Id.PlayImgOrVideo).Visibility = ViewStates.Visible;
                    Activity.FindViewById<ImageView>(Resource.Id.PlayImgOrVideo).Tag = "video";
                    Activity.FindViewById<ImageView>(Resource.Id.PlayImgOrVideo).SetImageResource(Resource.Drawable.playAnnouncement);
                    // The three type icons share ChooseAudioVideoAnnouncement_Click, which reads
                    // the sender's Tag to pick the panel.
                    Activity.FindViewById<ImageView>(Resource.Id.PlayImgOrVideo).Click += new EventHandler(ChooseAudioVideoAnnouncement_Click);
                    Activity.FindViewById<ImageView>(Resource.Id.imgVideo).Click += new EventHandler(ChooseAudioVideoAnnouncement_Click);
                    Activity.FindViewById<ImageView>(Resource.Id.imgAudio).Click += new EventHandler(ChooseAudioVideoAnnouncement_Click);
                    Activity.FindViewById<Button>(Resource.Id.PostAnnouncement).Click += new EventHandler(SendAnnouncement_Click);
                    // The Post button's Tag carries the chosen type to SendAnnouncement_Click; it
                    // starts as "text" and is rewritten whenever a type icon is tapped.
                    Activity.FindViewById<Button>(Resource.Id.PostAnnouncement).Tag = "text";
                    Activity.FindViewById<ImageView>(Resource.Id.selctImageForVideo).Click += new EventHandler(File_BrowseClick);
                    LayoutInflater layoutInflater = GetLayoutInflater(p0);
                    // The footer holds the select-group link and the delete-all button; it is
                    // added before an adapter is assigned, which older Android versions of
                    // ListView require for footers.
                    View footerView = layoutInflater.Inflate(Resource.Layout.AddSubGroupOrGroups, null);

                    var listViewGroups = Activity.FindViewById<ListView>(Resource.Id.AddGroups);
                    listViewGroups.AddFooterView(footerView);
                    ((TextView)(footerView.FindViewById<TextView>(Resource.Id.addGroup))).Text = "select group/team";
                    footerView.FindViewById<TextView>(Resource.Id.addGroup).Click += new EventHandler(AddSelectOrTeam_Click);
                    // Removing before adding keeps a single delete handler; removal with a new
                    // delegate works because delegates for the same method and target compare
                    // equal.
                    footerView.FindViewById<LinearLayout>(Resource.Id.deleteGroup).Click -= new EventHandler(DeleteSelectedGroups_Click);
                    footerView.FindViewById<LinearLayout>(Resource.Id.deleteGroup).Click += new EventHandler(DeleteSelectedGroups_Click);
                    // On either branch the adapter starts on customClientGroupsModel, which is
                    // empty here, so the list shows only its footer until groups are chosen or an
                    // edited announcement fills it.
                    if (structureBaseLevelData != null && structureBaseLevelData.Count == 1)
                    {
                        allGroupsDataAdapter = new AllGroupsDataAdapter(this.Activity as BaseActivity, customClientGroupsModel);
                        listViewGroups.Adapter = allGroupsDataAdapter;
                    }
                    else
                    {
                        allGroupsDataAdapter = new AllGroupsDataAdapter(this.Activity as BaseActivity, customClientGroupsModel);
                        listViewGroups.Adapter = allGroupsDataAdapter;
                    }
                    // Applies the Poppins Light typeface to each label, title box and button, in
                    // the footer as well as the main layout.
                    Utility.SetTypeFacePoppinsLight(this.Activity, Activity.FindViewById<EditText>(Resource.Id.titleVideoAnnoucement), TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(this.Activity, Activity.FindViewById<TextView>(Resource.Id.labelVideoNameAnn), TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(this.Activity, Activity.FindViewById<EditText>(Resource.Id.titleAudioAnnoucement), TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(this.Activity, Activity.FindViewById<TextView>(Resource.Id.mesageVoiceRec), TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(this.Activity, Activity.FindViewById<EditText>(Resource.Id.titleAnnoucement), TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(this.Activity, Activity.FindViewById<TextView>(Resource.Id.labelTitleTet), TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(this.Activity, Activity.FindViewById<Button>(Resource.Id.PostAnnouncement), TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(this.Activity, footerView.FindViewById<TextView>(Resource.Id.addGroup), TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(this.Activity, Activity.FindViewById<TextView>(Resource.Id.availableGroups), TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(this.Activity, Activity.FindViewById<Button>(Resource.Id.AddMessageOnAcknowledgement), TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(this.Activity, Activity.FindViewById<TextView>(Resource.Id.mVideoAnnouncement), TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(this.Activity, Activity.FindViewById<TextView>(Resource.Id.mVideoDuration), TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(this.Activity, Activity.FindViewById<TextView>(Resource.Id.durationVideo), TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(this.Activity, Activity.FindViewById<TextView>(Resource.Id.maxDurationVideo), TypefaceStyle.Normal);

                    // A model passed as JSON under EditActivitiData switches the screen to
                    // editing: the button reads UPDATE ANNOUNCEMENT, the video and audio icons
                    // lose their handler so only the text type can be chosen, and the groups and
                    // title are filled from the model.
                    string fromActivityDetails = Activity.Intent.GetStringExtra(Constants.EditActivitiData);
                    if (!string.IsNullOrEmpty(fromActivityDetails))
                    {
                        activity2PersonClientModel = JsonConvert.DeserializeObject<Activity2PersonClientModel>(fromActivityDetails);
                        Activity.FindViewById<Button>(Resource.Id.PostAnnouncement).Text = "UPDATE ANNOUNCEMENT";
                        Activity.FindViewById<ImageView>(Resource.Id.PlayImgOrVideo).Click -= new EventHandler(ChooseAudioVideoAnnouncement_Click);
                        Activity.FindViewById<ImageView>(Resource.Id.imgAudio).Click -= new EventHandler(ChooseAudioVideoAnnouncement_Click);
                        // PerformClick runs ChooseAudioVideoAnnouncement_Click synchronously with
                        // imgVideo as sender, so its "text" Tag selects the text type before
                        // PopulateAnnouncementDataFroEdit fills the fields.
                        Activity.FindViewById<ImageView>(Resource.Id.imgVideo).PerformClick();
                        PopulateAnnouncementDataFroEdit();
                    }
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error(Constants.ERROR + ":", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
            }

            /// <summary>
            /// Routes every returned result. The selection kept in the filter screen's static list
            /// is applied first, even for a cancelled result; then cancelled results stop, and
            /// request codes decide how a file path is obtained: 10021 is group JSON, 3 the
            /// captured video, 10 a library video, 0 and the others picked or copied content.
            /// Finally the path's extension decides whether it becomes the video, audio or
            /// thumbnail entry in files.
            /// </summary>
            public override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
            {
                base.OnActivityResult(requestCode, resultCode, data);
                try
                {
                    // A group counts as chosen only when F5 is exactly "true"; three returned
                    // groups with F5 "true", null and "false" leave one group in the adapter.
                    if (GroupsFilterActivity.FilterGroupsMainActivity.SelectedGroupsList != null && GroupsFilterActivity.FilterGroupsMainActivity.SelectedGroupsList.Any(m => !string.IsNullOrEmpty(m.F5) && m.F5.Equals("true")))
                    {
                        var selectedGroupsNew = GroupsFilterActivity.FilterGroupsMainActivity.SelectedGroupsList.Where(m => !string.IsNullOrEmpty(m.F5) && m.F5.Equals("true")).ToList();

                        List<Project9Entities.Entities.Groups> userGroupsList = selectedGroupsNew;
                        // Created here if no adapter is bound yet; otherwise its list is replaced
                        // and the view notified, and the delete-all button is shown.
                        if (allGroupsDataAdapter == null)
                        {
                            allGroupsDataAdapter = new AllGroupsDataAdapter(this.Activity as BaseActivity, userGroupsList);
                            Activity.FindViewById<ListView>(Resource.Id.AddGroups).Adapter = allGroupsDataAdapter;
                        }
                        else
                        {
                            allGroupsDataAdapter.UserSelectedGroupsList = userGroupsList;
                            allGroupsDataAdapter.NotifyDataSetChanged();
                        }
                        Activity.FindViewById<LinearLayout>(Resource.Id.deleteGroup).Visibility = ViewStates.Visible;
                    }

                    // From here on a cancelled picker, camera or group screen changes nothing
                    // further; only the static group selection above has been applied.
                    if (resultCode == Result.Canceled)
                        return;

                    // 10021 is the code AddSelectOrTeam_Click starts the filter screen with; a
                    // non-empty GroupsData extra replaces the selection applied above, and an
                    // empty one keeps it.
                    if (requestCode == 10021)
                    {
                        string selectedGroups = data.GetStringExtra(Constants.GroupsData);
                        if (!string.IsNullOrEmpty(selectedGroups))
                        {
                            var userGroupsList = JsonConvert.DeserializeObject<List<Project9Entities.Entities.Groups>>(selectedGroups);
                            if (allGroupsDataAdapter == null)
                            {
                                allGroupsDataAdapter = new AllGroupsDataAdapter(this.Activity as BaseActivity, userGroupsList);
                                Activity.FindViewById<ListView>(Resource.Id.AddGroups).Adapter = allGroupsDataAdapter;
                            }
                            else
                            {
                                allGroupsDataAdapter.UserSelectedGroupsList = userGroupsList;
                                allGroupsDataAdapter.NotifyDataSetChanged();
                            }
                            Activity.FindViewById<LinearLayout>(Resource.Id.deleteGroup).Visibility = ViewStates.Visible;
                        }
                    }
                    // filePath stays empty unless a branch below finds a media path, and an empty
                    // path skips the extension step at the end.
                    string filePath = string.Empty;
                    Bitmap thumbnailBitmap = null;
                    // Code 0 is the audio picker started by PickFile. A result carrying a "data"
                    // bitmap extra supplies the thumbnail, or a placeholder background when that
                    // bitmap is null; without extras the returned URI is broadcast to the media
                    // scanner. The path itself is resolved in the picked-content branch below.
                    if (requestCode == 0)
                    {
                        Bundle extras = null;
                        if (data != null)
                            extras = data.Extras;
                        ImageView pickcedImage = Activity.FindViewById<ImageView>(Resource.Id.selctImageForVideo);
                        if (extras != null)
                        {
                            thumbnailBitmap = (Bitmap)extras.GetParcelable("data");
                            if (thumbnailBitmap == null)
                            {
                                pickcedImage.SetBackgroundResource(Resource.Drawable.no_image_shadow);
                            }
                            else
                            {
                                announcementVideoImageBytes = Utility.GetImageBytesFromBitmap(thumbnailBitmap);
                                pickcedImage.SetImageBitmap(thumbnailBitmap);
                            }
                        }
                        else
                        {
                            var contentURI = data.Data;
                            Intent mediaScanIntent = new Intent(Intent.ActionMediaScannerScanFile);
                            Uri f = contentURI;
                            mediaScanIntent.SetData(f);
                            this.Activity.SendBroadcast(mediaScanIntent);
                        }
                    }
                    else if (requestCode == 1)
                    {
                        Intent mediaScanIntent = new Intent(Intent.ActionMediaScannerScanFile);
                        Uri f = Uri.FromFile(Utility.CreateFilePathsForImageOrVideo.File);
                        mediaScanIntent.SetData(f);

                        this.Activity.SendBroadcast(mediaScanIntent);
                    }
                    // Code 3 is the video capture started by CaptureVideo, which wrote to the
                    // shared capture file. Its absolute path becomes filePath and audioUrlPath,
                    // and the play control and duration label are shown, with 00:00 when no
                    // duration is read.
                    if (requestCode == 3)
                    {
                        Intent mediaScanIntent = new Intent(Intent.ActionMediaScannerScanFile);
                        Uri f = Uri.FromFile(Utility.CreateFilePathsForImageOrVideo.File);
                        mediaScanIntent.SetData(f);
                        this.Activity.SendBroadcast(mediaScanIntent);
                        audioUrlPath = Utility.CreateFilePathsForImageOrVideo.File.ToString();
                        filePath = audioUrlPath = Utility.CreateFilePathsForImageOrVideo.File.AbsolutePath;

                        Bitmap bitmap = null;
                        // File.Exists guards the frame extraction; a capture that is not on disk
                        // falls back to the bundled VideoPreviewImg, so the scaling below still
                        // gets a bitmap.
                        if (System.IO.File.Exists(audioUrlPath))
                        {
                            bitmap = ThumbNailUtil.GetVideoThumbNail(audioUrlPath, Activity);
                        }
                        else
                        {
                            Bitmap defaultBMP = BitmapFactory.DecodeResource(Resources, Resource.Drawable.VideoPreviewImg);
                            bitmap = defaultBMP;
                        }
                        string audioTimeFromFile = Utility.GetVideoDuration(audioUrlPath, Activity);
                        // Scaled to 600 × 600 regardless of the source's shape, with filtering on;
                        // a 1280 × 720 frame is squeezed to a square.
                        thumbnailBitmap = Bitmap.CreateScaledBitmap(bitmap, 600, 600, true);
                        Activity.FindViewById<ImageView>(Resource.Id.playVideo).Visibility = ViewStates.Visible;
                        Activity.FindViewById<LinearLayout>(Resource.Id.LLPlayVideoDuration).Visibility = ViewStates.Visible;
                        Activity.FindViewById<TextView>(Resource.Id.mVideoDuration).Text = string.IsNullOrEmpty(audioTimeFromFile) ? "00:00" : audioTimeFromFile;
                        Activity.FindViewById<TextView>(Resource.Id.labelVideoNameAnn).Visibility = ViewStates.Gone;
                    }
                    // For picked content, a URI path without an extension, as a content URI has,
                    // is resolved to a file path through Utility.GetPathToImage; a path that has
                    // an extension is used as it is. A null URI leaves filePath as it was.
                    if (requestCode == 65536 || requestCode == 0 || requestCode == 2)
                    {
                        var uri = data.Data;
                        if (uri != null)
                        {
                            filePath = string.IsNullOrEmpty(System.IO.Path.GetExtension(data.Data.Path)) ? Utility.GetPathToImage(this.Activity, uri) : data.Data.Path;
                        }
                    }
                    else if (requestCode == 65537 || requestCode == 1 || requestCode == 3)
                    {
                        Intent mediaScanIntent = new Intent(Intent.ActionMediaScannerScanFile);
                        Uri f = Uri.FromFile(Utility.CreateFilePathsForImageOrVideo.File);
                        mediaScanIntent.SetData(f);
                        this.Activity.SendBroadcast(mediaScanIntent);

                        audioUrlPath = Utility.CreateFilePathsForImageOrVideo.File.ToString();
                        filePath = audioUrlPath;
                    }
                    else if (requestCode == 9999)
                    {
                        audioUrlPath = filePath = Utility.CreateFilePathsForImageOrVideo.File.ToString();
                        var videoStream = this.Activity.ContentResolver.OpenAssetFileDescriptor(data.Data, "r");
                        var inputstream = videoStream.CreateInputStream();

                        FileOutputStream fileStream = new FileOutputStream(Utility.CreateFilePathsForImageOrVideo.File);

                        byte[] buffer = new byte[1024];
                        int count;
                        while ((count = inputstream.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            fileStream.Write(buffer, 0, count);
                        }
                        inputstream.Close();
                        fileStream.Close();
                    }
                    else if (requestCode == 10)
                    {
                        string galleryFileShare = data.GetStringExtra("Galleryshare");
                        if (!string.IsNullOrEmpty(galleryFileShare))
                        {
                            var galleryDetails = JsonConvert.DeserializeObject<List<CustomGalleryModel>>(galleryFileShare);
                            audioUrlPath = filePath = galleryDetails[0].VideoUrl;
                        }
                    }
                    // The extension is lower-cased before matching, so ".MP4" counts as video; a
                    // path with no listed extension is ignored.
                    if (!string.IsNullOrEmpty(filePath))
                    {
                        var extensionFile = System.IO.Path.GetExtension(filePath).ToLower();
                        // Video extensions set the type to "VIDEO", append the path to files, and
                        // retag playVideo as "playvideo" so its next tap opens the file in a
                        // viewer instead of offering record or library.
                        if (extensionFile == ".wav" || extensionFile == ".mp4" || extensionFile == ".mkv" || extensionFile == ".avi" || extensionFile == ".webm" || extensionFile == ".3gp")
                        {
                            announcementType = "VIDEO";
                            string audioTimeFromFile = Utility.GetVideoDuration(filePath, Activity);
                            // Appended after any thumbnail already at index 0, so the upload order
                            // stays image first, then media.
                            files.Add(audioUrlPath);
                            Activity.FindViewById<ImageView>(Resource.Id.playVideo).SetImageResource(Resource.Drawable.play);
                            Activity.FindViewById<ImageView>(Resource.Id.playVideo).Visibility = ViewStates.Visible;
                            Activity.FindViewById<LinearLayout>(Resource.Id.LLPlayVideoDuration).Visibility = ViewStates.Visible;
                            Activity.FindViewById<TextView>(Resource.Id.mVideoDuration).Text = string.IsNullOrEmpty(audioTimeFromFile) ? "00:00" : audioTimeFromFile;
                            Activity.FindViewById<TextView>(Resource.Id.labelVideoNameAnn).Visibility = ViewStates.Gone;
                            Activity.FindViewById<ImageView>(Resource.Id.playVideo).Tag = "playvideo";
                        }
                        else if (extensionFile == ".mp3" || extensionFile == ".3gpp" || extensionFile == ".wav")
                        {
                            announcementType = "AUDIO";
                            audioUrlPath = filePath;
                            audioDuration = Utility.GetVideoDuration(filePath, Activity);
                            files.Add(audioUrlPath);
                            Activity.FindViewById<LinearLayout>(Resource.Id.linealyVideoandAudio).Visibility = ViewStates.Visible;
                            Activity.FindViewById<LinearLayout>(Resource.Id.CompletedRecordingLL).Visibility = ViewStates.Gone;
                            // The handler is removed before it is added, so picking more than
                            // once still leaves a single playback handler.
                            Activity.FindViewById<ImageView>(Resource.Id.btnPlayAnnouncementAudio).Click -= new EventHandler(PlayRecordedViceMessage_Click);
                            Activity.FindViewById<ImageView>(Resource.Id.btnPlayAnnouncementAudio).Click += new EventHandler(PlayRecordedViceMessage_Click);
                        }
                        else if (extensionFile == ".jpg" || extensionFile == ".jpeg" || extensionFile == ".png")
                        {
                            BitmapFactory.Options options = new BitmapFactory.Options();
                            options.InJustDecodeBounds = true;
                            options.InSampleSize = 2;
                            options.InJustDecodeBounds = false;
                            // InTempStorage hands the decoder a 16 KB scratch buffer.
                            options.InTempStorage = new byte[16 * 1024];
                            thumbnailBitmap = BitmapFactory.DecodeFile(filePath, options);
                            thumbnailBitmap = Utility.RotateImageView(thumbnailBitmap, filePath);
                            announcementVideoImageBytes = Utility.GetImageBytesFromBitmap(thumbnailBitmap);
                            Activity.FindViewById<ImageView>(Resource.Id.selctImageForVideo).SetImageBitmap(thumbnailBitmap);
                            Activity.FindViewById<ImageView>(Resource.Id.selctImageForVideo).SetScaleType(ImageView.ScaleType.CenterCrop);
                            // Inserted at the front even when media was added first, so the image
                            // precedes any media already in the list and is uploaded first.
                            files.Insert(0, filePath);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error(Constants.ERROR + ":", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
            }

            /// <summary>
            /// Switches the composer between the three types. All icons are reset to their plain
            /// images, then the tapped one, identified by Tag, is highlighted, its panel shown and
            /// the other two hidden, and the Post button's Tag set so validation follows the same
            /// type. An unknown Tag leaves the icons reset and the panels unchanged.
            /// </summary>
            void ChooseAudioVideoAnnouncement_Click(object sender, EventArgs e)
            {
                try
                {
                    string type = (sender as ImageView).Tag.ToString();
                    Activity.FindViewById<ImageView>(Resource.Id.imgVideo).SetImageResource(Resource.Drawable.recordvideo);
                    Activity.FindViewById<ImageView>(Resource.Id.PlayImgOrVideo).SetImageResource(Resource.Drawable.playAnnouncement);
                    Activity.FindViewById<ImageView>(Resource.Id.imgAudio).SetImageResource(Resource.Drawable.mic);
                    switch (type.ToLower())
                    {
                        case "video":
                            Activity.FindViewById<ImageView>(Resource.Id.PlayImgOrVideo).SetImageResource(Resource.Drawable.videoimg);
                            Activity.FindViewById<ImageView>(Resource.Id.PlayImgOrVideo).SetColorFilter(Color.ParseColor("#D9195A"));
                            Activity.FindViewById<LinearLayout>(Resource.Id.LLAddVideoDetails).Visibility = ViewStates.Visible;
                            Activity.FindViewById<LinearLayout>(Resource.Id.LLAddTextForAnnouncement).Visibility = ViewStates.Gone;
                            Activity.FindViewById<LinearLayout>(Resource.Id.LLAudioDetails).Visibility = ViewStates.Gone;
                            Activity.FindViewById<Button>(Resource.Id.PostAnnouncement).Tag = "video";
                            break;
                        case "audio":
                            Activity.FindViewById<ImageView>(Resource.Id.imgAudio).SetImageResource(Resource.Drawable.recordmic);
                            Activity.FindViewById<ImageView>(Resource.Id.imgAudio).SetColorFilter(Color.ParseColor("#D9195A"));
                            Activity.FindViewById<LinearLayout>(Resource.Id.LLAddVideoDetails).Visibility = ViewStates.Gone;
                            Activity.FindViewById<LinearLayout>(Resource.Id.LLAddTextForAnnouncement).Visibility = ViewStates.Visible;
                            Activity.FindViewById<LinearLayout>(Resource.Id.LLAudioDetails).Visibility = ViewStates.Gone;
                            Activity.FindViewById<Button>(Resource.Id.PostAnnouncement).Tag = "audio";
                            break;
                        case "text":
                            Activity.FindViewById<LinearLayout>(Resource.Id.LLAudioDetails).Visibility = ViewStates.Visible;
                            Activity.FindViewById<LinearLayout>(Resource.Id.LLAddTextForAnnouncement).Visibility = ViewStates.Gone;
                            Activity.FindViewById<LinearLayout>(Resource.Id.LLAddVideoDetails).Visibility = ViewStates.Gone;
                            Activity.FindViewById<ImageView>(Resource.Id.imgVideo).SetImageResource(Resource.Drawable.TextImg);
                            Activity.FindViewById<ImageView>(Resource.Id.imgVideo).SetColorFilter(Color.ParseColor("#D9195A"));
                            Activity.FindViewById<Button>(Resource.Id.PostAnnouncement).Tag = "text";
                            break;
                    }
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error(Constants.ERROR + ":", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
            }

            /// <summary>
            /// Opens the source menu for the tapped control. "playvideo" skips the menu and hands
            /// audioUrlPath to any app that views video; "video" offers recording or the library;
            /// "audio" offers recording or cancel. Any other Tag produces an empty menu. The tapped
            /// option is handled by ListSortClicked.
            /// </summary>
            void ChooseAudioFileFromSource_Click(object sender, EventArgs e)
            {
                try
                {
                    AlertDialog.Builder builder = new AlertDialog.Builder(Activity);
                    List<string> list = new List<string>();
                    string type = (sender as ImageView).Tag.ToString();
                    switch (type.ToLower())
                    {
                        case "playvideo":
                            Intent intent = new Intent(Intent.ActionView);
                            intent.SetDataAndType(Uri.Parse(audioUrlPath), "video/*");
                            StartActivity(Intent.CreateChooser(intent, "Complete action using"));
                            return;
                        case "video":
                            list = new List<string> { "Record Video", "Video Library" };
                            break;
                        case "audio":
                            list = new List<string> { "Record Audio", "Cancel" };
                            break;
                    }
                    announceMentOptionAdapter = new AnnouncementOptionDataAdapter(Activity, list, "sorting");
                    ListView modeList = new ListView(Activity);
                    modeList.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                    modeList.Adapter = announceMentOptionAdapter;
                    // Item 0 is shown as checked, but the callback fires only on a tap, so nothing
                    // starts until the user picks an option.
                    builder.SetSingleChoiceItems(announceMentOptionAdapter, 0, ListSortClicked);
                    builder.Create();
                    builder.Show();
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
            }

            /// <summary>
            /// Tapping the thumbnail calls SelectProfilePicture with null; a .jpg, .jpeg or .png
            /// path that comes back into OnActivityResult is turned into the thumbnail there.
            /// </summary>
            void File_BrowseClick(object sender, EventArgs e)
            {
                try
                {
                    SelectProfilePicture(null);
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Debug(Constants.LANTATOR, ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
            }

            /// <summary>
            /// Opens the group filter for result 10021. It refuses while offline, passes the
            /// current selection as JSON so the filter can show it, and clears the filter's static
            /// lists and hierarchy flag first, because OnActivityResult applies whatever
            /// SelectedGroupsList holds on return.
            /// </summary>
            void AddSelectOrTeam_Click(object sender, EventArgs e)
            {
                try
                {
                    StartingActivity = this.Activity;
                    if (!Utility.ISNETWORKAVAILABLE)
                    {
                        Toast.MakeText(Activity, Constants.YouCouldnTSelectGroup, ToastLength.Long).Show();
                        return;
                    }

                    var intent = new Intent(this.Activity, typeof(GroupsFilterActivity));
                    if (allGroupsDataAdapter != null && allGroupsDataAdapter.UserSelectedGroupsList.Count > 0)
                        intent.PutExtra(Constants.GroupsData, JsonConvert.SerializeObject(allGroupsDataAdapter.UserSelectedGroupsList));
                    // cleared as AddVideoActivity does, so no selection from an earlier visit applies
                    GroupsFilterActivity.FilterGroupsMainActivity.TempGroupsList = null;
                    GroupsFilterActivity.FilterGroupsMainActivity.SelectedGroupsList = null;
                    GroupsFilterActivity.FilterGroupsMainActivity.IsEntireHierarchy = false;
                    intent.PutExtra(Constants.ShowSelectionInGroups, Constants.ShowSelectionInGroups);
                    // SingleTop stops a second instance of the filter screen from being stacked
                    // when it is already on top.
                    intent.SetFlags(ActivityFlags.SingleTop);
                    StartActivityForResult(intent, 10021);
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error(Constants.ERROR + ":", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
            }
            /// <summary>
            /// Asks before clearing every selected group. Yes hides the delete button and gives the
            /// adapter a new empty list, No only closes the dialog; nothing changes until the
            /// dialog reports a result.
            /// </summary>
            void DeleteSelectedGroups_Click(object sender, EventArgs e)
            {
                try
                {
                    Alert dialog1 = new Alert(this.Activity, AlertType.INFO, string.Empty, "do want delete all groups?", "Yes", "No", true);
                    dialog1.Click += delegate (object o, EventArgs e3)
                    {
                        AlertResult result = (AlertResult)o;
                        if (result == AlertResult.POSITIVE)
                        {
                            Activity.FindViewById<LinearLayout>(Resource.Id.deleteGroup).Visibility = ViewStates.Gone;
                            allGroupsDataAdapter.UserSelectedGroupsList = new List<Project9Entities.Entities.Groups>();
                            dialog1.Dismiss();
                            allGroupsDataAdapter.NotifyDataSetChanged();
                        }
                        else
                        {
                            dialog1.Dismiss();
                        }
                    };
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error(Constants.ERROR + ":", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
            }
            /// <summary>
            /// Runs the chosen option by its lower-cased label. Record audio starts capture at
            /// once, shows the stop control and detaches the mic icon's handler so the menu cannot
            /// reopen mid-recording; Delete_Record_Click attaches it again. "cancel" matches no
            /// case. The finally block dismisses the dialog on every path, including the early
            /// return.
            /// </summary>
            private void ListSortClicked(object sender, DialogClickEventArgs e)
            {
                try
                {
                    // GetItem returns the label at the tapped index; these cases must match the
                    // labels built in ChooseAudioFileFromSource_Click, so renaming one there needs
                    // the same change here.
                    var itemSelected = announceMentOptionAdapter.GetItem(e.Which);
                    switch (itemSelected.ToString().ToLower())
                    {
                        case "record audio":
                            {

                                Activity.FindViewById<TextView>(Resource.Id.mesageVoiceRec).Text = "Recording Announcement...";
                                Activity.FindViewById<ImageView>(Resource.Id.MRecordVoiceMessage).SetColorFilter(Color.ParseColor("#d40025"));
                                RecordVoiceMessage();
                                Activity.FindViewById<LinearLayout>(Resource.Id.CompletedRecordingLL).Visibility = ViewStates.Visible;
                                announcementType = "audio";
                                Activity.FindViewById<ImageView>(Resource.Id.MRecordVoiceMessage).Click -= ChooseAudioFileFromSource_Click;
                            }
                            break;
                        case "record video":
                            {
                                CaptureVideo();
                                announcementType = "video";
                            }
                            break;
                        case "video library":
                            {
                                announcementType = "video";
                                PickFile("video");
                            }
                            break;
                    }
                    return;
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error(Constants.LANTATOR, ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
                finally
                {
                    (sender as AlertDialog).Dismiss();
                }
            }

            private void PickFile(string fileType)
            {
                try
                {
                    Intent intent = new Intent(Intent.ActionGetContent);
                    if (fileType.Equals("video"))
                    {
                        intent = new Intent(this.Activity, typeof(VideoLibraryActivity));
                        StartActivityForResult(intent, 10);
                        return;
                    }
                    intent.SetType("audio/*");
                    StartActivityForResult(intent, 0);
                }
                catch (Java.Lang.Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
            }

            /// <summary>
            /// Points the shared capture file at a new unique name, a GUID plus "_temp.mp4", in the
            /// shared directory before launching the camera, because OnActivityResult code 3 reads
            /// that same file back to find the recording. On any exception it calls
            /// Utility.MarshmollPermisstions instead of launching.
            /// </summary>
            private void CaptureVideo()
            {
                try
                {
                    Intent intent = new Intent(MediaStore.ActionVideoCapture);
                    Utility.CreateFilePathsForImageOrVideo.File = new Java.IO.File(Utility.CreateFilePathsForImageOrVideo.Dir, Guid.NewGuid() + "_temp.mp4");
                    Android.Net.Uri outPutFile = Android.Net.Uri.FromFile(Utility.CreateFilePathsForImageOrVideo.File);
                    intent.PutExtra(MediaStore.ExtraOutput, outPutFile);
                    // ExtraOutput names the file the camera should write; the result code 3 branch
                    // reads that path from the shared file, not any returned data.
                    intent.PutExtra("return-data", true);
                    StartActivityForResult(intent, 3);
                }
                catch (Exception)
                {
                    Utility.MarshmollPermisstions(Activity);
                }
            }
            /// <summary>
            /// Fills the form from the edited announcement: its title goes into the
            /// text-announcement box, and its GroupInfo JSON is turned back into Groups entries
            /// with name, Guid id and IsHierarchy stored as F1, bound to a new adapter. A malformed
            /// group id makes the Guid constructor throw, which is logged and reported, leaving the
            /// earlier adapter in place.
            /// </summary>
            private void PopulateAnnouncementDataFroEdit()
            {
                try
                {
                    ((TextView)(Activity.FindViewById<EditText>(Resource.Id.titleAnnoucement))).Text = activity2PersonClientModel.RelevantDataTitle;
                    if (activity2PersonClientModel != null && !string.IsNullOrEmpty(activity2PersonClientModel.GroupInfo))
                    {
                        var groupinformation = JsonConvert.DeserializeObject<List<GroupInfo2Model>>(activity2PersonClientModel.GroupInfo);
                        if (groupinformation != null && groupinformation.Count > 0)
                        {
                            List<Project9Entities.Entities.Groups> groupsData = new List<Project9Entities.Entities.Groups>();
                            foreach (var item in groupinformation)
                            {
                                Project9Entities.Entities.Groups group = new Project9Entities.Entities.Groups();
                                group.Name = item.GroupName;
                                group.Id = new Guid(item.GroupId);
                                group.F1 = item.IsHierarchy.ToString();
                                groupsData.Add(group);
                            }
                            var listViewGroups = Activity.FindViewById<ListView>(Resource.Id.AddGroups);
                            allGroupsDataAdapter = new AllGroupsDataAdapter(this.Activity as BaseActivity, groupsData);
                            listViewGroups.Adapter = allGroupsDataAdapter;
                            Activity.FindViewById<LinearLayout>(Resource.Id.deleteGroup).Visibility = ViewStates.Visible;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error(Constants.ERROR + ":", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
            }
            /// <summary>
            /// Validates and sends. A group must be selected first; then the Post Tag picks which
            /// title box is required, with video also needing a thumbnail. Selected groups become
            /// GroupInfo2Model entries and the creator comes from stored preferences. Text posts go
            /// straight to CreateOrUpdateAnnouncement, carrying the edited Id so the server updates
            /// rather than creates; other types upload their files first through SendAnnouncement.
            /// </summary>
            private void SendAnnouncement_Click(object sender, EventArgs e)
            {
                try
                {
                    string announceTypeValidating = (sender as Button).Tag.ToString();

                    ActivityHelperModel activityHelper = new ActivityHelperModel();
                    activityHelper.Activity = new Activity2Person();

                    // A null adapter, a null list or an empty list all stop here with a toast,
                    // before any title check or progress dialog.
                    if (allGroupsDataAdapter == null || allGroupsDataAdapter.UserSelectedGroupsList == null || allGroupsDataAdapter.UserSelectedGroupsList.Count <= 0)
                    {
                        Toast.MakeText(Activity, "Please select group", ToastLength.Long).Show();
                        return;
                    }

                    switch (announceTypeValidating.ToLower())
                    {
                        case "video":
                            {
                                if (string.IsNullOrEmpty(Activity.FindViewById<EditText>(Resource.Id.titleVideoAnnoucement).Text))
                                {
                                    Toast.MakeText(Activity, Constants.PleaseenterVideoAnnouncementTitle, ToastLength.Long).Show();
                                    return;
                                }
                                else if (announcementVideoImageBytes == null)
                                {
                                    Toast.MakeText(Activity, "Please select image for video", ToastLength.Long).Show();
                                    return;
                                }
                                activityHelper.Activity.RelevantDataTitle = Activity.FindViewById<EditText>(Resource.Id.titleVideoAnnoucement).Text;
                            }
                            break;
                        case "audio":
                            {
                                if (string.IsNullOrEmpty(Activity.FindViewById<EditText>(Resource.Id.titleAudioAnnoucement).Text))
                                {
                                    Toast.MakeText(Activity, Constants.PleaseenterAnnouncementtitle, ToastLength.Long).Show();
                                    return;
                                }
                                activityHelper.Activity.RelevantDataTitle = Activity.FindViewById<EditText>(Resource.Id.titleAudioAnnoucement).Text;
                            }
                            break;
                        case "text":
                            {
                                announcementType = "text";
                                if (string.IsNullOrEmpty(Activity.FindViewById<EditText>(Resource.Id.titleAnnoucement).Text))
                                {
                                    Toast.MakeText(Activity, Constants.PleaseenterTextAnnouncement, ToastLength.Long).Show();
                                    return;
                                }
                                activityHelper.Activity.RelevantDataTitle = Activity.FindViewById<EditText>(Resource.Id.titleAnnoucement).Text;
                            }
                            break;
                    }
                    List<GroupInfo2Model> groupsData = new List<GroupInfo2Model>();
                    foreach (var item in allGroupsDataAdapter.UserSelectedGroupsList)
                    {
                        // A group is sent as a hierarchy only when its F6 is exactly "HIERARCHY";
                        // any other value, including null, sends false.
                        var groupInfoData = new GroupInfo2Model
                        {
                            GroupId = item.Id.ToString(),
                            IsHierarchy = (!string.IsNullOrEmpty(item.F6) && item.F6.Equals("HIERARCHY")) ? true : false,
                            GroupName = item.Name
                        };
                        groupsData.Add(groupInfoData);
                    }

                    // Shown before the send starts; the response, error and refusal paths each
                    // dismiss it.
                    Utility.ShowProgressDialogWithOutHeader(Activity, Constants.SAVING, string.Empty);
                    activityHelper.Activity.GroupInfo = groupsData;
                    // The stored user id is parsed as a Guid; a value that is not one throws
                    // FormatException, which the outer catch reports.
                    activityHelper.Activity.CreatedByPersonId = new Guid(Utility.GetUserPreference(Constants.UserUniqueId));
                    activityHelper.Activity.CreatedByPersonName = Utility.GetUserPreference(Constants.UserName);
                    // Every post from this screen carries the AnnouncementPublished action type,
                    // for creates and updates alike.
                    activityHelper.Activity.ActionType = ActivityType.AnnouncementPublished.ToString();
                    if (announceTypeValidating.ToLower().Equals("text"))
                    {
                        if (activity2PersonClientModel != null)
                        {
                            activityHelper.Activity.Id = activity2PersonClientModel.Id;
                        }
                        // Set explicitly, whatever announcementType holds, so switching to the
                        // text type after picking media still posts as text.
                        activityHelper.Activity.Type = "text";
                        CreateOrUpdateAnnouncement(activityHelper);
                    }
                    else
                    {
                        // Media posts send the announcementType field rather than the button Tag,
                        // so the recorded or picked kind decides the server type.
                        activityHelper.Activity.Type = announcementType;
                        SendAnnouncement(activityHelper);
                    }
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error(Constants.ERROR + ":", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
            }
            /// <summary>
            /// Uploads media on a pool thread, then continues on the UI thread. The first one or
            /// two paths in files go into one multipart body, both under the part name "file". With
            /// no files, an audio post is refused with a toast and the progress closed, while any
            /// other type becomes "text" and continues. Typed exceptions are reported on the UI
            /// thread with the progress dialog dismissed.
            /// </summary>
            private void SendAnnouncement(ActivityHelperModel mymodel)
            {
                try
                {
                    if (mymodel == null)
                        return;

                    // Created on the calling thread and filled on the pool thread; it reaches the
                    // upload only after every part has been added.
                    MultipartFormDataContent content = new MultipartFormDataContent();
                    ThreadPool.QueueUserWorkItem(f =>
                    {
                        try
                        {
                            int count = 1;
                            if (files.Count > 0)
                            {
                                // Opened with FileMode.Open, so a path that no longer exists
                                // throws FileNotFoundException into the general catch, which shows
                                // the global error.
                                filestream = new FileStream(files[0], FileMode.Open);
                                var fileName = System.IO.Path.GetFileName(filestream.Name);
                                content.Add(new StreamContent(filestream), "file", fileName);
                                if (files.Count > 1)
                                {
                                    filestream1 = new FileStream(files[1], FileMode.Open);
                                    var fileName1 = System.IO.Path.GetFileName(files[1]);
                                    content.Add(new StreamContent(filestream1), "file", fileName1);
                                }
                            }
                            else
                            {
                                if (mymodel.Activity.Type == "audio")
                                {
                                    Activity.RunOnUiThread(() =>
                                    {
                                        Toast.MakeText(Activity, "please record/stop audio", ToastLength.Long).Show();
                                    });
                                    Utility.DismissProgressDialogWithOutHeader();
                                    return;
                                }
                                else
                                {
                                    mymodel.Activity.Type = "text";
                                }
                            }
                            // Blocks this pool thread until the upload returns. The result list is
                            // assigned on the UI thread before CreateOrUpdateAnnouncement runs, so
                            // the response handler sees it; a null or empty result leaves
                            // SavedFilesDetails as it was.
                            var resultServer = CommunicationEngine.SaveMultMediaFile(Constants.Announcement, mymodel.Activity.Type, content);
                            Activity.RunOnUiThread(() =>
                            {
                                if (resultServer != null && resultServer.Count > 0)
                                {
                                    SavedFilesDetails = resultServer;
                                }
                                // Runs on the UI thread but queues its own pool work, so the
                                // socket call does not block the UI.
                                CreateOrUpdateAnnouncement(mymodel);
                                Utility.DismissProgressDialogWithOutHeader();
                            });
                            CloseFileStream();
                            count++;
                        }
                        catch (ForbiddenException forbEx)
                        {
                            CloseFileStream();
                            Activity.RunOnUiThread(() =>
                            {
                                Utility.DismissProgressDialogWithOutHeader();
                                Utility.ShowForbiddenException(Activity);
                                ExceptionHandler.Instance.HandleException(forbEx, this.Activity);
                            });
                        }
                        catch (TokenException tokenException)
                        {
                            CloseFileStream();
                            Activity.RunOnUiThread(() =>
                            {
                                Utility.DismissProgressDialogWithOutHeader();
                                Utility.ShowInvalidTokenException(Activity);
                                ExceptionHandler.Instance.HandleException(tokenException, this.Activity);
                            });
                        }
                        catch (TaskCanceledException taskCanseledException)
                        {
                            CloseFileStream();
                            Activity.RunOnUiThread(() =>
                            {
                                ExceptionHandler.Instance.HandleException(taskCanseledException, this.Activity);
                                Android.Util.Log.Debug(Constants.FILE_SENDING_CANCELLED, taskCanseledException.Message);
                                Utility.DismissProgressDialogWithOutHeader();
                            });
                        }
                        catch (ConnectivityException ce)
                        {
                            CloseFileStream();
                            Activity.RunOnUiThread(() =>
                            {
                                ExceptionHandler.Instance.HandleException(ce, this.Activity);
                                Toast.MakeText(Activity, ce.Message, ToastLength.Short).Show();
                                Utility.DismissProgressDialogWithOutHeader();
                            });
                        }
                        catch (BadRequestException ex)
                        {
                            Activity.RunOnUiThread(() =>
                            {
                                Utility.DismissProgressDialogWithOutHeader();

                                Toast.MakeText(Activity, Constants.BadInvalidRequestServerPleaseCheckAlltheparameters, ToastLength.Long).Show();
                                ExceptionHandler.Instance.HandleException(ex, this.Activity);
                            });
                        }
                        catch (Exception ex)
                        {
                            CloseFileStream();
                            Activity.RunOnUiThread(() =>
                            {
                                ExceptionHandler.Instance.HandleException(ex, this.Activity);
                                Utility.DismissProgressDialogWithOutHeader();
                                Utility.ShowGlobalException(Activity);
                            });
                        }
                    });
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                    Utility.DismissProgressDialogWithOutHeader();
                }
            }
            /// <summary>
            /// Closes whichever upload streams were opened; filestream1 stays null when only one
            /// file was uploaded.
            /// </summary>
            private void CloseFileStream()
            {
                try
                {
                    if (filestream != null)
                    {
                        filestream.Close();
                    }
                    if (filestream1 != null)
                    {
                        filestream1.Close();
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                    Utility.DismissProgressDialogWithOutHeader();
                }
            }
            private void DeleteTempFile()
            {
                try
                {
                    Java.IO.File file = new Java.IO.File(GetTempAudioFilename());
                    file.Delete();
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
            }
            /// <summary>
            /// Sends the announcement through the shared socket connection from a pool thread. The
            /// response handler is removed then added so repeated sends never stack duplicates, the
            /// async call is started, and the error-or-close handler is hooked the same way.
            /// Whichever of the two handlers fires first detaches both, so each send ends with one
            /// outcome.
            /// </summary>
            private void CreateOrUpdateAnnouncement(ActivityHelperModel mymodel)
            {
                try
                {
                    if (mymodel == null)
                        return;

                    ThreadPool.QueueUserWorkItem(f =>
                    {
                        #region handling only server response
                        try
                        {

                            Project9Android.Util.VALSAVANSocketManager.OnCreateOrUpdateAnnouncementResponse -= CreateOrUpdateAnnouncementResponse;
                            Project9Android.Util.VALSAVANSocketManager.OnCreateOrUpdateAnnouncementResponse += CreateOrUpdateAnnouncementResponse;
                            Project9Android.Util.Utility.MainConnection.CreateOrUpdateAnnouncementAsync(mymodel);
                            //If error occured while sending announcement, you have to close progress and show error
                            Project9Android.Util.Utility.MainConnection.OnErrorOrCloseResponse -= TextAnnouncementErrorOrCloseResponse;
                            Project9Android.Util.Utility.MainConnection.OnErrorOrCloseResponse += TextAnnouncementErrorOrCloseResponse;
                        }
                        catch (Exception exBL)
                        {
                            ExceptionHandler.Instance.HandleException(exBL, this.Activity);
                        }
                        #endregion

                    });
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
            }

            /// <summary>
            /// Handles the server's reply. Both handlers are detached first so the close handler
            /// cannot also fire for this send. On the UI thread, a new announcement gets its local
            /// path and uploaded URLs and is inserted into SQLite and at the top of the home wall;
            /// an edit keeps F4 and F9 from the old model and replaces its wall entry in place. The
            /// wall is flagged as updated and the screen closed.
            /// </summary>
            private void CreateOrUpdateAnnouncementResponse(Exception serverEx, ClientResponseHelper responseData, Project9Entities.Entities.Message e)
            {
                try
                {
                    Project9Android.Util.VALSAVANSocketManager.OnCreateOrUpdateAnnouncementResponse -= CreateOrUpdateAnnouncementResponse;
                    Project9Android.Util.Utility.MainConnection.OnErrorOrCloseResponse -= TextAnnouncementErrorOrCloseResponse;

                    if (serverEx != null)
                    {
                        // Rethrown so the typed catch blocks below turn the server's error into
                        // the matching message.
                        throw serverEx;
                    }

                    Activity.RunOnUiThread(() =>
                    {
                        try
                        {
                            Utility.DismissProgressDialogWithOutHeader();
                            // A null responseData with no exception only dismisses the progress
                            // dialog and leaves the screen open.
                            if (responseData != null)
                            {
                                if (activity2PersonClientModel == null)
                                {
                                    if (responseData.Activity.Type != "text")
                                    {
                                        // F3 takes the first local path, which is the thumbnail
                                        // when one was picked because images are inserted at index
                                        // 0; ImageURL and URL take the first and second uploaded
                                        // paths in that same order.
                                        responseData.Activity.F3 = files[0];
                                        if (SavedFilesDetails != null && SavedFilesDetails.Count > 0)
                                        {
                                            responseData.Activity.ImageURL = SavedFilesDetails[0].Path;
                                            if (SavedFilesDetails != null && SavedFilesDetails.Count > 1)
                                            {
                                                responseData.Activity.URL = SavedFilesDetails[1].Path;
                                            }
                                        }
                                    }
                                    Toast.MakeText(Activity, Constants.YourAnnouncementsentSuccessfully, ToastLength.Long).Show();
                                    SQLiteDB.Instance.InsertActivity2PersonClient(responseData);
                                    HomeFragment.HomeWallActivity2PersonsData.Insert(0, responseData.Activity);
                                }
                                else
                                {
                                    Toast.MakeText(Activity, Constants.YourAnnouncementupdatedsuccessfully, ToastLength.Long).Show();
                                    responseData.Activity.F4 = activity2PersonClientModel.F4;
                                    responseData.Activity.F9 = activity2PersonClientModel.F9;
                                    // Finds the edited entry by Id; if the wall no longer holds it
                                    // the index is -1 and the wall is left alone, but the database
                                    // row is still replaced.
                                    int index = HomeFragment.HomeWallActivity2PersonsData.FindIndex(
                                   x => x.Id == responseData.Activity.Id);
                                    if (index >= 0)
                                    {
                                        HomeFragment.HomeWallActivity2PersonsData.RemoveAt(index);
                                        HomeFragment.HomeWallActivity2PersonsData.Insert(index, responseData.Activity);
                                    }

                                    SQLiteDB.Instance.DeleteAndInsertActivity2PersonClient(new List<Activity2PersonClientModel> { responseData.Activity });
                                }

                                HomeFragment.MainWallsFragment.IsUpdatedWall = true;
                                Activity.Finish();
                            }
                        }
                        catch (Exception ex)
                        {
                            Utility.DismissProgressDialogWithOutHeader();
                            ExceptionHandler.Instance.HandleException(ex, this.Activity);
                        }
                    });
                }
                catch (InternalCommunicationException internalCommunicationEx)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        Utility.ShowDebugMessage(internalCommunicationEx.Message, this.Activity);
                    });
                }
                catch (ConnectivityException connectEx)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        Utility.ShowDebugMessage(connectEx.Message, this.Activity);
                    });

                }
                catch (NoDataFoundException)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        Utility.ShowDebugMessage(Constants.ThisItemHasBeenDeletedYoucan, this.Activity);
                    });
                }
                catch (BadRequestException badRequest)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        Utility.ShowDebugMessage(badRequest.Message, this.Activity);
                    });
                }
                catch (InvalidUserException)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        Utility.ShowInvalidUserException(this.Activity);
                    });
                }
                catch (TokenException)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        Utility.ShowDebugMessage(Constants.InvalidToken, this.Activity);
                    });
                }
                catch (ForbiddenException)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        Utility.ShowDebugMessage("Forbidden Exception.", this.Activity);
                    });
                }
                catch (Exception ex)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        ExceptionHandler.Instance.HandleException(ex, this.Activity);
                        Utility.ShowDebugMessage(ex.Message, this.Activity);
                    });
                }
            }
            /// <summary>
            /// Runs when the connection reports an error or closes before a response arrives. It
            /// detaches both handlers so a late response is ignored, then on the UI thread
            /// dismisses the progress dialog and asks the user to try again. The error type is not
            /// inspected.
            /// </summary>
            private void TextAnnouncementErrorOrCloseResponse(ErrorType type)
            {
                try
                {
                    Project9Android.Util.VALSAVANSocketManager.OnCreateOrUpdateAnnouncementResponse -= CreateOrUpdateAnnouncementResponse;
                    Project9Android.Util.Utility.MainConnection.OnErrorOrCloseResponse -= TextAnnouncementErrorOrCloseResponse;
                    Activity.RunOnUiThread(() =>
                    {
                        try
                        {
                            Utility.DismissProgressDialogWithOutHeader();
                            Utility.ShowDebugMessage("Unable to publish the text announcement. Please try again later.", this.Activity);
                        }
                        catch (Exception ex)
                        {
                            ExceptionHandler.Instance.HandleException(ex, this.Activity);
                        }
                    });
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
            }
            /// <summary>
            /// Removes the audio attachment after confirmation. Playback is stopped and released
            /// first, and the removal is refused while offline. On OK the playback and stop
            /// controls are hidden, the mic icon gets back the menu handler detached when recording
            /// began and its label is reset, and files is cleared entirely, which also drops any
            /// thumbnail path at its front.
            /// </summary>
            protected void Delete_Record_Click(object sender, EventArgs e)
            {
                try
                {
                    StopPlaying();
                    if (!Utility.ISNETWORKAVAILABLE)
                    {
                        Toast.MakeText(this.Activity, "You will remove only when you connect to server.", ToastLength.Long).Show();
                        return;
                    }
                    // The sender of the Alert's Click event is cast to AlertResult to tell OK from
                    // cancel; the dialog is dismissed before the choice is acted on.
                    Alert dialog = new Alert(this.Activity, AlertType.ERROR, string.Empty, Constants.Areyousureyouwanttoremove, "ok", "cancel", true);
                    dialog.Click += (o, e1) =>
                    {
                        try
                        {
                            dialog.Dismiss();
                            AlertResult result = (AlertResult)o;
                            if (result == AlertResult.POSITIVE)
                            {
                                Activity.FindViewById<LinearLayout>(Resource.Id.CompletedRecordingLL).Visibility = ViewStates.Gone;
                                Activity.FindViewById<LinearLayout>(Resource.Id.linealyVideoandAudio).Visibility = ViewStates.Gone;
                                Activity.FindViewById<ImageView>(Resource.Id.MRecordVoiceMessage).Click += ChooseAudioFileFromSource_Click;
                                Activity.FindViewById<TextView>(Resource.Id.mesageVoiceRec).Text = "Record/Pick Audio";
                                if (files != null)
                                {
                                    files.Clear();
                                }

                            }
                        }
                        catch (Exception ex)
                        {
                            Android.Util.Log.Error(Constants.ERROR + ":", ex.Message);
                            ExceptionHandler.Instance.HandleException(ex, this.Activity);
                        }
                    };
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error(Constants.ERROR + ":", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
            }
            /// <summary>
            /// Removes the video attachment after confirmation; while offline the no-network dialog
            /// is shown instead. On OK the video panels are hidden and playVideo's Tag returns to
            /// "video", so its next tap offers recording or the library again instead of opening
            /// the old file. files is cleared entirely.
            /// </summary>
            protected void Delete_VideoRecord_Click(object sender, EventArgs e)
            {
                try
                {
                    StopPlaying();
                    if (!Utility.ISNETWORKAVAILABLE)
                    {
                        Utility.ShowNoNetWorkDialog(this.Activity);
                        return;
                    }
                    Alert dialog = new Alert(this.Activity, AlertType.ERROR, string.Empty, Constants.Areyousureyouwanttoremove, "ok", "cancel", true);
                    dialog.Click += (o, e1) =>
                    {
                        try
                        {
                            dialog.Dismiss();
                            AlertResult result = (AlertResult)o;
                            if (result == AlertResult.POSITIVE)
                            {
                                Activity.FindViewById<LinearLayout>(Resource.Id.deleteVideoRec).Visibility = ViewStates.Gone;
                                Activity.FindViewById<LinearLayout>(Resource.Id.LLVideoDetails).Visibility = ViewStates.Gone;
                                Activity.FindViewById<ImageView>(Resource.Id.playVideo).Tag = "video";
                                Activity.FindViewById<TextView>(Resource.Id.labelVideoNameAnn).Visibility = ViewStates.Visible;
                                Activity.FindViewById<ImageView>(Resource.Id.playVideo).SetImageResource(Resource.Drawable.addVideo);
                                Activity.FindViewById<LinearLayout>(Resource.Id.LLPlayVideoDuration).Visibility = ViewStates.Gone;
                                if (files != null)
                                {
                                    files.Clear();
                                }

                            }
                        }
                        catch (Exception ex)
                        {
                            Android.Util.Log.Error(Constants.ERROR + ":", ex.Message);
                            ExceptionHandler.Instance.HandleException(ex, this.Activity);
                        }
                    };
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error(Constants.ERROR + ":", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
            }

            /// <summary>
            /// Stops and releases the player and drops the reference, so the next play tap builds a
            /// new MediaPlayer; it does nothing when no player exists.
            /// </summary>
            private void StopPlaying()
            {
                try
                {
                    if (mediaPlayer != null)
                    {
                        mediaPlayer.Stop();
                        mediaPlayer.Release();
                        mediaPlayer = null;
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
            }

            /// <summary>
            /// Ends a recording. The loop flag is cleared before the recorder is stopped and
            /// released so the writer thread leaves its loop, then CopyWaveFile wraps the raw temp
            /// capture into the fixed WAV file. Offline it stops after the copy, so the WAV exists
            /// but is not added to files. Otherwise the timer is reset and stopped, the WAV path
            /// and duration are stored, and the playback panel replaces the stop control.
            /// </summary>
            protected void CompletedRecordingAudio_Click(object sender, EventArgs e)
            {
                try
                {
                    if (audioRecorder != null)
                    {
                        isRecording = false;
                        // The recorder is stopped only when its State has the numeric value 1; it
                        // is released and dropped either way.
                        int i = (int)audioRecorder.State;
                        if (i == 1)
                        {
                            audioRecorder.Stop();
                        }

                        audioRecorder.Release();
                        audioRecorder = null;
                    }
                    CopyWaveFile(GetTempAudioFilename(), GetFilename());
                    if (!Utility.ISNETWORKAVAILABLE)
                    {
                        Utility.ShowNoNetWorkDialog(Activity);
                        return;
                    }
                    isRecording = false;
                    Activity.FindViewById<ImageView>(Resource.Id.MRecordVoiceMessage).SetColorFilter(Color.ParseColor("#ffffff"));
                    TextView timerTextView = Activity.FindViewById<TextView>(Resource.Id.avoiceMessageRecordingTimer);
                    timerTextView.Text = "00:00";
                    recordAudioTimer.Stop();
                    audioUrlPath = GetFilename();
                    // Appended, so a thumbnail picked afterwards is still inserted ahead of it.
                    files.Add(audioUrlPath);
                    audioDuration = Utility.GetVideoDuration(audioUrlPath, Activity);
                    Activity.FindViewById<LinearLayout>(Resource.Id.linealyVideoandAudio).Visibility = ViewStates.Visible;
                    Activity.FindViewById<LinearLayout>(Resource.Id.CompletedRecordingLL).Visibility = ViewStates.Gone;
                    Activity.FindViewById<ImageView>(Resource.Id.btnPlayAnnouncementAudio).Click -= new EventHandler(PlayRecordedViceMessage_Click);
                    Activity.FindViewById<ImageView>(Resource.Id.btnPlayAnnouncementAudio).Click += new EventHandler(PlayRecordedViceMessage_Click);
                    Activity.FindViewById<TextView>(Resource.Id.maxDurationAudio).Text = audioDuration;
                    Activity.FindViewById<TextView>(Resource.Id.mesageVoiceRec).Text = Constants.Recorded;
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
            }
            /// <summary>
            /// Every finished recording goes to the same file name in the AudioRecorder folder
            /// under external storage, creating the folder when absent, so a new recording
            /// overwrites the previous one.
            /// </summary>
            private string GetFilename()
            {
                Java.IO.File folder = null;
                try
                {
                    string filepath = Android.OS.Environment.ExternalStorageDirectory.Path;
                    folder = new Java.IO.File(filepath, audioRecorderFolder);
                    if (!folder.Exists())
                    {
                        folder.Mkdirs();
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
                return folder.AbsolutePath + "/LANTATOR" + audioRecorderFileExtWav;
            }

            /// <summary>
            /// Toggles playback. If the player is running it stops the timer, stops and resets the
            /// player, restores the play icon and zeroes progress. Otherwise it loads the file at
            /// GetFilename, prepares synchronously, starts, sets the seek bar maximum to the
            /// duration in milliseconds, and starts a 100 ms timer that drives HandleAudioPlay.
            /// </summary>
            void PlayRecordedViceMessage_Click(object sender, EventArgs e)
            {
                try
                {
                    Activity.FindViewById<ImageView>(Resource.Id.btnPlayAnnouncementAudio).SetImageResource(Resource.Drawable.pauseNew);
                    if (mediaPlayer == null)
                    {
                        // The player persists between taps and is discarded only by StopPlaying,
                        // which the delete handlers call.
                        mediaPlayer = new MediaPlayer();
                    }
                    audioUrlPath = GetFilename();
                    audioDuration = Utility.GetVideoDuration(audioUrlPath, Activity);
                    if (mediaPlayer.IsPlaying)
                    {
                        if (playAudioTimer != null)
                        {
                            playAudioTimer.Stop();
                        }
                        // Stop is called before Reset, so the player ends idle and ready for a
                        // new data source.
                        mediaPlayer.Stop();
                        mediaPlayer.Reset();
                        Activity.FindViewById<ImageView>(Resource.Id.btnPlayAnnouncementAudio).SetImageResource(Resource.Drawable.playBTN);
                        progressCount = 0;
                        return;
                    }
                    if (mediaPlayer.IsPlaying)
                    {
                        if (playAudioTimer != null)
                        {
                            playAudioTimer.AutoReset = true;
                            playAudioTimer.Stop();
                        }
                        Activity.FindViewById<TextView>(Resource.Id.maxDurationAudio).Text = audioDuration;
                        progressCount = 0;
                    }
                    // SetDataSource needs an idle player, which a new instance is and a
                    // stopped-then-reset one returns to.
                    mediaPlayer.SetDataSource(audioUrlPath);
                    mediaPlayer.Prepare();
                    mediaPlayer.Start();
                    int totalDurationInMs = mediaPlayer.Duration;
                    // The maximum is in milliseconds, matching the 100 ms steps of progressCount.
                    Activity.FindViewById<SeekBar>(Resource.Id.mAudioProgress).Max = totalDurationInMs;
                    // A new timer is made for each play; the lambda captures this play's length in
                    // milliseconds and its formatted duration so the tick handler can restore them
                    // when the clip ends.
                    playAudioTimer = new System.Timers.Timer();
                    playAudioTimer.Interval = 100;
                    playAudioTimer.AutoReset = true;
                    playAudioTimer.Elapsed += (s, value) => { HandleAudioPlay(s, value, totalDurationInMs, audioDuration); };
                    playAudioTimer.Start();
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
            }
            /// <summary>
            /// Advances progress by 100 ms per tick on the UI thread instead of asking the player
            /// for its position. On whole seconds it shows the remaining time: for a 7,500 ms clip,
            /// at 3,000 ms it shows GetAudioTime(4), integer division dropping the half second. At
            /// the end it stops the timer, resets bar, label and icon, and stops and resets the
            /// player for the next play.
            /// </summary>
            private void HandleAudioPlay(object obj, ElapsedEventArgs e, int totalDurationInMs, string duration)
            {
                Activity.RunOnUiThread(() =>
                {
                    try
                    {
                        progressCount += 100;
                        System.Console.WriteLine("Elapsed time : " + DateTime.Now.ToString());
                        Activity.FindViewById<SeekBar>(Resource.Id.mAudioProgress).Progress = progressCount;
                        if ((progressCount % 1000) == 0)
                        {
                            Activity.FindViewById<TextView>(Resource.Id.maxDurationAudio).Text = Utility.GetAudioTime((totalDurationInMs - progressCount) / 1000);
                        }
                        // Playback is treated as finished on the first tick at or past the clip
                        // length in milliseconds, so no part of the clip is cut off.
                        if (progressCount >= totalDurationInMs)
                        {
                            playAudioTimer.Stop();
                            playAudioTimer.AutoReset = false;
                            progressCount = 0;
                            Activity.FindViewById<SeekBar>(Resource.Id.mAudioProgress).Progress = 0;
                            Activity.FindViewById<TextView>(Resource.Id.maxDurationAudio).Text = duration;
                            Activity.FindViewById<ImageView>(Resource.Id.btnPlayAnnouncementAudio).SetImageResource(Resource.Drawable.playBTN);
                            mediaPlayer.Stop();
                            mediaPlayer.Reset();
                        }
                    }
                    catch (Exception ex)
                    {
                        Android.Util.Log.Error(Constants.LANTATOR, ex.Message);
                        ExceptionHandler.Instance.HandleException(ex, this.Activity);
                    }
                });
            }
            /// <summary>
            /// Opens the microphone as a stereo 16-bit recorder at 44100 Hz with bufferSize, starts
            /// it only when its State has the numeric value 1, starts the one-second label timer,
            /// and hands the capture loop to a pool thread.
            /// </summary>
            private void StartRecording()
            {
                try
                {
                    // Creating AudioRecord object, through which we are going to record our audio data  
                    audioRecorder = new AudioRecord(AudioSource.Mic,
                         recorderSampleRate, ChannelIn.Stereo, Android.Media.Encoding.Pcm16bit, bufferSize);
                    int i = (int)audioRecorder.State;
                    if (i == 1)
                    {
                        audioRecorder.StartRecording();
                    }

                    // Set before the writer thread is queued, so its loop does not see false and
                    // exit straight away.
                    isRecording = true;
                    // Every 1,000 ms the label shows the local count, read before it is
                    // incremented; the first tick shows GetAudioTime(0) and the fifth
                    // GetAudioTime(4).
                    recordAudioTimer.Interval = 1000;
                    int count = 0;
                    recordAudioTimer.Elapsed += (s, value) =>
                    {
                        Activity.RunOnUiThread(() =>
                        {
                            TextView timerTextView = Activity.FindViewById<TextView>(Resource.Id.avoiceMessageRecordingTimer);
                            timerTextView.Text = Utility.GetAudioTime(count++);
                        });
                    };
                    recordAudioTimer.Start();
                    ThreadPool.QueueUserWorkItem(state =>
                    {
                        try
                        {
                            WriteAudioDataToFile();
                        }
                        catch (Exception ex)
                        {
                            Android.Util.Log.Error(Constants.LANTATOR, ex.Message);
                        }
                    });
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
            }
            /// <summary>
            /// Runs on a pool thread: reads up to bufferSize bytes per call from the recorder and
            /// writes the buffer to the temp file until isRecording turns false, then closes the
            /// file. If the file cannot be opened the error is only logged through BlackBox and
            /// nothing is captured.
            /// </summary>
            private void WriteAudioDataToFile()
            {
                try
                {
                    // Write the output audio in byte  
                    byte[] data = new byte[bufferSize];
                    // The temp path is written into audioUrlPath too;
                    // CompletedRecordingAudio_Click later overwrites it with the final WAV path.
                    audioUrlPath = GetTempAudioFilename();
                    FileOutputStream outputStream = null;
                    try
                    {
                        outputStream = new FileOutputStream(audioUrlPath);
                    }
                    catch (Exception ex)
                    {
                        BlackBox.Comment("Add Announcement", Constants.WriteAudioDataToFile, ex.Message);
                    }

                    if (outputStream != null)
                    {
                        while (isRecording)
                        {
                            int numberOfShort = audioRecorder.Read(data, 0, bufferSize);
                            try
                            {
                                outputStream.Write(data);
                            }
                            catch (Java.IO.IOException e)
                            {
                                e.PrintStackTrace();
                            }
                        }
                        try
                        {
                            outputStream.Close();
                        }
                        catch (Java.IO.IOException e)
                        {
                            e.PrintStackTrace();
                        }
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
            }

            /// <summary>
            /// A thin wrapper so a failure in StartRecording is logged under Constants.LANTATOR as
            /// well as reported.
            /// </summary>
            private void RecordVoiceMessage()
            {
                try
                {
                    StartRecording();
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error(Constants.LANTATOR, ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
            }
            /// <summary>
            /// Creates the AudioRecorder folder when absent and returns record_temp.wav inside it;
            /// every call resolves the same path, so each recording overwrites the last raw
            /// capture.
            /// </summary>
            private string GetTempAudioFilename()
            {
                string filepath = string.Empty;
                Java.IO.File folder = null;
                try
                {
                    filepath = Android.OS.Environment.ExternalStorageDirectory.Path;
                    folder = new Java.IO.File(filepath, audioRecorderFolder);
                    System.Console.Out.WriteLine(folder.Exists());
                    if (!folder.Exists())
                    {
                        folder.Mkdirs();
                    }
                    Java.IO.File tempFile = new Java.IO.File(filepath, audioRecoderTempFile);
                    if (tempFile.Exists())
                    {
                        tempFile.Delete();
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
                return folder.AbsolutePath + "/" + audioRecoderTempFile;
            }

            /// <summary>
            /// Turns the raw PCM capture into a playable WAV: the header is written first from the
            /// input's byte size, then the data is copied through a bufferSize buffer. For
            /// 1,000,000 bytes of audio the data chunk says 1,000,000 and the RIFF size 1,000,036,
            /// the 36 being the 44-byte header minus the 8-byte RIFF id and size field.
            /// </summary>
            private void CopyWaveFile(string inFilename, string outFilename)
            {
                try
                {
                    Java.IO.FileInputStream inputStream = null;
                    Java.IO.FileOutputStream outputStream = null;
                    long totalAudioLen = 0;
                    long totalDataLen = totalAudioLen + 36;
                    long longSampleRate = recorderSampleRate;
                    // Fixed at 2 to match the stereo recorder; a change there has to be mirrored
                    // here and in the header's block align byte.
                    int channels = 2;
                    long byteRate = recorderBpp * recorderSampleRate * channels / 8;

                    byte[] data = new byte[bufferSize];
                    try
                    {
                        inputStream = new Java.IO.FileInputStream(inFilename);
                        outputStream = new Java.IO.FileOutputStream(outFilename);
                        // The channel size is the raw file length in bytes, which equals the PCM
                        // data size because the temp file has no header.
                        totalAudioLen = inputStream.Channel.Size();
                        totalDataLen = totalAudioLen + 36;
                        WriteWaveFileHeader(outputStream, totalAudioLen, totalDataLen, longSampleRate, channels, byteRate);

                        int bytesRead;
                        // Java's Read returns -1 at end of stream, ending the copy; each chunk is
                        // written with its actual length, so a short last read adds no padding.
                        while ((bytesRead = inputStream.Read(data)) != -1)
                        {
                            outputStream.Write(data, 0, bytesRead);
                        }
                        inputStream.Close();
                        outputStream.Close();
                    }
                    catch (Java.IO.FileNotFoundException ex)
                    {
                        ex.PrintStackTrace();
                        ExceptionHandler.Instance.HandleException(ex, this.Activity);
                    }
                    catch (Java.IO.IOException ex)
                    {
                        ex.PrintStackTrace();
                        ExceptionHandler.Instance.HandleException(ex, this.Activity);
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
            }

            /// <summary>
            /// Writes the 44-byte PCM WAV header in little-endian order: the RIFF id and size,
            /// WAVE, a 16-byte fmt chunk with format 1, channels, sample rate, byte rate, block
            /// align and bits per sample, then the data id and size. Each multi-byte value is split
            /// by shifting and masking one byte at a time.
            /// </summary>
            private void WriteWaveFileHeader(
                    Java.IO.FileOutputStream out1, long totalAudioLen,
                    long totalDataLen, long longSampleRate, int channels,
                    long byteRate)
            {
                try
                {
                    // 44 bytes in all: a 12-byte RIFF header, a 24-byte fmt chunk and an 8-byte
                    // data chunk header.
                    byte[] header = new byte[44];
                    header[0] = (byte)'R';
                    // RIFF/WAVE header  
                    header[1] = (byte)'I';
                    header[2] = (byte)'F';
                    header[3] = (byte)'F';
                    // Low byte first: 1,000,036 is 0x000F4264 and is stored as 64 42 0F 00.
                    header[4] = (byte)(totalDataLen & 0xff);
                    header[5] = (byte)((totalDataLen >> 8) & 0xff);
                    header[6] = (byte)((totalDataLen >> 16) & 0xff);
                    header[7] = (byte)((totalDataLen >> 24) & 0xff);
                    header[8] = (byte)'W';
                    header[9] = (byte)'A';
                    header[10] = (byte)'V';
                    header[11] = (byte)'E';
                    header[12] = (byte)'f';
                    // 'fmt ' chunk  
                    header[13] = (byte)'m';
                    header[14] = (byte)'t';
                    header[15] = (byte)' ';
                    // 16 is the fmt chunk body length for PCM, written across four little-endian
                    // bytes.
                    header[16] = (byte)16;
                    // 4 bytes: size of 'fmt ' chunk  
                    header[17] = 0;
                    header[18] = 0;
                    header[19] = 0;
                    header[20] = 1;
                    // format = 1  
                    header[21] = 0;
                    header[22] = (byte)channels;
                    header[23] = 0;
                    // 44100 is 0x0000AC44, so these four bytes hold 44 AC 00 00.
                    header[24] = (byte)(longSampleRate & 0xff);
                    header[25] = (byte)((longSampleRate >> 8) & 0xff);
                    header[26] = (byte)((longSampleRate >> 16) & 0xff);
                    header[27] = (byte)((longSampleRate >> 24) & 0xff);
                    // 176400 is 0x0002B110, stored as 10 B1 02 00.
                    header[28] = (byte)(byteRate & 0xff);
                    header[29] = (byte)((byteRate >> 8) & 0xff);
                    header[30] = (byte)((byteRate >> 16) & 0xff);
                    header[31] = (byte)((byteRate >> 24) & 0xff);
                    // Block align 4 is the bytes per frame: 2 channels × 16 bits / 8.
                    header[32] = (byte)(4);
                    // block align  
                    header[33] = 0;
                    // Taken from recorderBpp, 16, in step with the recorder's Pcm16bit encoding.
                    header[34] = (byte)recorderBpp;
                    // bits per sample  
                    header[35] = 0;
                    header[36] = (byte)'d';
                    header[37] = (byte)'a';
                    header[38] = (byte)'t';
                    header[39] = (byte)'a';
                    header[40] = (byte)(totalAudioLen & 0xff);
                    header[41] = (byte)((totalAudioLen >> 8) & 0xff);
                    header[42] = (byte)((totalAudioLen >> 16) & 0xff);
                    header[43] = (byte)((totalAudioLen >> 24) & 0xff);
                    // The header goes out before any sample data, which CopyWaveFile writes
                    // straight after.
                    out1.Write(header, 0, 44);
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
            }

        }
    }
}
