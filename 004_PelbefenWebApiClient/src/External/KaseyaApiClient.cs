/*
 * Calls a Kaseya REST API rooted at BaseUrl. TryAuthenticate exchanges a user name and password
 * for a token. Callers then pass that token to GetCustomFieldsAsync, which reads through
 * TryGetDataAsync. Each call creates and disposes its own HttpClient, so no headers or state carry
 * over between calls.
 */
using System.Net.Http.Json;
using Microsoft.Net.Http.Headers;
using Newtonsoft.Json;
using System.Text;
using Pelbefen.Utilities;

namespace Pelbefen.Web.ApiClient.External
{
    public class KaseyaApiClient
    {
        public KaseyaApiClient(Uri baseUrl)
        {
            BaseUrl = baseUrl;
        }

        public Uri BaseUrl { get; }
        public async Task<KaseyaBaseResponse<KaseyaCustomFieldDto>> GetCustomFieldsAsync(string token)
        {
            using HttpClient client = new();
            client.DefaultRequestHeaders.Add(HeaderNames.Authorization, "Bearer " + token);
            // Fetches only the default first page of up to 100 records.
            return await TryGetDataAsync<KaseyaCustomFieldDto>(client, BaseUrl.Append("assetmgmt/assets/customfields").ToString());
        }

        public async Task<KaseyaBaseResponse<TDto>> TryGetDataAsync<TDto>(HttpClient client, string uri, int skip = 0,
            int top = 100) where TDto : class
        {
            // Paging is appended after "?", so uri must not already carry a query string. With
            // skip 0 and top 100, this adds "?$skip=0&$top=100".
            HttpResponseMessage httpResponse = await client.GetAsync(uri + $"?$skip={skip}&$top={top}");
            httpResponse.EnsureSuccessStatusCode();
            string rawContent = await httpResponse.Content.ReadAsStringAsync();
            try
            {
                return JsonConvert.DeserializeObject<KaseyaBaseResponse<TDto>>(rawContent);
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        public async Task<string> TryAuthenticate(string authUri, string username, string password)
        {
            using HttpClient authClient = new();
            try
            {
                var basicAuthHeaderValue = Convert.ToBase64String(Encoding.UTF8.GetBytes($"{username}:{password}"));
                authClient.DefaultRequestHeaders.Add(HeaderNames.Authorization, $"Basic {basicAuthHeaderValue}");
                // Get the response
                HttpResponseMessage httpResponse = await authClient.GetAsync(authUri);
                httpResponse.EnsureSuccessStatusCode();
                return JsonConvert.DeserializeObject<KaseyaAuthResponseDto>(await httpResponse.Content.ReadAsStringAsync()).Result.Token;
            }
            catch (Exception)
            {
                // Any failure yields null instead of an exception, including a non-success status
                // or a reply without Result, so callers must check for null.
                return null;
            }

        }
    }
}
