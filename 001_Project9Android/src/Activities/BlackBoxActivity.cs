/*
 * Shows the locally stored log entries (errors, comments, warnings) in a list, newest first. The
 * user can filter them by type, open one in a details screen, clear them all or send them to the
 * server. BlackBoxActivity only hosts the nested BlackBoxMainActivity fragment and closes on the
 * up arrow or back. The fragment loads logs from SQLiteDB.Instance in OnActivityCreated. It keeps
 * the raw list in logs for syncing and a newest-first copy in filterErrorsList for filtering and
 * for the empty checks. Syncing runs on a pool thread and subscribes reply handlers to the socket
 * manager and connection events; the reply and failure paths dismiss the progress dialog on the UI
 * thread.
 */
#region NameSpaces

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Support.V4.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;

using Newtonsoft.Json;
using PCLServiceLib;
using Project9Android.Adapters;
using Project9Android.Fragments;
using Project9Android.LocalDB;
using Project9Android.Models;
using Project9Android.Util;
using Project9Entities.Entities;
using Project9Entities.Exceptions;

#endregion

namespace Project9Android.Activities
{
    #region BlackBoxActivity Class

    /// <summary>
    /// Fixed to portrait, and the window is not resized or panned when the soft keyboard opens.
    /// </summary>
    [Activity(Label = "BlackBoxActivity", Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustNothing)]
    public class BlackBoxActivity : BaseActivity
    {
        #region Base Activity Events

