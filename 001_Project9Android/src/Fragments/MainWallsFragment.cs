/*
 * Handles the wall feed in a nested fragment of HomeFragment. It processes the server reply to an
 * exception-log upload, switches the wall between tab filters and a filter dialog, runs text
 * search over the loaded items, and filters items by menu category. The tab and dialog handlers
 * derive a list from HomeWallActivity2PersonsData through SortUserDateModelList, create the shared
 * adapter on first use, then swap in the new list and call NotifyDataSetChanged. The handlers
 * share the fields adapter, wallFilterDialog, spinnerAdapter, wallFilterType and currentList.
 * Failures are passed to ExceptionHandler.Instance, and when they reach the UI the progress dialog
 * is dismissed on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Views;
using Project9Android.Adapters;
using Project9Android.LocalDB;
using Project9Android.Util;
using Android.Widget;
using Project9Entities.OperationalEntities;
using Project9Android.Models;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V4.View;
using Project9Entities.Exceptions;
using PCLServiceLib;
using Newtonsoft.Json;
using Android.Util;
using Android.Provider;

namespace Project9Android.Fragments
{
    public partial class HomeFragment : BaseFragment
    {
        public partial class MainWallsFragment : BaseFragment
        {
            /// <summary>
            /// Callback for the reply to an exception-log upload, attached to
            /// VALSAVANSocketManager.OnStoreExceptionResponse. serverEx carries a server-side
            /// failure, and responseData tells whether the upload was accepted. The list argument
            /// is not read here.
            /// </summary>
            public void StoreExceptionResponse(Exception serverEx, bool responseData, System.Collections.Generic.List<Project9Entities.Entities.BlackBoxModel> e)
            {
                try
                {
                   
                    // Both handlers are detached before anything else, including before serverEx
                    // is rethrown. Each attachment therefore delivers at most one reply, and a
                    // failed reply cannot leave a handler attached.
                    VALSAVANSocketManager.OnStoreExceptionResponse -= StoreExceptionResponse;
                    Utility.MainConnection.OnErrorOrCloseResponse -= StoreExceptionErrorOrCloseResponse; 
                    // Rethrowing the server error sends it to the typed catch blocks below. Each
                    // of those shows its own message and dismisses the progress dialog.
                    if (serverEx != null) throw serverEx;
                    // The lambda runs later on the UI thread, outside the outer try, so it needs
                    // its own try/catch for database and preference errors.
                    Activity.RunOnUiThread(() =>
                    {
                        try
                        {
                            // Local logs are updated and cleared only when the server accepted the
                            // upload. When responseData is false, this lambda does nothing.
                            if (responseData)
                            {
                                // Log statuses are updated first, then logs are cleared using the
                                // current time. The sync time is stored last, so it is recorded
                                // only if both database steps succeed.
                                SQLiteDB.Instance.UpdateLogsStatus();
                                SQLiteDB.Instance.ClearLogsFromDate(DateTime.Now);
                                // DateTime.Now.ToString() uses the current culture's format, so
                                // anything that parses this preference must use the same culture.
                                Utility.SetUserPreferences("LastExceptionSyncTime", DateTime.Now.ToString());
                            }

                        }
                        catch (Exception ex)
                        {
                            // This code is already on the UI thread, and Android runs
                            // RunOnUiThread work at once when called from that thread.
                            Activity.RunOnUiThread(() =>
                            {
                                Utility.DismissProgressDialogWithOutHeader();
                                Utility.ShowGlobalException(Activity);
                                ExceptionHandler.Instance.HandleException(ex, Activity);
                            });

                        }
                    });
                }
                catch (ForbiddenException fex)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.ShowForbiddenException(Activity);
                        Utility.DismissProgressDialogWithOutHeader();
                        ExceptionHandler.Instance.HandleException(fex, Activity);
                    });

                }
                catch (TokenException tex)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.ShowInvalidTokenException(Activity);
                        Utility.DismissProgressDialogWithOutHeader();
                        ExceptionHandler.Instance.HandleException(tex, Activity);
                    });
                }
                catch (InternalCommunicationException ex)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        ExceptionHandler.Instance.HandleException(ex, Activity);
                    });
                }
                catch (ConnectivityException ex)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        ExceptionHandler.Instance.HandleException(ex, Activity);
                    });

                }
                catch (NoDataFoundException ndex)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        ExceptionHandler.Instance.HandleException(ndex, Activity);
                        Utility.DismissProgressDialogWithOutHeader();
                    });
                }
                catch (BadRequestException be)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        // Only a bad request shows a toast with the fixed text. The other typed
                        // errors rely on Utility dialogs or on the handler alone.
                        Toast.MakeText(Activity, "Bad/Invalid request to server, please check all the parameters.", ToastLength.Long).Show();
                        ExceptionHandler.Instance.HandleException(be, Activity);
                    });
                }
                catch (Exception ex)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        Utility.ShowGlobalException(Activity);
                        ExceptionHandler.Instance.HandleException(ex, Activity);
                    });

                }
            }

            /// <summary>
            /// Switches the wall between its tabs. The tab is taken from the Tag of the clicked
            /// LinearLayout and compared in lower case.
            /// </summary>
            private void HomeWallDataTab_Click(object sender, EventArgs e)
            {
                try
                {
                    List<Activity2PersonClientModel> wallData = new List<Activity2PersonClientModel>();
                    // All four tab indicators are hidden first, so after the switch only the
                    // chosen tab's indicator is visible.
                    view.FindViewById(Resource.Id.AllSelected).Visibility = ViewStates.Invisible;
                    view.FindViewById(Resource.Id.ImportantSelected).Visibility = ViewStates.Invisible;
                    view.FindViewById(Resource.Id.FavouritesSelected).Visibility = ViewStates.Invisible;
                    view.FindViewById(Resource.Id.MySelected).Visibility = ViewStates.Invisible;
                    // The sender must be a LinearLayout with a non-null Tag. Otherwise the cast or
                    // ToString throws, and the catch below handles it.
                    var TabType = (sender as LinearLayout).Tag.ToString();
                    // A tag not listed here leaves wallData as the empty list. That result then
                    // takes the placeholder path below.
                    switch (TabType.ToLower())
                    {
                        case "all": //Wall
                            // The "all" tab maps to the "Wall" filter title. Each other tab passes
                            // its own title to SortUserDateModelList.
                            wallData = SortUserDateModelList("Wall", HomeWallActivity2PersonsData);
                            view.FindViewById(Resource.Id.AllSelected).Visibility = ViewStates.Visible;
                            wallFilterType = "all";
                            // selectedTabIndex is set only for "all" (1) and "important" (2). The
                            // favourites and my tabs keep whatever value was set before.
                            selectedTabIndex = 1;
                            break;
                        case "important":
                            wallData = SortUserDateModelList("Important", HomeWallActivity2PersonsData);
                            view.FindViewById(Resource.Id.ImportantSelected).Visibility = ViewStates.Visible;
                            wallFilterType = "important";
                            selectedTabIndex = 2;
                            break;
                        case "favourites":
                            wallData = SortUserDateModelList("My Favourites", HomeWallActivity2PersonsData);
                            view.FindViewById(Resource.Id.FavouritesSelected).Visibility = ViewStates.Visible;
                            wallFilterType = "favourites";
                            break;
                        case "my":
                            view.FindViewById(Resource.Id.MySelected).Visibility = ViewStates.Visible;
                            wallData = SortUserDateModelList("My", HomeWallActivity2PersonsData);
                            wallFilterType = "my";
                            break;
                    }
                    // The adapter is created and bound to the list view only on first use. Later
                    // calls reuse it and only replace its list.
                    if (adapter == null)
                    {
                        adapter = new HomeWallDataAdapter(Activity as BaseActivity, wallData, view, wallPager);
                        view.FindViewById<ListView>(Resource.Id.walldataList).Adapter = adapter;
                    }
                    // An empty result still gives the adapter one item, a placeholder with
                    // ActionType NODataFound whose title is the tab tag as written. The row can
                    // then show a "no data" entry for that tab.
                    if (wallData == null || wallData.Count <= 0)
                    {
                        view.FindViewById<RelativeLayout>(Resource.Id.walldataemptyView).Visibility = ViewStates.Visible;
                        Activity2PersonClientModel model = new Activity2PersonClientModel();
                        model.RelevantDataTitle = TabType;
                        model.ActionType = ActivityType.NODataFound.ToString();
                        wallData = new List<Activity2PersonClientModel>();
                        wallData.Add(model);
                        adapter.AdapterWallsList = wallData;
                        adapter.NotifyDataSetChanged();
                    }
                    else
                    {
                        // A non-empty result makes the refresh layout and the list visible again
                        // and hides the empty view, undoing an earlier empty state.
                        view.FindViewById<SwipeRefreshLayout>(Resource.Id.MainSwipeRefreshLayout).Visibility = ViewStates.Visible;
                        view.FindViewById<RelativeLayout>(Resource.Id.walldataemptyView).Visibility = ViewStates.Gone;
                        view.FindViewById<ListView>(Resource.Id.walldataList).Visibility = ViewStates.Visible;
                        adapter.AdapterWallsList = wallData;
                        adapter.NotifyDataSetChanged();
                    }
                    // The filter dialog is closed here too in case it is still open when a tab is
                    // tapped.
                    if (wallFilterDialog != null)
                        wallFilterDialog.Dismiss();
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, base.Activity);
                }

            }

            /// <summary>
            /// Builds and shows the filter dialog. The option matching the saved "FilterWallData"
            /// preference is highlighted.
            /// </summary>
            private void FilterWallData_Click(object sender, EventArgs e)
            {
                try
                {
                    List<Models.MenuItem> spinnerDataItems = GetFilterOptionList();
                    spinnerAdapter = new FilterDialogDataAdapter(base.Activity, spinnerDataItems, "sorting");
                    // Select with ToList forces the lambdas to run, so each assignment happens for
                    // every item. This resets all options to a white indicator, black text and a
                    // white background.
                    spinnerDataItems.Select(x => x.SlideIndicator = Color.ParseColor("#ffffff")).ToList();
                    spinnerDataItems.Select(x => x.TextColor = Color.ParseColor("#000000")).ToList();
                    spinnerDataItems.Select(x => x.SelectBackGroundIndicator = Color.ParseColor("#ffffff")).ToList();
                    // The highlighted option is the first one whose Title equals the saved
                    // preference. If nothing is saved or no title matches, no option is
                    // highlighted.
                    var selectedItem = spinnerDataItems.Where(m => m.Title.Equals(Utility.GetUserPreference("FilterWallData"))).FirstOrDefault();
                    if (selectedItem != null)
                    {
                        selectedItem.SlideIndicator = Color.ParseColor("#D9195A");
                        selectedItem.TextColor = Color.ParseColor("#D9195A");
                        selectedItem.SelectBackGroundIndicator = Color.ParseColor("#fef7f8");
                    }
                    // A new Dialog is created on each click and replaces the field, so the
                    // selection handler and Dismiss calls act on the latest dialog.
                    wallFilterDialog = new Dialog(base.Activity);
                    // Feature id 1 is Android's no-title window feature. It must be requested
                    // before SetContentView.
                    wallFilterDialog.RequestWindowFeature(1);
                    wallFilterDialog.SetCanceledOnTouchOutside(true);
                    wallFilterDialog.SetContentView(Resource.Layout.spinnerfilterlistlayout);
                    wallFilterDialog.SetCancelable(true);
                    wallFilterDialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
                    ListView FilterMenu = wallFilterDialog.FindViewById<ListView>(Resource.Id.FilterList);
                    FilterMenu.Adapter = spinnerAdapter;
                    // The item-click handler is attached to the new dialog's own ListView, so
                    // repeated opening does not stack handlers on one view.
                    FilterMenu.ItemClick += FilterWallDataBasedOnSelection_Click;
                    Window window = wallFilterDialog.Window;
                    // The dialog fills the screen width, takes only the height its content needs,
                    // and is centred.
                    window.SetLayout(WindowManagerLayoutParams.MatchParent, WindowManagerLayoutParams.WrapContent);
                    window.SetGravity(GravityFlags.Center);
                    wallFilterDialog.Show();
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// Applies the option chosen in the filter dialog. e.Position indexes
            /// spinnerAdapter.SpinnerItemsList from the most recently opened dialog.
            /// </summary>
            private void FilterWallDataBasedOnSelection_Click(object sender, AdapterView.ItemClickEventArgs e)
            {
                try
                {
                    Models.MenuItem filter = spinnerAdapter.SpinnerItemsList[e.Position];
                    // The title is saved so the next dialog highlights this option.
                    Utility.SetUserPreference("FilterWallData", filter.Title);
                    // The plain funnel icon is shown only for "wall", compared case-insensitively.
                    // Every other option shows the vector funnel icon.
                    if (filter.Title.ToString().ToLower().Equals("wall"))
                    {
                        Activity.FindViewById<ImageView>(Resource.Id.SortWall).SetImageResource(Resource.Drawable.wall_funnel_icon);
                    }
                    else
                    {
                        Activity.FindViewById<ImageView>(Resource.Id.SortWall).SetImageResource(Resource.Drawable.wall_funnel_vector_icon);
                    }
                    // The option title is passed unchanged as the filter type, for example "My
                    // Favourites".
                    List<Activity2PersonClientModel> wallData = SortUserDateModelList(filter.Title, HomeWallActivity2PersonsData);
                    if (adapter == null)
                    {
                        adapter = new HomeWallDataAdapter(Activity as BaseActivity, wallData, view, wallPager);
                        view.FindViewById<ListView>(Resource.Id.walldataList).Adapter = adapter;
                    }
                    // On an empty result only the empty view and its text change, for example
                    // "Benefits data not available". The adapter keeps its previous list.
                    if (wallData == null || wallData.Count <= 0)
                    {
                        view.FindViewById<RelativeLayout>(Resource.Id.walldataemptyView).Visibility = ViewStates.Visible;
                        view.FindViewById<TextView>(Resource.Id.emptyWallText).Text = filter.Title + " data not available";
                    }
                    else
                    {
                        view.FindViewById<RelativeLayout>(Resource.Id.walldataemptyView).Visibility = ViewStates.Gone;
                        view.FindViewById<ListView>(Resource.Id.walldataList).Visibility = ViewStates.Visible;
                        adapter.AdapterWallsList = wallData;
                        adapter.NotifyDataSetChanged();
                    }
                    if (wallFilterDialog != null)
                        wallFilterDialog.Dismiss();
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// Filters the wall as the search text changes. It does nothing until the adapter
            /// exists.
            /// </summary>
            private void SearchQuestionAndAnswers(object sender, SearchView.QueryTextChangeEventArgs e)
            {
                try
                {
                    if (adapter != null)
                    {
                        var searchField = view.FindViewById<SearchView>(Resource.Id.search_home_walls);
                        // Framework view ids are looked up by name because SearchView does not
                        // expose its close button or text field directly.
                        var searchCloseButtonId = searchField.Context.Resources.GetIdentifier("android:id/search_close_btn", null, null);
                        var closeButton = (ImageView)(searchField).FindViewById(searchCloseButtonId);
                        var searchPlateId = searchField.Context.Resources.GetIdentifier("android:id/search_src_text", null, null);
                        var searchPlate = (EditText)(searchField).FindViewById(searchPlateId);
                        // The Poppins Light font is applied to the search text field on every
                        // change.
                        Utility.SetTypeFacePoppinsLight(Activity, searchPlate, TypefaceStyle.Normal);
                        List<Activity2PersonClientModel> filterList = null;
                        // Non-empty text keeps items from currentList whose creator name or title
                        // contains the text, ignoring case. For example, "ann" matches a creator
                        // named "Anna".
                        if (!string.IsNullOrEmpty(searchPlate.Text))
                        {
                            filterList = currentList.Where
                            (x => (!string.IsNullOrEmpty(x.CreatedByPersonName) && x.CreatedByPersonName.ToLower().Contains(searchPlate.Text.ToLower())) ||
                                 (!string.IsNullOrEmpty(x.RelevantDataTitle) && x.RelevantDataTitle.ToLowerInvariant().Contains(searchPlate.Text.ToLowerInvariant()))).ToList();
                        }
                        else
                        {
                            // Clearing the text falls back to every wall-activity item in the full
                            // data, newest first. The active tab's filter is not applied.
                            filterList = HomeWallActivity2PersonsData.Where(x => WallActivities.Contains(x.ActionType)).OrderByDescending(x => x.CreatedDateTime).ToList();
                        }
                        // No matches shows a single NODataFound placeholder titled "No matches
                        // found" instead of an empty list.
                        if (filterList == null || filterList.Count == 0)
                        {
                            Activity2PersonClientModel model = new Activity2PersonClientModel();
                            model.RelevantDataTitle = "No matches found";
                            model.ActionType = ActivityType.NODataFound.ToString();
                            filterList = new List<Activity2PersonClientModel>();
                            filterList.Add(model);
                        }
                        adapter.AdapterWallsList = filterList;
                        adapter.NotifyDataSetChanged();

                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, base.Activity);
                }
            }
           
            /// <summary>
            /// Filters items by menu category and returns them newest first. Each case compares
            /// ActionType with ActivityType names, ignoring case.
            /// </summary>
            private List<Activity2PersonClientModel> LeftMenuDateModelList(string filterType, List<Activity2PersonClientModel> filterList)
            {
                // The empty list is what the method returns for an unknown filterType and after
                // any exception.
                List<Activity2PersonClientModel> wallData = new List<Activity2PersonClientModel>();
                try
                {
                    // A null filterType throws here, the exception is caught, and the method
                    // returns the empty list.
                    switch (filterType.ToLower())
                    {
                        case "all":
                            // "all" checks WallActivities membership with exact, case-sensitive
                            // matching, unlike the other cases.
                            wallData = filterList.Where(x => WallActivities.Contains(x.ActionType)).OrderByDescending(x => x.CreatedDateTime).ToList();
                            break;
                        case "benefits":
                            // Only the "announcements" case checks for a null ActionType. In the
                            // other lower-casing cases, one item with a null ActionType throws and
                            // makes the method return an empty list.
                            wallData = filterList.Where(m => m.ActionType.ToLowerInvariant().Equals(ActivityType.BenefitPost.ToString().ToLowerInvariant())).OrderByDescending(m => m.CreatedDateTime).ToList();
                            break;
                        case "news & updates":
                            wallData = filterList.Where(m => m.ActionType.ToLowerInvariant().Equals(ActivityType.BlogRead.ToString().ToLowerInvariant()) || m.ActionType.ToLowerInvariant().Equals(ActivityType.BlogPost.ToString().ToLowerInvariant())).OrderByDescending(m => m.CreatedDateTime).ToList();
                            break;
                        case "your opinion":
                            wallData = filterList.Where(m => m.ActionType.ToLowerInvariant().Equals(ActivityType.SurveyCreated.ToString().ToLowerInvariant())).OrderByDescending(m => m.CreatedDateTime).ToList();
                            break;
                        case "schedule":
                            // "schedule" takes items that were assigned, created, updated or
                            // completed.
                            wallData = filterList.Where(m => m.ActionType.ToLowerInvariant().Equals(ActivityType.ScheduleAssigned.ToString().ToLowerInvariant()) 
                            || m.ActionType.ToLowerInvariant().Equals(ActivityType.ScheduleCreated.ToString().ToLowerInvariant()) 
                            || m.ActionType.ToLowerInvariant().Equals(ActivityType.ScheduleUpdated.ToString().ToLowerInvariant()) 
                            || m.ActionType.ToLowerInvariant().Equals(ActivityType.ScheduleCompleted.ToString().ToLowerInvariant())).OrderByDescending(m => m.CreatedDateTime).ToList();
                            break;
                        case "announcements":
                            wallData = filterList.Where(m => m.ActionType!=null && m.ActionType.ToLowerInvariant().Equals(ActivityType.AnnouncementPublished.ToString().ToLowerInvariant())).OrderByDescending(m => m.CreatedDateTime).ToList();
                            break;
                        case "my favourites":
                            // Favourites are marked by F9 holding exactly "favourites", in lower
                            // case, not by ActionType.
                            wallData = filterList.Where(m => !string.IsNullOrEmpty(m.F9) && m.F9.Equals("favourites")).OrderByDescending(m => m.CreatedDateTime).ToList();
                            break;
                        case "knowledge game":
                            wallData = filterList.Where(m => m.ActionType.ToLowerInvariant().Equals(ActivityType.KnowledgeGameCreated.ToString().ToLowerInvariant())).OrderByDescending(m => m.CreatedDateTime).ToList();
                            break;


                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                    // The message is also written to the Android log under this tag, next to the
                    // central handler.
                    Log.Error("YUVA KERATALU", ex.Message);

                }

                // The result is always a list, never null, even when filtering fails.
                return wallData;
            }
        }
    }

}
