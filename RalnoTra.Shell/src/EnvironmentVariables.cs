/*
 * Holds the web page, service and identity addresses for each deployment environment, plus a
 * changeable environment name. ShellHelper switches on that name to pick which set of addresses to
 * return.
 */
namespace RalnoTra.Shell
{
    public class EnvironmentVariables
    {
        public const string BetaWebPageUrl = "https://portal-beta.example";
        public const string BetaServiceUrl = "https://api-beta.example";
        public const string BetaAuthenServiceUrl = "https://identity-beta.example";


        public const string DeepLinkDomain = "api.example";

        public const string DevServiceDomainAddress = "localhost";
        /// <summary>
        /// The dev addresses are computed on each read from DevServiceDomainAddress, so changing
        /// that one constant moves all three dev endpoints.
        /// </summary>
        public static string DevWebPageUrl => $"http://{DevServiceDomainAddress}:4202";
        public static string DevServiceUrl => $"http://{DevServiceDomainAddress}/api-worker-local";
        public static string DevAuthenServiceUrl => $"http://{DevServiceDomainAddress}/identity-local";

        public const string ProdWebPageUrl = "https://portal.example";
        public const string ProdServiceUrl = "https://api.example";
        public const string ProdAuthenServiceUrl = "https://identity.example";

        public const string SandboxWebPageUrl = "https://portal-sandbox.example";
        public const string SandboxServiceUrl = "https://api-sandbox.example";
        public const string SandboxAuthenServiceUrl = "https://identity-sandbox.example";

        public const string TestWebPageUrl = "https://portal-test.example";
        public const string TestServiceUrl = "https://api-test.example";
        public const string TestAuthenServiceUrl = "https://identity-test.example";


        /// <summary>
        /// Defaults to "production". ShellStartup.RunViewEngine overwrites it from app settings,
        /// and ShellHelper also uses it as the key prefix for the stored version strings.
        /// </summary>
        public static string EnvironmentName = "production";
    }

}
