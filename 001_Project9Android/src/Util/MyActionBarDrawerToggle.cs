/*
 * Drawer toggle that passes the drawer's open and close callbacks on as .NET events carrying the
 * drawer view, so screens can subscribe to them instead of subclassing.
 */
using System;
using Android.App;
using Android.Support.V4.Widget;
using Android.Support.V7.App;

namespace Project9Android.Util
{
    /// <summary>
    /// The drawer toggle, raising DrawerOpened and DrawerClosed as the drawer moves.
    /// </summary>
    public class MyActionBarDrawerToggle : ActionBarDrawerToggle
    {
        public event EventHandler<ActionBarDrawerEventArgs> DrawerOpened;
        public event EventHandler<ActionBarDrawerEventArgs> DrawerClosed;

        public MyActionBarDrawerToggle(Activity host, DrawerLayout drawerLayout, int openDrawerContentRes, int closeDrawerContentRes)
            : base(host, drawerLayout, openDrawerContentRes, closeDrawerContentRes)
        {
        }

        public override void OnDrawerOpened(Android.Views.View drawerView)
        {
            // The base runs first, so the toggle's own indicator and state are updated before
            // subscribers see the event.
            base.OnDrawerOpened(drawerView);
            // Raised only when a handler is attached; without one, the base behaviour still
            // happens.
            if (DrawerOpened != null)
                DrawerOpened(this, new ActionBarDrawerEventArgs { DrawerView = drawerView });
        }

        public override void OnDrawerClosed(Android.Views.View drawerView)
        {
            base.OnDrawerClosed(drawerView);
            if (DrawerClosed != null)
                DrawerClosed(this, new ActionBarDrawerEventArgs { DrawerView = drawerView });
        }

        /// <summary>
        /// Carries the view that opened or closed, as the DrawerLayout passed it.
        /// </summary>
        public class ActionBarDrawerEventArgs : EventArgs
        {
            public Android.Views.View DrawerView { get; set; }
        }
    }
}
