/*
 * Shows the people who reached, engaged with or voted on an activity as a list they can tap, on a
 * portrait screen with an up button. The hosting activity only installs the nested fragment. The
 * fragment reads JSON extras from the launching intent, shows a progress dialog, and from
 * thread-pool workers asks the shared socket connection for analytics, after registering one
 * response handler and one error-or-close handler. Each handler detaches both handlers when it
 * runs, so a request is answered once. The response handler sets the list adapter and title on the
 * UI thread, and for reached or engaged data it saves the new count to the local SQLite store and
 * to user preferences.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Project9Android.Adapters;
using Project9Android.Fragments;
using Project9Android.LocalDB;
using Project9Android.Models;
using Project9Android.Util;
using Project9Entities.Entities;
using Project9Entities.Exceptions;
using Project9Entities.Helpers;
using Project9Entities.OperationalEntities;
using PCLServiceLib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Project9Android.Activities
{
    /// <summary>
    /// The screen is locked to portrait and the soft keyboard starts hidden. The fragment clears
    /// the title and turns on the home-as-up arrow that OnOptionsItemSelected handles.
    /// </summary>
    [Activity(Label = "EngagedActivity", Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.StateHidden)]
    public class EngagedActivity : BaseActivity
    {
        /// <summary>
        /// The home/up item finishes this activity and returns true. Every other item goes to the
        /// base class. If finishing throws, the exception goes to the shared handler and the base
        /// result is returned instead.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                int itemId = item.ItemId;
                if (itemId == Android.Resource.Id.Home)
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
        /// Finish is called after the default back handling, so the activity is closed on back. A
        /// failure in either call is passed to the shared exception handler instead of crashing the
        /// app.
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

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // A new fragment instance is made on every OnCreate, including recreation, and handed
            // to the base class to host.
            SetFragmentToParentContainer(new EngagedActivity.EngagesActivity());
        }

        /// <summary>
        /// Does all the loading and display. Its handlers are added to a static event of the socket
        /// manager and to an instance event of the main connection. Those events keep this fragment
        /// referenced until the handlers are removed, which each handler does when it runs.
        /// </summary>
        public class EngagesActivity : BaseFragment
        {
            #region [ Private Variables ]
            /// <summary>
            /// The row tapped last; its PersonId is sent to the member-details screen.
            /// </summary>
            private Analytic2Activity selectedGroup;
            /// <summary>
            /// The adapter bound to the list. The click handler indexes its ListOfThreads by row
            /// position, so it must be the adapter currently set on the list.
            /// </summary>
            private LikedUsersListDataAdapter adapter;
            /// <summary>
            /// Deserialized from the EngagedData extra and set only on the engaged path. The
            /// response handler writes the new reach or engaged count onto this object before
            /// saving it.
            /// </summary>
            private Activity2PersonClientModel activity2PersonClientModel;
            /// <summary>
            /// Set on a worker thread and sent as the last argument of the request. It comes from
            /// the model's stored count for the requested type, or from the voters count. If the
            /// action type matches neither Engaged nor Reached, it keeps its earlier value, which
            /// is 0 at first.
            /// </summary>
            private int skipCount;
            /// <summary>
            /// Together with questionID, sent as it stands with the engaged-data request. The
            /// voted-data request sends empty strings in these two places instead.
            /// </summary>
            private string optionID;
            private string questionID;
            #endregion

            #region[Onclick Functions]

            /// <summary>
            /// Inflates LikedUsersPage, which must hold the user_list ListView and the nodata and
            /// text views looked up later. On failure the error is logged and null is returned, so
            /// the fragment has no view.
            /// </summary>
            public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
            {
                View view = null;
                try
                {
                    view = inflater.Inflate(Resource.Layout.LikedUsersPage, container, false);
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error("error", ex.Message);
                }
                return view;
            }
            /// <summary>
            /// Runs once the host activity exists, so the action bar and the launching intent can
            /// be used here.
            /// </summary>
            public override void OnActivityCreated(Bundle p0)
            {
                try
                {
                    base.OnActivityCreated(p0);
                    ((BaseActivity)this.Activity).Title = string.Empty;
                    ((BaseActivity)this.Activity).SupportActionBar.SetDisplayHomeAsUpEnabled(true);

                    
                    // EngagedData carries an Activity2PersonClientModel as JSON, and ActionType
                    // names the kind of analytic to fetch. A missing or empty EngagedData skips
                    // this request.
                    var data = Activity.Intent.GetStringExtra("EngagedData");
                    var actiontype = Activity.Intent.GetStringExtra("ActionType");
                    if (!string.IsNullOrEmpty(data))
                    {
                        GetEngagedDataFromServer(data, actiontype);
                    }

                    // VotedData carries a CustomSurveyModel as JSON. The two extras are checked
                    // independently, so an intent with both starts two requests that share one
                    // response handler.
                    var votedData = Activity.Intent.GetStringExtra("VotedData");
                    if (!string.IsNullOrEmpty(votedData))
                    {
                        GetVotedDataFromServer(votedData);
                    }
                }
                catch (Exception ex)
                {
                    // Any setup failure is logged, then passed to the shared handler with the host
                    // activity.
                    Android.Util.Log.Error("ERROR::", ex.Message);

                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
            }

            /// <summary>
            /// Called by the main connection when it errors or closes while a request is pending.
            /// It first removes both handlers, so a later response for the same request is ignored.
            /// Then, on the UI thread, it hides the progress dialog and asks the user to try again.
            /// </summary>
            public void EngagedDataErrorOrCloseResponse(ErrorType type)
            {
                try
                {
                    VALSAVANSocketManager.OnGetEngagedDataByActivityResponse -= new VALSAVANSocketManager.GetEngagedDataByActivityDataCallBack(GetEngagedDataFromServerResponse);
                    Utility.MainConnection.OnErrorOrCloseResponse -= new VALSAVANSocketManager.OnErrorOrCloseCallBack(EngagedDataErrorOrCloseResponse);
                    ((Activity)this.Activity).RunOnUiThread(new Action(() =>
                    {
                        try
                        {
                            Utility.DismissProgressDialogWithOutHeader();
                            Toast.MakeText(this.Activity, "Unable to get the data. Please try again later.", ToastLength.Long).Show();
                        }
                        catch (Exception ex)
                        {
                            ((Activity)this.Activity).RunOnUiThread(new Action(() =>
                            {
                                // A failure while showing the toast is posted again to the UI
                                // thread. There it shows the global error notice and makes sure
                                // the dialog is closed.
                                ExceptionHandler.Instance.HandleException(ex, this.Activity);
                                Utility.ShowGlobalException(this.Activity);
                                Utility.DismissProgressDialogWithOutHeader();
                            }));
                        }
                    }));
                }
                catch (Exception ex)
                {
                    ((Activity)this.Activity).RunOnUiThread(new Action(() =>
                    {
                        ExceptionHandler.Instance.HandleException(ex, this.Activity);
                        Utility.ShowGlobalException(this.Activity);
                        Utility.DismissProgressDialogWithOutHeader();
                    }));
                }
            }

            /// <summary>
            /// Receives the answer to GetEngagedDataByActivityAsync through the socket manager's
            /// static event. All view work is posted with RunOnUiThread, because Android views may
            /// only be changed on the UI thread.
            /// </summary>
            public void GetEngagedDataFromServerResponse(Exception serverEx, Analytic2ActivityPagination responseData, Project9Entities.Entities.Message e)
            {
                try
                {
                    // Both handlers are removed before anything else, so every path below,
                    // including the error paths, ends the subscription for this request.
                    VALSAVANSocketManager.OnGetEngagedDataByActivityResponse -= new VALSAVANSocketManager.GetEngagedDataByActivityDataCallBack(GetEngagedDataFromServerResponse);
                    Utility.MainConnection.OnErrorOrCloseResponse -= new VALSAVANSocketManager.OnErrorOrCloseCallBack(EngagedDataErrorOrCloseResponse);
                    // Rethrowing the server's exception lets the typed catch blocks below choose
                    // the message. For example, a TokenException shows the invalid-token notice
                    // before the dialog closes.
                    if (serverEx != null)
                        throw serverEx;
                    // An empty or missing list ends here: the progress dialog is dismissed and
                    // the toast is shown, both on the UI thread.
                    if (responseData == null || responseData.analytics == null || responseData.analytics.Count <= 0)
                    {
                        ((Activity)this.Activity).RunOnUiThread(() =>
                        {
                            Utility.DismissProgressDialogWithOutHeader();
                            Toast.MakeText(this.Activity, "response data is null || responseData.analytics count is zero || responseData.analytics.Count is zero", ToastLength.Long).Show();
                        });
                        return;
                    }

                    ((Activity)this.Activity).RunOnUiThread(new Action(() =>
                    {
                        try
                        {
                            // The dialog is closed first, so it goes away even if binding the list
                            // fails.
                            Utility.DismissProgressDialogWithOutHeader();
                            List<Analytic2Activity> analyticActivityList = responseData.analytics;
                            ((Activity)this.Activity).RunOnUiThread(new Action(() =>
                            {

                                // This inner RunOnUiThread is already called on the UI thread,
                                // where Android runs the action at once.
                                try
                                {
                                    // The type of the whole list is read from its first entry
                                    // only. The branches below compare it, case-sensitively, with
                                    // "Reached", "Engaged" and "Vote".
                                    string type = responseData.analytics[0].AnalyticType;
                                    if (analyticActivityList != null)
                                    {
                                        // Reached and Engaged save the new count and then fall
                                        // through to the generic title and list below. For
                                        // example, 12 entries of type Engaged set
                                        // ActualEngagedCount to 12, save it, and give the title
                                        // "12 Engaged Count".
                                        if (type == "Reached")
                                        {
                                            activity2PersonClientModel.ActualReachCount = responseData.analytics.Count;
                                            UpdateDB(type, activity2PersonClientModel);
                                        }
                                        else if (type == "Engaged")
                                        {
                                            activity2PersonClientModel.ActualEngagedCount = responseData.analytics.Count;
                                            UpdateDB(type, activity2PersonClientModel);
                                        }
                                        else if (type == "Vote")
                                        {
                                            // For votes, each person counts once, and only if
                                            // their latest entry is a vote; see
                                            // GetDistinctPersonWhohasEngaged.
                                            var votedPersons = GetDistinctPersonWhohasEngaged(analyticActivityList, Analytic2ActionType.Vote.ToString());

                                            if (votedPersons != null && votedPersons.Count > 0)
                                            {
                                                // For example, 5 vote entries from 3 people whose
                                                // last entries are all votes give 3 rows and the
                                                // title "3 Vote Count".
                                                adapter = new LikedUsersListDataAdapter(this.Activity as BaseActivity, votedPersons);
                                                ((ListView)((Activity)this.Activity).FindViewById(Resource.Id.user_list)).Adapter = adapter;
                                                ((ListView)((Activity)this.Activity).FindViewById(Resource.Id.user_list)).ItemClick += SelectMember_Details;
                                                ((Activity)this.Activity).Title = votedPersons.Count.ToString() + " " + type + " Count";
                                                // Returning here skips the generic title and adapter
                                                // below, which would otherwise show every raw entry.
                                                // A Vote list with no voters left after filtering
                                                // falls through and lists all raw entries.
                                                return;
                                            }
                                        }
                                        ((Activity)this.Activity).Title = analyticActivityList.Count.ToString() + " " + type + " Count";
                                        // This binds all raw entries, so a person with several
                                        // entries appears once for each entry.
                                        if (analyticActivityList != null && analyticActivityList.Count > 0)
                                        {
                                            adapter = new LikedUsersListDataAdapter(this.Activity as BaseActivity, analyticActivityList);
                                            ((ListView)((Activity)this.Activity).FindViewById(Resource.Id.user_list)).Adapter = adapter;
                                            ((ListView)((Activity)this.Activity).FindViewById(Resource.Id.user_list)).ItemClick += SelectMember_Details;
                                        }
                                    }
                                    else
                                    {
                                        ((Activity)this.Activity).FindViewById<TextView>(Resource.Id.text).Text = type + " Persons Data Will be Shown Here";
                                        ((Activity)this.Activity).FindViewById<RelativeLayout>(Resource.Id.nodata).Visibility = ViewStates.Visible;
                                    }
                                    // The dialog is closed again here, after the list is bound.
                                    Utility.DismissProgressDialogWithOutHeader();
                                }
                                catch (BadRequestException ex2)
                                {
                                    ((Activity)this.Activity).RunOnUiThread(new Action(() =>
                                    {
                                        // These typed catches see only exceptions thrown while
                                        // binding inside this block. Each one posts its handling
                                        // back to the UI thread; a bad request also gets a toast.
                                        Utility.DismissProgressDialogWithOutHeader();
                                        Toast.MakeText(this.Activity, "Bad/Invalid request to server, please check all the parameters.", ToastLength.Long).Show();
                                        ExceptionHandler.Instance.HandleException(ex2, this.Activity);
                                    }));
                                }
                                catch (ForbiddenException ex2)
                                {
                                    ((Activity)this.Activity).RunOnUiThread(new Action(() =>
                                    {
                                        // Forbidden and token errors show their own notice before
                                        // the dialog is closed.
                                        Utility.ShowForbiddenException(this.Activity);
                                        Utility.DismissProgressDialogWithOutHeader();
                                        ExceptionHandler.Instance.HandleException(ex2, this.Activity);
                                    }));
                                }
                                catch (TokenException ex2)
                                {
                                    ((Activity)this.Activity).RunOnUiThread(new Action(() =>
                                    {
                                        Utility.ShowInvalidTokenException(this.Activity);
                                        Utility.DismissProgressDialogWithOutHeader();
                                        ExceptionHandler.Instance.HandleException(ex2, this.Activity);
                                    }));
                                }
                                catch (PCLServiceLib.InternalCommunicationException ex2)
                                {
                                    ((Activity)this.Activity).RunOnUiThread(new Action(() =>
                                    {
                                        Utility.DismissProgressDialogWithOutHeader();
                                        ExceptionHandler.Instance.HandleException(ex2, this.Activity);
                                    }));
                                }
                                catch (ConnectivityException ex2)
                                {
                                    ((Activity)this.Activity).RunOnUiThread(new Action(() =>
                                    {
                                        Utility.DismissProgressDialogWithOutHeader();
                                        ExceptionHandler.Instance.HandleException(ex2, this.Activity);
                                    }));
                                }
                                catch (NoDataFoundException ex2)
                                {
                                    ((Activity)this.Activity).RunOnUiThread(new Action(() =>
                                    {
                                        Utility.DismissProgressDialogWithOutHeader();
                                        ExceptionHandler.Instance.HandleException(ex2, this.Activity);
                                    }));
                                }
                                catch (Exception ex)
                                {
                                    // Unlike the typed catches above, this one handles the error
                                    // directly, since it already runs on the UI thread.
                                    Utility.DismissProgressDialogWithOutHeader();
                                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                                }
                            }));
                        }
                        catch (Exception ex)
                        {
                            ((Activity)this.Activity).RunOnUiThread(new Action(() =>
                            {
                                ExceptionHandler.Instance.HandleException(ex, this.Activity);
                                Utility.ShowGlobalException(this.Activity);
                                Utility.DismissProgressDialogWithOutHeader();
                            }));
                        }
                    }));
                }
                catch (InternalCommunicationException ex)
                {
                    ((Activity)this.Activity).RunOnUiThread(new Action(() =>
                    {
                        // The outer catches cover the rethrown server exception and anything
                        // thrown before the UI work is posted. Each catch closes the dialog on the
                        // UI thread, and the derived exception types are listed before the general
                        // Exception.
                        Utility.DismissProgressDialogWithOutHeader();
                        ExceptionHandler.Instance.HandleException(ex, this.Activity);
                    }));
                }
                catch (ConnectivityException ex)
                {
                    ((Activity)this.Activity).RunOnUiThread(new Action(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        ExceptionHandler.Instance.HandleException(ex, this.Activity);
                    }));
                }
                catch (NoDataFoundException ex)
                {
                    ((Activity)this.Activity).RunOnUiThread(new Action(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        ExceptionHandler.Instance.HandleException(ex, this.Activity);
                    }));
                }
                catch (BadRequestException ex)
                {
                    ((Activity)this.Activity).RunOnUiThread(new Action(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        ExceptionHandler.Instance.HandleException(ex, this.Activity);
                    }));
                }
                catch (ForbiddenException ex)
                {
                    ((Activity)this.Activity).RunOnUiThread(new Action(() =>
                    {
                        // Forbidden and token errors first show their own notice, then close the
                        // dialog and log through the shared handler.
                        Utility.ShowForbiddenException(this.Activity);
                        Utility.DismissProgressDialogWithOutHeader();
                        ExceptionHandler.Instance.HandleException(ex, this.Activity);
                    }));
                }
                catch (TokenException ex)
                {
                    ((Activity)this.Activity).RunOnUiThread(new Action(() =>
                    {
                        Utility.ShowInvalidTokenException(this.Activity);
                        Utility.DismissProgressDialogWithOutHeader();
                        ExceptionHandler.Instance.HandleException(ex, this.Activity);
                    }));
                }
                catch (Exception ex)
                {
                    ((Activity)this.Activity).RunOnUiThread(new Action(() =>
                    {
                        // Any other error shows the global error notice.
                        ExceptionHandler.Instance.HandleException(ex, this.Activity);
                        Utility.ShowGlobalException(this.Activity);
                        Utility.DismissProgressDialogWithOutHeader();
                    }));
                }
            }


            /// <summary>
            /// Saves the new count in three steps, in this order: the SQLite row for the model via
            /// UpdateActivity2Person, then ReloadEngagedData with the same model and type, then
            /// user preferences. The model is stored as JSON under AnalyticsData. The type is also
            /// serialized as JSON, so "Engaged" is stored with its quotes. A failure stops the
            /// remaining steps and goes to the shared handler.
            /// </summary>
            internal void UpdateDB(string analytics2ActionType, Activity2PersonClientModel activityPersonModel)
            {
                try
                {
                    SQLiteDB.Instance.UpdateActivity2Person(activityPersonModel, analytics2ActionType);
                    ReloadEngagedData(activityPersonModel, analytics2ActionType);
                    Utility.SetUserPreference("AnalyticsData", Newtonsoft.Json.JsonConvert.SerializeObject(activityPersonModel));
                    Utility.SetUserPreference("ActionType", Newtonsoft.Json.JsonConvert.SerializeObject(analytics2ActionType));
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
            }

            /// <summary>
            /// Listener for 'select group member' click action
            /// </summary>
            private void SelectMember_Details(object sender, AdapterView.ItemClickEventArgs e)
            {
                try
                {
                    // The tapped row is found by its position in the bound adapter's
                    // ListOfThreads. Member details is then opened with that row's PersonId as a
                    // string extra.
                    selectedGroup = adapter.ListOfThreads[e.Position];
                    Intent intent = new Intent(this.Activity, typeof(MemberDetailsActivity));
                    intent.PutExtra("PersonId", selectedGroup.PersonId.ToString());
                    StartActivity(intent);
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
            }

            #endregion

            #region [ Methods ]

            /// <summary>
            /// Get activity details from server
            /// </summary>
            void GetEngagedDataFromServer(string memberdetails, string actiontype)
            {
                // This part runs on the UI thread. It sets the model and shows the dialog before
                // any work is queued, so the worker and the response handler can both read the
                // model field.
                activity2PersonClientModel = Newtonsoft.Json.JsonConvert.DeserializeObject<Activity2PersonClientModel>(memberdetails);
                Utility.ShowProgressDialogWithOutHeader(this.Activity, "Loading data...", "");
                ThreadPool.QueueUserWorkItem(delegate {

                    try
                    {
                        // The action type is compared with the enum names, ignoring case; for
                        // example, "engaged" takes the stored ActualEngagedCount. A null action
                        // type throws here and ends in the catch below, which closes the dialog.
                        if (actiontype.ToUpper().Equals(Analytic2ActionType.Engaged.ToString().ToUpper()))
                        {
                            skipCount = Convert.ToInt32(activity2PersonClientModel.ActualEngagedCount);
                        }
                        else if (actiontype.ToUpper().Equals(Analytic2ActionType.Reached.ToString().ToUpper()))
                        {
                            skipCount = Convert.ToInt32(activity2PersonClientModel.ActualReachCount);
                        }

                        // Removing the handler before adding it keeps at most one copy on the
                        // static event when this method runs again.
                        VALSAVANSocketManager.OnGetEngagedDataByActivityResponse -= new VALSAVANSocketManager.GetEngagedDataByActivityDataCallBack(GetEngagedDataFromServerResponse);
                        VALSAVANSocketManager.OnGetEngagedDataByActivityResponse += new VALSAVANSocketManager.GetEngagedDataByActivityDataCallBack(GetEngagedDataFromServerResponse);
                        // The request is queued to another worker, which posts the call to the UI
                        // thread. It sends the model's Id, the action type, questionID, optionID
                        // and skipCount.
                        ThreadPool.QueueUserWorkItem(delegate
                        {
                            ((Activity)this.Activity).RunOnUiThread(new Action(() =>
                            {
                                try
                                {
                                    // A failure to send is handled on the UI thread: it shows the
                                    // global error notice and closes the dialog.
                                    Utility.MainConnection.GetEngagedDataByActivityAsync(activity2PersonClientModel.Id.ToString(), actiontype, questionID, optionID, skipCount);
                                }
                                catch (Exception ex)
                                {
                                    ((Activity)this.Activity).RunOnUiThread(new Action(() =>
                                    {
                                        ExceptionHandler.Instance.HandleException(ex, this.Activity);
                                        Utility.ShowGlobalException(this.Activity);
                                        Utility.DismissProgressDialogWithOutHeader();
                                    }));
                                }
                            }));
                        });

                        // The error-or-close handler is attached in the same remove-then-add way,
                        // right after the request is queued.
                        Utility.MainConnection.OnErrorOrCloseResponse -= new VALSAVANSocketManager.OnErrorOrCloseCallBack(EngagedDataErrorOrCloseResponse);
                        Utility.MainConnection.OnErrorOrCloseResponse += new VALSAVANSocketManager.OnErrorOrCloseCallBack(EngagedDataErrorOrCloseResponse);
                    }
                    catch (Exception ex)
                    {
                        ((Activity)this.Activity).RunOnUiThread(new Action(() =>
                        {
                            // A failure while wiring the request closes the dialog on the UI
                            // thread and goes to the shared handler.
                            Utility.DismissProgressDialogWithOutHeader();
                            ExceptionHandler.Instance.HandleException(ex, this.Activity);
                        }));
                    }
                });
            }

            /// <summary>
            /// Keeps one entry per person. Entries are grouped by PersonId, the last entry in each
            /// group (in list order) is taken, and it is kept only if its AnalyticType equals v,
            /// ignoring case. For example, with v = "Vote", person 7 with [Vote, Engaged] is
            /// dropped and person 9 with [Engaged, Vote] is kept. A null or empty list, or any
            /// exception such as a null AnalyticType, gives an empty list; exceptions also go to
            /// the shared handler.
            /// </summary>
            private List<Analytic2Activity> GetDistinctPersonWhohasEngaged(List<Analytic2Activity> analyticActivityList, string v)
            {
                List<Analytic2Activity> analytic2Activity = new List<Analytic2Activity>();
                try
                {
                    if(analyticActivityList!=null && analyticActivityList.Count > 0)
                    {
                        analytic2Activity = analyticActivityList.GroupBy(x => x.PersonId)
                                                         .Select(group => group.Last())
                                                         .Where(x => x.AnalyticType.ToLowerInvariant().Equals(v.ToLowerInvariant())).ToList(); //This condition can be used for Reached/Engaged/Vote
                    }
                }
                catch(Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
                return analytic2Activity;
            }

            /// <summary>
            /// The voted-data path reuses the engaged-data request and its response handler. It
            /// sends the survey's Id, the ActionType extra read again here, and empty question and
            /// option IDs. It does not set activity2PersonClientModel.
            /// </summary>
            void GetVotedDataFromServer(string memberdetails)
            {
                var actiontype = Activity.Intent.GetStringExtra("ActionType");
                CustomSurveyModel votedpersonsdata = Newtonsoft.Json.JsonConvert.DeserializeObject<CustomSurveyModel>(memberdetails);
                // As on the engaged path, the dialog is shown on the UI thread before the worker
                // is queued. Each exit path below closes it.
                Utility.ShowProgressDialogWithOutHeader(this.Activity, "Loading data...", "");
                ThreadPool.QueueUserWorkItem(delegate {

                    try
                    {
                        // The skip count comes from the survey's VotersCount and is converted on
                        // the worker thread.
                        skipCount = Convert.ToInt32(votedpersonsdata.VotersCount);

                        if (!string.IsNullOrEmpty(memberdetails))
                        {
                            try
                            {
                                if (votedpersonsdata == null)
                                {
                                    Toast.MakeText(this.Activity, "there is no activityModel", ToastLength.Long);
                                    return;
                                }
                                // The response handler is attached in the same remove-then-add way
                                // as on the engaged path, keeping at most one copy on the static
                                // event.
                                VALSAVANSocketManager.OnGetEngagedDataByActivityResponse -= new VALSAVANSocketManager.GetEngagedDataByActivityDataCallBack(GetEngagedDataFromServerResponse);
                                VALSAVANSocketManager.OnGetEngagedDataByActivityResponse += new VALSAVANSocketManager.GetEngagedDataByActivityDataCallBack(GetEngagedDataFromServerResponse);
                                // The call itself is posted to the UI thread from a second worker,
                                // with skipCount captured from the field when it runs.
                                ThreadPool.QueueUserWorkItem(delegate
                                {
                                    ((Activity)this.Activity).RunOnUiThread(new Action(() =>
                                    {
                                        try
                                        {
                                            Utility.MainConnection.GetEngagedDataByActivityAsync(votedpersonsdata.Id.ToString(), actiontype, string.Empty, string.Empty, skipCount);
                                        }
                                        catch (Exception ex)
                                        {
                                            ((Activity)this.Activity).RunOnUiThread(new Action(() =>
                                            {
                                                ExceptionHandler.Instance.HandleException(ex, this.Activity);
                                                Utility.ShowGlobalException(this.Activity);
                                                Utility.DismissProgressDialogWithOutHeader();
                                            }));
                                        }
                                    }));
                                });
                                // The error-or-close handler is attached after the request is
                                // queued, the same way as on the engaged path.
                                Utility.MainConnection.OnErrorOrCloseResponse -= new VALSAVANSocketManager.OnErrorOrCloseCallBack(EngagedDataErrorOrCloseResponse);
                                Utility.MainConnection.OnErrorOrCloseResponse += new VALSAVANSocketManager.OnErrorOrCloseCallBack(EngagedDataErrorOrCloseResponse);
                            }
                            catch (Exception ex)
                            {
                                // This inner catch handles any failure while wiring the request.
                                // The typed catches below therefore see only exceptions from
                                // earlier steps of this worker, such as converting the skip count.
                                Android.Util.Log.Error("ERROR::", ex.Message);
                                ExceptionHandler.Instance.HandleException(ex, this.Activity);
                            }
                        }
                    }
                    catch (BadRequestException ex)
                    {
                        ((Activity)this.Activity).RunOnUiThread(new Action(() =>
                        {
                            // Each typed catch closes the dialog on the UI thread. Bad requests
                            // also show a toast, and forbidden and token errors show their own
                            // notices.
                            Utility.DismissProgressDialogWithOutHeader();
                            Toast.MakeText(this.Activity, "Bad/Invalid request to server, please check all the parameters.", ToastLength.Long).Show();
                            ExceptionHandler.Instance.HandleException(ex, this.Activity);
                        }));
                    }
                    catch (ForbiddenException ex)
                    {
                        ((Activity)this.Activity).RunOnUiThread(new Action(() =>
                        {
                            Utility.ShowForbiddenException(this.Activity);
                            Utility.DismissProgressDialogWithOutHeader();
                            ExceptionHandler.Instance.HandleException(ex, this.Activity);
                        }));
                    }
                    catch (TokenException ex)
                    {
                        ((Activity)this.Activity).RunOnUiThread(new Action(() =>
                        {
                            Utility.ShowInvalidTokenException(this.Activity);
                            Utility.DismissProgressDialogWithOutHeader();
                            ExceptionHandler.Instance.HandleException(ex, this.Activity);
                        }));
                    }
                    catch (PCLServiceLib.InternalCommunicationException ex)
                    {
                        ((Activity)this.Activity).RunOnUiThread(new Action(() =>
                        {
                            Utility.DismissProgressDialogWithOutHeader();
                            ExceptionHandler.Instance.HandleException(ex, this.Activity);
                        }));
                    }
                    catch (ConnectivityException ex)
                    {
                        ((Activity)this.Activity).RunOnUiThread(new Action(() =>
                        {
                            Utility.DismissProgressDialogWithOutHeader();
                            ExceptionHandler.Instance.HandleException(ex, this.Activity);
                        }));
                    }
                    catch (NoDataFoundException ex)
                    {
                        ((Activity)this.Activity).RunOnUiThread(new Action(() =>
                        {
                            Utility.DismissProgressDialogWithOutHeader();
                            ExceptionHandler.Instance.HandleException(ex, this.Activity);
                        }));
                    }
                    catch (Exception ex)
                    {
                        ((Activity)this.Activity).RunOnUiThread(new Action(() =>
                        {
                            // Any other failure on this worker is logged through the shared
                            // handler, and the dialog is closed.
                            ExceptionHandler.Instance.HandleException(ex, this.Activity);
                            Utility.DismissProgressDialogWithOutHeader();
                        }));
                    }
                });
            }
            #endregion
        }

    }
}
