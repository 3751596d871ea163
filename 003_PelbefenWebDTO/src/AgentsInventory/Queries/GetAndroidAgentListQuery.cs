/*
 * List query for Android agents that adds nothing to BaseListQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.AgentsInventory.Queries;

public class GetAndroidAgentListQuery : BaseListQuery
{
	public GetAndroidAgentListQuery() : base()
	{

	}
}
