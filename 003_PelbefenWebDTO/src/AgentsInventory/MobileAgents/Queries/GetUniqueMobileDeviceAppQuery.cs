/*
 * Single unique-app query that adds no members to BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.AgentsInventory.MobileAgents.Queries;

public class GetUniqueMobileDeviceAppQuery : BaseQuery
{
    public GetUniqueMobileDeviceAppQuery() : base()
    {
    }
}
