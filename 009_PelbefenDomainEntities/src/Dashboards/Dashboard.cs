/*
 * Dashboard made of positioned widgets, optionally owned by one user identity. It is linked to
 * user conditional groups and issue categories through join entities, and flagged as default,
 * agent or user. It can be tied to an MHModule and carry system and default codes.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared.Common;

namespace Pelbefen.Domain.Entities.Dashboards;

public class Dashboard : BaseModel
{
    public string Name { get; set; }

    public string Description { get; set; }

    public Guid? UserIdentityId { get; set; }
    public UserIdentity UserIdentity { get; set; }

    public List<DashboardWidget> Widgets { get; set; }

    public List<DashboardUserConditionalGroup> UserConditionalGroups { get; set; }

    public List<DashboardIssueCategory> IssueCategories { get; set; }

    public bool IsDefault { get; set; }

    public bool IsAgent { get; set; }

    public bool IsUser { get; set; }

    public MHModule? Module { get; set; }

    public Guid? SystemTypeCode { get; set; }

    public Guid? DefaultCode { get; set; }

}
