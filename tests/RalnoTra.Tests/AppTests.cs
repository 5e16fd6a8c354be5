using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using BelnoTra.Hybrid;
using BelnoTra.Hybrid.Essentials;
using BelnoTra.Hybrid.HybridBridge;
using Ninject;
using RalnoTra.Shell;
using RalnoTra.Shell.JavascriptService;
using RalnoTra.Shell.Model;
using Xunit;

namespace RalnoTra.Tests
{
	/// <summary>The app's jobs, through the app as the host launches it and the bridge over HTTP.</summary>
	public class AppTests
	{
		[Fact]
		public void LaunchShowsTheOfflinePageThenTheWebViewOnceTheBridgeIsPushed()
		{
			using var app = new RunningApp();
			// Waiting on the waiting view going Gone means the launch sequence has finished before
			// the output is read.
			app.WaitFor("[view] waitingView Gone");
			var output = app.Output;

			Assert.Contains("I/HybridBridge: Bridge server listening on " + ShellHelper.CurrentHybridBridgeServer.Url, output);
			Assert.Contains("var workerUrl = 'https://worker.example'", output);
			Assert.Contains(">Try again</button>", output);
			var steps = new[] { "[view] webview1 Gone", "[webview] run (function(u,c)", "{\"LocalDeviceService\":[\"GetShellInfo\"", "[view] webview1 Visible" };
			// Each step's first index in the output: -1 means it never appeared, so an ascending
			// array (say 10, 40, 90, 120) shows the web view was hidden, the bridge script ran
			// with its service list, and only then was the view shown.
			var places = steps.Select(step => output.IndexOf(step, StringComparison.Ordinal)).ToArray();
			Assert.DoesNotContain(-1, places);
			Assert.Equal(places.OrderBy(p => p), places);
		}

		[Theory]
		[InlineData("nb-NO", "Prøv igjen")]
		[InlineData("es-ES", "Intente de nuevo")]
		[InlineData("sv-SE", "Försök igjen")]
		[InlineData("fr-FR", "Try again")]
		public void DeviceLocalePicksTheOfflinePageLanguageElseEnglish(string locale, string tryAgain)
		{
			// The null first argument is the data folder; the rest reach the Host, whose "--locale
			// L" sets the main thread's culture before the app is created.
			using var app = new RunningApp(null, "--locale", locale);
			app.WaitFor($">{tryAgain}</button>");
		}

		[Fact]
		public void AppLinkWithFromPathOpensThatPathAtLaunchAndLater()
		{
			// An odd argument count makes the last argument the launch link, which the Host hands
			// to the activity as a VIEW intent.
			using var app = new RunningApp(null, "https://api.example/open?fromPath=/jobs/7");
			app.WaitFor("[webview] load https://portal.example/jobs/7");

			app.Host.Command("link https://api.example/open?fromPath=/jobs/8");

			Assert.Contains("[webview] load https://portal.example/jobs/8", app.Output);
			// A fromPath without its leading slash still opens under the portal root, giving
			// /jobs/9.
			app.Host.Command("link https://api.example/open?fromPath=jobs/9");
			Assert.Contains("[webview] load https://portal.example/jobs/9", app.Output);
		}

		[Fact]
		public void AppLinkWithoutFromPathOrFromAForeignHostOpensNothing()
		{
			// The Host applies no intent filter to the launch link, so the activity receives it
			// and must itself decline a foreign host; only the offline HTML page loads.
			using var app = new RunningApp(null, "https://other.example/open?fromPath=/jobs/7");
			app.WaitFor("[webview] load text/html");

			// This one matches the intent filter but carries no fromPath.
			app.Host.Command("link https://api.example/open");
			// The Host drops this one because its host is in no intent filter of the activity,
			// printing "no activity handles".
			app.Host.Command("link https://other.example/open?fromPath=/jobs/7");

			Assert.DoesNotContain("[webview] load https", app.Output);
		}

