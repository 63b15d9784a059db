/*
 * Base activity that starts loading environments, builds the layout and then creates the view
 * pager whose adapter turns Config into web pages. The pager and tab strip live in static fields,
 * so adapter and fragments reach them without a reference to the activity. Tapping the image more
 * than ten times swaps the environment and shows a dialog whose OK button throws an exception.
 * Incoming intents with a query string push it into every live page and into Config.
 */
using System;
using System.Net.Http;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using AndroidX.ViewPager.Widget;
using Xamarin.Essentials;
using Resource = Sugar.Platforms.Android.Resource;

namespace Sugar
{
    public abstract class SugarActivity: SugarBaseActivity
    {
        /// <summary>
        /// Shared by all instances; reset to 0 once it passes 10.
        /// </summary>
        static volatile int clicked = 0;

        public static CustomViewPager mVpPager;
        public static PagerTabStrip ts;

        protected abstract MenuOption[] Config { get; }

        protected override async void OnCreate(Bundle savedInstanceState)
        {
            // Started before base.OnCreate so the refresh runs while the layout is built; it is
            // awaited only right before the pager is created.
            var envTask = Settings.Instance.RefreshEnvironmentsAsync();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_main);
            var imageview = FindViewById<ImageView>(Resource.Id.imageView);
            imageview.Click += (sender, args) =>
            {
                clicked++;
                // The eleventh tap triggers the swap, since the test is strictly greater than 10.
                if (clicked > 10)
                {
                    clicked = 0;
                    Settings.Instance.SwapEnvironment();
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        new AndroidX.AppCompat.App.AlertDialog.Builder(this)
                            .SetTitle("SWAP")
                            .SetMessage("Környezet váltást követően le fog állni az alkalmazás. " +
                                "Indítást követően "+Settings.Instance.ActiveEnvironment+" módban fog indulni.")
                            .SetPositiveButton("OK", (senderAlert, i) =>
                            {
                                throw new Exception("ENVIRONMENT SWAP: UJRA INDITAS SZUKSEGES!");
                            })
                            .Create()
                            .Show();
                    });
                }
            };
            // A fixed 24dp turned into pixels, e.g. density 2.75 gives 66, to push the image below
            // the status bar.
            var paddingTop = StatusBarHeight(this.Resources);
            imageview.SetPadding(imageview.PaddingLeft, paddingTop, imageview.PaddingRight, imageview.PaddingBottom);

            ts = FindViewById<PagerTabStrip>(Resource.Id.pager_header);
            // One page hides the tab strip; a null Config compares unequal to 1 and takes the else
            // branch.
            if (Config?.Length == 1)
                ts.Visibility = ViewStates.Gone;
            else
                UpdateSelectedTabStyles(0);
            // The pager is created only after environments are loaded, so mVpPager is null until
            // then.
            await envTask;
            mVpPager = CreateViewPager();

            // Runs only once the pager exists.
            StartAppCenter();
        }

		protected override void OnNewIntent(Android.Content.Intent intent)
		{
            // Does nothing until the pager and its adapter exist.
            if (intent.Data!=null)
			{
                var dataStr = intent.Data.ToString();
                if (dataStr.Contains("?"))
				{
                    if (mVpPager?.Adapter!=null)
					{
                        // Takes the segment after the first '?' of the intent URI.
                        var queryParams = dataStr.Split("?")[1];
                        // Each live page gets its own query replaced by the new one and is
                        // reloaded at once.
                        foreach (var item in ((SmartFragmentStatePagerAdapter)mVpPager.Adapter).Fragments)
						{
                            if (item.Url.Contains("?"))
                            {
                                var adjustedItemUrl = item.Url.Split("?")[0];
                                item.Url = adjustedItemUrl + "?" + queryParams;
                            }
                            else
                            {
                                item.Url = item.Url + "?" + queryParams;
                            }
                            item.loadUrl(item.Url);
                        }
                        // Config URLs get the new query appended rather than replaced, and pages
                        // built later by GetItem read them. Example: a?x=1 with y=2 becomes
                        // a?x=1&y=2, then y=3 gives a?x=1&y=2&y=3.
                        foreach (var item in Config)
						{
                            if (item.Url.Contains("?"))
                            {
                                item.Url = item.Url + "&" + queryParams;
                            }
                            else
                            {
                                item.Url = item.Url + "?" + queryParams;
                            }
                        }
                    }
				}
			}
            base.OnNewIntent(intent);
		}

		protected virtual SmartFragmentStatePagerAdapter CreatePagerAdapter()
		{
            return new SmartFragmentStatePagerAdapter(this.SupportFragmentManager, Config);
		}

		public SugarConfiguration Environment
        {
            get
            {
                // Read from the shared Settings instance on every access.
                return Settings.Instance.Active;
            }
        }

        [Obsolete("CreatePagerTabStrip: AXML-ben ott van")]
        protected virtual PagerTabStrip CreatePagerTabStrip()
        {
            // Also stores the new strip in the static ts field.
            ts = new PagerTabStrip(ApplicationContext);
            var lp = new ViewGroup.MarginLayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            ts.LayoutParameters = lp;
            ts.SetGravity((int)GravityFlags.Top);
            ts.ForegroundGravity = GravityFlags.NoGravity;
            ts.SetPadding(0, 8, 0, 8);
            ts.SetTextColor(Android.Graphics.Color.Black);
            ts.SetBackgroundColor(Android.Graphics.Color.White);

            ts.DrawFullUnderline = false;
            ts.TabIndicatorColor = ContextCompat.GetColor(this, Resource.Color.colorPrimary);
            ts.Clickable = true;
            ts.ScrollbarFadingEnabled = true;

            return ts;
        }

        protected virtual CustomViewPager CreateViewPager()
        {
            var adapter = CreatePagerAdapter();
            mVpPager = (CustomViewPager)this.FindViewById(Resource.Id.vpPager);
            mVpPager.Adapter = adapter;
            mVpPager.PageSelected += ViewPager_PageSelected;
            // A limit above the page count keeps every page alive off screen, so web views are not
            // destroyed and Fragments can cover all pages.
            mVpPager.OffscreenPageLimit = adapter.Count + 1;

            return mVpPager;
        }

        protected virtual void ViewPager_PageSelected(object sender, ViewPager.PageSelectedEventArgs e)
        {
            // Re-enables swiping on each page change, undoing any disablePaging call from the
            // previous page.
            mVpPager?.SetPagingEnabled(true);
            UpdateSelectedTabStyles(e.Position);
        }

        /// <summary>
        /// Ignores position by default and only styles the indicator; derived activities can
        /// override it for per-tab styling.
        /// </summary>
        protected virtual void UpdateSelectedTabStyles(int position)
        {
            ts.TabIndicatorColor = (int)Color.White;
            ts.DrawFullUnderline = false;
        }

        private int StatusBarHeight(Android.Content.Res.Resources res)
        {
            return (int)(24 * res.DisplayMetrics.Density);
        }

        protected virtual void StartAppCenter()
        {
            // no-op by default, derived activities can override this
        }

    }
}
