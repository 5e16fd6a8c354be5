/*
 * Keeps string settings in Android shared preferences. Each method first resolves the preferences
 * file through Preferences, then either reads with a fallback default or edits through an editor
 * whose Apply saves the change in the background.
 */
using Android.App;
using Android.Content;
using Android.Preferences;
using BelnoTra.Hybrid.Essentials;

namespace BelnoTra.Hybrid.Android
{
	/// <summary>Settings in Android preferences; fileName names the preferences file, null the default one.</summary>
	public class AndroidAppSettings : IAppSettings
	{
		public string GetValueOrDefault(string key, string defaultValue, string fileName = null)
		{
			return Preferences(fileName).GetString(key, defaultValue);
		}

		public void AddOrUpdateValue(string key, string value, string fileName = null)
		{
			Preferences(fileName).Edit().PutString(key, value).Apply();
		}

		public void Remove(string key, string fileName = null)
		{
			Preferences(fileName).Edit().Remove(key).Apply();
		}

		private static ISharedPreferences Preferences(string fileName)
		{
			// A null fileName picks the app's default preferences. Any other name opens a private
			// preferences file of that name, so the same key in two files holds two separate
			// values.
			return fileName == null
				? PreferenceManager.GetDefaultSharedPreferences(Application.Context)
				: Application.Context.GetSharedPreferences(fileName, FileCreationMode.Private);
		}
	}
}
