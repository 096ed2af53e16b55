/*
 * Lets the user publish a set of images as a gallery post to chosen groups. The hosting activity
 * only places GalleryFragment in its container, and the fragment does the work. Images arrive as a
 * JSON list in the "Galleryshare" intent extra. They fill a swipeable pager and a thumbnail grid
 * that end with an add tile. Groups are picked in GroupsFilterActivity, whose result comes back
 * through static lists and the activity result. On submit, each image is encoded as Base64 PNG and
 * sent with the group list over the socket connection. The reply arrives through a static event,
 * which the fragment subscribes to only while a request is pending.
 */
using Android.App;
using Android.OS;
using Android.Support.V4.View;
using Android.Widget;
using Project9Android.Adapters;
using Project9Android.Fragments;
using Project9Android.Models;
using Project9Android.Util;
using Project9Entities.Entities;
using Project9Entities.Helpers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Graphics;
using Android.Content;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Java.Lang;
using PCLServiceLib;
using Project9Entities.Exceptions;
using String = System.String;
using static Android.Views.View;
using Newtonsoft.Json;

namespace Project9Android.Activities
{
    /// <summary>
    /// Locked to portrait, and the soft keyboard starts hidden so it does not cover the image pager
    /// when the screen opens.
    /// </summary>
    [Activity(Label = "AddGalleryActivity", Theme = "@style/AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, WindowSoftInputMode = Android.Views.SoftInput.StateAlwaysHidden)]
    public class AddGalleryActivity : BaseActivity
    {
         

        /// <summary>
        /// Holds three lists: the gallery images, a grid list that is the same images plus a
        /// trailing add tile, and the selected groups held by allGroupsDataAdapter. Pager and grid
        /// positions match for indices below the image count, so one index can address both.
        /// </summary>
        public class GalleryFragment : BaseFragment
        {
            /// <summary>
            /// Its UserSelectedGroupsList is what gets submitted; each method that changes the
            /// selection replaces that list and calls NotifyDataSetChanged.
            /// </summary>
            AllGroupsDataAdapter allGroupsDataAdapter;
            GalleryHorizontalSliderAdapter galleryHorizontalSliderAdapter;
            /// <summary>
            /// Starts as an empty list, so the groups list view shows nothing until a selection
            /// comes back from GroupsFilterActivity.
            /// </summary>
            List<Groups> customClientGroupsModel = new List<Groups>();
            AlbumGridViewAdapter albumGridViewAdapter;
            List<string> base64List = new List<string>();
            /// <summary>
            /// Deserialized from the "Galleryshare" extra. These are the images that get encoded
            /// and sent, in this order.
            /// </summary>
            List<CustomGalleryModel> customGalleryModel = new List<CustomGalleryModel>();
            /// <summary>
            /// Index of the pager page currently shown, updated on each page change. It starts at
            /// 0, so before any swipe a delete removes the first image.
            /// </summary>
            int deleteIndexItem;
            /// <summary>
            /// Inflation errors are logged and passed to the shared handler; the method then
            /// returns null instead of a view.
            /// </summary>
            public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
            {
                View view = null;
                try
                {
                    view = inflater.Inflate(Resource.Layout.AddGalleryLayout, container, false);
                }
                catch (System.Exception ex)
                {
                    Log.Error("error", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
                return view;
            }

            /// <summary>
            /// Removes the static socket handler so a reply arriving after the screen is gone does
            /// not reach this fragment.
            /// </summary>
            public override void OnDestroy()
            {
                VALSAVANSocketManager.OnGalleryDataResponse -= CreateOrUpdateGalleryResponse;
                base.OnDestroy();
            }

            /// <summary>
            /// Wires the whole screen once the host activity exists, because the views are looked
            /// up through Activity rather than through the fragment's own view.
            /// </summary>
            public override void OnActivityCreated(Bundle p0)
            {
                try
                {
                    base.OnActivityCreated(p0);
                    // Stores the host activity in a static that other code can reach through
                    // BaseFragment.
                    BaseFragment.CurrentActivity = Activity;
                    BaseActivity activity = Activity as BaseActivity;
                    activity.Title = "Gallery";
                    activity.SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                    Activity.FindViewById<ImageView>(Resource.Id.ActionCloseImg).SetImageResource(Resource.Drawable.ic_navigation_arrow_back_icon);
                    Activity.FindViewById<ImageView>(Resource.Id.ActionCloseImg).Visibility = Android.Views.ViewStates.Visible;
                    Activity.FindViewById<ImageView>(Resource.Id.ActionCloseImg).SetColorFilter(Color.White);
                    Activity.FindViewById<ImageView>(Resource.Id.NextActionImg).SetColorFilter(Color.White);
                    Activity.FindViewById<ImageView>(Resource.Id.NextActionImg).Visibility = Android.Views.ViewStates.Visible;
                    Activity.FindViewById<ImageView>(Resource.Id.NextActionImg).SetImageResource(Resource.Drawable.ic_action_tick_icon);
                    // The left action bar image, given the back arrow icon above, deletes the
                    // pager's current image; the right tick image submits.
                    Activity.FindViewById<ImageView>(Resource.Id.ActionCloseImg).Click += DeleteImageItem_Click;
                    Activity.FindViewById<ImageView>(Resource.Id.NextActionImg).Click += SubmitGallery_Click;
                    String gallery = Activity.Intent.GetStringExtra("Galleryshare");
                    if(!string.IsNullOrEmpty(gallery))
                    {
                        // The pager and grid are built only when images were passed in; with no
                        // extra, both stay empty and the image adapters remain unset.
                        customGalleryModel = Newtonsoft.Json.JsonConvert.DeserializeObject<List<CustomGalleryModel>>(gallery);
                        PopulateViewPager();
                    }
                    Utility.SetTypeFacePoppinsLight(Activity, Activity.FindViewById<TextView>(Resource.Id.ActivityTitleTxt));
                    
                    Activity.FindViewById<Button>(Resource.Id.LoadMoreButton).Visibility = Android.Views.ViewStates.Gone;
                    Activity.FindViewById<GridView>(Resource.Id.galleryImagesGridView).ItemClick += ShowSelectedItem_Click;
                    LayoutInflater inflater = GetLayoutInflater(p0);
                    View footerView = inflater.Inflate(Resource.Layout.GroupsListFooterLayout, null);
                    var mlistview = Activity.FindViewById<ListView>(Resource.Id.groupsListView);
                    // The footer is added to the list view before an adapter is set, and the
                    // footer's text is then relabeled for picking groups.
                    mlistview.AddFooterView(footerView);
                    footerView.FindViewById<TextView>(Resource.Id.AddGroupTxt).Text = "select group/team";
                    footerView.FindViewById<TextView>(Resource.Id.AddGroupTxt).Click += AddSelectOrTeam_Click;
                    // Removing before adding keeps one Click subscription on the proceed layout
                    // even if this code runs more than once.
                    footerView.FindViewById<LinearLayout>(Resource.Id.ProceedSelectedGroupsLayout).Click -= DeleteSelectedGroups_Click;
                    footerView.FindViewById<LinearLayout>(Resource.Id.ProceedSelectedGroupsLayout).Click += DeleteSelectedGroups_Click;
                    // Both branches build the same adapter over customClientGroupsModel, so at
                    // this point the list shows whatever that field holds, usually an empty list.
                    if (customClientGroupsModel!=null && customClientGroupsModel.Count==1)
                    {
                        allGroupsDataAdapter = new AllGroupsDataAdapter(Activity as BaseActivity, customClientGroupsModel);
                        mlistview.Adapter = allGroupsDataAdapter;
                    }
                    else
                    {
                        allGroupsDataAdapter = new AllGroupsDataAdapter(Activity as BaseActivity, customClientGroupsModel);
                        mlistview.Adapter = allGroupsDataAdapter;
                    }

                    Utility.SetTypeFacePoppinsLight(Activity, footerView.FindViewById<TextView>(Resource.Id.AddGroupTxt));
                    Utility.SetTypeFacePoppinsLight(Activity, Activity.FindViewById<RadioButton>(Resource.Id.isPublicRadioBtn));
                    Utility.SetTypeFacePoppinsLight(Activity, Activity.FindViewById<RadioButton>(Resource.Id.isPrivateRadioBtn));
                    Utility.SetTypeFacePoppinsLight(Activity, Activity.FindViewById<TextView>(Resource.Id.receipentTitleTxt));
                    Utility.SetTypeFacePoppinsLight(Activity, Activity.FindViewById<Button>(Resource.Id.goToMapBtn));
                    Utility.SetTypeFacePoppinsLight(Activity, Activity.FindViewById<TextView>(Resource.Id.receipentTxt));
                    Utility.SetTypeFacePoppinsLight(Activity, Activity.FindViewById<TextView>(Resource.Id.addReceipientTitle));
                    Utility.SetTypeFacePoppinsLight(Activity, Activity.FindViewById<TextView>(Resource.Id.locationTitleTxt));
                    Utility.SetTypeFacePoppinsLight(Activity, Activity.FindViewById<TextView>(Resource.Id.locationValueTxt));
                }
                catch (System.Exception ex)
                {
                    Log.Error("ERROR::", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// Handles two ways a group selection comes back. If the filter screen left a static
            /// SelectedGroupsList, that path wins and runs even when the result was cancelled.
            /// Otherwise the JSON "GroupsData" extra is read for request 10021.
            /// </summary>
            public override void OnActivityResult(int requestCode, int resultCode, Intent data)
            {
                base.OnActivityResult(requestCode, resultCode, data);
                try
                {
                    
                    // AddSelectOrTeam_Click nulls this static before launching the filter screen,
                    // so a non-null value here means the filter screen set it during this trip.
                    if (GroupsFilterActivity.FilterGroupsMainActivity.SelectedGroupsList != null)
                    {
                        // Keeps only groups whose F5 is the exact string "true". For example,
                        // three returned groups with F5 values "true", "false" and null leave one
                        // selected group.
                        List<Groups> tempselectedGroupsList = GroupsFilterActivity.FilterGroupsMainActivity.SelectedGroupsList.Where(m => !string.IsNullOrEmpty(m.F5) && m.F5.Equals("true")).ToList();
                        if(tempselectedGroupsList==null || tempselectedGroupsList.Count <= 0)
                        {
                            // When nothing is marked, the method returns before touching the
                            // adapter, so the earlier selection stays in place.
                            return;
                        }
                        List<Groups> customGroupsModelDatas = tempselectedGroupsList;
                        if (allGroupsDataAdapter == null)
                        {
                            
                            allGroupsDataAdapter = new AllGroupsDataAdapter(Activity as BaseActivity, customGroupsModelDatas);
                            Activity.FindViewById<ListView>(Resource.Id.groupsListView).Adapter = allGroupsDataAdapter;
                        }
                        else
                        {
                            // Replaces the adapter's list outright rather than merging, so groups
                            // chosen earlier but not marked this time are dropped.
                            allGroupsDataAdapter.UserSelectedGroupsList = customGroupsModelDatas;
                            allGroupsDataAdapter.NotifyDataSetChanged();
                        }
                        Activity.FindViewById<LinearLayout>(Resource.Id.ProceedSelectedGroupsLayout).Visibility = Android.Views.ViewStates.Visible;
                        // Returns here so the extra-based path below does not also run for the
                        // same result.
                        return;
                    }
                    // 0 is Android's cancelled result code; a cancelled pick changes nothing.
                    if (resultCode == 0)
                    {
                        return;
                    }
                    // 10021 is the request code used in AddSelectOrTeam_Click.
                    if (requestCode == 10021)
                    {
                        string groups = data.GetStringExtra("GroupsData");
                        if (!string.IsNullOrEmpty(groups))
                        {
                            // The field is replaced as well as the adapter's list, so both hold
                            // the returned groups.
                            customClientGroupsModel = JsonConvert.DeserializeObject<List<Groups>>(groups);
                            if (allGroupsDataAdapter == null)
                            {
                                allGroupsDataAdapter = new AllGroupsDataAdapter(Activity as BaseActivity, customClientGroupsModel);
                                Activity.FindViewById<ListView>(Resource.Id.groupsListView).Adapter = allGroupsDataAdapter;
                            }
                            else
                            {
                                allGroupsDataAdapter.UserSelectedGroupsList = customClientGroupsModel;
                                allGroupsDataAdapter.NotifyDataSetChanged();
                            }
                            Activity.FindViewById<LinearLayout>(Resource.Id.ProceedSelectedGroupsLayout).Visibility = Android.Views.ViewStates.Visible;
                        }
                        
                    }
                }
                catch (System.Exception ex)
                {
                    Log.Error("ERROR::", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }
            /// <summary>
            /// Removes the current image from both lists at the same index. The grid's add tile
            /// sits after the last image, so an index within the images never reaches it.
            /// </summary>
            void DeleteImageItem_Click(object sender, EventArgs e)
            {
                try
                {
                    // Clamps an index left past the end by earlier deletes. For example, with
                    // deleteIndexItem 3 and three images left, it becomes 2.
                    if (deleteIndexItem >= galleryHorizontalSliderAdapter.SimilerProductsList.Count)
                    {
                        deleteIndexItem = galleryHorizontalSliderAdapter.SimilerProductsList.Count - 1;
                    }
                    // An empty slider gives Count - 1 = -1, so the last image cannot be deleted
                    // twice.
                    if (deleteIndexItem < 0)
                    {
                        return;
                    }
                    albumGridViewAdapter.UserSelectedGroupsList.RemoveAt(deleteIndexItem);
                    galleryHorizontalSliderAdapter.SimilerProductsList.RemoveAt(deleteIndexItem);
                    galleryHorizontalSliderAdapter.NotifyDataSetChanged();
                    albumGridViewAdapter.NotifyDataSetChanged();
                }
                catch (System.Exception ex)
                {
                    Log.Error("ERROR::", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }
            /// <summary>
            /// A grid cell with no GalleryUrl is the add tile built in PopulateViewPager, which
            /// opens the album screen. Any other cell becomes the highlighted one and brings the
            /// pager to the same position.
            /// </summary>
            void ShowSelectedItem_Click(object sender, AdapterView.ItemClickEventArgs e)
            {
                try
                {
                    var currentItem = albumGridViewAdapter.UserSelectedGroupsList[e.Position];
                    
                    if (string.IsNullOrEmpty(currentItem.GalleryUrl))
                    {
                        StartActivity(new Intent(Activity, typeof(AllGallerAlbumActivity)));
                    }
                    else
                    {
                        // Select is lazy, and ToList forces it to run for its side effect of
                        // clearing every SelectedItem. Without it, no item would be cleared and
                        // several could stay highlighted.
                        albumGridViewAdapter.UserSelectedGroupsList.Select(m => m.SelectedItem = string.Empty).ToList();
                        albumGridViewAdapter.UserSelectedGroupsList[e.Position].SelectedItem = "SelectedItem";
                        // Moving the pager also raises PageSelected, so ViewpagerChanged_Selected
                        // then updates deleteIndexItem and the highlight for the same position.
                        Activity.FindViewById<ViewPager>(Resource.Id.GalleryImagesViewPager).SetCurrentItem(e.Position, true);
                        albumGridViewAdapter.NotifyDataSetChanged();
                    }
                }
                catch (System.Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }
            /// <summary>
            /// Keeps deleteIndexItem and the grid highlight in step with the page the user swiped
            /// to. The page position is also a valid grid index, because the grid list only adds
            /// one tile at the end.
            /// </summary>
            void ViewpagerChanged_Selected(object sender, ViewPager.PageSelectedEventArgs e)
            {
                try
                {
                    deleteIndexItem = e.Position;
                    // ToList forces the lazy Select so the clearing actually runs before the new
                    // item is marked.
                    albumGridViewAdapter.UserSelectedGroupsList.Select(m => m.SelectedItem = string.Empty).ToList();
                    albumGridViewAdapter.UserSelectedGroupsList[e.Position].SelectedItem = "SelectedItem";
                    albumGridViewAdapter.NotifyDataSetChanged();
                }
                catch (System.Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }
            /// <summary>
            /// Builds the pager from the images alone and the grid from the images plus an add
            /// tile. For example, three images give three pages and four grid cells, with positions
            /// 0 to 2 shared and position 3 the add tile.
            /// </summary>
            void PopulateViewPager()
            {
                try
                {
                    // An empty or null image list leaves both adapters unset.
                    if(customGalleryModel==null || customGalleryModel.Count <=0)
                    {
                        return;
                    }
                    galleryHorizontalSliderAdapter = new GalleryHorizontalSliderAdapter(Activity, customGalleryModel);
                    var productsViewPager = Activity.FindViewById<ViewPager>(Resource.Id.GalleryImagesViewPager);
                    productsViewPager.PageSelected += ViewpagerChanged_Selected;
                    productsViewPager.Adapter = galleryHorizontalSliderAdapter;
                    // Keeps every page other than the current one loaded. For example, four images
                    // give a limit of 3.
                    productsViewPager.OffscreenPageLimit = customGalleryModel.Count-1;
                    
                    List<CustomGalleryModel> tempList = new List<CustomGalleryModel>();
                    var drawable = Resource.Drawable.ic_plus_gallery;
                    // This item has no GalleryUrl, and ShowSelectedItem_Click relies on that to
                    // treat it as the add tile.
                    CustomGalleryModel item = new CustomGalleryModel();
                    item.AddImage = drawable;
                    tempList.AddRange(customGalleryModel);
                    tempList.Add(item);

                    tempList.Select(m=>m.SelectedItem=string.Empty).ToList();//first item in viewpager is selected
                        // tempList is never empty here, because the add tile is always appended,
                        // so index 0 exists.
                        tempList[0].SelectedItem = "true";

                    albumGridViewAdapter = new AlbumGridViewAdapter(Activity, tempList, this);
                    var gridView = Activity.FindViewById<GridView>(Resource.Id.galleryImagesGridView);
                    gridView.Adapter = albumGridViewAdapter;
                }
                catch (System.Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                    // Besides the shared handler, a short toast shows the full exception text.
                    Toast.MakeText(Activity, "Unable to open, error:" + ex.ToString(), ToastLength.Short).Show();
                }
            }
            /// <summary>
            /// Checks run in this order: network, title, then at least one group; each check shows
            /// its own message and stops. Only then are the images encoded and the request sent.
            /// </summary>
            void SubmitGallery_Click(object sender, EventArgs e)
            {
                try
                {
                    if (!Utility.ISNETWORKAVAILABLE)
                    {
                        Utility.ShowNoNetWorkDialog(Activity);
                        return;
                    }
                    // The title is read from the same view id that OnActivityCreated styles as the
                    // title text.
                    String title = Activity.FindViewById<EditText>(Resource.Id.ActivityTitleTxt).Text;
                    if (String.IsNullOrEmpty(title))
                    {
                        Toast.MakeText(Activity, "Please select survey title", ToastLength.Short).Show();
                        return;
                    }
                    if (allGroupsDataAdapter==null || allGroupsDataAdapter.UserSelectedGroupsList==null || allGroupsDataAdapter.UserSelectedGroupsList.Count <= 0)
                    {
                        Toast.MakeText(Activity, "Please select group to send", ToastLength.Short).Show();
                        return;
                    }
                    List<GroupInfo2Model> groupInfoModel = new List<GroupInfo2Model>();
                    foreach (var item in allGroupsDataAdapter.UserSelectedGroupsList)
                    {
                        // IsHierarchy is true only when F6 is exactly "HIERARCHY"; null, empty or
                        // any other value gives false.
                        groupInfoModel.Add(new GroupInfo2Model
                        {
                            GroupId = item.Id.ToString(),
                            IsHierarchy = string.IsNullOrEmpty(item.F6) ? false: (item.F6.Equals("HIERARCHY")?true: false),
                            GroupName = item.Name
                        });
                    }
                    List<string> tempBas64List = new List<string>();
                    // Images are encoded from customGalleryModel in list order, one Base64 string
                    // per image, so the order sent matches the order shown.
                    foreach (var item in customGalleryModel)
                    {
                        Bitmap bitmap = Utility.GetImageBitmapFromUrl(item.GalleryUrl);
                        using (MemoryStream ms = new MemoryStream())
                        {
                            // PNG is lossless, so Android ignores the quality argument of 0 for
                            // this format.
                            bitmap.Compress(Bitmap.CompressFormat.Png, 0, ms);
                            byte[] byteImage = ms.ToArray();
                            String Base64StringPie = System.Convert.ToBase64String(byteImage);
                            tempBas64List.Add(Base64StringPie);
                        }
                    }
                    ActivityHelperModel maphelperModel = new ActivityHelperModel();
                    maphelperModel.Base64ImageStrings = tempBas64List;
                    Activity2Person activity = new Activity2Person();
                    activity.RelevantDataTitle = title;
                    // The stored user id is parsed as a Guid; a missing or malformed value throws
                    // here, the catch below handles it, and nothing is sent.
                    activity.CreatedByPersonId = new Guid(Utility.GetUserPreference("UserUniqueId"));
                    activity.CreatedByPersonName = Utility.GetUserPreference("UserName");
                    activity.ActionType = ActivityType.ImageGallery.ToString();
                    activity.GroupInfo = groupInfoModel;
                    maphelperModel.Activity = activity;
                    Utility.ShowProgressDialogWithOutHeader(Activity, "Publishing gallery...", "");
                    // The handler is removed before it is added, so repeated submits leave one
                    // subscription; it detaches itself, so a finished screen handles no later one.
                    VALSAVANSocketManager.OnGalleryDataResponse -= CreateOrUpdateGalleryResponse;
                    VALSAVANSocketManager.OnGalleryDataResponse += CreateOrUpdateGalleryResponse;
                    // The call is not awaited. The result comes back only through the event
                    // subscribed just above, which is why the subscription happens first.
                    Utility.MainConnection.CreateOrUpdateGalleryAsync(maphelperModel);
                }
                catch (System.Exception ex)
                {
                    Log.Error("ERROR::", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }
            /// <summary>
            /// Runs once per submit. It detaches itself first, then turns a server error into a
            /// thrown exception so the typed catch blocks below choose the message.
            /// </summary>
            void CreateOrUpdateGalleryResponse(System.Exception serverEx, ClientResponseHelper responseData, Project9Entities.Entities.Message e)
            {
                try
                {
                    VALSAVANSocketManager.OnGalleryDataResponse -= CreateOrUpdateGalleryResponse;
                    //CUSTOM EXCEPTION CODE
                    if (serverEx != null)
                    {
                        // Rethrowing the reported exception sends it to the matching catch, such
                        // as ConnectivityException or TokenException, instead of checking each
                        // type by hand.
                        throw serverEx;
                    }
                    // The reply may arrive off the UI thread, so dialog and view work is posted to
                    // it, as in each catch below.
                    Activity.RunOnUiThread(() =>
                    {
                        try
                        {
                            Utility.DismissProgressDialogWithOutHeader();
                            // Success requires both a response and its Activity. A response
                            // without an Activity is treated as a failure, and the screen stays
                            // open.
                            if (responseData != null && responseData.Activity != null)
                            {
                                // The new post goes to index 0 of the shared home wall list so it
                                // shows first in the feed. Finish follows only on success; on
                                // failure the screen stays open for another try. IsUpdatedWall tells the
                                // wall to refresh.
                                HomeFragment.HomeWallActivity2PersonsData.Insert(0, responseData.Activity);
                                HomeFragment.MainWallsFragment.IsUpdatedWall = true;
                                Activity.Finish();
                                Utility.ShowDebugMessage("Successfully sent.", Activity);
                            }
                            else
                            {
                                Utility.ShowDebugMessage("Something went wrong,Unable to publish the gallery. Please try again later.", Activity);
                            }
                        }
                        catch(System.Exception ex)
                        {
                            Utility.DismissProgressDialogWithOutHeader();
                            ExceptionHandler.Instance.HandleException(ex, Activity);
                        }

                    });
                }
                //OFFLINE EXCEPTION
                catch (InternalCommunicationException internalCommunicationEx)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        Utility.ShowDebugMessage(internalCommunicationEx.Message, Activity);
                    });
                }
                //NO INTERNET CONNECTION EXCEPTION
                catch (ConnectivityException connectEx)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        Utility.ShowDebugMessage(connectEx.Message, Activity);
                    });
                }
                //NO DATA FOUND
                catch (NoDataFoundException)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        Utility.ShowDebugMessage("This item has been deleted. You can not perform any operation on this", Activity);
                    });
                }
                //BAD REQUEST
                catch (BadRequestException badRequest)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        Utility.ShowDebugMessage(badRequest.Message, Activity);
                    });
                }
                //INVALID USER
                catch (InvalidUserException)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        // An invalid user gets the shared invalid-user handling instead of a plain
                        // message.
                        Utility.ShowInvalidUserException(Activity);
                    });
                }
                //INVALID TOKEN
                catch (TokenException)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        Utility.ShowDebugMessage("Invalid Token.", Activity);
                    });
                }
                //FORBIDDEN EXCEPTION
                catch (ForbiddenException)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        // A forbidden reply runs the shared forbidden handling and also shows a
                        // message.
                        Utility.ShowForbiddenException(Activity);
                        Utility.ShowDebugMessage("Forbidden Exception.", Activity);
                    });
                }
                catch (System.Exception ex)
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
            /// Opens the group picker in selection mode. Any current selection goes along as JSON
            /// in "GroupsData" so it can be shown as already chosen.
            /// </summary>
            void AddSelectOrTeam_Click(object sender, EventArgs e)
            {
                try
                {
                    var createGroupFragment = new Intent(Activity, typeof(GroupsFilterActivity));
                    if (allGroupsDataAdapter != null && allGroupsDataAdapter.UserSelectedGroupsList.Count > 0)
                    {
                        createGroupFragment.PutExtra("GroupsData", JsonConvert.SerializeObject(allGroupsDataAdapter.UserSelectedGroupsList));
                    }

                    // Clears the picker's static results before launching, so OnActivityResult can
                    // tell a fresh selection from an earlier one.
                    GroupsFilterActivity.FilterGroupsMainActivity.TempGroupsList = null;
                    GroupsFilterActivity.FilterGroupsMainActivity.SelectedGroupsList = null;
                    GroupsFilterActivity.FilterGroupsMainActivity.IsEntireHierarchy = false;
                    createGroupFragment.PutExtra("ShowSelectionInGroups", "ShowSelectionInGroups");
                    // The result returns to OnActivityResult under request code 10021.
                    StartActivityForResult(createGroupFragment, 10021);
                }
                catch (System.Exception ex)
                {
                    Log.Error("ERROR::", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }
            /// <summary>
            /// Asks before clearing all selected groups. Only a LEFT result clears them and hides
            /// the proceed layout; any other result just dismisses the dialog.
            /// </summary>
            void DeleteSelectedGroups_Click(object sender, EventArgs e)
            {
                try
                {
                    Alert dialog1 = new Alert(Activity, AlertType.INFO, string.Empty, "do want delete all groups?", "Yes", "No", true);
                    dialog1.Click += (o, e3) =>
                    {
                        var result = (AlertResult)o;
                        if (result == AlertResult.LEFT)
                        {
                            Activity.FindViewById<LinearLayout>(Resource.Id.ProceedSelectedGroupsLayout).Visibility = Android.Views.ViewStates.Gone;
                            // A new empty list, not null, so later Count checks keep working. A
                            // submit after this stops at the "Please select group to send"
                            // message.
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
                catch (System.Exception ex)
                {
                    Log.Error("ERROR::", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }
        }

        /// <summary>
        /// The action bar home button closes the activity. Other items go to the base class,
        /// including after an exception has been handled.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                var id = item.ItemId;
                if (id == Android.Resource.Id.Home)
                {
                    Finish();
                    return true;
                }
                return base.OnOptionsItemSelected(item);
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this);
            }
            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// Finish after the base back handling makes sure this activity closes.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                base.OnBackPressed();
                Finish();
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The activity's only content is the gallery fragment placed in the parent container.
            SetFragmentToParentContainer(new GalleryFragment());
        }
    }
}
