/*
 * Native app actions the shell can ask for: dialogs, shell info, and opening settings, URLs and
 * files.
 */
namespace BelnoTra.Hybrid
{
	public interface IHybridApp
	{
		void ShowMessageBox(string title, string message);

		ShellInfo GetShellInfo();

		void OpenAppSetting();

		void OpenExternalUrl(string url);

		void OpenInternalFile(string path);

		void ConfirmCloseApp();
	}
}
