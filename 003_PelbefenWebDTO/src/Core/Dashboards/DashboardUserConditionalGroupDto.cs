/*
 * Link row that joins a dashboard to a user conditional group by ids. The nested Dashboard and
 * UserConditionalGroup objects are optional and may be null.
 */
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.UserConditionalGroup;

namespace Pelbefen.Web.DTO.Core.Dashboards;

public class DashboardUserConditionalGroupDto : BaseDto
{
    public Guid Id { get; set; }
    public Guid DralaDexId { get; set; }
    public Guid DashboardId { get; set; }
    public Guid UserConditionalGroupId { get; set; }

    public DashboardDto? Dashboard { get; set; }
    public UserConditionalGroupDto? UserConditionalGroup { get; set; }
}
