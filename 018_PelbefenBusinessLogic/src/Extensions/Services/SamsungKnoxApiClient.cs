/*
 * Talks to a device-management service using OAuth client credentials. GetAuthorizationToken posts
 * the client id and secret as a form and returns the parsed token response; GetDevices sends an
 * access token as a Bearer header and posts a form asking for activated devices. Callers must
 * fetch the token first and pass its access_token into GetDevices. URLs are built by appending
 * paths to the stored base URL rather than through BaseAddress, the nested classes mirror the JSON
 * shapes, and the instance owns its HttpClient.
 */
using System.Net;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json;

namespace Pelbefen.BusinessLogic.Extensions.Services
{
    public class SamsungKnoxApiClient : IDisposable
    {
        private HttpClient client;

        private string baseUrl;

        private string clientId;

        private string clientSecret;

        /// <summary>
        /// Only stores settings; no request is sent until a method is called.
        /// </summary>
        public SamsungKnoxApiClient(string baseUrl, string clientId, string clientSecret)
        {
            this.client = CreateHttpClient();

            this.baseUrl = baseUrl;
            this.clientId = clientId;
            this.clientSecret = clientSecret;
        }

        public async Task<SamsungAuthorizationToken> GetAuthorizationToken()
        {
            // Prepare the form data
            var formContent = new FormUrlEncodedContent(
            [
                new ("client_id", this.clientId),
                new ("client_secret", this.clientSecret),
                new ("grant_type", "client_credentials")
            ]);

            // Sets the Content-Type header media type explicitly;
            // FormUrlEncodedContent already sets the media type.
            formContent.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");

            // Plain concatenation: a base of X yields X/oauth/token, so the stored base URL is
            // used exactly as given.
            string endpoint = $"{this.baseUrl}/oauth/token";

            // Send a POST request to the token endpoint
            HttpResponseMessage response = await client.PostAsync(endpoint, formContent);

            // Only 200 is treated as success; other statuses throw with the body text.
            if (response.StatusCode == HttpStatusCode.OK)
            {
                var responseData = JsonConvert.DeserializeObject<SamsungAuthorizationToken>(await response.Content.ReadAsStringAsync());

                return responseData;
            }

            var responseValue = await response.Content?.ReadAsStringAsync();

            throw new Exception("Samsung server problem: " + (responseValue ?? "Unknown error"));
        }

        public async Task<List<SamsungKnox_Device_Data>> GetDevices(string authorizationToken)
        {
            // The header is set on the client's default headers, so it stays on this instance and
            // is sent with later requests too, including a later token request.
            this.client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", authorizationToken);

            // The filter travels as form fields in the POST body, not as a query string.
            var formContent = new FormUrlEncodedContent(
            [
                new ("deviceStatus", "A"), //Only retrieves Device.deviceStatus "A" - Activated Devices.
            ]);

            formContent.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");

            // Same concatenation as the token endpoint: X/oapi/device/selectDeviceList.
            var endpoint = $"{this.baseUrl}/oapi/device/selectDeviceList";

            HttpResponseMessage response = await this.client.PostAsync(endpoint, formContent);

            if (response.StatusCode == HttpStatusCode.OK)
            {
                var result = JsonConvert.DeserializeObject<SamsungKnox_SelectDeviceList_Result>(await response.Content.ReadAsStringAsync());

                // Only the device list is returned; the envelope's total, resultCode and
                // resultMessage are not read here.
                return result.resultValue.deviceList;
            }

            var responseValue = await response.Content?.ReadAsStringAsync();

            throw new Exception("Samsung server problem: " + (responseValue ?? "Unknown error"));
        }

        /// <summary>
        /// No BaseAddress is set, because each method passes an absolute URL built from the stored
        /// base.
        /// </summary>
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
                    // Accepts the server certificate only when the platform found no policy
                    // errors.
                    return errors == System.Net.Security.SslPolicyErrors.None;
                }
            };

            // Create an HttpClient instance using the HttpClientHandler
            HttpClient client = new HttpClient(httpClientHandler);

            // Asks for HTTP/2; the default version policy lets the request fall back to a lower
            // version.
            client.DefaultRequestVersion = new Version(2, 0);

            return client;
        }

        /// <summary>
        /// Token response shape; the property names equal the JSON keys, so Newtonsoft binds them
        /// without attributes.
        /// </summary>
        public class SamsungAuthorizationToken
        {
            public string access_token { get; set; }

            public string token_type { get; set; }

            /// <summary>
            /// Lifetime in seconds, as OAuth token responses define it; nothing here tracks expiry,
            /// so the caller decides when to fetch a new token.
            /// </summary>
            public int expires_in { get; set; }

            public string scope { get; set; }
        }

        /// <summary>
        /// One device entry from the list response; every field is kept as a string except the tag
        /// list.
        /// </summary>
        public class SamsungKnox_Device_Data
        {
            public string buildNumber { get; set; }
            public string depId { get; set; }
            public string deviceId { get; set; }
            public string deviceKind { get; set; }
            public string deviceModel { get; set; }
            public string deviceModelKind { get; set; }
            public string deviceStatus { get; set; }
            /// <summary>
            /// Each tag carries its own tenantId and mappedId alongside its value.
            /// </summary>
            public List<SamsungKnox_Device_Data_Tag> deviceTags { get; set; }
            public string deviceVersionName { get; set; }
            public string empNo { get; set; }
            public string enrolledType { get; set; }
            public string googleDeviceId { get; set; }
            public string imei { get; set; }
            public string isRooting { get; set; }
            public string knoxId { get; set; }
            public string macAddress { get; set; }
            public string managementType { get; set; }
            public string mobileId { get; set; }
            public string ownerShip { get; set; }
            public string phone { get; set; }
            public string platform { get; set; }
            public string serialNumber { get; set; }
            public string sharedDeviceType { get; set; }
            public string stageDeviceId { get; set; }
            public string tenantId { get; set; }
            public string userId { get; set; }
            public string userName { get; set; }
        }

        public class SamsungKnox_Device_Data_Tag
        {
            public string domain { get; set; }
            public string mappedId { get; set; }
            public string tagValue { get; set; }
            public string tenantId { get; set; }
        }

        /// <summary>
        /// Outer envelope: the device list sits under resultValue, which GetDevices dereferences
        /// directly.
        /// </summary>
        public class SamsungKnox_SelectDeviceList_Result
        {
            public SamsungKnox_SelectDeviceList_Result_Data resultValue { get; set; }
        }

        public class SamsungKnox_SelectDeviceList_Result_Data
        {
            public int total { get; set; }
            public List<SamsungKnox_Device_Data> deviceList { get; set; }
            public int resultCode { get; set; }
            public string resultMessage { get; set; }
        }

        public void Dispose()
        {
            // Disposing the client also disposes its handler, because the HttpClient was built
            // with the one-argument handler constructor, which takes ownership of it.
            this.client.Dispose();
        }
    }
}
