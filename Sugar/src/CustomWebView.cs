/*
 * Connects a WebView to its SugarFragment. ApplySugarSettings stores the fragment and installs the
 * bridge and both clients. It must run before any load or page message, since the error client and
 * ReceiveMessageAsync both use that fragment. Every load then appends the shared Sugar.Web.WebView
 * arguments. A message from the page moves the pager to the item whose URL the adapter matches.
 */
using System;
using System.Linq;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Xamarin.Essentials;

namespace Sugar
{
    /// <summary>
    /// Web view of one page: exposes the JS bridge, reports progress and failed loads to its fragment,
    /// and loads every URL with the web arguments.
    /// </summary>
    public class CustomWebView : WebView
    {
        SugarFragment fragment;

        public CustomWebView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// The bridge is registered as "jsBridge", so page scripts call it by that name. It gets
        /// setPagingEnabled so a page can stop and restart swiping, while setProgress receives
        /// every 0–100 progress report.
        /// </summary>
        public void ApplySugarSettings(SugarFragment fragment, Action<bool> setPagingEnabled, Action<int> setProgress)
        {
            this.fragment = fragment;
            Settings.JavaScriptEnabled = true;
            AddJavascriptInterface(new JsBridge(this, Context, setPagingEnabled), "jsBridge");
            SetWebChromeClient(new ProgressClient { setProgress = setProgress });
            SetWebViewClient(new ErrorClient { fragment = fragment });
        }

        public override void LoadUrl(string url)
        {
            var arguments = string.Join("&", Web.WebView.Arguments.Select(x => Uri.EscapeDataString(x.Key) + "=" + Uri.EscapeDataString(x.Value)));
            base.LoadUrl(arguments.Length == 0 ? url : url + (url.Contains("?") ? "&" : "?") + arguments);
        }

        /// <summary>
        /// The pager change is posted to the main thread. When the adapter finds no page for data
        /// it returns -1, and the current page stays.
        /// </summary>
        public void ReceiveMessageAsync(string data)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                var position = fragment.Adapter.getItemPositionByUrl(data);
                if (position != -1)
                    fragment.mVpPager.CurrentItem = position;
            });
        }

        class ProgressClient : WebChromeClient
        {
            public Action<int> setProgress;

            public override void OnProgressChanged(WebView view, int newProgress) => setProgress(newProgress);
        }

        class ErrorClient : WebViewClient
        {
            public SugarFragment fragment;

            public override void OnReceivedError(WebView view, ClientError errorCode, string description, string failingUrl) =>
                fragment.nointernet.Visibility = ViewStates.Visible;
        }
    }
}
