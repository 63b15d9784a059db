// Stand-in of Xamarin.Essentials (whose served build throws off a device) and of the App Center SDK.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
	/// <summary>
	/// Runs the action at once on the calling thread; Xamarin.Essentials does so only on the main
	/// thread and otherwise queues the action there.
	/// </summary>
	public static class MainThread { public static void BeginInvokeOnMainThread(Action action) => action(); }

	public static class FileSystem
	{
		public static Task<Stream> OpenAppPackageFileAsync(string filename) =>
			Task.FromResult<Stream>(File.OpenRead(Path.Combine(AppContext.BaseDirectory, "Assets", filename)));
	}

	public static class Preferences
	{
		static readonly string path = Path.Combine(AppContext.BaseDirectory, "preferences.json");

		static Dictionary<string, string> Load() =>
			File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new();

		public static string Get(string key, string defaultValue) => Load().TryGetValue(key, out var value) ? value : defaultValue;

		public static void Set(string key, string value)
		{
			var values = Load();
			values[key] = value;
			File.WriteAllText(path, JsonSerializer.Serialize(values));
		}

		public static void Clear() => File.Delete(path);
	}
}

namespace Microsoft.AppCenter { public static class AppCenter { } }

namespace Microsoft.AppCenter.Analytics { public static class Analytics { } }

namespace Microsoft.AppCenter.Crashes { public static class Crashes { } }
