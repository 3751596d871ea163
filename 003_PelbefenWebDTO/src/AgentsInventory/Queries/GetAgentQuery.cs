/*
 * Single agent query that adds no members to BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.AgentsInventory.Queries;

public class GetAgentQuery : BaseQuery
{
    public GetAgentQuery() : base()
    {

    }
}
