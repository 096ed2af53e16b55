/*
 * Builds the home screen: HomeFragment hosts a four-page ViewPager fed by HomeWallPagerAdapter and
 * links the tab buttons in the host activity's layout to page changes. Each time a page is
 * selected, it restyles the activity's header and tab bar for that page. State is shared
 * statically: the most recently constructed instance through Instance, lazily created lists of
 * activities, questions and options, and the wall template and activity type lists.
 * UpdateWallActivities lets a caller holding an Intent move to a page and refresh the walls page.
 * The nested MainWallsFragment merges server question and option changes into the local database
 * and the static lists, and inflates the walls layout. OnActivityCreated must run first, because
 * it assigns pager and HomePagerAdapter, which the other handlers use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

using Android.OS;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Project9Android.Adapters;
using Android.Content.PM;
using Android.Views.InputMethods;
using Android.Support.V4.View;
using Android.Graphics;
using Newtonsoft.Json;
using Project9Entities.Entities;
using Project9Entities.Helpers;
using Project9Android.Util;
using Android.Support.V7.App;
using Project9Android.LocalDB;
using Java.Lang;
using Project9Entities.OperationalEntities;
using Android.Text;
using Android.Media;
using PCLServiceLib;
using Square.Picasso;

/// <summary>
/// Home fragment
/// </summary>
namespace Project9Android.Fragments
{
    public partial class HomeFragment: BaseFragment
    {
        //Local instance of HomeFragment.
        static HomeFragment instance;
        /// <summary>
        /// Filled once in OnActivityCreated from Utility and shared statically, so every reader
        /// sees the list from the latest setup.
        /// </summary>
        public static List<string> WallActivities;
        /// <summary>
        /// Also assigned in OnActivityCreated from Utility.GetWallActivityTypes and shared
        /// statically across instances.
        /// </summary>
        public static List<string> AcceptRewardActivityTypeList;
        /// <summary>
        /// Backing store for HomeWallActivity2PersonsData; it stays null until first read or
        /// assignment.
        /// </summary>
        static List<Activity2PersonClientModel> landingPageData;
        static List<Question> questionList;
        static List<OptionModel> optionModelList;
        //Singleton patterns used to return global instance of HomeFragment.
        public static HomeFragment Instance
        {
            // Returns whichever HomeFragment was constructed last, because the constructor
            // overwrites the static field; it is null until one has been created.
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Tint and text color applied to every tab by ClearTabIndicators to mark it as not
        /// selected.
        /// </summary>
        private string color = "#000000";
        /// <summary>
        /// Highlight color applied to the icon and label of the tab whose page is selected.
        /// </summary>
        private string selectedColor = "#D9195A";

        public HomeFragment()
        {
            // Each new instance replaces the previous one as the global Instance, so an older
            // fragment that is still alive is no longer reachable through it.
            instance = this;
        }

        /// <summary>
        /// Gets or sets the view pager.
        /// </summary>
        /// <value>The view pager.</value>
        public ViewPager pager { get; set; }

        public static List<Activity2PersonClientModel> HomeWallActivity2PersonsData
        {
            get
            { 
                // Lazy creation means readers never get null, and an empty list comes back before
                // anything is loaded; callers such as RemoveAll in MainWallsFragment rely on this.
                if (landingPageData == null) {
                    landingPageData = new List<Activity2PersonClientModel>();
                }
                return landingPageData;
            }
            // Assigning null is allowed; the next get then replaces it with a fresh empty list.
            set => landingPageData = value;
        }

        public static List<Question> QuestionsList
        {
            get
            { 
                if (questionList == null) {
                    questionList = new List<Question>();
                }
                return questionList;
            }
            set => questionList = value;
        }


        public static List<OptionModel> OptionsList
        {
            get
            {
                if (optionModelList == null)
                {
                    optionModelList = new List<OptionModel>();
                }
                return optionModelList;
            }
            set => optionModelList = value;
        }
        /// <summary>
        /// Assigned in OnActivityCreated and read by UpdateWallActivities and Pager_Selected to
        /// find the fragment shown at a given page index.
        /// </summary>
        private HomeWallPagerAdapter HomePagerAdapter { get; set; }
        #region Main Landing Page View

        /// <summary>
        /// Handles the Create view event.
        /// </summary>
        /// <returns>The create view.</returns>
        /// <param name="inflater">Inflater.</param>
        /// <param name="container">Container.</param>
        /// <param name="savedInstanceState">Saved instance state.</param>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Stays null if inflation throws, so the fragment then has no view of its own after
            // the exception is handled.
            View view = null;
            try {
                //View container for the fragment.
                view = inflater.Inflate(Resource.Layout.HomeViewPagerContainerLayout, container, false);
                
            } catch (System.Exception ex) {
                // The exception is passed to the shared handler with the host activity instead of
                // being rethrown, so fragment creation carries on.
                ExceptionHandler.Instance.HandleException(ex, Activity);
            }
            return view;
        }

        public override void OnActivityCreated(Bundle p0)
        {
            // The base call comes first so the host activity is fully attached before its views
            // are looked up.
            base.OnActivityCreated(p0);
            try
            {
                (Activity.FindViewById<ImageView>(Resource.Id.walls_home_tab_tab_layout)).SetColorFilter(Color.ParseColor(selectedColor));
                (Activity.FindViewById<TextView>(Resource.Id.walls_home_tab_tab_text)).SetTextColor(Color.ParseColor(selectedColor));

                (Activity.FindViewById<ImageView>(Resource.Id.home_view_pager_container_layout_home_tab_layout)).SetColorFilter(Color.White);
                (Activity.FindViewById<ImageView>(Resource.Id.home_view_pager_container_layout_settings_tab_layout)).SetColorFilter(Color.White);
                (Activity.FindViewById<ImageView>(Resource.Id.home_view_pager_container_layout_feedback_log_layout)).SetColorFilter(Color.White);
                (Activity.FindViewById<ImageView>(Resource.Id.home_view_pager_container_layout_schedule_log_layout)).SetColorFilter(Color.White);
                (Activity.FindViewById<ImageView>(Resource.Id.home_view_pager_container_layout_wall_schedule_tab_layout)).SetColorFilter(Color.White);


                (Activity.FindViewById<ImageView>(Resource.Id.home_view_pager_container_layout_feedback_log_layout)).SetImageResource(Resource.Drawable.Trans_Log);
                (Activity.FindViewById<ImageView>(Resource.Id.home_view_pager_container_layout_settings_tab_layout)).Visibility = ViewStates.Visible;

                // Applies the Poppins Light typeface to the label of each of the five tab texts in
                // the host activity's bar.
                Utility.SetTypeFacePoppinsLight(Activity, Activity.FindViewById<TextView>(Resource.Id.walls_home_tab_tab_text), TypefaceStyle.Normal);
                Utility.SetTypeFacePoppinsLight(Activity, Activity.FindViewById<TextView>(Resource.Id.third_home_tab_button_tab_layout), TypefaceStyle.Normal);
                Utility.SetTypeFacePoppinsLight(Activity, Activity.FindViewById<TextView>(Resource.Id.fourth_home_tab_tab_layout), TypefaceStyle.Normal);
                Utility.SetTypeFacePoppinsLight(Activity, Activity.FindViewById<TextView>(Resource.Id.fifth_home_tab_tab_layout), TypefaceStyle.Normal);
                Utility.SetTypeFacePoppinsLight(Activity, Activity.FindViewById<TextView>(Resource.Id.second_abtus_home_tab_tab_layout), TypefaceStyle.Normal);

                // The pager and the tab views are looked up on the host activity, not on this
                // fragment's inflated view, so the activity's layout must contain these ids; a
                // missing id gives null, and the exception that follows is caught below.
                pager = Activity.FindViewById<ViewPager>(Resource.Id.HomeViewPagerContainerLayout_Viewpager);
                // The handler is subscribed before the adapter is attached, so page selections
                // raised while the pager is being set up are already handled.
                pager.PageSelected += Pager_Selected;
                // The tag list fixes the page order: index 0 is walls, 1 is third, 2 is fifth and
                // 3 is fourth. The casts in Pager_Selected and the indexes used in TabClick depend
                // on this order.
                HomePagerAdapter = new HomeWallPagerAdapter(Activity.SupportFragmentManager, Activity as BaseActivity, new List<string> { "walls", "third", "fifth", "fourth" });
                // A limit of three pages on each side of the current page keeps all four pages
                // created, so GetCurrentFragment can usually find any of them once the pager has
                // laid out.
                pager.OffscreenPageLimit = 3;
                pager.Adapter = HomePagerAdapter;
                // Starts on the walls page, which matches the walls tab highlighted at the top of
                // this method.
                pager.SetCurrentItem(0, true);
                (Activity.FindViewById<LinearLayout>(Resource.Id.walls_home_tab_layout)).Click += delegate (object sender, EventArgs tab)
                {
                    // Every tab handler passes the clicked view to TabClick, which picks the page
                    // from that view's Tag, not from which handler fired.
                    TabClick(sender, tab, pager);
                };

                (Activity.FindViewById<TextView>(Resource.Id.second_abtus_home_tab_tab_layout)).Click += delegate (object sender, EventArgs tab)
                {
                    TabClick(sender, tab, pager);
                };

                (Activity.FindViewById<LinearLayout>(Resource.Id.third_home_tab_button_layout)).Click += delegate (object sender, EventArgs tab)
                {
                    TabClick(sender, tab, pager);
                };

                (Activity.FindViewById<TextView>(Resource.Id.fourth_home_tab_tab_layout)).Click += delegate (object sender, EventArgs tab)
                {
                    TabClick(sender, tab, pager);
                };

                (Activity.FindViewById<TextView>(Resource.Id.fifth_home_tab_tab_layout)).Click += delegate (object sender, EventArgs tab)
                {
                    TabClick(sender, tab, pager);
                };

                (Activity.FindViewById<ImageView>(Resource.Id.call_us_layout)).Click += delegate (object sender, EventArgs e)
                {
                // ActionDial only opens the dialer with the fixed number filled in; the user still
                // has to place the call.
                Intent abc = new Intent(Intent.ActionDial);
                abc.SetData(global::Android.Net.Uri.Parse("tel:+910000000000"));
                    Activity.StartActivity(abc);
                };

                // Both static lists are rebuilt every time the activity is created, replacing any
                // earlier values.
                WallActivities = Utility.GetWallTemplatesBasedOnRole("");
                (Activity.FindViewById<ImageView>(Resource.Id.home_view_pager_container_layout_feedback_log_layout)).Visibility = ViewStates.Visible;
                AcceptRewardActivityTypeList = Utility.GetWallActivityTypes("");
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, Activity);
                // Besides the shared handler, the message is written to the Android log under the
                // HomeFragment tag.
                Android.Util.Log.Error("HomeFragment", ex.Message);
            }
        }
        #region Load Landing Page.

        public void UpdateWallActivities(Android.Content.Intent intent) {
            try {
                // A null intent leaves the page and the data as they are.
                if (intent == null) { return; }
                int position = pager.CurrentItem;
                // The extra must be one of the strings "0" to "3" to choose a page. For example,
                // "2" selects page 2, while a missing or unknown value keeps the current page.
                var menuTag = intent.GetStringExtra("SelectedMenuItemName");
                // The switch only copies the digit into an index; any other non-empty value falls
                // through all cases and leaves position unchanged.
                if (!string.IsNullOrEmpty(menuTag)) {
                    switch (menuTag) {
                        case "0":
                        position = 0;
                        break;
                        case "1":
                        position = 1;
                        break;
                        case "2":
                        position = 2;
                        break;
                        case "3":
                        position = 3;
                        break;
                    }
                }
                // Leaves without moving the pager or refreshing anything while the adapter exists
                // but its Fragment property is still null.
                if (HomePagerAdapter != null && HomePagerAdapter.Fragment == null) { return; }
                // Only indexes 0 to 3 move the pager; any other value leaves it on its current
                // page.
                switch (position) {
                    case 0:
                    pager.SetCurrentItem(0, true);
                    break;
                    case 1:
                    pager.SetCurrentItem(1, true);
                    break;
                    case 2:
                    pager.SetCurrentItem(2, true);
                    break;
                    case 3:
                    pager.SetCurrentItem(3, true);
                    break;
                    default:
                    break;
                }
                // The type of the fragment at the chosen index decides the refresh, so with the
                // page order above only index 0 reaches the walls branch.
                if (HomePagerAdapter.GetCurrentFragment(position) is MainWallsFragment) {
                    MainWallsFragment wallsFragment = (MainWallsFragment)HomePagerAdapter.GetCurrentFragment(0);
                    if (wallsFragment != null) {
                        // The walls list is reloaded from the local database first, so a menu
                        // option or token notice that follows acts on current data.
                        wallsFragment.GetDataFromLocalDbAndPopulate();
                        // An optional menu option extra filters or repopulates the walls, and the
                        // pager is passed in so the walls page can work with it.
                        var selectedMenuOption = intent.GetStringExtra("SelectedMenuOption");
                        if (!string.IsNullOrEmpty(selectedMenuOption)) {
                            wallsFragment.PopulateDataBasedonMenuOption(selectedMenuOption, pager);
                        }
                        // Any non-empty value in the AUTHENTICATION_FAILED extra triggers the
                        // walls fragment's invalid-token notice; the value itself is not examined.
                        var invalidToken = intent.GetStringExtra("AUTHENTICATION_FAILED");
                        if (!string.IsNullOrEmpty(invalidToken)) {
                            wallsFragment.InvalidTokenNotification();
                        }
                    }
                }
                else if (HomePagerAdapter.GetCurrentFragment(position) is FeedbackFragment) {
                    FeedbackFragment thirdHomeFrag = (FeedbackFragment)HomePagerAdapter.GetCurrentFragment(position);
                }
                else if (HomePagerAdapter.GetCurrentFragment(position) is ScheduleWallsFragment) {
                    ScheduleWallsFragment fourthHomeFrag = (ScheduleWallsFragment)HomePagerAdapter.GetCurrentFragment(position);
                }
                else if (HomePagerAdapter.GetCurrentFragment(position) is ProfileFragment) {
                    ProfileFragment fifthHomeFrag = (ProfileFragment)HomePagerAdapter.GetCurrentFragment(position);
                }
            } catch (System.Exception ex) {
                ExceptionHandler.Instance.HandleException(ex, Activity);
            }
        }

        /// <summary>
        /// Runs on every page change. It first resets all tabs to the unselected color, then shows
        /// or hides the activity's header views for the new page and asks that page to refresh.
        /// </summary>
        void Pager_Selected(object sender, ViewPager.PageSelectedEventArgs e)
        {
            try {
                // Resetting first means only the tab highlighted by the matching case below stays
                // in the selected color.
                ClearTabIndicators();
                int position = e.Position;

                switch (position)
                {
                    case 0:
                        // Each case looks its fragment up first and returns early when it is not
                        // created yet. In that case all tabs stay unhighlighted and the header
                        // views keep their previous visibility.
                        Android.Support.V4.App.Fragment WallFragment = HomePagerAdapter.GetCurrentFragment(position);
                        if (WallFragment == null) { return; }
                        (Activity.FindViewById<ImageView>(Resource.Id.home_view_pager_container_layout_schedule_log_layout)).Visibility = ViewStates.Gone;
                        // On the walls page the walls tab is highlighted, and the header, schedule
                        // and profile views are hidden in the lines that follow.
                        Activity.FindViewById<ImageView>(Resource.Id.walls_home_tab_tab_layout).SetColorFilter(Color.ParseColor(selectedColor));
                        Activity.FindViewById<TextView>(Resource.Id.walls_home_tab_tab_text).SetTextColor(Color.ParseColor(selectedColor));

                        Activity.FindViewById<ImageView>(Resource.Id.walls_home_tab_tab_layout).SetColorFilter(Color.ParseColor(selectedColor));
                        (Activity.FindViewById<ImageView>(Resource.Id.main_profile_layout)).Visibility = ViewStates.Gone;
                        (Activity.FindViewById<ImageView>(Resource.Id.main_image)).Visibility = ViewStates.Gone;
                        (Activity.FindViewById<LinearLayout>(Resource.Id.main_label_container)).Visibility = ViewStates.Gone;
                        (Activity.FindViewById<ImageView>(Resource.Id.home_view_pager_container_layout_feedback_log_layout)).Visibility = ViewStates.Visible;
                        (Activity.FindViewById<ImageView>(Resource.Id.home_view_pager_container_layout_settings_tab_layout)).Visibility = ViewStates.Visible;
                        (Activity.FindViewById<LinearLayout>(Resource.Id.main_listview_headers_layout)).Visibility = ViewStates.Gone;
                        (Activity.FindViewById<LinearLayout>(Resource.Id.schedule_report_pager_container_layout)).Visibility = ViewStates.Gone;
                        (Activity.FindViewById<LinearLayout>(Resource.Id.fifth_home_tab_button_layout)).Visibility = ViewStates.Gone;
                        (Activity.FindViewById<ImageView>(Resource.Id.home_view_pager_container_layout_wall_schedule_tab_layout)).Visibility = ViewStates.Gone;
                        // The hard cast assumes the walls fragment is at index 0; another type
                        // there throws InvalidCastException, which is caught and handled below.
                        MainWallsFragment currFrag = (MainWallsFragment)HomePagerAdapter.GetCurrentFragment(position);

                        break;
                    case 1:
                        // Index 1 is the schedule page; it shows the schedule report container and
                        // profile icon and hides the feedback log button.
                        Android.Support.V4.App.Fragment ScheduleFragment = HomePagerAdapter.GetCurrentFragment(position);
                        if (ScheduleFragment == null) { return; }
                        Activity.FindViewById<ImageView>(Resource.Id.fourth_home_tab_tab_layout_imageView).SetColorFilter(Color.ParseColor(selectedColor));
                        Activity.FindViewById<TextView>(Resource.Id.fourth_home_tab_tab_layout).SetTextColor(Color.ParseColor(selectedColor));
                        (Activity.FindViewById<ImageView>(Resource.Id.home_view_pager_container_layout_wall_schedule_tab_layout)).Visibility = ViewStates.Gone;
                        (Activity.FindViewById<LinearLayout>(Resource.Id.schedule_report_pager_container_layout)).Visibility = ViewStates.Visible;
                        (Activity.FindViewById<LinearLayout>(Resource.Id.fifth_home_tab_button_layout)).Visibility = ViewStates.Gone;
                        (Activity.FindViewById<ImageView>(Resource.Id.main_profile_layout)).Visibility = ViewStates.Visible;
                        (Activity.FindViewById<LinearLayout>(Resource.Id.main_label_container)).Visibility = ViewStates.Gone;
                        (Activity.FindViewById<ImageView>(Resource.Id.main_image)).Visibility = ViewStates.Gone;
                        (Activity.FindViewById<ImageView>(Resource.Id.home_view_pager_container_layout_feedback_log_layout)).Visibility = ViewStates.Gone;
                        (Activity.FindViewById<ImageView>(Resource.Id.home_view_pager_container_layout_schedule_log_layout)).Visibility = ViewStates.Visible;
                        (Activity.FindViewById<ImageView>(Resource.Id.home_view_pager_container_layout_settings_tab_layout)).Visibility = ViewStates.Visible;
                        (Activity.FindViewById<LinearLayout>(Resource.Id.main_listview_headers_layout)).Visibility = ViewStates.Gone;
                        // The cast assumes index 1 holds a ScheduleWallsFragment, in line with the
                        // adapter's page order.
                        ScheduleWallsFragment thirdHomeFrag = (ScheduleWallsFragment)HomePagerAdapter.GetCurrentFragment(position);
                        if (thirdHomeFrag != null)
                        {
                            // Reloads the schedule for the current year and month each time the
                            // page is shown. For example, selecting the page in March of a given
                            // year asks for that year with month 3.
                            thirdHomeFrag.PopulateScheduleData(DateTime.Now.Year, DateTime.Now.Month, "");
                        }
                        break;
                    case 3:
                        // Index 3 highlights the tab whose views are named third, and it shows the
                        // wall schedule button tinted white.
                        Android.Support.V4.App.Fragment feedbackFragment = HomePagerAdapter.GetCurrentFragment(position);
                        if (feedbackFragment == null) { return; }
                        (Activity.FindViewById<ImageView>(Resource.Id.home_view_pager_container_layout_schedule_log_layout)).Visibility = ViewStates.Gone;
                        Activity.FindViewById<TextView>(Resource.Id.third_home_tab_button_tab_layout).SetTextColor(Color.ParseColor(selectedColor));
                        Activity.FindViewById<ImageView>(Resource.Id.third_home_tab_button_layout_imageview).SetColorFilter(Color.ParseColor(selectedColor));
                        (Activity.FindViewById<ImageView>(Resource.Id.home_view_pager_container_layout_wall_schedule_tab_layout)).SetColorFilter(Color.White);

                        (Activity.FindViewById<LinearLayout>(Resource.Id.fifth_home_tab_button_layout)).Visibility = ViewStates.Gone;
                        (Activity.FindViewById<ImageView>(Resource.Id.main_profile_layout)).Visibility = ViewStates.Gone;
                        (Activity.FindViewById<ImageView>(Resource.Id.home_view_pager_container_layout_wall_schedule_tab_layout)).Visibility = ViewStates.Visible;
                        (Activity.FindViewById<ImageView>(Resource.Id.main_image)).Visibility = ViewStates.Gone;
                        (Activity.FindViewById<ImageView>(Resource.Id.home_view_pager_container_layout_feedback_log_layout)).Visibility = ViewStates.Gone;
                        (Activity.FindViewById<ImageView>(Resource.Id.home_view_pager_container_layout_settings_tab_layout)).Visibility = ViewStates.Visible;
                        (Activity.FindViewById<LinearLayout>(Resource.Id.main_listview_headers_layout)).Visibility = ViewStates.Gone;
                        (Activity.FindViewById<LinearLayout>(Resource.Id.schedule_report_pager_container_layout)).Visibility = ViewStates.Gone;
                        (Activity.FindViewById<LinearLayout>(Resource.Id.main_label_container)).Visibility = ViewStates.Gone;
                        FeedbackFragment thirdframent = (FeedbackFragment)HomePagerAdapter.GetCurrentFragment(position);
                        break;
                    case 2:
                        // Index 2 holds the ProfileFragment; it shows the fifth tab's button
                        // layout and swaps the profile icon for the main image.
                        Android.Support.V4.App.Fragment AboutUsFragment = HomePagerAdapter.GetCurrentFragment(position);
                        if (AboutUsFragment == null) { return; }
                        (Activity.FindViewById<LinearLayout>(Resource.Id.fifth_home_tab_button_layout)).Visibility = ViewStates.Visible;
                        (Activity.FindViewById<ImageView>(Resource.Id.home_view_pager_container_layout_schedule_log_layout)).Visibility = ViewStates.Gone;
                        (Activity.FindViewById<ImageView>(Resource.Id.home_view_pager_container_layout_wall_schedule_tab_layout)).Visibility = ViewStates.Gone;
                        Activity.FindViewById<ImageView>(Resource.Id.fifth_home_tab_button_layout_imageview).SetColorFilter(Color.ParseColor(selectedColor));
                        Activity.FindViewById<TextView>(Resource.Id.fifth_home_tab_tab_layout).SetTextColor(Color.ParseColor(selectedColor));
                        Activity.FindViewById<ImageView>(Resource.Id.main_profile_layout).Visibility = ViewStates.Gone;
                        Activity.FindViewById<ImageView>(Resource.Id.main_profile_layout).SetColorFilter(Color.White);
                        // The main image is made visible and given the HealthHub drawable only on
                        // this page; the other cases hide it again.
                        Activity.FindViewById<ImageView>(Resource.Id.main_image).Visibility = ViewStates.Visible;
                        Activity.FindViewById<ImageView>(Resource.Id.main_image).SetImageResource(Resource.Drawable.HealthHub);
                        (Activity.FindViewById<ImageView>(Resource.Id.home_view_pager_container_layout_feedback_log_layout)).Visibility = ViewStates.Gone;
                        (Activity.FindViewById<ImageView>(Resource.Id.home_view_pager_container_layout_settings_tab_layout)).Visibility = ViewStates.Visible;
                        (Activity.FindViewById<ImageView>(Resource.Id.main_empty_imgview)).Visibility = ViewStates.Visible;
                        (Activity.FindViewById<LinearLayout>(Resource.Id.schedule_report_pager_container_layout)).Visibility = ViewStates.Gone;
                        // User details are repopulated on every visit to this page, not only on
                        // the first one.
                        ProfileFragment profileFrag = (ProfileFragment)HomePagerAdapter.GetCurrentFragment(position);
                        if (profileFrag != null)
                        {
                            profileFrag.PopulateUserDetails();
                        }
                        (Activity.FindViewById<LinearLayout>(Resource.Id.main_label_container)).Visibility = ViewStates.Gone;
                        break;
                    default:
                        break;
                }
            } catch(System.Exception ex) {
                // An exception in any case is passed to the shared handler, which can leave the
                // tab bar partly restyled.
                ExceptionHandler.Instance.HandleException(ex, Activity);
            }
        }

        /// <summary>
        /// The pager parameter is not read; the method always moves this.pager, the instance's
        /// pager.
        /// </summary>
        void TabClick(object sender, EventArgs tab, ViewPager pager)
        {
            try {
                // The device vibrates before the tag is read, so a click whose tag does not match
                // still vibrates.
                Project9Android.Util.Utility.VibrateMe(Activity);
                // The page comes from the clicked view's Tag, which the layout defines; a view
                // without a tag throws here and the exception is caught below.
                string currentTab = (sender as View).Tag.ToString();

                // Lower-casing makes the match case-insensitive. For example, a tag of "Fifth"
                // selects index 2, the page the adapter lists as "fifth".
                switch (currentTab.ToLower())
                {
                    case "walls":
                        this.pager.SetCurrentItem(0, true);
                        break;
                    case "second":
                        this.pager.SetCurrentItem(4, true);
                        break;
                    case "third":
                        this.pager.SetCurrentItem(1, true);
                        break;
                    case "fourth":
                        this.pager.SetCurrentItem(3, true);
                        break;
                    case "fifth":
                        this.pager.SetCurrentItem(2, true);
                        break;
                    default:
                        break;
                }
            } catch (System.Exception ex) {
                ExceptionHandler.Instance.HandleException(ex, Activity);
            }
        }

        /// <summary>
        /// Clears the tab indicators.
        /// </summary>
        private void ClearTabIndicators()
        {
            // Tints every tab icon and label, including the call-us icon, with the unselected
            // color; Pager_Selected then re-highlights only the chosen tab.
            try {
                (Activity.FindViewById<ImageView>(Resource.Id.walls_home_tab_tab_layout)).SetColorFilter(Color.ParseColor(color));
                (Activity.FindViewById<ImageView>(Resource.Id.call_us_layout)).SetColorFilter(Color.ParseColor(color));
                (Activity.FindViewById<ImageView>(Resource.Id.fourth_home_tab_tab_layout_imageView)).SetColorFilter(Color.ParseColor(color));
                (Activity.FindViewById<ImageView>(Resource.Id.third_home_tab_button_layout_imageview)).SetColorFilter(Color.ParseColor(color));
                (Activity.FindViewById<ImageView>(Resource.Id.fifth_home_tab_button_layout_imageview)).SetColorFilter(Color.ParseColor(color));

                (Activity.FindViewById<TextView>(Resource.Id.walls_home_tab_tab_text)).SetTextColor(Color.ParseColor(color));
                (Activity.FindViewById<TextView>(Resource.Id.fourth_home_tab_tab_layout)).SetTextColor(Color.ParseColor(color));
                (Activity.FindViewById<TextView>(Resource.Id.second_abtus_home_tab_tab_layout)).SetTextColor(Color.ParseColor(color));
                (Activity.FindViewById<TextView>(Resource.Id.third_home_tab_button_tab_layout)).SetTextColor(Color.ParseColor(color));
                (Activity.FindViewById<TextView>(Resource.Id.fifth_home_tab_tab_layout)).SetTextColor(Color.ParseColor(color));
            } catch(System.Exception ex) {
                // Logs under the generic "error" tag before handing the exception to the shared
                // handler.
                Android.Util.Log.Error("error", ex.Message);
                ExceptionHandler.Instance.HandleException(ex, Activity);
            }
        }

        #endregion

        #endregion
        public partial class MainWallsFragment : BaseFragment
        {
            /// <summary>
            /// Static, so the value read and written through IsUpdatedWall is shared by every
            /// MainWallsFragment instance.
            /// </summary>
            static bool isUpdatedWall;
            HomeWallDataAdapter adapter;
            FilterDialogDataAdapter spinnerAdapter;
            Android.App.Dialog wallFilterDialog;
            Android.App.Dialog builderFileDialogue;
            bool isLoadMoreEnabled;
            int selectedTabIndex = 0;
            Android.Views.View view;
            bool isWallServiceCallGoingOn;
            bool isConnectionEstablished = false;
            #region Properties

            public static bool IsUpdatedWall
            {
                get { return isUpdatedWall; }
                set { isUpdatedWall = value; }
            }

            #endregion
            ViewPager wallPager;
            /// <summary>
            /// Static, so it can be called without a walls fragment instance. Fresh server
            /// questions and options are first written through SQLiteDB, and the static lists are
            /// replaced with what those calls return. Deleted items are then removed from the
            /// in-memory lists. Because removal runs after insertion, an id present in both the
            /// fresh data and the deleted data ends up absent from the static lists.
            /// </summary>
            public static void PrepareAndUpdateActivityItem(ClientResponseHelper helper, List<OptionModel> deletedOptions = null, List<Question> deletedQuestion = null) {
                try {

                    var activityItem = helper.Activity;

                    var questionsData = helper.Questions;
                    // Each list is replaced only when the helper supplies it; a null collection
                    // leaves the current static list unchanged.
                    if (helper.Questions != null)
                        HomeFragment.QuestionsList = SQLiteDB.Instance.UpdateAndInsertQuestions(helper.Questions);
                    // Options follow the same rule: the list returned by UpdateAndInsertOptions
                    // becomes the new static OptionsList.
                    if (helper.Options != null)
                        HomeFragment.OptionsList = SQLiteDB.Instance.UpdateAndInsertOptions(helper.Options);
                    // Deletions are skipped for a null or empty list, and the two parameters
                    // default to null.
                    if (deletedQuestion != null && deletedQuestion.Count > 0) {
                        List<Guid> serverQuestionIds = deletedQuestion.Select(m => m.Id).ToList();
                        if (serverQuestionIds != null && serverQuestionIds.Count > 0) {
                            // Removes each cached question whose Id matches a deleted question.
                            HomeFragment.QuestionsList.RemoveAll(x => serverQuestionIds.Contains(x.Id));
                            // Also removes every option whose QuestionId points to a deleted
                            // question. For example, deleting question A drops A and all of A's
                            // options, even when the options themselves were not listed as
                            // deleted.
                            HomeFragment.OptionsList.RemoveAll(x => serverQuestionIds.Contains(x.QuestionId));
                        }
                    }
                    // Explicitly deleted options are removed by their own Id after the question
                    // cascade above has run.
                    if (deletedOptions != null && deletedOptions.Count > 0) {
                        List<Guid> serverOptionIds = deletedOptions.Select(m => m.Id).ToList();
                        if (serverOptionIds != null && serverOptionIds.Count > 0) {
                            HomeFragment.OptionsList.RemoveAll(x => serverOptionIds.Contains(x.Id));
                        }
                    }
                }
                catch (System.Exception ex) {
                    // No context is passed to the handler because this static method has no
                    // fragment or activity to hand over.
                    ExceptionHandler.Instance.HandleException(ex, null);
                }
            }

            /// <summary>
            /// The inflated view is kept in the view field and also returned as this fragment's
            /// view.
            /// </summary>
            public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
            {
                try {
                    // Inflates with attachToRoot false, leaving it to the fragment manager to add
                    // the view to the container.
                    view = inflater.Inflate(Resource.Layout.HomeViewPagerWallLayout, container, false);
                } catch (System.Exception ex) {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                    Android.Util.Log.Error("error", ex.Message);
                }
                // If inflation throws, whatever the view field already holds is returned, which is
                // null the first time.
                return view;
            }
        }
    }
}
