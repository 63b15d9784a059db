/*
 * xUnit tests that start the app the way the launcher does, through Instrumentation, then drive it
 * with the stubbed Android views, web view, location manager and file-backed Preferences. The
 * tests share static state: SugarActivity's pager and tab strip, Settings.Instance, the
 * Sugar.Web.WebView arguments and the preferences file. For that reason parallel runs are
 * disabled, and Start clears the preferences unless told otherwise. Page loads are real HTTP
 * requests, so the placeholder host fails and Serve supplies a local server when a load must
 * succeed.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Sugar.Uzlet;
using Xamarin.Essentials;
using Xunit;
using Resource = Sugar.Platforms.Android.Resource;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Sugar.Tests
{
	public class JobTests
	{
		/// <summary>
		/// Read from SugarActivity's static field, so these properties always reflect the most
		/// recently started activity.
		/// </summary>
		static CustomViewPager Pager => SugarActivity.mVpPager;
		static SmartFragmentStatePagerAdapter Adapter => (SmartFragmentStatePagerAdapter)Pager.Adapter;
		static SugarFragment FirstPage => Adapter.Fragments.First();

		/// <summary>
		/// Passing false keeps the persisted active environment, which is how a restart of the app
		/// is simulated.
		/// </summary>
		static UzletActivity Start(bool clearPreferences = true)
		{
			if (clearPreferences)
				Preferences.Clear();
			var instrumentation = new Instrumentation();
			instrumentation.CallApplicationOnCreate(new UzletApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer));
			var activity = new UzletActivity();
			instrumentation.CallActivityOnCreate(activity, null);
			return activity;
		}

		/// <summary>
		/// One-shot HTTP server on a free loopback port (port 0 lets the system choose). It accepts
		/// a single connection and reads the request headers up to the blank line. It runs
		/// onRequest before answering 204, so the callback sees the app while its load is still
		/// blocked in progress.
		/// </summary>
		static string Serve(Action onRequest)
		{
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			Task.Run(() =>
			{
				using var client = listener.AcceptTcpClient();
				var reader = new StreamReader(client.GetStream());
				while (reader.ReadLine() != "") { }
				onRequest();
				client.GetStream().Write("HTTP/1.1 204 No Content\r\n\r\n"u8);
			});
			return $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/";
		}

		[Fact]
		public void Start_ShowsActiveEnvironmentPagesWithTabStripAndPaddedLogo()
		{
			var activity = Start();
			Assert.Equal(new[] { "https://uzlet.example/", "https://uzlet.example/rendelesek" }, Adapter.Fragments.Select(x => x.Url));
			Assert.Equal(ViewStates.Visible, SugarActivity.ts.Visibility);
			Assert.Equal(66, activity.FindViewById(Resource.Id.imageView).PaddingTop);

			// Round trip through OnSaveInstanceState: a fresh fragment given the saved bundle must
			// come back with the first page's Url.
			var saved = new Bundle();
			FirstPage.OnSaveInstanceState(saved);
			var restored = new SugarFragment();
			restored.OnCreateView(LayoutInflater.From(activity), Pager, saved);
			Assert.Equal(FirstPage.Url, restored.Url);
		}

		[Fact]
		public void PageLoad_CarriesArguments_ShowsProgressBelow100_FailureShowsNoInternet()
		{
			Start();
			// The placeholder address can't be reached.
			Assert.StartsWith("https://uzlet.example/?deviceId=" + UzletApplication.DeviceID, FirstPage.mWebView.Url);
			Assert.Equal(ViewStates.Visible, FirstPage.nointernet.Visibility);

			// Starts as Gone, so the assertion below passes only if the server callback ran and
			// saw the bar Visible mid-load.
			var barWhileLoading = ViewStates.Gone;
			FirstPage.loadUrl(Serve(() => barWhileLoading = FirstPage.progressBar.Visibility));
			Assert.Equal(ViewStates.Visible, barWhileLoading);
			Assert.Equal(ViewStates.Gone, FirstPage.progressBar.Visibility);
		}

		[Fact]
		public void TabSelection_ReenablesSwiping()
		{
			Start();
			Pager.SetPagingEnabled(false);
			Assert.False(Pager.OnTouchEvent(null) || Pager.OnInterceptTouchEvent(null));
			// Changing the selected item must turn swiping back on after it was disabled.
			Pager.CurrentItem = 1;
			Assert.True(Pager.OnTouchEvent(null) && Pager.OnInterceptTouchEvent(null));
		}

		[Fact]
		public void PageScript_StopsAndRestartsSwiping_AndSwitchesToMatchingPage()
		{
			Start();
			void Play(string script) => FirstPage.mWebView.EvaluateJavascript(script, null);
			Play("jsBridge.disablePaging()");
			Assert.False(Pager.OnTouchEvent(null));
			Play("jsBridge.enablePaging()");
			Assert.True(Pager.OnTouchEvent(null));
			// An unknown name gives -1 from the adapter lookup, so the pager stays on item 0.
			Play("jsBridge.invokeAction('nincs-ilyen')");
			Assert.Equal(0, Pager.CurrentItem);
			Play("jsBridge.invokeAction('rendelesek')");
			Assert.Equal(1, Pager.CurrentItem);
		}

		[Fact]
		public void Link_ReplacesLivePageQueryAndReloads_AppendsToMenu_IgnoresDataWithoutQuery()
		{
			// With no pager yet, the link sent to an activity that was never created must not
			// throw.
			SugarActivity.mVpPager = null;
			new Instrumentation().CallActivityOnNewIntent(new UzletActivity(), new Intent(null, Android.Net.Uri.Parse("uzlet://megnyit?a=1")));
			var activity = Start();
			foreach (var data in new[] { "uzlet://megnyit", "uzlet://megnyit?a=1", "uzlet://megnyit?b=2" })
				new Instrumentation().CallActivityOnNewIntent(activity, new Intent(null, Android.Net.Uri.Parse(data)));

			// Trace: the link without a query is ignored; ?a=1 then ?b=2 each replace the first
			// page's query, leaving ?b=2, and the reload puts deviceId after it. The menu entry
			// instead gathers both queries: rendelesek?a=1&b=2.
			Assert.Equal("https://uzlet.example/?b=2", FirstPage.Url);
			Assert.StartsWith("https://uzlet.example/?b=2&deviceId=", FirstPage.mWebView.Url);
			Assert.Equal("https://uzlet.example/rendelesek?a=1&b=2", Settings.Instance.Active.Menu[1].Url);
		}

		[Fact]
		public void EleventhLogoTap_SwapsAndPersists_DialogOkEndsProcess_NextStartShowsIt()
		{
			var activity = Start();
			var logo = activity.FindViewById(Resource.Id.imageView);
			// Ten taps leave PROD active; only the eleventh swaps to TEST and shows the OK button.
			for (int i = 0; i < 10; i++)
				logo.PerformClick();
			Assert.Equal("PROD", Settings.Instance.ActiveEnvironment);

			logo.PerformClick();
			Assert.Equal("TEST", Settings.Instance.ActiveEnvironment);
			var ok = activity.FindViewById<Button>(Android.Resource.Id.Button1);
			Assert.Matches("^SWAP: .* TEST módban", ok.Text);
			// The OK handler is expected to throw Exception.
			Assert.Throws<Exception>(() => ok.PerformClick());

			// Restart with the persisted TEST environment: its single page, and a hidden tab
			// strip.
			Start(clearPreferences: false);
			Assert.Equal(new[] { "https://teszt.uzlet.example/" }, Adapter.Fragments.Select(x => x.Url));
			Assert.Equal(ViewStates.Gone, SugarActivity.ts.Visibility);
			// Swapping from TEST wraps back to PROD through (index + 1) % Length.
			Settings.Instance.SwapEnvironment();
			Assert.Equal("PROD", Settings.Instance.ActiveEnvironment);
		}

		[Fact]
		public void LocationFixAndDeviceId_ReachTheNextLoadEscaped()
		{
			Start();
			// Hungarian uses a comma as decimal separator, yet the expected URL has 47.5 and
			// 19.25, so coordinates must be formatted independently of the current culture.
			CultureInfo.CurrentCulture = new("hu");
			var fix = new Location(LocationManager.GpsProvider) { Latitude = 47.5, Longitude = 19.25, Accuracy = 5 };
			((LocationManager)Application.Context.GetSystemService(Context.LocationService)).SetTestProviderLocation(LocationManager.GpsProvider, fix);
			// EscapeDataString turns "a b&c" into a%20b%26c, so the value cannot split the query.
			Sugar.Web.WebView.SetArgument("megjegyzes", "a b&c");

			FirstPage.loadUrl("https://uzlet.example/");

			Assert.Equal($"https://uzlet.example/?deviceId={UzletApplication.DeviceID}&latitude=47.5&longitude=19.25&accuracy=5&megjegyzes=a%20b%26c", FirstPage.mWebView.Url);
		}

		[Fact]
		public void Adapter_FindsPagesByUrl_AndTracksOnlyLivePages()
		{
			Start();
			// The lookup matches "rendelesek" against page URLs and finds position 1. An unknown
			// name gives -1, and position 2 is beyond the two pages, so GetItem returns null.
			Assert.Equal(1, Adapter.getItemPositionByUrl("rendelesek"));
			Assert.Equal(-1, Adapter.getItemPositionByUrl("nincs-ilyen"));
			Assert.Null(Adapter.GetItem(2));

			// A limit of 0 keeps only the current page, so moving to item 1 destroys page 0 and
			// its registered fragment becomes null.
			Pager.OffscreenPageLimit = 0;
			Assert.Single(Adapter.Fragments);
			Pager.CurrentItem = 1;
			Assert.Null(Adapter.getRegisteredFragment(0));
			Assert.Equal("https://uzlet.example/rendelesek", ((SugarFragment)Adapter.getRegisteredFragment(1)).Url);
		}
	}
}
