/*
 * Builds a photo picker. The activity only hosts GalleryAlbumFragment. When read-storage
 * permission is granted, the fragment reads mini-thumbnail file paths from external and then
 * internal MediaStore and shows them in a grid. Tapping a cell toggles its selection flag. The
 * toolbar's right button sends the selected entries as JSON to AddGalleryActivity and closes this
 * screen.
 */
using System;
using Android.App;

using Android.OS;
using Android.Widget;

using Android.Views;
using Android.Util;

using Android.Provider;
using System.Collections.Generic;
using Android.Graphics;
using Android.Net;
using Android.Graphics.Drawables;
using System.Linq;
using Project9Android.Fragments;
using Project9Android.Models;
using Project9Android.Util;
using Project9Android.Adapters;
using Android.Database;
using Android.Content.PM;
using Android.Content;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Project9Android.Activities
{
	[Activity(Label = "Gallery", Theme = "@style/AppTheme", ScreenOrientation=ScreenOrientation.Portrait,WindowSoftInputMode=SoftInput.AdjustResize)]
    public class AllGallerAlbumActivity : BaseActivity
    {
		/// <summary>
		/// The Up arrow (Home) closes the screen rather than navigating to a parent activity, and
		/// other items go to the base class. If anything throws, the error is reported and the base
		/// handler still gets the item.
		/// </summary>
		public override bool OnOptionsItemSelected (IMenuItem item)
		{
			try
			{
				var atemId = item.ItemId;

				if (atemId == Android.Resource.Id.Home)
				{
					Finish();
					return true;
				}
				else
				{
					return base.OnOptionsItemSelected(item);
				}
			}
			catch (System.Exception error)
			{
				ExceptionHandler.Instance.HandleException(error, this);
			}
			return base.OnOptionsItemSelected (item);
		}
		public override void OnBackPressed()
		{
			try
			{
				base.OnBackPressed ();
				this.Finish();
			}
			catch (System.Exception error)
			{
				ExceptionHandler.Instance.HandleException(error, this);
			}
		}
		/// <summary>
		/// The content is swapped to a new GalleryAlbumFragment on every create, including
		/// recreation after rotation or process restore.
		/// </summary>
		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			SetFragmentToParentContainer(new GalleryAlbumFragment());
		}
		public class GalleryAlbumFragment : BaseFragment
		{
			/// <summary>
			/// One cursor field is reused for both thumbnail queries and closed after each pass.
			/// </summary>
			private ICursor cursor;
			/// <summary>
			/// External entries are added first, then internal ones, so grid positions follow that
			/// order.
			/// </summary>
			private List<CustomGalleryModel> paths = new List<CustomGalleryModel>();
			private GalleryAlbumGridViewAdapter albumGridViewAdapter;
			public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container,
				Bundle savedInstanceState)
			{
				View rootView = null;
				try
				{
					rootView = inflater.Inflate (Resource.Layout.GallaryAlbumGrid, container, false);
				}
				catch (System.Exception error)
				{
					Log.Error("error",error.Message);
					ExceptionHandler.Instance.HandleException(error, Activity);
				}
				return rootView;
			}

			public override void OnActivityCreated (Bundle p0)
			{
				try
				{
					base.OnActivityCreated (p0);
					CurrentActivity=Activity;

					var baseActivity = Activity as BaseActivity;
					baseActivity.Title = "Gallery";
					baseActivity.SupportActionBar.SetDisplayHomeAsUpEnabled (true);

					BaseFragment.CurrentActivity=Activity;
					Activity.FindViewById<ImageView>(Resource.Id.btnRight).SetImageResource(Resource.Drawable.action_next);
					Activity.FindViewById<ImageView>(Resource.Id.btnRight).Visibility = ViewStates.Visible;
					Activity.FindViewById<ImageView>(Resource.Id.btnRight).SetColorFilter(Color.ParseColor("#D9195A"));
					// Nothing happens here until the adapter exists, which needs the permission
					// check below to have passed.
					Activity.FindViewById<ImageView>(Resource.Id.btnRight).Click += delegate
					{
						if (albumGridViewAdapter != null)
						{
							if (albumGridViewAdapter.UserSelectedGroupsList.Count > 0)
							{

								// Only entries whose SelectedItem is exactly "true" are kept. For
								// example, with five cells and taps on cells 1 and 3, PictureList
								// holds two models.
								List<CustomGalleryModel> PictureList = albumGridViewAdapter.UserSelectedGroupsList.Where(m => !string.IsNullOrEmpty(m.SelectedItem) && m.SelectedItem.Equals("true")).ToList();

								if(PictureList != null && PictureList.Count > 0)
								{
									var intent = new Intent(Activity,typeof(AddGalleryActivity));
									// The receiver must read the "Galleryshare" extra as a JSON
									// list of CustomGalleryModel. Finishing afterwards keeps the
									// picker off the back stack.
									intent.PutExtra ("Galleryshare", Newtonsoft.Json.JsonConvert.SerializeObject (PictureList));
									StartActivity(intent);

									Activity.Finish();
								}
								else
								{
									Toast.MakeText (Activity, "Select Gallery", ToastLength.Long).Show ();
								}
							}
						}
					};

					// Without this permission, no query runs and no adapter is attached, so the
					// grid stays empty and Next does nothing.
					if (Activity.CheckCallingOrSelfPermission(Android.Manifest.Permission.ReadExternalStorage) == Android.Content.PM.Permission.Granted)
					{
						Android.Net.Uri externalUri = Android.Provider.MediaStore.Images.Thumbnails.ExternalContentUri;
						cursor = Android.Provider.MediaStore.Images.Thumbnails.QueryMiniThumbnails(Activity.ContentResolver,
							externalUri, Android.Provider.ThumbnailKind.MiniKind, null);
						if (cursor != null && cursor.Count > 0)
						{
							cursor.MoveToFirst();

							while (!cursor.IsAfterLast)
							{
								// Only the file path column is read, and each row becomes a model
								// with SelectedItem left unset.
								var galleryUrl = cursor.GetString(cursor.GetColumnIndex(MediaStore.Images.Media.InterfaceConsts.Data));
								CustomGalleryModel galleryModel = new CustomGalleryModel();
								galleryModel.GalleryUrl = galleryUrl;

								paths.Add(galleryModel);
								cursor.MoveToNext();
							}
						}

						if (cursor != null)
							cursor.Close();
						// Internal storage is queried second, and its rows are added after the
						// external ones.
						Android.Net.Uri internalUri = Android.Provider.MediaStore.Images.Thumbnails.InternalContentUri;
						cursor = Android.Provider.MediaStore.Images.Thumbnails.QueryMiniThumbnails(Activity.ContentResolver,
							internalUri, Android.Provider.ThumbnailKind.MiniKind, null);
						if (cursor != null && cursor.Count > 0)
						{
							cursor.MoveToFirst();

							while (!cursor.IsAfterLast)
							{
								var galleryUrl = cursor.GetString(cursor.GetColumnIndex(MediaStore.Images.Media.InterfaceConsts.Data));
								CustomGalleryModel galleryModel = new CustomGalleryModel();
								galleryModel.GalleryUrl = galleryUrl;

								paths.Add(galleryModel);
								cursor.MoveToNext();
							}
						}
						if (cursor != null)
							cursor.Close();
						// The adapter is created only after both passes, so it sees the complete
						// list.
						albumGridViewAdapter = new GalleryAlbumGridViewAdapter(Activity as BaseActivity, paths);
						var galleryGrid = Activity.FindViewById<GridView>(Resource.Id.gridViewgallery);
						galleryGrid.Adapter = albumGridViewAdapter;
						galleryGrid.ItemClick += SelectImage_Click;
					}

				}
				catch(Exception error)
				{
					Log.Error("ERROR::",error.Message);
					Project9Android.Util.ExceptionHandler.Instance.HandleException(error, Activity);
				}
			}
			/// <summary>
			/// The grid position indexes the adapter's selection list. A non-empty flag becomes
			/// empty and an empty one becomes "true", so tapping a cell twice deselects it.
			/// NotifyDataSetChanged redraws the cell state.
			/// </summary>
			void SelectImage_Click (object sender, AdapterView.ItemClickEventArgs e)
			{
				try
				{
					var Selecteditem = albumGridViewAdapter.UserSelectedGroupsList[e.Position];
					if (!string.IsNullOrEmpty(Selecteditem.SelectedItem))
						Selecteditem.SelectedItem = string.Empty;
					else
						Selecteditem.SelectedItem = "true";
					albumGridViewAdapter.NotifyDataSetChanged();
				}
				catch (System.Exception error)
				{
					Project9Android.Util.ExceptionHandler.Instance.HandleException(error, Activity);
				}

			}
		}
	}
}
