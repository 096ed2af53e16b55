/*
 * Portrait activity that hosts GalleryAlbumFragment for picking one video from the device's
 * external video collection. On activity creation the fragment queries MediaStore for every
 * video's data path and fills the paths list. It then builds a GalleryAlbumGridViewAdapter over
 * that list and binds it to the grid. Grid taps toggle the SelectedItem flag on the adapter's
 * UserSelectedGroupsList, allowing at most one item flagged at a time. The toolbar check icon
 * serializes the flagged items to JSON under "Galleryshare", sets Result.Ok and finishes.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Database;
using Android.Provider;
using System.Collections.Generic;
using Project9Android.Util;
using Project9Entities.Helpers;
using Project9Android.Fragments;
using Project9Android.Adapters;
using Java.Lang;
using System.Linq;
using Project9Android.Models;
using Newtonsoft.Json;

using Android.Support.V4.Widget;

using PCLServiceLib;


namespace Project9Android.Activities
{
    [Activity(Label = "Gallery", Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.StateHidden)]
    public class VideoLibraryActivity : BaseActivity
    {
        /// <summary>
        /// Up finishes and returns true. If handling throws, the exception is reported and the base
        /// handler still decides the result.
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
            catch (System.Exception e)
            {
                ExceptionHandler.Instance.HandleException(e, this);
            }
            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// Finish is called after the base back handling as well.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                base.OnBackPressed();
                Finish();
            }
            catch (System.Exception e)
            {
                ExceptionHandler.Instance.HandleException(e, this);
            }
        }



        /// <summary>
        /// The whole screen is the fragment below, set through SetFragmentToParentContainer.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetFragmentToParentContainer(new GalleryAlbumFragment());
        }

        /// <summary>
        /// Keeps the query results in paths. The adapter built over that list holds the per-item
        /// selection state that the check icon reads.
        /// </summary>
        public class GalleryAlbumFragment : BaseFragment
        {
            List<CustomGalleryModel> paths = new List<CustomGalleryModel>();
            ICursor cursor;
            int columnIndex;
            GalleryAlbumGridViewAdapter albumGridViewAdapter;
            /// <summary>
            /// If inflation throws, the error is reported and null is returned, so the fragment has
            /// no view.
            /// </summary>
            public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
            {
                View rootView = null;
                try
                {
                    rootView = inflater.Inflate(Resource.Layout.GallaryLayout, container, false);
                }
                catch (System.Exception ex)
                {
                    Log.Error("error", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }

                return rootView;
            }



            public override void OnActivityCreated(Bundle p0)
            {
                try
                {
                    base.OnActivityCreated(p0);
                    CurrentActivity = Activity;

                    BaseActivity baseActivity = Activity as BaseActivity;
                    baseActivity.Title = "Videos";
                    baseActivity.SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                    CurrentActivity = Activity;
                    // The toolbar's share icon is reused as a pink check mark that confirms the
                    // selection.
                    Activity.FindViewById<ImageView>(Resource.Id.imgShare).SetImageResource(Resource.Drawable.ic_check);
                    Activity.FindViewById<ImageView>(Resource.Id.imgShare).Visibility = ViewStates.Visible;
                    Activity.FindViewById<ImageView>(Resource.Id.imgShare).SetColorFilter(Color.ParseColor("#D9195A"));
                    // With no adapter or an empty list the tap does nothing. When the list has
                    // items but none is flagged "true", a toast asks the user to select one.
                    Activity.FindViewById<ImageView>(Resource.Id.imgShare).Click += (a, e) =>
                    {
                        if (albumGridViewAdapter != null && albumGridViewAdapter.UserSelectedGroupsList.Count > 0)
                        {
                            // Only items whose SelectedItem is exactly "true" are sent. Items
                            // toggled back to empty are left out.
                            List<CustomGalleryModel> finalGalleryData = albumGridViewAdapter.UserSelectedGroupsList.Where(m => !string.IsNullOrEmpty(m.SelectedItem) && m.SelectedItem.Equals("true")).ToList();
                            if (finalGalleryData != null && finalGalleryData.Count > 0)
                            {
                                Intent intent = new Intent();
                                intent.PutExtra("Galleryshare", JsonConvert.SerializeObject(finalGalleryData));
                                Activity.SetResult(Result.Ok, intent);
                                Activity.Finish();
                                return;
                            }
                            else
                                Toast.MakeText(Activity, "Select Gallery", ToastLength.Long).Show();
                        }
                      
                    };
                    // Runs before the adapter is built, so paths is already filled when it is
                    // handed over.
                    PrintNamesToLogCat(Activity);

                    albumGridViewAdapter = new GalleryAlbumGridViewAdapter(Activity as BaseActivity, paths);
                    GridView gridView = Activity.FindViewById<GridView>(Resource.Id.grid_view_image_text);
                    gridView.Adapter = albumGridViewAdapter;
                    gridView.ItemClick += SelectImage_Click;
                }
                catch (System.Exception e)
                {
                    // Any failure while setting up the screen also calls
                    // Utility.MarshmollPermisstions with the activity before reporting the error.
                    Utility.MarshmollPermisstions(Activity);
                    Log.Error("ERROR::", e.Message);
                    ExceptionHandler.Instance.HandleException(e, Activity);
                }
            }
            #region public methods
            /// <summary>
            /// The query has no selection and no sort order, so it returns every row of the
            /// external video table. Each row becomes one model whose GalleryUrl and VideoUrl both
            /// hold the file path, and each path is also written to the debug log.
            /// </summary>
            public void PrintNamesToLogCat(Context context)
            {
                try
                {
                    var uri = MediaStore.Video.Media.ExternalContentUri;
                    // A one-column projection, so column 0 read below is the same Data column that
                    // is later looked up by name.
                    string[] projection = { MediaStore.Video.Media.InterfaceConsts.Data };
                    cursor = context.ContentResolver.Query(uri, projection, null, null, null);
                    int count = 0;
                    if (cursor != null)
                    {

                        count = cursor.Count;
                        while (cursor.MoveToNext())
                        {
                            Android.Util.Log.Debug("VIDEO", cursor.GetString(0));
                            string vPath = cursor.GetString(0);

                            CustomGalleryModel cusomGallery = new CustomGalleryModel();
                            string currentFilepath = cursor.GetString(cursor.GetColumnIndex(MediaStore.Video.Media.InterfaceConsts.Data));
                            cusomGallery.GalleryUrl = currentFilepath;
                            cusomGallery.VideoUrl = vPath;
                            paths.Add(cusomGallery);
                            count++;
                        }
                        // Closed only after the loop has read every row.
                        cursor.Close();
                    }
                }
                catch (System.Exception ex)
                {
                    Utility.MarshmollPermisstions(Activity);
                    Log.Error("ERROR::", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// A tap flips the tapped item between "true" and empty. Before a new item is flagged,
            /// the tap is refused when any item already holds a value. Example: with item 2
            /// flagged, tapping item 5 shows "Select only one video", while tapping item 2 unflags
            /// it.
            /// </summary>
            private void SelectImage_Click(object sender, AdapterView.ItemClickEventArgs e)
            {
                try
                {
                    CustomGalleryModel selCustomGalleryModel = albumGridViewAdapter.UserSelectedGroupsList[e.Position];

                    if (string.IsNullOrEmpty(selCustomGalleryModel.SelectedItem))
                    {
                        // GroupBy followed by Count() > 0 is true whenever at least one item is
                        // flagged.
                        bool isImageRepeted = albumGridViewAdapter.UserSelectedGroupsList
                                             .Where(m => !string.IsNullOrEmpty(m.SelectedItem))
                                             .GroupBy(n => n.SelectedItem.Trim())
                                             .Any(c => c.Count() > 0);
                        if (isImageRepeted)
                        {
                            Toast.MakeText(Activity, "Select only one video", ToastLength.Long).Show();
                            return;
                        }
                    }
                    selCustomGalleryModel.SelectedItem = !string.IsNullOrEmpty(selCustomGalleryModel.SelectedItem) ? string.Empty : "true";

                    // Redraws the grid so the selection change shows.
                    albumGridViewAdapter.NotifyDataSetChanged();

                }
                catch (System.Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }
        }
        #endregion
    }
}
