/*
 * Adds no members, so listing task definitions uses only the inherited list-query fields.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.AgentsInventory.AgentTaskDefinition.Queries;

public class GetAgentTaskDefinitionListQuery : BaseListQuery
{
}
