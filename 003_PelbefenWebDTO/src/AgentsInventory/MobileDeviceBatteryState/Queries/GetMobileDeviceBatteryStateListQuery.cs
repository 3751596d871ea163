/*
 * List query for battery states that adds nothing to BaseListQuery beyond its constructor.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.AgentsInventory.MobileDeviceBatteryState.Queries;

public class GetMobileDeviceBatteryStateListQuery : BaseListQuery
{
    public GetMobileDeviceBatteryStateListQuery() : base()
    {

    }
}
