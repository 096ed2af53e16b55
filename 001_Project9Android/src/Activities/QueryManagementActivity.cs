/*
 * Shows a tabbed screen of question conversations and FAQ entries read from the local SQLite
 * store, with a compose button, search and pull-to-refresh. The activity only hosts the nested
 * fragment, which does all the work. OnActivityCreated wires up the views and loads the FAQ list.
 * OnResume then reloads the question list, takes in any messages left in the "AskQueryData"
 * preference, and fills the main list. Tab clicks, search and row taps all share one
 * FeedbackAdapter. That adapter's Feedbacklist is both the data on screen and the source each
 * tapped row is read from. Whether the "ISADMIN" preference is set decides which layout group is
 * visible and which conversations the tab2 view lists.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Project9Android.Util;
using Project9Android.LocalDB;
using Android.Content.PM;
using Project9Android.Fragments;
using Project9Android.Adapters;
using Project9Entities.OperationalEntities;
using Project9Entities.Entities;
using System.Linq;
using Android.Graphics;
using Android.Support.V4.Widget;
using Android.Content.Res;
using Android.Graphics.Drawables;


namespace Project9Android.Activities
{
    /// <summary>
    /// Locked to portrait and resized for the soft keyboard; the activity keeps no state of its own
    /// and hands its whole content to a new QueryManagementFragmentActivity.
    /// </summary>
    [Activity(Label = "QueryManagementActivity", Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustResize)]
    public class QueryManagementActivity : BaseActivity
    {
        #region Methods

        /// <summary>
        /// The action bar's Home (up) item closes the activity and reports the event as handled;
        /// any other item is left to the base class. If anything throws, the exception goes to
        /// ExceptionHandler and the base result is still returned, so the method always yields a
        /// value.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                int id = item.ItemId;
                if (id == global::Android.Resource.Id.Home)
                {
                    Finish();
                    return true;
                }
                else
                {
                    return base.OnOptionsItemSelected(item);
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.Instance.HandleException(e, this);
            }

            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// Finish is called after the base back handling. An exception from either call goes to
        /// ExceptionHandler instead of escaping the method.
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
        /// base.OnCreate runs first, as Android requires; a new fragment instance is placed each
        /// time OnCreate runs, including when the activity is recreated.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetFragmentToParentContainer(new QueryManagementFragmentActivity());
        }

        #endregion

        #region Nested Classes

        /// <summary>
        /// Fragment that owns the screen's state and event handlers; it reaches every view through
        /// its host Activity, so it only works once attached.
        /// </summary>
        public class QueryManagementFragmentActivity : BaseFragment
        {
            #region Class Members

            /// <summary>
            /// Every Question-type activity from the database, for all users; reloaded in
            /// OnActivityCreated and in each OnResume, then narrowed by PopulateQueryData and
            /// SearchQuestionAndAnswers.
            /// </summary>
            private List<Activity2PersonClientModel> myConversations = new List<Activity2PersonClientModel>();
            /// <summary>
            /// FAQ entries, added once in OnActivityCreated and read by QuestionsTableView; nothing
            /// shown here clears them.
            /// </summary>
            public List<Activity2PersonClientModel> questions = new List<Activity2PersonClientModel>();
            /// <summary>
            /// Single FeedbackAdapter for the listview, created lazily by PopulateConverseTableData
            /// or replaced in ShowFAQs_Click; ShowQuries_Click indexes its Feedbacklist, so it must
            /// hold the rows on screen.
            /// </summary>
            private FeedbackAdapter adapter;
            /// <summary>
            /// Adapter for listview1, created by the first OnResume that finds pending
            /// "AskQueryData"; later batches are appended to it.
            /// </summary>
            private AskQueryAdapter queryadapter;
            private Android.Views.View footerView;
            /// <summary>
            /// The batch of messages most recently deserialized from the "AskQueryData" preference.
            /// </summary>
            private List<Project9Entities.Entities.Message> messageList;
            #endregion

            #region Methods

            /// <summary>
            /// Inflates with attachToRoot false so the fragment manager attaches the view; if
            /// inflation fails, the error is logged and reported and null is returned.
            /// </summary>
            public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
            {
                View view = null;
                try
                {
                    view = inflater.Inflate(Resource.Layout.activity_work_conversations, container, false);
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error("error", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
                return view;
            }


            /// <summary>
            /// Called when [activity created].
            /// </summary>
            /// <param name="savedInstanceState">The saved instance state.</param>
            public override void OnActivityCreated(Bundle savedInstanceState)
            {
                // The base call sits outside the try, so a failure there is not passed to
                // ExceptionHandler.
                base.OnActivityCreated(savedInstanceState);
                try
                {
                    // If the host is not a BaseActivity, the cast yields null and the next line
                    // throws into the catch, which skips all the setup below.
                    BaseActivity activity = this.Activity as BaseActivity;
                    activity.Title = "Queries";
                    activity.SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                    // Publishes the host into a static on BaseFragment, shared by every fragment
                    // deriving from it.
                    BaseFragment.CurrentActivity = Activity;

                    // The header image becomes a compose button.
                    Activity.FindViewById<ImageView>(Resource.Id.ivHomeHeader).SetImageResource(Resource.Drawable.create);
                    Activity.FindViewById<ImageView>(Resource.Id.ivHomeHeader).Visibility = ViewStates.Visible;
                    Activity.FindViewById<ImageView>(Resource.Id.ivHomeHeader).SetColorFilter(Color.ParseColor("#333333"));
                    Activity.FindViewById<ImageView>(Resource.Id.ivHomeHeader).Click += delegate
                    {
                        // Opens AskFeedbackActivity with only ConverseType; ShowQuries_Click also
                        // adds a "Queries" extra, which lets the target tell a new query from an
                        // existing one.
                        Intent intent = new Intent(Activity, typeof(AskFeedbackActivity));
                        intent.PutExtra("ConverseType", ConverseType.Query.ToString());
                        StartActivity(intent);
                    };
                    // All five tab containers share one handler, which tells them apart by each
                    // layout's Tag string rather than by view id.
                    Activity.FindViewById<LinearLayout>(Resource.Id.llTab1).Click += SwitchTabView_Click;
                    Activity.FindViewById<LinearLayout>(Resource.Id.llTab4).Click += SwitchTabView_Click;
                    Activity.FindViewById<LinearLayout>(Resource.Id.llTab2).Click += SwitchTabView_Click;
                    Activity.FindViewById<LinearLayout>(Resource.Id.llTab3).Click += SwitchTabView_Click;
                    Activity.FindViewById<LinearLayout>(Resource.Id.llTab5).Click += SwitchTabView_Click;
                    LayoutInflater page = (LayoutInflater)Activity.GetSystemService(Context.LayoutInflaterService);
                    footerView = page.Inflate(Resource.Layout.conversitionlistfooter_row, null, false);
                    Activity.FindViewById<SearchView>(Resource.Id.searchView).SetQueryHint("search query");// Search Query Functionality
                    Activity.FindViewById<SearchView>(Resource.Id.searchView).QueryTextChange += SearchQuestionAndAnswers;
                    SwipeRefreshLayout swipe = Activity.FindViewById<SwipeRefreshLayout>(Resource.Id.swipelist);
                    swipe.SetColorSchemeResources(Resource.Color.ColorPrimaryDark, Resource.Color.ColorPrimaryDark, Resource.Color.ColorPrimaryDark, Resource.Color.ColorPrimaryDark);// Set Pull Refresh Prgoress Color
                    // Pulling down only stops the spinner; no data is reloaded.
                    swipe.Refresh += delegate
                    {
                        swipe.Refreshing = false;
                    };
                    // OnResume loads this list again right after, since it runs after this method
                    // when the fragment is first shown.
                    myConversations = SQLiteDB.Instance.GetActivitiesDataByActionType(ActivityType.Question.ToString());
                    questions.AddRange(SQLiteDB.Instance.GetActivitiesDataByActionType(ActivityType.FAQ.ToString()));//For Student FAQTab
                    // Admin only when the stored string equals "true", ignoring case: "True" gives
                    // admin, while "yes", empty or missing gives non-admin.
                    bool isAdmin = !string.IsNullOrEmpty(Utility.GetUserPreference("ISADMIN")) && Utility.GetUserPreference("ISADMIN").ToLower().Equals("true");
                    // Admins see the llNotPtivt group and everyone else sees llprivt; exactly one
                    // of the two is visible.
                    if (isAdmin)
                    {
                        Activity.FindViewById<LinearLayout>(Resource.Id.llNotPtivt).Visibility = ViewStates.Visible;
                        Activity.FindViewById<LinearLayout>(Resource.Id.llprivt).Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        Activity.FindViewById<LinearLayout>(Resource.Id.llNotPtivt).Visibility = ViewStates.Gone;
                        Activity.FindViewById<LinearLayout>(Resource.Id.llprivt).Visibility = ViewStates.Visible;
                    }
                    // Tapping a row opens that conversation through ShowQuries_Click.
                    Activity.FindViewById<ListView>(Resource.Id.listview).ItemClick += ShowQuries_Click;
                    Utility.SetTypeFacePoppinsLight(Activity, Activity.FindViewById<TextView>(Resource.Id.tab1Title), TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(Activity, Activity.FindViewById<TextView>(Resource.Id.tab4Title), TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(Activity, Activity.FindViewById<TextView>(Resource.Id.tab2Title), TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(Activity, Activity.FindViewById<TextView>(Resource.Id.tab3Title), TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(Activity, Activity.FindViewById<TextView>(Resource.Id.tab5Title), TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(Activity, Activity.FindViewById<TextView>(Resource.Id.Tab2Textview), TypefaceStyle.Normal);
                    // The first display on entering the screen is the FAQ data.
                    QuestionsTableView();
                }
                catch (Exception ex)
                {
                    Utility.DismissProgressDialogWithOutHeader();
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// Runs on every keystroke and filters in memory. The text is read from the
            /// SearchView's inner EditText, not from the event arguments.
            /// </summary>
            private void SearchQuestionAndAnswers(object sender, SearchView.QueryTextChangeEventArgs e)
            {
                try
                {
                    // The adapter is made only when a non-empty query list is shown, so a user
                    // with no queries has no list to filter.
                    if (myConversations != null && adapter != null)
                    {

                        var searchView = Activity.FindViewById<SearchView>(Resource.Id.searchView); // For Get EditText Inside SearchView
                        // A fully qualified "android:id/..." name lets GetIdentifier resolve the
                        // platform's search text field without separate type and package
                        // arguments.
                        var searchPlateId = searchView.Context.Resources.GetIdentifier("android:id/search_src_text", null, null);
                        EditText searchPlate = (EditText)searchView.FindViewById(searchPlateId);

                        List<Activity2PersonClientModel> searchList = null;
                        // With an empty box, searchList stays null, so execution falls through to
                        // the placeholder branch below.
                        if (!string.IsNullOrEmpty(searchPlate.Text))
                        {
                            // Case-insensitive substring match on RelevantDataTitle, so "fee"
                            // matches "Late Fee". It scans all of myConversations, not only the
                            // rows PopulateQueryData chose for this user.
                            searchList = myConversations.Where(m =>
                            m.RelevantDataTitle.ToLower().Contains(searchPlate.Text.ToLower())).ToList();
                        }
                        if (searchList == null || searchList.Count == 0)
                        {
                            // With no match, the list becomes a single placeholder model whose
                            // only field set is its title.
                            Activity2PersonClientModel actvity = new Activity2PersonClientModel();
                            actvity.RelevantDataTitle = "No matches found";
                            searchList = new List<Activity2PersonClientModel>();
                            searchList.Add(actvity);
                        }
                        // Swaps the adapter's list reference; a later PopulateConverseTableData
                        // then clears and refills this search list in place.
                        adapter.Feedbacklist = searchList;
                        adapter.NotifyDataSetChanged();
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// Runs when the fragment is first shown and again on each return from
            /// AskFeedbackActivity, so the question list is read fresh from the database every
            /// time.
            /// </summary>
            public override void OnResume()
            {
                base.OnResume();
                try
                {
                    myConversations = SQLiteDB.Instance.GetActivitiesDataByActionType(ActivityType.Question.ToString());
                    // "AskQueryData" holds a JSON array of Message objects. It is set to null
                    // after use, so a later resume does not append the same messages again.
                    string askquerydata = Utility.GetUserPreference("AskQueryData");
                    if (!string.IsNullOrEmpty(askquerydata))
                    {
                        messageList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Project9Entities.Entities.Message>>(askquerydata);
                        // The first batch creates and binds the adapter; later batches are
                        // appended to its existing ListOfMessages and redrawn.
                        if (queryadapter == null)
                        {
                            queryadapter = new AskQueryAdapter(this.Activity as BaseActivity, messageList);
                            Activity.FindViewById<ListView>(Resource.Id.listview1).Adapter = queryadapter;
                        }
                        else
                        {
                            queryadapter.ListOfMessages.AddRange(messageList);
                            queryadapter.NotifyDataSetChanged();
                        }
                        Utility.SetUserPreference("AskQueryData", null);
                    }
                    // Called with the default empty tab, so it always applies the own-queries
                    // filter here, whichever tab is selected.
                    PopulateQueryData();
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// Resets all five tab titles, hides the three content panels, then the matching case
            /// highlights its titles, starts the slide animation, shows one panel and loads its
            /// data. A Tag other than tab1, tab2 or tab3 (any case) matches no case, which leaves
            /// every title unhighlighted and the three panels hidden.
            /// </summary>
            private void SwitchTabView_Click(object sender, EventArgs e)
            {
                try
                {
                    ClearTabIndicators();
                    // A layout with no Tag throws here, and the exception goes to the catch.
                    string action = (sender as LinearLayout).Tag.ToString();
                    Animation slideInRight = AnimationUtils.LoadAnimation(Activity, Resource.Animation.slideInRight);
                    Animation slideOutLeft = AnimationUtils.LoadAnimation(Activity, Resource.Animation.slideOutLeft);
                    Activity.FindViewById<LinearLayout>(Resource.Id.llTab2Content).Visibility = ViewStates.Gone;
                    Activity.FindViewById<LinearLayout>(Resource.Id.llTab4Content).Visibility = ViewStates.Gone;
                    Activity.FindViewById<LinearLayout>(Resource.Id.llTab3Content).Visibility = ViewStates.Gone;
                    switch (action.ToLower())
                    {
                        // tab1 highlights the tab1 and tab4 titles together and shows the FAQ data
                        // with its "No Questions Found..." empty text.
                        case "tab1":
                            {
                                // The selected look uses the two colours from ClearTabIndicators
                                // with background and text swapped.
                                Activity.FindViewById<TextView>(Resource.Id.tab1Title).SetBackgroundColor(Color.ParseColor("#D9195A"));
                                Activity.FindViewById<TextView>(Resource.Id.tab1Title).SetTextColor(Color.ParseColor("#ffffff"));
                                Activity.FindViewById<TextView>(Resource.Id.tab4Title).SetBackgroundColor(Color.ParseColor("#D9195A"));
                                Activity.FindViewById<TextView>(Resource.Id.tab4Title).SetTextColor(Color.ParseColor("#ffffff"));
                                Activity.FindViewById<LinearLayout>(Resource.Id.llscrolContents).StartAnimation(slideOutLeft);
                                Activity.FindViewById<LinearLayout>(Resource.Id.llTab2Content).Visibility = ViewStates.Visible;
                                Activity.FindViewById<RelativeLayout>(Resource.Id.emptylayout).Visibility = ViewStates.Visible;
                                Activity.FindViewById<TextView>(Resource.Id.Tab2Textview).Text = "No Questions Found...";
                                QuestionsTableView();
                            }
                            break;
                        // Passing "tab2" is what makes admins see other users' unanswered queries
                        // in PopulateQueryData.
                        case "tab2":
                            {
                                Activity.FindViewById<TextView>(Resource.Id.tab2Title).SetBackgroundColor(Color.ParseColor("#D9195A"));
                                Activity.FindViewById<TextView>(Resource.Id.tab2Title).SetTextColor(Color.ParseColor("#ffffff"));
                                Activity.FindViewById<LinearLayout>(Resource.Id.llscrolContents).StartAnimation(slideInRight);
                                Activity.FindViewById<LinearLayout>(Resource.Id.llTab4Content).Visibility = ViewStates.Visible;
                                PopulateQueryData("tab2");
                            }
                            break;
                        // tab3 highlights the tab3 and tab5 titles and shows the same panel as
                        // tab2, but with the default filter, so it lists only the user's own
                        // queries.
                        case "tab3":
                            {
                                Activity.FindViewById<TextView>(Resource.Id.tab3Title).SetBackgroundColor(Color.ParseColor("#D9195A"));
                                Activity.FindViewById<TextView>(Resource.Id.tab3Title).SetTextColor(Color.ParseColor("#ffffff"));
                                Activity.FindViewById<TextView>(Resource.Id.tab5Title).SetBackgroundColor(Color.ParseColor("#D9195A"));
                                Activity.FindViewById<TextView>(Resource.Id.tab5Title).SetTextColor(Color.ParseColor("#ffffff"));
                                Activity.FindViewById<LinearLayout>(Resource.Id.llscrolContents).StartAnimation(slideInRight);
                                Activity.FindViewById<RelativeLayout>(Resource.Id.emptylayout).Visibility = ViewStates.Gone;
                                Activity.FindViewById<LinearLayout>(Resource.Id.llTab4Content).Visibility = ViewStates.Visible;
                                PopulateQueryData();
                            }
                            break;
                    }

                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error("error", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// Rereads FAQ entries from the database and binds a new adapter, so later searches and
            /// row taps work on this FAQ list.
            /// </summary>
            private void ShowFAQs_Click()
            {
                try
                {
                    List<Activity2PersonClientModel> faqList = SQLiteDB.Instance.GetActivitiesDataByActionType(ActivityType.FAQ.ToString());
                    adapter = new FeedbackAdapter(this.Activity as BaseActivity, faqList);
                    this.Activity.FindViewById<ListView>(Resource.Id.listview).Adapter = adapter;
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error("error", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// Sets each of the five tab titles to the unselected background and text colours
            /// before SwitchTabView_Click highlights the chosen ones.
            /// </summary>
            private void ClearTabIndicators()
            {
                try
                {
                    Activity.FindViewById<TextView>(Resource.Id.tab1Title).SetBackgroundColor(Color.ParseColor("#ffffff"));
                    Activity.FindViewById<TextView>(Resource.Id.tab4Title).SetBackgroundColor(Color.ParseColor("#ffffff"));
                    Activity.FindViewById<TextView>(Resource.Id.tab2Title).SetBackgroundColor(Color.ParseColor("#ffffff"));
                    Activity.FindViewById<TextView>(Resource.Id.tab3Title).SetBackgroundColor(Color.ParseColor("#ffffff"));
                    Activity.FindViewById<TextView>(Resource.Id.tab5Title).SetBackgroundColor(Color.ParseColor("#ffffff"));
                    Activity.FindViewById<TextView>(Resource.Id.tab1Title).SetTextColor(Color.ParseColor("#D9195A"));
                    Activity.FindViewById<TextView>(Resource.Id.tab4Title).SetTextColor(Color.ParseColor("#D9195A"));
                    Activity.FindViewById<TextView>(Resource.Id.tab2Title).SetTextColor(Color.ParseColor("#D9195A"));
                    Activity.FindViewById<TextView>(Resource.Id.tab3Title).SetTextColor(Color.ParseColor("#D9195A"));
                    Activity.FindViewById<TextView>(Resource.Id.tab5Title).SetTextColor(Color.ParseColor("#D9195A"));
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error("error", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// e.Position indexes adapter.Feedbacklist, so the row tapped must be the item in that
            /// list at the same position; a null adapter or an index out of range ends in the
            /// catch.
            /// </summary>
            private void ShowQuries_Click(object sender, AdapterView.ItemClickEventArgs e)
            {
                try
                {
                    Activity2PersonClientModel activityModel = adapter.Feedbacklist[e.Position] as Activity2PersonClientModel;
                    // The tapped model goes to AskFeedbackActivity as a JSON string in the
                    // "Queries" extra, together with the ConverseType.
                    string serializedObject = Newtonsoft.Json.JsonConvert.SerializeObject(activityModel);
                    Intent intent = new Intent(this.Activity, typeof(AskFeedbackActivity));
                    intent.PutExtra("Queries", serializedObject);
                    intent.PutExtra("ConverseType", ConverseType.Query.ToString());
                    StartActivity(intent);
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
            }

            /// <summary>
            /// Chooses which of myConversations to list. If the user id preference is "42", an
            /// admin on tab2 sees items not created by 42 whose Status is not MarkedItHasAnswer;
            /// every other case sees items created by 42. The comparison is on
            /// CreatedByPersonId.ToString() against the stored string, so the two must share a
            /// format.
            /// </summary>
            private void PopulateQueryData(string tab = "")
            {
                try
                {
                    List<Activity2PersonClientModel> data = new List<Activity2PersonClientModel>();
                    bool isAdmin = !string.IsNullOrEmpty(Utility.GetUserPreference("ISADMIN")) && Utility.GetUserPreference("ISADMIN").ToLower().Equals("true");
                    // Both a non-empty tab and admin status are needed for the admin filter.
                    if (!string.IsNullOrEmpty(tab) & isAdmin)
                    {
                        data = myConversations.Where(m => (m.CreatedByPersonId.ToString() != Utility.GetUserPreference("UserUniqueId")) && (m.Status != ConversationStatusType.MarkedItHasAnswer.ToString())).ToList();//For Admin
                    }
                    else
                    {
                        data = myConversations.Where(m => m.CreatedByPersonId.ToString() == Utility.GetUserPreference("UserUniqueId")).ToList();
                    }
                    // With no rows, only the empty layout is shown; the adapter keeps whatever it
                    // held before.
                    if (data == null || data.Count <= 0)
                    {
                        Activity.FindViewById<RelativeLayout>(Resource.Id.emptylayout).Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        Activity.FindViewById<RelativeLayout>(Resource.Id.emptylayout).Visibility = ViewStates.Gone;
                        PopulateConverseTableData(data);
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
            }


            /// <summary>
            /// Sorts a copy of the FAQ entries newest first by CreatedDateTime, hides the empty
            /// layout and passes the copy on. A null or empty list shows the empty layout instead.
            /// </summary>
            public void QuestionsTableView()
            {
                try
                {
                    if (questions != null && questions.Count > 0)
                    {
                        List<Activity2PersonClientModel> data = new List<Activity2PersonClientModel>();
                        // OrderByDescending builds a new list, so the order of the shared
                        // questions field is unchanged.
                        data = questions.OrderByDescending(m => m.CreatedDateTime).ToList();

                        Activity.FindViewById<RelativeLayout>(Resource.Id.emptylayout).Visibility = ViewStates.Gone;
                        PopulateQuestionTableData(data);
                    }
                    else
                    {
                        //No data available
                        Activity.FindViewById<RelativeLayout>(Resource.Id.emptylayout).Visibility = ViewStates.Visible;
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
            }

            /// <summary>
            /// Populates the table data.
            /// </summary>
            /// <param name="data">The data.</param>
            private void PopulateConverseTableData(List<Activity2PersonClientModel> data)
            {
                try
                {
                    // The first call wraps the given list itself in a new adapter. Later calls
                    // rebind the same adapter and replace its contents in place.
                    if (adapter == null)
                    {
                        adapter = new FeedbackAdapter(this.Activity as BaseActivity, data);
                        this.Activity.FindViewById<ListView>(Resource.Id.listview).Adapter = adapter;
                    }
                    else
                    {
                        this.Activity.FindViewById<ListView>(Resource.Id.listview).Adapter = adapter;
                        // Clear and AddRange change whichever list the adapter currently holds;
                        // after a search, that is the search result list.
                        adapter.Feedbacklist.Clear();
                        adapter.Feedbacklist.AddRange(data);
                        adapter.NotifyDataSetChanged();
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
            }

            private void PopulateQuestionTableData(List<Activity2PersonClientModel> data)
            {
            }

            #endregion  
        }
        #endregion
    }
}
