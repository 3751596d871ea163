/*
 * List query for agent action definitions that declares nothing beyond BaseListQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.AgentsInventory.AgentActionDefinition.Queries;

public class GetAgentActionDefinitionListQuery : BaseListQuery
{
}
