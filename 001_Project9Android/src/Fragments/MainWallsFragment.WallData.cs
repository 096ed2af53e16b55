/*
 * Sets up the wall list screen and keeps it filled, first from local SQLite data and then from a
 * wall-data request sent over the socket connection. OnActivityCreated wires the tabs, filter,
 * search and swipe-to-refresh, shows the cached rows and starts GetWallData. GetWallData allows
 * only one request at a time through isWallServiceCallGoingOn, subscribes GetWallDataResponse to
 * VALSAVANSocketManager.OnWallDataResponse, and passes the stored last-sync time to
 * GetWallDataAsync. When the response carries rows, the handler rebuilds the list from the local
 * database through GetDataFromLocalDbAndPopulate on the UI thread rather than from the response
 * rows. PopulateDataBasedonMenuOption filters the in-memory HomeWallActivity2PersonsData by a menu
 * type and pushes the result into a single shared HomeWallDataAdapter.
 */
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using Project9Android.Adapters;
using Project9Android.LocalDB;
using Project9Android.Util;
using Project9Entities.Entities;
using Project9Entities.Exceptions;
using Project9Entities.Helpers;
using Project9Entities.OperationalEntities;
using PCLServiceLib;
using Debug = System.Diagnostics.Debug;
using File = System.IO.File;
using Path = System.IO.Path;
using ZXing.Mobile;
using Android.Animation;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System;
using System.IO;

