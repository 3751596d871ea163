/*
 * Query for one agent's Windows hardware scan protocol, keyed by a Guid agent id.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.AgentsInventory.Queries;

public class GetScanWindowsHardwareProtocolQuery : BaseQuery
{
    public Guid AgentId { get; set; }
}
