/*
 * Exposes three methods to page JavaScript. invokeAction passes a string message on to the owning
 * web view. disablePaging and enablePaging turn pager swiping off and on through a callback given
 * at construction.
 */
using Android.Content;
using Android.Webkit;
using Java.Interop;

namespace Sugar
{
    public class JsBridge : Java.Lang.Object
    {
        readonly Context context;
        readonly System.Action<bool> setPagingEnabled;
        /// <summary>
        /// Held weakly so the bridge never keeps the web view alive; once it is collected,
        /// InvokeAction drops messages.
        /// </summary>
        readonly System.WeakReference<CustomWebView> hybridWebView;
        public JsBridge(CustomWebView hybridWebView, Context context, System.Action<bool> setPagingEnabled)
        {
            this.hybridWebView = new System.WeakReference<CustomWebView>(hybridWebView);
            this.context = context;
            this.setPagingEnabled = setPagingEnabled;
        }

        /// <summary>
        /// Used when the runtime wraps an existing Java instance; fields stay unset, which is why
        /// InvokeAction checks hybridWebView for null.
        /// </summary>
        public JsBridge(System.IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        [JavascriptInterface]
        [Export("invokeAction")]
        public void InvokeAction(string data)
        {
            if (hybridWebView != null && hybridWebView.TryGetTarget(out var webView))
            {
                // The returned task is not awaited, so the JavaScript call returns before the
                // message is handled.
                webView.ReceiveMessageAsync(data);
            }
        }

        [Export("disablePaging")]
        [JavascriptInterface]
        public void disablePaging()
        {
            setPagingEnabled.Invoke(false);
        }

        [Export("enablePaging")]
        [JavascriptInterface]
        public void enablePaging()
        {
            setPagingEnabled.Invoke(true);
        }
    }
}