		[Fact]
		public void BackKeyAsksThePageToCloseItsDialogAndTheAppStays()
		{
			using var app = new RunningApp();

			// Command returns true while the Host has not ended, so back has not closed the app.
			Assert.True(app.Host.Command("back"));

			app.WaitFor("window.appComponentReference.closeDialog();");
			Assert.False(app.Host.Activity.IsFinishing);
		}

		[Fact]
		public async Task BridgeBindsJsonArgumentsAndServesTheViewEngineFiles()
		{
			using var app = new RunningApp();

			Assert.Equal(Path.Combine("a", "b.txt"), (string)app.Call("CombinePaths", "[{\"Data\":[\"a\",\"b.txt\"]}]")["Data"]);
			Assert.Equal("", (string)app.Call("BrowseFile")["Data"]["filePath"]);
			// An unknown method on a known service and an unknown service both answer 404.
			Assert.Equal(HttpStatusCode.NotFound, app.Post("LocalDeviceService/Nothing", "[]").StatusCode);
			Assert.Equal(HttpStatusCode.NotFound, app.Post("Nothing/GenerateUUID", "[]").StatusCode);
			// The bridge serves files from BASE_FILE_PATH, so a file written there is fetched back
			// unchanged with a wildcard CORS header.
			File.WriteAllText(Path.Combine(HybridBridgeLocalServer.BASE_FILE_PATH, "index.html"), "<p>hi</p>");
			var page = app.Get("index.html");
			Assert.Equal("<p>hi</p>", await page.Content.ReadAsStringAsync());
			Assert.Equal("*", page.Headers.GetValues("Access-Control-Allow-Origin").Single());
			Assert.Equal(HttpStatusCode.NotFound, app.Get("missing.html").StatusCode);
		}

		[Fact]
		public void ShellInfoGivesTheAppsFoldersAndUuidsAreNew()
		{
			using var app = new RunningApp();

			var info = app.Call("GetShellInfo")["Data"];

			Assert.Equal("", (string)info["LocalDataPath"]);
			Assert.True(Directory.Exists((string)info["WorkingDataPath"]));
			Assert.True(Directory.Exists((string)info["TempDataPath"]));
			Assert.Equal(Path.Combine(app.DataFolder, "cache"), (string)info["CacheFolder"]);
			Assert.True(Guid.TryParse((string)app.Call("GenerateUUID")["Data"], out var uuid));
			Assert.NotEqual(uuid.ToString(), (string)app.Call("GenerateUUID")["Data"]);
			// These static fields make the next bridge response carry new tokens beside its Data.
			BaseJavascriptService.NewAuthenResponse = new AuthenResponseModel { AccessToken = "access-2", RefreshToken = "refresh-2" };
			BaseJavascriptService.HasNewAccessToken = true;
			var withTokens = app.Call("GenerateUUID");
			Assert.Equal("access-2", (string)withTokens["NewAccessToken"]);
			Assert.Equal("refresh-2", (string)withTokens["NewRefreshToken"]);
		}

		[Fact]
		public void AppSettingsAreKeptPerEnvironmentAcrossRestarts()
		{
			string folder;
			using (var app = new RunningApp())
			{
				folder = app.DataFolder;
				app.Call("SetAppSettingValue", "[\"Theme\",\"dark\"]");
				app.Call("SetAppSettingValue", "[\"Gone\",\"x\"]");
				app.Call("RemoveAppSettingValue", "[\"Gone\"]");
				// Written in the first run and read back in the second, so the view version must
				// be persisted.
				ShellHelper.SetViewVersion("1.2.3.4");
			}
			using (var app = new RunningApp(folder))
			{
				Assert.Equal("dark", (string)app.Call("GetAppSettingValue", "[\"Theme\",\"light\"]")["Data"]);
				Assert.Equal("none", (string)app.Call("GetAppSettingValue", "[\"Gone\",\"none\"]")["Data"]);
				Assert.Equal("1.2.3.4", ShellHelper.GetViewVersion());
				Assert.Equal("0.0.0.0", ShellHelper.GetPreviousShellVersion());
				// Switching the environment name switches which settings are read, so the Theme
				// stored under production is missing and the default "light" comes back.
				EnvironmentVariables.EnvironmentName = "test";
				Assert.Equal("light", (string)app.Call("GetAppSettingValue", "[\"Theme\",\"light\"]")["Data"]);
			}
		}

