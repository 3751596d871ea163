/*
 * Lists flattened scheduled executions and carries an optional view definition id.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.AgentsInventory.AgentTaskScheduled.Queries;

public class GetAgentTaskScheduledInlineListQuery : BaseListQuery
{
    public Guid? ViewDefinitionId { get; set; }
}
