using Pelbefen.Shared.Common;

namespace Pelbefen.DataAccess.Entities.Models.Dashboards;

/// <summary>
/// Row of the Dashboard table; its properties follow the domain entity it is mapped to and the columns its migrations add.
/// </summary>
public class DashboardEF : HorizonEntityBase
{
    public string Name { get; set; }
    public string Description { get; set; }
    public Guid? UserIdentityId { get; set; }
    public UserIdentityEF UserIdentity { get; set; }
    public ICollection<DashboardWidgetEF> Widgets { get; set; }
    public ICollection<DashboardUserConditionalGroupEF> UserConditionalGroups { get; set; }
    public ICollection<DashboardIssueCategoryEF> IssueCategories { get; set; }
    public bool IsDefault { get; set; }
    public bool IsAgent { get; set; }
    public bool IsUser { get; set; }
    public MHModule? Module { get; set; }
    public Guid? SystemTypeCode { get; set; }
    public Guid? DefaultCode { get; set; }
}
