/*
 * Join entity linking one dashboard to one issue category, with both keys and navigations.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDdesk;

namespace Pelbefen.Domain.Entities.Dashboards;

public class DashboardIssueCategory : BaseModel
{
    public Guid DashboardId { get; set; }

    public Guid IssueCategoryId { get; set; }

    public Dashboard Dashboard { get; set; }

    public IssueCategory IssueCategory { get; set; }
}
