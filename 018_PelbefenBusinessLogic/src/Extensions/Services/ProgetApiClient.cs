using System.Net;
using System.Net.Http.Json;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json;

namespace Pelbefen.BusinessLogic.Extensions.Services
{
    /// <summary>
    /// Holds one HttpClient for its lifetime and disposes it with itself; call Login first, then
    /// pass its token to GetDevices.
    /// </summary>
    public class ProgetApiClient : IDisposable
    {
        private HttpClient client;

        private string username;

        private string password;

        /// <summary>
        /// The base URL must be absolute, otherwise the Uri constructor throws before any request
        /// is made.
        /// </summary>
        public ProgetApiClient(string baseUrl, string username, string password)
        {
            this.client = CreateHttpClient();
            this.client.BaseAddress = new Uri(baseUrl);

            this.username = username;
            this.password = password;
        }

        public async Task<ProgetDataLoginDto> Login()
        {
            //POST /api/mdm/login
            //Payload {username, password }
            //Response { token: JWT_TOKEN }

            var endpoint = $"api/mdm/login";

            var requestData = new
            {
                username = this.username,
                password = this.password,
            };

            // Serialized with System.Text.Json, while the response is read with Newtonsoft.Json,
            // so the DTO attributes apply only to reading.
            HttpResponseMessage response = await this.client.PostAsJsonAsync(endpoint, requestData);

            if (response.IsSuccessStatusCode)
            {
                var responseData = JsonConvert.DeserializeObject<ProgetDataLoginDto>(await response.Content.ReadAsStringAsync());

                return responseData;
            }

            // Any non-success status ends in an exception carrying the raw response body.
            var responseValue = await response.Content?.ReadAsStringAsync();

            throw new Exception("Proget server problem: " + (responseValue ?? "Unknown error"));
        }

        /// <summary>
        /// The limit and offset arguments are sent as query parameters, so the call returns the
        /// requested page of devices.
        /// </summary>
        public async Task<ProgetData> GetDevices(string authorizationToken, int limit = 20, int offset = 0)
        {
            //The request is authenticated via the Authorization Bearer token header, that is returned by login endpoint response.

            this.client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", authorizationToken);

            //  GET /api/mdm/device
            var endpoint = $"api/mdm/device?limit={limit}&offset={offset}";

            // The Bearer header is set on the shared default headers, so every later request on
            // this instance carries the last token given.
            HttpResponseMessage response = await this.client.GetAsync(endpoint);

            if (response.IsSuccessStatusCode)
            {
                var responseData = JsonConvert.DeserializeObject<ProgetData>(await response.Content.ReadAsStringAsync());

                return responseData;
            }

            var responseValue = await response.Content?.ReadAsStringAsync();

            throw new Exception("Proget server problem: " + (responseValue ?? "Unknown error"));
        }

        private static HttpClient CreateHttpClient()
        {
            // Create a HttpClientHandler that validates SSL certificates
            HttpClientHandler httpClientHandler = new HttpClientHandler
            {
                // Set UseDefaultCredentials to true to use the default credentials of the machine
                // This allows the client to authenticate using the current OS user's credentials
                UseDefaultCredentials = true,

                // Set ClientCertificateOptions to Manual so client certificates are supplied by the application
                ClientCertificateOptions = ClientCertificateOption.Manual,

                // Accept only certificates that pass the default validation
                ServerCertificateCustomValidationCallback = (HttpRequestMessage message, X509Certificate2? cert, X509Chain? chain, System.Net.Security.SslPolicyErrors errors) =>
                {
                    // Any chain or name error rejects the connection, the same as default
                    // validation.
                    return errors == System.Net.Security.SslPolicyErrors.None;
                }
            };

            // Create an HttpClient instance using the HttpClientHandler
            HttpClient client = new HttpClient(httpClientHandler);

            return client;
        }

        public void Dispose()
        {
            this.client.Dispose();
        }
    }
}
