using System.Threading.Tasks;
using BelnoTra.Hybrid.Enums;

namespace BelnoTra.Hybrid.Essentials
{
	public interface IFilePicker
	{
		bool IsStorageReadPermissionDenied();

		bool IsStorageWritePermissionDenied();

		string[] GetAllowedFileTypes(FileTypes fileTypes);

		/// <summary>The picked file, or null when the person cancels.</summary>
		FileData PickFile(string[] allowedFileTypes);

		/// <summary>Lets the person choose where a copy of the file goes; false when cancelled.</summary>
		Task<bool> BrowseAndSaveFile(string filePath);
	}
}
