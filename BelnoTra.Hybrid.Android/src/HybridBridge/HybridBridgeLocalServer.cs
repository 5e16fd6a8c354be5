/*
 * Runs a loopback HTTP server that lets page scripts call registered ClassBridge methods and load
 * local files. Add registers bridges by name. BridgeScript turns them into synchronous
 * XMLHttpRequest wrappers aimed at Url, so it must be built after StartServer has picked the port
 * and after every Add. Each request is answered on its own task: POST goes to
 * ClassBridge.TryInvoke, other methods read files, a miss gives 404 and an exception gives 500.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Android.Util;
using BelnoTra.Hybrid.Bridge;
using Newtonsoft.Json;

namespace BelnoTra.Hybrid.HybridBridge
{
	/// <summary>
	/// The local HTTP server through which the page's scripts call the registered classes:
	/// POST /Class/Method with a JSON array of arguments answers the method's result as JSON;
	/// GET /path answers the file under BASE_FILE_PATH.
	/// </summary>
	public abstract class HybridBridgeLocalServer
	{
		/// <summary>
		/// Root folder for GET requests. Null is treated as empty, so paths then resolve against
		/// the current directory.
		/// </summary>
		public static string BASE_FILE_PATH;

		/// <summary>
		/// Content types by file extension; any other extension is served as
		/// application/octet-stream. Lookup is case-sensitive, so .HTML also gets the fallback.
		/// </summary>
		private static readonly Dictionary<string, string> ContentTypes = new Dictionary<string, string>()
		{
			{ ".html", "text/html" }, { ".js", "text/javascript" }, { ".css", "text/css" }, { ".json", "application/json" }, { ".svg", "image/svg+xml" }
		};

		/// <summary>
		/// Bridges keyed by their Name; adding a bridge whose name is already present replaces the
		/// earlier one.
		/// </summary>
		private readonly Dictionary<string, ClassBridge> classBridges = new Dictionary<string, ClassBridge>();
		private HttpListener listener;

		public string Url { get; private set; }

		public void Add(ClassBridge classBridge)
		{
			classBridges[classBridge.Name] = classBridge;
		}

		/// <summary>Defines window.Class.Method(...) for each registered class, calling this server and returning the parsed result.</summary>
		public string BridgeScript => "(function(u,c){Object.keys(c).forEach(function(k){window[k]={};c[k].forEach(function(m){"
			+ "window[k][m]=function(){var x=new XMLHttpRequest();x.open('POST',u+k+'/'+m,false);"
			+ "x.send(JSON.stringify([].slice.call(arguments)));return JSON.parse(x.responseText);};});});})"
			+ $"('{Url}',{JsonConvert.SerializeObject(classBridges.ToDictionary(c => c.Key, c => c.Value.MethodNames))});";

		/// <summary>Starts listening on 127.0.0.1 at a free port; does nothing while already running.</summary>
		public void StartServer()
		{
			if (listener != null)
			{
				return;
			}
			// Binding port 0 lets the OS choose a free port, which is read back before the probe
			// is released for HttpListener.
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			var port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			Url = $"http://127.0.0.1:{port}/";
			listener = new HttpListener();
			listener.Prefixes.Add(Url);
			listener.Start();
			Log.Info("HybridBridge", "Bridge server listening on " + Url);
			// The loop holds its own reference, because StopServer clears the field.
			var running = listener;
			Task.Run(() => Listen(running));
		}

		public void StopServer()
		{
			// Closing makes the pending GetContextAsync throw, which ends Listen.
			listener?.Close();
			listener = null;
		}

		public abstract void OpenUrl(string url);

		public abstract void OpenHtml(string html);

		public abstract void ExecuteJavascript(string script);

		private async Task Listen(HttpListener running)
		{
			while (running.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = await running.GetContextAsync();
				}
				catch (Exception)
				{
					// A failed accept, as after Close, ends the loop.
					return;
				}
				// Each request is answered on its own task, so a slow bridge call does not hold up
				// the next accept.
				_ = Task.Run(() => Answer(context));
			}
		}

		private void Answer(HttpListenerContext context)
		{
			var request = context.Request;
			var response = context.Response;
			response.AddHeader("Access-Control-Allow-Origin", "*");
			byte[] body = null;
			try
			{
				// For example, /MyClass/DoIt becomes MyClass/DoIt and splits into class name and
				// method name.
				var path = Uri.UnescapeDataString(request.Url.AbsolutePath).Trim('/');
				var parts = path.Split('/');
				if (request.HttpMethod == "POST")
				{
					// Only a two-part path naming a known class and method is answered; anything
					// else leaves body null and gives 404. The request body is the JSON argument
					// array.
					if (parts.Length == 2 && classBridges.TryGetValue(parts[0], out var classBridge)
						&& classBridge.TryInvoke(parts[1], new StreamReader(request.InputStream).ReadToEnd(), out var result))
					{
						response.ContentType = "application/json";
						body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(result));
					}
				}
				else
				{
					// GET paths are relative to BASE_FILE_PATH; for example, /index.html reads
					// index.html under it.
					var file = Path.Combine(BASE_FILE_PATH ?? "", path);
					if (File.Exists(file))
					{
						response.ContentType = ContentTypes.TryGetValue(Path.GetExtension(file), out var type) ? type : "application/octet-stream";
						body = File.ReadAllBytes(file);
					}
				}
				// A method that returns null still serializes to the text null, so only a missing
				// method or a missing file gives 404.
				response.StatusCode = body == null ? 404 : 200;
			}
			catch (Exception ex)
			{
				// Errors while invoking a method or reading a file answer 500, with the innermost
				// exception's message as the body.
				response.StatusCode = 500;
				body = Encoding.UTF8.GetBytes(ex.GetBaseException().Message);
			}
			if (body != null)
			{
				response.OutputStream.Write(body, 0, body.Length);
			}
			// Close sends the response and releases the connection.
			response.Close();
		}
	}
}
