/*
 * Loads and shows the schedule list. PopulateScheduleData shows a progress dialog, builds or
 * reuses the schedule entries on a thread-pool thread, then returns to the UI thread to store them
 * in scheduleModelList and draw the requested month. SyncScheduleData derives those entries from
 * HomeFragment.HomeWallActivity2PersonsData, keeping only ScheduleCreated activities. The
 * scheduleDataisSynced flag chooses between rebuilding and reusing, so the list is rebuilt only
 * while that flag is unset. Other handlers open a date picker, filter the displayed list by event
 * name, count elapsed days and detect scrolling to the end of the list.
 */
using Android.App;
using Android.OS;
using Android.Views;
using PCLServiceLib;
using Project9Android.Adapters;
using Project9Android.Models;
using Project9Android.Util;
using Project9Entities.OperationalEntities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.Support.V4.Content;
using Android.Content.PM;
using Android.Support.V4.App;
using Android.Content;
using Android.Support.V4.Widget;
using Android.Widget;
using Android.Graphics;
using Java.IO;
using Android.Support.V4.View;
using Newtonsoft.Json;
using Square.Picasso;

namespace Project9Android.Fragments
{
    public partial class HomeFragment : BaseFragment
    {
        public partial class ScheduleWallsFragment : BaseFragment, DatePickerDialog.IOnDateSetListener
        {
            private DateTime schudleDate = DateTime.Now;
            /// <summary>
            /// Cached schedule entries; the UI-thread callback in PopulateScheduleData writes them,
            /// and the worker thread reads them once the data counts as synced.
            /// </summary>
            List<Activity2PersonClientModel> scheduleModelList = new List<Activity2PersonClientModel>();
            public void PopulateScheduleData(int currentYear, int currentMonth, string action = "")
            {
                try
                {
                    // Any non-empty ISADMIN preference shows the add button; nothing in this
                    // method hides it again.
                    if (!string.IsNullOrEmpty(Utility.GetUserPreference("ISADMIN")))
                    {
                        view.FindViewById<ImageView>(Resource.Id.fabAdd).Visibility = ViewStates.Visible;
                    }
                    // The action text doubles as the progress message, with "Loading..." when it
                    // is empty, and "refresh" in any casing is passed to SyncScheduleData as a
                    // refresh request.
                    Utility.ShowProgressDialogWithOutHeader(Activity, string.IsNullOrEmpty(action) ? "Loading..." : action, "");
                    ThreadPool.QueueUserWorkItem(delegate (object f)
                    {
                        try
                        {
                            List<Activity2PersonClientModel> tempActivities = new List<Activity2PersonClientModel>();
                            // Once scheduleDataisSynced is true, the cached list is reused,
                            // refresh actions included, without reading the home wall data again.
                            if (!scheduleDataisSynced)
                            {
                                tempActivities = SyncScheduleData(Activity, action.ToLower().Equals("refresh"));
                            }
                            else
                            {
                                tempActivities = scheduleModelList != null ? scheduleModelList : new List<Activity2PersonClientModel>();
                            }
                            Activity.RunOnUiThread(() =>
                            {
                                try
                                {
                                    // The flag, the cached list and the views are all updated
                                    // together here on the UI thread, and the refresh spinner and
                                    // progress dialog are closed whether drawing succeeds or
                                    // fails.
                                    scheduleDataisSynced = true;
                                    scheduleModelList = tempActivities;
                                    PopulateScheduleDataToListView(currentYear, currentMonth, 28);
                                    view.FindViewById<Android.Support.V4.Widget.SwipeRefreshLayout>(Resource.Id.refresher).Refreshing = false;
                                    Utility.DismissProgressDialogWithOutHeader();
                                }
                                catch (Exception ex)
                                {
                                    Utility.DismissProgressDialogWithOutHeader();
                                    view.FindViewById<Android.Support.V4.Widget.SwipeRefreshLayout>(Resource.Id.refresher).Refreshing = false;
                                    ExceptionHandler.Instance.HandleException(ex, Activity);
                                }
                            });
                        }
                        catch (ConnectivityException e)
                        {
                            // If the fragment has been detached, Activity is null and the error is
                            // dropped without touching any view.
                            if (Activity == null)
                            { return; }
                            Activity.RunOnUiThread(() =>
                            {
                                ExceptionHandler.Instance.HandleException(e, Activity);
                                Android.Util.Log.Error("ConnectivityException ERORR::", e.Message);
                                Utility.DismissProgressDialogWithOutHeader();
                                view.FindViewById<Android.Support.V4.Widget.SwipeRefreshLayout>(Resource.Id.refresher).Refreshing = false;
                                // A connectivity failure also reveals the error layout, with the
                                // exception message as its text.
                                view.FindViewById<LinearLayout>(Resource.Id.errorLayout).Visibility = ViewStates.Visible;
                                view.FindViewById<TextView>(Resource.Id.errorMsg).Text = e.Message;
                            });
                        }
                        catch (Exception ex)
                        {
                            if (Activity == null)
                            { return; }
                            Activity.RunOnUiThread(() =>
                            {
                                view.FindViewById<Android.Support.V4.Widget.SwipeRefreshLayout>(Resource.Id.refresher).Refreshing = false;
                                Utility.DismissProgressDialogWithOutHeader();
                                ExceptionHandler.Instance.HandleException(ex, Activity);
                            });
                        }
                    });
                }
                catch (Exception e)
                {
                   ExceptionHandler.Instance.HandleException(e, Activity);
                }
            }

