/*
 * Single agent type query that adds no members to BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.AgentsInventory.Queries;

public class GetAgentTypeQuery : BaseQuery
{
	public GetAgentTypeQuery() : base()
	{

	}
}
