/*
 * Sends session requests to fixed api/core/sessions routes. The Authenticate methods post a
 * credential DTO to a sessions action chosen by the kind of login and return the server's
 * authentication result. The GetDefault methods fetch a provider authorization URL for one tenant.
 * The class holds no state besides the WebApiClient passed in, so any base address or headers the
 * requests use come from that client.
 */
namespace Pelbefen.Web.ApiClient
{
    using Flurl;
    using Pelbefen.Web.ApiClient.Client;
    using Pelbefen.Web.DTO.Core.Session;
    using System;
    using System.Threading.Tasks;

    /// <summary>
    /// Provides API methods for managing user sessions and authentication.
    /// </summary>
    /// <remarks>Use this class to authenticate users, create anonymous sessions, or retrieve authentication
    /// URLs for identity providers. All methods return asynchronous operations suitable for use with
    /// await. This class is typically used by client applications to establish and manage authenticated sessions with
    /// the backend API.</remarks>
    public class SessionClient
    {
        /// <summary>
        /// Set once in the constructor and shared by every call below.
        /// </summary>
        private WebApiClient apiClient;
        public SessionClient(WebApiClient apiClient)
        {
            this.apiClient = apiClient;
        }

        /// <summary>
        /// Takes the same UserNamePasswordDto as AuthenticateAsync but posts it to a separate SSO
        /// action.
        /// </summary>
        public Task<ApiResponse<AuthenticationResultDto>> AuthenticateSSOAsync(UserNamePasswordDto namePassword) => this.apiClient.PostAsync<AuthenticationResultDto>("api/core/sessions/CreateSSOSession", namePassword);
        public Task<ApiResponse<AuthenticationResultDto>> AuthenticateWithPelbefenAgentTokenAsync(PelbefenAgentTokenDto pelbefenAgentToken) => this.apiClient.PostAsync<AuthenticationResultDto>("api/core/sessions/CreateSessionWithPelbefenAgentToken", pelbefenAgentToken);
        public Task<ApiResponse<AuthenticationResultDto>> AuthenticateWithAuthorizationCodeAsync(PelbefenAuthorizationCodeDto authCode) => this.apiClient.PostAsync<AuthenticationResultDto>("api/core/sessions/CreateSessionWithAuthorizationCode", authCode);
        public Task<ApiResponse<AuthenticationResultDto>> AuthenticateWithSamlResponseAsync(SamlResponseDto response) => this.apiClient.PostAsync<AuthenticationResultDto>("api/core/sessions/CreateSessionWithSamlResponse", response);
        public Task<ApiResponse<AuthenticationResultDto>> AuthenticateWithOpenIdConnectAuthorizationCodeAsync(OpenIdConnectAuthorizationCodeDto authCode) => this.apiClient.PostAsync<AuthenticationResultDto>("api/core/sessions/CreateSessionWithOpenIdConnectAuthorizationCode", authCode);
        /// <summary>
        /// A plain user name and password login posts to the root sessions route itself, with no
        /// action segment.
        /// </summary>
        public Task<ApiResponse<AuthenticationResultDto>> AuthenticateAsync(UserNamePasswordDto namePassword) => this.apiClient.PostAsync<AuthenticationResultDto>("api/core/sessions", namePassword);
        public Task<ApiResponse<AuthenticationResultDto>> AuthenticateAgentAsync(AgentPasswordAuthenticationDto authentication) => this.apiClient.PostAsync<AuthenticationResultDto>("api/core/sessions/CreateAgentSession", authentication);
        /// <summary>
        /// Puts a caller-supplied base in front of the path: for cutomBaseAddress X, the string
        /// sent is X + "/api/core/sessions". X should therefore have no trailing slash, or the path
        /// gets a double slash.
        /// </summary>
        public Task<ApiResponse<AuthenticationResultDto>> AuthenticateAsync(string cutomBaseAddress, UserNamePasswordDto namePassword) => this.apiClient.PostAsync<AuthenticationResultDto>($"{cutomBaseAddress}{"/api/core/sessions"}", namePassword);
        /// <summary>
        /// Posts a null body and sends the tenant only as a query parameter, giving
        /// tenantId=&lt;guid&gt; on the createAnonymous action.
        /// </summary>
        public Task<ApiResponse<AuthenticationResultDto>> AuthenticateAnonymousAsync(Guid tenantId) => this.apiClient.PostAsync<AuthenticationResultDto>("api/core/sessions/createAnonymous".SetQueryParam("tenantId", tenantId), null);

        /// <summary>
        /// This method and the three after it await a GET and return the URL string the server
        /// sends back; the tenant again travels in the query string.
        /// </summary>
        public async Task<string> GetDefaultGoogleAuthorizationUrl(Guid tenantId) => await this.apiClient.GetAsync<string>("api/core/sessions/GetDefaultGoogleAuthorizationUrl".SetQueryParam("tenantId", tenantId));
        public async Task<string> GetDefaultMicrosoftAuthorizationUrl(Guid tenantId) => await this.apiClient.GetAsync<string>("api/core/sessions/GetDefaultMicrosoftAuthorizationUrl".SetQueryParam("tenantId", tenantId));
        public async Task<string> GetDefaultSamlAuthorizationUrl(Guid tenantId) => await this.apiClient.GetAsync<string>("api/core/sessions/GetDefaultSamlAuthorizationUrl".SetQueryParam("tenantId", tenantId));
        public async Task<string> GetDefaultOpenIdConnectAuthorizationUrl(Guid tenantId) => await this.apiClient.GetAsync<string>("api/core/sessions/GetDefaultOpenIdConnectAuthorizationUrl".SetQueryParam("tenantId", tenantId));
    }
}
