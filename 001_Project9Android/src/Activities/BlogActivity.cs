/*
 * Shows a web page inside the app. OnCreate sets the title and up arrow and hands BlogFrament to
 * SetFragmentToParentContainer. Once its activity exists, the fragment reads the "BLOGERURL" extra
 * and loads that path under the base URL in a WebView. CustomWebViewClient then decides for each
 * link whether it loads in the same view or opens in another app.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Webkit;
using PCLServiceLib;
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
            SetFragmentToParentContainer(new BlogFrament());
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
            public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
            {
                // attachToRoot is false because the container attaches the fragment's returned
                // view itself.
                return inflater.Inflate(Resource.Layout.blogwebview, container, false);
            }

            /// <summary>
            /// Shows the post's page, a path under the base URL; without one, the mobile blog.
            /// </summary>
            public override void OnActivityCreated(Bundle p0)
            {
                try
                {
                    base.OnActivityCreated(p0);
                    CurrentActivity = Activity;
                    // Read from the hosting activity's intent, since the fragment is created
                    // without arguments.
                    string blogURL = Activity.Intent.GetStringExtra("BLOGERURL");
                    // By OnActivityCreated the fragment's view is in the activity's hierarchy, so
                    // the activity can find the WebView.
                    var webView = Activity.FindViewById<WebView>(Resource.Id.blogWebView);
                    webView.Settings.JavaScriptEnabled = true;
                    // Pages that use scripts and browser storage need both of these settings
                    // turned on.
                    webView.Settings.DomStorageEnabled = true;
                    webView.SetWebChromeClient(new WebChromeClient());
                    webView.SetWebViewClient(new CustomWebViewClient(Activity));
                    // Example: an extra of "blog/post-1" loads the base URL followed by
                    // "blog/post-1"; a null or empty extra loads "blog/mobileblog" instead.
                    webView.LoadUrl(LibraryConstants.PROJECTSHARPBASEURL + (string.IsNullOrEmpty(blogURL) ? "blog/mobileblog" : blogURL));
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// Keeps web links inside the web view and hands other links (tel:, mailto:) to their
            /// apps.
            /// </summary>
            public class CustomWebViewClient : WebViewClient
            {
                /// <summary>
                /// Kept so that links which are not web links can be started as intents.
                /// </summary>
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
                    // Returning true for every link means the WebView never loads one on its own;
                    // this method either loads it or hands it off.
                    return true;
                }
            }
        }
    }
}
