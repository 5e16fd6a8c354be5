/*
 * Gives camera access: an availability check, a permission check, a photo captured through
 * Xamarin.Essentials MediaPicker and read fully into a byte array, and a QR scan through ZXing.
 * Both capture methods block the calling thread on the async call until the person finishes.
 */
using System.IO;
using Android;
using Android.App;
using Android.Content.PM;
using BelnoTra.Hybrid.Essentials;
using Xamarin.Essentials;
using ZXing.Mobile;

namespace BelnoTra.Hybrid.Android
{
	public class AndroidCamera : ICamera
	{
		public bool IsCameraAvailable => MediaPicker.IsCaptureSupported;

		public bool IsPermissionDenied()
		{
			return Application.Context.CheckSelfPermission(Manifest.Permission.Camera) != Permission.Granted;
		}

		public byte[] TakePhotoAsBytes()
		{
			var photo = MediaPicker.CapturePhotoAsync().GetAwaiter().GetResult();
			if (photo == null)
			{
				return null;
			}
			using (var stream = photo.OpenReadAsync().GetAwaiter().GetResult())
			using (var memoryStream = new MemoryStream())
			{
				stream.CopyTo(memoryStream);
				return memoryStream.ToArray();
			}
		}

		public string ScanQrcode()
		{
			// A cancelled scan yields a null result, which becomes an empty string.
			return new MobileBarcodeScanner().Scan().GetAwaiter().GetResult()?.Text ?? "";
		}
	}
}
