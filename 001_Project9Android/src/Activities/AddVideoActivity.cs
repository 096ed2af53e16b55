/*
 * Lets a user build a video post: record or pick a video, optionally add a cover image, enter a
 * title, choose target groups, then publish it. The outer activity handles only navigation and
 * hosts the nested VideoFragment, which does the rest. Picks and captures come back through
 * OnActivityResult. It fills the shared files list, with the cover image inserted first and the
 * video appended last, updates the preview, and refreshes the selected-groups adapter. Sending
 * checks the title and groups, then uploads the files as multipart content on a thread-pool thread
 * and copies the returned paths into the post. It then sends the post over the socket connection
 * and waits for CreateOrUpdateVideoResponse or the error/close callback. On success the post is
 * stored in SQLite and placed at the top of the home wall, the file streams are closed, and the
 * activity finishes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Media;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Webkit;

using Newtonsoft.Json;

using PCLServiceLib.Engines;

using Project9Android.Adapters;
using Project9Android.Fragments;
using Project9Android.LocalDB;
using Project9Android.Models;
using Project9Android.Util;

using static Project9Entities.CommonEnums;
using Project9Entities.Entities;
using Project9Entities.Exceptions;
using Project9Entities.Helpers;

namespace Project9Android.Activities
{
    /// <summary>
    /// The screen is locked to portrait, and AdjustResize resizes the window content when the soft
    /// keyboard opens, so the title field and send controls are laid out above the keyboard.
    /// </summary>
    [Activity(Label = "Videos", Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustResize)]
    public class AddVideoActivity : BaseActivity
    {
        /// <summary>
        /// Called when [options item selected].
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns></returns>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Any exception is passed to the shared handler, and control then falls through to the
            // base call after the catch, so the menu event still gets an answer.
            try
            {
                int id = item.ItemId;
                // The action-bar up arrow is enabled in the fragment's OnActivityCreated through
                // SetDisplayHomeAsUpEnabled and arrives here as Android.Resource.Id.Home. It
                // closes this screen directly, and returning true marks the event as consumed.
                if (id == Android.Resource.Id.Home)
                {
                    Finish();
                    return true;
                }

                // Every other menu item goes to the base implementation unchanged.
                return base.OnOptionsItemSelected(item);
            }
            catch (Exception ex)
            {
                Util.ExceptionHandler.Instance.HandleException(ex, this);
            }

            // Reached only when the try block threw, so the base class still decides the result
            // for the item.
            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// Called when [back pressed].
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                // Finish follows the base back handling, so a back press ends this screen even if
                // the base implementation only pops fragment state.
                base.OnBackPressed();
                Finish();
            }
            catch (Exception ex)
            {
                Util.ExceptionHandler.Instance.HandleException(ex, this);
            }
        }

        /// <summary>
        /// Called when [create].
        /// </summary>
        /// <param name="savedInstanceState">The saved instance state.</param>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // All screen behaviour lives in the nested VideoFragment. The activity only runs the
            // base setup and then hands a new fragment to SetFragmentToParentContainer.
            base.OnCreate(savedInstanceState);
            SetFragmentToParentContainer(new VideoFragment());
        }

        /// <summary>
        /// Video Fragment
        /// </summary>
        public class VideoFragment : BaseFragment
        {
            #region [Private Fields]

            /// <summary>
            /// The request code for an image pick or capture
            /// </summary>
            private const int ImageRequestCode = 0;

            /// <summary>
            /// The request code for an audio pick
            /// </summary>
            private const int AudioRequestCode = 1;

            /// <summary>
            /// The request code for a video capture from the camera
            /// </summary>
            private const int VideoCaptureRequestCode = 3;

            /// <summary>
            /// The request code for a video pick from the library
            /// </summary>
            private const int VideoRequestCode = 10;

            /// <summary>
            /// The request code for the group selection
            /// </summary>
            private const int GroupSelectionRequestCode = 10021;

            /// <summary>
            /// The category spinner data adapter
            /// </summary>
            private CategorySpinnerDataAdapter categorySpinnerDataAdapter;

            /// <summary>
            /// The category data
            /// </summary>
            private List<Category> categoryList;

            /// <summary>
            /// The selected category data
            /// </summary>
            private Category selectedCategoryData;

            /// <summary>
            /// The audio URL path
            /// </summary>
            private string audioUrlPath;

            /// <summary>
            /// The files
            /// </summary>
            private List<string> files = new List<string>();

            /// <summary>
            /// The media player
            /// </summary>
            private MediaPlayer mediaPlayer;

            /// <summary>
            /// The structure base level data
            /// </summary>
            private List<Groups> structureBaseLevelData = new List<Groups>();

            /// <summary>
            /// The custom client groups
            /// </summary>
            private List<Groups> customClientGroupsModel = new List<Groups>();

            /// <summary>
            /// The selected groups adapter
            /// </summary>
            private AllGroupsDataAdapter allGroupsDataAdapter;

            /// <summary>
            /// The announcement option adapter
            /// </summary>
            private AnnouncementOptionDataAdapter announceMentOptionAdapter;

            /// <summary>
            /// The filestream
            /// </summary>
            private FileStream filestream;

            /// <summary>
            /// The filestream1
            /// </summary>
            private FileStream filestream1;

            /// <summary>
            /// The video image bytes
            /// </summary>
            private byte[] videoImageBytes;

            /// <summary>
            /// The saved files details
            /// </summary>
            List<MultiMediaFileInfo> savedFilesDetails;

            /// <summary>
            /// The video filename
            /// </summary>
            private string videoFilename;

            #endregion [Private Fields]

            #region Public Methods

            /// <summary>
            /// Called when [create view].
            /// </summary>
            /// <param name="inflater">The inflater.</param>
            /// <param name="container">The container.</param>
            /// <param name="savedInstanceState">The saved instance state.</param>
            /// <returns></returns>
            public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
            {
                // Stays null if inflation throws. The failure is logged and reported, and the
                // fragment is then left without a view.
                View fragmentView = null;
                try
                {
                    // Inflate the layout for this fragment
                    fragmentView = inflater.Inflate(Resource.Layout.advideo_layout, container, false);
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error("error", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }

                return fragmentView;
            }

            /// <summary>
            /// This method is invoked once the current view or fragment is created.
            /// </summary>
            /// <param name="savedInstanceState">The saved instance state.</param>
            public override void OnActivityCreated(Bundle savedInstanceState)
            {
                try
                {
                    // The base call runs first. Everything below looks views up through Activity,
                    // so it depends on the inflated layout being attached to the hosting activity.
                    base.OnActivityCreated(savedInstanceState);

                    // The host is cast to BaseActivity to reach SupportActionBar. The up arrow
                    // enabled here is what OnOptionsItemSelected in the outer activity reacts to.
                    var videosActivity = ((BaseActivity)Activity);
                    videosActivity.Title = "Videos";
                    videosActivity.SupportActionBar.SetDisplayHomeAsUpEnabled(true);

                    CurrentActivity = Activity;
                    // The toolbar image doubles as the record, pick and play button. Its Tag
                    // decides what ChooseAudioFileFromSource_Click does: "video" offers record or
                    // library, and "playvideo" opens the chosen video.
                    Activity.FindViewById<ImageView>(Resource.Id.actionBarBackimageview).Click += ChooseAudioFileFromSource_Click;
                    // The tag starts as "video". OnActivityResult switches it to "playvideo" once
                    // a video is chosen, and Delete_VideoRecord_Click switches it back.
                    Activity.FindViewById<ImageView>(Resource.Id.actionBarBackimageview).Tag = "video";

                    // The loaded group data is kept in structureBaseLevelData, and only its count
                    // is looked at further down when the adapter is built.
                    structureBaseLevelData = Utility.GetAllMyGroupsData();
                    // Categories come from a saved JSON preference. When it is missing or empty,
                    // no spinner adapter or ItemSelected handler is attached and
                    // selectedCategoryData stays null.
                    var settings = Utility.GetUserPreference("BlogCategories");
                    if (!string.IsNullOrEmpty(settings))
                    {
                        categoryList = JsonConvert.DeserializeObject<List<Category>>(settings);
                        // Keeps only categories whose ContentType equals VIDEO ignoring case, so
                        // "Video" and "VIDEO" both stay. An empty or null ContentType is dropped
                        // by the first test before ToUpper could be called on it.
                        categoryList = categoryList.Where(m => !string.IsNullOrEmpty(m.ContentType) && m.ContentType.ToUpper().Equals(ArticleContentType.VIDEO.ToString().ToUpper())).ToList();
                        categorySpinnerDataAdapter = new CategorySpinnerDataAdapter(Activity, categoryList);
                        Activity.FindViewById<Spinner>(Resource.Id.BlogCategoriesSpinner).Adapter = categorySpinnerDataAdapter;
                        // Each spinner selection stores the matching Category by position through
                        // CategoryItemSelected_Click.
                        Activity.FindViewById<Spinner>(Resource.Id.BlogCategoriesSpinner).ItemSelected += CategoryItemSelected_Click;
                    }

                    // The toolbar nav button is turned into a tinted send icon that is made
                    // visible for this screen.
                    Activity.FindViewById<ImageView>(Resource.Id.nav_btn).SetImageResource(Resource.Drawable.text_send);
                    Activity.FindViewById<ImageView>(Resource.Id.nav_btn).Visibility = ViewStates.Visible;
                    Activity.FindViewById<ImageView>(Resource.Id.nav_btn).SetColorFilter(Color.ParseColor("#D9195A"));
                    // The toolbar send icon and the in-layout send button share one handler, so
                    // both run the same validation and upload path.
                    Activity.FindViewById<ImageView>(Resource.Id.nav_btn).Click += SendVideoBlogPostData_Click;
                    Activity.FindViewById<Button>(Resource.Id.SendVideoRecord).Click += SendVideoBlogPostData_Click;
                    // The delete row is wired to a confirmation, and the preview image to
                    // File_BrowseClick.
                    Activity.FindViewById<LinearLayout>(Resource.Id.Delete_Videorecord).Click += Delete_VideoRecord_Click;
                    Activity.FindViewById<ImageView>(Resource.Id.ChooseVideoFileFromSource).Click += File_BrowseClick;

                    Utility.SetTypeFacePoppinsLight(Activity, Activity.FindViewById<TextView>(Resource.Id.PlayvideoRecordTv), TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(Activity, Activity.FindViewById<TextView>(Resource.Id.BlogTitle), TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(Activity, Activity.FindViewById<Button>(Resource.Id.SendVideoRecord), TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(Activity, Activity.FindViewById<TextView>(Resource.Id.txtvGroups), TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(Activity, Activity.FindViewById<TextView>(Resource.Id.txtvOptional), TypefaceStyle.Normal);
                    // Inflating with a null parent leaves the footer's layout parameters to the
                    // ListView when it is added as a footer.
                    LayoutInflater inflater = GetLayoutInflater(savedInstanceState);
                    View listViewHeader = inflater.Inflate(Resource.Layout.addgroupbtnui, null);
                    ListView gridView = Activity.FindViewById<ListView>(Resource.Id.allselectedGroups);
                    // The footer holding the select and delete controls is added before any
                    // adapter is set, as older Android ListView versions require, and it stays
                    // below the group rows.
                    gridView.AddFooterView(listViewHeader);
                    listViewHeader.FindViewById<TextView>(Resource.Id.selectGroupsTv).Text = "select group/team";
                    listViewHeader.FindViewById<TextView>(Resource.Id.selectGroupsTv).Click += AddSelectOrTeam_Click;
                    // Removing the handler before adding it keeps exactly one
                    // DeleteSelectedGroups_Click subscription on the footer's delete row.
                    listViewHeader.FindViewById<LinearLayout>(Resource.Id.deleteGroups).Click -= DeleteSelectedGroups_Click;
                    listViewHeader.FindViewById<LinearLayout>(Resource.Id.deleteGroups).Click += DeleteSelectedGroups_Click;
                    if (structureBaseLevelData != null && structureBaseLevelData.Count == 1)
                    {
                        // The adapter is bound to customClientGroupsModel, which is an empty list
                        // at this point. The list starts with only the footer until a selection
                        // returns through OnActivityResult.
                        allGroupsDataAdapter = new AllGroupsDataAdapter((BaseActivity)Activity, customClientGroupsModel);
                        gridView.Adapter = allGroupsDataAdapter;
                    }
                    else
                    {
                        allGroupsDataAdapter = new AllGroupsDataAdapter((BaseActivity)Activity, customClientGroupsModel);
                        gridView.Adapter = allGroupsDataAdapter;
                    }
                    Utility.SetTypeFacePoppinsLight(Activity, listViewHeader.FindViewById<TextView>(Resource.Id.selectGroupsTv), TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(Activity, Activity.FindViewById<TextView>(Resource.Id.BlogCategoriesTxt), TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(Activity, Activity.FindViewById<Button>(Resource.Id.selectdeleteGroup), TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(Activity, Activity.FindViewById<TextView>(Resource.Id.chkvwAnnouncementpublished), TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(Activity, Activity.FindViewById<TextView>(Resource.Id.txtvGroups), TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(Activity, Activity.FindViewById<TextView>(Resource.Id.txtvSelectGroups), TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(Activity, Activity.FindViewById<TextView>(Resource.Id.txtvOptional), TypefaceStyle.Normal);
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error("ERROR::", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// This method is invoked once the image/video is selected from file explorer/camera.
            /// </summary>
            /// <param name="requestCode">The request code.</param>
            /// <param name="resultCode">The result code.</param>
            /// <param name="data">The data.</param>
            public override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
            {
                base.OnActivityResult(requestCode, resultCode, data);
                try
                {
                    #region [GROUP SELECTION]

                    // Refreshes the group list from the static selection left by
                    // GroupsFilterActivity. This runs before the result code is checked, so it
                    // happens for every request code and even on cancel. Only entries whose F5 is
                    // exactly "true" (case-sensitive) are kept.
                    if (GroupsFilterActivity.FilterGroupsMainActivity.SelectedGroupsList != null && GroupsFilterActivity.FilterGroupsMainActivity.SelectedGroupsList.Any(m => !string.IsNullOrEmpty(m.F5) && m.F5.Equals("true")))
                    {
                        var updatedSelectionGroups = GroupsFilterActivity.FilterGroupsMainActivity.SelectedGroupsList.Where(m => !string.IsNullOrEmpty(m.F5) && m.F5.Equals("true")).ToList();
                        var selectedGroupNewList = updatedSelectionGroups;
                        // When no adapter exists yet, one is created over the new list. Otherwise
                        // its list is replaced and NotifyDataSetChanged makes the ListView redraw.
                        if (allGroupsDataAdapter == null)
                        {
                            allGroupsDataAdapter = new AllGroupsDataAdapter((BaseActivity)Activity, selectedGroupNewList);
                            Activity.FindViewById<ListView>(Resource.Id.allselectedGroups).Adapter = allGroupsDataAdapter;
                        }
                        else
                        {
                            allGroupsDataAdapter.UserSelectedGroupsList = selectedGroupNewList;
                            allGroupsDataAdapter.NotifyDataSetChanged();
                        }
                        // The delete-all row is shown as soon as a selection with at least one
                        // flagged group has been applied.
                        Activity.FindViewById<LinearLayout>(Resource.Id.deleteGroups).Visibility = ViewStates.Visible;
                    }
                    #endregion

                    // A cancelled pick or capture changes nothing else. For a camera capture, the
                    // temp file named in CaptureVideo is then never added to files.
                    if (resultCode == Result.Canceled)
                    {
                        return;
                    }

                    #region CLICK ON ADD NEW GROUPS/TEAMS LAYOUT TO ADD NEW GROUPS/TEAMS

                    // The group selection is passed back as a JSON "GroupsData" extra, and an
                    // empty extra leaves the current list untouched. This branch returns in every
                    // case, so none of the media branches below run for it.
                    if (requestCode == GroupSelectionRequestCode)
                    {
                        var selectedGroups = data.GetStringExtra("GroupsData");
                        if (!string.IsNullOrEmpty(selectedGroups))
                        {
                            var selectedGroupList = JsonConvert.DeserializeObject<List<Groups>>(selectedGroups);
                            // ToList forces the lazy Select, so every deserialized group gets F1
                            // set to "true". Without forcing enumeration, the assignment inside
                            // the projection would never execute.
                            selectedGroupList.Select(m => m.F1 = "true").ToList();
                            if (allGroupsDataAdapter == null)
                            {
                                allGroupsDataAdapter = new AllGroupsDataAdapter((BaseActivity)Activity, selectedGroupList);
                                Activity.FindViewById<ListView>(Resource.Id.allselectedGroups).Adapter = allGroupsDataAdapter;
                            }
                            else
                            {
                                allGroupsDataAdapter.UserSelectedGroupsList = selectedGroupList;
                                allGroupsDataAdapter.NotifyDataSetChanged();
                            }
                            Activity.FindViewById<LinearLayout>(Resource.Id.deleteGroups).Visibility = ViewStates.Visible;
                        }
                        return;
                    }

                    #endregion

                    // videoUrl collects the file path for whichever media branch runs, and
                    // avintBitmap holds the preview bitmap built from it.
                    var videoUrl = string.Empty;
                    Bitmap avintBitmap = null;

                    #region "Video Capture From Camera"

                    // Image result, reached from PickFile for a non-video type. A thumbnail bitmap
                    // in the "data" extra is shown at once and its bytes are kept. With no extras,
                    // the returned URI is announced to the media scanner instead.
                    if (requestCode == ImageRequestCode)
                    {
                        Bundle extras = null;
                        if (data != null)
                        {
                            extras = data.Extras;
                        }

                        var videoImageView = Activity.FindViewById<ImageView>(Resource.Id.ChooseVideoFileFromSource);
                        if (extras != null)
                        {
                            avintBitmap = (Bitmap)extras.GetParcelable("data");
                            if (avintBitmap == null)
                            {
                                videoImageView.SetBackgroundResource(Resource.Drawable.menu3rdlevelicon);
                            }
                            else
                            {
                                videoImageBytes = Utility.GetImageBytesFromBitmap(avintBitmap);
                                videoImageView.SetImageBitmap(avintBitmap);
                            }
                        }
                        else
                        {
                            // The ActionMediaScannerScanFile broadcast asks the system media
                            // scanner to index the file behind the returned URI so it shows up in
                            // media listings.
                            Android.Content.Intent mediaScanIntent = new Android.Content.Intent(Intent.ActionMediaScannerScanFile);
                            Android.Net.Uri contentUri = data.Data;
                            mediaScanIntent.SetData(contentUri);
                            Activity.SendBroadcast(mediaScanIntent);
                        }

                        // A path without a file extension is treated as needing resolution through
                        // Utility.GetPathToImage. A path that already ends in something like
                        // "photo.jpg" is used as it is.
                        var selectedImage = data.Data;
                        if (selectedImage != null)
                        {
                            videoUrl = string.IsNullOrEmpty(System.IO.Path.GetExtension(data.Data.Path)) ? Utility.GetPathToImage(Activity, selectedImage) : data.Data.Path;
                        }
                        // InJustDecodeBounds is switched back to false before decoding, so the
                        // decode returns pixels. A sample size of 2 halves each side, so 1200x800
                        // decodes as 600x400, which is then scaled to 300x200.
                        BitmapFactory.Options options = new BitmapFactory.Options();
                        options.InJustDecodeBounds = true;
                        options.InSampleSize = 2;
                        options.InJustDecodeBounds = false;
                        options.InTempStorage = new byte[16 * 1024];
                        avintBitmap = BitmapFactory.DecodeFile(videoUrl, options);
                        // The width is fixed at 300 and the height keeps the aspect ratio with
                        // integer division. For example, a 960x1280 file decodes at 480x640 and is
                        // scaled to 300x400.
                        avintBitmap = Android.Graphics.Bitmap.CreateScaledBitmap(avintBitmap, 300, avintBitmap.Height * 300 / avintBitmap.Width, false);
                        // The EXIF orientation tag defaults to 1 when absent. Values 3, 6 and 8
                        // are the standard 180, 90 and 270 degree turns, and any other value
                        // leaves the rotation at 0.
                        ExifInterface exif = new ExifInterface(videoUrl);
                        int rotation = 0;
                        int orientation = exif.GetAttributeInt(ExifInterface.TagOrientation, 1);
                        switch (orientation)
                        {
                            case 3: rotation = 180; break;
                            case 6: rotation = 90; break;
                            case 8: rotation = 270; break;
                        }
                        // The rotation is applied to the ImageView, not to the bitmap, so
                        // videoImageBytes keeps the unrotated pixels.
                        Activity.FindViewById<ImageView>(Resource.Id.ChooseVideoFileFromSource).Rotation = rotation;
                        videoImageBytes = Utility.GetImageBytesFromBitmap(avintBitmap);
                        Activity.FindViewById<ImageView>(Resource.Id.ChooseVideoFileFromSource).SetImageBitmap(avintBitmap);
                        Activity.FindViewById<ImageView>(Resource.Id.ChooseVideoFileFromSource).SetScaleType(ImageView.ScaleType.CenterCrop);
                        // Inserted at index 0 so the cover image is files[0] and uploads first.
                        // The video branches append their path at the end, giving the order
                        // [image, video] when both are chosen.
                        files.Insert(0, videoUrl);
                    }
                    else if (requestCode == AudioRequestCode)
                    {
                        // The audio result only announces the shared capture file to the media
                        // scanner. Nothing is added to files and no preview changes.
                        var mediaScanIntent = new Intent(Intent.ActionMediaScannerScanFile);
                        var contentUri = Android.Net.Uri.FromFile(Utility.CreateFilePathsForImageOrVideo.File);
                        mediaScanIntent.SetData(contentUri);
                        Activity.SendBroadcast(mediaScanIntent);
                    }
                    #endregion

                    #region "Video Capture from Gallery"

                    else if (requestCode == VideoRequestCode)
                    {
                        // The VideoLibraryActivity result is a JSON list in the "Galleryshare"
                        // extra, and only the first entry's VideoUrl is used. An empty extra
                        // changes nothing.
                        var videoAsString = data.GetStringExtra("Galleryshare");
                        if (!string.IsNullOrEmpty(videoAsString))
                        {
                            var modelObj = JsonConvert.DeserializeObject<List<CustomGalleryModel>>(videoAsString);
                            videoUrl = modelObj[0].VideoUrl;
                            // The previous video path is removed before audioUrlPath is replaced,
                            // so picking again swaps the video instead of adding a second one. A
                            // cover image at files[0] is kept, and List.Remove simply returns
                            // false when the old path is absent.
                            files.Remove(audioUrlPath);
                            audioUrlPath = videoUrl;
                            var duration = Utility.GetVideoDuration(videoUrl, Activity);

                            files.Add(audioUrlPath);
                            // The toolbar button switches to the play icon and the "playvideo"
                            // tag, so its next tap plays this video instead of offering record or
                            // library.
                            Activity.FindViewById<ImageView>(Resource.Id.actionBarBackimageview).SetImageResource(Resource.Drawable.blogplayicon);
                            Activity.FindViewById<ImageView>(Resource.Id.actionBarBackimageview).Tag = "playvideo";
                        }
                    }

                    #endregion

                    #region VIDEO CAPTURE FROM CAMERA
                    // This is a separate if rather than an else-if. The request codes are
                    // distinct, so at most one media branch acts on any single result.
                    if (requestCode == VideoCaptureRequestCode)
                    {
                        // CaptureVideo stored the target file in the shared static
                        // Utility.CreateFilePathsForImageOrVideo.File before launching the camera,
                        // and the same value is read back here. Another capture started in between
                        // would change which file this branch uses.
                        Android.Content.Intent mediaScanIntent = new Android.Content.Intent(Intent.ActionMediaScannerScanFile);
                        Android.Net.Uri contentUri = Android.Net.Uri.FromFile(Utility.CreateFilePathsForImageOrVideo.File);
                        mediaScanIntent.SetData(contentUri);
                        Activity.SendBroadcast(mediaScanIntent);
                        // As in the gallery branch, the old video path leaves files before the new
                        // one is recorded.
                        files.Remove(audioUrlPath);
                        audioUrlPath = Utility.CreateFilePathsForImageOrVideo.File.ToString();

                        // The absolute path is what is kept in audioUrlPath and files, checked on
                        // disk, and later opened by SendVideroBlogPostToAll for upload.
                        videoUrl = audioUrlPath = Utility.CreateFilePathsForImageOrVideo.File.AbsolutePath;
                        files.Add(audioUrlPath);
                        Bitmap thumbnail = null;
                        // A thumbnail is taken from the recorded file when it exists on disk.
                        // Otherwise a bundled drawable is decoded as the thumbnail.
                        if (File.Exists(audioUrlPath))
                        {
                            thumbnail = ThumbNailUtil.GetVideoThumbNail(audioUrlPath, Activity);
                        }
                        else
                        {
                            Bitmap bitmap = BitmapFactory.DecodeResource(Resources, Resource.Drawable.menu3rdlevelicon);
                            thumbnail = bitmap;
                        }
                        var duration = Utility.GetVideoDuration(audioUrlPath, Activity);
                        avintBitmap = Bitmap.CreateScaledBitmap(thumbnail, 600, 600, true);
                        if (thumbnail != null)
                        {
                            Activity.FindViewById<ImageView>(Resource.Id.PlayUploadedvideo).SetImageBitmap(thumbnail);
                        }
                        Activity.FindViewById<ImageView>(Resource.Id.PlayUploadedvideo).Visibility = ViewStates.Gone;
                        // The VideoSelection layout becomes visible, and the length text is filled
                        // in next.
                        Activity.FindViewById<LinearLayout>(Resource.Id.VideoSelection).Visibility = ViewStates.Visible;
                        // An empty or null duration string is shown as "00:00".
                        Activity.FindViewById<TextView>(Resource.Id.VideoLengthInformation).Text = string.IsNullOrEmpty(duration) ? "00:00" : duration;

                        Activity.FindViewById<ImageView>(Resource.Id.actionBarBackimageview).SetImageResource(Resource.Drawable.blogplayicon);
                        // Same tag switch as the gallery branch, so the toolbar button now plays
                        // the recording.
                        Activity.FindViewById<ImageView>(Resource.Id.actionBarBackimageview).Tag = "playvideo";
                    }
                    #endregion
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error("ERROR::", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }
            #endregion

            #region [Private Functions]

            /// <summary>
            /// Sends the blog post to all.
            /// </summary>
            /// <param name="mymodel">The mymodel.</param>
            public void SendVideroBlogPostToAll(ActivityHelperModel mymodel)
            {
                try
                {
                    // A null model ends the call before any thread work, stream opening or upload
                    // starts.
                    if (mymodel == null)
                    {
                        return;
                    }

                    // One multipart body is built and handed to the upload. The streams behind it
                    // are kept in fields and stay open until CloseFileStream runs after a
                    // successful publish.
                    var content = new MultipartFormDataContent();

                    // File reading and the blocking upload call run on a thread-pool thread. UI
                    // work on the success path and in most catches goes back through
                    // Activity.RunOnUiThread.
                    ThreadPool.QueueUserWorkItem(f =>
                    {
                        try
                        {
                            if (files.Count > 0)
                            {
                                #region ################## BUILD CONTENT ####################

                                // Both parts use the form field name "file". files[0] is the cover
                                // image when one was picked, otherwise the video. A path that no
                                // longer exists makes FileStream throw, and the general catch
                                // below reports it.
                                filestream = new FileStream(files[0], FileMode.Open);
                                var fileName = System.IO.Path.GetFileName(filestream.Name);
                                content.Add(new StreamContent(filestream), "file", fileName);
                                #region ADD SECOND FILE IF EXISTS

                                // A second part is added only when both a cover image and a video
                                // are present.
                                if (files.Count > 1)
                                {
                                    filestream1 = new FileStream(files[1], FileMode.Open);
                                    var fileName1 = System.IO.Path.GetFileName(files[1]);
                                    content.Add(new StreamContent(filestream1), "file", fileName1);
                                }

                                #endregion

                                #endregion
                            }
                            else
                            {
                                // With nothing to upload, the progress dialog is dismissed and the
                                // user is asked to add media. The method returns without
                                // contacting the server.
                                Activity.RunOnUiThread(() =>
                                {
                                    Utility.DismissProgressDialogWithOutHeader();
                                    Toast.MakeText(Activity, "Please Provide Gallery", ToastLength.Long).Show();
                                });
                                return;
                            }

                            // The activity type and content type are sent as enum names, for
                            // example "Question" and "VIDEO".
                            var resultServer = CommunicationEngine.SaveMultMediaFile(ActivityType.Question.ToString(), ChatContentType.VIDEO.ToString(), content);

                            Activity.RunOnUiThread(() =>
                            {
                                try
                                {
                                    if (resultServer != null)
                                    {
                                        // The upload result is read by position: entry 0 becomes
                                        // the post URL and entry 1, when present, its image URL.
                                        mymodel.Activity.URL = resultServer[0].Path;
                                        if (resultServer.Count > 1)
                                        {
                                            mymodel.Activity.ImageURL = resultServer[1].Path;
                                        }
                                        savedFilesDetails = resultServer;
                                        // savedFilesDetails keeps the upload result for
                                        // CreateOrUpdateVideoResponse, which reorders the URLs
                                        // when two files were sent. CreateOrUpdateVideo then
                                        // publishes the post.
                                        CreateOrUpdateVideo(mymodel);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Utility.DismissProgressDialogWithOutHeader();
                                    ExceptionHandler.Instance.HandleException(ex, Activity);
                                }
                            });
                        }
                        catch (ForbiddenException forbiddenEx)
                        {
                            Utility.DismissProgressDialogWithOutHeader(); Utility.ShowForbiddenException(Activity);
                            ExceptionHandler.Instance.HandleException(forbiddenEx, Activity);
                        }
                        catch (TokenException tokenEx)
                        {
                            Utility.DismissProgressDialogWithOutHeader(); Utility.ShowInvalidTokenException(Activity);
                            ExceptionHandler.Instance.HandleException(tokenEx, Activity);
                        }
                        catch (NoDataFoundException ex)
                        {
                            // These failure types are reported on the UI thread and the progress
                            // dialog is dismissed, so the screen stays usable for another attempt.
                            Activity.RunOnUiThread(() =>
                            {
                                ExceptionHandler.Instance.HandleException(ex, Activity);
                                Utility.DismissProgressDialogWithOutHeader();
                            });
                        }
                        catch (PCLServiceLib.InternalCommunicationException ex)
                        {
                            Activity.RunOnUiThread(() =>
                            {
                                ExceptionHandler.Instance.HandleException(ex, Activity);
                                Utility.DismissProgressDialogWithOutHeader();
                            });
                        }
                        catch (BadRequestException ex)
                        {
                            Activity.RunOnUiThread(() =>
                            {
                                Utility.DismissProgressDialogWithOutHeader();
                                // A bad request gets an explanatory toast as well as the shared
                                // exception handling.
                                Toast.MakeText(Activity, "Bad/Invalid request to server, please check all the parameters.", ToastLength.Long).Show();
                                ExceptionHandler.Instance.HandleException(ex, Activity);
                            });
                        }
                        catch (DeviceRegistrationException ex)
                        {
                            Activity.RunOnUiThread(() =>
                            {
                                ExceptionHandler.Instance.HandleException(ex, Activity);
                                Utility.DismissProgressDialogWithOutHeader();
                            });
                        }
                        catch (PCLServiceLib.ConnectivityException ex)
                        {
                            Activity.RunOnUiThread(() =>
                            {
                                ExceptionHandler.Instance.HandleException(ex, Activity);
                                Utility.DismissProgressDialogWithOutHeader();

                                // Connectivity failures show an alert. Its first button opens the
                                // system wireless settings, and its second button just closes the
                                // alert.
                                Util.Alert dialog = new Util.Alert(Activity, AlertType.ERROR, string.Empty, ex.Message, "go to settings", "retry", true);
                                dialog.Click += (object o, EventArgs e1) =>
                                {
                                    AlertResult result = (AlertResult)o;
                                    if (result == AlertResult.FIRST_BUTTON)
                                    {
                                        StartActivity(new Intent(Android.Provider.Settings.ActionWirelessSettings));
                                    }
                                    else
                                    {
                                        dialog.Dismiss();
                                    }
                                };
                            });
                        }
                        catch (Exception ex)
                        {
                            Activity.RunOnUiThread(() =>
                            {
                                Utility.ShowGlobalException(Activity);
                                ExceptionHandler.Instance.HandleException(ex, Activity);
                                Utility.DismissProgressDialogWithOutHeader();
                            });
                        }
                    });
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// Creates the or update blog.
            /// </summary>
            /// <param name="mymodel">The mymodel.</param>
            public void CreateOrUpdateVideo(ActivityHelperModel mymodel)
            {
                try
                {
                    // The "Publishing..." dialog is shown on the calling thread, which is the UI
                    // thread when reached from the upload success path. Both the response handler
                    // and the error/close handler dismiss it.
                    Utility.ShowProgressDialogWithOutHeader(Activity, "Publishing...", string.Empty);
                    ThreadPool.QueueUserWorkItem(f =>
                    {
                        try
                        {
                            // Removing before adding keeps a single subscription on the static
                            // response event even when publishing is repeated. The handler also
                            // detaches itself when the first response arrives.
                            VALSAVANSocketManager.OnCreateOrUpdateVideoResponse -= new VALSAVANSocketManager.CreateOrUpdateVideoDataCallBack(CreateOrUpdateVideoResponse);
                            VALSAVANSocketManager.OnCreateOrUpdateVideoResponse += new VALSAVANSocketManager.CreateOrUpdateVideoDataCallBack(CreateOrUpdateVideoResponse);
                            // Sends the post over the shared socket connection. The reply comes
                            // later through OnCreateOrUpdateVideoResponse, not as a return value.
                            Utility.MainConnection.CreateOrUpdateVideoAsync(mymodel);

                            // The error/close handler is attached the same way. Whichever of the
                            // two callbacks fires first detaches both.
                            Utility.MainConnection.OnErrorOrCloseResponse -= new VALSAVANSocketManager.OnErrorOrCloseCallBack(CreateOrUpdateVideoErrorOrCloseResponse);
                            Utility.MainConnection.OnErrorOrCloseResponse += new VALSAVANSocketManager.OnErrorOrCloseCallBack(CreateOrUpdateVideoErrorOrCloseResponse);
                        }
                        catch (Exception ex)
                        {
                            // A failure while sending is logged and reported on the UI thread. The
                            // publish dialog is not dismissed on this path.
                            Activity.RunOnUiThread(() =>
                            {
                                Android.Util.Log.Error("ERROR::", ex.Message);
                                ExceptionHandler.Instance.HandleException(ex, Activity);
                            });
                        }
                    });
                }
                catch (Exception ex)
                {
                    Utility.ShowGlobalException(Activity);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// Creates the or update video response.
            /// </summary>
            /// <param name="serverEx">The server ex.</param>
            /// <param name="responseData">The response data.</param>
            /// <param name="e">The message sent with the response; not used.</param>
            public void CreateOrUpdateVideoResponse(Exception serverEx, ClientResponseHelper responseData, Project9Entities.Entities.Message e)
            {
                try
                {
                    // Both callbacks are detached first, so a later response or close on the
                    // shared connection does not act again on this finished request.
                    VALSAVANSocketManager.OnCreateOrUpdateVideoResponse -= CreateOrUpdateVideoResponse;
                    Utility.MainConnection.OnErrorOrCloseResponse -= CreateOrUpdateVideoErrorOrCloseResponse;

                    // A server-side exception is rethrown so that the typed catches below turn it
                    // into a dismissed dialog and a message.
                    if (serverEx != null)
                    {
                        throw serverEx;
                    }

                    Activity.RunOnUiThread(() =>
                    {
                        try
                        {
                            Utility.DismissProgressDialogWithOutHeader();
                            if (responseData != null)
                            {
                                // videoFilename is cleared before the response is applied.
                                videoFilename = string.Empty;
                                // A post whose URL is a YouTube embed link keeps the server's
                                // values. Any other post gets F3 set to the local files[0] path
                                // and, when two files were uploaded, the URLs from
                                // savedFilesDetails.
                                if (responseData.Activity != null && !string.IsNullOrEmpty(responseData.Activity.URL) && responseData.Activity.URL.ToLower().Contains("https://www.youtube.com/embed/"))
                                {
                                    //// do nothing
                                }
                                else
                                {
                                    responseData.Activity.F3 = files[0];
                                    if (savedFilesDetails != null && savedFilesDetails.Count > 1)
                                    {
                                        // With a cover image, upload entry 0 is the image (files[0])
                                        // and entry 1 the video; a lone upload is the video, which the
                                        // post already holds as its URL.
                                        responseData.Activity.ImageURL = savedFilesDetails[0].Path;
                                        responseData.Activity.URL = savedFilesDetails[1].Path;
                                    }
                                }

                                // The post is saved locally, and it is also recorded as a video
                                // entry pointing at the local files[0] path with a duration of
                                // "0".
                                SQLiteDB.Instance.InsertActivity2PersonClient(responseData.Activity);
                                SQLiteDB.Instance.InsertOrUpdateOrDeleteFavOrImp(new MyImportants { ActivityId = responseData.Activity.Id, Type = ChatContentType.VIDEO.ToString(), Url = files[0], Duration = "0" });

                                Android.Widget.Toast.MakeText(Activity, "Your video sent successfully", ToastLength.Long).Show();

                                // The new post goes to the top of the static home wall list, and
                                // IsUpdatedWall tells the wall that its data changed.
                                HomeFragment.HomeWallActivity2PersonsData.Insert(0, responseData.Activity);
                                HomeFragment.MainWallsFragment.IsUpdatedWall = true;

                                // The upload result is dropped so it cannot be applied to a later
                                // publish.
                                savedFilesDetails = null;
                                // CloseFileStream clears files, so it has to run after every
                                // files[0] read above. Finish then closes the screen.
                                CloseFileStream();
                                Activity.Finish();
                            }
                        }
                        catch (Exception ex)
                        {
                            Android.Util.Log.Debug("DEMO APP", ex.Message);
                            Util.ExceptionHandler.Instance.HandleException(ex, Activity);
                        }
                    });
                }
                catch (PCLServiceLib.InternalCommunicationException internalCommunicationEx)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        // Each typed failure below dismisses the publish dialog and shows a
                        // matching message on the UI thread.
                        Utility.DismissProgressDialogWithOutHeader();
                        Utility.ShowDebugMessage(internalCommunicationEx.Message, Activity);
                    });
                }
                catch (PCLServiceLib.ConnectivityException connectEx)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        Utility.ShowDebugMessage(connectEx.Message, Activity);
                    });
                }
                catch (NoDataFoundException)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        // A missing item on the server is reported as deleted.
                        Utility.ShowDebugMessage("This item has been deleted. You can not perform any operation on this", Activity);
                    });
                }
                catch (BadRequestException badRequest)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        Utility.ShowDebugMessage(badRequest.Message, Activity);
                    });
                }
                catch (InvalidUserException)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        Utility.ShowInvalidUserException(Activity);
                    });
                }
                catch (TokenException)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        Utility.ShowDebugMessage("Invalid Token.", Activity);
                    });
                }
                catch (ForbiddenException)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        Utility.ShowDebugMessage("Forbidden Exception.", Activity);
                    });
                }
                catch (Exception ex)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        ExceptionHandler.Instance.HandleException(ex, Activity);
                        Utility.ShowDebugMessage(ex.Message, Activity);
                    });
                }
            }

            /// <summary>
            /// Creates the or update video error or close response.
            /// </summary>
            /// <param name="type">The type.</param>
            public void CreateOrUpdateVideoErrorOrCloseResponse(ErrorType type)
            {
                try
                {
                    // Same detachment as in the response handler, so a response arriving after an
                    // error or close is ignored.
                    VALSAVANSocketManager.OnCreateOrUpdateVideoResponse -= CreateOrUpdateVideoResponse;
                    Utility.MainConnection.OnErrorOrCloseResponse -= CreateOrUpdateVideoErrorOrCloseResponse;

                    Activity.RunOnUiThread(() =>
                    {
                        try
                        {
                            Utility.DismissProgressDialogWithOutHeader();
                            // The progress dialog is dismissed and the user is told the publish
                            // failed and should be retried later.
                            Toast.MakeText(Activity, "Unable to publish the text announcement. Please try again later.", ToastLength.Long).Show();
                        }
                        catch (Exception ex)
                        {
                            Util.ExceptionHandler.Instance.HandleException(ex, Activity);
                        }
                    });
                }
                catch (Exception ex)
                {
                    Util.ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// This function will close the file stream.
            /// </summary>
            private void CloseFileStream()
            {
                try
                {
                    // Either stream can be null when that file was never opened, and only opened
                    // streams are closed.
                    if (filestream != null)
                    {
                        filestream.Close();
                    }
                    if (filestream1 != null)
                    {
                        filestream1.Close();
                    }

                    // Clearing files leaves the next send with nothing to upload until new media
                    // is chosen, so SendVideroBlogPostToAll would stop with its prompt.
                    files.Clear();
                }
                catch (Exception ex)
                {
                    Util.ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// Files the browse click.
            /// </summary>
            /// <param name="sender">The sender.</param>
            /// <param name="e">The System.EventArgs instance containing the event data.</param>
            private void File_BrowseClick(object sender, EventArgs e)
            {
                try
                {
                    // Tapping the preview image passes null to SelectProfilePicture.
                    SelectProfilePicture(null);
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Debug("DEMO APP", ex.Message);
                    Util.ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// Deletes the video record click.
            /// </summary>
            /// <param name="sender">The sender.</param>
            /// <param name="e">The instance containing the event data.</param>
            private void Delete_VideoRecord_Click(object sender, EventArgs e)
            {
                try
                {
                    // Any MediaPlayer is stopped and released before the confirmation appears.
                    StopPlaying();
                    // Removal is offered only with a network connection. Without one, a no-network
                    // dialog appears and nothing changes.
                    if (!Utility.ISNETWORKAVAILABLE)
                    {
                        Utility.ShowNoNetWorkDialog(Activity);
                        return;
                    }

                    Util.Alert dialog = new Util.Alert(Activity, AlertType.ERROR, string.Empty, "Are you sure you want to remove?", "ok", "cancel", true);
                    dialog.Click += (object o, EventArgs e1) =>
                    {
                        try
                        {
                            dialog.Dismiss();
                            AlertResult result = (AlertResult)o;
                            // On confirm, the preview is hidden and the toolbar button goes back
                            // to its record/pick icon with tag "video". The current video path is
                            // dropped from files, while a cover image at files[0] stays and
                            // audioUrlPath still holds the old path.
                            if (result == AlertResult.FIRST_BUTTON)
                            {
                                Activity.FindViewById<LinearLayout>(Resource.Id.VideoSelection).Visibility = ViewStates.Gone;
                                Activity.FindViewById<ImageView>(Resource.Id.actionBarBackimageview).SetImageResource(Resource.Drawable.menu3rdlevelicon);
                                Activity.FindViewById<ImageView>(Resource.Id.actionBarBackimageview).Tag = "video";
                                Activity.FindViewById<TextView>(Resource.Id.PlayvideoRecordTv).Text = "Record/Pick Video";
                                files.Remove(audioUrlPath);
                            }
                        }
                        catch (Exception ex)
                        {
                            Android.Util.Log.Error("ERROR::", ex.Message);
                            ExceptionHandler.Instance.HandleException(ex, Activity);
                        }
                    };
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error("ERROR::", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// Records the video from camera.
            /// </summary>
            /// <param name="sender">The sender.</param>
            /// <param name="e">The instance containing the event data.</param>
            private void ChooseAudioFileFromSource_Click(object sender, EventArgs e)
            {
                try
                {
                    Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(Activity);
                    List<string> list = new List<string>();
                    var tag = (sender as ImageView).Tag.ToString();
                    switch (tag.ToLower())
                    {
                        case "playvideo":
                            Intent intent = new Intent(Intent.ActionView);
                            intent.SetDataAndType(Android.Net.Uri.Parse(audioUrlPath), "video/*");
                            StartActivity(Intent.CreateChooser(intent, "Complete action using"));
                            return;
                        case "video":
                            list = new List<string> { "Record Video", "Video Library" };
                            break;
                    }

                    // The options adapter is kept in a field because ListSortClicked reads the
                    // tapped item from it by index.
                    announceMentOptionAdapter = new AnnouncementOptionDataAdapter(Activity, list, "sorting");
                    ListView lv = new ListView(Activity);
                    lv.LayoutParameters = new ViewGroup.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
                    lv.Adapter = announceMentOptionAdapter;
                    // Item 0 starts checked, and each tap calls ListSortClicked, which starts the
                    // chosen action and closes the dialog.
                    alert.SetSingleChoiceItems(announceMentOptionAdapter, 0, ListSortClicked);
                    alert.Create();
                    alert.Show();
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// Lists the sort clicked.
            /// </summary>
            /// <param name="sender">The sender.</param>
            /// <param name="e">The E.</param>
            private void ListSortClicked(object sender, Android.Content.DialogClickEventArgs e)
            {
                try
                {
                    // The tapped item's text is matched in lower case, so the labels built in
                    // ChooseAudioFileFromSource_Click and these cases have to stay in step.
                    // Unmatched text does nothing, and the dialog is still dismissed in the
                    // finally block.
                    var selectedItem = announceMentOptionAdapter.GetItem(e.Which);
                    switch (selectedItem.ToString().ToLower())
                    {
                        case "record video":
                            CaptureVideo();
                            break;
                        case "video library":
                            PickFile("video");
                            break;
                    }
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error("DEMO APP", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
                finally
                {
                    ((AlertDialog)sender).Dismiss();
                }
            }

            /// <summary>
            /// Picks the file.
            /// </summary>
            /// <param name="fileType">Type of the file.</param>
            private void PickFile(string fileType)
            {
                try
                {
                    Intent intent = new Intent(Intent.ActionGetContent);

                    if (fileType.Equals("video"))
                    {
                        intent = new Intent(Activity, typeof(VideoLibraryActivity));
                        StartActivityForResult(intent, VideoRequestCode);
                    }
                    else
                    {
                        intent.SetType("audio/*");
                        StartActivityForResult(intent, ImageRequestCode);
                    }
                }
                catch (Java.Lang.Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// This function will be invoked once the video play completed.
            /// </summary>
            private void StopPlaying()
            {
                // Stop, release and null out the player, so a second call does nothing and a
                // released player is never reused.
                if (mediaPlayer != null)
                {
                    mediaPlayer.Stop();
                    mediaPlayer.Release();
                    mediaPlayer = null;
                }
            }

            /// <summary>
            /// This method invoked when user clicks on video play button.
            /// </summary>
            /// <param name="sender">The sender.</param>
            /// <param name="e">The instance containing the event data.</param>
            private void VideoPlay_CLick(object sender, EventArgs e)
            {
                try
                {
                    Activity.RunOnUiThread(() =>
                    {
                    });
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error("ERROR::", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// This function will invoke once the video has been captured from the camera.
            /// </summary>
            private void CaptureVideo()
            {
                try
                {
                    // A new GUID-named "_temp.mp4" file in the shared directory is set before the
                    // camera starts. Each recording gets its own file, and OnActivityResult finds
                    // it again through the same static field.
                    var intent = new Android.Content.Intent(Android.Provider.MediaStore.ActionVideoCapture);
                    Utility.CreateFilePathsForImageOrVideo.File = new Java.IO.File(Utility.CreateFilePathsForImageOrVideo.Dir, System.Guid.NewGuid().ToString() + "_temp.mp4");
                    Android.Net.Uri cameravideoUri = Android.Net.Uri.FromFile(Utility.CreateFilePathsForImageOrVideo.File);
                    // ExtraOutput tells the camera app to write the recording to that file URI.
                    intent.PutExtra(Android.Provider.MediaStore.ExtraOutput, cameravideoUri);
                    intent.PutExtra("return-data", true);
                    StartActivityForResult(intent, VideoCaptureRequestCode);
                }
                catch (Exception)
                {
                    // Any failure to build or launch the capture intent is passed to
                    // Utility.MarshmollPermisstions.
                    Utility.MarshmollPermisstions(Activity);
                }
            }

            /// <summary>
            /// Categories the spinner item click.
            /// </summary>
            /// <param name="sender">The sender.</param>
            /// <param name="e">The instance containing the event data.</param>
            private void CategoryItemSelected_Click(object sender, Android.Widget.AdapterView.ItemSelectedEventArgs e)
            {
                try
                {
                    // The adapter exists only when categories were loaded. Without it, a selection
                    // event leaves selectedCategoryData unchanged.
                    if (categorySpinnerDataAdapter != null)
                    {
                        selectedCategoryData = categorySpinnerDataAdapter[e.Position];
                    }
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error("ERROR::", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// Sends the video blog post data click.
            /// </summary>
            /// <param name="sender">The sender.</param>
            /// <param name="e">The instance containing the event data.</param>
            private void SendVideoBlogPostData_Click(object sender, EventArgs e)
            {
                try
                {
                    // Checks run in order: a non-empty title, then at least one selected group.
                    // Each failure shows a toast and stops before anything is uploaded.
                    if (string.IsNullOrEmpty(Activity.FindViewById<EditText>(Resource.Id.BlogTitle).Text))
                    {
                        Android.Widget.Toast.MakeText(Activity, "Please enter Video title", ToastLength.Long).Show();
                        return;
                    }

                    if (allGroupsDataAdapter == null || allGroupsDataAdapter.UserSelectedGroupsList == null || allGroupsDataAdapter.UserSelectedGroupsList.Count <= 0)
                    {
                        Android.Widget.Toast.MakeText(Activity, "Please select group to send", ToastLength.Long).Show();
                        return;
                    }

                    ActivityHelperModel mymodel = new ActivityHelperModel();
                    mymodel.Activity = new Activity2Person();
                    // The post is typed as "video" and titled from the text field.
                    mymodel.Activity.Type = "video";
                    mymodel.Activity.RelevantDataTitle = Activity.FindViewById<EditText>(Resource.Id.BlogTitle).Text;

                    // The creator id is parsed from a stored preference. A missing or malformed
                    // value makes the Guid constructor throw here, and the exception goes to the
                    // shared handler, so nothing is sent.
                    mymodel.Activity.CreatedByPersonId = new Guid(Utility.GetUserPreference("UserUniqueId"));
                    mymodel.Activity.CreatedByPersonName = Utility.GetUserPreference("UserName");

                    var selGroupData = allGroupsDataAdapter.UserSelectedGroupsList;
                    var selectedList = new List<GroupInfo2Model>();
                    // Each selected group becomes a GroupInfo2Model. IsHierarchy is true only when
                    // F6 equals "HIERARCHY" exactly, so "hierarchy" or a null F6 gives false.
                    foreach (var selData in selGroupData)
                    {
                        var addGroupData = new GroupInfo2Model
                        {
                            GroupId = selData.Id.ToString(),
                            IsHierarchy = string.IsNullOrEmpty(selData.F6) || !selData.F6.Equals("HIERARCHY") ? false : true,
                            GroupName = selData.Name
                        };

                        selectedList.Add(addGroupData);
                    }
                    mymodel.Activity.GroupInfo = selectedList;
                    // Every post from this screen is marked with the AnnouncementPublished action
                    // type.
                    mymodel.Activity.ActionType = ActivityType.AnnouncementPublished.ToString();

                    // Whether any media was chosen is checked later in SendVideroBlogPostToAll,
                    // which needs files to hold at least one path.
                    SendVideroBlogPostToAll(mymodel);
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error("ERROR::", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// Opens the group/team selection.
            /// </summary>
            /// <param name="sender">The sender.</param>
            /// <param name="e">The instance containing the event data.</param>
            private void AddSelectOrTeam_Click(object sender, EventArgs e)
            {
                try
                {
                    var intent = new Intent(Activity, typeof(GroupsFilterActivity));
                    // The current selection is passed to GroupsFilterActivity as JSON under
                    // "GroupsData" when the adapter holds any groups.
                    if (allGroupsDataAdapter != null && allGroupsDataAdapter.UserSelectedGroupsList.Count > 0)
                    {
                        intent.PutExtra("GroupsData", JsonConvert.SerializeObject(allGroupsDataAdapter.UserSelectedGroupsList));
                    }
                    // The static selection fields are reset before launch, so the group refresh at
                    // the top of OnActivityResult does not pick up a selection left from an
                    // earlier visit.
                    GroupsFilterActivity.FilterGroupsMainActivity.TempGroupsList = null;
                    GroupsFilterActivity.FilterGroupsMainActivity.SelectedGroupsList = null;
                    GroupsFilterActivity.FilterGroupsMainActivity.IsEntireHierarchy = false;
                    GroupsFilterActivity.FilterGroupsMainActivity.IsEntireHierarchy = false;
                    intent.PutExtra("ShowSelectionInGroups", "ShowSelectionInGroups");
                    // The filter screen's result returns under GroupSelectionRequestCode and is
                    // applied in OnActivityResult.
                    StartActivityForResult(intent, GroupSelectionRequestCode);
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error("ERROR::", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// Deletes the selected groups click.
            /// </summary>
            /// <param name="sender">The sender.</param>
            /// <param name="e">The instance containing the event data.</param>
            private void DeleteSelectedGroups_Click(object sender, EventArgs e)
            {
                try
                {
                    // Answering Yes replaces the adapter list with a new empty one, hides the
                    // delete row, and redraws the list. No only closes the dialog.
                    Util.Alert dialog1 = new Util.Alert(Activity, AlertType.INFO, string.Empty, "do want delete all groups?", "Yes", "No", true);
                    dialog1.Click += (object o, EventArgs e3) =>
                    {
                        AlertResult result = (AlertResult)o;
                        if (result == AlertResult.FIRST_BUTTON)
                        {
                            Activity.FindViewById<LinearLayout>(Resource.Id.deleteGroups).Visibility = ViewStates.Gone;
                            allGroupsDataAdapter.UserSelectedGroupsList = new List<Groups>();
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
                    Android.Util.Log.Error("ERROR::", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }

            }
            #endregion [Private Functions]
        }
    }
}
