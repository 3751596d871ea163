/*
 * Reads user-account scan records from the ScanWindowsUserAccount route, offering only an agent
 * lookup on top of the inherited listing.
 */
using Pelbefen.Web.DTO.AgentsInventory.HardwareScans;
using Pelbefen.Web.DTO.AgentsInventory.HardwareScans.Queries;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelbefen.Web.ApiClient
{
    public class ScanWindowsUserAccountClient : NewBaseReadClient<ScanWindowsUserAccountDto, GetScanWindowsUserAccountListQuery>
    {
        public ScanWindowsUserAccountClient(Client.WebApiClient client) : base(client, "api/AgentsInventory/ScanWindowsUserAccount")
        {
        }


        public Task<List<ScanWindowsUserAccountDto>?> GetLastOfAgentAsync(Guid agentId)
        {
            // AgentId is written onto the instance's shared query DTO before the parameterless
            // base listing runs.
            this._queryDto.AgentId = agentId;
            return base.GetAllAsync();
        }
    }
}
