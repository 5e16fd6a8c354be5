using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using AndroidHost;
using BelnoTra.Hybrid.Enums;
using Newtonsoft.Json.Linq;
using RalnoTra.Shell;
using Xunit;

// The app's state is static, as on a device: one app at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RalnoTra.Tests
{
	/// <summary>The app as the host launches it, on its own device data folder, and what it printed since.</summary>
	public sealed class RunningApp : IDisposable
	{
		private static readonly StringBuilder Printed = new StringBuilder();
		private static readonly TextWriter Writer = TextWriter.Synchronized(new StringWriter(Printed));
		private static readonly HttpClient Http = new HttpClient();
		private readonly int start;

		static RunningApp()
		{
			Console.SetOut(Writer);
		}

		public RunningApp(string dataFolder = null, params string[] args)
		{
			DataFolder = dataFolder ?? Directory.CreateTempSubdirectory().FullName;
			Environment.SetEnvironmentVariable("DEVICE_DATA", DataFolder);
			// What a new process would start with; the app here runs in this one.
			EnvironmentVariables.EnvironmentName = "production";
			Constants.LOCAL_DATA_PATH = "";
			lock (Writer)
			{
				start = Printed.Length;
			}
			Host = new Host(args);
		}

		public string DataFolder { get; }

		public Host Host { get; }

		public string Output
		{
			get
			{
				lock (Writer)
				{
					return Printed.ToString(start, Printed.Length - start);
				}
			}
		}

		/// <summary>Calls LocalDeviceService over the bridge and answers its result.</summary>
		public JObject Call(string method, string arguments = "[]")
		{
			var response = Post("LocalDeviceService/" + method, arguments);
			Assert.Equal(HttpStatusCode.OK, response.StatusCode);
			return JObject.Parse(response.Content.ReadAsStringAsync().Result);
		}

		public HttpResponseMessage Post(string path, string body)
		{
			return Http.PostAsync(ShellHelper.CurrentHybridBridgeServer.Url + path, new StringContent(body)).Result;
		}

		public HttpResponseMessage Get(string path)
		{
			return Http.GetAsync(ShellHelper.CurrentHybridBridgeServer.Url + path).Result;
		}

		public void WaitFor(string text)
		{
			for (var i = 0; i < 200 && !Output.Contains(text); i++)
			{
				Thread.Sleep(25);
			}
			Assert.Contains(text, Output);
		}

		public void Dispose()
		{
			Host.Command("quit");
			Host.WaitForExit();
		}
	}
}
