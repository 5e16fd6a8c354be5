// Stand-in for Android's Android.Views and Android.Webkit (Mono.Android): a view prints its visibility
// changes; the WebView prints what it loads (a URL, or the whole HTML) and each script it runs, and calls its
// client's page-started and page-finished on the main looper.
using System;
using Android.Content;
using Android.Graphics;
using Android.OS;

namespace Android.Views
{
	public enum ViewStates
	{
		Visible = 0,
		Invisible = 4,
		Gone = 8
	}

	public enum FocusSearchDirection
	{
		Down = 130
	}

	public class View
	{
		private ViewStates visibility;

		public View(Context context)
		{
		}

		/// <summary>The NAME of the layout's @+id/NAME.</summary>
		internal string IdName { get; set; }

		public ViewStates Visibility
		{
			get => visibility;
			set
			{
				if (visibility != value)
				{
					Console.WriteLine($"[view] {IdName} {value}");
				}
				visibility = value;
			}
		}

		public bool RequestFocus(FocusSearchDirection direction) => true;
	}
}

namespace Android.Webkit
{
	public interface IValueCallback
	{
	}

	public class WebSettings
	{
		public bool JavaScriptEnabled { get; set; }
	}

	public class WebViewClient
	{
		public virtual void OnPageStarted(WebView view, string url, Bitmap favicon)
		{
		}

		public virtual void OnPageFinished(WebView view, string url)
		{
		}
	}

	public class WebView : Android.Views.View
	{
		private WebViewClient client = new WebViewClient();

		public WebView(Context context) : base(context)
		{
		}

		public WebSettings Settings { get; } = new WebSettings();

		public void SetWebViewClient(WebViewClient client)
		{
			this.client = client;
		}

		public void LoadUrl(string url)
		{
			Console.WriteLine($"[webview] load {url}");
			Load(url);
		}

		public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl)
		{
			Console.WriteLine($"[webview] load {mimeType}:{Environment.NewLine}{data}");
			Load(baseUrl ?? "about:blank");
		}

		public void EvaluateJavascript(string script, IValueCallback resultCallback)
		{
			Console.WriteLine($"[webview] run {script.Trim()}");
		}

		private void Load(string url)
		{
			var handler = new Handler(Looper.MainLooper);
			handler.Post(() =>
			{
				client.OnPageStarted(this, url, null);
				handler.Post(() => client.OnPageFinished(this, url));
			});
		}
	}
}
