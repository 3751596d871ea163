/*
 * Single notification query that adds no members; its constructor only chains to BaseQuery's.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.AgentsInventory.MobileDeviceNotification.Queries
{
    public class GetMobileDeviceNotificationQuery : BaseQuery
    {
        public GetMobileDeviceNotificationQuery() : base()
        {
        }
    }
}
