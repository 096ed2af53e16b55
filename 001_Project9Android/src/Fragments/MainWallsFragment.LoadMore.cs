/*
 * Builds the wall's filter menu with per-category counts, pages more wall entries from the local
 * SQLite store into the list adapter, and uploads stored logs in the background.
 * GetFilterOptionList counts only the entries already held in HomeWallActivity2PersonsData, so its
 * counts grow as GetLoadMoreData appends pages to that list. GetLoadMoreData reads the next page,
 * updates isLoadMoreEnabled and passes the new rows to PopulateTableViewData in incremental mode,
 * which appends them to both currentList and the adapter's list. SyncLogsToServer limits itself
 * through user preferences and sends logs from a thread-pool thread, and
 * StoreExceptionErrorOrCloseResponse detaches its handlers and shows a toast when the connection
 * fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using Android.Widget;
using Project9Android.Adapters;
using Project9Android.LocalDB;
using Project9Android.Models;
using Project9Android.Util;
using Project9Entities.Entities;
using Project9Entities.OperationalEntities;

namespace Project9Android.Fragments
{
	public partial class HomeFragment : BaseFragment
	{
		/// <summary>
		/// Main walls fragment.
		/// </summary>
		public partial class MainWallsFragment : BaseFragment
		{
			/// <summary>
			/// Gets the filter option list.
			/// </summary>
			/// <returns>The filter option list.</returns>
			public List<Project9Android.Models.MenuItem> GetFilterOptionList()
			{
				// The list is created before the try, so the caller gets an empty list rather than
				// null when anything below throws.
				List<Project9Android.Models.MenuItem> filterOptions = new List<Project9Android.Models.MenuItem>();
				try
				{
					var SelectedDialog = new AlertDialog.Builder(Activity);
					// Every count filters the entries loaded so far. videoCount counts entries
					// whose ActionType is in WallActivities and is shown on "Wall", while
					// bornCount counts Video entries and is shown on "Videos".
					var videoCount = HomeWallActivity2PersonsData.Where(x => WallActivities.Contains(x.ActionType)).ToList().OrderByDescending(x => x.CreatedDateTime).ToList().Count;
					// Both sides are lowercased, so case differences in ActionType don't matter. A
					// null ActionType throws in ToLowerInvariant here, and the catch then returns
					// an empty list. Only the announcement count checks for null first.
					var bornCount = HomeWallActivity2PersonsData.Where(m => m.ActionType.ToLowerInvariant().Equals(ActivityType.Video.ToString().ToLowerInvariant())).ToList().OrderByDescending(m => m.CreatedDateTime).ToList().Count;
					var blogPostCount = HomeWallActivity2PersonsData.Where(m => m.ActionType.ToLowerInvariant().Equals(ActivityType.BlogRead.ToString().ToLowerInvariant()) || m.ActionType.ToLowerInvariant().Equals(ActivityType.BlogPost.ToString().ToLowerInvariant())).ToList().OrderByDescending(m => m.CreatedDateTime).ToList().Count;
					var surveyCount = HomeWallActivity2PersonsData.Where(m => m.ActionType.ToLowerInvariant().Equals(ActivityType.SurveyCreated.ToString().ToLowerInvariant())).ToList().OrderByDescending(m => m.CreatedDateTime).ToList().Count;
					var announcementCount = HomeWallActivity2PersonsData.Where(m => m.ActionType != null && m.ActionType.ToLowerInvariant().Equals(ActivityType.AnnouncementPublished.ToString().ToLowerInvariant())).ToList().OrderByDescending(m => m.CreatedDateTime).ToList().Count;
					var scheduleCount = HomeWallActivity2PersonsData.Where(m => m.ActionType.ToLowerInvariant().Equals(ActivityType.ScheduleAssigned.ToString().ToLowerInvariant()) || m.ActionType.ToLowerInvariant().Equals(ActivityType.ScheduleCreated.ToString().ToLowerInvariant()) || m.ActionType.ToLowerInvariant().Equals(ActivityType.ScheduleUpdated.ToString().ToLowerInvariant()) || m.ActionType.ToLowerInvariant().Equals(ActivityType.ScheduleCompleted.ToString().ToLowerInvariant())).ToList().OrderByDescending(m => m.CreatedDateTime).ToList().Count;
					// Favourites are matched on F9 with an exact, case-sensitive comparison to
					// "favourites".
					var favouritesCount = HomeWallActivity2PersonsData.Where(m => !string.IsNullOrEmpty(m.F9) && m.F9.Equals("favourites")).ToList().OrderByDescending(m => m.CreatedDateTime).ToList().Count;
					var knowledgeGameCount = HomeWallActivity2PersonsData.Where(m => m.ActionType.ToLowerInvariant().Equals(ActivityType.KnowledgeGameCreated.ToString().ToLowerInvariant())).ToList().OrderByDescending(m => m.CreatedDateTime).ToList().Count;
					// screenType sets every item's font size: PHONE 18, TABLET7INCH 21,
					// SMALL_PHONE 14 and any other type 24. Knowledge Game uses 17 on PHONE.
					var screenType = Utility.DeviceType(Activity);
					var unSelectedText = Android.Graphics.Color.ParseColor("#000000");
					var slideIndicator = Android.Graphics.Color.ParseColor("#D9195A");

					// There are seven items in a fixed order. Only "Wall" gets slideIndicator and
					// a tinted selected background; the others use white for both.
					filterOptions = new List<Project9Android.Models.MenuItem>() {
						new Project9Android.Models.MenuItem{ Color = Android.Graphics.Color.White, TextColor = unSelectedText, Title = "Wall", TotalCount = videoCount, SlideIndicator = slideIndicator, SelectBackGroundIndicator = Android.Graphics.Color.ParseColor("#fef7f8"), ImageUrl = Resource.Drawable.wall,FontSize=((screenType==Screens.PHONE)?18: (screenType==Screens.TABLET7INCH)?21: (screenType==Screens.SMALL_PHONE)?14:24),FontWeight=TypefaceStyle.Normal },
						new Project9Android.Models.MenuItem{ Color = Android.Graphics.Color.White, TextColor = unSelectedText, Title = "Announcements", TotalCount = announcementCount, SlideIndicator = Android.Graphics.Color.White, SelectBackGroundIndicator = Android.Graphics.Color.White, ImageUrl = Resource.Drawable.notice,FontSize=((screenType==Screens.PHONE)?18: (screenType==Screens.TABLET7INCH)?21: (screenType==Screens.SMALL_PHONE)?14:24),FontWeight=TypefaceStyle.Normal },
						new Project9Android.Models.MenuItem{ Color = Android.Graphics.Color.White, TextColor = unSelectedText, Title = "Videos", SlideIndicator = Android.Graphics.Color.White,TotalCount = bornCount, SelectBackGroundIndicator = Android.Graphics.Color.White,ImageUrl = Resource.Drawable.video,FontSize=((screenType==Screens.PHONE)?18: (screenType==Screens.TABLET7INCH)?21: (screenType==Screens.SMALL_PHONE)?14:24),FontWeight=TypefaceStyle.Normal },
						new Project9Android.Models.MenuItem{ Color = Android.Graphics.Color.White, TextColor = unSelectedText, Title = "News & Updates", TotalCount = blogPostCount, SlideIndicator = Android.Graphics.Color.White,SelectBackGroundIndicator = Android.Graphics.Color.White ,ImageUrl = Resource.Drawable.feeds,FontSize=((screenType==Screens.PHONE)?18: (screenType==Screens.TABLET7INCH)?21: (screenType==Screens.SMALL_PHONE)?14:24),FontWeight=TypefaceStyle.Normal },
						new Project9Android.Models.MenuItem{ Color = Android.Graphics.Color.White, TextColor = unSelectedText, Title = "Schedule", TotalCount = scheduleCount,SelectBackGroundIndicator = Android.Graphics.Color.White, ImageUrl = Resource.Drawable.schedule_timer, SlideIndicator = Android.Graphics.Color.White,FontSize=((screenType==Screens.PHONE)?18: (screenType==Screens.TABLET7INCH)?21: (screenType==Screens.SMALL_PHONE)?14:24),FontWeight=TypefaceStyle.Normal },
						new Project9Android.Models.MenuItem{ Color = Android.Graphics.Color.White, TextColor = unSelectedText, Title = "Knowledge Game", TotalCount = knowledgeGameCount,SelectBackGroundIndicator = Android.Graphics.Color.White, ImageUrl = Resource.Drawable.knowledgegame, SlideIndicator = Android.Graphics.Color.White ,FontSize=((screenType==Screens.PHONE)?17: (screenType==Screens.TABLET7INCH)?21: (screenType==Screens.SMALL_PHONE)?14:24),FontWeight=TypefaceStyle.Normal},
						new Project9Android.Models.MenuItem{ Color = Android.Graphics.Color.White, TextColor = unSelectedText,SelectBackGroundIndicator = Android.Graphics.Color.White, Title = "Your Opinion", TotalCount = surveyCount, ImageUrl = Resource.Drawable.survey, SlideIndicator = Android.Graphics.Color.White,FontSize=((screenType==Screens.PHONE)?18: (screenType==Screens.TABLET7INCH)?21: (screenType==Screens.SMALL_PHONE)?14:24),FontWeight=TypefaceStyle.Normal },
					};
				}
				catch (Exception ex)
				{
					ExceptionHandler.Instance.HandleException(ex, Activity);
				}
				return filterOptions;
			}


			/// <summary>
			/// Gets the load more data.
			/// </summary>
			/// <param name="skipCount">Skip count.</param>
			/// <param name="takeCount">Take count.</param>
			private void GetLoadMoreData(int skipCount, int takeCount = 50)
			{
				try
				{
					// A user is admin only when the ISADMIN preference equals "true" in any letter
					// case. A missing or empty preference means not admin.
					bool isAdmin = !string.IsNullOrEmpty(Utility.GetUserPreference("ISADMIN")) && Utility.GetUserPreference("ISADMIN").ToLower().Equals("true");

					// Paging stops, and the progress dialog is dismissed, when no further page is
					// expected, on tab 2 for everyone, on tab 4 for admins or on tab 3 for
					// everyone else.
					if (!isLoadMoreEnabled || (isAdmin && selectedTabIndex == 4) || (!isAdmin && selectedTabIndex == 3) || selectedTabIndex == 2)
					{
						Utility.DismissProgressDialogWithOutHeader();
						return;
					}

					// On the admin's tab 3 the caller's skipCount is ignored and the read starts
					// after everything already loaded. For example, with 120 entries held, the
					// next page starts at 120, because the rows shown on that tab are a filtered
					// subset.
					skipCount = (isAdmin && selectedTabIndex == 3) ? HomeWallActivity2PersonsData.Count : skipCount;
					var wallsList = SQLiteDB.Instance.GetLoadMoreData(skipCount, takeCount);

					if (wallsList != null && wallsList.Count >= 0)
					{
						// A full page (50 of 50) keeps paging on, and a short page (12 of 50)
						// turns it off. The page joins the master data before any filtering, so
						// later counts and skips include it.
						isLoadMoreEnabled = wallsList.Count >= takeCount;
						HomeWallActivity2PersonsData.AddRange(wallsList);
					}
					else
					{
						// A null result stops paging and continues with an empty page, so the Born
						// entry below can still be added.
						isLoadMoreEnabled = false;
						wallsList = new List<Activity2PersonClientModel>();
					}

					if (!isLoadMoreEnabled)
					{
						// Once paging has ended, one placeholder Born entry is added to both the
						// master data and this page unless one is already present, so it is added
						// only once, after the last page. This comparison is case-sensitive.
						var bornData = HomeWallActivity2PersonsData.Where(m => m.ActionType.Equals(ActivityType.Born.ToString()))?.ToList();

						if (bornData.Count <= 0)
						{
							var newBornObj = new Activity2PersonClientModel() { ActionType = ActivityType.Born.ToString() };
							HomeWallActivity2PersonsData.Add(newBornObj);
							wallsList.Add(newBornObj);
						}
					}

					// On the admin's tab 3 only rows whose CreatedByPersonId, as a string, equals
					// the UserUniqueId preference are displayed. The master data keeps every row.
					if (isAdmin && selectedTabIndex == 3)
						wallsList = wallsList.Where(m => m.CreatedByPersonId.ToString() == Utility.GetUserPreference("UserUniqueId")).ToList();

					PopulateTableViewData(wallsList, true);
				}
				catch (Exception ex)
				{
					ExceptionHandler.Instance.HandleException(ex, Activity);
				}
			}

			/// <summary>
			/// Populate the wall list view with the given data.
			/// </summary>
			private void PopulateTableViewData(List<Activity2PersonClientModel> data, bool isIncremental = false)
			{
				try
				{
					// The empty view is hidden in both modes, even when data has no rows.
					view.FindViewById<LinearLayout>(Resource.Id.EmptyView).Visibility = ViewStates.Gone;
					// Incremental mode expects currentList and adapter to exist from an earlier
					// full population; it appends the rows, refreshes and returns.
					if (isIncremental)
					{
						currentList.AddRange(data);
						adapter.AdapterWallsList.AddRange(data);
						adapter.NotifyDataSetChanged();
						Utility.DismissProgressDialogWithOutHeader();
						return;
					}
					// A full population replaces currentList's contents with data.
					currentList?.Clear();
					currentList.AddRange(data);
					if (adapter == null)
					{
						// The adapter is created once and attached to the wallList ListView. Later
						// full populations clear and refill its AdapterWallsList instead of
						// creating a new one.
						adapter = new HomeWallDataAdapter(Activity as BaseActivity, data, view, wallPager, false);
						view.FindViewById<ListView>(Resource.Id.wallList).Adapter = adapter;
					}
					else
					{
						adapter.AdapterWallsList.Clear();
						adapter.AdapterWallsList.AddRange(data);
					}

					adapter.NotifyDataSetChanged();
					Utility.DismissProgressDialogWithOutHeader();
				}
				catch (Exception ex)
				{
					ExceptionHandler.Instance.HandleException(ex, Activity);
				}
			}

			/// <summary>
			/// Syncs the logs to server.
			/// </summary>
			private void SyncLogsToServer()
			{
				try
				{
					// Logs are sent only after a server sync time has been stored under
					// LastSyncServerDatetime.
					if (string.IsNullOrEmpty(Utility.GetUserPreference("LastSyncServerDatetime")))
						return;

					var lastLogChecked = Utility.GetUserPreference("LastExceptionSyncTime");

					// Uploads run at most once per 24 hours from LastExceptionSyncTime; if the
					// last check was 10 hours ago, the method returns. An unparsable stored time
					// makes Convert.ToDateTime throw, and the outer catch handles it.
					if (!string.IsNullOrEmpty(lastLogChecked) && (DateTime.Now - Convert.ToDateTime(lastLogChecked)).TotalHours < 24)
						return;

					// Reading and sending logs run on a thread-pool thread, so the outer catch
					// only covers queuing the work. Failures inside the work are logged through
					// BlackBox.
					ThreadPool.QueueUserWorkItem(f =>
					{
						try
						{
							var blackBoxList = SQLiteDB.Instance.GetAllLogs();

							if (blackBoxList == null || blackBoxList.Count <= 0)
							{
								BlackBox.Comment("WallWallTabController", "SyncLogsToServer()", "No logs found.");
								return;
							}
							// Removing each handler before adding it prevents duplicate
							// subscriptions when the sync runs again.
							VALSAVANSocketManager.OnStoreExceptionResponse -= StoreExceptionResponse;
							VALSAVANSocketManager.OnStoreExceptionResponse += StoreExceptionResponse;
							Utility.MainConnection.OnErrorOrCloseResponse -= StoreExceptionErrorOrCloseResponse;
							Utility.MainConnection.OnErrorOrCloseResponse += StoreExceptionErrorOrCloseResponse;
							// The error/close subscription lasts only until this call returns, and
							// then it is removed.
							Utility.MainConnection.StoreExceptionAsync(blackBoxList);
							Utility.MainConnection.OnErrorOrCloseResponse -= StoreExceptionErrorOrCloseResponse;
						}
						catch (Exception ex)
						{
							BlackBox.LogError("WallWallTabController", "SyncLogsToServer()", ex);
						}
					});
				}
				catch (Exception ex)
				{
					ExceptionHandler.Instance.HandleException(ex, Activity);
				}
			}

			/// <summary>
			/// Handles a connection error or close during the log upload. It detaches both upload
			/// handlers so later responses no longer reach this fragment, then shows a toast on the
			/// UI thread because the event may arrive on another thread.
			/// </summary>
			public  void StoreExceptionErrorOrCloseResponse(ErrorType type)
			{
				try
				{
					VALSAVANSocketManager.OnStoreExceptionResponse -= StoreExceptionResponse;
					Utility.MainConnection.OnErrorOrCloseResponse -= StoreExceptionErrorOrCloseResponse;

					Activity.RunOnUiThread(() =>
					{
						try
						{
							Toast.MakeText(Activity, "Something went wrong unable to get the wall data. Please try again later.", ToastLength.Long).Show();

						}
						catch (Exception ex)
						{
							// If showing the toast fails, the progress dialog is dismissed and the
							// global error is shown before the exception is handled.
							Activity.RunOnUiThread(() =>
							{
								Utility.DismissProgressDialogWithOutHeader();
								Utility.ShowGlobalException(Activity);
								ExceptionHandler.Instance.HandleException(ex, Activity);
							});
						}
					});
				}
				catch (Exception ex)
				{
					// Failures while detaching are also reported on the UI thread, in the same way
					// as the toast failures above.
					Activity.RunOnUiThread(() =>
					{
						Utility.DismissProgressDialogWithOutHeader();
						Utility.ShowGlobalException(Activity);
						ExceptionHandler.Instance.HandleException(ex, Activity);
					});
				}
			}
		}
	}
}
