// Stand-in for Xamarin.Essentials' Android members (the served package has none: its MediaPicker and
// FilePicker throw off a device): only the members called. The camera gives the file of the host's
// `photo`, the picker the file of `pick`; with none queued they answer as a cancelled device does (null).
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;

namespace Xamarin.Essentials
{
	public static class Platform
	{
		public static void Init(Application application)
		{
		}

		public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
		{
		}
	}

	public class FileResult
	{
		public FileResult(string fullPath)
		{
			FullPath = fullPath;
		}

		public string FullPath { get; }

		public string FileName => Path.GetFileName(FullPath);

		public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(File.OpenRead(FullPath));

		/// <summary>The queued path as a result, emptying the queue; null (cancelled) when none is queued.</summary>
		internal static FileResult Take(ref string next)
		{
			var path = next;
			next = null;
			return path == null ? null : new FileResult(path);
		}
	}

	public static class MediaPicker
	{
		internal static string NextPhoto;

		public static bool IsCaptureSupported => true;

		public static Task<FileResult> CapturePhotoAsync() => Task.FromResult(FileResult.Take(ref NextPhoto));
	}

	public readonly struct DevicePlatform
	{
		public static DevicePlatform Android { get; } = new DevicePlatform();
	}

	public class FilePickerFileType
	{
		public FilePickerFileType(IDictionary<DevicePlatform, IEnumerable<string>> fileTypes)
		{
		}
	}

	public class PickOptions
	{
		public FilePickerFileType FileTypes { get; set; }
	}

	public static class FilePicker
	{
		internal static string NextFile;

		public static Task<FileResult> PickAsync(PickOptions options = null) => Task.FromResult(FileResult.Take(ref NextFile));
	}
}