            /// <summary>
            /// Keeps only entries whose ActionType equals the name of ActivityType.ScheduleCreated
            /// ignoring case, and copies each into a new model using F1 as the start, F2 as the end
            /// and RelevantDataId as the Id. Returns an empty list when the source is null or has
            /// no matches; after an unexpected error it reports the error and returns the entries
            /// built so far.
            /// </summary>
            public List<Activity2PersonClientModel> SyncScheduleData(Android.App.Activity activity, bool isRefresh = false)
            {
                List<Activity2PersonClientModel> _tempList = new List<Activity2PersonClientModel>();
                try
                {
                    if (HomeFragment.HomeWallActivity2PersonsData != null)
                    {
                        List<Activity2PersonClientModel> filteredList = HomeFragment.HomeWallActivity2PersonsData.Where(m => !string.IsNullOrEmpty(m.ActionType) && m.ActionType.ToLower().Equals(ActivityType.ScheduleCreated.ToString().ToLower())).ToList();

                        if (filteredList != null && filteredList.Count > 0)
                        {
                            foreach (Activity2PersonClientModel item in filteredList)
                            {
                                Activity2PersonClientModel _tempModel = new Activity2PersonClientModel();
                                try
                                {
                                    // A value that cannot be converted, such as F1 = "tomorrow",
                                    // falls back to the current time instead of dropping the
                                    // entry; F2 below is handled the same way.
                                    _tempModel.FromDateTime = Convert.ToDateTime(item.F1);
                                }
                                catch (Exception)
                                {

                                    _tempModel.FromDateTime = DateTime.Now;
                                }

                                try
                                {
                                    _tempModel.ToDateTime = Convert.ToDateTime(item.F2);
                                }
                                catch (Exception)
                                {

                                    _tempModel.ToDateTime = DateTime.Now;
                                }
                                _tempModel.RelevantDataTitle = item.RelevantDataTitle;
                                _tempModel.Id = item.RelevantDataId;
                                _tempList.Add(_tempModel);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
                return _tempList;
            }

            /// <summary>
            /// Opens the date picker at today's date with this fragment as its listener, so the
            /// chosen date arrives in OnDateSet.
            /// </summary>
            private void ScheduleDateTime_Click(object sender, EventArgs e)
            {
                try
                {
                    Android.Support.V4.App.FragmentManager ft = Activity.SupportFragmentManager;
                    Android.Support.V4.App.DialogFragment newFragment = new BaseFragment.DatePickerDialogFragment(Activity, DateTime.Now, this); ;
                    newFragment.Show(ft, "date");
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error("Error", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            private void SearchMessagesByName(object sender, SearchView.QueryTextChangeEventArgs e)
            {
                try
                {


                    // Does nothing until the adapter has been created.
                    if (customListviewDataAdapter != null)
                    {
                        SearchView searchView = view.FindViewById<SearchView>(Resource.Id.searchView);
                        // The SearchView's inner text field is found through the platform id
                        // android:id/search_src_text, and its text, not the event arguments,
                        // drives the filter.
                        int searchPlateId = searchView.Context.Resources.GetIdentifier("android:id/search_src_text", null, null);
                        EditText searchPlate = (EditText)searchView.FindViewById(searchPlateId);
                        List<CustomScheduleModel> filteredList = null;

                        if (!string.IsNullOrEmpty(searchPlate.Text))
                        {
                            // Case-insensitive substring match on EventName, so "meet" matches
                            // "Team Meeting"; entries without a name are skipped, and an empty
                            // query shows the full list.
                            filteredList = customScheduleModelList.Where(m => !string.IsNullOrEmpty(m.EventName) && m.EventName.ToLower().Contains(searchPlate.Text.ToLower())).ToList();
                        }
                        else
                        {
                            filteredList = customScheduleModelList;
                        }
                        // When nothing matches, a single "No matches found" list item takes the
                        // place of the results.
                        if (filteredList == null || filteredList.Count == 0)
                        {
                            CustomScheduleModel customScheduleModel = new CustomScheduleModel();
                            customScheduleModel.EventName = "No matches found";
                            customScheduleModel.ItemType = Util.ItemType.ListItem.ToString();
                            filteredList = new List<CustomScheduleModel>();
                            filteredList.Add(customScheduleModel);
                        }
                        customListviewDataAdapter.ListOfThreads = filteredList;
                        customListviewDataAdapter.NotifyDataSetChanged();
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// Returns whole days from dtYourDate to now, truncated toward zero by TimeSpan.Days:
            /// 36 hours ago gives 1, 12 hours ago gives 0, and a date 2.5 days ahead gives -2.
            /// </summary>
            private int TotalDaysElapsed(DateTime dtYourDate)
            {
                int iDaysElapsed = 0;

                try
                {
                    DateTime dtCurrent = DateTime.Now;
                    TimeSpan tsElapsed = dtCurrent.Subtract(dtYourDate);
                    iDaysElapsed += tsElapsed.Days;
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
                return iDaysElapsed;
            }

            /// <summary>
            /// Detects that the list has been scrolled to its end and, the first time that happens,
            /// shows a "loading more.." progress dialog.
            /// </summary>
            private void ListView_Scroll(object sender, AbsListView.ScrollEventArgs e)
            {
                try
                {
                    ListView listView = sender as ListView;
                    if (e.TotalItemCount == 0 || customListviewDataAdapter == null)
                        return;
                    var currentFirstVisibleItem = listView.FirstVisiblePosition;
                    var lastInScreen = e.FirstVisibleItem;
                    var visibleItemCount = e.VisibleItemCount;
                    var count = e.TotalItemCount;

                    if (count == 0)
                        return;
                    // All three conditions must hold: the first visible index plus the visible
                    // count reaches the total, the total is at least the adapter count, and the
                    // adapter has 9 or more rows. For example, first 5, visible 4, total 9 and
                    // adapter 9 meet all of them.
                    if (lastInScreen + visibleItemCount >= count && count >= customListviewDataAdapter.Count && customListviewDataAdapter.Count >= 9)
                    {
                        (sender as ListView).Scroll -= ListView_Scroll;
                        // The handler has just unsubscribed itself, so reaching the end fires only
                        // once until it is subscribed again.
                        Utility.ShowProgressDialogWithOutHeader(Activity, "loading more..");
                    }

                }
                catch
                  (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

        }
    }
}
