/*
 * List query for agent conditional groups that adds nothing to BaseListQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.AgentConditionalGroup.Queries
{
	public class GetAgentConditionalGroupListQuery : BaseListQuery
	{
	}
}
