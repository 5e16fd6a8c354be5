/*
 * Drives an Android WebView for the bridge server: it loads URLs or HTML and runs scripts in the
 * view. Through its WebViewClient it injects BridgeScript after each page load, which gives the
 * page's scripts the window.Class.Method functions.
 */
using System;
using Android.Graphics;
using Android.Webkit;
using BelnoTra.Hybrid.HybridBridge;

namespace BelnoTra.Hybrid.Android
{
	/// <summary>
	/// The bridge server over a WebView: PageStarted when a page starts; when it finishes, the bridge script
	/// is run in it, then JavascriptPushed is raised.
	/// </summary>
	public class WebBrowserHybridServer : HybridBridgeLocalServer
	{
		private readonly WebView webView;

		public event EventHandler PageStarted;

		public event EventHandler JavascriptPushed;

		public WebBrowserHybridServer(WebView webView)
		{
			this.webView = webView;
			// Scripts must be enabled for the injected bridge script and for EvaluateJavascript to
			// run.
			webView.Settings.JavaScriptEnabled = true;
			webView.SetWebViewClient(new HybridWebViewClient(this));
		}

		public override void OpenUrl(string url)
		{
			webView.LoadUrl(url);
		}

		public override void OpenHtml(string html)
		{
			// The server's Url is the base URL, so relative paths in the HTML resolve against the
			// local server; Url is null until StartServer has run.
			webView.LoadDataWithBaseURL(Url, html, "text/html", "UTF-8", null);
		}

		public override void ExecuteJavascript(string script)
		{
			webView.EvaluateJavascript(script, null);
		}

		private class HybridWebViewClient : WebViewClient
		{
			private readonly WebBrowserHybridServer server;

			public HybridWebViewClient(WebBrowserHybridServer server)
			{
				this.server = server;
			}

			public override void OnPageStarted(WebView view, string url, Bitmap favicon)
			{
				base.OnPageStarted(view, url, favicon);
				server.PageStarted?.Invoke(server, EventArgs.Empty);
			}

			public override void OnPageFinished(WebView view, string url)
			{
				base.OnPageFinished(view, url);
				// Injected on every finished page, because each new page starts with fresh window
				// objects.
				server.ExecuteJavascript(server.BridgeScript);
				server.JavascriptPushed?.Invoke(server, EventArgs.Empty);
			}
		}
	}
}
