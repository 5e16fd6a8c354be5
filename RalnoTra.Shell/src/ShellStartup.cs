/*
 * Connects the shell to the hybrid bridge and starts the view engine. RegisterHybridBridge stores
 * the server in ShellHelper and exposes a LocalDeviceService instance to it. RunViewEngine then
 * takes the environment name from settings, points the bridge's base file path at that
 * environment's view-engine folder, and opens either a redirect URL or the offline page on the
 * main thread. RegisterHybridBridge must run first, because RunViewEngine uses the stored server.
 */
using Ninject;
using BelnoTra.Hybrid;
using BelnoTra.Hybrid.Bridge;
using BelnoTra.Hybrid.Essentials;
using BelnoTra.Hybrid.HybridBridge;
using BelnoTra.Hybrid.Utilities;
using RalnoTra.Shell.JavascriptService;
using Refit;
using System.Collections.Generic;
using System.IO.Compression;

namespace RalnoTra.Shell
{
    public static class ShellStartup
    {
        #region JS Service Register

        public static void RegisterHybridBridge(HybridBridgeLocalServer hybridBridgeServer)
        {
            ShellHelper.CurrentHybridBridgeServer = hybridBridgeServer;

            hybridBridgeServer.Add(new ClassBridge<LocalDeviceService>().AddInstance(new LocalDeviceService()));
            
        }

        #endregion

        #region Run

        public static void RunViewEngine(string redirectUrl = null)
        {
            // A null or empty setting keeps the current EnvironmentName. The name has to be
            // settled before the folder lookup below, which depends on it.
            string envName = ImplementationKernel.Kernel.Get<IAppSettings>().GetValueOrDefault(BelnoTra.Hybrid.Enums.Constants.ENVIRONMENT_KEY, null, null);
            if (!string.IsNullOrEmpty(envName))
                EnvironmentVariables.EnvironmentName = envName;

            HybridBridgeLocalServer.BASE_FILE_PATH = ImplementationKernel.Kernel.Get<IFileSystem>().GetViewEngineFolder(EnvironmentVariables.EnvironmentName);

            // The lambda runs later on the main thread. It loads translations for the device
            // locale before opening any page.
            ImplementationKernel.Kernel.Get<IMainThread>().BeginInvokeOnMainThread(() =>
            {
                TranslationHelper.PopulateFromDefaultTranslations(ShellHelper.DefaultDeviceLocale);

                // Only null selects the offline page; an empty string is still passed to OpenUrl.
                if (redirectUrl != null)
                {
                    ShellHelper.CurrentHybridBridgeServer.OpenUrl(redirectUrl);
                }
                else
                {
                    ShellHelper.CurrentHybridBridgeServer.OpenHtml(ShellHelper.GetOfflineHtmlPage(ShellHelper.DefaultDeviceLocale));
                }
            });
        }
        #endregion
    }
}
