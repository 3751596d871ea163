using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using Pelbefen.Shared.UIConfiguration;

namespace Pelbefen.Domain.Entities.UserConfiguration;

/// <summary>
/// A saved list view (columns, filters, paging) of one view code. Predefined views are templates
/// without an owner; user-defined views belong to one identity.
/// </summary>
public class UIViewDefinition : BaseModel
{
    public string Name { get; set; }
    public UIViewType ViewType { get; set; }
    public string ViewCode { get; set; }
    public Guid? UserIdentityId { get; set; }
    public UserIdentity UserIdentity { get; set; }
    public bool IsDefault { get; set; }
    public bool IsUserDefined { get; set; }
    public bool IsPredefined { get; set; }
    public Guid? DefaultCode { get; set; }
    public bool IsUser { get; set; }
    public bool IsAgent { get; set; }
    public PaginationMode PaginationMode { get; set; }

    public List<UIConfiguration> UIConfigurations { get; set; } = new();
    public List<UIViewDataFilter> UIViewDataFilters { get; set; } = new();
    public List<UIViewDefinitionUserConditionalGroup> ViewDefinitionUserConditionalGroups { get; set; } = new();
}
