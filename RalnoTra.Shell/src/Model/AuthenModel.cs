/*
 * Request body for the identity service, serialized by Newtonsoft.Json under snake_case names. It
 * carries the fields for both username/password requests and refresh-token requests.
 */
using Newtonsoft.Json;

namespace RalnoTra.Shell.Model
{
    public class AuthenModel
    {
        [JsonProperty("username")]
        public string Username { get; set; }

        [JsonProperty("password")]
        public string Password { get; set; }

        [JsonProperty("refresh_token")]
        public string RefreshToken { get; set; }

        [JsonProperty("client_id")]
        public string ClientId { get; set; }

        [JsonProperty("grant_type")]
        public string GrantType { get; set; }

        [JsonProperty("request_company_id")]
        public string RequestCompanyId { get; set; }
    }
}
