/*
 * Carries out native app actions for the shell: message and confirmation dialogs, and intents that
 * open app settings, a URL or a local file. Each acts on the activity that BaseApp currently
 * records. GetShellInfo answers an object whose paths are all unset.
 */
using Android.App;
using Android.Content;
using Android.Provider;
using BelnoTra.Hybrid.Utilities;
using Uri = Android.Net.Uri;

namespace BelnoTra.Hybrid.Android
{
	public class AndroidHybridApp : IHybridApp
	{
		/// <summary>
		/// Read on every use, so dialogs and intents go to whichever activity was set last.
		/// </summary>
		private static Activity Activity => BaseApp.GetInstance().CurrentActivity;

		public void ShowMessageBox(string title, string message)
		{
			// The OK button has no handler, so pressing it only closes the dialog.
			new AlertDialog.Builder(Activity).SetTitle(title).SetMessage(message).SetPositiveButton("OK", null).Show();
		}

		public ShellInfo GetShellInfo()
		{
			return new ShellInfo();
		}

		public void OpenAppSetting()
		{
			// A package: URI opens this app's own details page in system settings.
			Activity.StartActivity(new Intent(Settings.ActionApplicationDetailsSettings, Uri.Parse("package:" + Activity.PackageName)));
		}

		public void OpenExternalUrl(string url)
		{
			Activity.StartActivity(new Intent(Intent.ActionView, Uri.Parse(url)));
		}

		public void OpenInternalFile(string path)
		{
			Activity.StartActivity(new Intent(Intent.ActionView, Uri.Parse(new System.Uri(path).AbsoluteUri)));
		}

		/// <summary>A Yes/No dialog in the words of TranslationHelper.Translations; Yes finishes the activity.</summary>
		public void ConfirmCloseApp()
		{
			new AlertDialog.Builder(Activity)
				.SetTitle(TranslationHelper.Translate("CloseAppTitle"))
				.SetMessage(TranslationHelper.Translate("CloseAppMessage"))
				.SetPositiveButton(TranslationHelper.Translate("Yes"), (sender, e) => Activity.Finish())
				.SetNegativeButton(TranslationHelper.Translate("No"), null)
				.Show();
		}
	}
}
