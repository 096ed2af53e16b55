/*
 * Tears down the signed-in session and opens the login screen, and drives a schedule wall that
 * lists a month of scheduled events grouped by day. For the schedule, OnCreateView inflates the
 * layout, then OnActivityCreated wires the filter bar, tabs, search box, swipe-to-refresh and sync
 * button. Those handlers and OnResume reload through PopulateScheduleData with the current year
 * and month. PopulateScheduleDataToListView reads scheduled rows from the local SQLite store,
 * flattens them into one header row per day followed by that day's items, and binds the result to
 * the schedule list through a single reused adapter. The filter dialog keeps its choice in the
 * "FilterWallData" user preference, and GetScheduleOptionList's titles are the keys that
 * preference and SortUserDateModelList's cases compare against.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Project9Android.Activities;
using Project9Android.Adapters;
using Project9Android.Util;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using static Android.Widget.AdapterView;
using static Android.Widget.SearchView;

namespace Project9Android.Fragments
{
    public partial class HomeFragment : BaseFragment
    {
        public partial class MainWallsFragment : BaseFragment
        {
            private Project9Entities.Helpers.WallDataHelper allWallDataInfo = new Project9Entities.Helpers.WallDataHelper();
            private string wallFilterType = "all";
            private List<Project9Entities.OperationalEntities.Activity2PersonClientModel> currentList = new List<Project9Entities.OperationalEntities.Activity2PersonClientModel>();

            internal void InvalidTokenNotification()
            {
                try
                {
                    // All the steps run on the UI thread because they show a dialog, start an
                    // activity and finish the current one.
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.ShowProgressDialogWithOutHeader(Activity, "Session timed out. Please login again.", string.Empty);
                        // Preferences are removed first, and then UserUniqueId is explicitly set
                        // to null as well.
                        Utility.RemoveUserPreferences(Activity);
                        Intent intent = new Intent(Application.Context, typeof(LoginActivity));
                        Utility.SetUserPreference("UserUniqueId", null);
                        // The old user's connection is closed, so its pushes reach no later user.
                        Utility.MainConnection.Close();
                        // NewTask lets login start in a new task if needed, and SingleTop reuses a
                        // login instance already at the top instead of stacking another one.
                        intent.AddFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                        StartActivity(intent);
                        // The local SQLite data is deleted after login is started and before the
                        // current activity finishes, so the signed-out user's cached rows are gone
                        // once the screen closes.
                        LocalDB.SQLiteDB.Instance.DeleteSQLiteTable();
                        Activity.Finish();
                    });
                }
                catch (System.Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }
        }

        public partial class ScheduleWallsFragment : BaseFragment, DatePickerDialog.IOnDateSetListener
        {
            /// <summary>
            /// Static, so one value is shared by every ScheduleWallsFragment instance and survives
            /// the fragment being recreated within the same process.
            /// </summary>
            private static bool isUpdatedWall;

            public static bool IsUpdatedWall
            {
                get
                {
                    return isUpdatedWall;
                }

                set
                {
                    isUpdatedWall = value;
                }
            }

            private View view;
            private CustomListScheduleDataAdapter customListviewDataAdapter;
            private Dialog wallFilterDialog;
            private FilterDialogDataAdapter spinnerAdapter;
            private List<Project9Android.Models.CustomScheduleModel> customScheduleModelList;
            /// <summary>
            /// Every reload path in these members sets this back to false before calling
            /// PopulateScheduleData.
            /// </summary>
            private bool scheduleDataisSynced = false;
            private CustomListScheduleDataAdapter adapter;

            public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
            {
                // Use this to return your custom view for this Fragment
                try
                {
                    // If inflation throws, the error is logged and handled, and the field's
                    // current value is returned, which is null on first creation.
                    view = inflater.Inflate(Resource.Layout.LayoutScheduleWall, container, false);
                }
                catch (System.Exception ex)
                {
                    Android.Util.Log.Error("Error", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }

                return view;
            }

            public override void OnActivityCreated(Bundle savedInstanceState)
            {
                base.OnActivityCreated(savedInstanceState);
                try
                {
                    // The filter bar and filter icon are looked up through Activity rather than
                    // the fragment view, so they must exist in the host activity's layout. A
                    // missing id yields null, the Click subscription throws, and the catch is
                    // reached with the rest of the screen left unwired.
                    var tvScheduleDateTime = Activity.FindViewById<LinearLayout>(Resource.Id.ll_SchedulewallFilter);
                    tvScheduleDateTime.Click += ScheduleDateTime_Click;
                    var ImgBtnfilterScheduleData = Activity.FindViewById<ImageView>(Resource.Id.imgbtnActivityWallFilter);
                    ImgBtnfilterScheduleData.Click += FilterScheduleData_Click;

                    var mSwipeRefreshLayout = view.FindViewById<SwipeRefreshLayout>(Resource.Id.scheduleSwipe_refresh_layout);

                    View headerView = ((LayoutInflater)Activity.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.FavouritesListHeader, null, false);

                    // Adding a header view shifts ListView positions by one, so the first adapter
                    // row is position 1 in item-click positions.
                    view.FindViewById<ListView>(Resource.Id.listview_schedule).AddHeaderView(headerView);

                    //Text to separate the All, Important etc listings by which we are refering within the code as tab, not in any UI sense.
                    //Ahead note that this text corresponds to an id in the header, in an inner layout, hence the find. 
                    //This is fine as the header is part of the main layout.
                    view.FindViewById<TextView>(Resource.Id.allFavourites).Text = "MY";

                    // Handle the UI of the tabs  
                    var all = view.FindViewById<LinearLayout>(Resource.Id.ll_FavouriteTab);
                    var important = view.FindViewById<LinearLayout>(Resource.Id.ll_importantTab);
                    var favorites = view.FindViewById<LinearLayout>(Resource.Id.ll_favouriteTab);
                    // All three tabs share one handler, which tells them apart by their Tag
                    // strings.
                    all.Click += SwitchTabView_Click;
                    important.Click += SwitchTabView_Click;
                    favorites.Click += SwitchTabView_Click;

                    //Search Messages
                    var searchView = view.FindViewById<SearchView>(Resource.Id.searchView);
                    // SearchMessagesByName runs on every change to the query text, not only on
                    // submit.
                    searchView.QueryTextChange += SearchMessagesByName;

                    //Apply the light font to the filter tab labels.
                    Utility.SetTypeFacePoppinsLight(Activity, view.FindViewById<TextView>(Resource.Id.openlabelFilter), Android.Graphics.TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(Activity, view.FindViewById<TextView>(Resource.Id.importantlabelFilter), Android.Graphics.TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(Activity, view.FindViewById<TextView>(Resource.Id.allFavourites), Android.Graphics.TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(Activity, view.FindViewById<TextView>(Resource.Id.favouritelabelFilter), Android.Graphics.TypefaceStyle.Normal);

                    searchView.SetQueryHint("Search");

                    mSwipeRefreshLayout.SetColorSchemeResources(Resource.Color.action_border_blue, Resource.Color.action_border_blue, Resource.Color.action_border_blue, Resource.Color.action_border_blue);
                    // The spinner stays on for the 2000 ms delay posted on the fragment's view
                    // before the current month reloads. PopulateScheduleDataToListView turns the
                    // spinner off at its end.
                    mSwipeRefreshLayout.Refresh += delegate (object sender, EventArgs e)
                    {
                        mSwipeRefreshLayout.Refreshing = true;
                        View.PostDelayed(() =>
                        {
                            scheduleDataisSynced = false;
                            PopulateScheduleData(DateTime.Now.Year, DateTime.Now.Month, "");
                        }, 2000);
                    };
                    var imgbtnSychronize = view.FindViewById<ImageView>(Resource.Id.imgsync);
                    imgbtnSychronize.Click += delegate (object sender, EventArgs e)
                    {
                        // Without a network the sync stops here with a toast, and the sync flag
                        // and list are left untouched.
                        if (!Utility.ISNETWORKAVAILABLE)
                        {
                            Toast.MakeText(Activity, "Please Connect to intertnet to sync.", ToastLength.Long).Show();
                            return;
                        }

                        scheduleDataisSynced = false;
                        PopulateScheduleData(DateTime.Now.Year, DateTime.Now.Month, "Syncing...");
                    };
                    var composeTopic = view.FindViewById<ImageView>(Resource.Id.imgbtnCreateThreads);

                    composeTopic.Click += delegate (object sender, EventArgs e)
                    {
                    };
                }
                catch (System.Exception ex)
                {
                    Android.Util.Log.Error("Error", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// Builds a fresh option list and dialog on every tap, highlights the option saved in
            /// "FilterWallData", and hands selection to FilterScheduleDataBasedOnSelection_Click.
            /// </summary>
            private void FilterScheduleData_Click(object sender, EventArgs e)
            {
                try
                {
                    var spinnerItemsList = GetScheduleOptionList();
                    spinnerAdapter = new FilterDialogDataAdapter(Activity, spinnerItemsList, "sorting");
                    //Reset all other rows.
                    spinnerItemsList.Select(x => x.SlideIndicator = Android.Graphics.Color.ParseColor("#ffffff")).ToList();
                    spinnerItemsList.Select(x => x.TextColor = Android.Graphics.Color.ParseColor("#000000")).ToList();
                    spinnerItemsList.Select(x => x.SelectBackGroundIndicator = Android.Graphics.Color.ParseColor("#ffffff")).ToList();

                    // With no saved preference, or a saved title not in the list, nothing matches
                    // and every row stays plain.
                    var element = spinnerItemsList.Where(m => m.Title.Equals(Utility.GetUserPreference("FilterWallData"))).FirstOrDefault();
                    if (element != null)
                    {
                        element.SlideIndicator = Android.Graphics.Color.ParseColor("#D9195A");
                        element.TextColor = Android.Graphics.Color.ParseColor("#D9195A");
                        element.SelectBackGroundIndicator = Android.Graphics.Color.ParseColor("#fef7f8");
                    }
                    wallFilterDialog = new Dialog(Activity);

                    // 1 is the Android no-title window feature, so the dialog shows no title bar
                    // above the filter layout.
                    wallFilterDialog.RequestWindowFeature(1);
                    wallFilterDialog.SetCanceledOnTouchOutside(true);
                    wallFilterDialog.SetContentView(Resource.Layout.filter);
                    wallFilterDialog.SetCancelable(true);
                    wallFilterDialog.Window.SetBackgroundDrawable(new ColorDrawable(Android.Graphics.Color.Transparent));
                    var listView = wallFilterDialog.FindViewById<ListView>(Resource.Id.lvfilterAndSortListview);
                    listView.Adapter = spinnerAdapter;
                    // A new dialog and list view are created on each tap, so this handler is
                    // attached once per dialog and never accumulates.
                    listView.ItemClick += FilterScheduleDataBasedOnSelection_Click;
                    var window = wallFilterDialog.Window;
                    // -1 and -2 are the Android match-parent and wrap-content sizes: full width,
                    // with height sized to the options.
                    window.SetLayout(-1, -2);
                    window.SetGravity(GravityFlags.Center);
                    wallFilterDialog.Show();
                }
                catch (System.Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            private void FilterScheduleDataBasedOnSelection_Click(object sender, ItemClickEventArgs e)
            {
                try
                {
                    // The dialog's list has no header view, so the click position indexes the
                    // adapter's list directly.
                    var selectedFilter = spinnerAdapter.SpinnerItemsList[e.Position];
                    Utility.SetUserPreference("FilterWallData", selectedFilter.Title);
                    // None of the four titles from GetScheduleOptionList lowercases to "schedule",
                    // so choosing any of them shows the filter icon. The events icon appears only
                    // for an option titled "schedule" in any casing.
                    if (selectedFilter.Title.ToString().ToLower().Equals("schedule"))
                    {
                        Activity.FindViewById<ImageView>(Resource.Id.imgbtnActivityWallFilter).SetImageResource(Resource.Drawable.events);
                        Activity.FindViewById<ImageView>(Resource.Id.imgbtnActivityWallFilter).SetColorFilter(Color.White);
                    }
                    else
                    {
                        Activity.FindViewById<ImageView>(Resource.Id.imgbtnActivityWallFilter).SetImageResource(Resource.Drawable.filter);
                        Activity.FindViewById<ImageView>(Resource.Id.imgbtnActivityWallFilter).SetColorFilter(Color.White);
                    }
                    // This only saves the choice and swaps the icon; the list itself is not
                    // re-filtered here.
                    wallFilterDialog.Dismiss();
                }
                catch (System.Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }


            /// <summary>
            /// Returns the rows of one filter option, newest CreatedDateTime first. An option title
            /// outside the four cases returns an empty list. For example, "Decline" with a BlogPost
            /// row created at 10:00 and a BlogRead row at 11:00 returns the BlogRead row first.
            /// </summary>
            private List<Project9Entities.OperationalEntities.Activity2PersonClientModel> SortUserDateModelList(string filterType, List<Project9Entities.OperationalEntities.Activity2PersonClientModel> filterList)
            {

                List<Project9Entities.OperationalEntities.Activity2PersonClientModel> sortList = new List<Project9Entities.OperationalEntities.Activity2PersonClientModel>();
                try
                {
                    switch (filterType)
                    {
                        case "Accept":
                            // "Accept" keeps rows whose ActionType is in
                            // HomeFragment.WallActivities, matched as stored. The other cases
                            // compare ActionType case-insensitively against one or two
                            // ActivityType names.
                            sortList = filterList.Where(x => HomeFragment.WallActivities.Contains(x.ActionType)).OrderByDescending(x => x.CreatedDateTime).ToList();
                            break;
                        case "Tentative":
                            sortList = filterList.Where(m => m.ActionType.ToLowerInvariant().Equals(Util.ActivityType.BenefitPost.ToString().ToLowerInvariant())).OrderByDescending(m => m.CreatedDateTime).ToList();
                            break;
                        case "Decline":
                            sortList = filterList.Where(m => m.ActionType.ToLowerInvariant().Equals(Util.ActivityType.BlogRead.ToString().ToLowerInvariant()) || m.ActionType.ToLowerInvariant().Equals(Util.ActivityType.BlogPost.ToString().ToLowerInvariant())).OrderByDescending(m => m.CreatedDateTime).ToList();
                            break;
                        case "Pending":
                            sortList = filterList.Where(m => m.ActionType.ToLowerInvariant().Equals(Util.ActivityType.SurveyCreated.ToString().ToLowerInvariant())).OrderByDescending(m => m.CreatedDateTime).ToList();
                            break;
                    }
                }
                catch (System.Exception ex)
                {
                    // A row with a null ActionType throws inside the Tentative, Decline or Pending
                    // filters. The assignment never completes, so the empty list created above is
                    // returned.
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                    Android.Util.Log.Error("YUVA KERATALU", ex.Message);
                }
                return sortList;
            }

            /// <summary>
            /// Gets the schedule filter options.
            /// </summary>
            /// <returns>The menu items.</returns>
            private List<Project9Android.Models.MenuItem> GetScheduleOptionList()
            {
                // Builds the four filter options in fixed order: Accept, Tentative, Decline,
                // Pending. Their titles are the exact keys SortUserDateModelList switches on and
                // FilterScheduleData_Click compares with the saved preference.
                List<Project9Android.Models.MenuItem> menulist = new List<Project9Android.Models.MenuItem>();
                try
                {
                    // Every item is given the selected-state slider and background colours here;
                    // FilterScheduleData_Click resets them and recolours only the saved choice.
                    var txtColor = Android.Graphics.Color.ParseColor("#000000");
                    var sliderColor = Android.Graphics.Color.ParseColor("#D9195A");
                    var selectedBackGroudcolor = Android.Graphics.Color.ParseColor("#fef7f8");
                    Project9Android.Models.MenuItem listItem1 = new Project9Android.Models.MenuItem();
                    listItem1.Color = Android.Graphics.Color.White;
                    listItem1.TextColor = txtColor;
                    listItem1.Title = "Accept";
                    listItem1.SlideIndicator = sliderColor;
                    listItem1.SelectBackGroundIndicator = selectedBackGroudcolor;
                    listItem1.ImageUrl = Resource.Drawable.acceptIcon;
                    listItem1.FontWeight = Android.Graphics.TypefaceStyle.Normal;
                    menulist.Add(listItem1);
                    Project9Android.Models.MenuItem listItem2 = new Project9Android.Models.MenuItem();
                    listItem2.Color = Android.Graphics.Color.White;
                    listItem2.TextColor = txtColor;
                    listItem2.Title = "Tentative";
                    listItem2.SlideIndicator = sliderColor;
                    listItem2.SelectBackGroundIndicator = selectedBackGroudcolor;
                    listItem2.ImageUrl = Resource.Drawable.tentativeIcon;
                    listItem2.FontWeight = Android.Graphics.TypefaceStyle.Normal;
                    menulist.Add(listItem2);
                    Project9Android.Models.MenuItem listItem3 = new Project9Android.Models.MenuItem();
                    listItem3.Color = Android.Graphics.Color.White;
                    listItem3.TextColor = txtColor;
                    listItem3.Title = "Decline";
                    listItem3.SlideIndicator = sliderColor;
                    listItem3.SelectBackGroundIndicator = selectedBackGroudcolor;
                    listItem3.ImageUrl = Resource.Drawable.declineIcon;
                    listItem3.FontWeight = Android.Graphics.TypefaceStyle.Normal;
                    menulist.Add(listItem3);
                    Project9Android.Models.MenuItem listItem4 = new Project9Android.Models.MenuItem();
                    listItem4.Color = Android.Graphics.Color.White;
                    listItem4.TextColor = txtColor;
                    listItem4.Title = "Pending";
                    listItem4.SlideIndicator = sliderColor;
                    listItem4.SelectBackGroundIndicator = selectedBackGroudcolor;
                    listItem4.ImageUrl = Resource.Drawable.pendingIcon;
                    listItem4.FontWeight = Android.Graphics.TypefaceStyle.Normal;
                    menulist.Add(listItem4);
                }
                catch (System.Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
                return menulist;
            }

            /// <summary>
            /// Handle the On Click on tabs(All, Important, etc)
            /// </summary>
            /// <param name="sender">Sender.</param>
            /// <param name="e">Event args.</param>
            private void SwitchTabView_Click(object sender, EventArgs e)
            {
                try
                {
                    // The sender's Tag picks the tab. A sender that is not a LinearLayout, or one
                    // with a null Tag, throws a NullReferenceException that lands in the catch.
                    var item = (sender as LinearLayout);

                    var tag = item.Tag.ToString();
                    // All three indicator views are hidden first, so at most one is visible after
                    // the switch.
                    view.FindViewById<View>(Resource.Id.viewAll).Visibility = ViewStates.Invisible;
                    view.FindViewById<View>(Resource.Id.viewImportant).Visibility = ViewStates.Invisible;
                    view.FindViewById<View>(Resource.Id.viewFavourite).Visibility = ViewStates.Invisible;

                    // A Tag other than all, important or favourites (any casing) leaves every
                    // indicator hidden and does not reload. The three matching tabs currently
                    // reload the same current-month data.
                    switch (tag.ToLower())
                    {
                        case "all":
                            view.FindViewById<View>(Resource.Id.viewAll).Visibility = ViewStates.Visible;
                            PopulateScheduleData(DateTime.Now.Year, DateTime.Now.Month, "");

                            break;

                        case "important":
                            view.FindViewById<View>(Resource.Id.viewImportant).Visibility = ViewStates.Visible;
                            PopulateScheduleData(DateTime.Now.Year, DateTime.Now.Month, "");
                            break;

                        case "favourites":
                            view.FindViewById<View>(Resource.Id.viewFavourite).Visibility = ViewStates.Visible;
                            PopulateScheduleData(DateTime.Now.Year, DateTime.Now.Month, "");
                            break;
                    }
                }
                catch (System.Exception ex)
                {
                    Android.Util.Log.Error("ERROR", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            public override void OnResume()
            {
                base.OnResume();

                try
                {
                    // A non-empty "ScheduleData" preference acts as a one-shot request to reload
                    // when the screen comes back to the front.
                    var scheduleData = Utility.GetUserPreference("ScheduleData");
                    if (!System.String.IsNullOrEmpty(scheduleData))
                    {
                        scheduleDataisSynced = false;
                        PopulateScheduleData(DateTime.Now.Year, DateTime.Now.Month, "reloading");
                        // The flag is cleared after the reload is started, so later resumes do not
                        // reload again until the preference is set anew.
                        Utility.SetUserPreference("ScheduleData", null);
                    }
                }
                catch (System.Exception ex)
                {
                    Android.Util.Log.Error("ERROR", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
            {
                try
                {
                    // The date is read from the picker's DateTime rather than the callback
                    // parameters, and stored in schudleDate before the list is rebuilt starting on
                    // that day.
                    schudleDate = view.DateTime.Date;
                    PopulateScheduleDataToListView(schudleDate.Year, schudleDate.Month, schudleDate.Day);
                }
                catch (System.Exception ex)
                {
                    Android.Util.Log.Error("ERROR", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }
            /// <summary>
            /// Populates the all schedule data to list view.
            /// </summary>
            /// <param name="currentYear">Current year.</param>
            /// <param name="currentMonth">Current month.</param>
            /// <param name="currentDay">Current day.</param>
            public void PopulateScheduleDataToListView(int currentYear, int currentMonth, int currentDay = 28)
            {
                try
                {
                    // Only rows with a non-empty ActionType equal to ScheduleCreated, ignoring
                    // case, are scheduled events. Rows without an action type are dropped here
                    // rather than throwing.
                    var activity2PersonsData = LocalDB.SQLiteDB.Instance.GetActivity2PersonsData().Where(x => !string.IsNullOrEmpty(x.ActionType) && x.ActionType.ToLowerInvariant().Equals(ActivityType.ScheduleCreated.ToString().ToLowerInvariant())).ToList();

                    // The range starts on the year, month and day passed by the caller.
                    // The day count comes from the requested month. Starting after the 1st, the
                    // range runs past the month end into the following month.
                    var numberOfDaysInMonth = DateTime.DaysInMonth(currentYear, currentMonth);
                    // The same list instance is cleared and refilled on later calls instead of
                    // being replaced.
                    if (customScheduleModelList == null)
                    {
                        customScheduleModelList = new List<Project9Android.Models.CustomScheduleModel>();
                    }
                    else
                    {
                        customScheduleModelList.Clear();
                    }
                    // A currentDay past the end of the requested month, such as 31 in a 30-day
                    // month, throws here. The catch then handles it with the list already cleared
                    // and the adapter not updated.
                    var monthStartDate = new DateTime(currentYear, currentMonth, currentDay);

                    // One header is built per day, and the loop runs as many days as the requested
                    // month has. For example, a 30-day month with currentDay 28 gives the 28th to
                    // the 30th, then the 1st to the 27th of the following month.
                    for (int i = 0; i < numberOfDaysInMonth; i++)
                    {
                        var date = new Project9Android.Models.CustomScheduleModel();
                        string monthName = " ";
                        var currentMonthDate = monthStartDate.AddDays(i);
                        // The month name is taken from the current day, so days that roll into
                        // the next month show that month's name.
                        var nameofthemonth = CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(currentMonthDate.Month);
                        var day = currentMonthDate.Day.ToString("00");
                        // DayOfWeek.ToString gives the English enum name whatever the culture,
                        // while the month name above follows the device's current culture.
                        var nameOfTheDay = currentMonthDate.DayOfWeek.ToString();
                        // TODAY, YESTERDAY and TOMORROW are chosen by the day's date, and only
                        // when the requested month is the current one.
                        if (currentMonthDate.Date == DateTime.Today)
                        {
                            if (currentYear == DateTime.Now.Year && currentMonth == DateTime.Now.Month)
                            {
                                monthName = "TODAY • ";
                                // Indexpathfortoday holds the day offset i, not the row position
                                // in the flattened list, which also contains item rows.
                                date.Indexpathfortoday = i;
                            }
                        }
                        else if (currentMonthDate.Date == DateTime.Today.AddDays(-1))
                        {
                            if (currentYear == DateTime.Now.Year && currentMonth == DateTime.Now.Month)
                            {
                                monthName = "YESTERDAY • ";
                            }
                        }
                        else if (currentMonthDate.Date == DateTime.Today.AddDays(1))
                        {
                            if (currentYear == DateTime.Now.Year && currentMonth == DateTime.Now.Month)
                            {
                                monthName = "TOMORROW • ";
                            }
                        }

                        // The label is the prefix, weekday, month name and two-digit day,
                        // upper-cased invariantly. For example, if today is a Friday the 7th in
                        // the current month, the label is "TODAY • FRIDAY, ", then the upper-cased
                        // month name, then " 07". Days without a prefix start with a single space.
                        monthName = monthName + nameOfTheDay + ", " + nameofthemonth + " " + day;

                        date.MonthName = monthName.ToUpperInvariant();
                        date.ItemType = Util.ItemType.ListHeader.ToString();
                        // Events are matched by calendar year, month and day of FromDateTime, so
                        // the time of day is ignored. Rows with no FromDateTime never appear.
                        var innerMessageList = activity2PersonsData.Where(x =>
                                                                            x.FromDateTime.HasValue &&
                                                                            currentMonthDate.Date.Day == x.FromDateTime.Value.Day &&
                                                                            x.FromDateTime.HasValue &&
                                                                            currentMonthDate.Date.Month == x.FromDateTime.Value.Month &&
                                                                            x.FromDateTime.HasValue && currentMonthDate.Date.Year == x.FromDateTime.Value.Year).ToList();
                        var customModelInnerList = new List<Project9Android.Models.CustomScheduleModel>();
                        if (innerMessageList != null && innerMessageList.Count > 0)
                        {
                            foreach (var innerModel in innerMessageList)
                            {
                                var customInnerModel = new Project9Android.Models.CustomScheduleModel();
                                // Each matching row becomes one item that keeps the source row and
                                // its Id as a string. A blank title falls back to "No event".
                                customInnerModel.EventName = string.IsNullOrEmpty(innerModel.RelevantDataTitle) ? "No event" : innerModel.RelevantDataTitle;
                                customInnerModel.ItemType = Util.ItemType.ListItem.ToString();
                                customInnerModel.PersonClientModel = innerModel;
                                customInnerModel.ScheduleId = innerModel.Id.ToString();
                                customModelInnerList.Add(customInnerModel);
                            }
                        }
                        else
                        {
                            // A day with no events still gets one placeholder item, so every
                            // header is followed by at least one row. This placeholder has no
                            // PersonClientModel or ScheduleId.
                            var customInnerModelNew = new Project9Android.Models.CustomScheduleModel();
                            customInnerModelNew.EventName = "No event";
                            customInnerModelNew.Status = string.Empty;
                            customInnerModelNew.ItemType = Util.ItemType.ListItem.ToString();
                            customModelInnerList.Add(customInnerModelNew);
                        }
                        // Each header is added directly before its own items, which keeps the
                        // flattened order the adapter relies on: header, items, next header.
                        customScheduleModelList.Add(date);
                        customScheduleModelList.AddRange(customModelInnerList);
                    }
                    // After the first call the existing adapter is given the rebuilt list and
                    // notified. Only the first call creates an adapter and attaches it to the list
                    // view.
                    if (customListviewDataAdapter != null)
                    {
                        customListviewDataAdapter.ListOfThreads = customScheduleModelList;
                        customListviewDataAdapter.NotifyDataSetChanged();
                    }
                    else
                    {
                        customListviewDataAdapter = new CustomListScheduleDataAdapter(Activity as BaseActivity, customScheduleModelList);
                        view.FindViewById<ListView>(Resource.Id.listview_schedule).Adapter = customListviewDataAdapter;
                    }
                    // The swipe spinner is stopped on success; if an exception is caught above,
                    // this line is skipped and the spinner keeps showing.
                    view.FindViewById<SwipeRefreshLayout>(Resource.Id.scheduleSwipe_refresh_layout).Refreshing = false;
                }
                catch (System.Exception ex)
                {
                    Android.Util.Log.Error("Error", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }
        }
    }
}
