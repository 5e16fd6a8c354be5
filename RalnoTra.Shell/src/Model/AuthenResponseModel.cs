/*
 * Identity service reply, read by Newtonsoft.Json from the access_token and refresh_token keys.
 */
using Newtonsoft.Json;

namespace RalnoTra.Shell.Model
{
    public class AuthenResponseModel
    {
        [JsonProperty("access_token")]
        public string AccessToken { get; set; }

        [JsonProperty("refresh_token")]
        public string RefreshToken { get; set; }

    }
}
