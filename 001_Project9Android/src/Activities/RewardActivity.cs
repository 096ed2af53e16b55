/*
 * Hosts a rewards screen: the activity places a nested fragment in its container, and the fragment
 * switches between three tabs (reward points, badges and a leader board) by toggling layout
 * visibility. The rewards tab subscribes to a socket-manager response event and a connection
 * error/close event, then sends an async request from a thread-pool thread carrying the last sync
 * time. On reply it appends the new rewards to the working list, stores them in SQLite, writes the
 * summed total into the saved user JSON and rebinds the list from the database. The badges tab
 * loads a page into a WebView. The leader board binds stored members once and opens a member's
 * details on tap. Each reply or error unsubscribes both events, so every new request must
 * subscribe again first.
 */
using System;
using Android.App;
using Android.OS;
using Android.Content.PM;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Android.Graphics;
using Project9Android.Fragments;
using System.Collections.Generic;
using Project9Entities.Entities;
using Android.Content;
using Project9Android.Util;
using System.Threading;
using Project9Android.Adapters;
using Project9Android.LocalDB;
using PCLServiceLib;
using Project9Entities.Exceptions;
using System.Linq;
using Project9Entities.Helpers;
using Newtonsoft.Json;
using Android.Support.V7.App;
using Android.Webkit;
using Android.Text;
using Android.Support.V4.View;
using Project9Entities.OperationalEntities;

