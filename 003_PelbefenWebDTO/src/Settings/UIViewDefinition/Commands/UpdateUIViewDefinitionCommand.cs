/*
 * Update request for a saved view, carrying the same fields and child lists as the create request.
 */
using Pelbefen.Shared;
using Pelbefen.Shared.UIConfiguration;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.UIConfiguration;
using Pelbefen.Web.DTO.Settings.UIViewDataFilter;

namespace Pelbefen.Web.DTO.Settings.UIViewDefinition.Commands;

public class UpdateUIViewDefinitionCommand : UpdateCommand
{
    public string Name { get; set; }
    public UIViewType ViewType { get; set; }
    public string ViewCode { get; set; }
    public Guid? UserIdentityId { get; set; }
    /// <summary>
    /// IsDefault, IsUserDefined and IsPredefined are separate bools, and this type sets no rule
    /// between them.
    /// </summary>
    public bool IsDefault { get; set; }
    public bool IsUserDefined { get; set; }
    public bool IsPredefined { get; set; }
    public Guid? DefaultCode { get; set; }
    public bool IsUser { get; set; }
    public bool IsAgent { get; set; }
    public PaginationMode PaginationMode { get; set; }
    /// <summary>
    /// These lists have no initializer, so each arrives null unless sent; DefaultCode and
    /// UserIdentityId are nullable Guids.
    /// </summary>
    public List<UIConfigurationDto> UIConfigurations { get; set; }
    public List<UIViewDataFilterDto> UIViewDataFilters { get; set; }
    public List<Guid> UserConditionalGroupIds { get; set; }
}
