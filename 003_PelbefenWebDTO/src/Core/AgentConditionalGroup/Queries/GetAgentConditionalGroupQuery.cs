/*
 * Fetches one agent conditional group by the inherited Id and adds no fields.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.AgentConditionalGroup.Queries
{
	public class GetAgentConditionalGroupQuery : BaseQuery
	{
	}
}