		[Fact]
		public void LocalDataPathSettingMovesTheLocalDataFolder()
		{
			using var app = new RunningApp();
			// The production data folder, so an absolute LocalDataPath inside it can be stored
			// relative to it.
			var dataFolder = ImplementationKernel.Kernel.Get<IFileSystem>().GetApplicationDataFolder("production");

			app.Call("SetAppSettingValue", $"[\"LocalDataPath\",\"{dataFolder}/jobs\"]");

			Assert.Equal(Path.Combine(dataFolder, "jobs"), (string)app.Call("GetShellInfo")["Data"]["LocalDataPath"]);
			Assert.True(Directory.Exists(Path.Combine(dataFolder, "jobs")));
			// Stored as "jobs" relative to the data folder, while GetShellInfo reports the full
			// path.
			Assert.Equal("jobs", (string)app.Call("GetAppSettingValue", "[\"LocalDataPath\",\"\"]")["Data"]);
			app.Call("RemoveAppSettingValue", "[\"LocalDataPath\"]");
			Assert.Equal("", (string)app.Call("GetShellInfo")["Data"]["LocalDataPath"]);
		}

		[Fact]
		public void AppVariablesAreKeptInMemory()
		{
			using var app = new RunningApp();

			app.Call("SetAppVariable", "[\"job\",\"7\"]");
			app.Call("SetAppVariable", "[\"job\",\"8\"]");
			Assert.Equal("8", (string)app.Call("GetAppVariable", "[\"job\",null]")["Data"]);
			app.Call("RemoveAppVariable", "[\"job\"]");
			Assert.Equal("none", (string)app.Call("GetAppVariable", "[\"job\",\"none\"]")["Data"]);
		}

		[Fact]
		public void SwitchEnvironmentOpensItsLoginPageAndTheNextLaunchUsesIt()
		{
			string folder;
			using (var app = new RunningApp())
			{
				folder = app.DataFolder;
				app.Call("SwitchEnvironment", "[\"test\"]");
				app.WaitFor("[webview] load https://portal-test.example/member/login");
			}
			using (var app = new RunningApp(folder))
			{
				app.WaitFor("var workerUrl = 'https://worker-test.example'");
			}
		}

		[Fact]
		public void LocalFileJobsCreateCopyZipUnzipEmptyAndDelete()
		{
			using var app = new RunningApp();
			var root = Path.Combine(app.DataFolder, "fs");

			app.Call("CreateFolder", $"[\"{root}/src/sub\"]");
			File.WriteAllText($"{root}/src/sub/a.txt", "A");
			Assert.True((bool)app.Call("IsFileOrFolderExisted", $"[\"{root}/src/sub/a.txt\"]")["Data"]);
			app.Call("CopyFileOrFolder", $"[\"{root}/src\",\"{root}/copy\"]");
			app.Call("CopyFileOrFolder", $"[\"{root}/src/sub/a.txt\",\"{root}/one/b.txt\"]");
			app.Call("CompressFromFolder", $"[\"{root}/src\",\"{root}/src.zip\",\"top\"]");
			// Compressing onto an existing zip path a second time must still leave an archive that
			// unpacks.
			app.Call("CompressFromFolder", $"[\"{root}/src\",\"{root}/src.zip\",\"top\"]");
			// "top" is the folder name inside the archive, so files unpack under unzipped/top.
			Assert.True((bool)app.Call("DecompressToFolders", $"[\"{root}/src.zip\",\"{root}/unzipped\"]")["IsSuccess"]);
			Assert.Equal("A", File.ReadAllText($"{root}/copy/sub/a.txt"));
			Assert.Equal("A", File.ReadAllText($"{root}/one/b.txt"));
			Assert.Equal("A", File.ReadAllText($"{root}/unzipped/top/sub/a.txt"));

			app.Call("EmptyFolder", $"[\"{root}/copy\"]");
			app.Call("DeleteFileOrFolder", $"[\"{root}/src.zip\"]");
			app.Call("DeleteFileOrFolder", $"[\"{root}/unzipped\"]");
			Assert.Empty(Directory.GetFileSystemEntries($"{root}/copy"));
			Assert.False((bool)app.Call("IsFileOrFolderExisted", $"[\"{root}/src.zip\"]")["Data"]);
			Assert.Empty(Directory.GetFileSystemEntries($"{root}/unzipped"));
		}

