/*
 * List query for notifications with an optional agent id; a null AgentId leaves the agent unset.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.AgentsInventory.MobileDeviceNotification.Queries;

public class GetMobileDeviceNotificationListQuery : BaseListQuery
{
    public Guid? AgentId { get; set; }

    public GetMobileDeviceNotificationListQuery() : base()
    {

    }
}
