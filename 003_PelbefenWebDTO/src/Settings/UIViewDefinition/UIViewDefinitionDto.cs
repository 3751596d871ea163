using Pelbefen.Shared;
using Pelbefen.Shared.UIConfiguration;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.UserIdentity;
using Pelbefen.Web.DTO.Settings.UIConfiguration;
using Pelbefen.Web.DTO.Settings.UIViewDataFilter;

namespace Pelbefen.Web.DTO.Settings.UIViewDefinition;

/// <summary>
/// A saved view of a grid (columns, filters, paging). DefaultCode ties views of one object
/// (e.g. a CI type) together; UserIdentityId is set on a user's own view.
/// </summary>
public class UIViewDefinitionDto : BaseDto
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public UIViewType ViewType { get; set; }
    public string ViewCode { get; set; }
    public Guid? UserIdentityId { get; set; }
    public UserIdentityDto? UserIdentity { get; set; }
    public bool IsDefault { get; set; }
    public bool IsUserDefined { get; set; }
    public bool IsPredefined { get; set; }
    public Guid? DefaultCode { get; set; }
    public bool IsUser { get; set; }
    public bool IsAgent { get; set; }
    public PaginationMode PaginationMode { get; set; }
    public List<UIConfigurationDto> UIConfigurations { get; set; }
    public List<UIViewDataFilterDto> UIViewDataFilters { get; set; }
    public List<UIViewDefinitionUserConditionalGroupDto> ViewDefinitionUserConditionalGroups { get; set; }
}
