/*
 * List query for agent types that adds nothing to BaseListQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.AgentsInventory.Queries;

public class GetAgentTypeListQuery : BaseListQuery
{
	public GetAgentTypeListQuery() : base()
	{

	}
}
