// Stand-in of Mono.Android's Java interop and runtime types, so the app builds and runs off Android.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Java.Lang
{
	public interface ICharSequence { }

	public class Object
	{
		public Object() { }
		public Object(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) { }
	}

	/// <summary>
	/// The value is dropped, unlike Java.Lang.String, whose ToString returns it.
	/// </summary>
	public sealed class String : Object, ICharSequence { public String(string value) { } }
}

namespace Java.Interop
{
	public sealed class ExportAttribute : Attribute
	{
		public ExportAttribute(string name) => Name = name;
		public string Name { get; }
	}
}

namespace Android.Runtime
{
	public enum JniHandleOwnership { DoNotTransfer }

	public static class ResourceIdManager
	{
		public static void UpdateIdValues() { }

		internal static IEnumerable<Type> Types => AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes());

		static IEnumerable<FieldInfo> Fields(string kind) =>
			Types.Where(t => t.Name == kind && t.DeclaringType?.Name == "Resource").SelectMany(t => t.GetFields());

		internal static string Name(string kind, int id) => Fields(kind).First(f => (int)f.GetValue(null) == id).Name;

		internal static int Id(string kind, string name) => (int)Fields(kind).First(f => f.Name == name).GetValue(null);
	}
}

namespace Android
{
	public sealed class Resource { public sealed class Id { public const int Button1 = 16908313; } }
}
