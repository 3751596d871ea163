/*
 * Calls the service account endpoints through a caller-supplied HttpClient whose base address is
 * checked for HTTPS when the client is constructed. Register and login share one private JSON POST
 * helper that wraps results in ApiResponse with the injected mapper. Fetching the cryptography key
 * instead needs a bearer token, typically obtained from login, and throws on failure rather than
 * returning a wrapped response.
 */
using System.Net.Http.Headers;
using System.Net.Http.Json;
using AutoMapper;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Core.Session;

namespace Pelbefen.Web.ApiClient
{
    /// <summary>
    /// Calls the service account endpoints and wraps the results in <see cref="ApiResponse{T}"/>.
    /// The supplied <see cref="HttpClient"/> must use HTTPS.
    /// </summary>
    public sealed class ServiceAccountClient
    {
        private const string Route = "api/core/service-accounts";

        private readonly HttpClient httpClient;
        private readonly IMapper mapper;

        public ServiceAccountClient(HttpClient httpClient, IMapper mapper)
        {
            if (httpClient.BaseAddress?.Scheme != Uri.UriSchemeHttps)
            {
                throw new InvalidOperationException("Service account communication requires HTTPS.");
            }

            this.httpClient = httpClient;
            this.mapper = mapper;
        }

        public Task<ApiResponse<ServiceAccountDto>> RegisterAsync(RegisterServiceAccountDto request, CancellationToken cancellationToken) =>
            this.PostAsync<ServiceAccountDto>($"{Route}/register", request, cancellationToken);

        public Task<ApiResponse<ServiceAccountSessionDto>> LoginAsync(ServiceAccountLoginDto request, CancellationToken cancellationToken) =>
            this.PostAsync<ServiceAccountSessionDto>($"{Route}/login", request, cancellationToken);

        public async Task<string> GetCryptographyKeyAsync(string token, CancellationToken cancellationToken)
        {
            using var request = new HttpRequestMessage(HttpMethod.Get, $"{Route}/cryptography-key");
            // The token is set on this request message only, so the shared HttpClient's default
            // headers are not changed.
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            using var response = await this.httpClient.SendAsync(request, cancellationToken);
            // A non-success status throws here instead of being returned to the caller.
            response.EnsureSuccessStatusCode();
            // The body is read as a JSON string, and a JSON null becomes an
            // InvalidOperationException.
            return await response.Content.ReadFromJsonAsync<string>(cancellationToken)
                ?? throw new InvalidOperationException("The server did not return an encryption key.");
        }

        private async Task<ApiResponse<T>> PostAsync<T>(string route, object? value, CancellationToken cancellationToken)
        {
            // The response is disposed when the method returns, after ApiResponse has been built
            // from it.
            using var response = await this.httpClient.PostAsJsonAsync(route, value, cancellationToken);
            // The body is deserialized only on success; on any other status, content is default
            // and the caller reads the outcome from ApiResponse.
            T? content = response.IsSuccessStatusCode ? await response.Content.ReadFromJsonAsync<T>(cancellationToken) : default;
            return new ApiResponse<T>(response, content, this.mapper);
        }
    }
}