		[Fact]
		public void OpeningUrlsFilesAndSettingsLeavesTheApp()
		{
			using var app = new RunningApp();

			app.Call("OpenExternalUrl", "[\"https://example.org/help\"]");
			app.Call("OpenInternalFile", $"[\"{app.DataFolder}/a.pdf\"]");
			app.Call("OpenAppSetting");

			// The activity prints each intent it starts as "[open] ACTION DATA" rather than
			// leaving the app.
			Assert.Contains("[open] android.intent.action.VIEW https://example.org/help", app.Output);
			Assert.Contains($"[open] android.intent.action.VIEW file://{app.DataFolder}/a.pdf", app.Output);
			Assert.Contains("[open] android.settings.APPLICATION_DETAILS_SETTINGS package:", app.Output);
		}

		[Fact]
		public void ConfirmCloseAppAsksInTheDeviceOrPagesWordsAndYesClosesTheApp()
		{
			// Under nb-NO the close dialog is worded in Norwegian until the page sends its own
			// translations.
			using var app = new RunningApp(null, "--locale", "nb-NO");
			app.Call("ConfirmCloseApp");
			app.WaitFor("[dialog] Lukk appen: Vil du lukke appen? [Ja][Nei]");
			// Pressing "Nei" dismisses the dialog; since Command waits for it to run on the main
			// thread, IsFinishing is checked after the press.
			app.Host.Command("press Nei");
			Assert.False(app.Host.Activity.IsFinishing);

			// The page's translations replace the device-language title, message and button words.
			app.Call("SetTranslations", "[{\"Data\":[{\"Key\":\"CloseAppTitle\",\"Value\":\"Quit\"},{\"Key\":\"CloseAppMessage\",\"Value\":\"Sure?\"},"
				+ "{\"Key\":\"Yes\",\"Value\":\"Y\"},{\"Key\":\"No\",\"Value\":\"N\"}]}]");
			app.Call("ConfirmCloseApp");
			app.WaitFor("[dialog] Quit: Sure? [Y][N]");
			app.Host.Command("press Y");

			// "Y" finishes the activity; its Finished callback posts End, which runs OnPause,
			// OnStop and OnDestroy and quits the looper, so the main thread can be joined.
			app.Host.WaitForExit();
			Assert.True(app.Host.Activity.IsFinishing);
		}

		[Fact]
		public void AFailureWhileStartingThePageShowsTheErrorMessageBox()
		{
			var folder = Directory.CreateTempSubdirectory().FullName;
			Directory.CreateDirectory(Path.Combine(folder, "files"));
			// A file sitting where the production environment's folder is created makes startup
			// fail, which must surface as the error message box.
			File.WriteAllText(Path.Combine(folder, "files", "production"), "a file where the environment's folder goes");

			using var app = new RunningApp(folder);

			app.WaitFor("[dialog] Error: ");
			Assert.Contains("Please restart device and try again! [OK]", app.Output);
		}
	}
}
