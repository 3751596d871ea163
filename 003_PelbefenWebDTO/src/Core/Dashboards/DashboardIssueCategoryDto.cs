/*
 * Link row that joins a dashboard to an issue category by ids. It can also hold optional nested
 * objects for either end.
 */
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory;

namespace Pelbefen.Web.DTO.Core.Dashboards;

public class DashboardIssueCategoryDto : BaseDto
{
    public Guid Id { get; set; }
    public Guid DralaDexId { get; set; }
    public Guid DashboardId { get; set; }
    public Guid IssueCategoryId { get; set; }

    public DashboardDto? Dashboard { get; set; }
    public IssueCategoryDto? IssueCategory { get; set; }
}
