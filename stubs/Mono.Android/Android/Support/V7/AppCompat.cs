// Stand-in for Xamarin.Android.Support.v7.AppCompat: AppCompatActivity with its action bar, the drawer toggle, Toolbar.
using System;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Support.V4.Widget;
using Android.Views;

namespace Android.Support.V7.App
{
    public abstract class ActionBar : Java.Lang.Object
    {
        public abstract string Title { get; set; }
        public abstract void SetDisplayHomeAsUpEnabled(bool showHomeAsUp);
    }

    sealed class WindowActionBar : ActionBar
    {
        readonly AppCompatActivity activity;
        string title;
        public WindowActionBar(AppCompatActivity activity) { this.activity = activity; }
        internal Android.Support.V7.Widget.Toolbar Toolbar;
        internal bool HomeAsUp;
        public override string Title { get => Toolbar?.Title ?? title ?? activity.Title; set { if (Toolbar != null) Toolbar.Title = value; else title = value; } }
        public override void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => HomeAsUp = showHomeAsUp;
    }

    public class AppCompatActivity : Android.Support.V4.App.FragmentActivity
    {
        WindowActionBar bar;
        public virtual ActionBar SupportActionBar => bar ??= new WindowActionBar(this);
        public virtual void SetSupportActionBar(Android.Support.V7.Widget.Toolbar toolbar) => ((WindowActionBar)SupportActionBar).Toolbar = toolbar;
    }

    public class ActionBarDrawerToggle : Java.Lang.Object, DrawerLayout.IDrawerListener
    {
        readonly DrawerLayout drawer;
        /// <summary>
        /// The activity and both content-description resources are ignored, unlike Android, which
        /// uses them for the indicator's accessibility text.
        /// </summary>
        public ActionBarDrawerToggle(Activity activity, DrawerLayout drawerLayout, int openDrawerContentDescRes, int closeDrawerContentDescRes) { drawer = drawerLayout; }
        public virtual bool DrawerIndicatorEnabled { get; set; } = true;
        // the home (hamburger) button opens or closes the first drawer
        public virtual bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item?.ItemId != Android.Resource.Id.Home || !DrawerIndicatorEnabled) return false;
            // Android's toggle acts on the drawer at the start edge; here it acts on the first
            // child after the content, whichever side it would sit on.
            foreach (var d in drawer.Drawers) { if (drawer.IsDrawerOpen(d)) drawer.CloseDrawer(d); else drawer.OpenDrawer(d); break; }
            return true;
        }
        public virtual void OnConfigurationChanged(Configuration newConfig) { }
        public virtual void SyncState() { }
        public virtual void OnDrawerClosed(Android.Views.View drawerView) { }
        public virtual void OnDrawerOpened(Android.Views.View drawerView) { }
    }
}

namespace Android.Support.V7.Widget
{
    public class Toolbar : ViewGroup
    {
        public Toolbar(Context context) : base(context) { }
        public string Title { get; set; }
        public virtual void SetTitleTextColor(Android.Graphics.Color color) { }
    }
}
