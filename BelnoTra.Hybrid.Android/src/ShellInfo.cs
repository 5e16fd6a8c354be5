/*
 * Paths the shell reports for its local data, working, temp and cache folders.
 */
namespace BelnoTra.Hybrid
{
	public class ShellInfo
	{
		public string LocalDataPath { get; set; }

		public string WorkingDataPath { get; set; }

		public string TempDataPath { get; set; }

		public string CacheFolder { get; set; }
	}
}
