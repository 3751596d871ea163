/*
 * Reads and writes network scan configurations under api/settings/NetworkScanConfigurations, using
 * the generic create, update, delete and read calls it inherits.
 */
using Microsoft.AspNetCore.Http;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.NetworkScanConfiguration;
using Pelbefen.Web.DTO.Settings.NetworkScanConfiguration.Commands;
using Pelbefen.Web.DTO.Settings.NetworkScanConfiguration.Queries;

namespace Pelbefen.Web.ApiClient
{
    public class NetworkScanConfigurationClient : NewBaseClient<NetworkScanConfigurationDto, CreateNetworkScanConfigurationCommand, UpdateNetworkScanConfigurationCommand, GetNetworkScanConfigurationListQuery>
    {

        public NetworkScanConfigurationClient(WebApiClient client) : base(client, "api/settings/NetworkScanConfigurations")
        {
        }

        public override Task<ApiResponse<List<NetworkScanConfigurationDto>>> GetAllAsync(HttpRequest request)
        {
            // AddWith writes into the instance's shared query, so the TaskSchedulerDefinition
            // include stays for every later read through this client, not just this request-based
            // list.
            AddWith("TaskSchedulerDefinition");
            return base.GetAllAsync(request);
        }

    }
}
