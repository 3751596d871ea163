/*
 * Lists node connections and carries an optional, nullable task path id.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.AgentsInventory.AgentTaskPath.Queries;

public class GetAgentTaskPathNodeConnectionListQuery : BaseListQuery
{
    public Guid? AgentTaskPathId { get; set; }
}
