// Stand-in for Android's Android.Content, .Content.PM, .Content.Res, .Net and .Preferences (Mono.Android):
// only the members called. The app's files, cache and settings live under the folder in DEVICE_DATA
// (default device-data/ in the current folder), kept across runs; what the app opens outside itself is printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Web;
using Android.Content.PM;
using Android.Content.Res;

namespace Android.Content
{
	public class Context
	{
		internal static string DataFolder => Path.GetFullPath(Environment.GetEnvironmentVariable("DEVICE_DATA") ?? "device-data");

		public Resources Resources { get; } = new Resources();

		/// <summary>
		/// Derived from the Application subclass's namespace, lowercased, unlike Android, where the
		/// package name comes from the manifest.
		/// </summary>
		public string PackageName => global::Android.App.Application.Context.GetType().Namespace.ToLowerInvariant();

		public Java.IO.File FilesDir => new Java.IO.File(Directory.CreateDirectory(Path.Combine(DataFolder, "files")).FullName);

		public Java.IO.File CacheDir => new Java.IO.File(Directory.CreateDirectory(Path.Combine(DataFolder, "cache")).FullName);

		public ContentResolver ContentResolver { get; } = new ContentResolver();

		public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
		{
			return new SharedPreferences(Path.Combine(DataFolder, "shared_prefs", name + ".json"));
		}

		/// <summary>The manifest's permissions are granted on this device.</summary>
		public Permission CheckSelfPermission(string permission) => Permission.Granted;

		/// <summary>
		/// Only prints the intent; no activity or other app is started, unlike on Android.
		/// </summary>
		public virtual void StartActivity(Intent intent)
		{
			Console.WriteLine($"[open] {intent}");
		}
	}

	public class ContextWrapper : Context
	{
		public Context BaseContext { get; private set; }

		protected virtual void AttachBaseContext(Context @base)
		{
			BaseContext = @base;
		}
	}

	public enum FileCreationMode
	{
		Private = 0
	}

	public class ContentResolver
	{
		/// <summary>Document URIs here are file URIs.</summary>
		public Stream OpenOutputStream(Android.Net.Uri uri)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(uri.Path));
			return File.Create(uri.Path);
		}
	}

	public class Intent
	{
		public const string ActionMain = "android.intent.action.MAIN";
		public const string ActionView = "android.intent.action.VIEW";
		public const string ActionCreateDocument = "android.intent.action.CREATE_DOCUMENT";
		public const string CategoryDefault = "android.intent.category.DEFAULT";
		public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
		public const string CategoryOpenable = "android.intent.category.OPENABLE";
		public const string ExtraTitle = "android.intent.extra.TITLE";

		private readonly Dictionary<string, object> extras = new Dictionary<string, object>();

		public Intent(string action, Android.Net.Uri uri = null)
		{
			Action = action;
			Data = uri;
		}

		public string Action { get; }

		public Android.Net.Uri Data { get; }

		public string Type { get; private set; }

		/// <summary>
		/// The category is dropped, unlike Android, which keeps it on the intent.
		/// </summary>
		public Intent AddCategory(string category) => this;

		public Intent SetType(string type)
		{
			Type = type;
			return this;
		}

		public Intent PutExtra(string name, string value) => Put(name, value);

		public Intent PutExtra(string name, byte[] value) => Put(name, value);

		public string GetStringExtra(string name) => extras.GetValueOrDefault(name) as string;

		public byte[] GetByteArrayExtra(string name) => extras.GetValueOrDefault(name) as byte[];

		public override string ToString() => string.Join(" ", new object[] { Action, Data, Type, GetStringExtra(ExtraTitle) }.Where(part => part != null));

		private Intent Put(string name, object value)
		{
			extras[name] = value;
			return this;
		}
	}

	public interface ISharedPreferences
	{
		string GetString(string key, string defValue);

		ISharedPreferencesEditor Edit();
	}

	public interface ISharedPreferencesEditor
	{
		ISharedPreferencesEditor PutString(string key, string value);

		ISharedPreferencesEditor Remove(string key);

		void Apply();
	}

	/// <summary>One JSON file a preferences name; each change is written at once.</summary>
	internal class SharedPreferences : ISharedPreferences, ISharedPreferencesEditor
	{
		private static readonly object Gate = new object();
		private readonly string file;

		public SharedPreferences(string file)
		{
			this.file = file;
		}

		public string GetString(string key, string defValue)
		{
			lock (Gate)
			{
				return Read().TryGetValue(key, out var value) ? value : defValue;
			}
		}

		public ISharedPreferencesEditor Edit() => this;

		public ISharedPreferencesEditor PutString(string key, string value) => Change(values => values[key] = value);

		public ISharedPreferencesEditor Remove(string key) => Change(values => values.Remove(key));

		/// <summary>
		/// Does nothing, because each PutString or Remove is already written; Android instead holds
		/// editor changes until Apply or Commit, so unapplied edits persist in this stub.
		/// </summary>
		public void Apply()
		{
		}

		private Dictionary<string, string> Read()
		{
			return File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
		}

		private ISharedPreferencesEditor Change(Action<Dictionary<string, string>> change)
		{
			lock (Gate)
			{
				var values = Read();
				change(values);
				Directory.CreateDirectory(Path.GetDirectoryName(file));
				File.WriteAllText(file, JsonSerializer.Serialize(values));
			}
			return this;
		}
	}
}

namespace Android.Content.PM
{
	public enum LaunchMode
	{
		Multiple = 0,
		SingleTop = 1,
		SingleTask = 2,
		SingleInstance = 3
	}

	[Flags]
	public enum ConfigChanges
	{
		Locale = 4,
		Keyboard = 16,
		KeyboardHidden = 32,
		Orientation = 128,
		ScreenSize = 1024
	}

	public enum Permission
	{
		Denied = -1,
		Granted = 0
	}
}

namespace Android.Content.Res
{
	public class Configuration
	{
		public Configuration()
		{
		}

		public Configuration(Configuration original)
		{
			FontScale = original.FontScale;
		}

		public float FontScale { get; set; } = 1;
	}

	public class Resources
	{
		public Configuration Configuration { get; internal set; } = new Configuration();
	}
}

namespace Android.Net
{
	public class Uri
	{
		private readonly System.Uri uri;

		private Uri(System.Uri uri)
		{
			this.uri = uri;
		}

		public static Uri Parse(string uriString) => new Uri(new System.Uri(uriString));

		public string Scheme => uri.Scheme;

		// Android answers null for a URI with no host, e.g. tel:123.
		public string Host => uri.Host == "" ? null : uri.Host;

		public string Path => uri.LocalPath;

		public string GetQueryParameter(string key) => HttpUtility.ParseQueryString(uri.Query)[key];

		public override string ToString() => uri.OriginalString;
	}
}

namespace Android.Preferences
{
	public static class PreferenceManager
	{
		public static Android.Content.ISharedPreferences GetDefaultSharedPreferences(Android.Content.Context context)
		{
			return context.GetSharedPreferences(context.PackageName + "_preferences", Android.Content.FileCreationMode.Private);
		}
	}
}
