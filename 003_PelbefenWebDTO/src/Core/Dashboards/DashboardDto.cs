/*
 * Dashboard read model: an optional owner given both by id and as an object, its widgets, and link
 * rows to user conditional groups and issue categories. The two link lists start empty. Widgets is
 * nullable and has no initializer. The IsDefault, IsAgent and IsUser flags all start false.
 * Module, SystemTypeCode and DefaultCode are optional.
 */
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.UserConditionalGroup;
using Pelbefen.Web.DTO.Core.UserIdentity;
using Pelbefen.Web.DTO.Core.WidgetDefinition;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory;

namespace Pelbefen.Web.DTO.Core.Dashboards;

public class DashboardDto : BaseDto
{
    public Guid Id { get; set; }
    public string? Name { get; set; }
    public string? Description { get; set; }
    public Guid? UserIdentityId { get; set; }
    public UserIdentityDto? UserIdentity { get; set; }

    public List<DashboardWidgetDto>? Widgets { get; set; }

    public List<DashboardUserConditionalGroupDto> UserConditionalGroups { get; set; } = new();

    public List<DashboardIssueCategoryDto> IssueCategories { get; set; } = new();

    public bool IsDefault { get; set; } = false;
    public bool IsAgent { get; set; } = false;
    public bool IsUser { get; set; } = false;

    public MHModule? Module { get; set; }
    public Guid? SystemTypeCode { get; set; }

    public Guid? DefaultCode { get; set; }
}
