namespace Pelbefen.DataAccess.Entities.Models.Dashboards;

/// <summary>
/// Row of the DashboardIssueCategories table; its properties follow the domain entity it is mapped to and the columns its migrations add.
/// </summary>
public class DashboardIssueCategoryEF : HorizonEntityBase
{
    public Guid DashboardId { get; set; }
    public Guid IssueCategoryId { get; set; }
    public DashboardEF Dashboard { get; set; }
    public IssueCategoryEF IssueCategory { get; set; }
}
