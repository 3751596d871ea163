using System.Net.Http.Headers;
using System.Text;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Extensions.Services
{
    /// <summary>
    /// Client of the Syvafen service desk web service: posts ready SOAP envelopes to the configured
    /// address with basic authentication and returns the reply text. Holds one HttpClient for its
    /// lifetime.
    /// </summary>
    public class SyvafenApiClient : IDisposable
    {
        private readonly HttpClient client = new HttpClient();
        private readonly string baseUrl;

        public SyvafenApiClient(string baseUrl, string userName, string password)
        {
            if (string.IsNullOrWhiteSpace(baseUrl))
                throw new InvalidOperationException($"The Syvafen service address ({ConfigurationKey.SyvafenApiBaseURL}) is not configured.");

            this.baseUrl = baseUrl;
            if (!string.IsNullOrEmpty(userName))
            {
                var credentials = Convert.ToBase64String(Encoding.UTF8.GetBytes($"{userName}:{password}"));
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", credentials);
            }
        }

        /// <summary>
        /// A client built from the configuration settings SyvafenApiBaseURL, SyvafenApiUserName and
        /// SyvafenApiUserPassword.
        /// </summary>
        public static async Task<SyvafenApiClient> CreateDefaultAsync(DAOContext context)
        {
            var baseUrl = await context.Configuration.GetValueByKey(ConfigurationKey.SyvafenApiBaseURL, null);
            var userName = await context.Configuration.GetValueByKey(ConfigurationKey.SyvafenApiUserName, null);
            var password = await context.Configuration.GetValueByKey(ConfigurationKey.SyvafenApiUserPassword, null);
            return new SyvafenApiClient(baseUrl, userName, password);
        }

        /// <summary>
        /// Posts the SOAP envelope and returns the reply body; a reply with an error status throws
        /// with the status and body.
        /// </summary>
        public async Task<string> SendAsync(string requestBody)
        {
            using var content = new StringContent(requestBody ?? string.Empty, Encoding.UTF8, "text/xml");
            using var request = new HttpRequestMessage(HttpMethod.Post, baseUrl) { Content = content };
            request.Headers.Add("SOAPAction", "\"\"");

            using HttpResponseMessage response = await client.SendAsync(request);
            string body = await response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode)
            {
                throw new HttpRequestException($"Syvafen service call failed ({(int)response.StatusCode}): {body}");
            }
            return body;
        }

        public void Dispose()
        {
            client.Dispose();
        }
    }
}
