/*
 * Entity for a UI item template for one BusinessObjectType. It holds optional filter strings and
 * styles, and ViewDefinitions holds its links to view definitions.
 */
using Pelbefen.Shared.Common;

namespace Pelbefen.DataAccess.Entities.Models;

public class UIItemTemplateEF : HorizonEntityBase
{
    public BusinessObjectType ObjectType { get; set; } // replaces view type or subview type
    public string Name { get; set; }
    public string? DataFilter { get; set; }
    public string? DataFilterMapped { get; set; }
    public List<UIItemTemplateUIViewDefinitionEF> ViewDefinitions { get; set; }
    public string? Styles { get; set; }
}
