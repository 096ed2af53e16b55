/*
 * Runs a group picker screen. The activity only places one fragment. That fragment loads the
 * groups for the group id in the intent from the local SQLite store, marks the groups the caller
 * already chose, and binds them to a list adapter. When no last-sync time is stored and the store
 * returned no groups, the fragment asks the server for groups. Each page comes back through the
 * VALSAVANSocketManager event, and more pages are requested until the total matches the skip count
 * stored under key "0"; then the list reloads from the store. The selected list, the temp list and
 * the hierarchy flag are static, so every instance of the fragment shares them, including those
 * opened for subgroups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Newtonsoft.Json;
using PCLServiceLib;
using Project9Android.Adapters;
using Project9Android.Fragments;
using Project9Android.LocalDB;
using Project9Android.Models;
using Project9Android.Util;
using Project9Entities.Entities;
using Project9Entities.Helpers;
using Project9Entities.Exceptions;

namespace Project9Android.Activities
{
    /// <summary>
    /// The screen is portrait only, and AdjustResize makes the window shrink when the soft keyboard
    /// opens, so the layout stays above it.
    /// </summary>
    [Activity(Label = "GroupsFilterActivity", Theme = "@style/AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustResize)]
    public class GroupsFilterActivity : BaseActivity
    {
        /// <summary>
        /// The toolbar up arrow (Android.Resource.Id.Home) closes the screen. Other items go to the
        /// base class. If handling throws, the error goes to the shared handler and the base result
        /// is returned.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                int id = item.ItemId;

                if (id == Android.Resource.Id.Home)
                {
                    Finish();
                    OnBackPressed();
                    return true;
                }

                return base.OnOptionsItemSelected(item);
            }
            catch (Exception exceptionError)
            {
                ExceptionHandler.Instance.HandleException(exceptionError, this);
            }
            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// Runs the base back handling and then Finish. Any exception goes to the shared exception
        /// handler instead of escaping.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                base.OnBackPressed();
                this.Finish();

            }
            catch (Exception exceptionInBackPressed)
            {
                ExceptionHandler.Instance.HandleException(exceptionInBackPressed, this);
            }
        }

        /// <summary>
        /// The whole UI is the nested fragment, so the activity only passes a new instance of it to
        /// SetFragmentToParentContainer.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetFragmentToParentContainer(new FilterGroupsMainActivity());
        }
        #region InnerClasses

        /// <summary>
        /// The fragment that does all the work of this screen. It owns the list adapter, the groups
        /// loaded from SQLite and the guard for server paging, and it reaches every view through
        /// the host Activity.
        /// </summary>
        public class FilterGroupsMainActivity : BaseFragment
        {

            /// <summary>
            /// Filled from the caller's "GroupsData" JSON. After that load it refers to the same
            /// list object as TempGroupsList. Entries whose F5 is "true" are what
            /// PopulateSelecteGroups_Click sends back.
            /// </summary>
            public static List<Groups> SelectedGroupsList;

            /// <summary>
            /// The groups the caller marked as chosen. Their Ids are matched against the loaded
            /// list to pre-mark rows.
            /// </summary>
            public static List<Groups> TempGroupsList;

            /// <summary>
            /// Static hierarchy mode. It is handed to the adapter and, as text, to the search
            /// screen. GroupListItem_Click sets it before opening a subgroup screen.
            /// </summary>
            public static bool IsEntireHierarchy = false;

            private View footerView;

            NewGroupSelectionAdapter groupSelectionAdapter;
            List<CustomClientGroupsModel> clientGroupsMdel;

            List<ClientGroupsModel> structureBaseLevelData = new List<ClientGroupsModel>();

            List<Groups> baseGroupsModel;

            /// <summary>
            /// Set to "Processing &lt;page&gt; of &lt;total&gt;" for each response page and reset
            /// to empty when paging ends.
            /// </summary>
            string totalResultMsg = string.Empty;

            /// <summary>
            /// Makes GetGroupsData return early while a request from this fragment is pending.
            /// GroupsDataResponse clears it.
            /// </summary>
            bool isGroupServiceCallGoingOn;

            /// <summary>
            /// Inflates the groups layout. If inflation throws, the error is logged and reported,
            /// and null is returned, so the fragment has no view.
            /// </summary>
            public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
            {
                View createdView = null;

                try
                {
                    createdView = inflater.Inflate(Resource.Layout.GroupsActivity, container, false);
                }
                catch (Exception exceptionInCreate)
                {
                    Android.Util.Log.Error("error", exceptionInCreate.Message);
                    ExceptionHandler.Instance.HandleException(exceptionInCreate, Activity);
                }
                return createdView;
            }

            /// <summary>
            /// Runs once the host activity exists, because every view here is looked up through
            /// Activity. It sets the title from "RelevantDataTitle", falling back to "Select
            /// Groups". It turns the options image into a close button, wires the search area, and
            /// loads the groups for the id in "GroupsDataDetails".
            /// </summary>
            public override void OnActivityCreated(Bundle p0)
            {
                try
                {
                    base.OnActivityCreated(p0);
                    var activity = this.Activity as BaseActivity;
                    activity.SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                    Activity.Title = !string.IsNullOrEmpty(Activity.Intent.GetStringExtra("RelevantDataTitle")) ? Activity.Intent.GetStringExtra("RelevantDataTitle") : "Select Groups";
                    Activity.FindViewById<ImageView>(Resource.Id.optionsButtonImage).SetImageResource(Resource.Mipmap.mikeblacks);
                    Activity.FindViewById<ImageView>(Resource.Id.optionsButtonImage).Visibility = ViewStates.Visible;
                    Activity.FindViewById<ImageView>(Resource.Id.optionsButtonImage).SetColorFilter(Android.Graphics.Color.ParseColor("#000000"));
                    // Closes the host activity without setting a result.
                    Activity.FindViewById<ImageView>(Resource.Id.optionsButtonImage).Click += delegate
                    {
                        Activity.Finish();
                    };

                    // Tapping the search area opens GroupsSearchActivity.
                    Activity.FindViewById<LinearLayout>(Resource.Id.searchlayout).Click += new EventHandler(SearchQuestionAndAnswers);

                    var intentData = Activity.Intent.GetStringExtra("GroupsDataDetails");
                    PopulateGropsOfUser(intentData);
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error("ERROR::", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

             /// <summary>
             /// Builds the adapter only once: when groupSelectionAdapter is already set, the call
             /// does nothing. A null or empty id becomes Guid.Empty for the SQLite query. A
             /// non-empty string that is not a Guid makes new Guid throw, and the catch reports it.
             /// </summary>
             void PopulateGropsOfUser(string groupId)
            {
                try
                {
                    if (groupSelectionAdapter == null)
                    {
                        Guid groupIdData = (String.IsNullOrEmpty(groupId)) ? Guid.Empty : new Guid(groupId);
                        var isEntireheirarchy = Activity.Intent.GetStringExtra("IsEntireHierarchy");
                        var isSelectable = Activity.Intent.GetStringExtra("ShowSelectionInGroups");

                        baseGroupsModel = SQLiteDB.Instance.GetGroupsData(groupIdData);

                        var syncDate = Utility.GetUserPreference("GroupsLastSyncDateTime");

                        // With no stored last-sync time and no groups in the store, a server fetch
                        // starts. If either is present, only the local data is used.
                        if (string.IsNullOrEmpty(syncDate))
                        {
                            if (baseGroupsModel == null || (baseGroupsModel != null && baseGroupsModel.Count <= 0))
                            {
                                GetGroupsData(isShowProgressbar: false);
                            }
                        }
                        // When the store returned no groups, no adapter is built here.
                        // PopulateGroupsData creates it after server paging finishes.
                        if (baseGroupsModel != null && baseGroupsModel.Count > 0)
                        {
                            var selectedGroupsData = Activity.Intent.GetStringExtra("GroupsData");
                            if (!string.IsNullOrEmpty(selectedGroupsData))
                            {
                                var selectedGroupsObject = JsonConvert.DeserializeObject<List<Groups>>(selectedGroupsData);
                                if (TempGroupsList == null)
                                {
                                    TempGroupsList = new List<Groups>();
                                    SelectedGroupsList = new List<Groups>();
                                }

                                // Both statics now point at the same deserialized list, so a
                                // change made through one shows in the other. The empty lists
                                // created just above are replaced at once.
                                SelectedGroupsList = TempGroupsList = selectedGroupsObject;
                            }
                            // For each chosen group, every loaded group with the same Id gets F5 =
                            // "true" and the chosen group's F6. All with lambdas that return true
                            // is used only to visit every item. Example: chosen Id A with F6
                            // "Hierarchy" sets loaded group A to F5 "true" and F6 "Hierarchy";
                            // loaded group B is not changed.
                            if (TempGroupsList != null && baseGroupsModel != null && baseGroupsModel.Count > 0 && TempGroupsList != null && TempGroupsList.Count > 0)
                            {
                                TempGroupsList.All(m =>
                                {
                                    baseGroupsModel.Where(n => n.Id == m.Id).All(group => { group.F5 = "true"; group.F6 = m.F6; return true; });
                                    return true;
                                });
                            }
                            // The adapter gets the static IsEntireHierarchy, not the intent extra,
                            // so a subgroup screen takes the value set by the last row click.
                            this.groupSelectionAdapter = new NewGroupSelectionAdapter(this.Activity as BaseActivity, baseGroupsModel, isSelectable, IsEntireHierarchy);
                            this.Activity.FindViewById<ListView>(Resource.Id.ListViewGroups).Adapter = this.groupSelectionAdapter;
                            this.Activity.FindViewById<RelativeLayout>(Resource.Id.groupsProgressBarMainLayer).Visibility = ViewStates.Gone;
                        }
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                    Log.Error("YUVA KERATALU", ex.Message);
                }
            }

             /// <summary>
             /// Called after server paging finishes. With no adapter yet, it creates one in
             /// "enableselect" mode with hierarchy off. Otherwise it points the adapter at
             /// baseGroupsModel and refills that list with the data passed in.
             /// </summary>
             void PopulateGroupsData(List<Groups> data)
            {
                try
                {
                    if (groupSelectionAdapter == null)
                    {
                        groupSelectionAdapter = new NewGroupSelectionAdapter(this.Activity as BaseActivity, data, "enableselect", false);
                        Activity.FindViewById<ListView>(Resource.Id.ListViewGroups).Adapter = groupSelectionAdapter;
                    }
                    else
                    {
                        // The copy is needed because data can be baseGroupsModel itself. Clearing
                        // first would empty the source before AddRange reads it.
                        var items = new List<Groups>(data);
                        groupSelectionAdapter.GroupsDataList = this.baseGroupsModel;
                        groupSelectionAdapter.GroupsDataList.Clear();
                        groupSelectionAdapter.GroupsDataList.AddRange(items);
                    }
                    groupSelectionAdapter.NotifyDataSetChanged();
                }
                catch (Exception exceptionInPopulateDatat)
                {
                    ExceptionHandler.Instance.HandleException(exceptionInPopulateDatat, Activity);
                }
            }

            /// <summary>
            /// Runs the time-based sync check on a thread-pool thread. Errors there go to the
            /// exception handler, because nothing awaits the work item.
            /// </summary>
            void SyncGroupsData(bool isRefresh = false)
            {
                try
                {
                    ThreadPool.QueueUserWorkItem(f =>
                    {
                        try
                        {
                            GetGroupsDataBasedOnDateTime(isRefresh);
                        }
                        catch (Exception ex)
                        {
                            ExceptionHandler.Instance.HandleException(ex, Activity);
                        }
                    });

                }
                catch (Exception exceptionGetQuestions)
                {
                    ExceptionHandler.Instance.HandleException(exceptionGetQuestions, Activity);
                }

            }

             /// <summary>
             /// Chooses whether to call the server. If the last sync is at least 60 minutes old,
             /// and there is no last-try time or it is also at least 60 minutes old, an incremental
             /// fetch from the stored server time starts. Otherwise a fetch runs only on refresh or
             /// when no server sync time is stored. Example: synced 90 minutes ago but last tried
             /// 10 minutes ago skips the first branch.
             /// </summary>
             void GetGroupsDataBasedOnDateTime(bool isRefresh = false)
            {
                try
                {
                    string syncQuestionServerDateTime = Utility.GetUserPreference(Constants.GroupsLastSyncServerDateTime);
                    string syncDateTime = Utility.GetUserPreference("GroupsLastSyncDateTime");
                    string triedDateTime = Utility.GetUserPreference("GroupsLastTriesDateTime");
                    if (!String.IsNullOrEmpty(syncDateTime) && !string.IsNullOrEmpty(syncDateTime))
                    {
                        // The stored times come from DateTime.Now.ToString(), and
                        // Convert.ToDateTime parses them back here.
                        if ((DateTime.Now - Convert.ToDateTime(syncDateTime)).TotalMinutes >= 60)
                        {
                            if (string.IsNullOrEmpty(triedDateTime) || (DateTime.Now - Convert.ToDateTime(triedDateTime)).TotalMinutes >= 60)
                            {
                                GetGroupsData(syncQuestionServerDateTime, true, 0);
                                return;
                            }
                        }
                    }
                    if (isRefresh || string.IsNullOrEmpty(syncQuestionServerDateTime))
                    {
                        GetGroupsData(syncQuestionServerDateTime, false, 0);
                    }
                }
                catch (Exception exceptionWhileGettingData)
                {
                    ExceptionHandler.Instance.HandleException(exceptionWhileGettingData, Activity);
                }
            }

            /// <summary>
            /// Sends one page request. A skip count of 0 from the caller is replaced by the value
            /// stored under key "0", so paging continues from the stored position. While a request
            /// is pending the method returns at once.
            /// </summary>
            public void GetGroupsData(string sychDateTime = null, bool isShowProgressbar = false, int skipCount = 0)
            {
                try
                {
                    if (skipCount == 0 && TokenManager.GetValue("0") != 0)
                    {
                        skipCount = TokenManager.GetValue("0");
                    }
                    if (isGroupServiceCallGoingOn)
                    {
                        return;
                    }
                    isGroupServiceCallGoingOn = true;
                    Activity.RunOnUiThread(() =>
                    {
                    });
                    if (!Utility.ISNETWORKAVAILABLE)
                    {
                        return;
                    }
                    // Removing the handler before adding it leaves exactly one subscription from
                    // this instance, so a page is not handled twice.
                    VALSAVANSocketManager.OnGroupsDataResponse -= GroupsDataResponse;
                    VALSAVANSocketManager.OnGroupsDataResponse += GroupsDataResponse;
                    Utility.MainConnection.GetGroupsDataAsync(sychDateTime, skipCount);
                }
                catch (Exception exceptionInGetData)
                {
                    ExceptionHandler.Instance.HandleException(exceptionInGetData, Activity);
                }
            }

            /// <summary>
            /// Handles one page of groups. It unsubscribes first, and GetGroupsData subscribes
            /// again for the next page. View work is posted with RunOnUiThread. A server error is
            /// rethrown so that the typed catches below pick the message or dialog to show.
            /// </summary>
            public void GroupsDataResponse(Exception serverEx, GroupPaginationHelperModel groupsinfo, System.Collections.Generic.List<string> e)
            {
                try
                {
                    VALSAVANSocketManager.OnGroupsDataResponse -= GroupsDataResponse;

                    if (serverEx != null)
                    {
                        Activity.RunOnUiThread(() =>
                        {
                            try
                            {
                                Activity.FindViewById<RelativeLayout>(Resource.Id.groupsProgressBarMainLayer).Visibility = ViewStates.Gone;
                            }
                            catch (Exception ex)
                            {
                                ExceptionHandler.Instance.HandleException(ex, Activity);
                            }
                        });
                        // Rethrown after the progress layer is hidden, so the catch for its
                        // exception type handles it.
                        throw serverEx;
                    }
                    Activity.RunOnUiThread(() =>
                    {
                        try
                        {
                            if ((groupsinfo != null && groupsinfo.Groups == null) || groupsinfo.Groups.Count == 0)
                            {
                                // An empty page ends paging: the progress layer is hidden and the
                                // request guard is cleared.
                                Activity.FindViewById<RelativeLayout>(Resource.Id.groupsProgressBarMainLayer).Visibility = ViewStates.Gone;
                                isGroupServiceCallGoingOn = false;
                                return;
                            }
                            totalResultMsg = "Processing " + groupsinfo.CurrentPageDetails + " of " + groupsinfo.TotalResultsCount;
                            var skipCount = TokenManager.GetValue("0");
                            string syncQuestionServerDateTime = TokenManager.GetToken(Constants.GroupsLastSyncServerDateTime);
                            // Both halves come down to TotalResultsCount != skipCount; the server
                            // time only changes which sync time is passed on. Example: a total of
                            // 250 with a stored skip count of 100 requests another page with skip
                            // 100. When the stored count equals 250, the else branch runs.
                            if ((string.IsNullOrEmpty(syncQuestionServerDateTime) && groupsinfo.TotalResultsCount != skipCount) || (!string.IsNullOrEmpty(syncQuestionServerDateTime) && groupsinfo.TotalResultsCount != skipCount))
                            {
                                // The guard must be cleared first, or GetGroupsData would return
                                // without sending the next request.
                                isGroupServiceCallGoingOn = false;
                                GetGroupsData(syncQuestionServerDateTime, false, TokenManager.GetValue("0"));
                            }
                            else
                            {
                                Activity.FindViewById<RelativeLayout>(Resource.Id.groupsProgressBarMainLayer).Visibility = ViewStates.Gone;
                                totalResultMsg = string.Empty;
                                // Resets the stored skip count so the next sync starts at the
                                // first page. It then reloads the list from the store and clears
                                // the last-try time.
                                TokenManager.SetToken(0, "0");
                                baseGroupsModel = SQLiteDB.Instance.GetGroupsData(Guid.Empty);
                                PopulateGroupsData(baseGroupsModel);
                                StoreGroupsLastTriedDateTime(true);
                                isGroupServiceCallGoingOn = false;
                            }
                        }
                        catch (Exception ex)
                        {
                            ExceptionHandler.Instance.HandleException(ex, Activity);

                        }
                    });
                }
                catch (InternalCommunicationException internalCommunicationEx)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.ShowDebugMessage(internalCommunicationEx.Message, Activity);
                    });

                }
                catch (ConnectivityException connectEx)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.ShowNoNetWorkDialog(Activity);
                        Utility.ShowDebugMessage(connectEx.Message, Activity);
                    });

                }
                catch (NoDataFoundException)
                {
                    // No new data: the skip count is reset and the last-sync time becomes now,
                    // which holds off the timed sync in GetGroupsDataBasedOnDateTime for 60
                    // minutes.
                    TokenManager.SetToken(0, "0");
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.ShowDebugMessage("Groups data upto date.", Activity);
                    });
                    Utility.SetUserPreferences("GroupsLastSyncDateTime", DateTime.Now.ToString());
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
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.ShowInvalidUserException(Activity);
                    });

                }
                catch (TokenException)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.ShowDebugMessage("Invalid Token.", Activity);
                    });

                }
                catch (ForbiddenException)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.ShowForbiddenException(Activity);
                        Utility.ShowDebugMessage("Forbidden Exception.", Activity);
                    });

                }
                catch (Exception ex)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.ShowDebugMessage(ex.Message, Activity);
                        ExceptionHandler.Instance.HandleException(ex, Activity);
                    });

                }
                finally
                {
                    // Runs on every path, so each response stamps a try time and clears the guard,
                    // including error paths that never reach the posted UI work.
                    StoreGroupsLastTriedDateTime(false);
                    isGroupServiceCallGoingOn = false;
                }
            }
            /// <summary>
            /// Passing true clears the last-try time; false stores DateTime.Now.ToString(), the
            /// form that GetGroupsDataBasedOnDateTime parses with Convert.ToDateTime.
            /// </summary>
            private void StoreGroupsLastTriedDateTime(bool value = false)
            {
                try
                {
                    Utility.SetUserPreferences("GroupsLastTriesDateTime", value ? string.Empty : DateTime.Now.ToString());
                }
                catch (Exception exceptionStoreLastTriedTime)
                {
                    ExceptionHandler.Instance.HandleException(exceptionStoreLastTriedTime, Activity);
                }
            }
            private void SearchQuestionAndAnswers(object sender, EventArgs e)
            {
                try
                {
                    Intent searchIntent = new Intent(Activity, typeof(GroupsSearchActivity));
                    // The bool travels as text ("True" or "False"), and the search screen reads it
                    // back with bool.TryParse.
                    searchIntent.PutExtra("IsEntireHierarchy", IsEntireHierarchy.ToString());
                    StartActivity(searchIntent);
                }

                catch (Exception exceptionInSearchingQuestions)
                {

                    ExceptionHandler.Instance.HandleException(exceptionInSearchingQuestions, Activity);
                }
            }
            /// <summary>
            /// Opens another level of this same screen for the tapped row, with request code 10021.
            /// If the adapter's hierarchy is on, that value is used. Otherwise hierarchy is true
            /// when the row's F6 is "HIERARCHY" in any letter case, or when any chosen group with a
            /// non-empty F6 has its Id inside the row's ForeParentIds. Example: a chosen group G
            /// with F6 set makes a row whose ForeParentIds contains G's Id hierarchical.
            /// </summary>
            private void GroupListItem_Click(object sender, AdapterView.ItemClickEventArgs e)
            {
                try
                {
                    Groups groupInfo = groupSelectionAdapter.GroupsDataList[e.Position];
                    bool IsHierarchy;
                    if (!groupSelectionAdapter.isHierarchyEnabled)
                    {
                        if (string.IsNullOrEmpty(groupInfo.F6) || (!(groupInfo.F6.ToUpper() == "HIERARCHY")))
                        {
                            if (TempGroupsList == null)
                            {
                                IsHierarchy = false;
                            }
                            else
                            {
                                IsHierarchy = TempGroupsList.Where(m => (!string.IsNullOrEmpty(m.F6)) && (!string.IsNullOrEmpty(groupInfo.ForeParentIds)) && (groupInfo.ForeParentIds.Contains(m.Id.ToString()))).ToList().Count > 0 ? true : false;
                            }
                        }
                        else
                        {
                            IsHierarchy = true;
                        }
                    }
                    else
                    {
                        IsHierarchy = groupSelectionAdapter.isHierarchyEnabled;
                    }
                    // Written to the static so the new screen instance reads it when it builds its
                    // adapter.
                    IsEntireHierarchy = IsHierarchy;

                    Intent subGroupActivity = new Intent(this.Activity, typeof(GroupsFilterActivity));
                    subGroupActivity.PutExtra("GroupsDataDetails", groupInfo.Id.ToString());
                    subGroupActivity.PutExtra("IsEntireHierarchy", groupInfo.F6);
                    subGroupActivity.PutExtra("RelevantDataTitle", groupInfo.Name);
                    subGroupActivity.PutExtra("ShowSelectionInGroups", this.groupSelectionAdapter.isSelectable);
                    this.Activity.StartActivityForResult(subGroupActivity, 10021);
                }
                catch (Exception exceptionInNavigation)
                {
                    Log.Error("ERROR::", exceptionInNavigation.Message);
                    ExceptionHandler.Instance.HandleException(exceptionInNavigation, Activity);
                }
            }

            /// <summary>
            /// Returns the chosen groups to the caller. Only entries whose F5 is "true" are
            /// serialized into "GroupsData" with Result.FirstUser. If there are none, a toast asks
            /// for a selection and the screen stays open.
            /// </summary>
            void PopulateSelecteGroups_Click(object sender, EventArgs e)
            {
                try
                {
                    if (SelectedGroupsList == null)
                    {
                        return;
                    }

                    var data = SelectedGroupsList.Where(m => !string.IsNullOrEmpty(m.F5) && m.F5.Equals("true")).ToList();
                    if (data == null || data.Count <= 0)
                    {
                        Toast.MakeText(this.Context, "Please Select atleast once group", ToastLength.Long).Show();
                        return;
                    }

                    Intent intent = new Intent();
                    intent.PutExtra("GroupsData", JsonConvert.SerializeObject(data));
                    this.Activity.SetResult(Result.FirstUser, intent);
                    intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.ReorderToFront);
                    this.Activity.Finish();


                }
                catch (Exception exceptionInNavigation)
                {
                    Log.Error("ERROR::", exceptionInNavigation.Message);
                    ExceptionHandler.Instance.HandleException(exceptionInNavigation, Activity);
                }
            }


        }
        #endregion
    }
}
