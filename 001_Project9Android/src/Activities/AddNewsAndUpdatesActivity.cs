/*
 * An activity that hosts a single fragment in which the user composes a news post: a title, a
 * description, detail text, a category, one image and one or more target groups. The fragment
 * keeps the form state in fields: the image bytes, the group adapter's selected list and, in edit
 * mode, the post being changed. OnActivityCreated wires the controls and optionally pre-fills them
 * from the "EditActivitiData" intent extra. OnActivityResult takes back picked images and the
 * group selection made in GroupsFilterActivity. Saving validates the form and calls
 * Utility.MainConnection.CreateOrUpdateNewsAsync, and the reply arrives later through the static
 * VALSAVANSocketManager.OnCreateOrUpdateNewsDataResponse event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Project9Android.Fragments;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using PCLServiceLib;
using Android.Graphics;
using Project9Web.Entities;
using Project9Android.Util;
using Java.IO;
using Android.Provider;
using Project9Entities.Entities;
using System.IO;
using Project9Android.Adapters;
using Newtonsoft.Json;
using Project9Entities.OperationalEntities;
using Project9Entities.Exceptions;
using static Android.Widget.AdapterView;
using Project9Entities.Helpers;
using Android.Media;

namespace Project9Android.Activities
{
    /// <summary>
    /// Locks the screen to portrait. AdjustPan makes the soft keyboard pan the window instead of
    /// resizing the layout.
    /// </summary>
    [Activity(Label = "AddNewsandUpdatesActivity",
            Theme = "@style/AppTheme",
            WindowSoftInputMode = SoftInput.AdjustPan,
            ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class AddNewsAndUpdatesActivity : BaseActivity
    {
        /// <summary>
        /// The toolbar Up button (Android.Resource.Id.Home) closes the screen, and every other item
        /// goes to the base class. If Finish throws, the error is reported and control falls
        /// through to the base call after the catch.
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
                return base.OnOptionsItemSelected(item);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this);
            }
            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// Lets the base class handle Back and then finishes the activity, with any error passed to
        /// ExceptionHandler.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                base.OnBackPressed();
                Finish();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }

        /// <summary>
        /// All of the UI lives in the nested fragment. Each OnCreate attaches a new fragment
        /// instance, so its fields (image bytes, selected groups, edit model) start out null or
        /// empty.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetFragmentToParentContainer(new AddNewsAndUpdatesFragmentActivity());
        }

        /// <summary>
        /// The fragment that holds the form. Setup runs in OnActivityCreated, picker and group
        /// results come through OnActivityResult, and CreateOrUpdateBlogPost and its response
        /// handler carry out the save.
        /// </summary>
        public class AddNewsAndUpdatesFragmentActivity : BaseFragment
        {
            /// <summary>
            /// Holds the picked image bytes for this fragment instance. Upload sends whatever was
            /// stored last.
            /// </summary>
            private byte[] entryImageBytes;
            /// <summary>
            /// Built from categoryList after it is filtered to NEWS categories.
            /// CategoryItemSelected_Click indexes into it by spinner position.
            /// </summary>
            private CategorySpinnerDataAdapter categorySpinnerDataAdapter;
            private List<Category> categoryList;
            private SpinnerItemAdapter spinnerAdapter;
            /// <summary>
            /// Stays null until the spinner raises ItemSelected. While it is null, the saved
            /// article has no category.
            /// </summary>
            private Category selectedCategoryData;
            private Android.App.Dialog snagFilterDialog;
            /// <summary>
            /// Holds the thumbnail bitmap read from the "data" extra of a requestCode 0 result.
            /// </summary>
            private Bitmap bitmapMaster;
            private Groups selectedGroups;
            /// <summary>
            /// The adapter's UserSelectedGroupsList is the only list that CreateOrUpdateBlogPost
            /// sends as target groups. This field is replaced in OnActivityCreated,
            /// OnActivityResult and PopulateNewsDataForEdit, so the list attached last is the one
            /// that counts.
            /// </summary>
            AllGroupsDataAdapter allGroupsDataAdapter;
            /// <summary>
            /// Filled from Utility.GetAllMyGroupsData in create mode. Only its Count is read.
            /// </summary>
            private List<Groups> structureBaseLevelData = new List<Groups>();
            /// <summary>
            /// Groups returned as JSON by the group filter screen (request code 10021). In create
            /// mode the adapter also starts out on this list.
            /// </summary>
            private List<Groups> customClientGroupsModel = new List<Groups>();
            /// <summary>
            /// Non-null only in edit mode. Its Id is copied into the saved activity, so the server
            /// gets an existing id instead of a new one.
            /// </summary>
            private Activity2PersonClientModel activity2PersonClientModel;
            /// <summary>
            /// Most recent picked image, after the 300-pixel-wide scaling. Its bytes become
            /// entryImageBytes.
            /// </summary>
            private Bitmap scaledBitmap;
            /// <summary>
            /// Inflates the AddNewsAndUpdates layout without attaching it. If inflation throws, the
            /// error is logged and reported and the method returns null. Controls are later found
            /// through Activity.FindViewById, which works only once this view is attached.
            /// </summary>
            public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
            {
                View view = null;
                try
                {
                    view = inflater.Inflate(Resource.Layout.AddNewsAndUpdates, container, false);
                }
                catch (Exception ex)
                {
                    global::Android.Util.Log.Error("error", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
                return view;
            }

            public override void OnResume()
            {
                base.OnResume();
                try
                {
                    base.OnResume();
                }
                catch (Exception ex)
                {
                    global::Android.Util.Log.Error("YUVA KERATALU", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// Removes the response handler from the static event so a late server reply does not
            /// call into a destroyed fragment. The handler also removes itself on its first call.
            /// </summary>
            public override void OnDestroy()
            {
                VALSAVANSocketManager.OnCreateOrUpdateNewsDataResponse -= CreateOrUpdateNewsAndUpdateResponse;
                base.OnDestroy();
            }
            /// <summary>
            /// File path of an image chosen through requestCode 0. It is the URI path when that has
            /// a file extension, otherwise the path resolved by Utility.GetPathToImage.
            /// </summary>
            private string imgPath = string.Empty;
            /// <summary>
            /// Handles results from the group filter screen (10021) and from image selection (0 and
            /// 1). The group refresh from the static SelectedGroupsList runs first, before the
            /// cancel check. Any exception is logged and reported, and the form keeps its earlier
            /// state.
            /// </summary>
            public override void OnActivityResult(int requestCode, int resultCode, Intent data)
            {
                base.OnActivityResult(requestCode, resultCode, data);
                try
                {
                    // Keeps only groups whose F5 is exactly "true". For example, F5 values "true",
                    // null and "false" leave one group in the list. Because this runs before the
                    // resultCode check, a cancelled result can still refresh the list.
                    if (GroupsFilterActivity.FilterGroupsMainActivity.SelectedGroupsList != null && GroupsFilterActivity.FilterGroupsMainActivity.SelectedGroupsList.Any(m => !string.IsNullOrEmpty(m.F5) && m.F5.Equals("true")))
                    {
                        var userSelectedGroups = GroupsFilterActivity.FilterGroupsMainActivity.SelectedGroupsList.Where(m => !string.IsNullOrEmpty(m.F5) && m.F5.Equals("true")).ToList();
                        var temList = userSelectedGroups;


                        // Creates the adapter and binds it to groupList the first time; after that
                        // it swaps the list and calls NotifyDataSetChanged. Either way the list
                        // shown and the list saved stay the same object.
                        if (allGroupsDataAdapter == null)
                        {
                            allGroupsDataAdapter = new AllGroupsDataAdapter(Activity as BaseActivity, temList);
                            var groupList = (ListView)(Activity as Activity).FindViewById<ListView>(Resource.Id.groupList);
                            groupList.Adapter = allGroupsDataAdapter;
                        }
                        else
                        {
                            allGroupsDataAdapter.UserSelectedGroupsList = temList;
                            allGroupsDataAdapter.NotifyDataSetChanged();
                        }
                        ((Activity as Activity).FindViewById<LinearLayout>(Resource.Id.deleteAll)).Visibility = ViewStates.Visible;
                    }
                    // A resultCode of 0 is Activity.Result.Canceled, so cancelled pickers and
                    // dialogs stop here before any extras are read.
                    if (resultCode == 0)
                    {
                        return;
                    }
                    // 10021 is the request code AddSelectOrTeam_Click passes to
                    // StartActivityForResult. The selection comes back as a JSON list in the
                    // "GroupsData" extra.
                    if (requestCode == 10021)

                    {

                        var userSelectedGroupsData = data.GetStringExtra("GroupsData");
                        if (!string.IsNullOrEmpty(userSelectedGroupsData))
                        {
                            customClientGroupsModel = JsonConvert.DeserializeObject<List<Groups>>(userSelectedGroupsData);
                            // ToList forces the Select, so F1 is set to "true" on every returned
                            // group. The projected list itself is discarded.
                            customClientGroupsModel.Select(m => m.F1 = "true").ToList(); //Hierarchial choosen

                            if (allGroupsDataAdapter == null)
                            {
                                allGroupsDataAdapter = new AllGroupsDataAdapter(Activity as BaseActivity, customClientGroupsModel);
                                var groupList = (ListView)(Activity as Activity).FindViewById<ListView>(Resource.Id.groupList);
                                groupList.Adapter = allGroupsDataAdapter;
                            }
                            else
                            {
                                allGroupsDataAdapter.UserSelectedGroupsList = customClientGroupsModel;
                                allGroupsDataAdapter.NotifyDataSetChanged();
                            }
                            ((LinearLayout)(Activity as Activity).FindViewById<LinearLayout>(Resource.Id.deleteAll)).Visibility = ViewStates.Visible;
                        }

                        // Returns so a group result never reaches the image branches below.
                        return;
                    }

                    // For requestCode 0, a result with extras supplies a thumbnail bitmap under
                    // "data". A result without extras only triggers a media scan of its URI. In
                    // both cases the code then tries to decode the full file named by data.Data.
                    if (requestCode == 0)
                    {
                        Bundle extras = null;

                        if (data != null)
                        {
                            extras = data.Extras;
                        }
                        ImageView mainThreadImage = (Activity as Activity).FindViewById<ImageView>(Resource.Id.addMainMyGroupsImage);
                        if (extras != null)
                        {
                            // The thumbnail bytes are stored at once. They remain the upload image
                            // if the code returns before the full decode, for example when
                            // data.Data is null.
                            bitmapMaster = (Bitmap)extras.GetParcelable("data");

                            if (bitmapMaster == null)
                            {
                                mainThreadImage.SetBackgroundResource(Resource.Drawable.grey);
                            }
                            else
                            {
                                entryImageBytes = Utility.GetImageBytesFromBitmap(bitmapMaster);
                                mainThreadImage.SetImageBitmap(bitmapMaster);
                            }
                        }
                        else
                        {
                            // Broadcasts ActionMediaScannerScanFile for the returned URI so the
                            // media store indexes it.
                            Android.Net.Uri contentUri = data.Data;

                            Intent mediaScanIntent = new Intent(Intent.ActionMediaScannerScanFile);
                            Android.Net.Uri contentUri1 = contentUri;
                            mediaScanIntent.SetData(contentUri1);
                            (Activity as Activity).SendBroadcast(mediaScanIntent);
                        }
                        // Without a URI there is no file to decode, so the method returns and
                        // entryImageBytes keeps whatever was stored earlier.
                        Android.Net.Uri imgpath = data.Data;
                        if (imgpath != null)
                            imgPath = string.IsNullOrEmpty(System.IO.Path.GetExtension(data.Data.Path)) ? Utility.GetPathToImage(Activity,imgpath) : data.Data.Path;
                        else
                            return;


                        // InJustDecodeBounds is switched back to false, so DecodeFile returns
                        // pixels and not just bounds. InSampleSize 2 halves both sides, so a
                        // 4000x3000 file decodes to 2000x1500.
                        BitmapFactory.Options options = new BitmapFactory.Options();
                        options.InJustDecodeBounds = true;
                        options.InSampleSize = 2;
                        options.InJustDecodeBounds = false;


                        // Gives the decoder a 16 KB scratch buffer (16 * 1024 = 16384 bytes).
                        options.InTempStorage = new byte[16 * 1024];

                        scaledBitmap = BitmapFactory.DecodeFile(imgPath, options);
                        // Scaled to 300 wide with the aspect ratio kept, so a 2000x1500 decode
                        // becomes 300x225. Filtering is off.
                        scaledBitmap = Bitmap.CreateScaledBitmap(scaledBitmap, 300, scaledBitmap.Height * 300 / scaledBitmap.Width, false);


                        // Reads the EXIF orientation tag from the same file path and defaults to
                        // OrientationNormal when the tag is absent.
                        ExifInterface exif = new ExifInterface(imgPath);
                        int rotation = 0;
                        int orientation = exif.GetAttributeInt(ExifInterface.TagOrientation,
                                ExifInterface.OrientationNormal);

                        // Standard EXIF orientation values 3, 6 and 8 map to 180, 90 and 270
                        // degrees; any other value leaves 0. The rotation is applied only to the
                        // ImageView, so the bytes stored below keep the file's unrotated pixel
                        // layout.
                        switch (orientation)
                        {
                            case 3:
                                rotation = 180;
                                break;
                            case 6:
                                rotation = 90;
                                break;
                            case 8:
                                rotation = 270;
                                break;
                        }
                        (Activity as Activity).FindViewById<ImageView>(Resource.Id.addMainMyGroupsImage).Rotation = rotation;
                        // These scaled bytes replace any thumbnail bytes stored earlier and are
                        // what the upload sends.
                        entryImageBytes = Utility.GetImageBytesFromBitmap(scaledBitmap);
                        (Activity as Activity).FindViewById<ImageView>(Resource.Id.addMainMyGroupsImage).SetImageBitmap(scaledBitmap);
                        (Activity as Activity).FindViewById<ImageView>(Resource.Id.addMainMyGroupsImage).SetScaleType(ImageView.ScaleType.CenterCrop);

                    }
                    else if (requestCode == 1)
                    {
                        // requestCode 1 reads the file at
                        // Utility.CreateFilePathsForImageOrVideo.File and broadcasts a media scan
                        // for it before decoding.
                        Intent mediaScanIntent = new Intent(Intent.ActionMediaScannerScanFile);
                        Android.Net.Uri contentUri = Android.Net.Uri.FromFile(Utility.CreateFilePathsForImageOrVideo.File);
                        mediaScanIntent.SetData(contentUri);
                        (Activity as Activity).SendBroadcast(mediaScanIntent);
                        string cameraPath = Utility.CreateFilePathsForImageOrVideo.File.Path;
                        BitmapFactory.Options cameraOptions = new BitmapFactory.Options();
                        cameraOptions.InSampleSize = 2;
                        scaledBitmap = BitmapFactory.DecodeFile(cameraPath, cameraOptions);
                        // A failed decode returns null, so the method exits and leaves both the
                        // preview and entryImageBytes unchanged.
                        if (scaledBitmap == null)
                        {
                            return;
                        }
                        // Same 300-pixel-wide scaling as the gallery branch: a 1500x2000 decode
                        // becomes 300 by 2000*300/1500 = 400.
                        scaledBitmap = Bitmap.CreateScaledBitmap(scaledBitmap, 300, scaledBitmap.Height * 300 / scaledBitmap.Width, false);
                        // Inline form of the EXIF mapping above: 3 gives 180, 6 gives 90, 8 gives
                        // 270 and any other value gives 0, applied to the preview view only.
                        int cameraOrientation = new ExifInterface(cameraPath).GetAttributeInt(ExifInterface.TagOrientation, ExifInterface.OrientationNormal);
                        (Activity as Activity).FindViewById<ImageView>(Resource.Id.addMainMyGroupsImage).Rotation = cameraOrientation == 3 ? 180 : cameraOrientation == 6 ? 90 : cameraOrientation == 8 ? 270 : 0;
                        entryImageBytes = Utility.GetImageBytesFromBitmap(scaledBitmap);
                        (Activity as Activity).FindViewById<ImageView>(Resource.Id.addMainMyGroupsImage).SetImageBitmap(scaledBitmap);
                        (Activity as Activity).FindViewById<ImageView>(Resource.Id.addMainMyGroupsImage).SetScaleType(ImageView.ScaleType.CenterCrop);
                    }
                }
                catch (Exception ex)
                {
                    global::Android.Util.Log.Error("Error", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// Sets the title and Up button, shows the white save icon and wires it, then branches.
            /// With a non-empty "EditActivitiData" extra the form is pre-filled; otherwise the
            /// create-mode controls, fonts and group footer are set up.
            /// </summary>
            public override void OnActivityCreated(Bundle p0)
            {
                try
                {
                    base.OnActivityCreated(p0);
                    var baseAct = (Activity as BaseActivity);
                    baseAct.Title = "News and Updates";
                    baseAct.SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                    // Publishes the host activity through the static BaseFragment.CurrentActivity.
                    BaseFragment.CurrentActivity = Activity;

                    (Activity as Activity).FindViewById<ImageView>(Resource.Id.createArticleSave).SetImageResource(Resource.Drawable.ic_settings_white_36dp);
                    (Activity as Activity).FindViewById<ImageView>(Resource.Id.createArticleSave).Visibility = ViewStates.Visible;
                    (Activity as Activity).FindViewById<ImageView>(Resource.Id.createArticleSave).SetColorFilter(Color.ParseColor("#ffffff"));

                    (Activity as Activity).FindViewById<ImageView>(Resource.Id.createArticleSave).Click += delegate
                    {
                        // The save icon goes straight to CreateOrUpdateBlogPost. The handler is
                        // added each time OnActivityCreated runs for this activity.
                        CreateOrUpdateBlogPost();
                    };

                    // time to read Activitynewpage intented data for edit
                    string editActivitiData = (Activity as Activity).Intent.GetStringExtra("EditActivitiData");


                    // Edit mode returns early. The spinner selection handler, footer view and font
                    // setup below are not attached for it.
                    if (!string.IsNullOrEmpty(editActivitiData))
                    {
                        // Kept in the field, so a save updates this post instead of creating one.
                        activity2PersonClientModel = JsonConvert.DeserializeObject<Activity2PersonClientModel>(editActivitiData);
                        // A JSON body that deserializes to null skips the pre-fill. The image
                        // click handler and PopulateNewsDataForEdit below still run.
                        if (activity2PersonClientModel != null)
                        {
                            (Activity as Activity).FindViewById<EditText>(Resource.Id.createArticleTitle).Text = activity2PersonClientModel.RelevantDataTitle;
                            (Activity as Activity).FindViewById<EditText>(Resource.Id.createArticleSubject).Text = activity2PersonClientModel.RelevantDataDescription;

                            // Categories come from the "BlogCategories" user preference as JSON.
                            // Only entries whose ContentType matches NEWS regardless of case are
                            // kept, so "news" qualifies and a null ContentType is dropped.
                            string menuCategories = Utility.GetUserPreference("BlogCategories");
                            if (!string.IsNullOrEmpty(menuCategories))
                            {
                                categoryList = JsonConvert.DeserializeObject<List<Category>>(menuCategories);

                                categoryList = categoryList.Where(m => !string.IsNullOrEmpty(m.ContentType) && m.ContentType.ToUpper().Equals(ArticleContentType.NEWS.ToString().ToUpper())).ToList();
                                categorySpinnerDataAdapter = new CategorySpinnerDataAdapter(Activity, categoryList);
                                (Activity as Activity).FindViewById<Spinner>(Resource.Id.Category_Spinner).Adapter = categorySpinnerDataAdapter;
                            }

                            // An ImageURL containing "http" is used as is, and any other value is
                            // prefixed with LibraryConstants.IMAGECDNPATH. For example,
                            // "img/a.png" becomes IMAGECDNPATH + "img/a.png". The image is only
                            // downloaded for display; entryImageBytes stays null until the user
                            // picks a new image.
                            if (!string.IsNullOrEmpty(activity2PersonClientModel.ImageURL))
                            {
                                var imgMyGroups = (Activity as Activity).FindViewById<ImageView>(Resource.Id.addMainMyGroupsImage);
                                string path = activity2PersonClientModel.ImageURL;
                                if (activity2PersonClientModel.ImageURL.Contains("http"))
                                {
                                    path = activity2PersonClientModel.ImageURL;
                                }
                                else
                                {
                                    path = LibraryConstants.IMAGECDNPATH + activity2PersonClientModel.ImageURL;
                                }
                                (Activity as BaseActivity).BeginDownloadingImage(imgMyGroups, path, Activity, false, "H");
                            }
                            baseAct.Title = "Update Event";
                        }
                        (Activity as Activity).FindViewById<ImageView>(Resource.Id.addMainMyGroupsImage).Click += File_BrowseClick;
                        // Passes the model even when it is null, because PopulateNewsDataForEdit
                        // checks for null itself.
                        PopulateNewsDataForEdit(activity2PersonClientModel);
                        return;
                    }

                    // Loaded only in create mode. Its Count is compared with 1 below.
                    structureBaseLevelData =Utility.GetAllMyGroupsData();

                    string menuCategories2 = Utility.GetUserPreference("BlogCategories");
                    if (!string.IsNullOrEmpty(menuCategories2))
                    {
                        categoryList = JsonConvert.DeserializeObject<List<Category>>(menuCategories2);

                        // Same NEWS filter as the edit branch, applied to the same
                        // "BlogCategories" preference.
                        categoryList = categoryList.Where(m => !string.IsNullOrEmpty(m.ContentType) && m.ContentType.ToUpper().Equals(ArticleContentType.NEWS.ToString().ToUpper())).ToList();
                        categorySpinnerDataAdapter = new CategorySpinnerDataAdapter(Activity, categoryList);
                        (Activity as Activity).FindViewById<Spinner>(Resource.Id.Category_Spinner).Adapter = categorySpinnerDataAdapter;

                    }
                    ImageView addMyGroupsImage = (Activity as Activity).FindViewById<ImageView>(Resource.Id.addMainMyGroupsImage);
                    addMyGroupsImage.Click += File_BrowseClick;

                    Utility.SetTypeFaceRobotoLight(Activity, (Activity as Activity).FindViewById<EditText>(Resource.Id.createArticleSubject));
                    Utility.SetTypeFaceRobotoLight(Activity, (Activity as Activity).FindViewById<EditText>(Resource.Id.createArticleTitle)); 
                    Utility.SetTypeFaceRobotoLight(Activity, (Activity as Activity).FindViewById<EditText>(Resource.Id.addMainMygroupLocationValue));
                   


                    (Activity as Activity).FindViewById<Spinner>(Resource.Id.Category_Spinner).ItemSelected += CategoryItemSelected_Click;


                    // The footer row holds the "select group/team" link and the delete-all layout.
                    // It is added as a list footer, so it scrolls below the selected groups.
                    var inflater = GetLayoutInflater(p0);
                    var footerView = inflater.Inflate(Resource.Layout.SelectedGroup_Layout, null);
                    ListView groupList1 = (Activity as Activity).FindViewById<ListView>(Resource.Id.groupList);
                    groupList1.AddFooterView(footerView);
                    var tvAddGroupOrTeam2 = footerView.FindViewById<TextView>(Resource.Id.editSelectTeams);
                    tvAddGroupOrTeam2.Text = "select group/team";
                    tvAddGroupOrTeam2.Click += AddSelectOrTeam_Click;

                    var deleteSelectGroupsLayout = footerView.FindViewById<LinearLayout>(Resource.Id.deleteAll);

                    // Removing before adding keeps exactly one DeleteSelectedGroups_Click
                    // subscription on this layout.
                    deleteSelectGroupsLayout.Click -= DeleteSelectedGroups_Click;

                    deleteSelectGroupsLayout.Click += DeleteSelectedGroups_Click;


                    if (structureBaseLevelData != null && structureBaseLevelData.Count == 1)
                    {
                        // The adapter starts on customClientGroupsModel, which is empty unless a
                        // filter result has already arrived. A save before any selection is
                        // therefore rejected with "Please select group to send".
                        allGroupsDataAdapter = new AllGroupsDataAdapter(Activity as BaseActivity, customClientGroupsModel);
                        groupList1.Adapter = allGroupsDataAdapter;
                    }
                    else
                    {
                        allGroupsDataAdapter = new AllGroupsDataAdapter(Activity as BaseActivity, customClientGroupsModel);
                        groupList1.Adapter = allGroupsDataAdapter;
                    }
                    Utility.SetTypeFacePoppinsLight(Activity, footerView.FindViewById<TextView>(Resource.Id.editSelectTeams));
                    Utility.SetTypeFacePoppinsLight(Activity, (Activity as Activity).FindViewById<RadioButton>(Resource.Id.IsBroadcast_Yes));
                    Utility.SetTypeFacePoppinsLight(Activity, (Activity as Activity).FindViewById<RadioButton>(Resource.Id.IsBroadcast_No));
                    Utility.SetTypeFacePoppinsLight(Activity, (Activity as Activity).FindViewById<TextView>(Resource.Id.createArticleCategoryText));
                    Utility.SetTypeFacePoppinsLight(Activity, (Activity as Activity).FindViewById<Button>(Resource.Id.myMainGroupsSaveBtnCreateAndDiscard));
                    Utility.SetTypeFacePoppinsLight(Activity, (Activity as Activity).FindViewById<TextView>(Resource.Id.addMainMyGroupTxtNickName));
                    Utility.SetTypeFacePoppinsLight(Activity, (Activity as Activity).FindViewById<TextView>(Resource.Id.addMainMyGroupTxtGroupName));
                    Utility.SetTypeFacePoppinsLight(Activity, (Activity as Activity).FindViewById<TextView>(Resource.Id.addMainMygroupLocationText));
                    Utility.SetTypeFacePoppinsLight(Activity, (Activity as Activity).FindViewById<TextView>(Resource.Id.addMainMyGroupTxtDescription));

                }
                catch (Exception ex)
                {
                    global::Android.Util.Log.Error("ERROR::", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// Turns the edit model's GroupInfo JSON into Groups rows. IsHierarchy is written into
            /// F6 as "HIERARCHY", which CreateOrUpdateBlogPost reads back when saving. The adapter
            /// is replaced only when at least one group is decoded. A malformed GroupId makes new
            /// Guid throw, which is reported and leaves the previous adapter in place.
            /// </summary>
            private void PopulateNewsDataForEdit(Activity2PersonClientModel activity2PersonClientModel)
            {
                try
                {
                    if (activity2PersonClientModel != null && !string.IsNullOrEmpty(activity2PersonClientModel.GroupInfo))
                    {
                        var groupsDataList = JsonConvert.DeserializeObject<List<GroupInfo2Model>>(activity2PersonClientModel.GroupInfo);
                        if (groupsDataList != null && groupsDataList.Count > 0)
                        {
                            var selectedGroupsList = new List<Groups>();

                            foreach (var item in groupsDataList)
                            {
                                var groupModel = new Groups
                                {
                                    Id = new System.Guid(item.GroupId),
                                    F6 = item.IsHierarchy ? "HIERARCHY" : string.Empty,
                                    Name = item.GroupName
                                };
                                selectedGroupsList.Add(groupModel);
                            }

                            var groupList1 = (Activity as Activity).FindViewById<ListView>(Resource.Id.groupList);
                            allGroupsDataAdapter = new AllGroupsDataAdapter(Activity as BaseActivity, selectedGroupsList);
                            groupList1.Adapter = allGroupsDataAdapter;
                        }
                    }
                }
                catch (Exception ex)
                {
                    global::Android.Util.Log.Error("ERROR::", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// Stores the category at the selected spinner position. The adapter check covers the
            /// case where no "BlogCategories" preference existed and no adapter was built.
            /// </summary>
            private void CategoryItemSelected_Click(object sender, ItemSelectedEventArgs e)
            {
                try
                {
                    if (categorySpinnerDataAdapter != null)
                    {
                        selectedCategoryData = categorySpinnerDataAdapter[e.Position];
                    }
                }
                catch (Exception ex)
                {
                    global::Android.Util.Log.Error("ERROR::", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }


            /// <summary>
            /// Routes to CreateOrUpdateBlogPost and logs and reports anything that escapes it.
            /// </summary>
            private void CreateOrUpdateNews_Click(object sender, EventArgs e)
            {
                try
                {
                    CreateOrUpdateBlogPost();
                }
                catch (Exception ex)
                {
                    global::Android.Util.Log.Error("ERROR::", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            //Save Content;
            private void CreateOrUpdateBlogPost()
            {
                // Builds an ActivityHelperModel from the form, then checks in this order: groups,
                // title, image, description, network. The first check that fails shows a message
                // and returns before any request is sent. On success it shows a progress dialog,
                // subscribes to the response event and sends asynchronously.
                try
                {
                    var ActivityHelperModel = new ActivityHelperModel();
                    ActivityHelperModel.Activity = new Project9Entities.Entities.Activity2Person();
                    if (allGroupsDataAdapter == null || allGroupsDataAdapter.UserSelectedGroupsList == null || allGroupsDataAdapter.UserSelectedGroupsList.Count <= 0)
                    {
                        Toast.MakeText(Activity, "Please select group to send", ToastLength.Long).Show();
                        return;
                    }
                    else
                    {
                        ActivityHelperModel.Activity = new Project9Entities.Entities.Activity2Person();
                        if (activity2PersonClientModel != null)
                            ActivityHelperModel.Activity.Id = activity2PersonClientModel.Id;
                        ActivityHelperModel.Activity.CreatedDateTime = System.DateTime.Now;
                        // The "UserUniqueId" preference must hold a Guid string. A missing or
                        // malformed value makes the Guid constructor throw, which the outer catch
                        // reports before anything is sent.
                        ActivityHelperModel.Activity.CreatedByPersonId = new Guid(Utility.GetUserPreference("UserUniqueId"));
                        ActivityHelperModel.Activity.CreatedByPersonName = Utility.GetUserPreference("UserName");
                        ActivityHelperModel.Activity.CreatedDateTime = System.DateTime.Now;

                        ActivityHelperModel.Article = new Article();
                        ActivityHelperModel.Article.DetailedData = (Activity as Activity).FindViewById<EditText>(Resource.Id.addMainMygroupLocationValue).Text;
                        // Without a spinner selection, Article.Category is left unset.
                        if (selectedCategoryData != null)
                            ActivityHelperModel.Article.Category = selectedCategoryData.Id.ToString();
                        ActivityHelperModel.Activity.RelevantDataTitle = (Activity as Activity).FindViewById<EditText>(Resource.Id.createArticleTitle).Text; // Activity.Title


                        ActivityHelperModel.Activity.RelevantDataDescription = (Activity as Activity).FindViewById<EditText>(Resource.Id.createArticleSubject).Text;

                        // Comes from the field set when an image is picked in this screen.
                        ActivityHelperModel.ImageBinaries = entryImageBytes;
                        var userSelectedGroups = new List<GroupInfo2Model>();

                        // Converts each selected row back to GroupInfo2Model. Only F6 exactly
                        // equal to "HIERARCHY" sets IsHierarchy, so "hierarchy" or null both give
                        // false.
                        foreach (var item in allGroupsDataAdapter.UserSelectedGroupsList)
                        {
                            var g1 = new GroupInfo2Model();
                            g1.GroupId = item.Id.ToString();
                            g1.IsHierarchy = (!string.IsNullOrEmpty(item.F6) && item.F6.Equals("HIERARCHY")) ? true : false;
                            g1.GroupName = item.Name;

                            userSelectedGroups.Add(g1);
                        }
                        ActivityHelperModel.Activity.GroupInfo = userSelectedGroups;

                        if (String.IsNullOrEmpty(ActivityHelperModel.Activity.RelevantDataTitle))
                        {
                            Toast.MakeText(Activity, "Please enter title", ToastLength.Long).Show();
                            return;
                        }

                        // A null byte array means no image was picked in this fragment instance.
                        // This applies in edit mode too, where the existing image is only
                        // displayed.
                        if (ActivityHelperModel.ImageBinaries == null)
                        {
                            Toast.MakeText(Activity, "Please Select an Image...", ToastLength.Long).Show();
                            return;
                        }

                        if (string.IsNullOrEmpty(ActivityHelperModel.Activity.RelevantDataDescription))
                        {
                            Toast.MakeText(Activity, "Please enter description", ToastLength.Long).Show();
                            return;
                        }
                        

                        // Checked after validation and before the progress dialog, so an offline
                        // tap shows only the network dialog.
                        if (!Utility.ISNETWORKAVAILABLE)
                        {
                            Utility.ShowNoNetWorkDialog(Activity);
                            return;
                        }
                        Utility.ShowProgressDialogWithOutHeader(Activity, "Saving...", "");
                        // Removing before adding keeps a single subscription even after repeated
                        // taps. The reply comes only through this event, not from the async call.
                        VALSAVANSocketManager.OnCreateOrUpdateNewsDataResponse -= CreateOrUpdateNewsAndUpdateResponse;
                        VALSAVANSocketManager.OnCreateOrUpdateNewsDataResponse += CreateOrUpdateNewsAndUpdateResponse;
                        Utility.MainConnection.CreateOrUpdateNewsAsync(ActivityHelperModel);
                    }
                }
                catch (Exception exce)
                {
                    ExceptionHandler.Instance.HandleException(exce, Activity);
                }
            }

            /// <summary>
            /// Called once per send, since it first removes itself from the event. A non-null
            /// serverEx is rethrown so the typed catches below choose the message. Every path
            /// dismisses the progress dialog, and all UI work is marshalled through RunOnUiThread.
            /// </summary>
            private void CreateOrUpdateNewsAndUpdateResponse(Exception serverEx, ClientResponseHelper responseData, Project9Entities.Entities.Message e)
            {
                try
                {
                    VALSAVANSocketManager.OnCreateOrUpdateNewsDataResponse -= CreateOrUpdateNewsAndUpdateResponse;

                    if (serverEx != null)
                        throw serverEx;
                    (Activity as Activity).RunOnUiThread(() =>
                    {
                        try
                        {
                            Utility.DismissProgressDialogWithOutHeader();


                            // A null response leaves the screen open with an error message so the
                            // user can save again.
                            if (responseData == null)
                            {
                                Utility.ShowDebugMessage("Something went wrong,Unable to publish the News & Updates. Please try again later.", Activity);
                                return;
                            }

                                if (responseData != null)
                                {
                                    // The new activity goes to index 0 of the static home wall
                                    // list, and IsUpdatedWall tells the home screen it changed.
                                    // The host activity is finished before the success message is
                                    // shown.
                                    HomeFragment.HomeWallActivity2PersonsData.Insert(0, responseData.Activity);
                                    HomeFragment.MainWallsFragment.IsUpdatedWall = true;
                                    (Activity as Activity).Finish();
                                    Utility.ShowDebugMessage("News And Update created Successfully.", Activity);
                                }
                            

                        }
                        catch (Exception exce)
                        {
                            Utility.DismissProgressDialogWithOutHeader();
                            ExceptionHandler.Instance.HandleException(exce, Activity);
                        }
                    });

                }
                catch (InternalCommunicationException internalCommunicationEx)
                {
                    (Activity as Activity).RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                         Utility.ShowDebugMessage(internalCommunicationEx.Message, Activity);
                    });
                }
                catch (ConnectivityException connectEx)
                {
                    (Activity as Activity).RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        Utility.ShowDebugMessage(connectEx.Message, Activity);
                    });
                }
                catch (Project9Entities.Exceptions.NoDataFoundException)
                {
                    (Activity as Activity).RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        Utility.ShowDebugMessage("This item has been deleted. You can not perform any operation on this", Activity);
                    });
                }
                catch (Project9Entities.Exceptions.BadRequestException badRequest)
                {
                    (Activity as Activity).RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        Utility.ShowDebugMessage(badRequest.Message, Activity);
                    });
                }
                catch (InvalidUserException)
                {
                    (Activity as Activity).RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        Utility.ShowInvalidUserException(Activity);
                    });
                }
                catch (TokenException)
                {
                    (Activity as Activity).RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        Utility.ShowDebugMessage("Invalid Token.", Activity);
                    });
                }
                catch (Project9Entities.Exceptions.ForbiddenException)
                {
                    (Activity as Activity).RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        Utility.ShowDebugMessage("Forbidden Exception.", Activity);
                    });
                }
                catch (Exception exce)
                {
                    (Activity as Activity).RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        ExceptionHandler.Instance.HandleException(exce, Activity);
                        Utility.ShowDebugMessage(exce.Message, Activity);
                    });
                }
            }

            /// <summary>
            /// A tap on the image opens image selection through the inherited SelectProfilePicture,
            /// called with a null argument.
            /// </summary>
            private void File_BrowseClick(object sender, EventArgs e)
            {
                try
                {
                    SelectProfilePicture(null);
                }
                catch (Exception exce)
                {
                    global::Android.Util.Log.Debug("YUVA KERATALU", exce.Message);
                    ExceptionHandler.Instance.HandleException(exce, Activity);
                }
            }

            /// <summary>
            /// Opens GroupsFilterActivity with request code 10021 and passes the current selection
            /// as JSON in "GroupsData" when it has any rows. The static TempGroupsList,
            /// SelectedGroupsList and IsEntireHierarchy are reset first, so OnActivityResult does
            /// not pick up a selection left from an earlier visit.
            /// </summary>
            private void AddSelectOrTeam_Click(object sender, EventArgs e)
            {
                try
                {
                    Intent activity = new Intent(Activity, typeof(GroupsFilterActivity));
                    if (allGroupsDataAdapter != null)
                    {
                        if (allGroupsDataAdapter.UserSelectedGroupsList.Count > 0)
                        {
                            activity.PutExtra("GroupsData", JsonConvert.SerializeObject(allGroupsDataAdapter.UserSelectedGroupsList));
                        }
                    }
                    GroupsFilterActivity.FilterGroupsMainActivity.TempGroupsList = null;
                    GroupsFilterActivity.FilterGroupsMainActivity.SelectedGroupsList = null;
                    GroupsFilterActivity.FilterGroupsMainActivity.IsEntireHierarchy = false;
                    // The "ShowSelectionInGroups" extra is passed with its own name as the value.
                    activity.PutExtra("ShowSelectionInGroups", "ShowSelectionInGroups");
                    StartActivityForResult(activity, 10021);
                }
                catch (Exception ex)
                {
                    global::Android.Util.Log.Error("ERROR::", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// Asks for confirmation through an Alert whose Click sender is the AlertResult. Only
            /// OK replaces the adapter's list with a new empty list, hides the delete-all layout
            /// and refreshes. Any other answer just dismisses the dialog.
            /// </summary>
            private void DeleteSelectedGroups_Click(object sender, EventArgs e)
            {
                try
                {
                   Alert dialog1 = new Alert(Activity, AlertType.INFO, string.Empty, "do want delete all groups?", "Yes", "No", true);
                    dialog1.Click += delegate (object o, EventArgs e3)
                    {
                        var userOption = (AlertResult)o;
                        if (userOption == AlertResult.OK)
                        {
                            ((Activity as Activity).FindViewById<LinearLayout>(Resource.Id.deleteAll)).Visibility = ViewStates.Gone;
                            // A new empty list is assigned instead of clearing the old one, so
                            // earlier lists such as customClientGroupsModel keep their contents.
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
                    global::Android.Util.Log.Error("ERROR::", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }
        }
    }
}
