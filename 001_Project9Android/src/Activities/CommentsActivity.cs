/*
 * Shows the comments on one activity and lets the user add one. CommentsActivity only hosts the
 * nested CommentActivity fragment and closes on Home or Back. The fragment reads the activity
 * model and any starting comment list from intent extras as JSON, asks the server for the comments
 * over the shared connection, and posts new comment text through the same connection. Each request
 * subscribes a reply handler and an error-or-close handler, using -= before += so repeated
 * requests never stack duplicates, and the handlers detach them again when they process a reply.
 * All adapter, title and dialog work is done inside RunOnUiThread.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;

using V7Toolbar = Android.Support.V7.Widget.Toolbar;
using System;
using System.Linq;
using Project9Entities.Entities;
using Android.Support.V4.View;

using Android.Graphics.Drawables;
using Android.Graphics;
using V7App = Android.Support.V7.App;
using System.Collections.Generic;
using Project9Android.Fragments;
using Project9Entities.OperationalEntities;
using Project9Entities.Helpers;
using Project9Android.Util;
using Project9Android.LocalDB;

using Android.Text;
using Newtonsoft.Json;
using Project9Android.Adapters;
using Android.Widget;
using Android.Net;
using Project9Entities.Exceptions;
using System.Net.Sockets;
using System.Threading;
using PCLServiceLib;
using Android.Support.V4.App;
using Android.Views;

namespace Project9Android.Activities
{
    /// <summary>
    /// The screen is portrait only, and AdjustPan pans the window when the keyboard opens so the
    /// focused comment box stays in view.
    /// </summary>
    [Activity(Label = "CommentsActivity", Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class CommentsActivity : BaseActivity
    {
        /// <summary>
        /// The toolbar's up arrow reports Android.Resource.Id.Home, and this handler only finishes
        /// the activity rather than navigating to a parent. Any other item, or an exception
        /// absorbed by the shared handler, falls through to the base implementation.
        /// </summary>
        public override bool OnOptionsItemSelected(Android.Views.IMenuItem item)
        {
            try
            {
                int id = item.ItemId;
                if (id == Android.Resource.Id.Home)
                {
                    Finish();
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
        /// Errors from the base back handling or from Finish go to the shared exception handler, so
        /// the activity does not crash on them.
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

        /// <summary>
        /// All screen content lives in the nested fragment, which the inherited
        /// SetFragmentToParentContainer places into this activity.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetFragmentToParentContainer(new CommentActivity());

        }

        /// <summary>
        /// The fragment holds all state for the screen: the activity being commented on, the list
        /// adapter, and the last submitted text, which the submit reply reads back when it builds
        /// the new list entry.
        /// </summary>
        public class CommentActivity : BaseFragment
        {
            #region --Private--
            /// <summary>
            /// Deserialized from the GroupsDataDetails extra. Its Id keys both server requests, and
            /// its CommentsCount is kept in step with the list before UpdateDB saves it.
            /// </summary>
            Activity2PersonClientModel activityModel;
            /// <summary>
            /// Created lazily by whichever path first has data: the intent list, the server fetch,
            /// or a successful submit. It stays null until then.
            /// </summary>
            CommentListDataAdapter adapter;
            /// <summary>
            /// Comments passed in the LikeUserDetails extra. It stays null when that extra is
            /// absent, and in that case the submit reply starts a new list.
            /// </summary>
            List<Analytic2Activity> commentList;
            /// <summary>
            /// Text of the last submitted comment. Submit_Comment sets it, and
            /// LetMeEngageWithActivityResponse copies it into Data1, so it must still hold the
            /// submitted text when the reply is handled.
            /// </summary>
            string comments;
            /// <summary>
            /// Action type string sent with each fetch. It is the same Comment value that is used
            /// when submitting.
            /// </summary>
            string analytictype = Analytic2ActionType.Comment.ToString();

            #endregion


            /// <summary>
            /// Inflates the CommentsList layout without attaching it, because the fragment
            /// framework adds the view to container itself. If inflation fails, the error is only
            /// logged and null is returned, which leaves the fragment without a view.
            /// </summary>
            public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
            {
                View view = null;
                try
                {

                    view = inflater.Inflate(Resource.Layout.CommentsList, container, false);
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error("error", ex.Message);

                }
                return view;
            }

            /// <summary>
            /// Order matters here. The activity model must be deserialized before
            /// GetEngagedDataFromServer, which uses its Id. The click handlers
            /// are attached before the fetch so the list and submit button work while the request
            /// is pending.
            /// </summary>
            public override void OnActivityCreated(Bundle p0)
            {
                try
                {
                    base.OnActivityCreated(p0);

                    // The host is cast to BaseActivity to reach SupportActionBar. The title starts
                    // at zero and is replaced once a count is known.
                    var customactionbar = (BaseActivity)Activity;
                    customactionbar.Title = "0 Comments Count";

                    customactionbar.SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                    // Deserialization must succeed here, because GetEngagedDataFromServer,
                    // PerformEngageOperation and the submit reply all read activityModel.Id.
                    string activity = Activity.Intent.GetStringExtra("GroupsDataDetails");
                    activityModel = JsonConvert.DeserializeObject<Activity2PersonClientModel>(activity);

                    string items = Activity.Intent.GetStringExtra("LikeUserDetails");

                    // Item clicks are attached even while the list is empty. SelectMember_Details
                    // reads the adapter's current list, so taps keep working after that list is
                    // replaced or extended.
                    Activity.FindViewById<ListView>(Resource.Id.Comment_Details).ItemClick += SelectMember_Details;

                    // With no LikeUserDetails extra, nothing is shown yet and the screen waits for
                    // the server fetch.
                    if (items != null)
                    {
                        commentList = JsonConvert.DeserializeObject<List<Analytic2Activity>>(items);
                        // For example, a list of 3 comments sets the title to "3 Comments Count"
                        // and binds a new adapter to the list view.
                        if (commentList != null && commentList.Count > 0)
                        {
                            customactionbar.Title = commentList.Count.ToString() + " Comments Count";
                            adapter = new CommentListDataAdapter((BaseActivity)Activity, commentList);
                            Activity.FindViewById<ListView>(Resource.Id.Comment_Details).Adapter = adapter;
                        }
                        else
                        {
                            // A null or empty deserialized list keeps the zero title and shows the
                            // no-record layout.
                            customactionbar.Title = "0 Comments Count";
                            Activity.FindViewById<RelativeLayout>(Resource.Id.comment_no_record_found).Visibility = ViewStates.Visible;
                        }
                    }
                    Activity.FindViewById<LinearLayout>(Resource.Id.Submit_Comment_Layout).Click += Submit_Comment;
                    // The fetch starts from the first comment, so no entries are skipped.
                    int skipCount = 0;
                    GetEngagedDataFromServer(skipCount);
                }
                catch (Exception ex)
                {
                    // Any setup failure, including a malformed extra, is logged and passed to the
                    // exception handler. The remaining steps in the try block are skipped, so the
                    // click handlers or the fetch may never be set up.
                    Android.Util.Log.Error("ERROR::", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            #region --WebSocketCallBackResponse--

            /// <summary>
            /// Handles the reply to the comment fetch. A non-null server exception ends the method
            /// at once. Otherwise both fetch subscriptions are removed, and the list is filled from
            /// the reply on the UI thread.
            /// </summary>
            public void GetEngagedDataFromServerResponse(Exception serverEx, Analytic2ActivityPagination responseData, Project9Entities.Entities.Message e)
            {
                try
                {
                    // This return happens before the unsubscribe lines, so both fetch handlers
                    // stay attached in this case.
                    if (serverEx != null)
                    {
                        return;
                    }

                    VALSAVANSocketManager.OnGetEngagedDataByActivityResponse -= GetEngagedDataFromServerResponse;
                    Utility.MainConnection.OnErrorOrCloseResponse -= EngagedDataErrorOrCloseResponse;

                    // A missing reply or a missing analytics list ends the handler without
                    // touching the adapter or the title.
                    if (responseData == null || responseData.analytics == null)
                    {
                        Toast.MakeText(Activity, "response data is null || responseData.analytics count is zero", ToastLength.Long);
                        return;
                    }

                    // The lambda handles its own exceptions in the catch inside it. The typed
                    // catches below only see errors raised before it is posted.
                    Activity.RunOnUiThread(() =>
                    {
                        try
                        {
                            // CommentsCount becomes the size of the returned list, replacing any
                            // count carried in the intent. For example, 5 returned entries set it
                            // to 5.
                            activityModel.CommentsCount = responseData.analytics.Count;

                            Utility.DismissProgressDialogWithOutHeader();
                            // The first data to arrive creates and binds the adapter and sets the
                            // title. If the intent list or a submit already created an adapter,
                            // the server list replaces its contents instead, and the title is left
                            // as it was.
                            if (adapter == null)
                            {
                                adapter = new CommentListDataAdapter((BaseActivity)Activity, responseData.analytics);
                                Activity.FindViewById<ListView>(Resource.Id.Comment_Details).Adapter = adapter;
                                Activity.Title = responseData.analytics.Count + " Comments Count";
                            }
                            else
                            {
                                adapter.CommentsAnalyticsList = responseData.analytics;
                                adapter.NotifyDataSetChanged();
                            }

                        }
                        catch (Exception ex)
                        {
                            Activity.RunOnUiThread(() =>
                            {
                                Utility.DismissProgressDialogWithOutHeader();
                                ExceptionHandler.Instance.HandleException(ex, Activity);
                            });
                        }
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
                catch (NoDataFoundException ex)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        ExceptionHandler.Instance.HandleException(ex, Activity);
                    });
                }
                catch (ActivityNotFoundexception ex)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        Toast.MakeText(Activity, "Unble to process your request. Please try again after sometime.", ToastLength.Long).Show();
                    });
                }
                catch (BadRequestException ex)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        ExceptionHandler.Instance.HandleException(ex, Activity);
                    });
                }
                catch (ForbiddenException ex)
                {
                    // Forbidden and token errors first show their dedicated messages through
                    // Utility, then get the same generic handling.
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.ShowForbiddenException(Activity);
                        Utility.DismissProgressDialogWithOutHeader();
                        ExceptionHandler.Instance.HandleException(ex, Activity);
                    });
                }
                catch (TokenException ex)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.ShowInvalidTokenException(Activity);
                        Utility.DismissProgressDialogWithOutHeader();
                        ExceptionHandler.Instance.HandleException(ex, Activity);
                    });
                }
                catch (Exception ex)
                {
                    // Any other exception only dismisses the dialog and is not reported.
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                    });
                }
            }
            /// <summary>
            /// Runs when the connection reports an error or closes while a comment fetch is
            /// pending. It detaches both fetch subscriptions so this fragment ignores any later
            /// reply, dismisses the dialog and tells the user the data could not be loaded. The
            /// ErrorType value is not used, so every kind gets the same message.
            /// </summary>
            public void EngagedDataErrorOrCloseResponse(ErrorType type)
            {
                try
                {
                    VALSAVANSocketManager.OnGetEngagedDataByActivityResponse -= GetEngagedDataFromServerResponse;
                    Utility.MainConnection.OnErrorOrCloseResponse -= EngagedDataErrorOrCloseResponse;

                    Activity.RunOnUiThread(() =>
                    {
                        try
                        {
                            Utility.DismissProgressDialogWithOutHeader();
                            Toast.MakeText(Activity, "Unable to get the data. Please try again later.", ToastLength.Long).Show();
                        }
                        catch (Exception ex)
                        {
                            // If dismissing or the toast fails, the fallback reports the error and
                            // calls ShowGlobalException.
                            Activity.RunOnUiThread(() =>
                            {
                                ExceptionHandler.Instance.HandleException(ex, Activity);
                                Utility.ShowGlobalException(Activity);
                                Utility.DismissProgressDialogWithOutHeader();
                            });
                        }

                    });
                }
                catch (Exception ex)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        ExceptionHandler.Instance.HandleException(ex, Activity);
                        Utility.ShowGlobalException(Activity);
                        Utility.DismissProgressDialogWithOutHeader();
                    });
                }
            }
            /// <summary>
            /// Counterpart of EngagedDataErrorOrCloseResponse for a pending comment submit. It
            /// removes the submit subscriptions, dismisses the Processing dialog shown by
            /// PerformEngageOperation and reports that the data could not be set. Submit_Comment
            /// has already cleared the input box, so the user must type the comment again.
            /// </summary>
            public void LetMeEngagedDataErrorOrCloseResponse(ErrorType type)
            {
                try
                {
                    VALSAVANSocketManager.OnLetMeEngageWithActivityResponse -= LetMeEngageWithActivityResponse;
                    Utility.MainConnection.OnErrorOrCloseResponse -= LetMeEngagedDataErrorOrCloseResponse;

                    Activity.RunOnUiThread(() =>
                    {
                        try
                        {

                            Utility.DismissProgressDialogWithOutHeader();
                            Toast.MakeText(Activity, "Unable to set the data. Please try again later.", ToastLength.Long).Show();
                        }
                        catch (Exception ex)
                        {
                            Activity.RunOnUiThread(() =>
                            {
                                ExceptionHandler.Instance.HandleException(ex, Activity);
                                Utility.ShowGlobalException(Activity);
                                Utility.DismissProgressDialogWithOutHeader();
                            });
                        }

                    });
                }
                catch (Exception ex)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        ExceptionHandler.Instance.HandleException(ex, Activity);
                        Utility.ShowGlobalException(Activity);
                        Utility.DismissProgressDialogWithOutHeader();
                    });
                }
            }

            /// <summary>
            /// To receive comment action response from server.
            /// </summary>
            /// <param name="serverEx">Server ex.</param>
            /// <param name="activityID">Activity identifiers.</param>
            /// <param name="activityType">Activity type.</param>
            /// <param name="e">E.</param>
            public void LetMeEngageWithActivityResponse(Exception serverEx, string[] activityID, string activityType, Project9Entities.Entities.Message e)
            {
                // Declared outside the lambdas so the UI callback can fill it from the first
                // returned id.
                string activity2PersonID = string.Empty;
                try
                {
                    // Both submit subscriptions are removed before anything else, so an
                    // error-or-close event after this reply does not also run
                    // LetMeEngagedDataErrorOrCloseResponse.
                    VALSAVANSocketManager.OnLetMeEngageWithActivityResponse -= LetMeEngageWithActivityResponse;
                    Utility.MainConnection.OnErrorOrCloseResponse -= LetMeEngagedDataErrorOrCloseResponse;
                    if (serverEx != null)
                    {
                        // Rethrowing sends a server error to the outer catch, which reports it
                        // through ShowGlobalException on the UI thread. The typed catches inside
                        // the lambda are not reached for it.
                        throw serverEx;
                    }

                    // The pool thread does nothing except post back to the UI thread, where all
                    // list and adapter updates happen.
                    ThreadPool.QueueUserWorkItem(f =>
                    {
                        try
                        {

                            Activity.RunOnUiThread(() =>
                            {

                                try
                                {
                                    Utility.DismissProgressDialogWithOutHeader();

                                    // Only the first returned id is checked. An empty array, a
                                    // blank first id or a missing type each stop with a toast and
                                    // add nothing to the list.
                                    if (activityID == null || activityID.Count() <= 0)
                                    {
                                        Toast.MakeText(Activity, "no activity found", ToastLength.Long).Show();
                                        return;
                                    }

                                    activity2PersonID = activityID[0];
                                    if (string.IsNullOrEmpty(activity2PersonID))
                                    {
                                        Toast.MakeText(Activity, "Activity Id is null.", ToastLength.Long).Show();
                                        return;
                                    }

                                    if (string.IsNullOrEmpty(activityType))
                                    {
                                        Toast.MakeText(Activity, "no activity Type", ToastLength.Long).Show();
                                        return;
                                    }

                                    Utility.DismissProgressDialogWithOutHeader();
                                    Analytic2ActivityPagination activity = new Analytic2ActivityPagination();
                                    // The new entry is built locally from the reply type, the
                                    // stored user preferences and the comments field, not fetched
                                    // back from the server. For example, submitting "Nice" adds an
                                    // entry with Data1 "Nice", the stored user id and name, and
                                    // the device's local time. If the UserUniqueId preference is
                                    // not a valid GUID, the Guid constructor throws and the
                                    // general catch below reports it.
                                    Analytic2Activity analyticData =
                                        new Analytic2Activity
                                        {
                                            ActivityId = activityModel.Id,
                                            AnalyticType = activityType,
                                            PersonId = new Guid(Utility.GetUserPreference("UserUniqueId")),
                                            PersonName = Utility.GetUserPreference("UserName"),
                                            CreatedDateTime = DateTime.Now,
                                            CreatedByPersonId = Guid.Parse(Utility.GetUserPreference("UserUniqueId")),
                                            Data1 = comments
                                        };
                                    // Data1 is non-null whenever Submit_Comment passed its empty
                                    // check, so each accepted submit raises the count by one; for
                                    // example, 4 becomes 5.
                                    if (analyticData.Data1 != null)
                                    {
                                        activityModel.CommentsCount = activityModel.CommentsCount + 1;
                                    }

                                    activity.analytics = new List<Analytic2Activity>() { analyticData };
                                    // Without an intent list, commentList starts as a new list
                                    // holding only this entry, and that list backs the adapter if
                                    // one has to be created below.
                                    if (commentList == null)
                                    {
                                        commentList = new List<Analytic2Activity>();
                                        commentList.Add(analyticData);
                                    }

                                    // A new adapter is bound to commentList. An existing adapter
                                    // gets the entry appended to its own list and is redrawn, so
                                    // the new comment appears at the end.
                                    if (adapter == null)
                                    {
                                        adapter = new CommentListDataAdapter((BaseActivity)Activity, commentList);
                                        Activity.FindViewById<ListView>(Resource.Id.Comment_Details).Adapter = adapter;
                                    }
                                    else
                                    {
                                        adapter.CommentsAnalyticsList.Add(analyticData);
                                        adapter.NotifyDataSetChanged();
                                    }

                                    // Persists the updated model and count once the list shows the
                                    // new entry.
                                    UpdateDB(Analytic2ActionType.Comment.ToString(), activityModel);

                                }
                                catch (BadRequestException ex)
                                {
                                    Activity.RunOnUiThread(() =>
                                    {
                                        Utility.DismissProgressDialogWithOutHeader();
                                        Toast.MakeText(Activity, "Bad/Invalid request to server, please check all the parameters.", ToastLength.Long).Show();
                                        ExceptionHandler.Instance.HandleException(ex, Activity);
                                    });
                                }
                                catch (ActivityNotFoundexception ex)
                                {
                                    Activity.RunOnUiThread(() =>
                                    {
                                        Utility.DismissProgressDialogWithOutHeader();
                                        Toast.MakeText(Activity, "Unble to process your request. Please try again after sometime.", ToastLength.Long).Show();
                                    });
                                }
                                catch (ForbiddenException ex)
                                {
                                    Activity.RunOnUiThread(() =>
                                    {
                                        Utility.ShowForbiddenException(Activity);
                                        Utility.DismissProgressDialogWithOutHeader();
                                        ExceptionHandler.Instance.HandleException(ex, Activity);
                                    });
                                }
                                catch (TokenException ex)
                                {
                                    Activity.RunOnUiThread(() =>
                                    {
                                        Utility.ShowInvalidTokenException(Activity);
                                        Utility.DismissProgressDialogWithOutHeader();
                                        ExceptionHandler.Instance.HandleException(ex, Activity);
                                    });
                                }
                                catch (Exception ex)
                                {
                                    Activity.RunOnUiThread(() =>
                                    {
                                        ExceptionHandler.Instance.HandleException(ex, Activity);
                                        Utility.ShowGlobalException(Activity);
                                        Utility.DismissProgressDialogWithOutHeader();
                                    });
                                }
                            });
                        }
                        catch (Exception ex)
                        {
                            // Catches failures while posting from the pool thread to the UI
                            // thread. Errors on the UI side are handled by the catches inside the
                            // lambda.
                            ExceptionHandler.Instance.HandleException(ex, Activity);
                        }

                    });
                }
                catch (Exception ex)
                {

                    Activity.RunOnUiThread(() =>
                    {
                        ExceptionHandler.Instance.HandleException(ex, Activity);
                        Utility.DismissProgressDialogWithOutHeader();
                        Utility.ShowGlobalException(Activity);
                    });

                }
            }


            /// <summary>
            /// Saves the changed model to the local SQLite store, calls ReloadEngagedData with the
            /// same model and type, then stores both as JSON in user preferences under
            /// AnalyticsData and ActionType. The type string is serialized as well, so it is saved
            /// with JSON quotes. If any step fails, the steps after it are skipped.
            /// </summary>
            internal void UpdateDB(string analytics2ActionType, Activity2PersonClientModel activityPersonModel)
            {
                try
                {
                    SQLiteDB.Instance.UpdateActivity2Person(activityPersonModel, analytics2ActionType);
                    ReloadEngagedData(activityPersonModel, analytics2ActionType);
                    Utility.SetUserPreference("AnalyticsData", JsonConvert.SerializeObject(activityPersonModel));
                    Utility.SetUserPreference("ActionType", JsonConvert.SerializeObject(analytics2ActionType));

                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }


            #endregion



            #region -- Private --


            /// <summary>
            /// Reads the input into the comments field, which the reply handler later copies into
            /// the new entry. Empty input only shows a toast, but whitespace-only text passes the
            /// check. Otherwise the box is cleared before sending, so the text is not restored if
            /// the send fails.
            /// </summary>
            private void Submit_Comment(object sender, EventArgs e)
            {
                try
                {
                    comments = Activity.FindViewById<EditText>(Resource.Id.add_comments).Text;

                    if (string.IsNullOrEmpty(comments))
                    {
                        Toast.MakeText(Activity, "please provide comments", ToastLength.Long).Show();
                        return;
                    }

                    Activity.FindViewById<EditText>(Resource.Id.add_comments).Text = string.Empty;
                    PerformEngageOperation(Analytic2ActionType.Comment.ToString(), comments);
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error("ERROR::", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// Requests the activity's comments starting at skipCount. The -= before += keeps one
            /// subscription even when this runs again. The request is posted from a pool thread
            /// back to the UI thread, and OnActivityCreated calls this method on that thread, so
            /// the error-or-close subscription below is in place before the posted request runs.
            /// </summary>
            private void GetEngagedDataFromServer(int skipCount)
            {
                try
                {

                    // Without a model there is no Id to request, so nothing is subscribed or sent.
                    if (activityModel == null)
                    {
                        Toast.MakeText(Activity, "there is no activityModel", ToastLength.Long).Show();
                        return;
                    }

                    VALSAVANSocketManager.OnGetEngagedDataByActivityResponse -= GetEngagedDataFromServerResponse;
                    VALSAVANSocketManager.OnGetEngagedDataByActivityResponse += GetEngagedDataFromServerResponse;
                    ThreadPool.QueueUserWorkItem(state =>
                    {
                        Activity.RunOnUiThread(() =>
                        {
                            try
                            {
                                Utility.MainConnection.GetEngagedDataByActivityAsync(activityModel.Id.ToString(), analytictype, string.Empty, string.Empty, skipCount);
                            }
                            catch (Exception ex)
                            {
                                Activity.RunOnUiThread(() =>
                                {
                                    ExceptionHandler.Instance.HandleException(ex, Activity);
                                    Utility.ShowGlobalException(Activity);
                                    Utility.DismissProgressDialogWithOutHeader();
                                });
                            }

                        });

                    });

                    Utility.MainConnection.OnErrorOrCloseResponse -= EngagedDataErrorOrCloseResponse;
                    Utility.MainConnection.OnErrorOrCloseResponse += EngagedDataErrorOrCloseResponse;
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error("ERROR::", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// Shows a Processing dialog, for example "Processing comment " for the Comment type,
            /// then subscribes the reply handler, sends the request for this single activity id and
            /// subscribes the error-or-close handler. The dialog stays up until
            /// LetMeEngageWithActivityResponse or LetMeEngagedDataErrorOrCloseResponse dismisses
            /// it.
            /// </summary>
            private void PerformEngageOperation(string analytics2ActionType, string remarks)
            {
                try
                {
                    Utility.ShowProgressDialogWithOutHeader(Activity, "Processing " + analytics2ActionType.ToLower() + " ", "");

                    VALSAVANSocketManager.OnLetMeEngageWithActivityResponse -= LetMeEngageWithActivityResponse;
                    VALSAVANSocketManager.OnLetMeEngageWithActivityResponse += LetMeEngageWithActivityResponse;

                    // A null activityModel throws here, and the catch below reports it after the
                    // reply handler has already been subscribed.
                    Utility.MainConnection.LetMeEngageWithActivityAsync(new string[] { activityModel.Id.ToString() }, analytics2ActionType, remarks);

                    Utility.MainConnection.OnErrorOrCloseResponse -= LetMeEngagedDataErrorOrCloseResponse;
                    Utility.MainConnection.OnErrorOrCloseResponse += LetMeEngagedDataErrorOrCloseResponse;
                }

                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// Opens MemberDetailsActivity for the commenter in the tapped row, passing their
            /// PersonId as a string extra. The row is looked up in the adapter's current list, so
            /// it matches what is displayed even after a refresh. If no adapter exists yet, the
            /// lookup throws and the catch passes the error to the exception handler.
            /// </summary>
            void SelectMember_Details(object sender, AdapterView.ItemClickEventArgs e)
            {
                try
                {

                    var Pos = adapter.CommentsAnalyticsList[e.Position];
                    Android.Content.Intent mainIntent = new Android.Content.Intent(Activity, typeof(MemberDetailsActivity));
                    mainIntent.PutExtra("PersonId", Pos.PersonId.ToString());
                    StartActivity(mainIntent);

                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }


            #endregion
        }

    }
}
