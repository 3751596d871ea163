/*
 * Read-only client that lists MobileDeviceAppDto records from
 * api/AgentsInventory/UniqueMobileDeviceApps through the inherited read methods.
 */
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.Queries;

namespace Pelbefen.Web.ApiClient;

public class UniqueMobileDeviceAppClient : NewBaseReadClient<MobileDeviceAppDto, GetUniqueMobileDeviceAppListQuery>
{
    public UniqueMobileDeviceAppClient(WebApiClient client)
        : base(client, "api/AgentsInventory/UniqueMobileDeviceApps")
    {
    }
}
