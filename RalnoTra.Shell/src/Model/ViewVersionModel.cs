/*
 * Pairs a view version with a minimum shell version, both as strings, bound to JSON keys of the
 * same names.
 */
using Newtonsoft.Json;

namespace RalnoTra.Shell.Model
{
    public class ViewVersionModel
    {
        [JsonProperty("ViewVersion")]
        public string ViewVersion { get; set; }

        [JsonProperty("MinimumShellVersion")]
        public string MinimumShellVersion { get; set; }
    }
}
