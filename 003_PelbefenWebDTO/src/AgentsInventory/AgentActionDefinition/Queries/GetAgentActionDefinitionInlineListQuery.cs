/*
 * List query for agent action definitions that adds an optional ViewDefinitionId to BaseListQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.AgentsInventory.AgentActionDefinition.Queries;

public class GetAgentActionDefinitionInlineListQuery : BaseListQuery
{
    public Guid? ViewDefinitionId { get; set; }
}
