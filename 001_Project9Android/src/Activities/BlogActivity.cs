using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Project9Android.Util;

namespace Project9Android.Activities
{
    /// <summary>
    /// Opened from a blog post or FAQ with the page path in the "BLOGERURL" extra.
    /// </summary>
    [Activity(Label = "BlogActivity", Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class BlogActivity : BaseActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Title = "Blog";
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                if (item.ItemId == Android.Resource.Id.Home)
                {
                    Finish();
                    return true;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this);
            }
            return base.OnOptionsItemSelected(item);
        }

        public class BlogFrament : Fragments.BaseFragment
        {
            /// <summary>
            /// Keeps web links inside the web view and hands other links (tel:, mailto:) to their
            /// apps.
            /// </summary>
            public class CustomWebViewClient : WebViewClient
            {
                private readonly Activity activity;

                public CustomWebViewClient(Activity activity)
                {
                    this.activity = activity;
                }

                public override bool ShouldOverrideUrlLoading(WebView view, string url)
                {
                    if (url.StartsWith("http", StringComparison.OrdinalIgnoreCase))
                        view.LoadUrl(url);
                    else
                        activity.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(url)));
                    return true;
                }
            }
        }
    }
}
