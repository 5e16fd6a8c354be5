// Stand-in for Android's Android.App (Mono.Android): only the members called. The host drives an activity's
// lifecycle; SetContentView inflates the app's embedded layout XML; a dialog prints its title, message and
// buttons and waits for the host's `press`; the create-document activity answers the host's `saveas`.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;

namespace Android.App
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ApplicationAttribute : Attribute
	{
		public bool Debuggable { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public bool Exported { get; set; }
		public bool MainLauncher { get; set; }
		public LaunchMode LaunchMode { get; set; }
		public ConfigChanges ConfigurationChanges { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class IntentFilterAttribute : Attribute
	{
		public IntentFilterAttribute(string[] actions)
		{
			Actions = actions;
		}

		public string[] Actions { get; }
		public string[] Categories { get; set; }
		public bool AutoVerify { get; set; }
		public string DataScheme { get; set; }
		public string DataHost { get; set; }
	}

	public enum Result
	{
		Canceled = 0,
		Ok = -1
	}

	public class Application : ContextWrapper
	{
		public Application(IntPtr javaReference, JniHandleOwnership transfer)
		{
			Context = this;
		}

		public static Context Context { get; private set; }

		public virtual void OnCreate()
		{
		}
	}

	public class Activity : ContextWrapper
	{
		/// <summary>The path the next create-document activity gives (the host's `saveas`); null answers cancelled.</summary>
		internal static string NextDocument;

		/// <summary>Set by the host: what runs when the activity finishes.</summary>
		internal Action Finished;

		private readonly Dictionary<int, View> views = new Dictionary<int, View>();

		public Intent Intent { get; set; }

		public Application Application => (Application)global::Android.App.Application.Context;

		public bool IsFinishing { get; private set; }

		public void ApplyOverrideConfiguration(Configuration overrideConfiguration)
		{
			Resources.Configuration = overrideConfiguration;
		}

		/// <summary>Inflates layout/NAME.xml embedded in the activity's assembly; @+id/NAME maps to its Resource.Id.NAME.</summary>
		public void SetContentView(int layoutResID)
		{
			var assembly = GetType().Assembly;
			var resource = assembly.GetTypes().First(t => t.Name == "Resource" && t.GetNestedType("Layout") != null);
			var layout = resource.GetNestedType("Layout").GetFields().First(f => (int)f.GetValue(null) == layoutResID).Name;
			XNamespace android = "http://schemas.android.com/apk/res/android";
			using var stream = assembly.GetManifestResourceStream($"layout/{layout}.xml");
			foreach (var element in XDocument.Load(stream).Descendants())
			{
				var id = (string)element.Attribute(android + "id");
				if (id == null)
				{
					continue;
				}
				var name = id.Substring(id.IndexOf('/') + 1);
				var view = element.Name.LocalName == "WebView" ? new WebView(this) : new View(this);
				view.IdName = name;
				views[(int)resource.GetNestedType("Id").GetField(name).GetValue(null)] = view;
			}
		}

		public T FindViewById<T>(int id) where T : View => views.TryGetValue(id, out var view) ? (T)view : null;

		/// <summary>
		/// Always posts the action, unlike Android, which runs it at once when called on the UI
		/// thread.
		/// </summary>
		public void RunOnUiThread(Action action) => new Handler(Looper.MainLooper).Post(action);

		public void StartActivityForResult(Intent intent, int requestCode)
		{
			StartActivity(intent);
			if (intent.Action == Intent.ActionCreateDocument)
			{
				var path = NextDocument;
				NextDocument = null;
				RunOnUiThread(() => OnActivityResult(requestCode, path == null ? Result.Canceled : Result.Ok,
					path == null ? null : new Intent(null, Android.Net.Uri.Parse(new System.Uri(path).AbsoluteUri))));
			}
		}

		public void Finish()
		{
			IsFinishing = true;
			Finished?.Invoke();
		}

		protected virtual void OnCreate(Bundle savedInstanceState)
		{
		}

		protected virtual void OnStart()
		{
		}

		protected virtual void OnResume()
		{
		}

		protected virtual void OnPause()
		{
		}

		protected virtual void OnStop()
		{
		}

		protected virtual void OnDestroy()
		{
		}

		protected virtual void OnNewIntent(Intent intent)
		{
		}

		protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
		{
		}

		public virtual void OnBackPressed()
		{
			Finish();
		}

		public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
		{
		}
	}

	public class DialogClickEventArgs : EventArgs
	{
	}

	public class AlertDialog
	{
		/// <summary>The dialog on the screen, if any.</summary>
		private static AlertDialog showing;

		private readonly List<(string Text, EventHandler<DialogClickEventArgs> Handler)> buttons = new List<(string, EventHandler<DialogClickEventArgs>)>();
		private string title;
		private string message;

		/// <summary>
		/// Only the most recently shown dialog can be pressed, unlike Android, where several
		/// dialogs can be open at once.
		/// </summary>
		public void Show()
		{
			showing = this;
			Console.WriteLine($"[dialog] {title}: {message} {string.Concat(buttons.Select(b => $"[{b.Text}]"))}");
		}

		/// <summary>The host's `press`: clicks the shown dialog's button with that text, which closes the dialog.</summary>
		internal static bool Press(string text)
		{
			var button = showing?.buttons.FirstOrDefault(b => b.Text == text);
			if (button?.Text == null)
			{
				return false;
			}
			var dialog = showing;
			showing = null;
			button.Value.Handler?.Invoke(dialog, new DialogClickEventArgs());
			return true;
		}

		public class Builder
		{
			private readonly AlertDialog dialog = new AlertDialog();

			/// <summary>
			/// The context is ignored in this stub, whereas Android uses it for the dialog's theme.
			/// </summary>
			public Builder(Context context)
			{
			}

			public Builder SetTitle(string title)
			{
				dialog.title = title;
				return this;
			}

			public Builder SetMessage(string message)
			{
				dialog.message = message;
				return this;
			}

			public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
			{
				dialog.buttons.Add((text, handler));
				return this;
			}

			/// <summary>
			/// Positive and negative buttons share one list, so setting either twice adds a second
			/// button, whereas Android replaces the earlier one.
			/// </summary>
			public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
			{
				dialog.buttons.Add((text, handler));
				return this;
			}

			public AlertDialog Show()
			{
				dialog.Show();
				return dialog;
			}
		}
	}
}
