/*
 * Shows the members of one group in a searchable, scrollable list. The host activity only closes
 * itself on home or back and places a nested fragment in its container. The fragment decodes the
 * group from the intent's JSON extra and fills the list from the local SQLite store; if nothing is
 * stored for the group, it starts a background server sync. The sync subscribes to a socket
 * response event and a connection error event and requests one page. Each response unsubscribes,
 * then either asks for the next page or, once the stored page position equals the server total,
 * reloads the list from SQLite. Scrolling to the end appends further 50-row pages from SQLite, and
 * the search box filters the in-memory membersList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Project9Android.Util;
using PCLServiceLib;
using Project9Entities.Helpers;
using Project9Android.LocalDB;
using Project9Entities.OperationalEntities;
using Project9Entities.Exceptions;
using Project9Android.Fragments;
using Project9Entities.Entities;
using Newtonsoft.Json;
using Project9Android.Adapters;
using System.Threading;
using Android.Util;

namespace Project9Android.Activities
{
    /// <summary>
    /// The screen is locked to portrait, and AdjustPan pans the window rather than resizing it when
    /// the keyboard opens for the search box.
    /// </summary>
    [Activity(Label = "GroupMembersActivity", Theme = "@style/AppTheme", 
        ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan)]

    public class GroupMembersActivity : BaseActivity
    {
        #region Events

        /// <summary>
        /// Closes the screen on click of the home button.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            int id = item.ItemId;
            try
            {
                // The action bar's up arrow reports Android.Resource.Id.Home; the fragment's
                // OnActivityCreated enables that arrow.
                if (id == Android.Resource.Id.Home)
                {
                    Finish();
                    return true;
                }
                else
                {
                    return base.OnOptionsItemSelected(item);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this);

            }
            // Reached only when the try block threw, so the menu event still gets the default
            // handling.
            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// Closes the screen on click of back button.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                base.OnBackPressed();
                Finish();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }

        #endregion

        /// <summary>
        /// Adds the member fragment to parent container.
        /// </summary>
        /// <param name="savedInstanceState"></param>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // A new fragment instance is passed on each OnCreate call, and the fragment does all
            // the loading, searching and navigation.
            SetFragmentToParentContainer(new GroupMemberActivity());
        }

        #region Member Fragment


        /// <summary>
        /// Fragment that owns the members list. The adapter, membersList and the busy flag are used
        /// both by UI events and by the thread-pool work that SyncMembersData starts, so every view
        /// change made from a server response goes through Activity.RunOnUiThread.
        /// </summary>
        public class GroupMemberActivity : BaseFragment
        {
            /// <summary>
            /// Progress text such as "Processing 2 of 3", shown in countyLayoutLabel while pages
            /// arrive and emptied once paging ends.
            /// </summary>
            private string totalMembersResultMsg = string.Empty;
            private People selectedGroup;
            /// <summary>
            /// Null until the first populate; later loads reuse it and either swap or extend its
            /// MembersDataList.
            /// </summary>
            private MembersDataAdapter membersTableSource;
            /// <summary>
            /// Guards against overlapping server requests: GetMembersData sets it, and it is
            /// cleared when a response has been handled.
            /// </summary>
            private bool isMembersServiceCallGoingOn;
            /// <summary>
            /// Group decoded from the GroupsDataDetails extra; its Id scopes the SQLite queries. It
            /// stays null when the extra is empty.
            /// </summary>
            private Groups groupData;
            /// <summary>
            /// Unfiltered members loaded so far. Search builds filtered lists from it, and
            /// load-more appends to it.
            /// </summary>
            List<PeopleClientModel> membersList;
            private bool isLoadMoreEnabled;

            #region Events
            /// <summary>
            /// Overrides on create view event.
            /// </summary>
            /// <param name="inflater"></param>
            /// <param name="container"></param>
            /// <param name="savedInstanceState"></param>
            /// <returns></returns>
            public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
            {
                View view = null;
                try
                {
                    // If inflation fails, the exception is only logged and null is returned.
                    view = inflater.Inflate(Resource.Layout.ContactExchangeLayout, container, false);
                }
                catch (Exception ex)
                {
                    Log.Error("error", ex.Message);
                }
                return view;
            }

            /// <summary>
            /// Overrides on activity created event.
            /// </summary>
            /// <param name="p0"></param>
            public override void OnActivityCreated(Bundle p0)
            {
                try
                {
                    base.OnActivityCreated(p0);
                    var baseActivity = Activity as BaseActivity;
                    baseActivity.Title = string.Empty;
                    // Shows the up arrow that OnOptionsItemSelected handles as Home.
                    baseActivity.SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                    // The group arrives as a JSON string in the GroupsDataDetails extra.
                    var selectedContact = Activity.Intent.GetStringExtra("GroupsDataDetails");

                    var membersListView = Activity.FindViewById<ListView>(Resource.Id.billPaymentList);
                    // The scroll handler is attached before the extra is checked. GetLoadMoreData
                    // detaches it once SQLite returns no more rows.
                    membersListView.Scroll += LoadMoreForMembersDataView_Scroll;

                    // Without the extra, the click and search handlers stay unset and nothing is
                    // loaded.
                    if (!string.IsNullOrEmpty(selectedContact))
                    {
                        groupData = JsonConvert.DeserializeObject<Groups>(selectedContact);
                        baseActivity.Title = groupData.Name;

                        var listView = Activity.FindViewById<ListView>(Resource.Id.billPaymentList);
                        listView.ItemClick += SelectMember_Details;
                        //Filter By Name
                        var searchView = Activity.FindViewById<SearchView>(Resource.Id.MemberSearchView);
                        searchView.QueryTextChange += SearchGroupDataByName;
                        searchView.SetQueryHint("search");

                        // First local page: skip 0, take 200. Load-more later continues from
                        // membersList.Count.
                        membersList = SQLiteDB.Instance.GetPeopleBasedOnGroupId(groupData.Id.ToString(), 0, 200);
                        
                        if (membersList != null && membersList.Count > 0)
                        {
                            PopulateMembersData(membersList);
                        }
                        else
                        {
                            // Nothing is stored locally for this group, so MembersTabSelected
                            // decides whether to start a server sync.
                            MembersTabSelected();
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("ERROR::",ex.Message);
                    // Any failure during setup is logged and passed to the shared handler; the
                    // screen keeps whatever was set before the failure.
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }
            #endregion Events

            #region Members Data API

            /// <summary>
            /// Gets the Member data from service.
            /// </summary>
            /// <param name="serverEx"></param>
            /// <param name="membersInfo"></param>
            /// <param name="e"></param>
            public void MembersDataResponse(Exception serverEx, ChatMemberPagination membersInfo, Project9Entities.Entities.Message e)
            {
                try
                {
                    // Both handlers are removed first so that each request gets one callback.
                    // GetMembersData adds them again for the next page.
                    VALSAVANSocketManager.OnMembersDataResponse -= MembersDataResponse;
                    Utility.MainConnection.OnErrorOrCloseResponse -= GetMembersDataErrorOrCloseResponse;

                    if (serverEx != null)
                    {
                        Activity.RunOnUiThread(() =>
                        {
                        });
                        // Records the time of the failed attempt, then rethrows the server
                        // exception into the typed catches below.
                        TokenManager.SetToken(Utility.GetStringFormatFromDate(null), "MembersLastTriesDateTime");
                        throw serverEx;
                    }
                    // The page is handled on the UI thread because it updates views and the
                    // adapter.
                    Activity.RunOnUiThread(() =>
                    {
                        try
                        {
                            if (membersInfo != null && membersInfo.Members == null || membersInfo.Members.Count == 0)
                            {
                                Utility.ShowDebugMessage("Members data upto date.", Activity);
                                isMembersServiceCallGoingOn = false;
                            }
                            else
                            {
                                // With CurrentPageDetails 2 and TotalResultsCount 3, the label
                                // reads "Processing 2 of 3".
                                totalMembersResultMsg = "Processing "+membersInfo.CurrentPageDetails + " of " + membersInfo.TotalResultsCount;
                                Activity.FindViewById<TextView>(Resource.Id.countyLayoutLabel).Text = totalMembersResultMsg;

                                // MembersPaginCount is the paging position. It serves as the skip
                                // for the next request and is compared with the server total to
                                // decide when paging ends.
                                var paginationCount = TokenManager.GetValue("MembersPaginCount");
                                var lastSyncDateTime = TokenManager.GetToken(Constants.MembersLastSyncServerDateTime);
                                // The first two branches both request the next page from the
                                // stored position; they differ only in whether a server sync time
                                // exists. Example: a total of 450 and a stored count of 200 ask
                                // for the page with skip 200.
                                if (string.IsNullOrEmpty(lastSyncDateTime) && membersInfo.TotalResultsCount != paginationCount)
                                {
                                    isMembersServiceCallGoingOn = false;
                                    GetMembersData(lastSyncDateTime, skipCount: TokenManager.GetValue("MembersPaginCount"));
                                }
                                else if (!string.IsNullOrEmpty(lastSyncDateTime) && membersInfo.TotalResultsCount != paginationCount)
                                {
                                    isMembersServiceCallGoingOn = false;
                                    GetMembersData(lastSyncDateTime, skipCount: TokenManager.GetValue("MembersPaginCount"));
                                }
                                else if (membersInfo.TotalResultsCount == paginationCount)
                                {
                                    totalMembersResultMsg = string.Empty;
                                    TokenManager.SetToken(0, "MembersPaginCount");
                                    membersList = SQLiteDB.Instance.GetPeopleBasedOnGroupId(groupData.Id.ToString(), 0, 200);
                                    PopulateMembersData(membersList);
                                    StoreMembersLastTriedDateTime(true);
                                    isMembersServiceCallGoingOn = false;
                                    UpdateMembersRefreshControlStatus();
                                }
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
                    // Each typed failure only shows a message on the UI thread; the finally block
                    // still runs afterwards.
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.ShowDebugMessage(internalCommunicationEx.Message, Activity);
                    });
                }
                catch (ConnectivityException connectEx)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.ShowDebugMessage(connectEx.Message, Activity);
                    });
                }
                catch (NoDataFoundException)
                {
                    // No data means paging is over, so the position is reset for the next sync.
                    TokenManager.SetToken(0, "MembersPaginCount");
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.ShowDebugMessage("members data upto date.", Activity);
                    });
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
                        Utility.ShowDebugMessage("Forbidden Exception.", Activity);
                    });
                }
                catch (Exception ex)
                {

                    // Exceptions not matched above are both shown and passed to the shared
                    // handler.
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.ShowDebugMessage(ex.Message, Activity);
                        ExceptionHandler.Instance.HandleException(ex, Activity);
                    });
                }
                finally
                {
                    // On success this clears the failed-try time; after a server error it stores
                    // the current time. GetMembersDataBasedOnDateTime later uses that time to wait
                    // 60 minutes before retrying.
                    StoreMembersLastTriedDateTime(serverEx == null);
                    isMembersServiceCallGoingOn = false;
                }
            }

            /// <summary>
            /// Handles the error when the members data to be fetched from server.
            /// </summary>
            /// <param name="type"></param>
            public void GetMembersDataErrorOrCloseResponse(ErrorType type)
            {

                try
                {
                    // Unsubscribes both handlers, as a normal response does, so a later request
                    // registers them afresh.
                    VALSAVANSocketManager.OnMembersDataResponse -= MembersDataResponse;
                    Utility.MainConnection.OnErrorOrCloseResponse -= GetMembersDataErrorOrCloseResponse;

                    // The message goes through RunOnUiThread because it touches the UI.
                    Activity.RunOnUiThread(() =>
                    {
                        try
                        {
                            Utility.ShowDebugMessage("Unable to get the members data. Please try again later.", Activity);
                        }
                        catch (Exception ex)
                        {
                            ExceptionHandler.Instance.HandleException(ex, Activity);
                        }
                    });
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// Invoked when members tab is selected.
            /// </summary>
            private void MembersTabSelected()
            {
                try
                {
                    // A local sync time together with a non-empty membersList lets the list show
                    // before the server answers.
                    var lastSyncDateTime = Utility.GetUserPreference("MembersLastSyncDateTime");

                    if (membersTableSource == null)
                    {
                        if (!string.IsNullOrEmpty(lastSyncDateTime))
                        {
                            if (membersList != null && membersList.Count > 0)
                            {
                                // A copy is passed, so the adapter's list is separate from
                                // membersList.
                                var result = new List<PeopleClientModel>();
                                result.AddRange(membersList);

                                PopulateMembersData(result);
                            }
                        }
                    }
                    var serverLastSyncDateTime = TokenManager.GetToken(Constants.MembersLastSyncServerDateTime);

                    // A server sync is started only when no server sync time is stored, and it
                    // runs off the UI thread.
                    if (string.IsNullOrEmpty(TokenManager.GetToken(Constants.MembersLastSyncServerDateTime)))
                    {
                        SyncMembersData(true);
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// Retrieve the data from the services based on last sync date time
            /// </summary>
            /// <param name="isRefresh"></param>
            private void SyncMembersData(bool isRefresh = false)
            {
                try
                {
                    // Runs on a thread-pool thread, so nothing inside may touch views directly;
                    // the response handlers switch back with RunOnUiThread.
                    System.Threading.ThreadPool.QueueUserWorkItem(f =>
                    {
                        try
                        {

                            GetMembersDataBasedOnDateTime(isRefresh);

                        }
                        catch (Exception ex)
                        {
                            ExceptionHandler.Instance.HandleException(ex, Activity);
                        }
                    });
                }
               
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// Get the data based on date.
            /// </summary>
            /// <param name="isRefresh"></param>
            private void GetMembersDataBasedOnDateTime(bool isRefresh = false)
            {
                try
                {
                    var serverLastSyncDateTime = Utility.GetUserPreference(Constants.MembersLastSyncServerDateTime);
                    var lastSyncDatetime = Utility.GetUserPreference("MembersLastSyncDateTime");
                    var lastTryDateTime = Utility.GetUserPreference("MembersLastTriesDateTime");

                    // There are three cases: a previous sync succeeded (no failed try recorded) at
                    // least 60 minutes ago; a failed try was at least 60 minutes ago; or neither
                    // applies but the caller forces a refresh. Example: a last sync at 10:00 and
                    // now 11:05 gives 65 minutes, so the first branch fetches.
                    if (string.IsNullOrEmpty(lastTryDateTime) && !string.IsNullOrEmpty(lastSyncDatetime)
                        && (DateTime.Now - Utility.ConvertStringToDate(lastSyncDatetime)).TotalMinutes >= 60)
                    {
                        GetMembersData(serverLastSyncDateTime, isShowProgressbar: true);
                    }
                    else if (!string.IsNullOrEmpty(lastTryDateTime)
                        && (DateTime.Now - Utility.ConvertStringToDate(lastTryDateTime)).TotalMinutes >= 60)
                    {
                        GetMembersData(serverLastSyncDateTime, isShowProgressbar: true);
                    }
                    else if (isRefresh)
                    {
                        // A forced refresh sends a request without the progress flag even when the
                        // 60-minute window has not passed.
                        GetMembersData(serverLastSyncDateTime);
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// Gets the data from the service based on input parameters.
            /// </summary>
            /// <param name="sychDateTime"></param>
            /// <param name="isShowProgressbar"></param>
            /// <param name="skipCount"></param>
            private void GetMembersData(string sychDateTime = null, bool isShowProgressbar = false, int skipCount = 0)
            {
                try
                {

                    // A caller passing 0 resumes from the stored position. For example, a stored
                    // count of 200 turns a default call into a request with skip 200.
                    if (skipCount == 0 && TokenManager.GetValue("MembersPaginCount") != 0)
                    {
                        skipCount = TokenManager.GetValue("MembersPaginCount");
                    }
                    // Drops the request while another one is in flight; nothing is queued.
                    if (isMembersServiceCallGoingOn)
                    {
                        return;
                    }

                    isMembersServiceCallGoingOn = true;
                    Activity.RunOnUiThread(() =>
                    {
                    });

                    // Removing the handler before adding it keeps at most one subscription of it,
                    // however many times paging calls GetMembersData. The response handler is
                    // registered before the request is sent.
                    VALSAVANSocketManager.OnMembersDataResponse -= MembersDataResponse;
                    VALSAVANSocketManager.OnMembersDataResponse += MembersDataResponse;
                    Utility.MainConnection.GetMembersDataAsync(sychDateTime, skipCount);
                    // The error handler is registered the same way, after the request call.
                    Utility.MainConnection.OnErrorOrCloseResponse -= GetMembersDataErrorOrCloseResponse;
                    Utility.MainConnection.OnErrorOrCloseResponse += GetMembersDataErrorOrCloseResponse;
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// true stores an empty string, meaning no failed attempt is pending. false, the
            /// default, stores the current time as the last failed try.
            /// </summary>
            private void StoreMembersLastTriedDateTime(bool value = false)
            {
                try
                {
                    Utility.SetUserPreferences("MembersLastTriesDateTime", value ? string.Empty : Utility.GetStringFormatFromDate());
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// Invoked when members data has been fetched.
            /// </summary>
            /// <param name="data"></param>
            private void PopulateMembersData(List<PeopleClientModel> data)
            {
                try
                {
                    // Removes the signed-in user, matched by the UserUniqueId preference. If that
                    // preference is not a valid Guid, the Guid constructor throws and
                    // ExceptionHandler handles it. ToList yields a new list, so the adapter never
                    // receives membersList itself on this path.
                    data = data.Where(m => !m.Id.Equals(new Guid(Utility.GetUserPreference("UserUniqueId")))).ToList();
                    var noDataLayout = Activity.FindViewById<LinearLayout>(Resource.Id.noDataLayout);
                    // Hidden on every populate, even when the data is empty after filtering.
                    noDataLayout.Visibility = ViewStates.Gone;
                    if (membersTableSource == null)
                    {
                        if (data != null && data.Count > 0)
                        {
                            // Rows are sorted by name only when the adapter is first created;
                            // later calls keep the order they are given.
                            data = data.OrderBy(x => x.Name).ToList();
                        }
                        membersTableSource = new MembersDataAdapter(Activity as BaseActivity, data);
                        Activity.FindViewById<ListView>(Resource.Id.billPaymentList).Adapter = membersTableSource;
                    }
                    else
                    {
                        // The adapter is attached again, then its list contents are replaced in
                        // place.
                        Activity.FindViewById<ListView>(Resource.Id.billPaymentList).Adapter = membersTableSource;
                        membersTableSource.MembersDataList.Clear();
                        membersTableSource.MembersDataList.AddRange(data);
                    }
                    membersTableSource.NotifyDataSetChanged();
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            private void UpdateMembersRefreshControlStatus()
            {
            }

            #region Load More Data
            /// <summary>
            /// on scroll of list view
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void LoadMoreForMembersDataView_Scroll(object sender, AbsListView.ScrollEventArgs e)
            {
                try
                {
                    var listView = sender as ListView;

                    // Skips until the list has rows and an adapter exists.
                    if (e.TotalItemCount == 0 || membersTableSource == null)
                    {
                        return;
                    }

                    var firstInView = listView.FirstVisiblePosition;
                    int firstVisibleItem = e.FirstVisibleItem;
                    int visibleItemCount = e.VisibleItemCount;
                    int totalItems = e.TotalItemCount;


                    if (totalItems == 0)
                        return;

                    // Loads more when the last visible row reaches the end, the list shows at
                    // least as many items as the adapter holds, and there are at least 9 of them.
                    // Example: first visible 3, 8 visible, 11 total and 11 adapter rows give 3 + 8
                    // >= 11, so 50 more rows are read.
                    if (firstVisibleItem + visibleItemCount >= totalItems && totalItems >= membersTableSource.Count && membersTableSource.Count >= 9)
                    {
                        isLoadMoreEnabled = true;
                        // Skip is the number of unfiltered members already held, not the number of
                        // visible rows.
                        GetLoadMoreData(membersList.Count, 50);
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// Loads the members data on chunk basis.
            /// </summary>
            /// <param name="skipCount"></param>
            /// <param name="takeCount"></param>
            private void GetLoadMoreData(int skipCount, int takeCount = 50)
            {
                try
                {
                    // With group data the query is scoped to the group; otherwise all stored
                    // members are read.
                    var groupId = groupData != null ? groupData.Id.ToString() : string.Empty;
                    var conversationsData = !string.IsNullOrEmpty(groupId) ? SQLiteDB.Instance.GetPeopleBasedOnGroupId(groupId, skipCount, takeCount) :
                         SQLiteDB.Instance.GetMembersData(skipCount, takeCount);

                    // An empty page means the end of the local data, so the scroll handler is
                    // removed and no further load-more runs on this screen.
                    if (conversationsData == null || conversationsData.Count <= 0)
                    {
                        Activity.FindViewById<ListView>(Resource.Id.billPaymentList).Scroll -= LoadMoreForMembersDataView_Scroll;
                        return;
                    }

                    if (conversationsData != null && conversationsData.Count >= 0)
                    {
                        // A full page (count equal to takeCount) leaves load-more enabled; a short
                        // page marks the end.
                        isLoadMoreEnabled = conversationsData.Count >= takeCount;
                    }
                    else
                    {
                        isLoadMoreEnabled = false;
                    }
                    // The page is appended as returned, without the sort or the signed-in-user
                    // filter that PopulateMembersData applies.
                    PopulateTableViewData(conversationsData, true);
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }


            private void PopulateTableViewData(List<PeopleClientModel> data, bool isIncremental = false)
            {
                try
                {
                    if (isIncremental)
                    {
                        // membersList and the adapter list are both extended, so clearing the
                        // search brings back every page loaded so far. After a cleared search the
                        // adapter list is membersList itself and is extended only once.
                        membersList.AddRange(data);
                        if (membersTableSource.MembersDataList != membersList)
                            membersTableSource.MembersDataList.AddRange(data);
                        membersTableSource.NotifyDataSetChanged();
                        Utility.DismissProgressDialogWithOutHeader();
                    }
                    else
                    {
                        // Replace path: membersList keeps its reference and receives the new rows,
                        // while the adapter either gets the data list or has its own list
                        // refilled.
                        membersList.Clear();
                        membersList.AddRange(data);
                        if (membersTableSource == null)
                        {
                            membersTableSource = new MembersDataAdapter(Activity as BaseActivity, data);
                            Activity.FindViewById<ListView>(Resource.Id.billPaymentList).Adapter = membersTableSource;
                        }
                        else
                        {
                            membersTableSource.MembersDataList.Clear();
                            membersTableSource.MembersDataList.AddRange(data);
                        }
                        membersTableSource.NotifyDataSetChanged();
                        Utility.DismissProgressDialogWithOutHeader();
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            #endregion

            /// <summary>
            /// Filters the members by name, address or mobile number.
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void SearchGroupDataByName(object sender, SearchView.QueryTextChangeEventArgs e)
            {
                try
                {
                    // Search does nothing until the adapter exists.
                    if (membersTableSource != null)
                    {
                        var searchPlate = Activity.FindViewById<SearchView>(Resource.Id.MemberSearchView);

                        // The SearchView's inner text field is found by the framework id
                        // android:id/search_src_text, and its text is read instead of the event's
                        // argument.
                        int searchPlateId = searchPlate.Context.Resources.GetIdentifier("android:id/search_src_text", null, null);
                        EditText searchPlateView = (EditText)searchPlate.FindViewById(searchPlateId);
                        List<PeopleClientModel> result = null;
                        if (!string.IsNullOrEmpty(searchPlateView.Text))
                        {
                            // Case-insensitive substring match, tried on Name, then Address, then
                            // MobileNumber; a member matches if any non-empty field contains the
                            // query. Example: the query "ra" matches a member named "Ravi".
                            result = membersList.Where(m => {
                                if (!string.IsNullOrEmpty(m.Name) && m.Name.ToLower().Contains(searchPlateView.Text.ToLower()))
                                {
                                    return true;
                                }
                                else if (!string.IsNullOrEmpty(m.Address) && m.Address.ToLower().Contains(searchPlateView.Text.ToLower()))
                                {
                                    return true;
                                }
                                else if (!string.IsNullOrEmpty(m.MobileNumber) && m.MobileNumber.ToLower().Contains(searchPlateView.Text.ToLower()))
                                {
                                    return true;
                                }
                                return false;
                            }).ToList();
                        }
                        else
                        {
                            // An empty query hands the adapter membersList itself, which is the
                            // case the incremental load path checks by reference.
                            result = membersList;
                        }
                        // The adapter's list is replaced rather than refilled, so filtering never
                        // clears membersList.
                        membersTableSource.MembersDataList = result;
                        membersTableSource.NotifyDataSetChanged();
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            private void SelectMember_Details(object sender, AdapterView.ItemClickEventArgs e)
            {
                try
                {
                    // Indexes the adapter's current list, so the position matches the visible row
                    // even while a filter is applied.
                    var selectedContact = membersTableSource.MembersDataList[e.Position];
                    var memberDetails = new Intent(Activity, typeof(MemberDetailsActivity));
                    // MemberDetailsActivity receives only the member Id, as a string extra named
                    // PersonId.
                    memberDetails.PutExtra("PersonId", selectedContact.Id.ToString());
                    StartActivity(memberDetails);
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }
            #endregion
        }

        #endregion
    }
}