        /// <summary>
        /// Handles the action bar up arrow, which OnActivityCreated turns on with
        /// SetDisplayHomeAsUpEnabled.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                switch (item.ItemId)
                {
                    // The up arrow closes this activity and reports the item as handled, so the
                    // base class does not process it again.
                    case global::Android.Resource.Id.Home:
                        Finish();
                        return true;;
                }
                // Any other item is left to the base implementation.
                return base.OnOptionsItemSelected(item);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this);
            }
            // Reached only after an exception was reported, so the item still gets the default
            // handling.
            return base.OnOptionsItemSelected(item);
        }

        public override void OnBackPressed()
        {
            try
            {
                // The base call runs first and Finish follows it, so the activity is closed even
                // when the base call does not close it.
                base.OnBackPressed();
                this.Finish();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Creates a new fragment and passes it to the base class helper to fill the parent
        /// container; the fragment builds the whole screen itself.
        /// </summary>
        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetFragmentToParentContainer(new BlackBoxMainActivity());
        }

        #endregion

        #region BlackBox Main Fragment

        /// <summary>
        /// Fragment that holds all the screen logic. Its fields are filled in OnActivityCreated and
        /// later replaced by the clear, filter and sync handlers.
        /// </summary>
        public class BlackBoxMainActivity : BaseFragment
        {
            #region Private Variables

            /// <summary>
            /// Feeds the list view. It is created in OnActivityCreated only when logs exist, or
            /// later in FilterWallDataBasedOnSelection_Click if it is still null.
            /// </summary>
            private BlackBoxDataAdapter blackBoxDataAdapter;

            /// <summary>
            /// Newest-first copy of all logs. The filter dialog counts and filtering read it, and
            /// the clear and filter buttons check it for emptiness.
            /// </summary>
            private List<BlackBoxModel> filterErrorsList = new List<BlackBoxModel>();

            /// <summary>
            /// Rebuilt each time the filter dialog opens; the selection handler reads it to map a
            /// tapped position back to its option.
            /// </summary>
            private FilterDialogDataAdapter filterDialogDataAdapter;

            /// <summary>
            /// Kept in a field so the selection handler can dismiss the dialog after applying a
            /// filter.
            /// </summary>
            private Dialog wallFilterDialog;

            /// <summary>
            /// Log list in the order the database returned it. Only the sync handler reads it, and
            /// the clear handler resets it.
            /// </summary>
            private List<BlackBoxModel> logs;

            #endregion

            #region Base Fragment Events

            /// <summary>
            /// Inflates the fragment layout without attaching it to the container, which is how the
            /// fragment framework expects it. If inflation fails, the error is logged and null is
            /// returned.
            /// </summary>
            public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
            {
                View blackBoxMainView = null;
                try
                {
                    blackBoxMainView = inflater.Inflate(Resource.Layout.blackbox_main, container, false);
                }
                catch (Exception ex)
                {
                    Log.Error("error", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
                return blackBoxMainView;
            }

            /// <summary>
            /// Builds the four rows of the filter dialog: one each for ERROR, COMMENT and WARNING
            /// with the count of matching logs, plus "Date Time" with the total count. For example,
            /// 10 logs with 3 errors, 2 comments and 5 warnings give counts 3, 2, 5 and 10.
            /// </summary>
            public List<MenuItem> GetFilterOptionList()
            {
                List<MenuItem> itemList = new List<MenuItem>();

                // With nothing loaded, the dialog gets no rows at all instead of four rows with
                // zero counts.
                if (this.filterErrorsList == null || this.filterErrorsList.Count <= 0)
                    return new List<MenuItem>();

                // Matching compares the stored LogType string with the enum name, so the stored
                // text must match the enum member name exactly.
                List<BlackBoxModel> errorsLogList = this.filterErrorsList.Where(m => m.LogType.Equals(LogType.ERROR.ToString())).ToList();

                List<BlackBoxModel> blackBoxCommentsList = this.filterErrorsList.Where(m => m.LogType.Equals(LogType.COMMENT.ToString())).ToList();

                List<BlackBoxModel> blackBoxWarrningsList = this.filterErrorsList.Where(m => m.LogType.Equals(LogType.WARNING.ToString())).ToList();

                try
                {
                    // The device size class picks the row font size further down: 18 on a phone,
                    // 21 on a 7-inch tablet, 14 on a small phone and 24 on anything else.
                    Screens deviceType = Utility.DeviceType(this.Activity);

                    Color blackColor = Color.ParseColor("#000000");

                    Color slidingColor = Color.ParseColor("#D9195A");

                    // Only the ERROR row starts with the highlight colors. FilterWallData_Click
                    // resets all rows and highlights the saved choice instead.
                    itemList.Add(new MenuItem
                    {
                        Color = Color.White,
                        TextColor = blackColor,
                        Title = LogType.ERROR.ToString(),
                        TotalCount = errorsLogList.Count,
                        SlideIndicator = slidingColor,
                        SelectBackGroundIndicator = Color.ParseColor("#fef7f8"),
                        ImageUrl = Resource.Drawable.error,
                        FontWeight = TypefaceStyle.Normal,
                        FontSize = ((deviceType == Screens.PHONE) ? 18 : (deviceType == Screens.TABLET7INCH) ? 21 : (deviceType == Screens.SMALL_PHONE) ? 14 : 24)
                    });

                    itemList.Add(new MenuItem
                    {
                        Color = Color.White,
                        TextColor = blackColor,
                        TotalCount = blackBoxCommentsList.Count,
                        Title = LogType.COMMENT.ToString(),
                        SlideIndicator = Color.White,
                        SelectBackGroundIndicator = Color.White,
                        ImageUrl = Resource.Drawable.comments,
                        FontWeight = TypefaceStyle.Normal,
                        FontSize = ((deviceType == Screens.PHONE) ? 18 : (deviceType == Screens.TABLET7INCH) ? 21 : (deviceType == Screens.SMALL_PHONE) ? 14 : 24)
                    });
                    
                    itemList.Add(new MenuItem
                    {
                        Color = Color.White,
                        TextColor = blackColor,
                        Title = LogType.WARNING.ToString(),
                        TotalCount = blackBoxWarrningsList.Count,
                        SlideIndicator = Color.White,
                        SelectBackGroundIndicator = Color.White,
                        ImageUrl = Resource.Drawable.warnning,
                        FontWeight = TypefaceStyle.Normal,
                        FontSize = ((deviceType == Screens.PHONE) ? 18 : (deviceType == Screens.TABLET7INCH) ? 21 : (deviceType == Screens.SMALL_PHONE) ? 14 : 24)
                    });

                    // The title "Date Time" upper-cases to the "DATE TIME" case in
                    // SortUserDateModelList, which returns all logs newest first.
                    itemList.Add(new MenuItem
                    {
                        Color = Color.White,
                        TextColor = blackColor,
                        Title = "Date Time",
                        TotalCount = filterErrorsList.Count,
                        SlideIndicator = Color.White,
                        SelectBackGroundIndicator = Color.White,
                        ImageUrl = Resource.Drawable.date_time,
                        FontWeight = TypefaceStyle.Normal,
                        FontSize = ((deviceType == Screens.PHONE) ? 18 : (deviceType == Screens.TABLET7INCH) ? 21 : (deviceType == Screens.SMALL_PHONE) ? 14 : 24)
                    });
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
                return itemList;
            }

            /// <summary>
            /// Sets up the toolbar icons and their click handlers, then loads the logs and binds
            /// them to the list or shows the empty layout.
            /// </summary>
            public override void OnActivityCreated(Android.OS.Bundle p0)
            {
                try
                {
                    base.OnActivityCreated(p0);

                    BaseActivity baseActivity = Activity as BaseActivity;

                    baseActivity.Title = "BlackBox View";
                    // Turning on the up arrow is what produces the Home item handled in
                    // OnOptionsItemSelected.
                    baseActivity.SupportActionBar.SetDisplayHomeAsUpEnabled(true);

                    // This image view shows the clear-log icon and is wired to
                    // ClearAllLoggerInfo_Click below.
                    Activity.FindViewById<ImageView>(Resource.Id.blackbox_back_arrow_icon).SetImageResource(Resource.Drawable.clear_log);
                    Activity.FindViewById<ImageView>(Resource.Id.blackbox_back_arrow_icon).Visibility = ViewStates.Visible;
                    Activity.FindViewById<ImageView>(Resource.Id.blackbox_back_arrow_icon).SetColorFilter(Color.ParseColor("#ffffff"));

                    Activity.FindViewById<ImageView>(Resource.Id.blackbox_filter_options_imageview).Visibility = ViewStates.Visible;
                    Activity.FindViewById<ImageView>(Resource.Id.blackbox_filter_options_imageview).SetImageResource(Resource.Drawable.filter_logs);

                    Activity.FindViewById<ImageView>(Resource.Id.blackbox_back_arrow_icon).Click += ClearAllLoggerInfo_Click;

                    // The filter icon opens the filter dialog;
                    // FilterWallDataBasedOnSelection_Click later swaps its image to show whether a
                    // filter is active.
                    Activity.FindViewById<ImageView>(Resource.Id.blackbox_filter_options_imageview).Click += FilterWallData_Click;

                    Activity.FindViewById<ImageView>(Resource.Id.blackbox_filter_options_imageview).SetColorFilter(Color.ParseColor("#ffffff"));

                    Activity.FindViewById<ImageView>(Resource.Id.blackbox_sync_to_server_imageview).Visibility = ViewStates.Visible;
                    Activity.FindViewById<ImageView>(Resource.Id.blackbox_sync_to_server_imageview).Tag = "video";
                    Activity.FindViewById<ImageView>(Resource.Id.blackbox_sync_to_server_imageview).SetImageResource(Resource.Drawable.sync_icon);
                    Activity.FindViewById<ImageView>(Resource.Id.blackbox_sync_to_server_imageview).SetColorFilter(Color.ParseColor("#ffffff"));
                    // The sync icon starts SyncDataToServer_Click, which uploads the logs.
                    Activity.FindViewById<ImageView>(Resource.Id.blackbox_sync_to_server_imageview).Click += SyncDataToServer_Click;

                    // Both names get the same database result: logs keeps it as returned for
                    // syncing, while loggerList is sorted and displayed below.
                    List<BlackBoxModel> loggerList = logs = SQLiteDB.Instance.GetAllLogs();

                    if (loggerList != null && loggerList.Count > 0)
                    {
                        // OrderByDescending builds a new list, so filterErrorsList and the adapter
                        // share the sorted copy while logs keeps the database order.
                        filterErrorsList = loggerList = loggerList.OrderByDescending(m => m.CreatedDateTime).ToList();

                        blackBoxDataAdapter = new BlackBoxDataAdapter(Activity, loggerList);
                        Activity.FindViewById<ListView>(Resource.Id.blackbox_view_listview).Adapter = blackBoxDataAdapter;
                        // Item taps open the details screen for the tapped position in the
                        // adapter's current list.
                        Activity.FindViewById<ListView>(Resource.Id.blackbox_view_listview).ItemClick += ShowFullDetails_BlackBoxItem;
                    }
                    else
                    {
                        // With no logs the adapter stays null and the empty layout is shown; the
                        // clear and filter buttons then stop early because filterErrorsList is
                        // empty.
                        Activity.FindViewById<RelativeLayout>(Resource.Id.blackbox_norecords_layout).Visibility = ViewStates.Visible;
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("ERROR::", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            #endregion

            #region Events

            /// <summary>
            /// Handles the server reply to StoreExceptionAsync. Both handlers are detached first,
            /// so one sync attempt is handled once and a later tap can subscribe again.
            /// </summary>
            public void StoreExceptionResponse(Exception serverEx, bool responseData, System.Collections.Generic.List<Project9Entities.Entities.BlackBoxModel> e)
            {
                try
                {
                    VALSAVANSocketManager.OnStoreExceptionResponse -= StoreExceptionResponse;
                    Utility.MainConnection.OnErrorOrCloseResponse -= StoreExceptionErrorOrCloseResponse;

                    // Rethrowing a server error sends it to the typed catch blocks below, each of
                    // which shows its own message and dismisses the progress dialog.
                    if (serverEx != null)
                        throw serverEx;

                    // All view and toast work is posted to the UI thread.
                    Activity.RunOnUiThread(() =>
                    {
                        try
                        {
                            Utility.DismissProgressDialogWithOutHeader();
                            // When responseData is false the dialog is only dismissed, and the
                            // stored logs and the sync time are left as they were.
                            if (responseData)
                            {
                                //To update the logs in device as completed
                                SQLiteDB.Instance.UpdateLogsStatus();
                                //To clear the logs from device after completion
                                SQLiteDB.Instance.ClearLogsFromDate(DateTime.Now);
                                // The time of this successful sync is saved as a string under
                                // "LastExceptionSyncTime".
                                Utility.SetUserPreferences("LastExceptionSyncTime", DateTime.Now.ToString());
                                Toast.MakeText(Activity, "Synced successfully..", ToastLength.Long).Show();
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure while handling the reply is reported through the global
                            // error message.
                            Activity.RunOnUiThread(() =>
                            {
                                Utility.DismissProgressDialogWithOutHeader();
                                Utility.ShowGlobalException(Activity);
                                ExceptionHandler.Instance.HandleException(ex, Activity);
                            });
                        }
                    });
                }
                catch (ForbiddenException forbEx)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.ShowForbiddenException(Activity);
                        Utility.DismissProgressDialogWithOutHeader();
                        ExceptionHandler.Instance.HandleException(forbEx, Activity);
                    });
                }
                catch (TokenException tocEx)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.ShowInvalidTokenException(Activity);
                        Utility.DismissProgressDialogWithOutHeader();
                        ExceptionHandler.Instance.HandleException(tocEx, Activity);
                    });
                }
                catch (InternalCommunicationException icex)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        ExceptionHandler.Instance.HandleException(icex, Activity);
                    });
                }
                catch (ConnectivityException cex)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        ExceptionHandler.Instance.HandleException(cex, Activity);
                    });
                }
                catch (NoDataFoundException ndfex)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        ExceptionHandler.Instance.HandleException(ndfex, Activity);
                        Utility.DismissProgressDialogWithOutHeader();
                    });
                }
                catch (BadRequestException badreqex)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        Toast.MakeText(Activity, "Bad/Invalid request to server, please check all the parameters.", ToastLength.Long).Show();
                        ExceptionHandler.Instance.HandleException(badreqex, Activity);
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
            /// Called when the connection reports an error or closes during a sync. It detaches
            /// both sync handlers, dismisses the dialog and shows a retry message.
            /// </summary>
            public void StoreExceptionErrorOrCloseResponse(ErrorType type)
            {
                try
                {
                    VALSAVANSocketManager.OnStoreExceptionResponse -= StoreExceptionResponse;
                    Utility.MainConnection.OnErrorOrCloseResponse -= StoreExceptionErrorOrCloseResponse;

                    Activity.RunOnUiThread(() =>
                    {
                        try
                        {
                            Utility.DismissProgressDialogWithOutHeader();
                            Toast.MakeText(Activity, "Something went wrong unable to get the wall data. Please try again later.", ToastLength.Long).Show();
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
            /// Asks for confirmation, then deletes every log from the database and resets the
            /// screen to the empty state.
            /// </summary>
            private void ClearAllLoggerInfo_Click(object sender, EventArgs e)
            {
                try
                {
                    // A non-empty filterErrorsList is only ever set together with the adapter in
                    // OnActivityCreated, so this check also keeps the adapter non-null for the OK
                    // branch below.
                    if (this.filterErrorsList == null || this.filterErrorsList.Count <= 0)
                    {
                        Toast.MakeText(Activity, "No data to clear", ToastLength.Long).Show();
                        return;
                    }

                    // The confirmation dialog is created here; its Click handler below receives
                    // the chosen AlertResult as the sender.
                    Alert confirmDialog = new Alert(Activity, AlertType.ERROR, string.Empty, "Are you sure you want to clear all loggers data?", "ok", "cancel", true);

                    confirmDialog.Click += delegate (object o, EventArgs e1)
                    {
                        try
                        {
                            // The dialog passes the button result as the sender, so it is cast
                            // back to AlertResult.
                            AlertResult result = (AlertResult)o;

                            if (result == AlertResult.OK)
                            {
                                Utility.VibrateMe(Activity);
                                confirmDialog.Dismiss();
                                // The database is cleared first; the lists then get empty
                                // collections so the UI, the filter and the sync match the
                                // emptied store.
                                SQLiteDB.Instance.ClearAllLogs();
                                Activity.FindViewById<RelativeLayout>(Resource.Id.blackbox_norecords_layout).Visibility = ViewStates.Visible;
                                Activity.FindViewById<ListView>(Resource.Id.blackbox_view_listview).Visibility = ViewStates.Gone;

                                // Replaces whatever empty-state text a previous filter may have
                                // left.
                                Activity.FindViewById<TextView>(Resource.Id.blacbox_norecords_text).Text = "all logger data will be shown here";

                                // The adapter's list is replaced rather than cleared, so the old
                                // list objects are left as they were; NotifyDataSetChanged then
                                // redraws the now empty list.
                                blackBoxDataAdapter.ErrorsOrWarnnigsList = new List<BlackBoxModel>();
                                filterErrorsList = new List<BlackBoxModel>();
                                logs = new List<BlackBoxModel>();
                                blackBoxDataAdapter.NotifyDataSetChanged();
                            }
                            else
                            {
                                confirmDialog.Dismiss();
                            }
                        }
                        catch (Exception ex)
                        {
                            Log.Error("YUVA KERATALU", ex.Message);
                            ExceptionHandler.Instance.HandleException(ex, Activity);
                        }
                    };
                }
                catch (Exception exception)
                {
                    Log.Error("ERROR::", exception.Message);
                    ExceptionHandler.Instance.HandleException(exception, Activity);
                }
            }

            /// <summary>
            /// Uploads the logs to the server through Utility.MainConnection. The reply arrives
            /// through the StoreExceptionResponse event handler, or
            /// StoreExceptionErrorOrCloseResponse if the connection fails.
            /// </summary>
            private void SyncDataToServer_Click(object sender, EventArgs e)
            {
                try
                {
                    // The progress dialog is shown on the UI thread before the background work
                    // starts; the empty check, the failures below and the reply handlers dismiss
                    // it.
                    Utility.ShowProgressDialogWithOutHeader(Activity, "Syncing..", "");

                    // The pending check and the send run on a thread-pool thread; every UI change
                    // from there is posted back with RunOnUiThread.
                    ThreadPool.QueueUserWorkItem((f) =>
                    {
                        try
                        {
                            var temp = new List<BlackBoxModel>();
                            // A log counts as pending when its SyncStatus string is not the
                            // COMPLETE name. For example, 5 logs with 2 complete give 3 pending.
                            temp.AddRange(logs.Where(m => m.SyncStatus != SyncStatus.COMPLETE.ToString()).ToList());

                            // The empty check is repeated inside this posted action so the toast
                            // and the dismissal happen on the UI thread.
                            Activity.RunOnUiThread(() =>
                            {
                                if (temp.Count <= 0)
                                {
                                    Utility.DismissProgressDialogWithOutHeader();
                                    Toast.MakeText(Activity, "There is no pending items sync.", ToastLength.Long).Show();
                                    return;
                                }
                            });
                            // The return above only leaves the posted action; this one stops the
                            // send when nothing is pending.
                            if (temp.Count <= 0)
                                return;
                            // Detaching before attaching keeps exactly one subscription even if
                            // the sync button is tapped several times.
                            VALSAVANSocketManager.OnStoreExceptionResponse -= StoreExceptionResponse;
                            VALSAVANSocketManager.OnStoreExceptionResponse += StoreExceptionResponse;

                            Utility.MainConnection.OnErrorOrCloseResponse -= StoreExceptionErrorOrCloseResponse;
                            Utility.MainConnection.OnErrorOrCloseResponse += StoreExceptionErrorOrCloseResponse;

                            // The logs field is passed here; temp serves only for the pending
                            // check above.
                            Utility.MainConnection.StoreExceptionAsync(logs);

                            // The error-or-close handler is detached again as soon as
                            // StoreExceptionAsync returns, while StoreExceptionResponse stays
                            // attached until it runs.
                            Utility.MainConnection.OnErrorOrCloseResponse -= StoreExceptionErrorOrCloseResponse;
                        }
                        catch (BadRequestException badreqex)
                        {
                            Activity.RunOnUiThread(() =>
                            {
                                Utility.DismissProgressDialogWithOutHeader();
                                Toast.MakeText(Activity, "Bad/Invalid request to server, please check all the parameters.", ToastLength.Long).Show();
                                ExceptionHandler.Instance.HandleException(badreqex, Activity);
                            });
                        }
                        catch (ForbiddenException fbdex)
                        {
                            Activity.RunOnUiThread(() =>
                            {
                                Utility.ShowForbiddenException(Activity);
                                Utility.DismissProgressDialogWithOutHeader();
                                ExceptionHandler.Instance.HandleException(fbdex, Activity);
                            });
                        }
                        catch (TokenException toceptionex)
                        {
                            Activity.RunOnUiThread(() =>
                            {
                                Utility.ShowInvalidTokenException(Activity);
                                ExceptionHandler.Instance.HandleException(toceptionex, Activity);
                                Utility.DismissProgressDialogWithOutHeader();
                            });
                        }
                        catch (ConnectivityException connex)
                        {
                            Activity.RunOnUiThread(() =>
                            {
                                Utility.DismissProgressDialogWithOutHeader();
                                Toast.MakeText(Activity, connex.Message, ToastLength.Short).Show();
                                ExceptionHandler.Instance.HandleException(connex, Activity);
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
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// Opens BlackBoxDetailsActivity for the tapped log. The position indexes the adapter's
            /// current list, which after filtering is the filtered list, so it matches the row
            /// shown.
            /// </summary>
            private void ShowFullDetails_BlackBoxItem(object sender, AdapterView.ItemClickEventArgs e)
            {
                try
                {
                    var item = blackBoxDataAdapter.ErrorsOrWarnnigsList[e.Position];

                    Intent intent = new Intent(Activity, typeof(BlackBoxDetailsActivity));

                    // The whole log model travels as a JSON string under the "LoggerDetails"
                    // extra.
                    intent.PutExtra("LoggerDetails", JsonConvert.SerializeObject(item));

                    StartActivity(intent);
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// Opens the filter dialog with the four options from GetFilterOptionList and
            /// highlights the option saved from the last selection.
            /// </summary>
            private void FilterWallData_Click(object sender, EventArgs e)
            {
                try
                {
                    if (this.filterErrorsList == null || this.filterErrorsList.Count <= 0)
                    {
                        Toast.MakeText(Activity, "No data to filter", ToastLength.Long).Show();
                        return;
                    }

                    var filterList = GetFilterOptionList();

                    filterDialogDataAdapter = new FilterDialogDataAdapter(Activity, filterList, "sorting");

                    // Select with ToList is used only to run the assignment on every item. It
                    // resets all rows to white and black before the saved choice is highlighted.
                    filterList.Select(x => x.SlideIndicator = Color.ParseColor("#ffffff")).ToList();
                    filterList.Select(x => x.TextColor = Color.ParseColor("#000000")).ToList();
                    filterList.Select(x => x.SelectBackGroundIndicator = Color.ParseColor("#ffffff")).ToList();

                    // The saved "FilterWallData" preference holds the title of the last chosen
                    // option; if no title matches, no row is highlighted.
                    var findObj = filterList.Where(m => m.Title.Equals(Utility.GetUserPreference("FilterWallData"))).FirstOrDefault();

                    if (findObj != null)
                    {
                        findObj.SlideIndicator = Color.ParseColor("#D9195A");
                        findObj.TextColor = Color.ParseColor("#D9195A");
                        findObj.SelectBackGroundIndicator = Color.ParseColor("#fef7f8");
                    }

                    // The dialog has no title bar, a transparent background and closes on a touch
                    // outside; its size and position are set just before Show.
                    wallFilterDialog = new Dialog(Activity);
                    wallFilterDialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
                    wallFilterDialog.SetCanceledOnTouchOutside(true);
                    wallFilterDialog.SetContentView(Resource.Layout.user_filter);
                    wallFilterDialog.SetCancelable(true);
                    wallFilterDialog.Window.SetBackgroundDrawable(new Android.Graphics.Drawables.ColorDrawable(Color.Transparent));

                    var logsList = wallFilterDialog.FindViewById<ListView>(Resource.Id.filter_user_list);
                    logsList.Adapter = filterDialogDataAdapter;
                    // A tapped row goes to FilterWallDataBasedOnSelection_Click, which reads
                    // filterDialogDataAdapter set above.
                    logsList.ItemClick += FilterWallDataBasedOnSelection_Click;

                    Window window = wallFilterDialog.Window;
                    window.SetLayout(Android.Views.ViewGroup.LayoutParams.MatchParent, Android.Views.ViewGroup.LayoutParams.WrapContent);
                    window.SetGravity(GravityFlags.Center);
                    wallFilterDialog.Show();
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// Applies the tapped filter option: it saves it, updates the filter icon, filters the
            /// logs and shows either the result or an empty message.
            /// </summary>
            private void FilterWallDataBasedOnSelection_Click(object sender, AdapterView.ItemClickEventArgs e)
            {
                try
                {
                    var filterModel = filterDialogDataAdapter.SpinnerItemsList[e.Position];

                    // Saving the title lets FilterWallData_Click highlight this option the next
                    // time the dialog opens.
                    Utility.SetUserPreference("FilterWallData", filterModel.Title);

                    // The plain filter icon is used only when the title equals the All name,
                    // ignoring case; any other choice shows the filled icon to signal an active
                    // filter.
                    if (filterModel.Title.ToString().ToLower().Equals(SelectActivityType.All.ToString().ToLower()))
                    {
                        Activity.FindViewById<ImageView>(Resource.Id.blackbox_filter_options_imageview).SetImageResource(Resource.Drawable.filter_logs);
                    }
                    else
                    {
                        Activity.FindViewById<ImageView>(Resource.Id.blackbox_filter_options_imageview).SetImageResource(Resource.Drawable.filter_white);
                    }

                    // Filtering always starts from the full filterErrorsList, not from the list on
                    // screen, so choosing WARNING after ERROR shows all warnings.
                    var sortedLogsList = SortUserDateModelList(filterModel.Title, filterErrorsList);

                    // The adapter can be null here only when the screen started with no logs.
                    if (blackBoxDataAdapter == null)
                    {
                        blackBoxDataAdapter = new BlackBoxDataAdapter(Activity as BaseActivity, sortedLogsList);
                        Activity.FindViewById<ListView>(Resource.Id.blackbox_view_listview).Adapter = blackBoxDataAdapter;
                    }

                    if (sortedLogsList == null || sortedLogsList.Count <= 0)
                    {
                        Activity.FindViewById<RelativeLayout>(Resource.Id.blackbox_norecords_layout).Visibility = ViewStates.Visible;
                        Activity.FindViewById<ListView>(Resource.Id.blackbox_view_listview).Visibility = ViewStates.Gone;
                        // The message is built from the option title, for example "WARNING data
                        // not available".
                        Activity.FindViewById<TextView>(Resource.Id.blacbox_norecords_text).Text = filterModel.Title.ToString() + " data not available";
                    }
                    else
                    {
                        Activity.FindViewById<RelativeLayout>(Resource.Id.blackbox_norecords_layout).Visibility = ViewStates.Gone;
                        Activity.FindViewById<ListView>(Resource.Id.blackbox_view_listview).Visibility = ViewStates.Visible;

                        // The adapter's list is replaced with the filtered result and the view is
                        // told to redraw.
                        blackBoxDataAdapter.ErrorsOrWarnnigsList = sortedLogsList;
                        blackBoxDataAdapter.NotifyDataSetChanged();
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
            /// Filters the logs by the option selected from the filter menu (error, comment, warning or date time), newest first.
            /// <param name="filterType"></param>
            /// <param name="filterList"></param>
            /// </summary>
            /// <returns>A <see cref="List{BlackBoxModel}"/> of logs matching the filter option.</returns>
            private List<BlackBoxModel> SortUserDateModelList(string filterType, List<BlackBoxModel> filterList)
            {
                List<BlackBoxModel> sortedList = new List<BlackBoxModel>();

                try
                {
                    // The title is upper-cased before matching, so "Date Time" matches "DATE
                    // TIME". A title that matches no case leaves the list empty, and an exception
                    // also returns the empty list after it is reported.
                    switch (filterType.ToUpper())
                    {
                        case "ERROR":
                            // Each type case keeps only logs of that type and orders them newest
                            // first by CreatedDateTime.
                            sortedList = filterList.Where(x => x.LogType.Equals(LogType.ERROR.ToString())).OrderByDescending(m => m.CreatedDateTime).ToList();
                            break;

                        case "COMMENT":
                            sortedList = filterList.Where(x => x.LogType.Equals(LogType.COMMENT.ToString())).OrderByDescending(m => m.CreatedDateTime).ToList();
                            break;

                        case "WARNING":
                            sortedList = filterList.Where(x => x.LogType.Equals(LogType.WARNING.ToString())).OrderByDescending(m => m.CreatedDateTime).ToList();
                            break;

                        case "DATE TIME":
                            // "DATE TIME" keeps every log and only orders them newest first.
                            sortedList = filterList.OrderByDescending(m => m.CreatedDateTime).ToList();
                            break;
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }

                return sortedList;
            }

            #endregion
        }

        #endregion
    }

    #endregion

}
