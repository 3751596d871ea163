/*
 * Looks up a remote connection id for an agent and an action name through a GET to
 * api/Core/Helix/GetRemoteConnectionId.
 */
using Flurl;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Core.Helix.Queries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.Web.ApiClient
{
    public class HelixClient
    {
        WebApiClient apiClient;
        const string baseUrl = "api/Core/Helix";

        public HelixClient(WebApiClient apiClient)
        {
            this.apiClient = apiClient;
        }

        public async Task<Guid?> GetRemoteConnectionId(int agentId, string itmActionName)
        {
            var query = new GetRemoteConnectionIdQuery() { ITMAgentId = agentId, ITMActionName = itmActionName };
            var result = await apiClient.GetAsync<List<Guid>>((baseUrl + "/GetRemoteConnectionId").SetQueryParams(query).ToString());
            // The server returns a list and the first id is taken, so an empty list gives null and
            // [a, b] gives a.
            return result.Content.Select(id => (Guid?)id).FirstOrDefault();
        }
    }
}