namespace Project9Android.Activities
{
    /// <summary>
    /// Portrait-only with AdjustPan, so the window pans instead of resizing when the soft keyboard
    /// opens.
    /// </summary>
    [Activity(Label = "RewardsActivity", Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class RewardActivity : BaseActivity
    {
        #region Protected methods

        /// <summary>
        /// The up arrow, enabled by the fragment in OnActivityCreated, finishes the activity. Every
        /// item, the up arrow included, is still passed to the base class afterwards.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    Finish();
                    break;
                default:
                    break;
            }
            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// Runs the default back handling and then calls Finish explicitly, so one back press
        /// closes the screen.
        /// </summary>
        public override void OnBackPressed()
        {
            base.OnBackPressed();
            Finish();
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            try
            {
                // All of the UI lives in the nested fragment below. If placing it fails, the error
                // is only logged and the activity is left without content.
                SetFragmentToParentContainer(new RewardsActivity());
            }
            catch (Exception ex)
            {
                Log.Error("ERROR::", ex.Message);
            }
        }
        #endregion

        #region RewardsForegment

        /// <summary>
        /// Rewards fragment
        /// </summary>
        public class RewardsActivity : BaseFragment
        {
            #region Variables
            /// <summary>
            /// Working list whose RewardPoint values are summed into the user's total. It is filled
            /// from SQLite on start, extended with server results, and then replaced by a fresh
            /// database read when the list is rebound.
            /// </summary>
            private List<Reward2Person> rewards = new List<Reward2Person>();
            private List<People> leaderBoardData = new List<People>();
            private bool isBadgeDataget;
            private DateTime syncdate;
            /// <summary>
            /// Set the first time the leader-board tab finds stored members and null until then.
            /// The item-click handler reads members from it by position.
            /// </summary>
            private MembersDataAdapter LeaderDataAdapter;
            #endregion

            /// <summary>
            /// Inflates the layout holding all three tabs. On failure the error is reported and
            /// null is returned, so the fragment shows no view.
            /// </summary>
            public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
            {
                View view = null;
                try
                {
                    view = inflater.Inflate(Resource.Layout.RewardsLayout, container, false);
                }
                catch (Exception ex)
                {
                    Log.Error("error", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
                return view;
            }

            /// <summary>
            /// Called after <see cref="M:Android.App.Fragment.OnCreateView(Android.Views.LayoutInflater,Android.Views.ViewGroup,Android.OS.Bundle)" />'s View Hierarchy has been called.
            /// </summary>
            /// <param name="p0"></param>
            public override void OnActivityCreated(Bundle p0)
            {
                try
                {
                    base.OnActivityCreated(p0);
                    // The host is cast to BaseActivity for its support action bar. Any other host
                    // makes the cast null, and the resulting exception goes to the handler below.
                    var currentActivity = Activity as BaseActivity;
                    currentActivity.Title = "Reward Points";
                    CurrentActivity = Activity;
                    // Shows the up arrow that the host activity turns into Finish.
                    currentActivity.SupportActionBar.SetDisplayHomeAsUpEnabled(true);

                    #region Region Tabs...
                    // All three tab containers share one click handler, which tells them apart by
                    // the Tag string each layout carries.
                    Activity.FindViewById<LinearLayout>(Resource.Id.RewardsTabLayout).Click += SwitchTabView_Click;
                    Activity.FindViewById<LinearLayout>(Resource.Id.LeaderBoardTabLayout).Click += SwitchTabView_Click;
                    Activity.FindViewById<LinearLayout>(Resource.Id.badgestabLayout).Click += SwitchTabView_Click;
                    // Row taps open the member details screen. Rows only exist after
                    // ShowLeaderBoards has bound an adapter, so LeaderDataAdapter is set by then.
                    Activity.FindViewById<ListView>(Resource.Id.LeaderBordListView).ItemClick += OpenLeaderBordActivity_Click;
                    #endregion

                    // The rewards tab is the default, so its data is requested as soon as the
                    // fragment is ready. The server sends only the rewards since the last sync,
                    // so the stored ones are the list that the total starts from.
                    rewards = SQLiteDB.Instance.GetRewardsData(200, 0);
                    GetReWardsData();
                }
                catch (Exception ex)
                {
                    Log.Error("ERROR::", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            private void OpenLeaderBordActivity_Click(object sender, AdapterView.ItemClickEventArgs e)
            {
                try
                {
                    // The position maps straight into the adapter's list because the ListView is
                    // bound to that same adapter.
                    var leaderBoardData = LeaderDataAdapter.MembersDataList[e.Position];
                    var MemberDetails = new Intent(Activity, typeof(MemberDetailsActivity));
                    // The leader's id is passed as a string extra under the key "PersonId". The
                    // details activity must read it with that key and type.
                    MemberDetails.PutExtra("PersonId", leaderBoardData.Id.ToString());
                    StartActivity(MemberDetails);
                }
                catch (Exception ex)
                {
                    Log.Error("ERROR::", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            #region Private methods

            /// <summary>
            /// Switch Tabs..
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void SwitchTabView_Click(object sender, EventArgs e)
            {
                try
                {
                    // Every tab switch first hides the shared empty-message panel and resets its
                    // text, so a connection or empty-list message from one tab does not carry over
                    // to the next.
                    Activity.FindViewById<LinearLayout>(Resource.Id.rewardsEmptyMessageLayout).Visibility = Android.Views.ViewStates.Gone;
                    Activity.FindViewById<TextView>(Resource.Id.rewardsEmptyMessage).Text = "All your rewards will be shown here";
                    // Resets all three indicators to the unselected style. The branch below then
                    // inverts the colors of the chosen one, so for tags tab0 to tab2 exactly one
                    // tab is highlighted.
                    ClearTabIndicators();
                    // The tag comes from the layout XML. The sender must be a LinearLayout with a
                    // non-null Tag; otherwise the exception is handled below.
                    string tag = ((sender as LinearLayout).Tag).ToString();
                    Animation moveleftAnimation = AnimationUtils.LoadAnimation(Activity, Resource.Animation.shakeX);
                    Animation togglefadein = AnimationUtils.LoadAnimation(Activity, Resource.Animation.toggle_fade);
                    // Lowercasing makes the match case-insensitive, so "Tab0" also selects the
                    // rewards tab. Any other tag leaves every tab unhighlighted and changes no
                    // layout.
                    switch (tag.ToLower())
                    {
                        case "tab0":
                            (Activity as BaseActivity).Title = "My Reward Points";
                            // Selected-tab style: accent background with white text, the reverse
                            // of ClearTabIndicators.
                            Activity.FindViewById<TextView>(Resource.Id.tvcategory1).SetBackgroundColor(Color.ParseColor("#D9195A"));
                            Activity.FindViewById<TextView>(Resource.Id.tvcategory1).SetTextColor(Color.ParseColor("#ffffff"));
                            // Only the revealed panel gets the fade, and the other two are set to
                            // Gone so that one panel shows at a time.
                            Activity.FindViewById<LinearLayout>(Resource.Id.RewardsLayout).StartAnimation(togglefadein);
                            Activity.FindViewById<LinearLayout>(Resource.Id.RewardsLayout).Visibility = Android.Views.ViewStates.Visible;
                            Activity.FindViewById<LinearLayout>(Resource.Id.badgesLayout).Visibility = Android.Views.ViewStates.Gone;
                            Activity.FindViewById<LinearLayout>(Resource.Id.leaderboardLayout).Visibility = Android.Views.ViewStates.Gone;
                            // Each visit to the rewards tab asks the server again. The
                            // subscriptions inside are reset before being added, so repeated taps
                            // do not stack handlers.
                            GetReWardsData();
                            break;
                        case "tab1":
                            (Activity as BaseActivity).Title = "My Badges";

                            Activity.FindViewById<TextView>(Resource.Id.tvbadges).SetBackgroundColor(Color.ParseColor("#D9195A"));
                            Activity.FindViewById<TextView>(Resource.Id.tvbadges).SetTextColor(Color.ParseColor("#ffffff"));
                            Activity.FindViewById<LinearLayout>(Resource.Id.badgesLayout).StartAnimation(togglefadein);
                            Activity.FindViewById<LinearLayout>(Resource.Id.badgesLayout).Visibility = Android.Views.ViewStates.Visible;
                            Activity.FindViewById<LinearLayout>(Resource.Id.RewardsLayout).Visibility = Android.Views.ViewStates.Gone;
                            Activity.FindViewById<LinearLayout>(Resource.Id.leaderboardLayout).Visibility = Android.Views.ViewStates.Gone;
                            // The badges tab is a web page. The argument is a path that
                            // LoadBlogData appends to the shared base URL.
                            LoadBlogData("MobileBadges?active=3");
                            break;
                        case "tab2":
                            (Activity as BaseActivity).Title = "Leader Board";

                            Activity.FindViewById<TextView>(Resource.Id.tvleadeboard).SetBackgroundColor(Color.ParseColor("#D9195A"));
                            Activity.FindViewById<TextView>(Resource.Id.tvleadeboard).SetTextColor(Color.ParseColor("#ffffff"));
                            Activity.FindViewById<LinearLayout>(Resource.Id.badgesLayout).StartAnimation(togglefadein);
                            Activity.FindViewById<LinearLayout>(Resource.Id.badgesLayout).Visibility = Android.Views.ViewStates.Gone;
                            Activity.FindViewById<LinearLayout>(Resource.Id.RewardsLayout).Visibility = Android.Views.ViewStates.Gone;
                            Activity.FindViewById<LinearLayout>(Resource.Id.leaderboardLayout).Visibility = Android.Views.ViewStates.Visible;
                            // The leader board comes from the local database only; no network
                            // request is made here.
                            ShowLeaderBoards();
                            break;
                        default:
                            break;
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("error", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// ClearTabIndicators..
            /// </summary>
            private void ClearTabIndicators()
            {
                try
                {
                    // White background with accent text is the unselected style; the selected tab
                    // uses the reverse.
                    Activity.FindViewById<TextView>(Resource.Id.tvcategory1).SetBackgroundColor(Color.ParseColor("#ffffff"));
                    Activity.FindViewById<TextView>(Resource.Id.tvbadges).SetBackgroundColor(Color.ParseColor("#ffffff"));
                    Activity.FindViewById<TextView>(Resource.Id.tvleadeboard).SetBackgroundColor(Color.ParseColor("#ffffff"));

                    Activity.FindViewById<TextView>(Resource.Id.tvcategory1).SetTextColor(Color.ParseColor("#D9195A"));
                    Activity.FindViewById<TextView>(Resource.Id.tvbadges).SetTextColor(Color.ParseColor("#D9195A"));
                    Activity.FindViewById<TextView>(Resource.Id.tvleadeboard).SetTextColor(Color.ParseColor("#D9195A"));
                }
                catch (Exception ex)
                {
                    Log.Error("error", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            private void ShowLeaderBoards()
            {
                try
                {
                    // The adapter is built only once, so later visits keep the first list. If the
                    // database returns no members, the adapter stays null and the next visit
                    // queries again.
                    if (LeaderDataAdapter == null)
                    {
                        var leaderBoardDatafromDB = SQLiteDB.Instance.GetLeaderBoardData(10);
                        if (leaderBoardDatafromDB != null && leaderBoardDatafromDB.Count > 0)
                        {
                            // The same adapter instance supplies the members that
                            // OpenLeaderBordActivity_Click looks up by position.
                            LeaderDataAdapter = new MembersDataAdapter(Activity as BaseActivity, leaderBoardDatafromDB);
                            Activity.FindViewById<ListView>(Resource.Id.LeaderBordListView).Adapter = LeaderDataAdapter;
                        }
                    }
                }
                catch (Exception exe)
                {
                    // Reporting runs on the UI thread, and it also dismisses any progress dialog a
                    // rewards load may have left showing.
                    Activity.RunOnUiThread(() =>
                    {
                        ExceptionHandler.Instance.HandleException(exe, Activity);
                        Utility.ShowGlobalException(Activity);
                        Utility.DismissProgressDialogWithOutHeader();
                    });
                }
            }

            /// <summary>
            /// Loads the rewards data.
            /// </summary>
            private void GetReWardsData()
            {
                try
                {
                    #region network avaliability
                    // When offline, the rewards list is hidden and the shared empty-message panel
                    // shows a connection notice. The method returns before any subscription or
                    // request is made.
                    if (!Utility.ISNETWORKAVAILABLE)
                    {
                        Activity.FindViewById<LinearLayout>(Resource.Id.RewardsLayout).Visibility = Android.Views.ViewStates.Gone;
                        Activity.FindViewById<LinearLayout>(Resource.Id.rewardsEmptyMessageLayout).Visibility = Android.Views.ViewStates.Visible;
                        Activity.FindViewById<TextView>(Resource.Id.rewardsEmptyMessage).Text = "Please check your internet connection and try it again";
                        return;
                    }
                    #endregion

                    // This value is stored by getRewardsDataResponse after each successful reply.
                    // On first use it is missing or empty.
                    var lastRewardsSyncDateTime = Utility.GetUserPreference("LastRewardsDataSyncTime");
                    // Removing before adding keeps exactly one subscription per handler, even when
                    // this runs again from a tab click while a previous request is still pending.
                    VALSAVANSocketManager.OnGetRewardsDataResponse -= getRewardsDataResponse;
                    VALSAVANSocketManager.OnGetRewardsDataResponse += getRewardsDataResponse;
                    Utility.MainConnection.OnErrorOrCloseResponse -= getRewardHistoryErrorOrCloseResponse;
                    Utility.MainConnection.OnErrorOrCloseResponse += getRewardHistoryErrorOrCloseResponse;

                    Utility.ShowProgressDialogWithOutHeader(Activity, "Loading...", "");
                    // The send runs on a thread-pool thread, so the UI thread is not blocked. The
                    // reply comes back through the handlers subscribed above, not through this
                    // call.
                    ThreadPool.QueueUserWorkItem(t =>
                    {
                        try
                        {
                            // Both a missing and an empty sync time are sent as null rather than
                            // as an empty string.
                            if (!string.IsNullOrEmpty(lastRewardsSyncDateTime))
                            {
                                Utility.MainConnection.GetRewardsDataAsync(lastRewardsSyncDateTime);
                            }
                            else
                            {
                                Utility.MainConnection.GetRewardsDataAsync(null);
                            }
                            Utility.MainConnection.OnErrorOrCloseResponse -= getRewardHistoryErrorOrCloseResponse;

                        }
                        catch (Exception exe)
                        {
                            // A failure while sending is reported on the UI thread with the
                            // generic error message.
                            Activity.RunOnUiThread(() =>
                            {
                                Utility.ShowGlobalException(Activity);
                                Utility.DismissProgressDialogWithOutHeader();
                                ExceptionHandler.Instance.HandleException(exe, Activity);
                            });
                        }
                    });
                    Utility.DismissProgressDialogWithOutHeader();
                }
                catch (Exception exe)
                {
                    // Errors raised on the calling thread, such as a missing view, are only passed
                    // to the exception handler.
                    ExceptionHandler.Instance.HandleException(exe, Activity);
                }
            }

            /// <summary>
            /// Gets the rewards data response.
            /// </summary>
            /// <param name="serverEx">Server ex.</param>
            /// <param name="responseData">Rewards.</param>
            /// <param name="e">E.</param>
            public void getRewardsDataResponse(Exception serverEx, RewardsHelper responseData, Project9Entities.Entities.Message e)
            {
                try
                {
                    // Both handlers are detached first, so each request is handled here at most
                    // once. A later error or close event on the shared connection is then not
                    // reported against this request.
                    VALSAVANSocketManager.OnGetRewardsDataResponse -= getRewardsDataResponse;
                    Utility.MainConnection.OnErrorOrCloseResponse -= getRewardHistoryErrorOrCloseResponse;

                    // Rethrowing the server error routes it to the typed catch blocks below, each
                    // of which reacts on the UI thread.
                    if (serverEx != null)
                        throw serverEx;

                    // Everything that touches the list, preferences and views runs inside
                    // RunOnUiThread.
                    Activity.RunOnUiThread(() =>
                    {
                        try
                        {
                            Utility.DismissProgressDialogWithOutHeader();

                            if (responseData != null)
                            {
                                // Take with the full count appends every returned reward. For
                                // example, if the stored list holds rewards of 10 and 5 points and
                                // the reply carries one of 20, the list has three items and the
                                // total saved below is 35. A null Rewards list throws and is
                                // reported by the inner catch.
                                rewards.AddRange(responseData.Rewards.Take(responseData.Rewards.Count));
                                SQLiteDB.Instance.InsertOrUpdateRewardsData(responseData.Rewards);
                            }
                            // The profile is kept as JSON under "PERSONDATA". It is read, only
                            // TotalRewardPoints is replaced, and it is written back whole, so its
                            // other fields are kept. A missing preference makes this step throw
                            // into the inner catch.
                            var userdata = JsonConvert.DeserializeObject<ISCUser>(Utility.GetUserPreference("PERSONDATA"));
                            userdata.TotalRewardPoints = (long?)rewards.Sum(x => x.RewardPoint);
                            Utility.SetUserPreferences("PERSONDATA", JsonConvert.SerializeObject(userdata));
                            // DateTime.Now.ToString() records local time in the device culture's
                            // format, and GetReWardsData sends that string back unchanged as the
                            // next sync point.
                            Utility.SetUserPreferences("LastRewardsDataSyncTime", DateTime.Now.ToString());
                            Activity.FindViewById<TextView>(Resource.Id.tvRewardPointsValue).Text = userdata.TotalRewardPoints.ToString();
                            // Passing true skips the database merge in
                            // GetDatafromDBandPopulateData, and the list is rebound from the
                            // database.
                            GetDatafromDBandPopulateData(true);
                        }
                        catch (Exception exe)
                        {
                            Activity.RunOnUiThread(() =>
                            {
                                ExceptionHandler.Instance.HandleException(exe, Activity);
                                Utility.DismissProgressDialogWithOutHeader();
                                Utility.ShowGlobalException(Activity);
                            });
                        }
                    });
                }
                catch (BadRequestException exe)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        Toast.MakeText(Activity, "Bad/Invalid request to server, please check all the parameters.", ToastLength.Long).Show();
                        ExceptionHandler.Instance.HandleException(exe, Activity);
                    });

                }
                catch (ForbiddenException exe)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        Utility.ShowForbiddenException(Activity);
                        ExceptionHandler.Instance.HandleException(exe, Activity);
                    });
                }
                catch (TokenException exe)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        Utility.ShowInvalidTokenException(Activity);
                        ExceptionHandler.Instance.HandleException(exe, Activity);
                    });
                }
                catch (NoDataFoundException exe)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        ExceptionHandler.Instance.HandleException(exe, Activity);
                        Utility.DismissProgressDialogWithOutHeader();
                    });
                }
                catch (InternalCommunicationException exe)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        ExceptionHandler.Instance.HandleException(exe, Activity);
                        Utility.DismissProgressDialogWithOutHeader();
                    });

                }
                catch (ConnectivityException exe)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Log.Error("YUVA KERATALU", exe.Message);
                        ExceptionHandler.Instance.HandleException(exe, Activity);
                        Utility.DismissProgressDialogWithOutHeader();
                    });
                }
                catch (Exception exe)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        ExceptionHandler.Instance.HandleException(exe, Activity);
                        Utility.DismissProgressDialogWithOutHeader();
                        Utility.ShowGlobalException(Activity);
                    });
                }
            }

            /// <summary>
            /// GetDatafromDBandPopulateData.
            /// </summary>
            internal void GetDatafromDBandPopulateData(bool isDataAvailable)
            {
                try
                {
                    // With false, stored rewards are appended to the working list before
                    // rebinding; with true, the list is rebound straight away. In both cases
                    // PopulateRewards then replaces the list with a fresh database read.
                    if (!isDataAvailable)
                    {
                        var rewardsListFromDB = SQLiteDB.Instance.GetRewardsData(200, 0);
                        if (rewardsListFromDB != null && rewardsListFromDB.Count > 0)
                            rewards.AddRange(rewardsListFromDB);
                        
                    }
                    PopulateRewards();
                }
                catch (Exception exe)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        ExceptionHandler.Instance.HandleException(exe, Activity);
                        Utility.DismissProgressDialogWithOutHeader();
                        Utility.ShowGlobalException(Activity);
                    });
                }
            }

            /// <summary>
            ///  PopulateRewards.
            /// </summary>
            private void PopulateRewards()
            {
                try
                {
                    // Replaces the working list with the database contents, so the screen shows
                    // what was stored, not the merged list that was used for the total.
                    rewards = SQLiteDB.Instance.GetRewardsData(200, 0);
                    // A null or empty result shows the shared empty-message panel and leaves any
                    // previously bound adapter in place.
                    if (rewards != null && rewards.Count > 0)
                    {
                        // A new adapter is created on every call instead of refreshing the old
                        // one.
                        var rewardsAdapter = new RewardsAdapter(Activity as BaseActivity, rewards);
                        var rewardsListView = Activity.FindViewById<ListView>(Resource.Id.rewardsListView);
                        rewardsListView.Adapter = rewardsAdapter;
                    }
                    else
                    {
                        Activity.FindViewById<LinearLayout>(Resource.Id.rewardsEmptyMessageLayout).Visibility = Android.Views.ViewStates.Visible;
                        Activity.FindViewById<TextView>(Resource.Id.rewardsEmptyMessage).Text = "All your rewards will be shown here";
                    }
                }
                catch (Exception exe)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        ExceptionHandler.Instance.HandleException(exe, Activity);
                        Utility.DismissProgressDialogWithOutHeader();
                        Utility.ShowGlobalException(Activity);
                    });
                }
            }

            /// <summary>
            /// Getrewardses the history error or close response.
            /// </summary>
            /// <param name="type">Type.</param>
            public void getRewardHistoryErrorOrCloseResponse(ErrorType type)
            {
                try
                {
                    // Detaches both handlers so that a rewards reply arriving after a connection
                    // error or close is not processed. The next GetReWardsData call subscribes
                    // again.
                    VALSAVANSocketManager.OnGetRewardsDataResponse -= getRewardsDataResponse;
                    Utility.MainConnection.OnErrorOrCloseResponse -= getRewardHistoryErrorOrCloseResponse;

                    Activity.RunOnUiThread(() =>
                        {
                            try
                            {
                                Toast.MakeText(Activity, "Something went wrong unable to get the wall data. Please try again later.", ToastLength.Long).Show();
                            }
                            catch (Exception exe)
                            {
                                ExceptionHandler.Instance.HandleException(exe, Activity);
                                Utility.DismissProgressDialogWithOutHeader();
                                Utility.ShowGlobalException(Activity);
                            }
                        });
                }
                catch (Exception exe)
                {
                    ExceptionHandler.Instance.HandleException(exe, Activity);
                    Utility.DismissProgressDialogWithOutHeader();
                    Utility.ShowGlobalException(Activity);
                }
            }

            private void LoadBlogData(string blogURL)
            {
                try
                {
                    // When offline, the badges tab reuses the rewards empty-message panel, hides
                    // the rewards layout and returns without touching the WebView.
                    if (!Utility.ISNETWORKAVAILABLE)
                    {
                        Activity.FindViewById<LinearLayout>(Resource.Id.RewardsLayout).Visibility = Android.Views.ViewStates.Gone;
                        Activity.FindViewById<LinearLayout>(Resource.Id.rewardsEmptyMessageLayout).Visibility = Android.Views.ViewStates.Visible;
                        Activity.FindViewById<TextView>(Resource.Id.rewardsEmptyMessage).Text = "Please check your internet connection and try it again";
                        return;
                    }

                    if (!Utility.ISNETWORKAVAILABLE)
                    {
                        Alert dialog = null;
                        Activity.RunOnUiThread(() =>
                        {
                            Utility.DismissProgressDialogWithOutHeader();
                            dialog = new Alert(Activity, AlertType.ERROR, String.Empty, "Check your wifi or cellular data connection and retry ...!", "go to settings", "retry", true);

                            dialog.Click += (o, e1) =>
                            {
                                var clickedButtonIndex = (AlertResult)o;
                                if (clickedButtonIndex == AlertResult.Positive)
                                {
                                    StartActivity(new Intent(Android.Provider.Settings.ActionWirelessSettings));
                                }
                                else
                                {
                                    LoadBlogData(blogURL);
                                    dialog.Dismiss();
                                }
                            };
                        });
                        return;
                    }

                    #region WebView..
                    // The WebView is configured again on each call, that is, on every visit to the
                    // badges tab.
                    var webView = Activity.FindViewById<WebView>(Resource.Id.blogWebView);
                    webView.Settings.JavaScriptEnabled = true;
                    webView.Settings.JavaScriptEnabled = true;
                    webView.SetWebChromeClient(new WebChromeClient());
                    // Page navigation goes through the custom client defined in BlogActivity's
                    // fragment, which is given this activity.
                    webView.SetWebViewClient(new BlogActivity.BlogFrament.CustomWebViewClient(Activity));
                    webView.Settings.DomStorageEnabled = true;
                    webView.Settings.DatabaseEnabled = true;
                    webView.Settings.JavaScriptCanOpenWindowsAutomatically = true;
                    
                    webView.Settings.BuiltInZoomControls = true;
                    // NoCache makes every visit fetch the page from the network instead of the
                    // local cache.
                    webView.Settings.CacheMode = CacheModes.NoCache;
                    webView.RequestFocus(FocusSearchDirection.Down);
                    webView.Settings.SetGeolocationEnabled(true);
                    // Together with UseWideViewPort, this lays the page out at its own viewport
                    // width and zooms out to fit the screen.
                    webView.Settings.LoadWithOverviewMode = true;
                    webView.Settings.UseWideViewPort = true;
                    // A non-empty argument is a path appended to the base URL, for example
                    // "MobileBadges?active=3" from the badges tab. Null or empty falls back to the
                    // blog page path.
                    if (!string.IsNullOrEmpty(blogURL))
                    {
                        webView.LoadUrl(LibraryConstants.PROJECTSHARPBASEURL + blogURL);
                    }
                    else
                    {
                        webView.LoadUrl(LibraryConstants.PROJECTSHARPBASEURL + "blog/mobileblog");
                    }
                    #endregion
                }
                catch (Exception ex)
                {
                    // Dismisses any progress dialog that may be showing, then reports the error.
                    Utility.DismissProgressDialogWithOutHeader();
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
                #endregion
            }
        }
        #endregion
    }
}
