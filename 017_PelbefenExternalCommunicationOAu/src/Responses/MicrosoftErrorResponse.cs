/*
 * Models the token endpoint's JSON error body, of which MicrosoftOAuth reads only error and
 * error_description for its exception messages.
 */
using Newtonsoft.Json;

namespace Pelbefen.ExternalCommunication.OAuth.Responses
{
    internal class MicrosoftErrorResponse
    {
        internal static MicrosoftErrorResponse FromString(string str)
        {
            // The ! only silences nullable warnings, and a null result still reaches the callers'
            // ?. checks.
            return JsonConvert.DeserializeObject<MicrosoftErrorResponse>(str)!;
        }

        public string error { get; set; }
        public string error_description { get; set; }
        public int[] error_codes { get; set; }
        public string timestamp { get; set; }
        public string trace_id { get; set; }
        public string correlation_id { get; set; }
    }
}
