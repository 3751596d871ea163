/*
 * Read-only client for license inventory keys at api/AssetManagement/LicenseInventoryKeys, typed
 * with GetAgentQuery as its list query.
 */
using Microsoft.Extensions.Caching.Memory;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.AgentsInventory.Queries;
using Pelbefen.Web.DTO.CMDB.Licenses.LicenseInventoryKey;

namespace Pelbefen.Web.ApiClient;
public class LicenseInventoryKeyClient(WebApiClient client) : NewBaseReadClient<
   LicenseInventoryKeyDto,
   GetAgentQuery>(client, "api/AssetManagement/LicenseInventoryKeys")
{
}
