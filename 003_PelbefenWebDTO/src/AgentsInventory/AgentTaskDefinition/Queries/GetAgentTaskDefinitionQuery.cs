/*
 * Fetches one task definition through the inherited single-item query fields.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.AgentsInventory.AgentTaskDefinition.Queries;

public class GetAgentTaskDefinitionQuery : BaseQuery
{
}
