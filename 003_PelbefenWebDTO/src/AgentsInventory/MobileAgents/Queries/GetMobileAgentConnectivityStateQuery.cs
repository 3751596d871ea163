/*
 * Query for one agent's connectivity state, choosing the kind of connectivity by an int
 * ConnectivityType code.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.AgentsInventory.MobileAgents.Queries;

public class GetMobileAgentConnectivityStateQuery : BaseQuery
{
    public Guid AgentId { get; set; }
    public int ConnectivityType { get; set; }
}
