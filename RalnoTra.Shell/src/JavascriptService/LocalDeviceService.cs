/*
 * Gives a script layer static entry points, each returning a JavascriptServiceResult, for shell
 * paths, settings stored per environment, an in-memory variable store, camera, QR and NFC, file
 * picking, zip archives and file-system work. Most methods run their work through PerformAction.
 * Those that drive the UI or NFC go through PerformActionInMainThread and block until it returns.
 * Services are fetched from ImplementationKernel.Kernel on every call rather than kept in fields.
 * Setting keys carry the current EnvironmentName as a prefix, so SwitchEnvironment changes which
 * stored values later calls see.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Ninject;
using BelnoTra.Hybrid;
using BelnoTra.Hybrid.Essentials;
using BelnoTra.Hybrid.Enums;
using BelnoTra.Hybrid.Utilities;
using RalnoTra.Shell.Model;

namespace RalnoTra.Shell.JavascriptService
{
	public class LocalDeviceService: BaseJavascriptService
	{
		public static JavascriptServiceResult<ShellInfo> GetShellInfo()
		{
			return PerformAction(() => {
				// The platform supplies the shell info, then the path fields are overwritten with
				// the shell's own Constants, so a LocalDataPath changed through SetAppSettingValue
				// shows up here.
				var shellInfo = ImplementationKernel.Kernel.Get<IHybridApp>().GetShellInfo();
				shellInfo.LocalDataPath = Constants.LOCAL_DATA_PATH;
				shellInfo.WorkingDataPath = Constants.WORKING_LOCAL_DATA_PATH;
				shellInfo.TempDataPath = Constants.TEMP_LOCAL_DATA_PATH;
				shellInfo.CacheFolder = ShellHelper.CacheFolder;
				return ReturnResult(shellInfo);
			});
		}

		public static JavascriptServiceResult<string> GenerateUUID()
		{
			return ReturnResult(Guid.NewGuid().ToString());
		}

		public static JavascriptServiceResult<bool> SetAppSettingValue(string settingKey, string settingValue)
		{
			return PerformAction(() =>
			{
				// "LocalDataPath" is matched case-insensitively. For it, the absolute folder goes
				// into Constants.LOCAL_DATA_PATH but only the part relative to the app data folder
				// is stored. Example: folder "/data/app", value "/data/app/user1" becomes
				// "/user1", then "user1", so the path is "/data/app/user1" and "user1" is saved.
				if (String.Compare(settingKey, "LocalDataPath", true) == 0)
				{
					var localFolder = ImplementationKernel.Kernel.Get<IFileSystem>().GetApplicationDataFolder(EnvironmentVariables.EnvironmentName);
					// Leading separators are trimmed because Path.Combine returns its second
					// argument alone when that argument is rooted, which would drop localFolder.
					settingValue = settingValue.Replace(localFolder, "")
						.TrimStart('/').TrimStart('\\');
					Constants.LOCAL_DATA_PATH = Path.Combine(localFolder, settingValue);
					if (!Directory.Exists(Constants.LOCAL_DATA_PATH))
					{
						Directory.CreateDirectory(Constants.LOCAL_DATA_PATH);
					}
				}
				// The key is "<EnvironmentName>.<settingKey>", and the environment name is also
				// passed separately. GetAppSettingValue and RemoveAppSettingValue build the same
				// pair, so the three stay in step only while both parts match.
				ImplementationKernel.Kernel.Get<IAppSettings>().AddOrUpdateValue(EnvironmentVariables.EnvironmentName + "." + settingKey, settingValue, EnvironmentVariables.EnvironmentName);
				return ReturnResult(true);
			});
		}

		public static JavascriptServiceResult<string> GetAppSettingValue(string settingKey, string defaultSettingValue)
		{
			// Unlike its neighbours, this read is not wrapped in PerformAction. A missing key
			// yields the caller's default.
			return ReturnResult(ImplementationKernel.Kernel.Get<IAppSettings>().GetValueOrDefault(EnvironmentVariables.EnvironmentName + "." + settingKey, defaultSettingValue, EnvironmentVariables.EnvironmentName));
		}

		public static JavascriptServiceResult<bool> RemoveAppSettingValue(string settingKey)
		{
			return PerformAction(() =>
			{
				if (String.Compare(settingKey, "LocalDataPath", true) == 0)
				{
					// Only the in-memory path is cleared here. The stored value is removed on the
					// next line.
					Constants.LOCAL_DATA_PATH = "";
				}
				ImplementationKernel.Kernel.Get<IAppSettings>().Remove(EnvironmentVariables.EnvironmentName + "." + settingKey, EnvironmentVariables.EnvironmentName);
				return ReturnResult(true);
			});
		}

		/// <summary>
		/// Process-wide store that all callers share. It is never persisted and is lost when the
		/// process ends. No locking is done around it.
		/// </summary>
		public static Dictionary<string, object> AppVariables = new Dictionary<string, object>();

		public static JavascriptServiceResult<bool> SetAppVariable(string settingKey, string settingValue)
		{
			return PerformAction(() =>
			{
				// A new key is added and an existing one overwritten, so repeated calls keep the
				// last value.
				if (!AppVariables.ContainsKey(settingKey))
				{
					AppVariables.Add(settingKey, settingValue);
				}
				else
				{
					AppVariables[settingKey] = settingValue;
				}
				return ReturnResult(true);
			});
		}

		public static JavascriptServiceResult<object> GetAppVariable(string settingKey, object defaultSettingValue)
		{
			return PerformAction(() =>
			{
				// The caller's default is returned for an absent key. Values come in as strings
				// from SetAppVariable but are handed back typed as object.
				if (!AppVariables.ContainsKey(settingKey))
				{
					return ReturnResult(defaultSettingValue);
				}
				else
				{
					return ReturnResult(AppVariables[settingKey]);
				}
			});
		}

		public static JavascriptServiceResult<bool> RemoveAppVariable(string settingKey)
		{
			return PerformAction(() =>
			{
				// Removing a key that is not there still reports true.
				if (AppVariables.ContainsKey(settingKey))
				{
					AppVariables.Remove(settingKey);
				}
				return ReturnResult(true);
			});
		}

		public static JavascriptServiceResult<bool> OpenAppSetting()
		{
			return PerformAction(() =>
			{
				ImplementationKernel.Kernel.Get<IHybridApp>().OpenAppSetting();
				return ReturnResult(true);
			});
		}

		public static JavascriptServiceResult<string> TakePicture()
		{
			return PerformAction(() =>
			{
				// With no camera, or a capture that returns null or no bytes, the result is ""
				// rather than an error. Only denied permission throws.
				if (ImplementationKernel.Kernel.Get<ICamera>().IsCameraAvailable)
				{
					if (!ImplementationKernel.Kernel.Get<ICamera>().IsPermissionDenied())
					{
						var bytes = ImplementationKernel.Kernel.Get<ICamera>().TakePhotoAsBytes();
						if (bytes != null && bytes.Length > 0)
						{
							// The photo goes to the temp folder under a fresh GUID name, so
							// captures never overwrite each other. The full path is returned.
							var fileName = Guid.NewGuid().ToString() + ".jpg";
							var savedFile = Path.Combine(Constants.TEMP_LOCAL_DATA_PATH, fileName);
							ImplementationKernel.Kernel.Get<IFileSystem>().SaveFile(savedFile, bytes);
							return ReturnResult(savedFile);
						}
					}
					else
					{
						throw new Exception("PermissionDenied");
					}
				}
				return ReturnResult("");
			});

		}

		public static JavascriptServiceResult<object> TakePictureAsBytes()
		{
			return PerformAction(() =>
			{
				// The fileName is produced even though nothing is written, so the script gets a
				// name to use with the data. base64 stays "" when there is no camera or no bytes.
				string base64 = "";
				var fileName = Guid.NewGuid().ToString() + ".jpg";

				if (ImplementationKernel.Kernel.Get<ICamera>().IsCameraAvailable)
				{
					if (!ImplementationKernel.Kernel.Get<ICamera>().IsPermissionDenied())
					{
						var bytes = ImplementationKernel.Kernel.Get<ICamera>().TakePhotoAsBytes();
						if (bytes != null && bytes.Length > 0)
						{
							base64 = System.Convert.ToBase64String(bytes);
						}
					}
					else
					{
						throw new Exception("PermissionDenied");
					}
				}
				return ReturnResult<object>(new { base64, fileName });
			});
		}

		public static JavascriptServiceResult<string> ScanQrcode()
		{
			return PerformAction(() =>
			{
				// Unlike TakePicture, camera availability is not checked before scanning.
				if (!ImplementationKernel.Kernel.Get<ICamera>().IsPermissionDenied())
				{
					return ReturnResult(ImplementationKernel.Kernel.Get<ICamera>().ScanQrcode());
				}
				else
				{
					throw new Exception("PermissionDenied");
				}
			});
		}

		public static JavascriptServiceResult<bool> IsCameraAvailable()
		{
			// Runs on the main thread and blocks the calling thread until the result is ready.
			return PerformActionInMainThread(() =>
			{
				return ReturnResult(ImplementationKernel.Kernel.Get<ICamera>().IsCameraAvailable);
			}).GetAwaiter().GetResult();
		}

		public static JavascriptServiceResult<bool> OpenExternalUrl(string url)
		{
			return PerformActionInMainThread(() =>
			{
				ImplementationKernel.Kernel.Get<IHybridApp>().OpenExternalUrl(url);
				return ReturnResult(true);
			}).GetAwaiter().GetResult();
		}

		public static JavascriptServiceResult<bool> OpenInternalFile(string path)
		{
			return PerformActionInMainThread(() =>
			{
				ImplementationKernel.Kernel.Get<IHybridApp>().OpenInternalFile(path);
				return ReturnResult(true);
			}).GetAwaiter().GetResult();
		}

		public static JavascriptServiceResult<bool> ScanNFC()
		{
			return PerformActionInMainThread(() =>
			{
				// Listening starts only when NFC is both supported and enabled. Otherwise false is
				// returned and no exception is thrown.
				if (ImplementationKernel.Kernel.Get<INFC>().IsSupported && ImplementationKernel.Kernel.Get<INFC>().IsEnabled)
				{
					ImplementationKernel.Kernel.Get<INFC>().StartListening();
					return ReturnResult(true);
				}
				else
				{
					return ReturnResult(false);
				}
			}).GetAwaiter().GetResult();
		}

		public static JavascriptServiceResult<bool> StopNFC()
		{
			return PerformActionInMainThread(() =>
			{
				// Uses the same supported-and-enabled gate as ScanNFC, so stopping on a device
				// with NFC turned off reports false.
				if (ImplementationKernel.Kernel.Get<INFC>().IsSupported && ImplementationKernel.Kernel.Get<INFC>().IsEnabled)
				{
					ImplementationKernel.Kernel.Get<INFC>().StopListening();
					return ReturnResult(true);
				}
				else
				{
					return ReturnResult(false);
				}
			}).GetAwaiter().GetResult();
		}

		public static JavascriptServiceResult<object> CheckNFC()
		{
			return PerformActionInMainThread(() =>
			{
				// The anonymous object takes its property names, IsSupported and IsEnabled, from
				// the members read.
				return ReturnResult<object>(new { ImplementationKernel.Kernel.Get<INFC>().IsSupported, ImplementationKernel.Kernel.Get<INFC>().IsEnabled });
			}).GetAwaiter().GetResult();
		}

		public static JavascriptServiceResult<string> CombinePaths(JavascriptServiceParameter<string[]> model)
		{
			return PerformAction(() =>
			{
				// Path.Combine joins all parts in order. A later rooted element discards earlier
				// ones, so ["a", "/b"] gives "/b".
				return ReturnResult(Path.Combine(model.Data));
			});
		}

		public static JavascriptServiceResult<object> BrowseFile(FileValidation fileValidation = null)
		{
			// A null validation allows all types, OnlyImage selects Image, and anything else
			// selects Doc. This is computed before PerformAction runs.
			var fileAllowExtension = fileValidation == null ? FileTypes.All : fileValidation.OnlyImage ? FileTypes.Image : FileTypes.Doc;
			return PerformAction(() =>
			{
				if (!ImplementationKernel.Kernel.Get<IFilePicker>().IsStorageReadPermissionDenied())
				{
					var fileData = ImplementationKernel.Kernel.Get<IFilePicker>().PickFile(ImplementationKernel.Kernel.Get<IFilePicker>().GetAllowedFileTypes(fileAllowExtension));
					// A cancelled pick, where fileData is null, returns an empty path and name
					// instead of an error.
					if (fileData == null)
					{
						return ReturnResult<object>(new { filePath = "", fileName = "" });
					}
					// The extension is lowercased so that ".JPG" matches the lists. A name with no
					// extension gives "", which neither list accepts.
					var fileExtension = Path.GetExtension(fileData.FileName).ToLower();
					if (fileValidation != null)
					{
						// Size is checked before the extension, against the full stream Length.
						// Without a validation object no size or extension check is made.
						if (fileData.DataStream.Length > fileValidation.MaxFileSize)
						{
							throw new Exception("InvalidFileSize");
						}

						if (fileValidation.OnlyImage)
						{
							// Image-only list. The list in the else branch adds tif and the
							// document types to it.
							var allowExtensions = "jpg,jpeg,gif,png,bmp,heic".Split(',')
							.Select(a => "." + a).ToList();
							if (!allowExtensions.Contains(fileExtension))
							{
								throw new Exception("OnlyImageAcceptable");
							}
						}
						else
						{
							var allowExtensions = "jpg,jpeg,gif,png,bmp,heic,tif,pdf,doc,docx,xls,xlsx".Split(',')
								.Select(a => "." + a).ToList();
							if (!allowExtensions.Contains(fileExtension))
							{
								throw new Exception("OnlyImageOrPdfAcceptable");
							}
						}
					}
					// The copy in the temp folder gets a GUID name with the original extension.
					// The original name is returned separately for display.
					var fileName = Guid.NewGuid().ToString() + fileExtension;

					var savedFile = Path.Combine(Constants.TEMP_LOCAL_DATA_PATH, fileName);

					using (MemoryStream ms = new MemoryStream())
					{
						// The whole stream is read into memory before being saved.
						fileData.DataStream.CopyTo(ms);
						var bytes = ms.ToArray();
						ImplementationKernel.Kernel.Get<IFileSystem>().SaveFile(savedFile, bytes);
					}
					return ReturnResult<object>(new { filePath = savedFile, fileName = fileData.FileName });
				}
				else
				{
					throw new Exception("PermissionDenied");
				}
			});
		}

		/// <summary>
		/// Same pick and validation as BrowseFile, but the content is returned as base64 and
		/// nothing is written to disk.
		/// </summary>
		public static JavascriptServiceResult<object> BrowseFileAsBytes(FileValidation fileValidation = null)
		{
			var fileAllowExtension = fileValidation == null ? FileTypes.All : fileValidation.OnlyImage ? FileTypes.Image : FileTypes.Doc;
			return PerformAction(() =>
			{
				if (!ImplementationKernel.Kernel.Get<IFilePicker>().IsStorageReadPermissionDenied())
				{
					var fileData = ImplementationKernel.Kernel.Get<IFilePicker>().PickFile(ImplementationKernel.Kernel.Get<IFilePicker>().GetAllowedFileTypes(fileAllowExtension));
					if (fileData == null)
					{
						// On cancel the result has filePath and fileName but no base64 property, a
						// different shape from the success result.
						return ReturnResult<object>(new { filePath = "", fileName = "" });
					}
					var fileExtension = Path.GetExtension(fileData.FileName).ToLower();
					if (fileValidation != null)
					{
						if (fileData.DataStream.Length > fileValidation.MaxFileSize)
						{
							throw new Exception("InvalidFileSize");
						}

						if (fileValidation.OnlyImage)
						{
							var allowExtensions = "jpg,jpeg,gif,png,bmp,heic".Split(',')
							.Select(a => "." + a).ToList();
							if (!allowExtensions.Contains(fileExtension))
							{
								throw new Exception("OnlyImageAcceptable");
							}
						}
						else
						{
							var allowExtensions = "jpg,jpeg,gif,png,bmp,heic,tif,pdf,doc,docx,xls,xlsx".Split(',')
								.Select(a => "." + a).ToList();
							if (!allowExtensions.Contains(fileExtension))
							{
								throw new Exception("OnlyImageOrPdfAcceptable");
							}
						}
					}
					string base64 = "";
					using (MemoryStream ms = new MemoryStream())
					{
						fileData.DataStream.CopyTo(ms);
						base64 = Convert.ToBase64String(ms.ToArray());
					}
					return ReturnResult<object>(new { base64, fileName = fileData.FileName });
				}
				else
				{
					throw new Exception("PermissionDenied");
				}
			});
		}

		public static JavascriptServiceResult<bool> BrowseAndSaveFile(string filePath)
		{
			return PerformAction(() =>
			{
				if (!ImplementationKernel.Kernel.Get<IFilePicker>().IsStorageWritePermissionDenied())
				{
					// Blocks on the picker's async save and returns its result.
					return ReturnResult(ImplementationKernel.Kernel.Get<IFilePicker>().BrowseAndSaveFile(filePath).GetAwaiter().GetResult());
				}
				else
				{
					throw new Exception("PermissionDenied");
				}
			});
		}

		/// <summary>
		/// destinationFolder is used as the zip file path itself. OpenOrCreate with Update mode
		/// adds to an archive that already exists.
		/// </summary>
		public static JavascriptServiceResult<bool> CompressFromFolder(string sourceFolderPath, string destinationFolder, string rootEntryName)
		{
			return PerformAction(() =>
			{
				using (FileStream zipToOpen = new FileStream(destinationFolder, FileMode.OpenOrCreate))
				{
					using (ZipArchive archive = new ZipArchive(zipToOpen, ZipArchiveMode.Update))
					{
						var files = Directory.GetFiles(sourceFolderPath, "*.*", SearchOption.AllDirectories);
						foreach (var file in files)
						{
							var fileName = Path.GetFileName(file);
							// The folder relative to the source is found by removing
							// sourceFolderPath from the file's directory. Example: source "/s",
							// file "/s/a/b.txt", root "r" gives folder "a" and entry "r/a/b.txt".
							// A file directly under the source gives "r/b.txt".
							var folderName = Path.GetDirectoryName(file).Replace(sourceFolderPath, "")
								.Trim('/').Trim('\\');
							var entryName = Path.Combine(rootEntryName, folderName, fileName).Replace("\\", "/");
							// An archive that is already there keeps its other entries; an entry of the same name is replaced.
							archive.GetEntry(entryName)?.Delete();
							using (Stream stream = archive.CreateEntry(entryName).Open())
							{
								// Each file is read fully into memory before being written to its
								// entry.
								using (MemoryStream ms = new MemoryStream(File.ReadAllBytes(file)))
								{
									ms.CopyTo(stream);
								}
							}
						}
					}
				}
				return ReturnResult(true);
			});
		}

		public static JavascriptServiceResult<bool> DecompressToFolders(string zipFile, string extractedToFolder)
		{
			return PerformAction(() =>
			{
				// This ZipFile.ExtractToDirectory overload throws if a file to extract already
				// exists in the target.
				ZipFile.ExtractToDirectory(zipFile, extractedToFolder);
				return ReturnResult(true);
			});
		}

		public static JavascriptServiceResult<bool> DeleteFileOrFolder(string path)
		{
			return PerformAction(() =>
			{
				// A file is tried before a folder. A path that is neither is ignored, and true is
				// still returned.
				var isFile = File.Exists(path);
				var isFolder = Directory.Exists(path);
				if (isFile && File.Exists(path))
				{
					File.Delete(path);
				}
				else if (isFolder && Directory.Exists(path))
				{
					ShellHelper.DeleteFolder(path);
				}
				return ReturnResult(true);
			});
		}

		/// <summary>
		/// Deletes the folder's files and subfolders but keeps the folder itself. A missing folder
		/// is a no-op that returns true.
		/// </summary>
		public static JavascriptServiceResult<bool> EmptyFolder(string path)
		{
			return PerformAction(() =>
			{
				if (Directory.Exists(path))
				{
					var di = new DirectoryInfo(path);
					foreach (System.IO.FileInfo file in di.GetFiles())
					{
						file.Delete();
					}
					foreach (System.IO.DirectoryInfo subDirectory in di.GetDirectories())
					{
						subDirectory.Delete(true);
					}
				}
				return ReturnResult(true);
			});
		}

		public static JavascriptServiceResult<bool> CopyFileOrFolder(string fileOrFolderPath, string newFileOrFolderPath)
		{
			return PerformAction(() =>
			{
				var isFile = File.Exists(fileOrFolderPath);
				var isFolder = Directory.Exists(fileOrFolderPath);
				if (isFile)
				{
					// The destination's parent folder is created first. An existing file at the
					// target is overwritten.
					Directory.CreateDirectory(Path.GetDirectoryName(newFileOrFolderPath));
					File.Copy(fileOrFolderPath, newFileOrFolderPath, true);
				}
				else if (isFolder)
				{
					ShellHelper.CopyFolder(fileOrFolderPath, newFileOrFolderPath, true);
				}
				return ReturnResult(true);
			});
		}

		public static JavascriptServiceResult<bool> CreateFolder(string folderPath)
		{
			return PerformAction(() =>
			{
				if (!Directory.Exists(folderPath))
				{
					Directory.CreateDirectory(folderPath);
				}
				return ReturnResult(true);
			});
		}

		public static JavascriptServiceResult<bool> IsFileOrFolderExisted(string fileOrFolderPath)
		{
			return PerformAction(() =>
			{
				// The result is true when the path is either a file or a folder.
				var isFile = File.Exists(fileOrFolderPath);
				var isFolder = Directory.Exists(fileOrFolderPath);
				var result = false;
				if (isFile)
				{
					result = File.Exists(fileOrFolderPath);
				}
				else if (isFolder)
				{
					result = Directory.Exists(fileOrFolderPath);
				}
				return ReturnResult(result);
			});
		}

		public static JavascriptServiceResult<bool> SetTranslations(JavascriptServiceParameter<List<KeyValuePair<string, string>>> translation)
		{
			return PerformAction(() =>
			{
				// Replaces the whole translation table rather than merging. Duplicate keys make
				// ToDictionary throw.
				TranslationHelper.Translations = translation.Data.ToDictionary(x => x.Key, x => x.Value);
				return ReturnResult(true);
			});
		}

		public static JavascriptServiceResult<bool> ConfirmCloseApp()
		{
			return PerformActionInMainThread(() =>
			{
				ImplementationKernel.Kernel.Get<IHybridApp>().ConfirmCloseApp();
				return ReturnResult(true);
			}).GetAwaiter().GetResult();
		}

		public static JavascriptServiceResult<bool> SwitchEnvironment(string environmentName)
		{
			// The environment is saved under a global key with no environment prefix.
			// EnvironmentName then changes, so later setting calls use the new prefix. Finally the
			// view engine is restarted at the login page.
			ImplementationKernel.Kernel.Get<IAppSettings>().AddOrUpdateValue(BelnoTra.Hybrid.Enums.Constants.ENVIRONMENT_KEY, environmentName);
			EnvironmentVariables.EnvironmentName = environmentName;
			ShellStartup.RunViewEngine(ShellHelper.GetWebPageUrl() + "/member/login");
			return ReturnResult(true);
		}
	}
}
