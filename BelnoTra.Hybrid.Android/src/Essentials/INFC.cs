/*
 * Reports NFC availability and starts or stops tag listening.
 */
namespace BelnoTra.Hybrid.Essentials
{
	public interface INFC
	{
		bool IsSupported { get; }

		bool IsEnabled { get; }

		void StartListening();

		void StopListening();
	}
}
