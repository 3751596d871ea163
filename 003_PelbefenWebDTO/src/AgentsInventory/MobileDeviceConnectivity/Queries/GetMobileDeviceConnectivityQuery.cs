/*
 * Single connectivity query that adds no members to BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.AgentsInventory.MobileDeviceConnectivity.Queries;

public class GetMobileDeviceConnectivityQuery : BaseQuery
{
    public GetMobileDeviceConnectivityQuery() : base()
    {

    }
}
