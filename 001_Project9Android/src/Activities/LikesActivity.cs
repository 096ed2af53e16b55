/*
 * Shows who has liked an activity. LikesActivity only finishes on back or the Home item and places
 * the nested LikeActivity fragment in its container. The fragment reads an
 * Activity2PersonClientModel as JSON from the GroupsDataDetails intent extra. It requests that
 * activity's Like records through Utility.MainConnection and waits on a static response event and
 * the connection's error-or-close event. Whichever fires removes both subscriptions. A successful
 * response is reduced to people whose last record is a Like, saved to SQLite and preferences, and
 * listed; tapping a row opens that person's details.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Project9Android.Adapters;
using Project9Android.Fragments;
using Project9Android.LocalDB;
using Project9Android.Util;
using Project9Entities.Entities;
using Project9Entities.Exceptions;
using Project9Entities.Helpers;
using Project9Entities.OperationalEntities;
using PCLServiceLib;
using Newtonsoft.Json;

namespace Project9Android.Activities
{
    [Activity(Label = "LikesActivity", Theme = "@style/AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait,
        WindowSoftInputMode = Android.Views.SoftInput.AdjustPan, MainLauncher = false)]
    public class LikesActivity : BaseActivity
    {
        /// <summary>
        /// Only the toolbar Home (up) item is handled, by finishing; other items, and the fallback
        /// after a handled exception, use the base result.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                switch (item.ItemId)
                {
                    case Android.Resource.Id.Home:
                        {
                            this.Finish();
                            return true;
                        }
                    default:
                        return base.OnOptionsItemSelected(item);
                }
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
        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The whole screen lives in the nested fragment below, placed through the base
            // activity's container helper.
            SetFragmentToParentContainer(new LikeActivity());
        }

        /// <summary>
        /// Loads, reduces and lists the likes. Each of its two callbacks unsubscribes both handlers
        /// before doing anything else, so only one of them acts on a request.
        /// </summary>
        public class LikeActivity : BaseFragment
        {
            #region<Members>
            /// <summary>
            /// Row tapped last, kept so its PersonId can be passed to MemberDetailsActivity.
            /// </summary>
            Project9Entities.Entities.Analytic2Activity selectedGroup;
            /// <summary>
            /// Raw records from the latest non-empty response, before the per-person reduction.
            /// </summary>
            private List<Project9Entities.Entities.Analytic2Activity> AnalyticActivityList { get; set; }
            LikedUsersListDataAdapter adapter;
            /// <summary>
            /// Deserialized from the intent extra. Its Id selects the server data and its
            /// LikesCount is sent as the count argument; that count is later overwritten with the
            /// reduced like count.
            /// </summary>
            Activity2PersonClientModel activity2PersonClientModel;
            #endregion

            #region<overrides>
            public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
            {
                // Stays null if inflation throws, and that null is what the fragment then returns
                // as its view.
                View rootView = null;
                try
                {
                    rootView = inflater.Inflate(Resource.Layout.LikedPopup, container, false);
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error("error", ex.Message);
                }
                return rootView;
            }

            public override void OnActivityCreated(Bundle p0)
            {
                try
                {
                    base.OnActivityCreated(p0);

                    BaseActivity baseActivity = this.Activity as BaseActivity;
                    // The host must be a BaseActivity; any other host makes this a null reference
                    // that the general catch below handles, and no request is made.
                    baseActivity.SupportActionBar.SetDisplayHomeAsUpEnabled(true);

                    // A missing extra yields null, which JsonConvert rejects by throwing, so again
                    // no request is made.
                    var groupDataJson = this.Activity.Intent.GetStringExtra("GroupsDataDetails");
                    activity2PersonClientModel = JsonConvert.DeserializeObject<Activity2PersonClientModel>(groupDataJson);
                    // The stored LikesCount is passed on as the count parameter of the request.
                    GetEngagedDataFromServer(activity2PersonClientModel.LikesCount);
                }
                catch (NoDataFoundException exception)
                {
                    // Handled like the other errors, but the user is also told that no data was
                    // found.
                    ExceptionHandler.Instance.HandleException(exception, this.Activity);
                    Toast.MakeText(this.Activity, "No Data Found", ToastLength.Long).Show();
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error("ERROR::", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
            }
            #endregion

            #region<CallbackRegs>
            public void GetEngagedDataFromServerResponse(Exception serverEx, Analytic2ActivityPagination responseData, Project9Entities.Entities.Message e)
            {
                try
                {
                    // Both handlers are removed first so this response is processed once, and a
                    // later connection error or close does not toast on this screen.
                    VALSAVANSocketManager.OnGetEngagedDataByActivityResponse -= new VALSAVANSocketManager.GetEngagedDataByActivityDataCallBack(GetEngagedDataFromServerResponse);
                    Utility.MainConnection.OnErrorOrCloseResponse -= new VALSAVANSocketManager.OnErrorOrCloseCallBack(EngagedDataErrorOrCloseResponse);
                    if (serverEx != null)
                    {
                        // Rethrowing the server's exception routes it to the typed catch blocks
                        // below, and each of them picks what the user sees.
                        throw serverEx;
                    }
                    else
                    {
                        // An empty result returns without touching the database or the title; the
                        // progress dialog is dismissed and the toast shown on the UI thread.
                        if (responseData == null || responseData.analytics == null || responseData.analytics.Count == 0)
                        {
                            this.Activity.RunOnUiThread(() =>
                            {
                                Utility.DismissProgressDialogWithOutHeader();
                                Toast.MakeText(this.Activity, "response data is null || responseData.analytics count is zero || responseData.analytics.Count is zero", ToastLength.Long).Show();
                            });
                            return;
                        }
                        else
                        {
                            // The list view, title and adapter are changed on the UI thread, and
                            // the progress dialog is dismissed there too.
                            this.Activity.RunOnUiThread(() =>
                            {
                                try
                                {
                                    Utility.DismissProgressDialogWithOutHeader();
                                    AnalyticActivityList = responseData.analytics;

                                    if (AnalyticActivityList != null && AnalyticActivityList.Count > 0)
                                    {
                                        // Example: records A Like, B Like, A UnLike reduce to just
                                        // B, because A's last record is an UnLike, so the title
                                        // and LikesCount count 1, not 3.
                                        List<Analytic2Activity> remappedAnalytics =  GetMePersonWhohasRecentlyLikedIt(AnalyticActivityList);
                                        ((this.Activity as BaseActivity)).Title = (remappedAnalytics.Where(x => x.AnalyticType.ToLowerInvariant().Equals(Analytic2ActionType.Like.ToString().ToLowerInvariant())).Count()) + " " + Analytic2ActionType.Like + " Count";
                                        // LikesCount now means the number of people whose latest
                                        // record is a Like, and UpdateDB stores that value.
                                        activity2PersonClientModel.LikesCount = (long)remappedAnalytics.Count;
                                        UpdateDB(Analytic2ActionType.Like.ToString(), activity2PersonClientModel);
                                        this.Activity.Title = remappedAnalytics.Count.ToString() + " Like Count ";
                                        adapter = new LikedUsersListDataAdapter(this.Activity as BaseActivity, remappedAnalytics)
                                        {
                                        };
                                        this.Activity.FindViewById<ListView>(Resource.Id.likedListView).Adapter = adapter;
                                        // Rows map by position to the adapter's ListOfThreads in
                                        // SelectMember_Details.
                                        this.Activity.FindViewById<ListView>(Resource.Id.likedListView).ItemClick += SelectMember_Details;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // This code already runs on the UI thread; the nested post
                                    // queues the error display behind the current work.
                                    this.Activity.RunOnUiThread(() =>
                                    {
                                        ExceptionHandler.Instance.HandleException(ex, this.Activity);
                                        Utility.ShowGlobalException(this.Activity);
                                        Utility.DismissProgressDialogWithOutHeader();
                                    });
                                }
                            });
                        }
                    }
                }
                catch (BadRequestException ex)
                {
                    // Every failure branch posts its UI work to the UI thread and dismisses the
                    // progress dialog. Bad-request and connectivity failures show a toast, and the
                    // others call the matching Utility Show helper.
                    this.Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        Toast.MakeText(this.Activity, "Bad/Invalid request to server, please check all the parameters.", ToastLength.Long).Show();
                        ExceptionHandler.Instance.HandleException(ex, this.Activity);
                    });
                }
                catch (ForbiddenException ex)
                {
                    this.Activity.RunOnUiThread(() =>
                    {
                        ExceptionHandler.Instance.HandleException(ex, this.Activity);
                        Utility.ShowForbiddenException(this.Activity);
                        Utility.DismissProgressDialogWithOutHeader();

                    });
                }
                catch (TokenException ex)
                {
                    this.Activity.RunOnUiThread(() =>
                    {
                        ExceptionHandler.Instance.HandleException(ex, this.Activity);
                        Utility.ShowInvalidTokenException(this.Activity);
                        Utility.DismissProgressDialogWithOutHeader();
                    });
                }
                catch (InvalidUserException ex)
                {
                    this.Activity.RunOnUiThread(() =>
                    {
                        ExceptionHandler.Instance.HandleException(ex, this.Activity);
                        Utility.ShowInvalidUserException(this.Activity);
                        Utility.DismissProgressDialogWithOutHeader();
                    });
                }
                catch (ConnectivityException ex)
                {
                    this.Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        Toast.MakeText(this.Activity, ex.Message, ToastLength.Short).Show();
                        ExceptionHandler.Instance.HandleException(ex, this.Activity);
                    });
                }
                catch (Exception ex)
                {
                    this.Activity.RunOnUiThread(() =>
                    {
                        ExceptionHandler.Instance.HandleException(ex, this.Activity);
                        Utility.ShowGlobalException(this.Activity);
                        Utility.DismissProgressDialogWithOutHeader();
                    });
                }
            }

            /// <summary>
            /// Runs when the main connection reports an error or closes. It does not inspect the
            /// ErrorType: after removing both handlers, every case gets the same try-again toast.
            /// </summary>
            public void EngagedDataErrorOrCloseResponse(ErrorType type)
            {
                try
                {
                    VALSAVANSocketManager.OnGetEngagedDataByActivityResponse -= new VALSAVANSocketManager.GetEngagedDataByActivityDataCallBack(GetEngagedDataFromServerResponse);
                    Utility.MainConnection.OnErrorOrCloseResponse -= new VALSAVANSocketManager.OnErrorOrCloseCallBack(EngagedDataErrorOrCloseResponse);
                    this.Activity.RunOnUiThread(() =>
                    {
                        try
                        {
                            Utility.DismissProgressDialogWithOutHeader();
                            Toast.MakeText(this.Activity, "Unable to get the data. Please try again later.", ToastLength.Short).Show();
                        }
                        catch (Exception ex)
                        {
                            this.Activity.RunOnUiThread(() =>
                            {
                                ExceptionHandler.Instance.HandleException(ex, this.Activity);
                                Utility.DismissProgressDialogWithOutHeader();
                                ExceptionHandler.Instance.HandleException(ex, this.Activity);
                            });
                        }
                    });
                }
                catch (Exception ex)
                {
                    this.Activity.RunOnUiThread(() =>
                    {
                        ExceptionHandler.Instance.HandleException(ex, this.Activity);
                        Utility.DismissProgressDialogWithOutHeader();
                        ExceptionHandler.Instance.HandleException(ex, this.Activity);
                    });
                }
            }

            /// <summary>
            /// Persists a changed count. It clears F4 for like-type actions with no likes left,
            /// writes the model to SQLite for the given action type, calls ReloadEngagedData, then
            /// saves the model and the action type as JSON in user preferences. Any failure goes to
            /// the shared handler and skips the later steps.
            /// </summary>
            internal void UpdateDB(string analytics2ActionType, Activity2PersonClientModel activityPersonModel)
            {
                try
                {
                    // The action type is compared case-insensitively, so like, LIKE and Like all
                    // match, and UnLike is handled the same way.
                    if (analytics2ActionType.ToUpper().Equals(Analytic2ActionType.Like.ToString().ToUpper())
                        || analytics2ActionType.ToUpper().Equals(Analytic2ActionType.UnLike.ToString().ToUpper()))
                    {
                        // Example: if every person's last record in the response is an UnLike, the
                        // reduced list is empty, LikesCount becomes 0 and F4 is set to null. Any
                        // positive count keeps F4 as it was.
                        activityPersonModel.F4 = (activityPersonModel.LikesCount == 0 ? null : activityPersonModel.F4);
                    }
                    SQLiteDB.Instance.UpdateActivity2Person(activityPersonModel, analytics2ActionType);
                    ReloadEngagedData(activityPersonModel, analytics2ActionType);
                    Utility.SetUserPreference("AnalyticsData", JsonConvert.SerializeObject(activityPersonModel));
                    // SerializeObject on a string stores it as a JSON string literal, so Like is
                    // saved with surrounding quotes.
                    Utility.SetUserPreference("ActionType", JsonConvert.SerializeObject(analytics2ActionType));
                }
                catch (ConnectivityException ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
            }

            /// <summary>
            /// GroupBy keeps people in order of first appearance and each group's records in list
            /// order, so Last picks each person's last record as the server listed it. Only last
            /// records of type Like survive, compared case-insensitively. Null or empty input
            /// returns null, and so does any exception, such as a record with a null AnalyticType.
            /// </summary>
            internal List<Analytic2Activity> GetMePersonWhohasRecentlyLikedIt(List<Analytic2Activity> analyticList)
            {
                List<Analytic2Activity> remappedGroupByLikeCountPerPerson = null;
                try
                {
                    if (analyticList != null && analyticList.Count > 0)
                    {
                        remappedGroupByLikeCountPerPerson = analyticList
                            .GroupBy(x => x.PersonId, (key, group) => group.Last())
                        .Where(x => x.AnalyticType.ToLowerInvariant().Equals(Analytic2ActionType.Like.ToString().ToLowerInvariant()))
                                .ToList<Analytic2Activity>();
                    }
                }
                catch (ConnectivityException ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
                return remappedGroupByLikeCountPerPerson;
            }
            #endregion
            #region <ButtonClick>

            void SelectMember_Details(object sender, AdapterView.ItemClickEventArgs e)
            {
                try
                {
                    // The click position indexes the adapter's ListOfThreads, which has to line up
                    // with the rows shown.
                    this.selectedGroup = this.adapter.ListOfThreads[e.Position];
                    Intent intent = new Intent(this.Activity, typeof(MemberDetailsActivity));
                    intent.PutExtra("PersonId", this.selectedGroup.PersonId.ToString());
                    StartActivity(intent);
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
            }
            #endregion

            #region<Methods>
            /// <summary>
            /// Converts the skip count to Int32 first; a LikesCount above Int32.MaxValue throws
            /// OverflowException, caught below, and nothing is sent.
            /// </summary>
            void GetEngagedDataFromServer(long skipCount)
            {
                try
                {
                    Int32 count = Convert.ToInt32(skipCount);

                    if (activity2PersonClientModel == null)
                    {
                        Toast.MakeText(this.Activity, "there is no activityModel", ToastLength.Long).Show();
                        return;
                    }

                    // Removing before adding keeps this handler from being subscribed twice to the
                    // static response event if the method runs again.
                    VALSAVANSocketManager.OnGetEngagedDataByActivityResponse -= new VALSAVANSocketManager.GetEngagedDataByActivityDataCallBack(GetEngagedDataFromServerResponse);
                    VALSAVANSocketManager.OnGetEngagedDataByActivityResponse += new VALSAVANSocketManager.GetEngagedDataByActivityDataCallBack(GetEngagedDataFromServerResponse);
                    Utility.ShowProgressDialogWithOutHeader(this.Activity, "Loading likes data...", "");
                    // The pooled work item only posts back to the UI thread, so the request is
                    // actually sent from the UI thread after this method returns.
                    ThreadPool.QueueUserWorkItem(delegate
                    {
                        this.Activity.RunOnUiThread(() =>
                        {
                            try
                            {
                                // Asks for this activity's Like records by its Id, with the two
                                // string filters left empty and the converted count.
                                Utility.MainConnection.GetEngagedDataByActivityAsync(activity2PersonClientModel.Id.ToString(), Analytic2ActionType.Like.ToString(), string.Empty, string.Empty, count);
                            }
                            catch (Exception ex)
                            {
                                this.Activity.RunOnUiThread(() =>
                                {
                                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                                    Utility.DismissProgressDialogWithOutHeader();
                                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                                });
                            }
                        });
                    });


                    // The dialog shown above is dismissed here, right after queuing, and each
                    // callback dismisses it again.
                    Utility.DismissProgressDialogWithOutHeader();
                    // The queued request waits in the UI queue until this method finishes, so this
                    // error-or-close handler is in place before the request goes out. Removing it
                    // first again prevents a double subscription.
                    Utility.MainConnection.OnErrorOrCloseResponse -= new VALSAVANSocketManager.OnErrorOrCloseCallBack(EngagedDataErrorOrCloseResponse);
                    Utility.MainConnection.OnErrorOrCloseResponse += new VALSAVANSocketManager.OnErrorOrCloseCallBack(EngagedDataErrorOrCloseResponse);
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
            }

            #endregion
        }
    }
}
