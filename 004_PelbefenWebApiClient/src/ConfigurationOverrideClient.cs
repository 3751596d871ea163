/*
 * Thin wrapper over WebApiClient for configuration overrides. Updates go as a PUT with the command
 * as body, and the list query object is turned into query-string parameters for a GET.
 */
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Settings.ConfigurationOverrides;
using Pelbefen.Web.DTO.Settings.ConfigurationOverrides.Commands;
using Pelbefen.Web.DTO.Settings.ConfigurationOverrides.Queries;

namespace Pelbefen.Web.ApiClient;
public class ConfigurationOverrideClient
{
    private WebApiClient apiClient;
    public ConfigurationOverrideClient(WebApiClient apiClient)
    {
        this.apiClient = apiClient;
    }

    public Task<ApiResponse> UpdateAsync(UpdateConfigurationOverrideCommand cmd)
    {
        return apiClient.PutAsync($"api/settings/ConfigurationOverrides", cmd);
    }
    public Task<ApiResponse<List<ConfigurationOverrideDto>>> GetConfigurationList(GetConfigurationOverrideListQuery cmd)
    {
        // Both calls use the same route, so the HTTP verb alone separates update from list.
        return apiClient.GetAsync<List<ConfigurationOverrideDto>>($"api/settings/ConfigurationOverrides".SetQueryParams(cmd));
    }
}
