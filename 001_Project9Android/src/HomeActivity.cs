/*
 * Hosts a HomeFragment as the main content and wires a drawer toggle to the drawer layout kept in
 * the shared BaseActivity.Drawer. Lifecycle, configuration and options-menu callbacks are passed
 * on to that toggle so it stays in step with the drawer. New intents, a refreshed-wall flag and
 * chat sync data all reach the fragment the same way: as an Intent carrying a
 * "SelectedMenuItemName" extra, passed to UpdateWallActivities. OnCreate must run before the other
 * callbacks, because the fragment and toggle fields are only assigned there. Exceptions are logged
 * and passed to ExceptionHandler.Instance rather than rethrown.
 */
namespace Project9Android
{
    using System;
    using System.Collections.Generic;

    using Android.App;
    using Android.Content;
    using Android.Content.PM;
    using Android.OS;
    using Android.Support.V4.Widget;
    using Android.Util;
    using Android.Views;
    using Android.Widget;

    using Newtonsoft.Json;
    using Project9Android.Fragments;
    using Project9Android.Util;
    using Project9Entities.Entities;

    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustResize, Label = "")]
    public class HomeActivity : BaseActivity
    {
        /// <summary>
        /// Created in OnCreate; OnResume, OnNewIntent and PopulateSyncData all forward their
        /// intents through this instance and assume it exists.
        /// </summary>
        private HomeFragment dashBoardMainFragment;

        /// <summary>
        /// Assigned in OnCreate and used by the options, configuration and post-create callbacks,
        /// which assume it has already been built.
        /// </summary>
        private MyActionBarDrawerToggle drawerToggle;

        /// <summary>
        /// Back closes any open drawer or sliding layouts before finishing the activity, instead of
        /// using the default back handling.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                this.CloseAllDrawerSlidingLayouts();
                this.Finish();
            }
            catch (Exception exp)
            {
                ExceptionHandler.Instance.HandleException(exp, this);
                Android.Util.Log.Debug("COMMUNITY APP", exp.Message);
            }
        }

        public override Boolean OnOptionsItemSelected(IMenuItem item)
        {
            int id = item.ItemId;
            // The toggle handles the item first; when it consumes the tap, the base handler is
            // skipped.
            if (this.drawerToggle.OnOptionsItemSelected(item))
            {
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            try
            {
                base.OnConfigurationChanged(newConfig);
                // Passed on after the base call so the toggle can adjust to the new configuration.
                this.drawerToggle.OnConfigurationChanged(newConfig);
            }
            catch (Exception exp)
            {
                Android.Util.Log.Error("COMMUNITY APP", exp.Message);
                ExceptionHandler.Instance.HandleException(exp, this);
            }
        }

        protected override void OnPostCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnPostCreate(savedInstanceState);
                // Called after base.OnPostCreate so the toggle's state matches the drawer once the
                // activity's state has been restored.
                this.drawerToggle.SyncState();
            }
            catch (Exception exp)
            {
                Log.Error("COMMUNITY APP", exp.Message);
                ExceptionHandler.Instance.HandleException(exp, this);
            }
        }

        /// <summary>
        /// Raises the create event.
        /// </summary>
        /// <param name="bundle">Bundle.</param>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            try
            {
                dashBoardMainFragment = new HomeFragment();
                this.SetFragmentToParentContainer(dashBoardMainFragment);
                // Stored in a static on BaseActivity, so each newly created HomeActivity replaces
                // the drawer reference shared through that class.
                BaseActivity.Drawer = this.FindViewById<DrawerLayout>(Resource.Id.home_drawer_layout);

                this.drawerToggle = new MyActionBarDrawerToggle(this, BaseActivity.Drawer, Resource.String.drawer_open, Resource.String.drawer_close);
                // The indicator is turned off, so no drawer icon is shown, but the toggle still
                // receives drawer events.
                this.drawerToggle.DrawerIndicatorEnabled = false;

                this.drawerToggle.SyncState();
                // DrawerClosed gets both this lambda and DrawerToggle_DrawerClosed, so closing the
                // drawer invalidates the options menu twice.
                this.drawerToggle.DrawerClosed += (object o, MyActionBarDrawerToggle.ActionBarDrawerEventArgs e) =>
                {
                    this.InvalidateOptionsMenu();
                };
                // Registering the toggle as the listener is what makes the drawer raise the
                // toggle's DrawerOpened and DrawerClosed events.
                BaseActivity.Drawer.SetDrawerListener(drawerToggle);

                drawerToggle.DrawerClosed += DrawerToggle_DrawerClosed;
                drawerToggle.DrawerOpened += DrawerToggle_DrawerOpened;

                try
                {
                    var ss = Utility.ISNETWORKAVAILABLE;
                }
                catch (Exception exp)
                {
                    Android.Util.Log.Debug("COMMUNITY APP", exp.Message);
                    ExceptionHandler.Instance.HandleException(exp, this);
                }
            }
            catch (Exception exp)
            {
                Android.Util.Log.Debug("COMMUNITY APP", exp.Message);
                ExceptionHandler.Instance.HandleException(exp, this);
            }
        }


        protected override void OnResume()
        {
            base.OnResume();
            // A static flag on MainWallsFragment triggers the refresh; the intent built here
            // carries only the "0" selection extra.
            if (HomeFragment.MainWallsFragment.IsUpdatedWall)
            {
                Intent intent = new Intent();
                intent.PutExtra("SelectedMenuItemName", "0");
                this.dashBoardMainFragment.UpdateWallActivities(intent);
            }
        }

        protected override void OnNewIntent(Intent intent)
        {
            try
            {
                base.OnNewIntent(intent);
                string selectedMenuItemName = intent.GetStringExtra("SelectedMenuItemName");

                // The menu-item check and the notification check are independent, so an intent
                // carrying both extras calls UpdateWallActivities twice.
                if (!string.IsNullOrEmpty(selectedMenuItemName))
                {
                    dashBoardMainFragment.UpdateWallActivities(intent);
                }

                string notificationMessage = intent.GetStringExtra("NOTIFICATIONMSG");
                if (!string.IsNullOrEmpty(notificationMessage))
                {
                    // The unread badge count comes from the stored "UnReadMessageCount"
                    // preference, not from the intent. For example, an empty value gives 0 and
                    // hides the badge, and "4" shows "4". A non-numeric value makes
                    // Convert.ToInt32 throw, and the catch below handles it.
                    var message = FindViewById<TextView>(Resource.Id.unreadchatmessagecount);
                    string chatdata = intent.GetStringExtra("UnReadChat2PersonData");
                    if (!string.IsNullOrEmpty(chatdata))
                    {
                        string count = Utility.GetUserPreference("UnReadMessageCount");
                        int mynewcont = string.IsNullOrEmpty(count) ? 0 : Convert.ToInt32(count);
                        if (mynewcont == 0)
                        {
                            message.Visibility = ViewStates.Gone;
                        }
                        else
                        {
                            message.Text = mynewcont.ToString();
                            message.Visibility= ViewStates.Visible;
                        }
                    }
                    // Forwarded whenever a notification message is present, whether or not chat
                    // data came with it.
                    dashBoardMainFragment.UpdateWallActivities(intent);
                }
            }
            catch (Exception exp)
            {
                Log.Debug("COMMUNITY APP", exp.Message);
                ExceptionHandler.Instance.HandleException(exp, this);
            }
        }

        /// <summary>
        /// Invalidating makes the framework rebuild the options menu for the new drawer state.
        /// </summary>
        void DrawerToggle_DrawerOpened(object s, MyActionBarDrawerToggle.ActionBarDrawerEventArgs e)
        {
            this.InvalidateOptionsMenu();
        }

        void DrawerToggle_DrawerClosed(object sender, MyActionBarDrawerToggle.ActionBarDrawerEventArgs e)
        {
            this.InvalidateOptionsMenu();
        }

        /// <summary>
        /// The chat list is serialized to JSON and sent with the "3" selection, so the fragment
        /// gets it through the same path as other intents.
        /// </summary>
        public override void PopulateSyncData(List<Chat2Person> chatList)
        {
            try
            {
                Intent intent = new Intent();
                intent.PutExtra("SelectedMenuItemName", "3");
                intent.PutExtra("Chat2PersonData", Newtonsoft.Json.JsonConvert.SerializeObject(chatList));
                this.dashBoardMainFragment.UpdateWallActivities(intent);
            }
            catch (Exception exp)
            {
                ExceptionHandler.Instance.HandleException(exp, this);
            }
        }
    }

}
