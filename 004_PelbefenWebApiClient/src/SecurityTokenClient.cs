/*
 * Creates security tokens by posting a command to the core SecurityTokens route and returning the
 * WebApiClient's response.
 */
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Core.SecurityToken;
using Pelbefen.Web.DTO.Core.SecurityToken.Commands;
using System;
using System.Threading.Tasks;

namespace Pelbefen.Web.ApiClient
{
    public class SecurityTokenClient
    {
        private WebApiClient apiClient;
        private const string baseUrl = "api/Core/SecurityTokens";

        public SecurityTokenClient(WebApiClient apiClient)
        {
            this.apiClient = apiClient;
        }

        public async Task<ApiResponse<SecurityTokenDto>> CreateAsync(CreateSecurityTokenCommand o)
        {
            // The create command is posted to the base route itself, with no sub-path.
            var response = await apiClient.PostAsync<SecurityTokenDto>(baseUrl, o);
            // The response is tagged as a create action before being returned.
            response.ActionType = ApiActionType.Create;
            return response;
        }
    }
}
