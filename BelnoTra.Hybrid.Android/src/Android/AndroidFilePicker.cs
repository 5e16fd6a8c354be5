/*
 * Lets the person pick a file to read, or choose where a copy of a file is saved. Picking goes
 * through Xamarin.Essentials FilePicker, filtered by MIME types from GetAllowedFileTypes. Saving
 * starts Android's create-document activity on the current BaseActivity and completes a task when
 * the result comes back through its ActivityResult event.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using BelnoTra.Hybrid.Enums;
using BelnoTra.Hybrid.Essentials;
using Xamarin.Essentials;

namespace BelnoTra.Hybrid.Android
{
	public class AndroidFilePicker : IFilePicker
	{
		/// <summary>
		/// Tags the create-document activity, so OnResult ignores results of other activities
		/// raised on the same event.
		/// </summary>
		private const int SaveFileRequestCode = 4201;

		public bool IsStorageReadPermissionDenied()
		{
			return Application.Context.CheckSelfPermission(Manifest.Permission.ReadExternalStorage) != Permission.Granted;
		}

		public bool IsStorageWritePermissionDenied()
		{
			return Application.Context.CheckSelfPermission(Manifest.Permission.WriteExternalStorage) != Permission.Granted;
		}

		public string[] GetAllowedFileTypes(FileTypes fileTypes)
		{
			switch (fileTypes)
			{
				case FileTypes.Image:
					return new[] { "image/*" };
				case FileTypes.Doc:
					return new[] { "image/*", "application/pdf", "application/msword", "application/vnd.ms-excel",
						"application/vnd.openxmlformats-officedocument.wordprocessingml.document",
						"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet" };
				// FileTypes.All, and any value not listed, accepts every MIME type.
				default:
					return new[] { "*/*" };
			}
		}

		public FileData PickFile(string[] allowedFileTypes)
		{
			// The MIME types are registered for Android only in the picker's type map.
			var fileTypes = new FilePickerFileType(new Dictionary<DevicePlatform, IEnumerable<string>> { { DevicePlatform.Android, allowedFileTypes } });
			var file = FilePicker.PickAsync(new PickOptions { FileTypes = fileTypes }).GetAwaiter().GetResult();
			if (file == null)
			{
				return null;
			}
			// The stream is returned open; whoever receives the FileData owns DataStream.
			return new FileData { FileName = file.FileName, DataStream = file.OpenReadAsync().GetAwaiter().GetResult() };
		}

		/// <summary>Starts Android's create-document activity; its result, through BaseActivity, says where the copy goes.</summary>
		public Task<bool> BrowseAndSaveFile(string filePath)
		{
			// The cast fails if the current activity is not a BaseActivity, which is needed
			// because the result arrives only through its ActivityResult event.
			var activity = (BaseActivity)BaseApp.GetInstance().CurrentActivity;
			var completion = new TaskCompletionSource<bool>();
			void OnResult(int requestCode, Result resultCode, Intent data)
			{
				if (requestCode != SaveFileRequestCode)
				{
					return;
				}
				// Unsubscribes on the first matching result, so each call's handler runs once.
				activity.ActivityResult -= OnResult;
				// A cancelled save completes the task with false and copies nothing.
				if (resultCode != Result.Ok)
				{
					completion.SetResult(false);
					return;
				}
				try
				{
					// Copies the whole file to the content URI the person chose. An I/O error
					// faults the task instead of throwing into the activity.
					using (var input = File.OpenRead(filePath))
					using (var output = activity.ContentResolver.OpenOutputStream(data.Data))
					{
						input.CopyTo(output);
					}
					completion.SetResult(true);
				}
				catch (System.Exception ex)
				{
					completion.SetException(ex);
				}
			}
			// Subscribing before the activity is started ensures the handler is attached before
			// any result can arrive.
			activity.ActivityResult += OnResult;
			var intent = new Intent(Intent.ActionCreateDocument).AddCategory(Intent.CategoryOpenable).SetType("*/*")
				.PutExtra(Intent.ExtraTitle, Path.GetFileName(filePath));
			// Starting the activity is posted to the UI thread; the returned task completes later,
			// from OnResult.
			activity.RunOnUiThread(() => activity.StartActivityForResult(intent, SaveFileRequestCode));
			return completion.Task;
		}
	}
}
