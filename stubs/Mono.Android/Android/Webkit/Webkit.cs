// Stands in for the Android host API: Android.Webkit. A WebView is a view that keeps what it was told to show
// (URL or data), its settings and its clients; nothing is fetched or rendered.
using Android.Content;
using Android.OS;

namespace Android.Webkit
{
    /// <summary>
    /// A WebView here stores its settings and clients and does nothing with them. SaveState and
    /// RestoreState always give null, and OnResume and ResumeTimers do nothing.
    /// </summary>
    public enum CacheModes { NoCache = 2 }

    public class WebSettings : Java.Lang.Object
    {
        public virtual CacheModes CacheMode { get; set; }
        public virtual bool BuiltInZoomControls { get; set; }
        public virtual bool DatabaseEnabled { get; set; }
        public virtual bool DomStorageEnabled { get; set; }
        public virtual bool JavaScriptCanOpenWindowsAutomatically { get; set; }
        public virtual bool JavaScriptEnabled { get; set; }
        public virtual bool LoadWithOverviewMode { get; set; }
        public virtual bool UseWideViewPort { get; set; }
        public bool GeolocationEnabled { get; private set; }
        public virtual void SetGeolocationEnabled(bool flag) { GeolocationEnabled = flag; }
    }

    public class WebChromeClient : Java.Lang.Object { }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;
        public virtual void OnPageFinished(WebView view, string url) { }
    }

    public class WebBackForwardList : Java.Lang.Object { }

    public class WebView : Android.Views.View
    {
        public WebView(Context context) : base(context) { }

        public virtual WebSettings Settings { get; } = new WebSettings();
        public string Url { get; private set; }
        // the HTML given by LoadData / LoadDataWithBaseURL
        public string Data { get; private set; }
        public WebChromeClient ChromeClient { get; private set; }
        public WebViewClient Client { get; private set; }

        public virtual void SetWebChromeClient(WebChromeClient client) { ChromeClient = client; }
        public virtual void SetWebViewClient(WebViewClient client) { Client = client; }
        /// <summary>
        /// OnPageFinished runs at once, inside this call, unlike Android, which loads the page and
        /// reports it later; ShouldOverrideUrlLoading is never asked.
        /// </summary>
        public virtual void LoadUrl(string url) { Url = url; Data = null; Client?.OnPageFinished(this, url); }
        public virtual void LoadData(string data, string mimeType, string encoding) => LoadDataWithBaseURL(null, data, mimeType, encoding, null);
        public virtual void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl)
        {
            Url = baseUrl ?? "about:blank"; Data = data; Client?.OnPageFinished(this, Url);
        }
        public virtual void OnResume() { }
        public virtual void ResumeTimers() { }
        public virtual WebBackForwardList SaveState(Bundle outState) => null;
        public virtual WebBackForwardList RestoreState(Bundle inState) => null;
    }
}
