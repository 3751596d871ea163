namespace Pelbefen.DataAccess.Entities.Models.Dashboards;

/// <summary>
/// Row of the DashboardUserConditionalGroups table; its properties follow the domain entity it is mapped to and the columns its migrations add.
/// </summary>
public class DashboardUserConditionalGroupEF : HorizonEntityBase
{
    public Guid DashboardId { get; set; }
    public Guid UserConditionalGroupId { get; set; }
    public DashboardEF Dashboard { get; set; }
    public UserConditionalGroupEF UserConditionalGroup { get; set; }
}
