// Stand-in of Mono.Android's views, widgets and web view, so the app builds and runs off Android.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Views
{
	public enum ViewStates { Visible = 0, Gone = 8 }
	public enum GravityFlags { NoGravity = 0, Top = 48 }
	public class MotionEvent : Java.Lang.Object { }

	public class Window : Java.Lang.Object { public ViewGroup DecorView { get; } = new ViewGroup(null); }

	public class View : Java.Lang.Object
	{
		internal string IdName;
		public View(Context context, IAttributeSet attrs = null) => Context = context;
		public event EventHandler Click;
		public Context Context { get; }
		public int Id { get; set; }
		public ViewStates Visibility { get; set; }
		public bool Clickable { get; set; }
		public bool ScrollbarFadingEnabled { get; set; }
		public GravityFlags ForegroundGravity { get; set; }
		public ViewGroup.LayoutParams LayoutParameters { get; set; }
		public int PaddingLeft { get; private set; }
		public int PaddingTop { get; private set; }
		public int PaddingRight { get; private set; }
		public int PaddingBottom { get; private set; }

		public void SetPadding(int left, int top, int right, int bottom) =>
			(PaddingLeft, PaddingTop, PaddingRight, PaddingBottom) = (left, top, right, bottom);

		/// <summary>
		/// Does nothing here; Android sets the view's background.
		/// </summary>
		public void SetBackgroundColor(Graphics.Color color) { }

		public bool PerformClick()
		{
			Click?.Invoke(this, EventArgs.Empty);
			return Click != null;
		}

		public virtual bool OnTouchEvent(MotionEvent e) => false;
		public virtual View FindViewById(int id) => Id == id ? this : null;
		internal virtual string Detail => null;

		public override string ToString() => $"{GetType().Name}{(IdName == null ? "" : " #" + IdName)} {Visibility} {Detail}".TrimEnd();
	}

	public class ViewGroup : View
	{
		public class LayoutParams : Java.Lang.Object
		{
			public const int MatchParent = -1, WrapContent = -2;
			public LayoutParams(int width, int height) { }
		}

		public class MarginLayoutParams : LayoutParams { public MarginLayoutParams(int width, int height) : base(width, height) { } }

		readonly List<View> children = new();
		public ViewGroup(Context context, IAttributeSet attrs = null) : base(context, attrs) { }
		/// <summary>
		/// Accepts a child that already has a parent, where Android throws IllegalStateException.
		/// </summary>
		public void AddView(View child) => children.Add(child);
		public void RemoveView(View view) => children.Remove(view);
		public virtual bool OnInterceptTouchEvent(MotionEvent ev) => false;

		public override View FindViewById(int id) =>
			base.FindViewById(id) ?? children.Select(c => c.FindViewById(id)).FirstOrDefault(v => v != null);

		public override string ToString() =>
			string.Concat(children.Select(c => "\n  " + c.ToString().Replace("\n", "\n  ")).Prepend(base.ToString()));
	}

	public class LayoutInflater : Java.Lang.Object
	{
		static readonly XNamespace android = "http://schemas.android.com/apk/res/android";
		readonly Context context;
		LayoutInflater(Context context) => this.context = context;
		public static LayoutInflater From(Context context) => new LayoutInflater(context);

		public View Inflate(int resource, ViewGroup root, bool attachToRoot)
		{
			var view = Create(XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Resources", "layout", ResourceIdManager.Name("Layout", resource) + ".xml")).Root);
			if (attachToRoot)
				root.AddView(view);
			return view;
		}

		View Create(XElement element)
		{
			var tag = element.Name.LocalName;
			var type = ResourceIdManager.Types.First(t => string.Equals(t.FullName, tag, StringComparison.OrdinalIgnoreCase)
				|| t.Name == tag && t.Namespace?.StartsWith("Android.") == true);
			var view = (View)Activator.CreateInstance(type, context, null);
			var id = (string)element.Attribute(android + "id");
			if (id != null)
				view.Id = ResourceIdManager.Id("Id", view.IdName = id.Split('/')[1]);
			view.Visibility = Enum.Parse<ViewStates>((string)element.Attribute(android + "visibility") ?? "visible", true);
			foreach (var child in element.Elements())
				((ViewGroup)view).AddView(Create(child));
			return view;
		}
	}
}

namespace Android.Widget
{
	public class LinearLayout : ViewGroup { public LinearLayout(Context context, IAttributeSet attrs = null) : base(context, attrs) { } }

	public class TextView : View
	{
		public TextView(Context context, IAttributeSet attrs = null) : base(context, attrs) { }
		public string Text { get; set; }
		internal override string Detail => Text;
	}

	public class Button : TextView { public Button(Context context, IAttributeSet attrs = null) : base(context, attrs) { } }

	public class ImageView : View { public ImageView(Context context, IAttributeSet attrs = null) : base(context, attrs) { } }

	public class ProgressBar : View
	{
		public ProgressBar(Context context, IAttributeSet attrs = null) : base(context, attrs) { }
		public void SetProgress(int progress, bool animate) { }
	}
}

namespace Android.Webkit
{
	public sealed class JavascriptInterfaceAttribute : Attribute { }
	public enum ClientError { Unknown = -1 }

	public interface IValueCallback { }

	public class WebSettings : Java.Lang.Object { public bool JavaScriptEnabled { get; set; } }

	public class WebChromeClient : Java.Lang.Object { public virtual void OnProgressChanged(WebView view, int newProgress) { } }

	public class WebViewClient : Java.Lang.Object { public virtual void OnReceivedError(WebView view, ClientError errorCode, string description, string failingUrl) { } }

	public class WebView : ViewGroup
	{
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Dictionary<string, Java.Lang.Object> interfaces = new();
		WebChromeClient chromeClient = new();
		WebViewClient viewClient = new();
		public WebView(Context context, IAttributeSet attrs = null) : base(context, attrs) { }
		public WebSettings Settings { get; } = new();
		public string Url { get; private set; }
		public void SetWebChromeClient(WebChromeClient client) => chromeClient = client;
		public void SetWebViewClient(WebViewClient client) => viewClient = client;
		public void AddJavascriptInterface(Java.Lang.Object obj, string interfaceName) => interfaces[interfaceName] = obj;
		internal override string Detail => Url;

		/// <summary>
		/// Loads synchronously, unlike a real WebView, which returns at once and renders the page.
		/// Progress 0 is reported, a blocking GET runs with a 10-second timeout, then progress 100
		/// follows before returning. Any exception from the request, a timeout included, goes to
		/// OnReceivedError. An HTTP error status does not, since Send does not throw for it.
		/// </summary>
		public virtual void LoadUrl(string url)
		{
			Url = url;
			chromeClient.OnProgressChanged(this, 0);
			try
			{
				http.Send(new HttpRequestMessage(HttpMethod.Get, url)).Dispose();
			}
			catch (Exception e)
			{
				viewClient.OnReceivedError(this, ClientError.Unknown, e.Message, url);
			}
			chromeClient.OnProgressChanged(this, 100);
		}

		public void EvaluateJavascript(string script, IValueCallback resultCallback)
		{
			// Runs no JavaScript. The script is split on . ( ' ) and only the forms name.method()
			// and name.method('arg') work. The interface registered under name is looked up, and
			// its method whose Export name matches is invoked, with call[3] as the single
			// argument.
			var call = script.Split('.', '(', '\'', ')');
			var target = interfaces[call[0]];
			var method = target.GetType().GetMethods().First(m => m.GetCustomAttribute<Java.Interop.ExportAttribute>()?.Name == call[1]);
			method.Invoke(target, method.GetParameters().Length == 0 ? null : new object[] { call[3] });
		}
	}
}
