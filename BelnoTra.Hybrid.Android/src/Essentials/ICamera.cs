namespace BelnoTra.Hybrid.Essentials
{
	public interface ICamera
	{
		bool IsCameraAvailable { get; }

		bool IsPermissionDenied();

		/// <summary>The photo's bytes, or null when the person cancels.</summary>
		byte[] TakePhotoAsBytes();

		/// <summary>The scanned code's text, or empty when the person cancels.</summary>
		string ScanQrcode();
	}
}
