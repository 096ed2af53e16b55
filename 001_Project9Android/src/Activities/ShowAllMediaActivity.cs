/*
 * Lists a person's media messages in a grid that the user can filter by type, mark for deletion,
 * or tap to return a chosen item to the caller. The activity only hosts ShowAllMediaMainFragment,
 * which does all the work once the host activity exists. The fragment loads the messages from the
 * local SQLite store into customGalleryModel and, in OnActivityCreated, wires the tab,
 * Select/Cancel, delete and grid-item handlers through views looked up on the host activity.
 * tempMediaList is the current filtered view of customGalleryModel, and the grid adapter's
 * UserSelectedGroupsList is pointed at it. Items are marked for deletion by setting their F7 field
 * to "true".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;

using Project9Entities.Entities;
using Project9Android.Adapters;
using Project9Android.Fragments;
using Project9Android.LocalDB;
using Android.Graphics;
using Android.Widget;
using Project9Android.Util;


namespace Project9Android.Activities
{
	[Activity(Label = "ShowAllMediaActivity", Theme = "@style/AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustResize)]
	public class ShowAllMediaActivity : BaseActivity
	{
		List<Chat2Person> customGalleryModel = new List<Chat2Person>();

		/// <summary>
		/// The action bar's Home (up) item closes this screen. Any other item, or an exception,
		/// falls through to the base handler.
		/// </summary>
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

		/// <summary>
		/// Finish follows the base back handling. Because no result is set on this path, the caller
		/// receives a cancelled result.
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
		/// The fragment is attached here, and it builds the whole screen after the activity is
		/// created.
		/// </summary>
		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			try
			{
				SetFragmentToParentContainer(new ShowAllMediaMainFragment());
			}
			catch (Exception ex)
			{
				ExceptionHandler.Instance.HandleException(ex, this);
			}
		}

		/// <summary>
		/// Keeps two lists: customGalleryModel, which is everything loaded for the person, and
		/// tempMediaList, the subset the selected tab shows. Item positions in the grid refer to
		/// the adapter's current list, not to customGalleryModel.
		/// </summary>
		public class ShowAllMediaMainFragment : BaseFragment
		{
			List<Chat2Person> customGalleryModel = new List<Chat2Person>();
			AllMediaGridViewAdapter albumGridViewAdapter;
			List<Chat2Person> tempMediaList = new List<Chat2Person>();

			/// <summary>
			/// If inflation throws, the error is logged and reported, and null is returned as the
			/// fragment's view.
			/// </summary>
			public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
			{
				View view = null;

				try
				{
					view = inflater.Inflate(Project9Android.Resource.Layout.show_all_media, container, false);
				}
				catch (Exception ex)
				{
					Android.Util.Log.Error("error", ex.Message);
					ExceptionHandler.Instance.HandleException(ex, Activity);
				}
				return view;
			}

			/// <summary>
			/// Runs after the host activity exists, because every view is found with
			/// Activity.FindViewById rather than on the inflated fragment view. Any exception in
			/// the setup is logged and reported, so the screen may be only partly wired.
			/// </summary>
			public override void OnActivityCreated(Bundle p0)
			{	
				try
				{
					base.OnActivityCreated(p0);
					CurrentActivity = Activity;
					var currentActivityObjcet = Activity as BaseActivity;
					currentActivityObjcet.Title = "All Media";
					currentActivityObjcet.SupportActionBar.SetDisplayHomeAsUpEnabled(true);
					var personId = Activity.Intent.GetStringExtra("PersonId");
					// Both fields refer to the same loaded list at first, so the "all" state and
					// the full list start out identical.
					tempMediaList = customGalleryModel = SQLiteDB.Instance.GetAllMediaMessages(personId, 0, 100);

					Activity.FindViewById<LinearLayout>(Project9Android.Resource.Id.lltabAudio).Visibility = ViewStates.Visible;
					Activity.FindViewById<LinearLayout>(Project9Android.Resource.Id.lltabAll).Click += SwitchTabView_Click;
					Activity.FindViewById<LinearLayout>(Project9Android.Resource.Id.lltabVideo).Click += SwitchTabView_Click;
					Activity.FindViewById<LinearLayout>(Project9Android.Resource.Id.lltabImages).Click += SwitchTabView_Click;
					// All four tab layouts share one handler, which tells them apart by each
					// layout's Tag.
					Activity.FindViewById<LinearLayout>(Project9Android.Resource.Id.lltabAudio).Click += SwitchTabView_Click;
					Activity.FindViewById<TextView>(Project9Android.Resource.Id.tvAll).Text = "All";
					Activity.FindViewById<TextView>(Project9Android.Resource.Id.tvImages).Text = "Images";
					Activity.FindViewById<TextView>(Project9Android.Resource.Id.tvVideo).Text = "Video";
					Activity.FindViewById<TextView>(Project9Android.Resource.Id.tvAudio).Text = "Audio";

					// The tvSelect Tag acts as the mode flag. "select" means tapping an item
					// returns it to the caller, and "cancel" means tapping toggles its deletion
					// mark.
					Activity.FindViewById<TextView>(Project9Android.Resource.Id.tvSelect).Visibility = ViewStates.Visible;
					Activity.FindViewById<TextView>(Project9Android.Resource.Id.tvSelect).Text = "Select";
					Activity.FindViewById<TextView>(Project9Android.Resource.Id.tvSelect).Tag = "select";
					Activity.FindViewById<TextView>(Project9Android.Resource.Id.tvSelect).Click += this.SelectMediaFilesToDelete_Click;

					// The adapter is created only when something was loaded. With an empty result
					// it stays null until PopulateFilterData creates one on the first tab click.
					if (customGalleryModel != null && customGalleryModel.Count > 0)
					{
						albumGridViewAdapter = new AllMediaGridViewAdapter(Activity as BaseActivity, customGalleryModel);
						Activity.FindViewById<GridView>(Project9Android.Resource.Id.all_media_grid_view).Adapter = albumGridViewAdapter;
					}
					Activity.FindViewById<GridView>(Project9Android.Resource.Id.all_media_grid_view).ItemClick += ShowSelectedMediaFile_Click;
					Activity.FindViewById<ImageView>(Project9Android.Resource.Id.imgDeleteMsg).Click += DeleteChatMessages_Clcik;
					Utility.SetTypeFacePoppinsLight(Activity, Activity.FindViewById<TextView>(Project9Android.Resource.Id.tvSelect), TypefaceStyle.Normal);
				}
				catch (Exception ex)
				{
					Android.Util.Log.Error("ERROR::", ex.Message);
					ExceptionHandler.Instance.HandleException(ex, Activity);
				}
			}

			/// <summary>
			/// Deletes only items whose F7 is "true", from the list the grid currently shows and
			/// from the full list.
			/// </summary>
			private void DeleteChatMessages_Clcik(object sender, EventArgs e)
			{
				try
				{
					if (albumGridViewAdapter != null && albumGridViewAdapter.UserSelectedGroupsList != null && albumGridViewAdapter.UserSelectedGroupsList.Count > 0)
					{
						// Only items marked in the list currently bound to the grid are
						// considered, so marks on items hidden by the current tab are not acted on
						// here.
						List<Chat2Person> itemList = albumGridViewAdapter.UserSelectedGroupsList.Where(m => !string.IsNullOrEmpty(m.F7) && m.F7.Equals("true")).ToList();
						if (itemList != null && itemList.Count > 0)
						{
							foreach (var chat in itemList )
							{
								// For each marked item, its status is first updated in the
								// database, then the file at the path in F6 is removed if it
								// exists on disk.
								SQLiteDB.Instance.UpdateChatMsgFileStatus(chat);
								var file = new Java.IO.File(chat.F6);
								if (file.Exists())
								{
									file.Delete();
								}
							}
							// The deleted items are taken out of both the shown list and the full
							// list, so a later tab switch does not bring them back.
							albumGridViewAdapter.UserSelectedGroupsList.RemoveAll(i => itemList.Contains(i));
							customGalleryModel.RemoveAll(i => itemList.Contains(i));
							albumGridViewAdapter.NotifyDataSetChanged();
						}
					}
				}
				catch (Exception ex)
				{
					ExceptionHandler.Instance.HandleException(ex, Activity);
				}
			}

			/// <summary>
			/// Toggles between the two modes, using the sender's Tag as the current state.
			/// Switching back to "select" clears every F7 mark in the shown list and redraws the
			/// grid, so no items stay marked.
			/// </summary>
			private void SelectMediaFilesToDelete_Click(object sender, EventArgs e)
			{
				try
				{
					string tagName = (sender as TextView).Tag.ToString();
					switch (tagName.ToLower())
					{
						case "select":
							Activity.FindViewById<TextView>(Project9Android.Resource.Id.tvSelect).Text = "Cancel";
							Activity.FindViewById<TextView>(Project9Android.Resource.Id.tvSelect).Tag = "cancel";
							break;
						case "cancel":
							Activity.FindViewById<TextView>(Project9Android.Resource.Id.tvSelect).Text = "Select";
							Activity.FindViewById<TextView>(Project9Android.Resource.Id.tvSelect).Tag = "select";
							// All is used here only to visit each item. The lambda clears the mark
							// and returns true, so it walks the whole list.
							albumGridViewAdapter.UserSelectedGroupsList.All(a=> { a.F7 = string.Empty; return true;});
							albumGridViewAdapter.NotifyDataSetChanged();
							break;
					}
				}
				catch (Exception ex)
				{
					ExceptionHandler.Instance.HandleException(ex, Activity);
				}
			}

			/// <summary>
			/// e.Position indexes the adapter's current list, which may be a filtered subset. For
			/// example, on the Video tab position 0 is the first video, not the first item overall.
			/// </summary>
			private void ShowSelectedMediaFile_Click(object sender, AdapterView.ItemClickEventArgs e)
			{
				try
				{
					var activity = albumGridViewAdapter.UserSelectedGroupsList[e.Position];
					var currentMode = Activity.FindViewById<TextView>(Project9Android.Resource.Id.tvSelect).Tag;
					// In "select" mode the tapped item is handed back to the caller and this
					// screen closes. Otherwise the tap flips its mark between "true" and empty.
					if (!string.IsNullOrEmpty(currentMode.ToString()) && currentMode.ToString().ToLower().Equals("select"))
					{
						Android.Content.Intent intent = new Android.Content.Intent();
						// Passes the item's position in the unfiltered list under the key "0";
						// ShowMediaActivity uses it as a ViewPager page index on the unfiltered
						// list.
						intent.PutExtra("0", customGalleryModel.IndexOf(activity).ToString());
						Activity.SetResult(Result.Ok, intent);
						// The result is set again after the flags are added, so the intent
						// returned to the caller carries the SingleTop and ClearTop flags.
						intent.SetFlags(Android.Content.ActivityFlags.SingleTop | Android.Content.ActivityFlags.ClearTop);
						Activity.SetResult(Result.Ok, intent);
						Activity.Finish();
					}
					else
					{
						activity.F7 = string.IsNullOrEmpty(activity.F7) ? "true" : string.Empty;
						albumGridViewAdapter.NotifyDataSetChanged();
					}
				}
				catch (Exception ex)
				{
					ExceptionHandler.Instance.HandleException(ex, Activity);
				}
			}

			/// <summary>
			/// Each tap first resets all four tabs to the unselected style, then highlights the
			/// tapped one and refilters. The tags map as follows: tab0 is All, tab1 is Video, tab2
			/// is Images and tab3 is Audio.
			/// </summary>
			void SwitchTabView_Click(object sender, EventArgs e)
			{
				try
				{
					var tagName = (sender as LinearLayout).Tag.ToString();
					ClearSelectedTabs();
					switch (tagName.ToLower())
					{
						case "tab0":
							Activity.FindViewById<TextView>(Project9Android.Resource.Id.tvAll).SetTextColor(Android.Graphics.Color.White);
							Activity.FindViewById<LinearLayout>(Project9Android.Resource.Id.lltabAll).SetBackgroundColor(Color.ParseColor("#D9195A"));
							PopulateFilterData("all");
							break;
						case "tab1":
							Activity.FindViewById<TextView>(Project9Android.Resource.Id.tvVideo).SetTextColor(Android.Graphics.Color.White);
							Activity.FindViewById<LinearLayout>(Project9Android.Resource.Id.lltabVideo).SetBackgroundColor(Color.ParseColor("#D9195A"));
							PopulateFilterData("videos");
							break;
						case "tab2":
							Activity.FindViewById<TextView>(Project9Android.Resource.Id.tvImages).SetTextColor(Android.Graphics.Color.White);
							Activity.FindViewById<LinearLayout>(Project9Android.Resource.Id.lltabImages).SetBackgroundColor(Color.ParseColor("#D9195A"));
							PopulateFilterData("images");
							break;
						case "tab3":
							Activity.FindViewById<TextView>(Project9Android.Resource.Id.tvAudio).SetTextColor(Android.Graphics.Color.White);
							Activity.FindViewById<LinearLayout>(Project9Android.Resource.Id.lltabAudio).SetBackgroundColor(Color.ParseColor("#D9195A"));
							PopulateFilterData("audio");
							break;
					}
				}
				catch (Exception ex)
				{
					Android.Util.Log.Error("error", ex.Message);
					ExceptionHandler.Instance.HandleException(ex, Activity);
				}
			}

			/// <summary>
			/// Restores the unselected style on all four tabs: the accent-coloured text on a white
			/// background, which is the reverse of the highlighted tab.
			/// </summary>
			private void ClearSelectedTabs()
			{
				try
				{
					Activity.FindViewById<TextView>(Project9Android.Resource.Id.tvAll).SetTextColor(Android.Graphics.Color.ParseColor("#D9195A"));
					Activity.FindViewById<TextView>(Project9Android.Resource.Id.tvImages).SetTextColor(Android.Graphics.Color.ParseColor("#D9195A"));
					Activity.FindViewById<TextView>(Project9Android.Resource.Id.tvVideo).SetTextColor(Android.Graphics.Color.ParseColor("#D9195A"));
					Activity.FindViewById<TextView>(Project9Android.Resource.Id.tvAudio).SetTextColor(Android.Graphics.Color.ParseColor("#D9195A"));

					Activity.FindViewById<LinearLayout>(Project9Android.Resource.Id.lltabAll).SetBackgroundColor(Android.Graphics.Color.White);
					Activity.FindViewById<LinearLayout>(Project9Android.Resource.Id.lltabVideo).SetBackgroundColor(Android.Graphics.Color.White);
					Activity.FindViewById<LinearLayout>(Project9Android.Resource.Id.lltabImages).SetBackgroundColor(Android.Graphics.Color.White);
					Activity.FindViewById<LinearLayout>(Project9Android.Resource.Id.lltabAudio).SetBackgroundColor(Android.Graphics.Color.White);
				}
				catch (Exception ex)
				{
					Android.Util.Log.Error("error", ex.Message);
					ExceptionHandler.Instance.HandleException(ex, Activity);
				}
			}

			/// <summary>
			/// Rebuilds tempMediaList from customGalleryModel for the given key. "all" reuses the
			/// full list itself, and the other keys build new filtered lists.
			/// </summary>
			private void PopulateFilterData(string tagName)
			{
				try
				{
					// The no-data panel is hidden first, so it shows only if the new filter comes
					// back empty.
					Activity.FindViewById<RelativeLayout>(Project9Android.Resource.Id.llNoData).Visibility = ViewStates.Gone;

					switch (tagName)
					{
						case "all":
							tempMediaList = customGalleryModel;
							break;
						case "images":
							// Filters by numeric content type. "images" keeps ContentTypeId 2,
							// "videos" keeps 3 and "audio" keeps 5.
							tempMediaList = customGalleryModel.Where(m => m.ContentTypeId.Equals(2)).ToList();
							break;
						case "videos":
							tempMediaList = customGalleryModel.Where(m => m.ContentTypeId.Equals(3)).ToList();
							break;
						case "audio":
							tempMediaList = customGalleryModel.Where(m => m.ContentTypeId.Equals(5)).ToList();
							break;
					}

					// This creates the adapter lazily when none was built on load, for example
					// when nothing was loaded at first.
					if (albumGridViewAdapter == null)
					{
						albumGridViewAdapter = new AllMediaGridViewAdapter(Activity as BaseActivity, tempMediaList);
						Activity.FindViewById<GridView>(Project9Android.Resource.Id.all_media_grid_view).Adapter = albumGridViewAdapter;
					}

					// When the filtered list is empty, only the no-data panel and its text change,
					// and the adapter's list is left as it was. For example, the "videos" key
					// gives "No data videos found".
					if (tempMediaList == null || tempMediaList.Count <= 0)
					{
						Activity.FindViewById<RelativeLayout>(Project9Android.Resource.Id.llNoData).Visibility = ViewStates.Visible;
						Activity.FindViewById<TextView>(Project9Android.Resource.Id.tvNoData).Text = "No data " + tagName + " found";
					}
					else
					{
						albumGridViewAdapter.UserSelectedGroupsList = tempMediaList;
						albumGridViewAdapter.NotifyDataSetChanged();
					}
				}
				catch (Exception ex)
				{
					ExceptionHandler.Instance.HandleException(ex, Activity);
				}
			}
		}
	}
}
