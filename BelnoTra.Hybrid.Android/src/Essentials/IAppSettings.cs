namespace BelnoTra.Hybrid.Essentials
{
	/// <summary>
	/// Key-value settings kept across restarts. fileName names the settings file; null is the default file.
	/// </summary>
	public interface IAppSettings
	{
		string GetValueOrDefault(string key, string defaultValue, string fileName = null);

		void AddOrUpdateValue(string key, string value, string fileName = null);

		void Remove(string key, string fileName = null);
	}
}
