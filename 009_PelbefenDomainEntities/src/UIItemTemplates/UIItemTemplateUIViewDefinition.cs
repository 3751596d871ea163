using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.UserConfiguration;

namespace Pelbefen.Domain.Entities.UIItemTemplates;

/// <summary>
/// Links an item template to a list view it applies to.
/// </summary>
public class UIItemTemplateUIViewDefinition : BaseModel
{
    public Guid UIItemTemplateId { get; set; }
    public UIItemTemplate UIItemTemplate { get; set; }
    public Guid UIViewDefinitionId { get; set; }
    public UIViewDefinition UIViewDefinition { get; set; }
}
