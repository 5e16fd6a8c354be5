/*
 * Holds static helpers shared by the shell. They cover recursive folder deletion and copying,
 * turning exceptions into display messages, and choosing endpoint URLs from
 * EnvironmentVariables.EnvironmentName. Version strings are read and written per environment
 * through an IAppSettings resolved from the Ninject kernel. Static fields keep the device locale,
 * a cache folder and the active bridge server.
 */
using Newtonsoft.Json;
using Ninject;
using BelnoTra.Hybrid;
using BelnoTra.Hybrid.Essentials;
using BelnoTra.Hybrid.HybridBridge;
using RalnoTra.Shell.Model;
using Refit;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;

namespace RalnoTra.Shell
{
    public static class ShellHelper
    {
        /// <summary>
        /// Starts empty. ShellStartup passes it to the translation loader and to the offline page.
        /// </summary>
        public static string DefaultDeviceLocale = string.Empty;
        public static string CacheFolder = string.Empty;

        /// <summary>
        /// Set by ShellStartup.RegisterHybridBridge. RunViewEngine dereferences it, so registration
        /// has to happen first.
        /// </summary>
        public static HybridBridgeLocalServer CurrentHybridBridgeServer = null;


        /// <summary>
        /// Empties the folder but keeps the folder itself. Files go first, then each subdirectory
        /// is deleted with all its contents. A missing folder makes the enumeration throw
        /// DirectoryNotFoundException.
        /// </summary>
        public static void DeleteFolder(string folderPath)
        {
            DirectoryInfo directory = new DirectoryInfo(folderPath);

            foreach (FileInfo file in directory.EnumerateFiles())
            {
                file.Delete();
            }

            foreach (DirectoryInfo subDirectory in directory.EnumerateDirectories())
            {
                subDirectory.Delete(true);
            }
        }

        /// <summary>
        /// Copies the tree recursively, depth first. A missing source returns silently, and a
        /// missing destination is created at each level.
        /// </summary>
        public static void CopyFolder(string sourceFolderPath, string destinationFolderPath, bool overrideIfExists)
        {
            if (!Directory.Exists(sourceFolderPath))
            {
                return;
            }

            if (!Directory.Exists(destinationFolderPath))
            {
                Directory.CreateDirectory(destinationFolderPath);
            }

            string[] files = Directory.GetFiles(sourceFolderPath);
            foreach (string file in files)
            {
                string nameFile = Path.GetFileName(file);
                string destFile = Path.Combine(destinationFolderPath, nameFile);
                // With overrideIfExists false, File.Copy throws IOException on an existing target,
                // leaving the copy partly done.
                File.Copy(file, destFile, overrideIfExists);
            }

            string[] folders = Directory.GetDirectories(sourceFolderPath);
            foreach (string folder in folders)
            {
                string name = Path.GetFileName(folder);
                string destFolder = Path.Combine(destinationFolderPath, name);
                CopyFolder(folder, destFolder, overrideIfExists);
            }
        }

        /// <summary>
        /// A Refit ApiException yields the response body, or its own message when the body is
        /// empty; for example, an empty body gives "Server error: " plus the exception message.
        /// Other exceptions yield the message one level down when an inner exception exists,
        /// otherwise their own message.
        /// </summary>
        public static string ExtractErrorMessage(Exception ex)
        {
            var apiException = ex as ApiException;

            if (apiException != null)
            {
                return $"Server error: {(string.IsNullOrEmpty(apiException.Content) ? apiException.Message : apiException.Content)}";
            }
            else if (ex.InnerException != null)
            {
                return ex.InnerException.Message;
            }
            else
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// All three URL getters use the same mapping. Matching ignores case through ToLower, and
        /// unknown names fall back to dev, so "Staging" returns the dev web page URL.
        /// </summary>
        public static string GetWebPageUrl()
        {
            switch (EnvironmentVariables.EnvironmentName.ToLower())
            {
                case "dev":
                    return EnvironmentVariables.DevWebPageUrl;
                case "test":
                    return EnvironmentVariables.TestWebPageUrl;
                case "beta":
                    return EnvironmentVariables.BetaWebPageUrl;
                case "sandbox":
                    return EnvironmentVariables.SandboxWebPageUrl;
                case "production":
                    return EnvironmentVariables.ProdWebPageUrl;
                default:
                    return EnvironmentVariables.DevWebPageUrl;
            }
        }

        /// <summary>
        /// Delegates to OfflinePage with the current environment name and the given language code.
        /// </summary>
        public static string GetOfflineHtmlPage(string languageCode)
        {
            return OfflinePage.GetHtml(EnvironmentVariables.EnvironmentName, languageCode);
        }

        public static string GetServiceUrl()
        {
            switch (EnvironmentVariables.EnvironmentName.ToLower())
            {
                case "dev":
                    return EnvironmentVariables.DevServiceUrl;
                case "test":
                    return EnvironmentVariables.TestServiceUrl;
                case "beta":
                    return EnvironmentVariables.BetaServiceUrl;
                case "sandbox":
                    return EnvironmentVariables.SandboxServiceUrl;
                case "production":
                    return EnvironmentVariables.ProdServiceUrl;
                default:
                    return EnvironmentVariables.DevServiceUrl;
            }
        }

        public static string GetAuthenServiceUrl()
        {
            switch (EnvironmentVariables.EnvironmentName.ToLower())
            {
                case "dev":
                    return EnvironmentVariables.DevAuthenServiceUrl;
                case "test":
                    return EnvironmentVariables.TestAuthenServiceUrl;
                case "beta":
                    return EnvironmentVariables.BetaAuthenServiceUrl;
                case "sandbox":
                    return EnvironmentVariables.SandboxAuthenServiceUrl;
                case "production":
                    return EnvironmentVariables.ProdAuthenServiceUrl;
                default:
                    return EnvironmentVariables.DevAuthenServiceUrl;
            }
        }

        public static string GetViewVersion()
        {
            var appSettings = ImplementationKernel.Kernel.Get<IAppSettings>();
            return appSettings.GetValueOrDefault($"{EnvironmentVariables.EnvironmentName}.ViewVersion", "0.0.0.0", EnvironmentVariables.EnvironmentName);
        }

        public static string GetPreviousShellVersion()
        {
            var appSettings = ImplementationKernel.Kernel.Get<IAppSettings>();
            return appSettings.GetValueOrDefault($"{EnvironmentVariables.EnvironmentName}.PreviousShellVersion", "0.0.0.0", EnvironmentVariables.EnvironmentName);
        }

        /// <summary>
        /// Writes the same key that GetViewVersion reads, so each environment keeps its own view
        /// version.
        /// </summary>
        public static void SetViewVersion(string newVersion)
        {
            var appSettings = ImplementationKernel.Kernel.Get<IAppSettings>();
            appSettings.AddOrUpdateValue($"{EnvironmentVariables.EnvironmentName}.ViewVersion", newVersion, EnvironmentVariables.EnvironmentName);
        }

        /// <summary>
        /// Pairs with GetPreviousShellVersion under the "&lt;environment&gt;.PreviousShellVersion"
        /// key.
        /// </summary>
        public static void SetPreviousShellVersion(string newVersion)
        {
            var appSettings = ImplementationKernel.Kernel.Get<IAppSettings>();
            appSettings.AddOrUpdateValue($"{EnvironmentVariables.EnvironmentName}.PreviousShellVersion", newVersion, EnvironmentVariables.EnvironmentName);
        }
    }
}
