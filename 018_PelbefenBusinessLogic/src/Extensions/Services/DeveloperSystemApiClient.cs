/*
 * CreateDefault builds an HttpClient with fixed default headers and sends nothing itself.
 * GetClients then uses that client to send a relative GET for clients and deserializes the JSON
 * list of accounts. A non-success answer makes GetClients throw HttpRequestException with the
 * status code and body.
 */
using System.Globalization;
using System.Net.Http.Headers;
using System.Text;
using Newtonsoft.Json;

namespace Pelbefen.BusinessLogic.Extensions.Services
{
    /// <summary>
    /// Client of the partner system's client-accounts API: GET {baseUrl}/clients, optionally with
    /// dateFrom/dateTo (yyyy-MM-dd), authorized by the API key (X-API-KEY header) and the API login
    /// and password (basic authentication). Holds one HttpClient for its lifetime.
    /// </summary>
    public class DeveloperSystemApiClient : IDisposable
    {
        private readonly HttpClient client;

        /// <summary>
        /// Private, so instances come only from CreateDefault.
        /// </summary>
        private DeveloperSystemApiClient(HttpClient client)
        {
            this.client = client;
        }

        public static DeveloperSystemApiClient CreateDefault(string baseUrl, string apiKey, string login, string password)
        {
            // The trailing slash is forced so the relative path is appended: a base ending in /v1
            // becomes /v1/ and requests go to /v1/clients, while without it clients would replace
            // the v1 segment.
            var client = new HttpClient { BaseAddress = new Uri(baseUrl.TrimEnd('/') + "/") };
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            // An empty or null key sends no X-API-KEY header.
            if (!string.IsNullOrEmpty(apiKey))
            {
                client.DefaultRequestHeaders.Add("X-API-KEY", apiKey);
            }
            if (!string.IsNullOrEmpty(login))
            {
                // Basic credentials are login:password in UTF-8, then Base64; a null password
                // gives login: with nothing after the colon.
                string credentials = Convert.ToBase64String(Encoding.UTF8.GetBytes($"{login}:{password}"));
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", credentials);
            }

            return new DeveloperSystemApiClient(client);
        }

        /// <summary>
        /// The client accounts, limited to the given date range when one is set.
        /// </summary>
        public async Task<List<DeveloperSystemClient>> GetClients(DateTime? dateFrom, DateTime? dateTo)
        {
            // Each date adds one parameter in invariant yyyy-MM-dd, dropping the time of day; with
            // both set the path is clients?dateFrom=...&dateTo=..., with neither just clients.
            var query = new List<string>();
            if (dateFrom.HasValue)
                query.Add("dateFrom=" + dateFrom.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
            if (dateTo.HasValue)
                query.Add("dateTo=" + dateTo.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
            string url = "clients" + (query.Count > 0 ? "?" + string.Join("&", query) : "");

            using HttpResponseMessage response = await client.GetAsync(url);
            string body = await response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode)
            {
                throw new HttpRequestException($"Client accounts request failed ({(int)response.StatusCode}): {body}");
            }

            // A null result becomes an empty list.
            return JsonConvert.DeserializeObject<List<DeveloperSystemClient>>(body) ?? new List<DeveloperSystemClient>();
        }

        public void Dispose()
        {
            client.Dispose();
        }
    }

    /// <summary>
    /// A client account of the partner system: a person or, with IsCompany = 1, a company.
    /// </summary>
    public class DeveloperSystemClient
    {
        /// <summary>
        /// Every member is nullable, so fields absent from the JSON stay null.
        /// </summary>
        public int? ID_Client { get; set; }
        public int? IsCompany { get; set; }
        public string? Login { get; set; }
        public string? Email { get; set; }
        public string? FirstName { get; set; }
        public string? LastName { get; set; }
        public string? Title { get; set; }
        public string? CompanyTitle { get; set; }
        public string? PhoneNumber { get; set; }
        public string? Pesel { get; set; }
        public string? NIP { get; set; }
        public string? REGON { get; set; }
        public string? KRS { get; set; }
        /// <summary>
        /// The addresses sit one level down, in the Address list of this object.
        /// </summary>
        public DeveloperSystemClientAddresses? AddressToClient { get; set; }
    }

    public class DeveloperSystemClientAddresses
    {
        public List<DeveloperSystemClientAddress>? Address { get; set; }
    }

    public class DeveloperSystemClientAddress
    {
        public string? Street { get; set; }
        public string? House { get; set; }
        public string? Door { get; set; }
        public string? City { get; set; }
        public string? PIN { get; set; }
        public string? Country { get; set; }
    }
}
