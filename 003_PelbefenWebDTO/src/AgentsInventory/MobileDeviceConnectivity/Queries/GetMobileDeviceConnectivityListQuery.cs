/*
 * List query for connectivity records that adds nothing to BaseListQuery beyond its constructor.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.AgentsInventory.MobileDeviceConnectivity.Queries;

public class GetMobileDeviceConnectivityListQuery : BaseListQuery
{
    public GetMobileDeviceConnectivityListQuery() : base()
    {

    }
}
