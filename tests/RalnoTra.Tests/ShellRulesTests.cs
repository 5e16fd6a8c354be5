/*
 * Checks static shell rules without launching the app: page-script generation and escaping, the
 * offline page and the per-environment URLs, and error-message extraction. Tests that change the
 * shared static EnvironmentName restore it to production in finally, because other tests and
 * RunningApp expect that value.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using RalnoTra.Shell;
using RalnoTra.Shell.Model;
using Refit;
using Xunit;

namespace RalnoTra.Tests
{
	public class ShellRulesTests
	{
		[Fact]
		public void GenerateScriptCallsThePageFunctionWithQuotedParametersOrLogsWhenInvalid()
		{
			var communicationObject = new CommunicationObject { ShellName = "nfcScanComponentReference", FunctionName = "onNdefMessageReceived" };

			// With no parameters, the page function is called with empty parentheses.
			Assert.Contains("window.nfcScanComponentReference.onNdefMessageReceived();", communicationObject.GenerateScript());
			// Every parameter is quoted, the number 2 included, and the parameters are joined with
			// commas.
			Assert.Contains("window.nfcScanComponentReference.onNdefMessageReceived('A1','2');", communicationObject.GenerateScript("A1", 2));
			Assert.Contains("onNdefMessageReceived('C:\\\\jobs\\\\O\\u0027Brien.pdf');", communicationObject.GenerateScript(@"C:\jobs\O'Brien.pdf"));
			// Without a FunctionName, no page call is built and the script only logs.
			Assert.Equal("console.log('Invalid communication object')", new CommunicationObject { ShellName = "x" }.GenerateScript());
		}

		/// <summary>
		/// Each row pairs an environment's worker URL with a language's button text. Danish expects
		/// the same 'Prøv igjen' as Norwegian.
		/// </summary>
		[Theory]
		[InlineData("production", "no", "https://worker.example", "Prøv igjen")]
		[InlineData("sandbox", "en", "https://worker-sandbox.example", "Try again")]
		[InlineData("test", "sv", "https://worker-test.example", "Försök igjen")]
		[InlineData("beta", "da", "https://worker-beta.example", "Prøv igjen")]
		[InlineData("dev", "es", "http://localhost:4202", "Intente de nuevo")]
		public void OfflinePageLinksTheEnvironmentsWorkerInTheLanguage(string environment, string language, string workerUrl, string tryAgain)
		{
			EnvironmentVariables.EnvironmentName = environment;
			try
			{
				var html = ShellHelper.GetOfflineHtmlPage(language);

				Assert.Contains($"var workerUrl = '{workerUrl}'", html);
				Assert.Contains($">{tryAgain}</button>", html);
			}
			finally
			{
				// Restores the default even when an assertion fails, so the next test sees
				// production.
				EnvironmentVariables.EnvironmentName = "production";
			}
		}

		/// <summary>
		/// 'Production' with a capital still gets the production URLs, so the name is matched
		/// regardless of case. 'unknown' gets the same local URLs as dev.
		/// </summary>
		[Theory]
		[InlineData("Production", "https://portal.example", "https://api.example", "https://identity.example")]
		[InlineData("sandbox", "https://portal-sandbox.example", "https://api-sandbox.example", "https://identity-sandbox.example")]
		[InlineData("test", "https://portal-test.example", "https://api-test.example", "https://identity-test.example")]
		[InlineData("beta", "https://portal-beta.example", "https://api-beta.example", "https://identity-beta.example")]
		[InlineData("dev", "http://localhost:4202", "http://localhost/api-worker-local", "http://localhost/identity-local")]
		[InlineData("unknown", "http://localhost:4202", "http://localhost/api-worker-local", "http://localhost/identity-local")]
		public void UrlsFollowTheEnvironment(string environment, string webPageUrl, string serviceUrl, string authenServiceUrl)
		{
			EnvironmentVariables.EnvironmentName = environment;
			try
			{
				Assert.Equal(webPageUrl, ShellHelper.GetWebPageUrl());
				Assert.Equal(serviceUrl, ShellHelper.GetServiceUrl());
				Assert.Equal(authenServiceUrl, ShellHelper.GetAuthenServiceUrl());
			}
			finally
			{
				EnvironmentVariables.EnvironmentName = "production";
			}
		}

		[Fact]
		public async Task ErrorMessageIsTheServersContentElseTheInnerException()
		{
			// ApiException.Create builds real Refit exceptions, one with a response body and one
			// without.
			var request = new HttpRequestMessage(HttpMethod.Get, "https://api.example/jobs");
			var withContent = await ApiException.Create(request, HttpMethod.Get,
				new HttpResponseMessage(HttpStatusCode.BadRequest) { Content = new StringContent("Unknown job") }, new RefitSettings());
			var withoutContent = await ApiException.Create(request, HttpMethod.Get, new HttpResponseMessage(HttpStatusCode.NotFound), new RefitSettings());

			// A Refit error with content reports 'Server error: ' followed by the body. Without a
			// body, the exception's own message follows the prefix.
			Assert.Equal("Server error: Unknown job", ShellHelper.ExtractErrorMessage(withContent));
			Assert.Equal("Server error: " + withoutContent.Message, ShellHelper.ExtractErrorMessage(withoutContent));
			// Other exceptions report the inner exception's message when there is one, and their
			// own message otherwise.
			Assert.Equal("inner", ShellHelper.ExtractErrorMessage(new Exception("outer", new Exception("inner"))));
			Assert.Equal("plain", ShellHelper.ExtractErrorMessage(new Exception("plain")));
		}
	}
}
