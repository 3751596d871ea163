/*
 * Lists task paths using only the inherited list-query fields.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.AgentsInventory.AgentTaskPath.Queries;

public class GetAgentTaskPathListQuery : BaseListQuery
{
}
