// Stand-in of Mono.Android's app, content, system and location classes, so the app builds and runs off Android.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Xml.Linq;
using Android.Content;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
	public sealed class ApplicationAttribute : Attribute { }

	public sealed class ActivityAttribute : Attribute
	{
		public bool MainLauncher { get; set; }
		public Content.PM.ScreenOrientation ScreenOrientation { get; set; }
	}

	public class Application : Context
	{
		public Application(IntPtr handle, JniHandleOwnership transfer) => Context = this;
		public static Context Context { get; private set; }
		public virtual void OnCreate() { }
	}

	public class Activity : Context
	{
		public Window Window { get; } = new();
		protected virtual void OnCreate(OS.Bundle savedInstanceState) { }
		protected virtual void OnNewIntent(Intent intent) { }
		internal void PerformCreate(OS.Bundle savedInstanceState) => OnCreate(savedInstanceState);
		internal void PerformNewIntent(Intent intent) => OnNewIntent(intent);

		/// <summary>
		/// Appends the inflated layout to the decor view. Android's SetContentView replaces earlier
		/// content, so a second call here keeps both layouts.
		/// </summary>
		public void SetContentView(int layoutResID) =>
			Window.DecorView.AddView(LayoutInflater.From(this).Inflate(layoutResID, Window.DecorView, false));

		public View FindViewById(int id) => Window.DecorView.FindViewById(id);
		public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);
	}

	public class Instrumentation : Java.Lang.Object
	{
		public virtual void CallApplicationOnCreate(Application app) => app.OnCreate();
		public virtual void CallActivityOnCreate(Activity activity, OS.Bundle icicle) => activity.PerformCreate(icicle);
		public virtual void CallActivityOnNewIntent(Activity activity, Intent intent) => activity.PerformNewIntent(intent);
	}
}

namespace Android.Content
{
	public class Context : Java.Lang.Object
	{
		public const string LocationService = "location";
		public ContentResolver ContentResolver { get; } = new();
		public Res.Resources Resources => Res.Resources.Instance;
		public Res.Resources.Theme Theme { get; } = new();
		public Context ApplicationContext => App.Application.Context;
		/// <summary>
		/// Only the location service is known; any other name gives null, whereas Android returns
		/// the matching system service.
		/// </summary>
		public Java.Lang.Object GetSystemService(string name) => name == LocationService ? Locations.LocationManager.Instance : null;
	}

	public class ContentResolver : Java.Lang.Object { }

	public class Intent : Java.Lang.Object
	{
		/// <summary>
		/// The action is dropped and only the data URI is kept.
		/// </summary>
		public Intent(string action, Net.Uri uri) => Data = uri;
		public Net.Uri Data { get; }
	}

	public class DialogClickEventArgs : EventArgs { public DialogClickEventArgs(int which) { } }
}

namespace Android.Content.Res
{
	public class Resources : Java.Lang.Object
	{
		public class Theme : Java.Lang.Object { }

		internal static readonly Resources Instance = new();
		/// <summary>
		/// Fixed density, unlike a device, where it depends on the screen.
		/// </summary>
		public Util.DisplayMetrics DisplayMetrics { get; } = new Util.DisplayMetrics { Density = 2.75f };

		public Graphics.Color GetColor(int id, Theme theme) => Graphics.Color.ParseColor(
			XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Resources", "values", "colors.xml")).Root
				.Elements("color").First(e => (string)e.Attribute("name") == ResourceIdManager.Name("Color", id)).Value);
	}
}

namespace Android.Content.PM
{
	public enum ScreenOrientation { Portrait = 1 }
}

namespace Android.OS
{
	public class Bundle : Java.Lang.Object
	{
		readonly Dictionary<string, string> strings = new();
		public void PutString(string key, string value) => strings[key] = value;
		public string GetString(string key) => strings.GetValueOrDefault(key);
	}
}

namespace Android.Net
{
	public class Uri : Java.Lang.Object
	{
		readonly string value;
		Uri(string value) => this.value = value;
		public static Uri Parse(string uriString) => new Uri(uriString);
		public override string ToString() => value;
	}
}

namespace Android.Net.Http
{
	public class SslError : Java.Lang.Object { }
}

namespace Android.Provider
{
	public sealed class Settings
	{
		public sealed class Secure
		{
			public const string AndroidId = "android_id";
			static readonly string androidId = Convert.ToHexString(RandomNumberGenerator.GetBytes(8)).ToLowerInvariant();

			/// <summary>
			/// Returns one random 16-hex-digit id per process, whatever name is asked. Android
			/// returns the stored value of the named setting.
			/// </summary>
			public static string GetString(ContentResolver resolver, string name) => androidId;
		}
	}
}

namespace Android.Util
{
	public interface IAttributeSet { }

	public class DisplayMetrics : Java.Lang.Object { public float Density { get; set; } }

	public class SparseArray<E> : SortedList<int, E>
	{
		public void Put(int key, E value) => this[key] = value;
		public E Get(int key) => this.GetValueOrDefault(key);
		public int Size() => Count;
		public E ValueAt(int index) => Values[index];
	}
}

namespace Android.Graphics
{
	public struct Color
	{
		readonly int argb;
		public Color(int argb) => this.argb = argb;
		public static Color Black => new Color(unchecked((int)0xFF000000));
		public static Color White => new Color(-1);
		public static implicit operator int(Color color) => color.argb;

		public static Color ParseColor(string colorString)
		{
			var value = Convert.ToUInt32(colorString.TrimStart('#'), 16);
			return new Color((int)(colorString.Length == 7 ? value | 0xFF000000 : value));
		}
	}
}

namespace Android.Locations
{
	public enum Availability { OutOfService, TemporarilyUnavailable, Available }

	public interface ILocationListener
	{
		void OnLocationChanged(Location location);
		void OnProviderDisabled(string provider);
		void OnProviderEnabled(string provider);
		void OnStatusChanged(string provider, Availability status, OS.Bundle extras);
	}

	public class Location : Java.Lang.Object
	{
		public Location(string provider) { }
		public double Latitude { get; set; }
		public double Longitude { get; set; }
		public float Accuracy { get; set; }
	}

	public class LocationManager : Java.Lang.Object
	{
		public const string GpsProvider = "gps";
		internal static readonly LocationManager Instance = new();
		readonly List<(string provider, ILocationListener listener)> listeners = new();

		/// <summary>
		/// Only records the listener and ignores minTimeMs and minDistanceM. Each later
		/// SetTestProviderLocation for that provider reaches the listener at once, on the calling
		/// thread.
		/// </summary>
		public void RequestLocationUpdates(string provider, long minTimeMs, float minDistanceM, ILocationListener listener) =>
			listeners.Add((provider, listener));

		public void SetTestProviderLocation(string provider, Location location)
		{
			foreach (var (_, listener) in listeners.Where(l => l.provider == provider).ToList())
				listener.OnLocationChanged(location);
		}
	}
}