namespace Project9Android.Fragments
{
    public partial class HomeFragment : BaseFragment
    {
        public partial class MainWallsFragment : BaseFragment
        {
            /// <summary>
            /// Does all its wiring inside one try block, so an exception from any lookup or handler
            /// attachment skips every later step, including the server fetch and the admin-tab
            /// visibility check, and goes to ExceptionHandler.
            /// </summary>
            public override void OnActivityCreated(Bundle savedInstanceState)
            {
                base.OnActivityCreated(savedInstanceState);
                try
                {
                    var swipe = view.FindViewById<SwipeRefreshLayout>(Resource.Id.swipe_container);
                    swipe.SetColorSchemeResources(Resource.Color.holo_red_light, Resource.Color.holo_red_light, Resource.Color.holo_red_light, Resource.Color.holo_red_light);
                    Activity.FindViewById<ImageView>(Resource.Id.imgfilterHomeWallData).Click += FilterWallData_Click;
                    // Each creation resets the stored FilterWallData preference to All.
                    Utility.SetUserPreference("FilterWallData", SelectActivityType.All.ToString());
                    view.FindViewById<ListView>(Resource.Id.wallList).Scroll += ListView_Scroll;
                    // The separator is inflated with a null root and added as a list header, so
                    // ListView positions count this row and position 0 is the separator rather
                    // than the first wall entry.
                    View separator = ((LayoutInflater)Activity.GetSystemService(Android.Content.Context.LayoutInflaterService)).Inflate(Resource.Layout.view_listheader_separator, null, false);
                    view.FindViewById<ListView>(Resource.Id.wallList).AddHeaderView(separator);
                    view.FindViewById<LinearLayout>(Resource.Id.LinHomeTabs).Click += HomeWallDataTab_Click;
                    view.FindViewById<LinearLayout>(Resource.Id.LinInboxTabs).Click += HomeWallDataTab_Click;
                    view.FindViewById<LinearLayout>(Resource.Id.LinSearchTabs).Click += HomeWallDataTab_Click;
                    view.FindViewById<LinearLayout>(Resource.Id.LinAdminTabs).Click += HomeWallDataTab_Click;
                    view.FindViewById<SearchView>(Resource.Id.search_home_walls).QueryTextChange += SearchQuestionAndAnswers;
                    Utility.SetTypeFacePoppinsLight(Activity, view.FindViewById<TextView>(Resource.Id.tvHomeTab), TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(Activity, view.FindViewById<TextView>(Resource.Id.tvInboxTab), TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(Activity, view.FindViewById<TextView>(Resource.Id.tvSearchTab), TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(Activity, view.FindViewById<TextView>(Resource.Id.tvAdminTab), TypefaceStyle.Normal);
                    SearchView searchView = view.FindViewById<SearchView>(Resource.Id.search_home_walls);
                    searchView.SetQueryHint("Search");
                    // Cached rows are shown before the server call below, so the list has content
                    // while the response is pending.
                    GetDataFromLocalDbAndPopulate();

                    // On a swipe the spinner stays on, and the network check runs after a 2000 ms
                    // delay. With no network it shows the dialog and stops the spinner. Otherwise
                    // it calls GetWallData, whose response handler turns the spinner off.
                    swipe.Refresh += delegate
                    {
                        swipe.Refreshing = true;
                        View.PostDelayed(() =>
                        {
                            if (!Utility.ISNETWORKAVAILABLE)
                            {
                                Utility.ShowNoNetWorkDialog(Activity);
                                view.FindViewById<SwipeRefreshLayout>(Resource.Id.swipe_container).Refreshing = false;
                                return;
                            }
                            GetWallData();
                        }, 2000);
                    };
                    // This initial fetch sets isWallServiceCallGoingOn, so a swipe made before its
                    // response arrives reaches GetWallData and returns at once. The spinner is
                    // then cleared by this request's response.
                    GetWallData();
                    Activity.FindViewById<ImageView>(Resource.Id.imgSave).Click += delegate
                    {
                        OpenFileDialogue();
                    };
                    // The admin tab is shown only when ISADMIN is exactly the lowercase string
                    // "true". An empty value or "True" hides it.
                    string isadmin = Utility.GetUserPreference("ISADMIN");
                    if (!string.IsNullOrEmpty(isadmin) && isadmin.Equals("true"))
                    {
                        view.FindViewById<LinearLayout>(Resource.Id.LinAdminTabs).Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        view.FindViewById<LinearLayout>(Resource.Id.LinAdminTabs).Visibility = ViewStates.Gone;
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            public override void OnResume()
            {
                base.OnResume();
                try
                {
                    // AnalyticsData holds a JSON Activity2PersonClientModel. ActionType is stored
                    // as a JSON-encoded string, so a stored value of "\"X\"" deserializes to X
                    // before both are passed to ReloadEngagedData.
                    string countdata = Utility.GetUserPreference("AnalyticsData");
                    if (!string.IsNullOrEmpty(countdata))
                    {
                        string apitype = Utility.GetUserPreference("ActionType");
                        string actionType = JsonConvert.DeserializeObject<string>(apitype);
                        Activity2PersonClientModel activity2PersonClientModel = JsonConvert.DeserializeObject<Activity2PersonClientModel>(countdata);
                        ReloadEngagedData(activity2PersonClientModel, actionType);
                    }
                    // The preference is cleared so the same record is not applied again on the
                    // next resume. If deserialization or ReloadEngagedData throws, this line is
                    // skipped and the stored data stays.
                    Utility.SetUserPreference("AnalyticsData", string.Empty);
                }
                catch (Exception ex)
                {
                    Log.Error("ERROR", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            public void GetDataFromLocalDbAndPopulate()
            {
                try
                {
                    // Rebuilds the wall from the local database with GetLoadMoreData(0, 50).
                    List<Activity2PersonClientModel> a2plist = SQLiteDB.Instance.GetLoadMoreData(0, 50);
                    // The in-memory list is replaced only when the database returns rows. On null
                    // or empty it keeps its previous contents, while PopulateTableViewData still
                    // receives an empty list.
                    if (a2plist != null && a2plist.Count > 0)
                    {
                        HomeWallActivity2PersonsData.Clear();
                        HomeWallActivity2PersonsData.AddRange(a2plist);
                    }
                    QuestionsList = SQLiteDB.Instance.GetQuestions(null);
                    OptionsList = SQLiteDB.Instance.GetOptions(null);
                    PopulateTableViewData(a2plist ?? new List<Activity2PersonClientModel>(), false);
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            private void GetDataFromLocalDbAndPopulate(WallDataHelper data, List<Question> questionsList, List<OptionModel> optionsList)
            {
            }

            void StoreLastTriedDateTime(bool value = false)
            {
                try
                {
                    // Passing true stores an empty string in WallLastTriesDateTime. The default
                    // stores the current local time formatted with DateTime.ToString under the
                    // current culture.
                    Utility.SetUserPreferences(Constants.WallLastTriesDateTime, value == true ? string.Empty : DateTime.Now.ToString());
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            public void GetWallData()
            {
                try
                {
                    // The flag is set here and cleared by GetWallDataResponse or by the catch
                    // blocks below, so a call made while it is set has no effect.
                    if (isWallServiceCallGoingOn)
                    {
                        return;
                    }
                    isWallServiceCallGoingOn = true;
                    string lastSyncDatetime = Utility.GetUserPreference("LastSyncServerDatetime");
                    // Removing the handler before adding it keeps it attached at most once, so a
                    // repeated call does not make one response run the handler twice.
                    VALSAVANSocketManager.OnWallDataResponse -= GetWallDataResponse;
                    VALSAVANSocketManager.OnWallDataResponse += GetWallDataResponse;
                    // The result does not come back from this call; it arrives later through the
                    // OnWallDataResponse event.
                    Utility.MainConnection.GetWallDataAsync(lastSyncDatetime, 0);
                }
                catch (ConnectivityException ex)
                {
                    // Both catch paths reset the flag and stop the spinner, so a later swipe can
                    // retry after a failed send.
                    isWallServiceCallGoingOn = false;
                    view.FindViewById<SwipeRefreshLayout>(Resource.Id.swipe_container).Refreshing = false;
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
                catch (Exception ex)
                {
                    isWallServiceCallGoingOn = false;
                    view.FindViewById<SwipeRefreshLayout>(Resource.Id.swipe_container).Refreshing = false;
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// Invoked from VALSAVANSocketManager.OnWallDataResponse, so it can run off the UI
            /// thread; every view change here is posted through RunOnUiThread. The handler is
            /// detached first thing, so each GetWallData call gets at most one response, and the
            /// finally block always clears isWallServiceCallGoingOn so the next refresh is not
            /// blocked.
            /// </summary>
            public void GetWallDataResponse(Exception serverEx, WallDataHelper walldatainfo, List<Question> questionsList, List<OptionModel> optionsList, Project9Entities.Entities.Message e)
            {
                try
                {
                    Activity.RunOnUiThread(() =>
                    {
                        try
                        {
                            view.FindViewById<SwipeRefreshLayout>(Resource.Id.swipe_container).Refreshing = false;
                        }
                        catch (Exception ex)
                        {
                            ExceptionHandler.Instance.HandleException(ex, Activity);
                        }
                    });
                    VALSAVANSocketManager.OnWallDataResponse -= GetWallDataResponse;
                    if (serverEx != null)
                    {
                        // Rethrowing routes the server error into the typed catch blocks below,
                        // each of which shows its own message on the UI thread.
                        throw serverEx;
                    }
                    // For an empty or missing response, LastSyncDatetime is recorded, the flag is
                    // cleared, and the existing rows are shown again, or a placeholder row is
                    // added when the list is empty.
                    if (walldatainfo == null || walldatainfo.Activity2Person == null || walldatainfo.Activity2Person.Count == 0)
                    {
                        Utility.SetUserPreferences("LastSyncDatetime", DateTime.Now.ToString());
                        isWallServiceCallGoingOn = false;
                        // With Count at zero the Where filter finds nothing, so this branch always
                        // adds one model whose ActionType is Born. The list then shows that row
                        // instead of being empty.
                        if (HomeWallActivity2PersonsData != null && HomeWallActivity2PersonsData.Count <= 0)
                        {
                            List<Activity2PersonClientModel> activity2PersonClientModels = HomeWallActivity2PersonsData.Where(m => m.ActionType.Equals(ActivityType.Born.ToString())).ToList();
                            if (activity2PersonClientModels == null || activity2PersonClientModels.Count <= 0)
                            {
                                Activity2PersonClientModel layoutModel = new Activity2PersonClientModel
                                {
                                    ActionType = ActivityType.Born.ToString()
                                };
                                HomeWallActivity2PersonsData.Add(layoutModel);
                                PopulateTableViewData(HomeWallActivity2PersonsData, false);
                            }
                        }
                        else
                        {
                            PopulateTableViewData(HomeWallActivity2PersonsData, false);
                        }
                        return;
                    }
                    // When rows arrived, the spinner is stopped again. If that fails, the loader
                    // view is hidden before the error is reported.
                    if (walldatainfo.Activity2Person != null && walldatainfo.Activity2Person.Count > 0)
                    {
                        Activity.RunOnUiThread(() =>
                        {
                            try
                            {
                                view.FindViewById<SwipeRefreshLayout>(Resource.Id.swipe_container).Refreshing = false;
                            }
                            catch (Exception ex)
                            {
                                view.FindViewById<LinearLayout>(Resource.Id.linWallLoader).Visibility = ViewStates.Gone;
                                ExceptionHandler.Instance.HandleException(ex, Activity);
                            }
                        });
                    }
                    // This post and the next are queued in order on the UI thread. The first hides
                    // linWallLoader and shows the progress dialog, and the second dismisses it
                    // before reloading.
                    Activity.RunOnUiThread(() =>
                    {
                        try
                        {
                            view.FindViewById<LinearLayout>(Resource.Id.linWallLoader).Visibility = ViewStates.Gone;
                            Utility.ShowProgressDialogWithOutHeader(Activity, "Adding new items to wall.", "");
                        }
                        catch (Exception ex)
                        {
                            ExceptionHandler.Instance.HandleException(ex, Activity);
                        }
                    });
                    Activity.RunOnUiThread(() =>
                    {
                        try
                        {
                            Utility.DismissProgressDialogWithOutHeader();
                            selectedTabIndex = 1;
                            if (walldatainfo != null && walldatainfo.Activity2Person != null && walldatainfo.Activity2Person.Count > 0)
                            {
                                // Questions and options come from the response, but the wall rows
                                // themselves are reread from the local database by
                                // GetDataFromLocalDbAndPopulate.
                                QuestionsList = questionsList;
                                OptionsList = optionsList;
                                GetDataFromLocalDbAndPopulate();
                            }
                        }
                        catch (Exception ex)
                        {
                            ExceptionHandler.Instance.HandleException(ex, Activity);
                        }
                    });
                    // The flag is cleared here and again in finally.
                    isWallServiceCallGoingOn = false;
                    return;
                }
                catch (InternalCommunicationException internalCommunicationEx)
                {
                    Activity.RunOnUiThread(() => { Utility.ShowDebugMessage(internalCommunicationEx.Message, Activity); });
                }
                catch (ConnectivityException connectEx)
                {
                    Activity.RunOnUiThread(() => { Utility.ShowDebugMessage(connectEx.Message, Activity); });
                }
                catch (NoDataFoundException nodataEx)
                {
                    Activity.RunOnUiThread(() => { Utility.ShowDebugMessage(nodataEx.Message, Activity); });
                }
                catch (BadRequestException badRequest)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.ShowDebugMessage(badRequest.Message, Activity);
                    });
                }
                catch (InvalidUserException)
                {
                    Activity.RunOnUiThread(() => { Utility.ShowInvalidUserException(Activity); });
                }
                catch (TokenException)
                {
                    Activity.RunOnUiThread(() => { Utility.ShowDebugMessage("Invalid Token.", Activity); });
                }
                catch (ForbiddenException)
                {
                    Activity.RunOnUiThread(() => { Utility.ShowForbiddenException(Activity); });
                }
                catch (Exception ex)
                {
                    // A general exception records the last-tried time here and once more in
                    // finally before the error is reported on the UI thread.
                    StoreLastTriedDateTime();
                    Activity.RunOnUiThread(() => { ExceptionHandler.Instance.HandleException(ex, Activity); });
                }
                finally
                {
                    // Finally runs on every path, including both early returns, so each response,
                    // even a successful one, stores the last-tried time and leaves
                    // isWallServiceCallGoingOn false.
                    StoreLastTriedDateTime();
                    isWallServiceCallGoingOn = false;
                }
            }

            #region Operations
            /// <summary>
            /// Keeps the pager in wallPager, stores the menu type as the FilterWallData preference,
            /// and shows the rows that LeftMenuDateModelList selects from
            /// HomeWallActivity2PersonsData.
            /// </summary>
            public void PopulateDataBasedonMenuOption(string menutype, ViewPager pager)
            {
                try
                {
                    wallPager = pager;

                    Utility.SetUserPreference("FilterWallData", menutype);
                    // The comparison with All ignores case. All shows the filter_all icon, and any
                    // other type shows filter_all_select.
                    if (menutype.ToLower().Equals(SelectActivityType.All.ToString().ToLower()))
                        Activity.FindViewById<ImageView>(Resource.Id.imgfilterHomeWallData).SetImageResource(Resource.Drawable.filter_all);
                    else
                        Activity.FindViewById<ImageView>(Resource.Id.imgfilterHomeWallData).SetImageResource(Resource.Drawable.filter_all_select);

                    List<Activity2PersonClientModel> localdataList = LeftMenuDateModelList(menutype, HomeWallActivity2PersonsData);

                    // The adapter is created once with the first filtered list and bound to the
                    // ListView. Later calls reuse it and only replace AdapterWallsList.
                    if (adapter == null)
                    {
                        adapter = new HomeWallDataAdapter(Activity as BaseActivity, localdataList, view, pager, false);
                        view.FindViewById<ListView>(Resource.Id.wallList).Adapter = adapter;
                    }
                    // An empty result shows the no-data header with the text "<menutype> not
                    // available". The adapter keeps its previous rows, and the list's visibility
                    // is not changed in this branch.
                    if (localdataList == null || localdataList.Count <= 0)
                    {
                        view.FindViewById<RelativeLayout>(Resource.Id.nodataHomeHeaderview).Visibility = ViewStates.Visible;
                        view.FindViewById<TextView>(Resource.Id.tvnoData).Text = menutype + " not available";
                    }
                    else
                    {
                        view.FindViewById<RelativeLayout>(Resource.Id.nodataHomeHeaderview).Visibility = ViewStates.Gone;
                        view.FindViewById<ListView>(Resource.Id.wallList).Visibility = ViewStates.Visible;
                        adapter.AdapterWallsList = localdataList;
                        adapter.NotifyDataSetChanged();
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                    Log.Error("YUVA KERATALU", ex.Message);
                }
            }
            #endregion
        }
    }
}
