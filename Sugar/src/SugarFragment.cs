/*
 * Page fragment hosting one web view. OnCreateView inflates the layout, wires the web view to the
 * pager's paging toggle and this fragment's progress handler, then loads Url. Url is saved in the
 * instance state so a recreated fragment reloads the same page.
 */
using AndroidX.Fragment.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Net;
using Android.Net.Http;
using Android.Webkit;
using Resource = Sugar.Platforms.Android.Resource;

namespace Sugar
{
    public class SugarFragment : Fragment
    {
        public CustomViewPager mVpPager { get; set; }
        public CustomWebView mWebView { get; set; }
        public ImageView nointernet { get; set; }
        public ProgressBar progressBar { get; set; }
        public int PageIndex { get; set; }
        public string Title { get; set; }
        public string Url { get; set; }

        public SmartFragmentStatePagerAdapter Adapter
        {
            get
            {
                // Null when the pager's adapter is not a SmartFragmentStatePagerAdapter.
                return this.mVpPager.Adapter as SmartFragmentStatePagerAdapter;
            }
        }

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater layoutInflater, Android.Views.ViewGroup viewGroup, Android.OS.Bundle bundle)
        {
            var view = layoutInflater.Inflate(Resource.Layout.fragment_first, viewGroup, false);
            progressBar = (ProgressBar)view.FindViewById(Resource.Id.progressBar);
            nointernet = (ImageView)view.FindViewById(Resource.Id.nointernet);
            mWebView = (CustomWebView)view.FindViewById(Resource.Id.webview);

            // A restored page takes its pager and Url back.
            mVpPager ??= (CustomViewPager)viewGroup;
            // Fills Url only when unset, so a Url assigned by GetItem wins over the saved one.
            Url ??= bundle?.GetString(nameof(Url));
            // Has to follow the mVpPager assignment, since it hands over the pager's
            // SetPagingEnabled method.
            mWebView.ApplySugarSettings(this, this.mVpPager.SetPagingEnabled, this.SetProgressDelegate);
            this.loadUrl(this.Url);
            return view;
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            outState.PutString(nameof(Url), Url);
        }

        public void loadUrl(string str)
        {
            mWebView.LoadUrl(str);
        }

        protected void SetProgressDelegate(int i)
        {
            // Example: progress 40 with the bar hidden shows it and sets 40; progress 100 sets the
            // bar, then hides it.
            if (i < 100 && progressBar.Visibility == ViewStates.Gone)
            {
                progressBar.Visibility = ViewStates.Visible;
            }
            progressBar.SetProgress(i, true);

            if (i == 100)
            {
                progressBar.Visibility = ViewStates.Gone;
            }
        }
    }
}
