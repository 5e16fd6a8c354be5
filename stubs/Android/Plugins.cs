// Stand-in for Plugin.NFC, Plugin.CurrentActivity and ZXing.Net.Mobile's Android members (not served):
// only the members called. The scanner gives the text of the host's `qr` (null, cancelled, when none is
// queued). NFC, while listening, turns the tag of the host's `nfc` into an ITagInfo and raises
// OnMessageReceived; not listening, it drops it.
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;

namespace Plugin.CurrentActivity
{
	public class CurrentActivityImplementation
	{
		public Activity Activity { get; private set; }

		public void Init(Activity activity, Bundle bundle)
		{
			Activity = activity;
		}
	}

	public static class CrossCurrentActivity
	{
		public static CurrentActivityImplementation Current { get; } = new CurrentActivityImplementation();
	}
}

namespace Plugin.NFC
{
	public class NFCNdefRecord
	{
		public string Uri { get; set; }
	}

	public interface ITagInfo
	{
		byte[] Identifier { get; }

		string SerialNumber { get; }

		NFCNdefRecord[] Records { get; }
	}

	internal class TagInfo : ITagInfo
	{
		public byte[] Identifier { get; set; }

		public string SerialNumber { get; set; }

		public NFCNdefRecord[] Records { get; set; }
	}

	public class NFCImplementation
	{
		internal const string ActionTagDiscovered = "android.nfc.action.TAG_DISCOVERED";
		private const string ExtraId = "android.nfc.extra.ID";
		private const string ExtraUri = "uri";

		private bool listening;

		public event Action<ITagInfo> OnMessageReceived;
		public event Action<ITagInfo> OnMessagePublished;
		public event Action<ITagInfo, bool> OnTagDiscovered;
		public event Action<bool> OnTagListeningStatusChanged;
		public event Action<bool> OnNfcStatusChanged;

		public bool IsAvailable => true;

		public bool IsEnabled => true;

		public void StartListening() => SetListening(true);

		public void StopListening() => SetListening(false);

		/// <summary>The intent of a tag read: its identifier (null for none) and one record's URI (null for none), which
		/// Android also gives as the intent's data.</summary>
		internal static Intent TagIntent(byte[] identifier, string uri)
		{
			return new Intent(ActionTagDiscovered, uri == null ? null : Android.Net.Uri.Parse(uri)).PutExtra(ExtraId, identifier).PutExtra(ExtraUri, uri);
		}

		internal void Read(Intent intent)
		{
			if (intent.Action != ActionTagDiscovered)
			{
				return;
			}
			var identifier = intent.GetByteArrayExtra(ExtraId) ?? new byte[0];
			var uri = intent.GetStringExtra(ExtraUri);
			Deliver(new TagInfo
			{
				Identifier = identifier,
				SerialNumber = string.Concat(identifier.Select(b => b.ToString("X2"))),
				Records = uri == null ? new NFCNdefRecord[0] : new[] { new NFCNdefRecord { Uri = uri } }
			});
		}

		internal void Deliver(ITagInfo tagInfo)
		{
			if (listening)
			{
				OnTagDiscovered?.Invoke(tagInfo, false);
				OnMessageReceived?.Invoke(tagInfo);
			}
		}

		private void SetListening(bool value)
		{
			listening = value;
			OnTagListeningStatusChanged?.Invoke(value);
		}
	}

	public static class CrossNFC
	{
		public static bool IsSupported => true;

		public static NFCImplementation Current { get; } = new NFCImplementation();

		public static void Init(Activity activity)
		{
		}

		public static void OnResume()
		{
		}

		public static void OnNewIntent(Intent intent) => Current.Read(intent);
	}
}

namespace ZXing.Mobile
{
	public class MobileBarcodeScanner
	{
		internal static string NextCode;

		public Task<ZXing.Result> Scan()
		{
			var text = NextCode;
			NextCode = null;
			return Task.FromResult(text == null ? null : new ZXing.Result(text, null, null, ZXing.BarcodeFormat.QR_CODE));
		}
	}
}

namespace ZXing.Net.Mobile.Forms.Android
{
	public static class Platform
	{
		public static void Init()
		{
		}
	}
}
