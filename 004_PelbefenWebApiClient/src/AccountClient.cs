using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Core.Account.Commands;

using System.Threading.Tasks;


namespace Pelbefen.Web.ApiClient
{
    /// <summary>
    /// Provides methods for account registration and password management operations via an asynchronous API client.
    /// </summary>
    /// <remarks>The AccountClient class enables clients to register new accounts and perform password reset
    /// operations by sending commands to the backend API. All methods are asynchronous and return the result of the
    /// corresponding API request.</remarks>
    public class AccountClient(WebApiClient apiClient) 
    {
        /// <summary>
        /// Each method posts its command to a fixed route and returns the ApiResponse without
        /// checking it, so callers must inspect the outcome.
        /// </summary>
        public async Task<ApiResponse> RegisterAccount(RegisterAccountCommand c) => await apiClient.PostAsync("api/Core/Accounts/RegisterAccount", c);
        public async Task<ApiResponse> ResetPassword(ResetPasswordCommand c) => await apiClient.PostAsync("api/Core/Accounts/ResetPassword", c);
        public async Task<ApiResponse> ConfirmResetPassword(ConfirmResetPasswordCommand c) => await apiClient.PostAsync("api/Core/Accounts/ConfirmResetPassword", c);
    }
}
