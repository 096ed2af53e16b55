/*
 * Shared base screen for the app's activities: it builds the navigation drawer with a user header
 * and contact footer, keeps the shared web socket connection open and mirrors its state in a
 * header icon, and turns drawer or dialog picks into activity starts or socket actions. OnCreate
 * inflates the layout, opens the socket if needed, subscribes to socket events and builds the
 * drawer, and OnResume then publishes this activity's drawer through the static Drawer property.
 * Drawer item clicks go to SelectItem, which highlights the row and queues navigation until the
 * drawer has closed. Several static members (Drawer, FragmentManager, LocManager, CurrentLoc) are
 * shared by every subclass instance, so they hold whatever the latest activity stored. OnDestroy
 * removes the two instance subscriptions added in OnCreate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Locations;
using Android.OS;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using Project9Android.Activities;
using Project9Android.Adapters;
using Project9Android.Fragments;
using Project9Android.LocalDB;
using Project9Android.Models;
using Project9Android.Util;
using Project9Entities;
using Project9Entities.Entities;
using Project9Entities.OperationalEntities;
using PCLServiceLib;
using Square.Picasso;
using Android.Util;
using Android.Net;
using Android.Graphics.Drawables;
using Android.Views.InputMethods;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Support.V4.App;
using Android.Support.V7.App;
using WebSocketSharp;


namespace Project9Android
{
    /// <summary>
    /// Subclasses such as HomeActivity inherit the drawer, toolbar and socket wiring; some steps
    /// check for HomeActivity and add the hamburger, banner and drawer-opening clicks only there.
    /// </summary>
    public class BaseActivity : AppCompatActivity
    {
        /// <summary>
        /// Static, so one value is shared by every activity of this type; nothing in this class
        /// assigns it.
        /// </summary>
        public static Android.Locations.Location CurrentLoc { get; set; }
        /// <summary>
        /// Relative route ending in a slash, so an activity id can be appended to form the full
        /// request path.
        /// </summary>
        public static string ACTIVITY2PERSON = "api/Activity2Person/GetActivity2PersonsByActivityId/";
        /// <summary>
        /// Static; reassigned in each OnCreate from the system location service, so it holds the
        /// manager fetched by the latest activity created.
        /// </summary>
        public static LocationManager LocManager { get; set; }
        /// <summary>
        /// Pending navigation built by SelectItem; posted and cleared when the drawer finishes
        /// closing.
        /// </summary>
        Java.Lang.Runnable run;
        /// <summary>
        /// Adapter over the drawer menu rows; SelectItem recolours its items and reads the chosen
        /// title from it.
        /// </summary>
        MenuDataAdapter adapter;
        /// <summary>
        /// Drawer list with one header and one footer view, so list positions include the header
        /// and must be shifted before indexing the adapter.
        /// </summary>
        ListView drawerList;
        /// <summary>
        /// Static, set in OnResume, so it refers to the drawer of whichever activity resumed last;
        /// OpenLeftPanel, SelectItem and CloseAllDrawerSlidingLayouts all use it.
        /// </summary>
        public static DrawerLayout Drawer { get; set; }
        /// <summary>
        /// Static; set in OnCreate and again in SetFragmentToParentContainer from this activity's
        /// support fragment manager.
        /// </summary>
        public static Android.Support.V4.App.FragmentManager FragmentManager { get; set; }
        /// <summary>
        /// Drawer header inflated in OnCreate; it stays null before that, which is why the socket
        /// state callback checks it first.
        /// </summary>
        View headerView;

        /// <summary>
        /// Current user read from the PERSONDATA preference; stays null when that preference is
        /// empty.
        /// </summary>
        ISCUser peopleData;
        /// <summary>
        /// Created each time ShowConnectionStatusDialog runs and dismissed after any pick in it.
        /// </summary>
        Dialog connectionDialog;
        FilterDialogDataAdapter connectionDialogAdapter;

        /// <summary>
        /// Replaces whatever is in the MyFrame container with the given fragment under the tag
        /// MY_FRAGMENT and adds the change to the back stack, so Back returns to the previous
        /// fragment; a null fragment or null manager makes it return without doing anything.
        /// </summary>
        public void SetFragmentToParentContainer(Android.Support.V4.App.Fragment fragment)
        {
            try
            {
                // The static manager is refreshed from this activity first, so a transaction is
                // never started on another activity's manager.
                FragmentManager = this.SupportFragmentManager;
                if (FragmentManager == null)
                    return;

                if (fragment == null)
                    return;

                FragmentManager.BeginTransaction().Replace(Resource.Id.MyFrame, fragment, "MY_FRAGMENT").AddToBackStack(null).Commit();
            }
            catch (Exception ex)
            { ExceptionHandler.Instance.HandleException(ex, this); }
        }

        /// <summary>
        /// Touches that reach the activity, meaning no child view consumed them, hide the soft
        /// keyboard; returning true reports every such touch as handled, even when the hide step
        /// throws.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent e)
        {
            try
            {
                InputMethodManager inputMethodManager = (InputMethodManager)this.GetSystemService(Activity.InputMethodService);
                // With no focused view there is no window token to hide the keyboard from, so the
                // call is skipped.
                if (this.CurrentFocus != null)
                {
                    inputMethodManager.HideSoftInputFromWindow(CurrentFocus.WindowToken, 0);
                }
            }
            catch (Exception ex)
            {              
                Log.Error("YUVA BELSATOR", ex.Message);
                ExceptionHandler.Instance.HandleException(ex, this);
            }
            return true;
        }

        /// <summary>
        /// Closes the right-hand drawer panel only if it is open; it relies on the static Drawer
        /// set in OnResume, and any exception is logged and passed to the shared handler.
        /// </summary>
        public void CloseAllDrawerSlidingLayouts()
        {
            try
            {
                if (Drawer.IsDrawerOpen(FindViewById<LinearLayout>(Resource.Id.RightLayout)))
                    Drawer.CloseDrawer(FindViewById<LinearLayout>(Resource.Id.RightLayout));
            }
            catch (System.Exception ex)
            {                
                Log.Debug("YUVA BELSATOR", ex.Message);
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }

        /// <summary>
        /// Maps a socket state to a colour on the header connection icon: Connecting gives yellow,
        /// Open gives green, and Closed or Closing give red, each with a debug message.
        /// </summary>
        public void OnSockectConnectionStateCallBack(WebSocketState state)
        {
            try
            {
                // The work is sent to the UI thread so the icon can be changed whatever thread
                // raised the state event.
                this.RunOnUiThread(() =>
                {
                    try
                    {
                        // Before OnCreate has inflated the header there is no icon to colour, so
                        // the state change is ignored.
                        if(headerView != null)
                        {
                            switch (state)
                            {
                                case WebSocketState.Connecting:
                                    Utility.ShowDebugMessage("Connecting...",this);
                                    var imgconn = headerView.FindViewById<ImageView>(Resource.Id.imgconnectstatus);
                                    imgconn.SetColorFilter(Android.Graphics.Color.Yellow);
                                    break;
                                case WebSocketState.Open:
                                    Utility.ShowDebugMessage("Connection Opened", this);
                                    headerView.FindViewById<ImageView>(Resource.Id.imgconnectstatus).SetColorFilter(Android.Graphics.Color.Green);
                                    break;
                                case WebSocketState.Closed:
                                    Utility.ShowDebugMessage("Connection Closed", this);
                                    headerView.FindViewById<ImageView>(Resource.Id.imgconnectstatus).SetColorFilter(Android.Graphics.Color.Red);
                                    break;
                                case WebSocketState.Closing:
                                    Utility.ShowDebugMessage("Closing ...", this);
                                    headerView.FindViewById<ImageView>(Resource.Id.imgconnectstatus).SetColorFilter(Android.Graphics.Color.Red);
                                    break;
                            }
                        }
                    }
                    catch (Exception exx)
                    {
                        ExceptionHandler.Instance.HandleException(exx, this);
                    }
                });
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }

        /// <summary>
        /// True when the device's SDK level number is 12 or higher.
        /// </summary>
        bool IsHigherVersion()
        {
            return (int)Android.OS.Build.VERSION.SdkInt >= 12;
        }

        /// <summary>
        /// Hook for subclasses to receive a list of synced chat entries; the base version does
        /// nothing with it.
        /// </summary>
        public virtual void PopulateSyncData(List<Chat2Person> list)
        {

        }
        
        /// <summary>
        /// Loads an image into the view with Picasso on the UI thread: the default shows a
        /// rectangular placeholder and crops to fill, while isCircle adds the circle transform and
        /// a different placeholder; failures are only logged as warnings and never reach the shared
        /// exception handler.
        /// </summary>
        public void BeginDownloadingImage(ImageView imageview, string imageUrl, Activity activity,bool isCircle=false,string tag="H",TextView textView=null)
        {
            try
            {
                activity.RunOnUiThread(() =>
                {
                    try
                    {
                        if (!isCircle)
                        {
                            Picasso.With(activity).Load(imageUrl).Error(Resource.Drawable.defimage_rect).NoFade().Placeholder(Resource.Drawable.defimage_rect).Into(imageview);
                            imageview.SetScaleType(ImageView.ScaleType.CenterCrop);
                        }
                        else if (isCircle)
                        {
                            Picasso.With(activity).Load(imageUrl).Error(Resource.Drawable.iscplaceholder).Placeholder(Resource.Drawable.iscplaceholder).NoFade().Transform(new Utility.CircleTransform(activity)).Into(imageview);
                            imageview.SetScaleType(ImageView.ScaleType.CenterCrop);
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Warn("YUVA BELSATOR  ERROR : ", " downloaded image Exception  : ---" + ex.Message);

                    }

                });
            }
            catch (Exception ex)
            {
                Log.Warn("YUVA BELSATOR  ERROR : ", " downloaded image Exception  : ---" + ex.Message);
            }


        }


        /// <summary>
        /// Builds the screen in a fixed order: the layout must be set before any FindViewById, the
        /// socket events are wired next, then the toolbar, the drawer list with footer and header,
        /// the header texts and profile image, and the header click handlers; any exception from
        /// these steps goes to the shared handler and leaves the rest undone.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            try
            {
                    
                    SetContentView(Resource.Layout.activity_base);

                  #region CheckForConnection 
                    // The socket is opened only when the network is reported available and it is
                    // not already open, so a second activity does not reopen a live connection.
                    if (Utility.ISNETWORKAVAILABLE)
                    {
                        if (Utility.MainConnection.ReadyState != WebSocketSharp.WebSocketState.Open)
                            Utility.MainConnection.Open();
                    }
                    // set view context
                    BaseFragment.CurrentActivity = this;

                    // Stored in the static property, so every activity shares the manager fetched
                    // here.
                    LocManager = GetSystemService(Context.LocationService) as LocationManager;
                  
                       // Hides the status bar and sets the window to full screen for every
                       // activity built on this class.
                       View view = Window.DecorView;
                       view.SystemUiVisibility = StatusBarVisibility.Hidden;
                       Window.SetFlags(WindowManagerFlags.Fullscreen, WindowManagerFlags.Fullscreen);
                      
                    //PNsocket notification event subscribe
                    VALSAVANSocketManager.OnPushnotificationviasocketCallBackResponse -= OnPushnotificationviasocketCallBackResponse;
                    // Removing before adding keeps exactly one subscription of this instance's
                    // handler even if OnCreate runs again on the same object.
                    VALSAVANSocketManager.OnPushnotificationviasocketCallBackResponse += OnPushnotificationviasocketCallBackResponse;
                    Utility.MainConnection.OnSockectConnectionStateChanged -= OnSockectConnectionStateCallBack;
                    Utility.MainConnection.OnSockectConnectionStateChanged += OnSockectConnectionStateCallBack;
                    // The message handler is a static method, so the same delegate is removed and
                    // re-added and at most one copy stays attached no matter how many activities
                    // are created.
                    VALSAVANSocketManager.OnReceiveMessageDataResponse -= SignalRReceiver.MessageReceived;
                    VALSAVANSocketManager.OnReceiveMessageDataResponse += SignalRReceiver.MessageReceived;
                    #endregion CheckfoeConnection
                
                var toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                // Only the home screen gets the banner background and a toolbar click that opens
                // the drawer; all other screens get the primary colour.
                if (this is HomeActivity)
                {
                    toolbar.SetBackgroundResource(Resource.Drawable.banner);
                   
                   
                    toolbar.Click -= OpenLeftPanel;
                    toolbar.Click += OpenLeftPanel;
                }
               
                else
                    toolbar.SetBackgroundResource(Resource.Color.primary);
                // The toolbar becomes the action bar only after its background is chosen.
                SetSupportActionBar(toolbar);
               

                FragmentManager = this.SupportFragmentManager;

              
                drawerList = FindViewById<ListView>(Resource.Id.left_drawer);
                drawerList.SetBackgroundColor(Color.White);
                // The menu rows come from Utility, and the adapter wraps them in the same order,
                // so adapter indices match list rows once the header offset is removed.
                List<MenuItem> menuList = Utility.GetMenuItems(this);
                adapter = new MenuDataAdapter(this, menuList);
                //Footer View
                View footerView = ((LayoutInflater)this.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.footer_contact, null, false);
                // Header and footer are added before the adapter is assigned below, which older
                // ListView versions require.
                drawerList.AddFooterView(footerView);

                var imgfb = footerView.FindViewById<ImageView>(Resource.Id.imgfb);
                // The social icons share one handler that tells them apart by their Tag values.
                imgfb.Click += ContactItem_Click;
                ImageView imgfooterutb = footerView.FindViewById<ImageView>(Resource.Id.imgYoutube);
                imgfooterutb.Click += ContactItem_Click;
                ImageView imgtwitter = footerView.FindViewById<ImageView>(Resource.Id.imgtwitter);
                imgtwitter.Click += ContactItem_Click;
                ImageView imgfoootergoogle = footerView.FindViewById<ImageView>(Resource.Id.imgGoogle);
                imgfoootergoogle.Click += ContactItem_Click;
                LinearLayout lnloginsiteclk = footerView.FindViewById<LinearLayout>(Resource.Id.lnloginsiteclk);
                lnloginsiteclk.Click += (a, s) =>
                {
                    // The login-site row opens a fixed web address in whatever app handles viewing
                    // that link.
                    this.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(@"http://www.studio-site.example/")));
                };

              
                
                //Header view
                headerView = ((LayoutInflater)this.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.menu_header, null, false);
                drawerList.AddHeaderView(headerView);

                drawerList.Adapter = adapter;
                // List positions count the header view, so SelectItem converts them before using
                // them as menu indices.
                drawerList.ItemClick += (object sender, Android.Widget.AdapterView.ItemClickEventArgs args) =>
                {
                    SelectItem(args.Position);
                };

              
                Utility.SetTypeFacePoppinsLight(this, headerView.FindViewById<TextView>(Resource.Id.txtHeaderTitle), TypefaceStyle.Normal);
                Utility.SetTypeFacePoppinsLight(this, headerView.FindViewById<TextView>(Resource.Id.txtCount), TypefaceStyle.Normal);
                Utility.SetTypeFacePoppinsLight(this, headerView.FindViewById<TextView>(Resource.Id.txtRegName), TypefaceStyle.Normal);
                Utility.SetTypeFacePoppinsLight(this, headerView.FindViewById<TextView>(Resource.Id.txtRewardCount), TypefaceStyle.Normal);
                Utility.SetTypeFacePoppinsLight(this, FindViewById<TextView>(Resource.Id.txtPageTitle), TypefaceStyle.Normal);

                // The header shows reward points and a greeting only when stored user JSON exists;
                // otherwise those texts keep their layout defaults and the count field is hidden
                // either way.
                string currentUserDetail = Utility.GetUserPreference("PERSONDATA");
                headerView.FindViewById<TextView>(Resource.Id.txtCount).Visibility = ViewStates.Gone;
                if (!string.IsNullOrEmpty(currentUserDetail))
                {

                    peopleData = JsonConvert.DeserializeObject<ISCUser>(currentUserDetail);
                    // A missing reward total is shown as 0.
                    headerView.FindViewById<TextView>(Resource.Id.txtRewardCount).Text = peopleData.TotalRewardPoints.HasValue ? peopleData.TotalRewardPoints.ToString() : "0";
                    // The salutation is put straight before the stored user name with no space
                    // added, so when it is set it must carry its own trailing space; an empty
                    // salutation falls back to the fixed prefix.
                    headerView.FindViewById<TextView>(Resource.Id.txtHeaderTitle).Text = string.IsNullOrEmpty(peopleData.Salutation) ? "Shri. " + Utility.GetUserPreference("UserName") : peopleData.Salutation + Utility.GetUserPreference("UserName");
                }

                // The connection image in the main layout opens the settings screen.
                ImageView settings = FindViewById<ImageView>(Resource.Id.imgConnection);
                settings.Click += (a, s) =>
                {
                    Intent SettingsIntent = new Intent(this, typeof(SettingsActivity));
                    this.StartActivity(SettingsIntent);
                };

              
                // The profile picture is only requested for a stored user id.
                if (!string.IsNullOrEmpty(Utility.GetUserPreference("UserUniqueId")))
                {



                    // The user's own image path is preferred; without user data or an ImageURL the
                    // path is built from the user id, e.g. id abc gives the CDN path followed by
                    // Images/ProfileImages/abc_BigImage.jpg.
                    string ProfilePic = peopleData != null && !string.IsNullOrEmpty(peopleData.ImageURL) ? LibraryConstants.IMAGECDNPATH + peopleData.ImageURL : LibraryConstants.IMAGECDNPATH + "Images/ProfileImages/" + Utility.GetUserPreference("UserUniqueId") + "_BigImage.jpg";

                    // Loaded as a circle; the tag and text view arguments given here are not read
                    // by BeginDownloadingImage's body.
                    BeginDownloadingImage(headerView.FindViewById<ImageView>(Resource.Id.imgHeaderUser), ProfilePic, this, true, "H",null);
                }

              
                LinearLayout reward = headerView.FindViewById<LinearLayout>(Resource.Id.linearReward);
                // Tapping the reward area opens the reward screen.
                reward.Click += (a, s) =>
                   {
                       Intent RewardIntent = new Intent(this, typeof(RewardActivity));
                       this.StartActivity(RewardIntent);
                   };

                
                var viewProfilleBtn = headerView.FindViewById<LinearLayout>(Resource.Id.lnViewProfilleBtn);
                // The view-profile button has an empty handler, so tapping it does nothing.
                viewProfilleBtn.Click += (a, s) =>
                {
                   
                };
              

            }

            catch (System.Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }

        /// <summary>
        /// Runs on every return to the foreground, so the static Drawer and the fragment context
        /// always point at this activity while it is visible.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            try
            {
                BaseFragment.CurrentActivity = this;
                // The drawer is looked up here, not in OnCreate, so the shared static switches to
                // this activity's drawer on each resume.
                Drawer = FindViewById<DrawerLayout>(Resource.Id.drawer_layout);
                if (this is HomeActivity)
                {
                    // Only the home screen shows the hamburger and the connection status strip,
                    // whose click opens the drawer.
                    FindViewById<ImageView>(Resource.Id.imgLeftHamburger).Visibility = ViewStates.Visible;
                   
                    FindViewById<LinearLayout>(Resource.Id.lnConnectionStatus).Visibility = ViewStates.Visible;
                    // Removing first keeps one click subscription although OnResume runs many
                    // times.
                    FindViewById<LinearLayout>(Resource.Id.lnConnectionStatus).Click -= OpenLeftPanel;
                    FindViewById<LinearLayout>(Resource.Id.lnConnectionStatus).Click += OpenLeftPanel;

                    // Clears any progress dialog left from navigation that led to the home screen.
                    Utility.DismissProgressDialogWithOutHeader();
                }
            }
            catch (System.Exception ex)
            {              
                Log.Debug("YUVA BELSATOR", ex.Message);
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }

        // A screen that is gone no longer takes the socket's pushes and state changes.
        protected override void OnDestroy()
        {
            VALSAVANSocketManager.OnPushnotificationviasocketCallBackResponse -= OnPushnotificationviasocketCallBackResponse;
            Utility.MainConnection.OnSockectConnectionStateChanged -= OnSockectConnectionStateCallBack;
            base.OnDestroy();
        }

      
        /// <summary>
        /// Matches the tapped image's Tag upper-cased, so tags are compared without regard to case;
        /// the social and website tags open fixed web pages, YOUTUBE does nothing, and any other
        /// tag has no case and is ignored.
        /// </summary>
        void ContactItem_Click(object sender, EventArgs e)
        {
            try
            {
                // A view without a Tag throws here and the exception goes to the catch block
                // below.
                switch (((ImageView)sender).Tag.ToString().ToUpper())
                {
                    case "FACEBOOK":
                        this.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(@"https://www.facebook.com/examplepage/")));
                        break;
                    case "TWITTER":
                        this.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(@"https://twitter.com/examplepage")));
                        break;
                    case "WEBSITE":
                       
                        this.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(@"http://www.campaign-site.example/")));
                        break;

                    case "YOUTUBE":
                        break;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this);
            }

          
        }
    


        /// <summary>
        /// Hides the keyboard and gives haptic feedback, then closes the right-hand panel if open
        /// before opening it again.
        /// </summary>
        void OpenLeftPanel(object sender, EventArgs e)
        {
            try
            {
                Utility.HideSoftKeyboard(this);
                Utility.VibrateMe(this);
                CloseAllDrawerSlidingLayouts(); Drawer.OpenDrawer(FindViewById<LinearLayout>(Resource.Id.RightLayout));
            }
            catch (System.Exception ex)
            {              
                Log.Debug("YUVA BELSATOR", ex.Message);
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }

      
        /// <summary>
        /// Highlights the chosen drawer row, closes the drawer and builds the navigation to run
        /// once the drawer has finished closing.
        /// </summary>
        void SelectItem(int position)
        {

            try
            {
                LinearLayout rightSliderLayout = FindViewById<LinearLayout>(Resource.Id.RightLayout);
                // With the single header view, list position 1 becomes menu index 0.
                position = position - drawerList.HeaderViewsCount;
                Drawer.CloseDrawer(rightSliderLayout);
                // Each Select is forced by ToList because Select is lazy; without it the colour
                // assignments inside the lambdas would never run, and every row would keep its old
                // colours.
                adapter.MenuItemList.Select(x => x.SlideIndicator = Color.ParseColor("#FFFFFF")).ToList();
                adapter.MenuItemList.Select(x => x.TextColor = Color.ParseColor("#000000")).ToList();
                adapter.MenuItemList.Select(x => x.SelectBackGroundIndicator = Color.ParseColor("#FFFFFF")).ToList();
                // The chosen row then gets the highlight colours for its indicator, text and
                // background.
                adapter.MenuItemList[position].SlideIndicator = Color.ParseColor("#D9195A");
                adapter.MenuItemList[position].TextColor = Color.ParseColor("#D9195A");
                adapter.MenuItemList[position].SelectBackGroundIndicator = Color.ParseColor("#FEF7F8");
                adapter.NotifyDataSetChanged();
                    // Navigation is wrapped in a runnable so it can run after the closing
                    // animation rather than during it.
                    run = new Java.Lang.Runnable(() =>
                    {
                        try
                        {
                            Intent intentCurrent = null;
                            // Titles are compared in lower case; home sections go to HomeActivity
                            // with SelectedMenuItemName 0 to 4, sub-pages go to HomeActivity with
                            // SelectedMenuOption and item 0, and the other screens clear
                            // IsChatThreadsActive.
                            switch (adapter.MenuItemList[position].Title.ToLower())
                            {
                                case "wall":
                                 
                                    intentCurrent = new Intent(Android.App.Application.Context, typeof(HomeActivity));
                                    intentCurrent.PutExtra("SelectedMenuItemName", "0");
                                    break;
                                case "schedule":
                                    intentCurrent = new Intent(Android.App.Application.Context, typeof(HomeActivity));
                                    intentCurrent.PutExtra("SelectedMenuItemName", "1");
                                    break;
                                case "profile":
                                    intentCurrent = new Intent(Android.App.Application.Context, typeof(HomeActivity));
                                    intentCurrent.PutExtra("SelectedMenuItemName", "2");
                                    break;

                                case "feedback":
                                    intentCurrent = new Intent(Android.App.Application.Context, typeof(HomeActivity));
                                    intentCurrent.PutExtra("SelectedMenuItemName", "3");
                                  ;
                                    break;

                                case "queries":
                         

                                    intentCurrent = new Intent(Android.App.Application.Context, typeof(HomeActivity));
                                    intentCurrent.PutExtra("SelectedMenuItemName", "4");
                                    break;

                                case "rewards":
                                    intentCurrent = new Intent(Android.App.Application.Context, typeof(RewardActivity));
                                    Constants.IsChatThreadsActive = false;
                                    break;

                                case "announcements":

                                    intentCurrent = new Intent(Android.App.Application.Context, typeof(HomeActivity));
                                    // The option names the wall sub-page and item 0 selects the
                                    // wall itself, so these entries open the wall with that
                                    // section chosen.
                                    intentCurrent.PutExtra("SelectedMenuOption", "announcements");
                                    intentCurrent.PutExtra("SelectedMenuItemName", "0");
                                    break;

                                case "news & updates":

                                    intentCurrent = new Intent(Android.App.Application.Context, typeof(HomeActivity));
                                    intentCurrent.PutExtra("SelectedMenuOption", "news & updates");
                                    intentCurrent.PutExtra("SelectedMenuItemName", "0");
                                    break;

                                case "knowledge game":
                                    intentCurrent = new Intent(Android.App.Application.Context, typeof(HomeActivity));
                                    intentCurrent.PutExtra("SelectedMenuOption", "knowledge game");
                                    intentCurrent.PutExtra("SelectedMenuItemName", "0");
                                    break;

                                case "your opinion":
                                   

                                    intentCurrent = new Intent(Android.App.Application.Context, typeof(HomeActivity));
                                    intentCurrent.PutExtra("SelectedMenuOption", "your opinion");
                                    intentCurrent.PutExtra("SelectedMenuItemName", "0");
                                    break;

                                case "about us":
                                    intentCurrent = new Intent(Android.App.Application.Context, typeof(AboutActivity));
                                    Constants.IsChatThreadsActive = false;
                                    break;
                                case "contact us":
                                    intentCurrent = new Intent(Android.App.Application.Context, typeof(ContactUsActivity));
                                    Constants.IsChatThreadsActive = false;
                                    break;
                                case "logger":
                                    intentCurrent = new Intent(Android.App.Application.Context, typeof(BlackBoxActivity));
                                    Constants.IsChatThreadsActive = false;
                                    break;

                                // Sign-out clears the stored user id and preferences, closes the
                                // socket, starts the login screen, empties the local database
                                // table and finishes this activity; the return skips the common
                                // start below.
                                case "signout":
                                    intentCurrent = new Intent(Android.App.Application.Context, typeof(LoginActivity));
                                    Utility.SetUserPreference("UserUniqueId", null);
                                    Utility.RemoveUserPreferences(this);
                                    // Closing the connection keeps the signed-out user's pushes from a later user.
                                    Utility.MainConnection.Close();
                                    intentCurrent.AddFlags(ActivityFlags.NewTask | ActivityFlags.SingleTop);
                                    StartActivity(intentCurrent);
                                    SQLiteDB.Instance.DeleteSQLiteTable();
                                    Finish();
                                    return;
                                default:
                                    break;
                            }

                            
                            // NewTask with SingleTop is added to every non-sign-out destination
                            // before it is started from this activity.
                            intentCurrent.AddFlags(ActivityFlags.NewTask | ActivityFlags.SingleTop);
                            StartActivity(intentCurrent);
                        
                            Utility.DismissProgressDialogWithOutHeader();



                        }
                        catch (Exception ex)
                        {                          
                            Android.Util.Log.Debug("YUVA BELSATOR", ex.Message);
                            ExceptionHandler.Instance.HandleException(ex, this);
                            Utility.DismissProgressDialogWithOutHeader();
                        }
                    });
                // The handler is made on the UI thread that runs SelectItem, so the posted
                // navigation runs there.
                Handler hander = new Handler();
                // Each selection attaches one more DrawerClosed handler; a handler posts whatever
                // run holds when the drawer closes and then clears it.
                if(run != null)
                Drawer.DrawerClosed += (a, c) => { hander.Post(run); run = null; };
              

            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this);
                Utility.DismissProgressDialogWithOutHeader();
            }

           
        }


        //connection status dialog code started here

        void ShowConnectionStatusDialog()
        {
            try
            {
                var dataresource = Utility.GetFilterOptionList();
                connectionDialogAdapter = new FilterDialogDataAdapter(this, dataresource, "sorting");
                connectionDialog = new Dialog(this);
                connectionDialog.RequestWindowFeature(1);
                connectionDialog.SetCanceledOnTouchOutside(true);
                connectionDialog.SetContentView(Resource.Layout.FilterDataOptionsDesignLayout);
                connectionDialog.SetCancelable(true);
                // A transparent window background lets only the layout's own drawing show around
                // the list.
                connectionDialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
                ListView lstView = connectionDialog.FindViewById<ListView>(Resource.Id.filterListView);
                lstView.Adapter = connectionDialogAdapter;
                lstView.ItemClick += FilterWallDataBasedOnSelection_Click;

                Window window = connectionDialog.Window;
                window.SetLayout(WindowManagerLayoutParams.MatchParent, WindowManagerLayoutParams.WrapContent);
                window.SetGravity(GravityFlags.Center);

                connectionDialog.Show();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }

        /// <summary>
        /// Highlights the picked option, then acts on its Tagval: 0 to 4 show the connection id,
        /// the access token, a refreshed icon, the ready state or the alive flag, 5 opens and 6
        /// closes the socket, 7 sends a heartbeat and 8 only dismisses.
        /// </summary>
        void FilterWallDataBasedOnSelection_Click(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
        {
            try
            {
                var data = connectionDialogAdapter.SpinnerItemsList[e.Position];

                // ToList forces the lazy Select so every option is reset before the chosen one is
                // highlighted.
                connectionDialogAdapter.SpinnerItemsList.Select(x => x.SlideIndicator = Color.ParseColor("#FFFFFF")).ToList();
                connectionDialogAdapter.SpinnerItemsList.Select(x => x.TextColor = Color.ParseColor("#000000")).ToList();
                connectionDialogAdapter.SpinnerItemsList.Select(x => x.SelectBackGroundIndicator = Color.ParseColor("#FFFFFF")).ToList();

                connectionDialogAdapter.SpinnerItemsList[e.Position].SlideIndicator = Color.ParseColor("#D9195A");
                connectionDialogAdapter.SpinnerItemsList[e.Position].TextColor = Color.ParseColor("#D9195A");
                connectionDialogAdapter.SpinnerItemsList[e.Position].SelectBackGroundIndicator = Color.ParseColor("#FEF7F8");

                connectionDialogAdapter.NotifyDataSetChanged();

                switch (data.Tagval)
               {
                   case 0:
                       // An absent connection id is shown as a fixed text rather than null.
                       Utility.ShowDebugMessage(Utility.MainConnection.ConnectionID!=null? Utility.MainConnection.ConnectionID : "No Connection ID", this);
                       break;
                   case 1:
                       Utility.ShowDebugMessage(TokenManager.GetToken("AccessToken")==null? string.Empty: TokenManager.GetToken("AccessToken"), this);
                       break;
                   case 2:
                       // Re-applies the current socket state to the header icon through the same
                       // callback used for socket events.
                       OnSockectConnectionStateCallBack(Utility.MainConnection.ReadyState);
                       break;
                   case 3:
                       Utility.ShowDebugMessage(Utility.MainConnection.ReadyState.ToString(), this);
                       break;
                   case 4:
                       Utility.ShowDebugMessage(Utility.MainConnection.IsAlive.ToString(), this);
                       break;
                   case 5:
                       // Open is moved off the UI thread to keep the screen responsive, and the
                       // colour change after it is posted back to the UI thread.
                       ThreadPool.QueueUserWorkItem(x =>
                       {
                           try
                           {
                               Utility.MainConnection.Open();
                               // The icon turns green as soon as Open returns, without reading the
                               // resulting state.
                               this.RunOnUiThread(() => FindViewById<ImageView>(Resource.Id.imgconnectstatus).SetColorFilter(Android.Graphics.Color.Green));
                           }
                           catch (Exception ex)
                           { ExceptionHandler.Instance.HandleException(ex, null); }
                       });
                       break;
                   case 6:
                       // Close runs on the UI thread and the icon turns red straight away.
                       Utility.MainConnection.Close();
                       FindViewById<ImageView>(Resource.Id.imgconnectstatus).SetColorFilter(Android.Graphics.Color.Red);
                       break;
                   case 7:
                       ThreadPool.QueueUserWorkItem(x =>
                       {
                           try
                           {
                               Utility.MainConnection.HeartBeatAsync("Hi from client");
                           }
                           catch (Exception ex)
                           { ExceptionHandler.Instance.HandleException(ex, null); }
                       });
                       break;

                   case 8:
                      
                       if (connectionDialog != null)
                       {
                           connectionDialog.Dismiss();
                       }
                       break;

                }

                // Every pick ends here, so the dialog always closes after one choice, case 8
                // included.
                if (connectionDialog != null)
                {
                    connectionDialog.Dismiss();
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }


        #region Push Notification through pnsocket code
        /// <summary>
        /// Called by VALSAVANSocketManager with either an exception or a notification; the
        /// exception is rethrown so it reaches the same handler as local errors.
        /// </summary>
        public void OnPushnotificationviasocketCallBackResponse(Exception ex1,Activity2PersonClientModel notificationInfo, Project9Entities.Entities.Message e)
        {
            try
            {
                if (ex1 != null)
                    throw ex1;

                // The notification is serialized to JSON and passed to
                // SignalRReceiver.ActivityFound, and ISITFROMPUSH is then set so later code can
                // tell the screen came from a push; the message argument is not read.
                if (notificationInfo != null)
                {
                    string jsonData = JsonConvert.SerializeObject(notificationInfo);
                    SignalRReceiver.ActivityFound(jsonData);
                    Utility.ISITFROMPUSH = true;
                }

            }
            catch (System.Exception ex)
            { ExceptionHandler.Instance.HandleException(ex, this); }
        }

        #endregion

    }
}
