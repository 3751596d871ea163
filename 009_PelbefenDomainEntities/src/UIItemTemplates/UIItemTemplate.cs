using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared.Common;

namespace Pelbefen.Domain.Entities.UIItemTemplates;

/// <summary>
/// A display template for items of one business object type, with its data filter, styles and
/// the list views it applies to.
/// </summary>
public class UIItemTemplate : BaseModel
{
    public BusinessObjectType ObjectType { get; set; }
    public string Name { get; set; }
    public string DataFilter { get; set; }
    public string DataFilterMapped { get; set; }
    public string Styles { get; set; }
    public List<UIItemTemplateUIViewDefinition> ViewDefinitions { get; set; } = new();
}
