/*
 * Join entity linking one dashboard to one user conditional group, with both keys and navigations.
 */
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.Dashboards;

public class DashboardUserConditionalGroup : BaseModel
{
    public Guid DashboardId { get; set; }

    public Guid UserConditionalGroupId { get; set; }

    public Dashboard Dashboard { get; set; }

    public UserConditionalGroup UserConditionalGroup { get; set; }
}
