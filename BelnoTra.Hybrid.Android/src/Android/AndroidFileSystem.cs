/*
 * Maps an environment name to folders under the app's private files directory, creating them on
 * demand. SaveFile writes a file's bytes after creating its parent folder.
 */
using System.IO;
using Android.App;
using BelnoTra.Hybrid.Essentials;

namespace BelnoTra.Hybrid.Android
{
	/// <summary>Each environment has its app data and view-engine folders under the app's files.</summary>
	public class AndroidFileSystem : IFileSystem
	{
		public string GetApplicationDataFolder(string environmentName)
		{
			return Folder(environmentName, "data");
		}

		public string GetViewEngineFolder(string environmentName)
		{
			return Folder(environmentName, "viewengine");
		}

		public void SaveFile(string filePath, byte[] bytes)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(filePath));
			File.WriteAllBytes(filePath, bytes);
		}

		private static string Folder(string environmentName, string name)
		{
			// CreateDirectory does nothing for an existing folder, so repeated calls return the
			// same path; for example, environment Test gives files/Test/data.
			return Directory.CreateDirectory(Path.Combine(Application.Context.FilesDir.AbsolutePath, environmentName, name)).FullName;
		}
	}
}
