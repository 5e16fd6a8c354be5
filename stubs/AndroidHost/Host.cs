// Stand-in for the Android system's part in running the app, and no more: it sets the device locale,
// creates the app's Application and calls OnCreate, starts the activity marked MainLauncher (with an app link
// as a VIEW intent's data, if given) through AttachBaseContext, OnCreate, OnStart and OnResume, runs the main
// looper, and takes what the person does, one command a line (see Usage). When the activity finishes, or on
// `quit`, it runs OnPause, OnStop and OnDestroy and ends.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Plugin.NFC;
using Xamarin.Essentials;
using ZXing.Mobile;
using Uri = Android.Net.Uri;

namespace AndroidHost
{
	public class Host
	{
		private const string Usage = "commands: link URL | nfc [HEX-ID|-] [URI] | back | photo FILE | qr TEXT | pick FILE | saveas PATH | press BUTTON | quit";

		private readonly Thread mainThread;
		private Looper looper;
		private bool ended;

		/// <summary>Launches the app on a new main thread: args are [--locale L] [app-link URL].</summary>
		public Host(params string[] args)
		{
			var locale = args.Length > 1 && args[0] == "--locale" ? args[1] : "en-US";
			var link = args.Length % 2 == 1 ? args[args.Length - 1] : null;
			var launched = new ManualResetEventSlim();
			mainThread = new Thread(() =>
			{
				try
				{
					CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = new CultureInfo(locale);
					Looper.PrepareMainLooper();
					looper = Looper.MyLooper();
					var types = typeof(RalnoTra.Android.App).Assembly.GetTypes();
					var app = (Application)Activator.CreateInstance(types.Single(t => t.IsDefined(typeof(ApplicationAttribute))), IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
					app.OnCreate();
					Activity = (Activity)Activator.CreateInstance(types.Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true));
					Activity.Intent = link == null ? new Intent(Intent.ActionMain) : new Intent(Intent.ActionView, Uri.Parse(link));
					Activity.Finished = () => new Handler(looper).Post(End);
					Call("AttachBaseContext", app);
					Call("OnCreate", (Bundle)null);
					Call("OnStart");
					Call("OnResume");
				}
				finally
				{
					launched.Set();
				}
				Looper.Loop();
			}) { Name = "main" };
			mainThread.Start();
			launched.Wait();
		}

		public Activity Activity { get; private set; }

		public static void Main(string[] args)
		{
			var host = new Host(args);
			Console.WriteLine("[host] " + Usage);
			new Thread(() =>
			{
				string line;
				while ((line = Console.ReadLine()) != null && host.Command(line))
				{
				}
				host.Command("quit");
			}) { IsBackground = true }.Start();
			host.WaitForExit();
		}

		/// <summary>Runs one command on the main thread and waits for it; false once the app has ended.</summary>
		public bool Command(string line)
		{
			var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			var done = new ManualResetEventSlim();
			if (words.Length == 0 || !new Handler(looper).Post(() =>
			{
				try
				{
					Run(words[0], words.Length > 1 ? words[1].Trim() : "");
				}
				finally
				{
					done.Set();
				}
			}))
			{
				return !ended;
			}
			done.Wait();
			return !ended;
		}

		public void WaitForExit() => mainThread.Join();

		private void Run(string command, string argument)
		{
			switch (command)
			{
				case "link":
					var uri = Uri.Parse(argument);
					// Delivered only when it matches the activity's intent filter, as Android does.
					if (Activity.GetType().GetCustomAttributes<IntentFilterAttribute>().Any(f => f.DataScheme == uri.Scheme && f.DataHost == uri.Host))
					{
						Call("OnNewIntent", new Intent(Intent.ActionView, uri));
					}
					else
					{
						Console.WriteLine("[host] no activity handles " + argument);
					}
					break;
				case "nfc":
					var tag = argument.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
					var identifier = tag.Length == 0 || tag[0] == "-" ? null : Convert.FromHexString(tag[0]);
					Call("OnNewIntent", NFCImplementation.TagIntent(identifier, tag.Length > 1 ? tag[1] : null));
					break;
				case "back":
					Activity.OnBackPressed();
					break;
				case "photo":
					MediaPicker.NextPhoto = Path.GetFullPath(argument);
					break;
				case "qr":
					MobileBarcodeScanner.NextCode = argument;
					break;
				case "pick":
					FilePicker.NextFile = Path.GetFullPath(argument);
					break;
				case "saveas":
					Activity.NextDocument = Path.GetFullPath(argument);
					break;
				case "press":
					if (!AlertDialog.Press(argument))
					{
						Console.WriteLine("[host] no shown button " + argument);
					}
					break;
				case "quit":
					End();
					break;
				default:
					Console.WriteLine("[host] " + Usage);
					break;
			}
		}

		private void End()
		{
			if (ended)
			{
				return;
			}
			ended = true;
			Call("OnPause");
			Call("OnStop");
			Call("OnDestroy");
			looper.Quit();
		}

		private void Call(string method, params object[] arguments)
		{
			Activity.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.First(m => m.Name == method && m.GetParameters().Length == arguments.Length)
				.Invoke(Activity, arguments);
		}
	}
}
