/*
 * Runs a screen for creating or editing a benefit post. The activity only places the nested
 * fragment in its container and closes on Home or Back; the fragment does the rest. It fills the
 * form from a JSON model in the launching intent (edit) or from the user's groups (create). It
 * collects target groups from a picker activity and an image from the gallery or camera, both
 * through OnActivityResult. On the tick button it checks the form and sends the post over the
 * shared connection, and the reply comes back through a static event that the fragment subscribes
 * just before sending and removes on reply or destroy.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Database;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using PCLServiceLib;
using Project9Android.Activities;
using Project9Android.Adapters;
using Project9Android.Fragments;
using Project9Android.Util;
using Project9Entities.Entities;
using Project9Entities.Exceptions;
using Project9Entities.Helpers;
using Project9Entities.OperationalEntities;
using Project9Web.Entities;
using Square.Picasso;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Project9Android.Activities
{
    /// <summary>
    /// Locked to portrait with the keyboard hidden on open; the whole form lives in the nested
    /// fragment.
    /// </summary>
    [Activity(Label = "AddNewBenefitsActivity", Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.StateHidden)]
    public class AddNewBenefitsActivity : BaseActivity
    {
        /// <summary>
        /// The toolbar Up arrow closes the screen without saving; any other item goes to the base
        /// class. If handling throws, the error is reported and the base class still gets the item.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                int itemId = item.ItemId;
                if (itemId == Android.Resource.Id.Home)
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
        /// Runs the base back handling, then calls Finish; an exception from either is reported
        /// instead of escaping.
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
        /// Places the form fragment through the base activity's SetFragmentToParentContainer.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            this.SetFragmentToParentContainer(new NewBenefitsFragmentActivity());
        }
        /// <summary>
        /// The form fragment. A non-null editnewsData marks edit mode, and the groups that are sent
        /// are whatever the adapter's UserSelectedGroupsList holds at submit time.
        /// </summary>
        public class NewBenefitsFragmentActivity : BaseFragment
        {
            /// <summary>
            /// File path of the last picked or captured image; the EXIF orientation is read from
            /// this file.
            /// </summary>
            private string imgPath = string.Empty;
            /// <summary>
            /// Image bytes sent as ImageBinaries on submit; null until an image is chosen, and kept
            /// as is when a later pick returns early.
            /// </summary>
            private byte[] entryImageBytes;
            /// <summary>
            /// Groups the user belongs to, loaded only in create mode; exactly one entry makes it
            /// the default target.
            /// </summary>
            List<Groups> structureBaseLevelData = new List<Groups>();
            private CategorySpinnerDataAdapter categorySpinnerDataAdapter = null;
            SpinnerItemAdapter spinnerAdapter;
            private Category selectedCategoryData;
            private Dialog snagFilterDialog;
            /// <summary>
            /// Backing list for the adapter in create mode; replaced whole by the picker result for
            /// request 10021.
            /// </summary>
            List<Groups> customClientGroupsModel = new List<Groups>();
            /// <summary>
            /// Thumbnail bitmap read from the result extras' "data" parcelable.
            /// </summary>
            private Bitmap bitmapMaster;
            private Groups selectedGroups;
            /// <summary>
            /// Holds UserSelectedGroupsList, the list CreateOrUpdateBlogPost sends. It is rebuilt
            /// by the edit path, by create-mode setup, or by a picker result when none exists yet.
            /// </summary>
            private AllGroupsDataAdapter allGroupsDataAdapter;
            /// <summary>
            /// Working bitmap after downsampling and scaling to 300 px wide; the source of
            /// entryImageBytes for gallery and camera picks.
            /// </summary>
            private Bitmap scaledBitmap;
            /// <summary>
            /// Model deserialized from the intent's "EditActivitiData" extra; non-null means edit
            /// mode and supplies the Id on submit.
            /// </summary>
            private Activity2PersonClientModel editnewsData;

            /// <summary>
            /// Inflates the form layout; an inflation failure is logged and reported, and null is
            /// returned as the view.
            /// </summary>
            public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
            {
                View view = null;

                try
                {
                    view = inflater.Inflate(Resource.Layout.NewBenefit_Activity, container, false);
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error("error", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }

                return view;
            }

            /// <summary>
            /// All lookups go through Activity.FindViewById rather than the fragment's own view, so
            /// this runs only once the host activity exists.
            /// </summary>
            public override void OnActivityCreated(Bundle p0)
            {
                try
                {
                    base.OnActivityCreated(p0);

                    // The as-cast guard skips the title and Up-button setup when the host is not a
                    // BaseActivity.
                    if (this.Activity as BaseActivity != null)
                    {
                        ((BaseActivity)this.Activity).Title = "Add Benefits";
                        ((BaseActivity)this.Activity).SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                    }

                    // Publishes the host as BaseFragment's static current activity.
                    BaseFragment.CurrentActivity = this.Activity;

                    // The tick button in the host layout is reused as the submit button: white
                    // tick icon, made visible, and wired to CreateOrUpdateBlogPost.
                    this.Activity.FindViewById<ImageView>(Resource.Id.CreateOrUpdateNews_btn).SetImageResource(Resource.Drawable.py_ic_action_tick);
                    this.Activity.FindViewById<ImageView>(Resource.Id.CreateOrUpdateNews_btn).Visibility = Android.Views.ViewStates.Visible;
                    this.Activity.FindViewById<ImageView>(Resource.Id.CreateOrUpdateNews_btn).SetColorFilter(Android.Graphics.Color.ParseColor("#ffffff"));

                    //// setup right corner button (submit Benefits)
                    this.Activity.FindViewById<ImageView>(Resource.Id.CreateOrUpdateNews_btn).Click += (s, e) => this.CreateOrUpdateBlogPost();

                    string eventData = this.Activity.Intent.GetStringExtra("EditActivitiData");

                    // A non-empty extra means edit mode. Only this branch fills the fields from
                    // the model, and it skips the image click handler, fonts and group footer that
                    // the create branch sets up.
                    if (!string.IsNullOrEmpty(eventData))
                    {
                        editnewsData = JsonConvert.DeserializeObject<Activity2PersonClientModel>(eventData);
                        if (editnewsData != null)
                        {
                            // updating the data to the UI controls
                            this.Activity.FindViewById<EditText>(Resource.Id.NewsHeadLine_edt).Text = editnewsData.RelevantDataTitle;
                            this.Activity.FindViewById<EditText>(Resource.Id.NewsDesc_edt).Text = editnewsData.RelevantDataDescription;

                            var uploadedTextField = this.Activity.FindViewById<LinearLayout>(Resource.Id.uploadImageText_Section);
                            uploadedTextField.Visibility = ViewStates.Gone;

                            if (!string.IsNullOrEmpty(editnewsData.ImageURL))
                            {
                                var uploadedImage = this.Activity.FindViewById<ImageView>(Resource.Id.Imageupload_Event);

                                string imageUrl = editnewsData.ImageURL;
                                // A URL that contains "http" is used as given. Anything else is
                                // treated as a relative path and prefixed with the CDN base, so a
                                // stored "img/a.jpg" becomes IMAGECDNPATH + "img/a.jpg".
                                if (editnewsData.ImageURL.Contains("http"))
                                {
                                    imageUrl = editnewsData.ImageURL;
                                }
                                else
                                {
                                    imageUrl = LibraryConstants.IMAGECDNPATH + editnewsData.ImageURL;
                                }

                                //// setup the image from the URL
                                (this.Activity as BaseActivity).BeginDownloadingImage(uploadedImage, imageUrl, this.Activity, false, "H", null);
                            }

                            // changing the title of the view
                            if (this.Activity as BaseActivity != null)
                            {
                                ((BaseActivity)this.Activity).Title = "Update Event";
                            }
                        }

                        // Called even when deserialization gave null; the method itself ignores a
                        // null model.
                        this.PopulateBenefitDataForEdit(editnewsData);
                    }
                    else
                    {
                        //// make default network(top level) as default selected group
                        structureBaseLevelData = Utility.GetAllMyGroupsData();
                        // A group is preselected only when there is exactly one. With none or
                        // several, the user has to pick through the footer button.
                        if (structureBaseLevelData != null && structureBaseLevelData.Count == 1)
                        {
                            selectedGroups = structureBaseLevelData[0];
                            this.customClientGroupsModel.Add(structureBaseLevelData[0]);
                            this.Activity.FindViewById<TextView>(Resource.Id.SelectGroup).Text = structureBaseLevelData[0].Name;
                        }

                        LinearLayout ImageuploadOption = this.Activity.FindViewById<LinearLayout>(Resource.Id.uploadImageText_Section);
                        ImageuploadOption.Visibility = ViewStates.Gone;
                        var mainImage = this.Activity.FindViewById<ImageView>(Resource.Id.Imageupload_Event);

                        // Tapping the preview image starts image selection; only create mode
                        // attaches this handler.
                        mainImage.Click += this.File_BrowseClick;

                        //// using the font to all text views
                        Utility.SetTypeFaceRobotoLight(this.Activity, this.Activity.FindViewById<EditText>(Resource.Id.NewsDesc_edt));
                        Utility.SetTypeFaceRobotoLight(this.Activity, this.Activity.FindViewById<EditText>(Resource.Id.NewsHeadLine_edt));
                        Utility.SetTypeFaceRobotoLight(this.Activity, this.Activity.FindViewById<EditText>(Resource.Id.Website_edt));

                        // The footer with the add and delete controls is appended under the group
                        // list, so it scrolls with the selected groups.
                        LayoutInflater inflaterMain = this.GetLayoutInflater(p0);
                        View footerView = inflaterMain.Inflate(Resource.Layout.GroupsSelectionFooterView_Layout, null);
                        ListView allGroupsListView = this.Activity.FindViewById<ListView>(Resource.Id.SelectGroupListView);

                        allGroupsListView.AddFooterView(footerView);

                        footerView.FindViewById<TextView>(Resource.Id.AddSelectGroups_btn).Text = "select group/team";
                        footerView.FindViewById<TextView>(Resource.Id.AddSelectGroups_btn).Click += this.AddSelectOrTeam_Click;
                        // The -= before += leaves at most one delete handler on this footer
                        // button.
                        footerView.FindViewById<LinearLayout>(Resource.Id.DeleteSelectedGroups_btn).Click -= this.DeleteSelectedGroups_Click;
                        footerView.FindViewById<LinearLayout>(Resource.Id.DeleteSelectedGroups_btn).Click += this.DeleteSelectedGroups_Click;

                        // Both branches bind an adapter over customClientGroupsModel, which holds
                        // the single default group or nothing.
                        if (structureBaseLevelData != null && structureBaseLevelData.Count == 1)
                        {
                            this.allGroupsDataAdapter = new AllGroupsDataAdapter((BaseActivity)this.Activity, this.customClientGroupsModel);
                            allGroupsListView.Adapter = this.allGroupsDataAdapter;
                        }
                        else
                        {
                            this.allGroupsDataAdapter = new AllGroupsDataAdapter((BaseActivity)this.Activity, this.customClientGroupsModel);
                            allGroupsListView.Adapter = this.allGroupsDataAdapter;
                        }

                        Utility.SetTypeFacePoppinsLight(this.Activity, footerView.FindViewById<TextView>(Resource.Id.AddSelectGroups_btn));
                        //// setting the fonts
                        Utility.SetTypeFacePoppinsLight(this.Activity, this.Activity.FindViewById<RadioButton>(Resource.Id.externalwebsite));
                        Utility.SetTypeFacePoppinsLight(this.Activity, this.Activity.FindViewById<RadioButton>(Resource.Id.internalwebsite));
                        Utility.SetTypeFacePoppinsLight(this.Activity, this.Activity.FindViewById<TextView>(Resource.Id.ImageOption_lbl));
                        Utility.SetTypeFacePoppinsLight(this.Activity, this.Activity.FindViewById<Button>(Resource.Id.clearimageupload_btn));
                        Utility.SetTypeFacePoppinsLight(this.Activity, this.Activity.FindViewById<TextView>(Resource.Id.websitenamelbl));
                        Utility.SetTypeFacePoppinsLight(this.Activity, this.Activity.FindViewById<TextView>(Resource.Id.yesRadiobtnlbl));
                        Utility.SetTypeFacePoppinsLight(this.Activity, this.Activity.FindViewById<TextView>(Resource.Id.nobtnlbl));
                        Utility.SetTypeFacePoppinsLight(this.Activity, this.Activity.FindViewById<TextView>(Resource.Id.noWebsitebtnlbl));
                    }
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error("ERROR::", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
            }

            /// <summary>
            /// Handles three request codes: 10021 from the group picker, 0 for a picked image and 1
            /// for a camera capture. Group state shared through GroupsFilterActivity's static lists
            /// is read first.
            /// </summary>
            public override void OnActivityResult(int requestCode, Android.App.Result resultCode, Intent data)
            {
                base.OnActivityResult(requestCode, resultCode, data);

                try
                {
                    //// Assign the groups (for bottom added group selections)
                    if (GroupsFilterActivity.FilterGroupsMainActivity.SelectedGroupsList != null)
                    {
                        List<Groups> bottomSelectedGroups = GroupsFilterActivity.FilterGroupsMainActivity.SelectedGroupsList.Where(m => !string.IsNullOrEmpty(m.F5) && m.F5.Equals("true")).ToList();
                        if (bottomSelectedGroups != null && bottomSelectedGroups.Count > 0)
                        {
                            List<Groups> temporyGroupsData = bottomSelectedGroups;
                            if (this.allGroupsDataAdapter == null)
                            {
                                this.allGroupsDataAdapter = new AllGroupsDataAdapter((BaseActivity)this.Activity, temporyGroupsData);
                                this.Activity.FindViewById<ListView>(Resource.Id.SelectGroupListView).Adapter = this.allGroupsDataAdapter;
                            }
                            else
                            {
                                this.allGroupsDataAdapter.UserSelectedGroupsList = temporyGroupsData;
                                this.allGroupsDataAdapter.NotifyDataSetChanged();
                            }

                            // The delete button is shown whenever groups were just applied.
                            this.Activity.FindViewById<LinearLayout>(Resource.Id.DeleteSelectedGroups_btn).Visibility = ViewStates.Visible;

                        }
                    }

                    // Every request-specific branch below needs a completed result.
                    if (resultCode == Android.App.Result.Canceled)
                    {
                        return;
                    }

                    if (requestCode == 10021)
                    {
                        // The picker returns its selection as a JSON list of Groups; this replaces
                        // the current list rather than merging with it.
                        string JSON = data.GetStringExtra("GroupsData");

                        if (!string.IsNullOrEmpty(JSON))
                        {
                            this.customClientGroupsModel = JsonConvert.DeserializeObject<List<Groups>>(JSON);
                            // ToList forces the lazy Select to run, which is what sets F1 to
                            // "true" on every returned group.
                            this.customClientGroupsModel.Select(m => m.F1 = "true").ToList();

                            if (this.allGroupsDataAdapter == null)
                            {
                                this.allGroupsDataAdapter = new AllGroupsDataAdapter((BaseActivity)this.Activity, this.customClientGroupsModel);
                                this.Activity.FindViewById<ListView>(Resource.Id.SelectGroupListView).Adapter = this.allGroupsDataAdapter;
                            }
                            else
                            {
                                this.allGroupsDataAdapter.UserSelectedGroupsList = this.customClientGroupsModel;
                                this.allGroupsDataAdapter.NotifyDataSetChanged();
                            }

                            this.Activity.FindViewById<LinearLayout>(Resource.Id.DeleteSelectedGroups_btn).Visibility = ViewStates.Visible;
                        }
                    }
                    else if (requestCode == 0)
                    {
                        // Extras are read only from a non-null intent.
                        Bundle extras = null;
                        if (data != null)
                        {
                            extras = data.Extras;
                        }

                        var txtImagePreview = this.Activity.FindViewById<ImageView>(Resource.Id.Imageupload_Event);

                        // With extras, the "data" bitmap is shown directly and its bytes are
                        // stored. Without extras, the picked URI is announced to the media
                        // scanner.
                        if (extras != null)
                        {
                            bitmapMaster = (Bitmap)extras.GetParcelable("data");
                            if (bitmapMaster == null)
                            {
                                txtImagePreview.SetBackgroundResource(Resource.Drawable.defaultLoadingImage);
                            }
                            else
                            {
                                entryImageBytes = Utility.GetImageBytesFromBitmap(bitmapMaster);
                                txtImagePreview.SetImageBitmap(bitmapMaster);
                            }
                        }
                        else
                        {
                            var uri = data.Data;
                            Intent mediaScanIntent = new Intent(Intent.ActionMediaScannerScanFile);
                            Android.Net.Uri contentUri = uri;
                            mediaScanIntent.SetData(contentUri);
                            this.Activity.SendBroadcast(mediaScanIntent);
                        }

                        // The picked file URI then decides the path. With no URI, handling ends
                        // here and keeps any thumbnail bytes set above.
                        var bmp = data.Data;

                        if (bmp != null)
                        {

                            // A path with no extension, such as a media-store path like
                            // /external/images/media/42, is resolved through
                            // Utility.GetPathToImage. A path with an extension is used directly.
                            if (string.IsNullOrEmpty(System.IO.Path.GetExtension(data.Data.Path)))
                            {
                                this.imgPath = Utility.GetPathToImage(this.Activity, bmp);
                            }
                            else
                            {
                                this.imgPath = data.Data.Path;
                            }
                        }
                        else
                        {
                            return;
                        }

                        // InJustDecodeBounds is false again before decoding, so DecodeFile returns
                        // pixels at half size per side (InSampleSize 2) and uses a 16 KB temporary
                        // buffer. For example, a 4000x3000 photo decodes to 2000x1500.
                        BitmapFactory.Options options = new BitmapFactory.Options();
                        options.InJustDecodeBounds = true;

                        options.InSampleSize = 2;

                        options.InJustDecodeBounds = false;
                        options.InTempStorage = new byte[16 * 1024];

                        this.scaledBitmap = BitmapFactory.DecodeFile(this.imgPath, options);
                        // Scaled to 300 wide with the aspect ratio kept, so a 2000x1500 decode
                        // becomes 300x225. Filtering is off.
                        this.scaledBitmap = Bitmap.CreateScaledBitmap(this.scaledBitmap, 300, this.scaledBitmap.Height * 300 / this.scaledBitmap.Width, false);

                        //Imagerotating from gallery
                        ExifInterface exif = new ExifInterface(this.imgPath);
                        // EXIF orientation only rotates the preview view; any other EXIF value,
                        // flips included, leaves rotation at 0.
                        var orientation = 0;

                        switch (exif.GetAttributeInt(ExifInterface.TagOrientation, (int)Android.Media.Orientation.Normal))
                        {
                            case (int)Android.Media.Orientation.Rotate180:
                                orientation = 180;
                                break;
                            case (int)Android.Media.Orientation.Rotate90:
                                orientation = 90;
                                break;
                            case (int)Android.Media.Orientation.Rotate270:
                                orientation = 270;
                                break;
                        }

                        // The rotation is applied to the ImageView, not the bitmap, so
                        // entryImageBytes below hold the pixels as stored in the file.
                        this.Activity.FindViewById<ImageView>(Resource.Id.Imageupload_Event).Rotation = orientation;

                        entryImageBytes = Utility.GetImageBytesFromBitmap(this.scaledBitmap);
                        this.Activity.FindViewById<ImageView>(Resource.Id.Imageupload_Event).SetImageBitmap(this.scaledBitmap);
                        this.Activity.FindViewById<ImageView>(Resource.Id.Imageupload_Event).SetScaleType(ImageView.ScaleType.CenterCrop);
                    }

                    else if (requestCode == 1)
                    {
                        // Camera branch: the capture path comes from
                        // Utility.CreateFilePathsForImageOrVideo.File, and that file is announced
                        // to the media scanner before decoding.
                        Intent mediaScanIntent = new Intent(Intent.ActionMediaScannerScanFile);
                        Android.Net.Uri contentUri = Android.Net.Uri.FromFile(Utility.CreateFilePathsForImageOrVideo.File);
                        mediaScanIntent.SetData(contentUri);
                        this.Activity.SendBroadcast(mediaScanIntent);
                        this.imgPath = Utility.CreateFilePathsForImageOrVideo.File.Path;
                        BitmapFactory.Options cameraOptions = new BitmapFactory.Options();
                        cameraOptions.InSampleSize = 2;
                        this.scaledBitmap = BitmapFactory.DecodeFile(this.imgPath, cameraOptions);
                        // A failed decode returns early, keeping the previous preview and bytes.
                        if (this.scaledBitmap == null)
                        {
                            return;
                        }
                        this.scaledBitmap = Bitmap.CreateScaledBitmap(this.scaledBitmap, 300, this.scaledBitmap.Height * 300 / this.scaledBitmap.Width, false);
                        int cameraOrientation = new ExifInterface(this.imgPath).GetAttributeInt(ExifInterface.TagOrientation, (int)Android.Media.Orientation.Normal);
                        // The raw EXIF codes 3, 6 and 8 are the same Rotate180, Rotate90 and
                        // Rotate270 values used in the gallery branch; any other code gives 0.
                        this.Activity.FindViewById<ImageView>(Resource.Id.Imageupload_Event).Rotation = cameraOrientation == 3 ? 180 : cameraOrientation == 6 ? 90 : cameraOrientation == 8 ? 270 : 0;
                        entryImageBytes = Utility.GetImageBytesFromBitmap(this.scaledBitmap);
                        this.Activity.FindViewById<ImageView>(Resource.Id.Imageupload_Event).SetImageBitmap(this.scaledBitmap);
                        this.Activity.FindViewById<ImageView>(Resource.Id.Imageupload_Event).SetScaleType(ImageView.ScaleType.CenterCrop);
                    }
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error("Error", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);

                }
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
                    Android.Util.Log.Error("NEW_BENEFIT", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);

                }
            }

            /// <summary>
            /// The response event is static, so the handler has to be removed here or the socket
            /// manager would keep a reference to this destroyed fragment and call into it.
            /// </summary>
            public override void OnDestroy()
            {
                VALSAVANSocketManager.OnCreateOrUpdateBenefitResponse -= this.CreateOrUpdateBenefitResponse;
                base.OnDestroy();
            }

            /// <summary>
            /// Rebuilds the selected groups from the model's GroupInfo JSON and binds a fresh
            /// adapter to them. A null model, empty GroupInfo, or a null or empty list leaves the
            /// list view untouched.
            /// </summary>
            private void PopulateBenefitDataForEdit(Activity2PersonClientModel activity2PersonClientModel)
            {
                try
                {


                    if (activity2PersonClientModel != null && !string.IsNullOrEmpty(activity2PersonClientModel.GroupInfo))
                    {
                        List<GroupInfo2Model> temp = JsonConvert.DeserializeObject<List<GroupInfo2Model>>(activity2PersonClientModel.GroupInfo);

                        if (temp != null)
                        {
                            if (temp.Count > 0)
                            {
                                List<Groups> updatedGroupList = new List<Groups>();
                                foreach (GroupInfo2Model groupInfo in temp)
                                {
                                    Groups models = new Groups();
                                    models.Name = (groupInfo.GroupName);
                                    // new Guid throws on a malformed GroupId; the catch below then
                                    // reports it and no adapter is bound.
                                    models.Id = new Guid(groupInfo.GroupId);
                                    // F1 gets the bool's text form, "True" or "False".
                                    models.F1 = groupInfo.IsHierarchy.ToString();

                                    updatedGroupList.Add(models);
                                }

                                //// bind the list view to the data adapter
                                ListView selectedSpinnerOption = this.Activity.FindViewById<ListView>(Resource.Id.SelectGroupListView);
                                this.allGroupsDataAdapter = new AllGroupsDataAdapter((BaseActivity)this.Activity, updatedGroupList);
                                selectedSpinnerOption.Adapter = this.allGroupsDataAdapter;
                            }
                        }
                    }
                        
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error("ERROR::", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
            }

            /// <summary>
            /// Stores the category at the chosen spinner position; does nothing while no category
            /// adapter exists.
            /// </summary>
            private void CategoryItemSelected_Click(object sender, AdapterView.ItemSelectedEventArgs e)
            {
                try
                {
                    //// assign the category itel here
                    if (this.categorySpinnerDataAdapter != null)
                    {
                        this.selectedCategoryData = this.categorySpinnerDataAdapter[e.Position];
                    }
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error("ERROR::", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
            }

            /// <summary>
            /// Event-handler form of CreateOrUpdateBlogPost, with its own logging on failure.
            /// </summary>
            private void CreateOrUpdateNews_Click(object sender, EventArgs e)
            {
                try
                {
                    this.CreateOrUpdateBlogPost();
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error("ERROR::", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
            }

            /// <summary>
            /// Checks the form, builds the request model and sends it asynchronously; the result
            /// arrives through CreateOrUpdateBenefitResponse. Checks run in the order groups,
            /// title, description, network, and the first failure shows a message and stops.
            /// </summary>
            private void CreateOrUpdateBlogPost()
            {
                try
                {

                    ActivityHelperModel webBlogHelper = new ActivityHelperModel();
                    webBlogHelper.Activity = new Activity2Person();

                    // A missing adapter, a null list and an empty list all count as no group
                    // selected, as after the delete dialog clears the groups.
                    if (this.allGroupsDataAdapter == null || this.allGroupsDataAdapter.UserSelectedGroupsList == null || this.allGroupsDataAdapter.UserSelectedGroupsList.Count <= 0)
                    {
                        Toast.MakeText(this.Activity, "Please select group to send", ToastLength.Short).Show();
                        return;
                    }

                    // Only edit mode carries the existing Id; a new post keeps the default.
                    if (editnewsData != null)
                        webBlogHelper.Activity.Id = editnewsData.Id;
                    // Null when no image was chosen.
                    webBlogHelper.ImageBinaries = this.entryImageBytes;
                    webBlogHelper.Activity.FromDateTime = System.DateTime.Now;
                    webBlogHelper.Article = new Project9Web.Entities.Article();
                    // The Website field's text is sent in the Article's DetailedData.
                    webBlogHelper.Article.DetailedData = this.Activity.FindViewById<EditText>(Resource.Id.Website_edt).Text;
                    webBlogHelper.Activity.RelevantDataTitle = this.Activity.FindViewById<EditText>(Resource.Id.NewsHeadLine_edt).Text;
                    webBlogHelper.Activity.RelevantDataDescription = this.Activity.FindViewById<EditText>(Resource.Id.NewsDesc_edt).Text;

                    // Throws if the stored UserUniqueId is not a valid Guid; the catch below
                    // reports it and nothing is sent.
                    webBlogHelper.Activity.CreatedByPersonId = new System.Guid(Utility.GetUserPreference("UserUniqueId"));
                    webBlogHelper.Activity.CreatedByPersonName = Utility.GetUserPreference("UserName");
                    webBlogHelper.Activity.ActionType = ArticleType.BENEFITS.ToString();

                    // Title and description are checked after the model is filled, against the raw
                    // field text, so text made only of spaces passes.
                    if (string.IsNullOrEmpty(webBlogHelper.Activity.RelevantDataTitle))
                    {
                        Toast.MakeText(this.Activity, "Please enter title", ToastLength.Short).Show();
                        return;
                    }
                    if (string.IsNullOrEmpty(webBlogHelper.Activity.RelevantDataDescription))
                    {
                        Toast.MakeText(this.Activity, "Please enter description", ToastLength.Short).Show();
                        return;
                    }

                    if (!Utility.ISNETWORKAVAILABLE)
                    {
                        Utility.ShowNoNetWorkDialog(this.Activity);
                        return;
                    }

                    List<GroupInfo2Model> groupInfo = new List<GroupInfo2Model>();
                    foreach (Groups model in this.allGroupsDataAdapter.UserSelectedGroupsList)
                    {
                        GroupInfo2Model newGroupInfoModel = new GroupInfo2Model();
                        newGroupInfoModel.GroupId = model.Id.ToString();
                        // True only when F6 is exactly "HIERARCHY"; null, empty or any other value
                        // gives false. The terms 0 == 1 and 1 != 1 are false, and 1 == 1 is true.
                        newGroupInfoModel.IsHierarchy = string.IsNullOrEmpty(model.F6) ? 0 == 1 : model.F6.Equals("HIERARCHY") ? 1 == 1 : 1 != 1;
                        newGroupInfoModel.GroupName = model.Name;

                        groupInfo.Add(newGroupInfoModel);
                    }


                    webBlogHelper.Activity.GroupInfo = groupInfo;

                    // The progress dialog stays up until the response handler dismisses it on the
                    // UI thread.
                    Utility.ShowProgressDialogWithOutHeader(this.Activity, "Saving...", "");
                    // Removing the handler before adding it means repeated taps leave a single
                    // subscription; it detaches itself, so a finished screen handles no later one.
                    VALSAVANSocketManager.OnCreateOrUpdateBenefitResponse -= this.CreateOrUpdateBenefitResponse;
                    VALSAVANSocketManager.OnCreateOrUpdateBenefitResponse += new VALSAVANSocketManager.CreateOrUpdateBenefitDataCallBack(this.CreateOrUpdateBenefitResponse);

                    // The result of this call arrives only through the event subscribed above.
                    Utility.MainConnection.CreateOrUpdateBenefitAsync(webBlogHelper);
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
            }

            /// <summary>
            /// All UI work here goes through RunOnUiThread. A non-null serverEx is rethrown so the
            /// typed catch blocks below turn each kind of failure into its own message, and each
            /// path dismisses the progress dialog.
            /// </summary>
            private void CreateOrUpdateBenefitResponse(Exception serverEx, ClientResponseHelper responseData, Project9Entities.Entities.Message e)
            {
                try
                {
                    // Unsubscribes first, so this fragment handles one reply per send.
                    VALSAVANSocketManager.OnCreateOrUpdateBenefitResponse -= this.CreateOrUpdateBenefitResponse;
                    if (serverEx != null)
                    {
                        throw serverEx;
                    }

                    this.Activity.RunOnUiThread(() =>
                    {
                        try
                        {
                            Utility.DismissProgressDialogWithOutHeader();
                            // A null response counts as failure; the screen stays open so the user
                            // can try again.
                            if (responseData == null)
                            {
                                Utility.ShowDebugMessage("Something went wrong, Unable to publish the Benefits. Please try again later.", this.Activity);
                            }
                            else
                            {
                                // On success, the new activity goes to the top of the home wall's
                                // static list and the wall is flagged as updated before this
                                // screen closes.
                                HomeFragment.HomeWallActivity2PersonsData.Insert(0, responseData.Activity);
                                HomeFragment.MainWallsFragment.IsUpdatedWall = true;
                                Utility.ShowDebugMessage("Benefit Sent Successfully.", this.Activity);

                                this.Activity.Finish();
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
                    this.Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        Utility.ShowDebugMessage(internalCommunicationEx.Message, this.Activity);

                    });

                }
                catch (ConnectivityException connectEx)
                {
                    this.Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();

                        Utility.ShowDebugMessage(connectEx.Message, this.Activity);



                    });
                }
                catch (NoDataFoundException)
                {
                    // Shows a fixed deleted-item message instead of the exception text.
                    this.Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();

                        Utility.ShowDebugMessage("This item has been deleted. You can not perform any operation on this", this.Activity);

                    });
                }
                catch (BadRequestException badRequest)
                {
                    this.Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();

                        Utility.ShowDebugMessage(badRequest.Message, this.Activity);

                    });
                }
                catch (InvalidUserException)
                {
                    // Handed to Utility.ShowInvalidUserException instead of showing a message
                    // here.
                    this.Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();

                        Utility.ShowInvalidUserException(this.Activity);
                    });
                }
                catch (TokenException)
                {
                    this.Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();

                        Utility.ShowDebugMessage("Invalid Token.", this.Activity);

                    });
                }
                catch (ForbiddenException)
                {
                    this.Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();

                        Utility.ShowDebugMessage("Forbidden Exception.", this.Activity);
                    });
                }
                catch (Exception ex)
                {

                    // Any other failure is both passed to the exception handler and shown with its
                    // message.
                    this.Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        ExceptionHandler.Instance.HandleException(ex, this.Activity);
                        Utility.ShowDebugMessage(ex.Message, this.Activity);
                    });
                }
            }

            /// <summary>
            /// Attached to the preview image only in create mode; passes null to the base
            /// fragment's SelectProfilePicture.
            /// </summary>
            private void File_BrowseClick(object sender, EventArgs e)
            {
                try
                {

                    this.SelectProfilePicture(null);
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Debug("NEW_BENEFIT", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
            }

            /// <summary>
            /// Opens the group picker with request code 10021, which OnActivityResult matches.
            /// </summary>
            private void AddSelectOrTeam_Click(object sender, EventArgs e)
            {
                try
                {
                    Intent intent = new Intent(this.Activity, typeof(GroupsFilterActivity));

                    // The current selection is passed as "GroupsData" JSON; with no adapter or an
                    // empty list, no extra is sent.
                    if (this.allGroupsDataAdapter != null && this.allGroupsDataAdapter.UserSelectedGroupsList.Count > 0)
                    {
                        intent.PutExtra("GroupsData", Newtonsoft.Json.JsonConvert.SerializeObject(this.allGroupsDataAdapter.UserSelectedGroupsList));
                    }

                    // Resetting the picker's static lists keeps groups from an earlier picker
                    // session out of OnActivityResult's F5 check.
                    GroupsFilterActivity.FilterGroupsMainActivity.TempGroupsList = null;
                    GroupsFilterActivity.FilterGroupsMainActivity.SelectedGroupsList = null;
                    GroupsFilterActivity.FilterGroupsMainActivity.IsEntireHierarchy = false;
                    intent.PutExtra("ShowSelectionInGroups", "ShowSelectionInGroups");

                    this.StartActivityForResult(intent, 10021);
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error("ERROR::", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
            }

            /// <summary>
            /// Asks for confirmation before clearing all selected groups.
            /// </summary>
            private void DeleteSelectedGroups_Click(object sender, EventArgs e)
            {
                try
                {
                    Alert dialog1 = new Alert(this.Activity, AlertType.INFO, string.Empty, "do want delete all groups?", "Yes", "No", true);
                    dialog1.Click += (o, e3) =>
                    {
                        AlertResult result = (AlertResult)o;
                        if (result == AlertResult.POSITIVE)
                        {


                            LinearLayout deleteSelectedGroupsBtn = this.Activity.FindViewById<LinearLayout>(Resource.Id.DeleteSelectedGroups_btn);

                            deleteSelectedGroupsBtn.Visibility = ViewStates.Gone;
                            // Swapped for a new empty list, so submit stops at the group check
                            // until groups are picked again.
                            this.allGroupsDataAdapter.UserSelectedGroupsList = new List<Groups>();
                            dialog1.Dismiss();

                            this.allGroupsDataAdapter.NotifyDataSetChanged();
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
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
            }
        }
    }
}
