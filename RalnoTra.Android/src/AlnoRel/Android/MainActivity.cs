/*
 * Runs the app's single-instance launcher screen. It hosts a web view behind a hybrid bridge
 * server, passes NFC reads and the back button to the page's JavaScript, and opens incoming deep
 * links. OnCreate sets up the plugins and NFC handlers, picks a supported device locale and reads
 * a redirect URL from the launch intent. OnStart then builds the server once, using that redirect
 * URL, and starts it. While a page loads, a waiting view covers the web view until JavaScript is
 * pushed. OnDestroy detaches the handlers, stops the server and clears the field, so a later
 * OnStart builds a new one.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Ninject;
using BelnoTra.Hybrid;
using BelnoTra.Hybrid.Android;
using BelnoTra.Hybrid.Essentials;
using BelnoTra.Hybrid.HybridBridge;
using RalnoTra.Android;
using RalnoTra.Android.Ultilities;
using RalnoTra.Shell;
using RalnoTra.Shell.Model;
using Plugin.CurrentActivity;
using Plugin.NFC;
using Xamarin.Essentials;
using Resource = RalnoTra.Android.Resource;

namespace AlnoRel.Android
{
    /// <summary>
    /// The intent filter sends https links for the deep-link host to this activity. With
    /// SingleInstance, a link that arrives while the activity exists comes through OnNewIntent
    /// rather than a new OnCreate. The listed configuration changes keep the activity and its web
    /// view alive through rotation, locale and keyboard changes.
    /// </summary>
    [Activity(Label = "Valvatro Worker", MainLauncher = true, Exported = true, LaunchMode = LaunchMode.SingleInstance,
    ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.Locale | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden)]
    [IntentFilter(new[] {
        Intent.ActionView
    }, Categories = new[] {
        Intent.CategoryDefault,
        Intent.CategoryBrowsable
    }, 
        AutoVerify = true,
        DataScheme = "https",
        DataHost = EnvironmentVariables.DeepLinkDomain
    )]
    public class MainActivity : BaseActivity
    {
        public static int REQUEST_PERMISSION_ID = 1;
        // Created by RunWebServer on the first OnStart and set back to null in OnDestroy; null
        // means no server has been built yet.
        private WebBrowserHybridServer webHybridServer;
        // Set in OnCreate from the launch intent and read by RunWebServer, which runs later from
        // OnStart; null when the intent holds no usable link.
        private string redirectUrl;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            CrossCurrentActivity.Current.Init(this, savedInstanceState);

            Platform.Init(this.Application);
            ZXing.Net.Mobile.Forms.Android.Platform.Init();
            // NFC is initialised with this activity before its events are subscribed below;
            // OnDestroy removes the same handlers.
            CrossNFC.Init(this);

            CrossNFC.Current.OnMessageReceived += Current_OnMessageReceived;
            CrossNFC.Current.OnMessagePublished += Current_OnMessagePublished;
            CrossNFC.Current.OnTagDiscovered += Current_OnTagDiscovered;
            CrossNFC.Current.OnTagListeningStatusChanged += Current_OnTagListeningStatusChanged;
            CrossNFC.Current.OnNfcStatusChanged += Current_OnNfcStatusChanged;

            BaseApp.GetInstance().SetCurrentActivity(this);

            SetContentView(Resource.Layout.activity_main);
            ShellHelper.CacheFolder = CacheDir.AbsolutePath;

            // The language part of the culture name is used, e.g. "sv-SE" gives "sv"; Norwegian
            // ("nb", "nn") gives "no", and any other language falls back to "en".
            ShellHelper.DefaultDeviceLocale = CultureInfo.CurrentCulture.TwoLetterISOLanguageName.ToLower();
            if(ShellHelper.DefaultDeviceLocale == "nb" || ShellHelper.DefaultDeviceLocale == "nn"){
                ShellHelper.DefaultDeviceLocale = "no";
            }

            var supportedLanguages = new List<string>()
            {
                "no", "en", "sv", "da", "es"
            };

            if(!supportedLanguages.Contains(ShellHelper.DefaultDeviceLocale.ToLower())){
                ShellHelper.DefaultDeviceLocale = "en";
            }

            redirectUrl = GetRedirectUrl(Intent);
        }

        protected override void OnStart()
        {
            base.OnStart();
            // After OnStop, a later OnStart only restarts the existing server. If RunWebServer
            // threw before assigning the field, the field stays null: the null-conditional call
            // skips the start, and the next OnStart tries to build the server again.
            if (webHybridServer == null)
            {
                RunWebServer();
            }
            webHybridServer?.StartServer();
        }

        protected override void OnResume()
        {
            base.OnResume();
            // NFC resumes here and stops listening in OnPause, so it does not keep listening while
            // the activity is paused.
            CrossNFC.OnResume();
        }

        protected override void OnStop()
        {
            base.OnStop();
        }

        protected override void OnPause()
        {
            base.OnPause();
            CrossNFC.Current.StopListening();
        }

        // Base is not called, so Back does not finish the activity. Instead the page's closeDialog
        // function is called in the web view through the current bridge server, on the main
        // thread.
        public override void OnBackPressed()
        {
            var mainThreadService = ImplementationKernel.Kernel.Get<IMainThread>();
            mainThreadService.BeginInvokeOnMainThread(async () =>
            {
                var closeDialogCommunicationObject = new CommunicationObject(){
                    ShellName = "appComponentReference", 
                    FunctionName =  "closeDialog"
                };
                ShellHelper.CurrentHybridBridgeServer.ExecuteJavascript(closeDialogCommunicationObject.GenerateScript());
            });
        }

        void Current_OnTagListeningStatusChanged(bool isListening)
        {

        }

        void Current_OnTagDiscovered(ITagInfo tagInfo, bool format)
        {

        }

        void Current_OnMessagePublished(ITagInfo tagInfo)
        {

        }

        void Current_OnNfcStatusChanged(bool isEnabled)
        {

        }

        // The scanned code comes from the first available source, in this order: the first NDEF
        // record's Uri, then the tag identifier, then SerialNumber, then the fixed "#invalidTag".
        void Current_OnMessageReceived(ITagInfo tagInfo)
        {
            string scannedCode = "";

            if(tagInfo != null)
            {
                if(tagInfo.Records?.Length > 0)
                {
                    scannedCode = tagInfo.Records[0].Uri;
                }
            }

            if (string.IsNullOrEmpty(scannedCode))
            {
                var arr = tagInfo?.Identifier;
                if (arr is not null && arr.Length > 0)
                {
                    // Example: identifier bytes {0x04, 0xA1, 0x3F} are reversed to {0x3F, 0xA1,
                    // 0x04} and joined as two-digit uppercase hex, giving "3FA104".
                    arr = arr.Reverse().ToArray();
                    scannedCode = string.Join(string.Empty, arr.Select(b => b.ToString("X2")));
                }
                
                if(string.IsNullOrEmpty(scannedCode))
                {
                    scannedCode = tagInfo?.SerialNumber;
                }
            }

            if(string.IsNullOrEmpty(scannedCode))
            {
                // The page always gets a non-empty value, even from a null tag or an empty tag.
                scannedCode = "#invalidTag";
            }

            // The script runs on the main thread. After it runs, listening is stopped through the
            // INFC service taken from the kernel, which ends the scan after the first message.
            Task.Run(() => {
                var mainThreadService = ImplementationKernel.Kernel.Get<IMainThread>();
                mainThreadService.BeginInvokeOnMainThread(() =>
                {
                    var scriptComObject = new CommunicationObject();
                    scriptComObject.ShellName = "nfcScanComponentReference";
                    scriptComObject.FunctionName = "onNdefMessageReceived";
                    webHybridServer.ExecuteJavascript(scriptComObject.GenerateScript(scannedCode));

                    ImplementationKernel.Kernel.Get<BelnoTra.Hybrid.Essentials.INFC>().StopListening();
                });
            });
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            // The NFC plugin sees the intent first. Then a deep link opens in the running bridge
            // server, with no restart of the activity.
            CrossNFC.OnNewIntent(intent);

            var redirectUrl = GetRedirectUrl(intent);
            if(redirectUrl != null)
            {
                ShellHelper.CurrentHybridBridgeServer.OpenUrl(redirectUrl);
            }
        }

        // Returns the web page URL with fromPath appended as its path, with a "/" put before a
        // fromPath that has none, so the page stays on the web page's host. It returns null when
        // there is no data, the host is missing or not part of the service URL, or fromPath is missing.
        private string GetRedirectUrl(Intent intent)
        {
            var data = intent.Data;
            if(data != null)
            {
                if(data.Host != null && ShellHelper.GetServiceUrl().Contains(data.Host))
                {
                    var fromPath = data.GetQueryParameter("fromPath");
                    if(fromPath != null) {
                        // Example: if GetWebPageUrl returns W, then fromPath "orders/5" and
                        // "/orders/5" both give W + "/orders/5".
                        return $"{ShellHelper.GetWebPageUrl()}{(fromPath.StartsWith("/") ? "" : "/")}{fromPath}";
                    }
                }
            }
            return null;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // These remove the handlers added in OnCreate, so later NFC events no longer reach
            // this activity.
            CrossNFC.Current.OnMessageReceived -= Current_OnMessageReceived;
            CrossNFC.Current.OnMessagePublished -= Current_OnMessagePublished;
            CrossNFC.Current.OnTagDiscovered -= Current_OnTagDiscovered;
            CrossNFC.Current.OnTagListeningStatusChanged -= Current_OnTagListeningStatusChanged;
            CrossNFC.Current.OnNfcStatusChanged -= Current_OnNfcStatusChanged;
            if (webHybridServer != null)
            {
                webHybridServer.JavascriptPushed -= WebHybridServer_JavascriptPushed;

                webHybridServer.StopServer();
            }
            // With the field cleared, the next OnStart builds a fresh server around the web view.
            webHybridServer = null;
        }

        // Wraps the layout's web view in a hybrid server and registers it with the shell. It then
        // hooks the load events and starts the view engine at redirectUrl, which may be null. Any
        // exception is shown in a message box on the main thread and is not rethrown.
        private void RunWebServer()
        {
            try
            {
                var webView = FindViewById<WebView>(Resource.Id.webview1);
                webHybridServer = new WebBrowserHybridServer(webView);
                ShellStartup.RegisterHybridBridge(webHybridServer);
                // Both handlers are attached before RunViewEngine, so events raised while the
                // first page loads reach them.
                webHybridServer.JavascriptPushed += WebHybridServer_JavascriptPushed;
                webHybridServer.PageStarted += WebHybridServer_OnPageStarted;
                ShellStartup.RunViewEngine(redirectUrl);
            }
            catch (Exception ex)
            {
                var mainThreadService = ImplementationKernel.Kernel.Get<IMainThread>();
                mainThreadService.BeginInvokeOnMainThread(() =>
                {
                    var hybridApp = ImplementationKernel.Kernel.Get<IHybridApp>();
                    hybridApp.ShowMessageBox("Error", ex.Message + "\nPlease restart device and try again!");
                });
            }
        }

        // When a page starts loading, the web view is hidden and the waiting view is shown;
        // WebHybridServer_JavascriptPushed swaps them back.
        private void WebHybridServer_OnPageStarted(object sender, EventArgs e)
        {
            var mainThreadService = ImplementationKernel.Kernel.Get<IMainThread>();
            mainThreadService.BeginInvokeOnMainThread(() =>
            {
                var w = FindViewById<WebView>(Resource.Id.webview1);
                var v = FindViewById<global::Android.Views.View>(Resource.Id.waitingView);
                w.Visibility = ViewStates.Gone;
                v.Visibility = ViewStates.Visible;
                w.RequestFocus(FocusSearchDirection.Down);
            });
        }

        private void WebHybridServer_JavascriptPushed(object sender, EventArgs e)
        {
            var mainThreadService = ImplementationKernel.Kernel.Get<IMainThread>();
            mainThreadService.BeginInvokeOnMainThread(() =>
            {
                var w = FindViewById<WebView>(Resource.Id.webview1);
                var v = FindViewById<global::Android.Views.View>(Resource.Id.waitingView);
                w.Visibility = ViewStates.Visible;
                v.Visibility = ViewStates.Gone;
                w.RequestFocus(FocusSearchDirection.Down);
            });
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] global::Android.Content.PM.Permission[] grantResults)
        {
            // Permission results go to Xamarin.Essentials first, so its pending permission
            // requests can complete.
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
        }

        protected override void AttachBaseContext(Context @base)
        {
            var configuration = new Configuration(@base.Resources.Configuration);
            // FontScale is fixed at 1, so the user's system font size setting does not scale this
            // activity's resources.
            configuration.FontScale = 1;
            ApplyOverrideConfiguration(configuration);

            base.AttachBaseContext(@base);
        }
    }
}
