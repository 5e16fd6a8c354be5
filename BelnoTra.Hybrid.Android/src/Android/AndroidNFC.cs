/*
 * Forwards NFC availability checks and tag listening to the Plugin.NFC CrossNFC singleton.
 */
using BelnoTra.Hybrid.Essentials;
using Plugin.NFC;

namespace BelnoTra.Hybrid.Android
{
	public class AndroidNFC : INFC
	{
		/// <summary>
		/// Counts as supported only when the device has NFC and the plugin also reports it
		/// available.
		/// </summary>
		public bool IsSupported => CrossNFC.IsSupported && CrossNFC.Current.IsAvailable;

		public bool IsEnabled => CrossNFC.Current.IsEnabled;

		public void StartListening()
		{
			CrossNFC.Current.StartListening();
		}

		public void StopListening()
		{
			CrossNFC.Current.StopListening();
		}
	}
}
