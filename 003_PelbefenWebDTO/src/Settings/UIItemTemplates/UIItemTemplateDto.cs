using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Settings.UIItemTemplates;

/// <summary>
/// Styles applied to the rows of the given object type that match DataFilter, in the linked views.
/// </summary>
public class UIItemTemplateDto : BaseDto
{
    public Guid Id { get; set; }
    public BusinessObjectType ObjectType { get; set; }
    public string Name { get; set; }
    public string? DataFilter { get; set; }
    public string? DataFilterMapped { get; set; }
    public string? Styles { get; set; }
    public List<UIItemTemplateUIViewDefinitionDto> ViewDefinitions { get; set; }
}
