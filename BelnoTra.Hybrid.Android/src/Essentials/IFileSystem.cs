/*
 * Gives per-environment platform folders and a way to write a file's bytes.
 */
namespace BelnoTra.Hybrid.Essentials
{
	public interface IFileSystem
	{
		string GetApplicationDataFolder(string environmentName);

		string GetViewEngineFolder(string environmentName);

		void SaveFile(string filePath, byte[] bytes);
	}
}
