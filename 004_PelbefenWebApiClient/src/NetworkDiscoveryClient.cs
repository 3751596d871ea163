/*
 * Sends network-discovery actions to the api/cmdb/NetworkDiscovery route, alongside the
 * network-host reads it inherits. Each method appends its own path segment to the base route and
 * hands a command body to the shared WebApiClient. A POST starts discovery for one network
 * definition. PATCH requests set a device type or assign SNMP or Windows credentials to a set of
 * hosts.
 */
using Flurl;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.CMDB.NetworkDiscovery;
using Pelbefen.Web.DTO.CMDB.NetworkDiscovery.Queries;
using Pelbefen.Web.DTO.CMDB.NetworkDiscovery.Commands;

namespace Pelbefen.Web.ApiClient
{
    public partial class NetworkDiscoveryClient : NewBaseReadClient<NetworkHostDto, GetNetworkHostListQuery>
    {

        public NetworkDiscoveryClient(WebApiClient client) : base(client, "api/cmdb/NetworkDiscovery")
        {

        }

        public Task<ApiResponse> DiscoverNetworkHosts(Guid networkDefinitionId)
        {
            // AppendPathSegment returns a new Flurl Url, so _routeUri stays the base route and the
            // other methods also start from it.
            var uri = _routeUri.AppendPathSegment("discovernetworkhosts");
            return _client.PostAsync(uri, new DiscoverNetworkHostsCommand
            {
                NetworkDefinitionId = networkDefinitionId
            });
        }

       
        public Task<ApiResponse<object>> UpdateDeviceType(int deviceType, List<Guid> ids)
        {
            var uri = _routeUri.AppendPathSegment("deviceType");
            return _client.PatchAsync<object>(uri, new UpdateNetworkDiscoveryDeviceTypeCommand
            {
              DeviceType = deviceType,
              Ids = ids
            });
        }
      
        /// <summary>
        /// The params collection lets callers pass host ids one by one or as a single sequence.
        /// ToList copies them once into the command, and passing no ids gives an empty list.
        /// </summary>
        public Task<ApiResponse<object>> AssignSNMPCredentials(Guid snmpCredentialsId, params IEnumerable<Guid> networkHostIds)
        {
            var uri = _routeUri.AppendPathSegment("AssignSNMPCredentials");
            return _client.PatchAsync<object>(uri, new AssignSNMPCredentialsCommand
            {
                SnmpCredentalsId = snmpCredentialsId,
                Ids = networkHostIds.ToList()
            });
        }

        public Task<ApiResponse<object>> AssignWindowsCredentials(Guid windowsCredentialsId, params IEnumerable<Guid> networkHostIds)
        {
            var uri = _routeUri.AppendPathSegment("AssignWindowsCredentials");
            return _client.PatchAsync<object>(uri, new AssignWindowsCredentialsCommand
            {
                WindowsCredentalsId = windowsCredentialsId,
                Ids = networkHostIds.ToList()
            });
        }
    }


}
