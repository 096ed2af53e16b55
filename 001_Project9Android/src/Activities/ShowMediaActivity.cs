/*
 * Shows a person's media messages one at a time in a swipeable ViewPager that starts on a chosen
 * item. It loads the messages from the local SQLite store and, if a serialized Chat2Person arrives
 * in the intent, opens on the matching item. The "all media" link starts ShowAllMediaActivity for
 * a result under request code 1001. When that screen returns a position, the list is reloaded and
 * the pager is rebuilt on that page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;

using Newtonsoft.Json;

using Project9Entities.Entities;
using Project9Android.Adapters;
using Project9Android.Fragments;
using Project9Android.LocalDB;

using Project9Android.Util;

namespace Project9Android.Activities
{
	[Activity(Label = "ShowMediaActivity", Theme = "@style/AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, WindowSoftInputMode = Android.Views.SoftInput.AdjustResize)]
	public class ShowMediaActivity : BaseActivity
	{
		List<Chat2Person> customGalleryModel = new List<Chat2Person>();
		MediaDataAdapter galleryHorizontalSliderAdapter;
		int selectedItemIndex;
		ViewPager viewPager;
		string personId;

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			try
			{
				var id = item.ItemId;

				if (id == Android.Resource.Id.Home)
				{
					this.Finish();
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

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			try
			{
				SetContentView(Project9Android.Resource.Layout.show_media);

				// PersonId is kept in a field because OnActivityResult reloads the list for the
				// same person.
				personId = this.Intent.GetStringExtra("PersonId");
				customGalleryModel = SQLiteDB.Instance.GetAllMediaMessages(personId, 0, 100);
				// Request code 1001 is the value OnActivityResult checks before reading the
				// returned position.
				FindViewById<TextView>(Project9Android.Resource.Id.llAllMedia).Click += (sender, e) =>
				{
					var intent = new Android.Content.Intent(this, typeof(ShowAllMediaActivity));
					intent.PutExtra("PersonId", personId);
					this.StartActivityForResult(intent, 1001);
				};
				FindViewById<ImageView>(Project9Android.Resource.Id.imgPaymentBackIcon).SetColorFilter(Android.Graphics.Color.ParseColor("#333333"));
				FindViewById<LinearLayout>(Project9Android.Resource.Id.linearOptionsBack).Click += (sender, e) =>
				{
					this.Finish();
				};


				// The start page is the index of the item whose Id matches the passed message. If
				// there is no match the page is 0, and if the extra is absent selectedItemIndex
				// keeps its default of 0.
				var currentData = this.Intent.GetStringExtra("Chat2PersonData");
				if (!string.IsNullOrEmpty(currentData))
				{
					Chat2Person personData = JsonConvert.DeserializeObject<Chat2Person>(currentData);
					selectedItemIndex = customGalleryModel.FindIndex(m => m.Id == personData.Id);
					if (selectedItemIndex == -1)
					{
						selectedItemIndex = 0;
					}
				}
				PopulateViewPager(selectedItemIndex);
			}
			catch (Exception ex)
			{
				ExceptionHandler.Instance.HandleException(ex, this);
			}
		}

		protected override void OnActivityResult(int requestCode, Result resultCode, Android.Content.Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);
			try
			{
				// A cancelled result, such as the one from pressing back on the grid screen,
				// leaves the pager as it is.
				if (resultCode == Result.Canceled)
				{
					return;
				}
				if (requestCode == 1001)
				{
					// Reloads after possible deletions and rebuilds the pager from the new list.
					customGalleryModel = SQLiteDB.Instance.GetAllMediaMessages(personId, 0, 100);
					var currentData = data.GetStringExtra("0");
					// The position arrives as a string extra and is parsed back here.
					PopulateViewPager(Convert.ToInt32(currentData));
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.Instance.HandleException(ex, this);
			}
		}

		/// <summary>
		/// With an empty or null list it returns and leaves the pager untouched. Otherwise it binds
		/// a new adapter on each call and smooth-scrolls to the requested page.
		/// </summary>
		private void PopulateViewPager(int selectedItemPage)
		{
			try
			{
				if (customGalleryModel == null || customGalleryModel.Count <= 0)
				{
					return;
				}
				galleryHorizontalSliderAdapter = new MediaDataAdapter(this, customGalleryModel);
				viewPager = FindViewById<ViewPager>(Project9Android.Resource.Id.viewPager);
				viewPager.Adapter = galleryHorizontalSliderAdapter;
				viewPager.SetCurrentItem(selectedItemPage, true);
			}
			catch (Exception ex)
			{
				ExceptionHandler.Instance.HandleException(ex, this);
			}
		}
	}
}
