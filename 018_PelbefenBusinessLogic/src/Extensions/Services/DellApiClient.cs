/*
 * GetAuthorizationToken fetches an OAuth 2 client-credentials token, and its access_token is then
 * passed to GetAssets, which reads the entitlements of a list of service tags. Both calls read the
 * body before checking the status, so a failure throws HttpRequestException carrying the status
 * code and the body text. The caller keeps the token; this class stores none and retries nothing.
 */
using System.Net.Http.Headers;
using Newtonsoft.Json;

namespace Pelbefen.BusinessLogic.Extensions.Services
{
    /// <summary>
    /// Client of Dell's warranty (asset entitlement) API: an OAuth 2 client-credentials token, then
    /// the entitlements of up to 100 service tags per call. Holds one HttpClient for its lifetime.
    /// </summary>
    public class DellApiClient : IDisposable
    {
        private const string TokenUrl = "https://apigtwb2c.us.dell.com/auth/oauth/v2/token";
        private const string AssetEntitlementsUrl = "https://apigtwb2c.us.dell.com/PROD/sbil/eapi/v5/asset-entitlements";

        /// <summary>
        /// Created with the instance and released only by Dispose, so one client serves every call.
        /// </summary>
        private readonly HttpClient client = new HttpClient();
        private readonly string clientId;
        private readonly string clientSecret;

        public DellApiClient(string clientId, string clientSecret)
        {
            this.clientId = clientId;
            this.clientSecret = clientSecret;
        }

        public async Task<DellAuthorizationToken> GetAuthorizationToken()
        {
            // Form fields of the client-credentials grant; the id and secret come from the
            // constructor.
            using var content = new FormUrlEncodedContent(new Dictionary<string, string>
            {
                ["client_id"] = clientId,
                ["client_secret"] = clientSecret,
                ["grant_type"] = "client_credentials"
            });

            using HttpResponseMessage response = await client.PostAsync(TokenUrl, content);
            string body = await response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode)
            {
                throw new HttpRequestException($"Dell API authorization failed ({(int)response.StatusCode}): {body}");
            }

            // A body that deserializes to null throws instead of returning null.
            return JsonConvert.DeserializeObject<DellAuthorizationToken>(body)
                ?? throw new HttpRequestException("Dell API authorization returned no token.");
        }

        /// <summary>
        /// Entitlements of the given service tags (Dell accepts at most 100 per call).
        /// </summary>
        public async Task<List<DellAsset>> GetAssets(List<string> serviceTags, string accessToken)
        {
            // Tags are joined with commas and the whole string is escaped, so the commas are sent
            // as %2C; e.g. AB1 and CD2 give servicetags=AB1%2CCD2, and an empty list gives an
            // empty servicetags value.
            string url = $"{AssetEntitlementsUrl}?servicetags={Uri.EscapeDataString(string.Join(",", serviceTags))}";
            using var request = new HttpRequestMessage(HttpMethod.Get, url);
            // The bearer token is set on this request only, not on the shared client.
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);

            using HttpResponseMessage response = await client.SendAsync(request);
            string body = await response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode)
            {
                throw new HttpRequestException($"Dell API asset entitlements request failed ({(int)response.StatusCode}): {body}");
            }

            // A null result becomes an empty list.
            return JsonConvert.DeserializeObject<List<DellAsset>>(body) ?? new List<DellAsset>();
        }

        public void Dispose()
        {
            client.Dispose();
        }
    }

    /// <summary>
    /// OAuth 2 token answer of the Dell API.
    /// </summary>
    public class DellAuthorizationToken
    {
        public string access_token { get; set; }
        public string token_type { get; set; }
        /// <summary>
        /// Token lifetime in seconds, as OAuth 2 defines it.
        /// </summary>
        public int expires_in { get; set; }
    }

    /// <summary>
    /// One service tag with its warranty entitlements.
    /// </summary>
    public class DellAsset
    {
        public string serviceTag { get; set; }
        public List<DellEntitlement> entitlements { get; set; }
    }

    public class DellEntitlement
    {
        /// <summary>
        /// Nullable, so an entitlement without a date deserializes to null.
        /// </summary>
        public DateTime? startDate { get; set; }
        public DateTime? endDate { get; set; }
    }
}
