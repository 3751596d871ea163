/*
 * Join entity linking one UIItemTemplateEF to one UIViewDefinitionEF. Both keys are required, and
 * the template lists these rows in ViewDefinitions.
 */
using Pelbefen.DataAccess.Entities.Models.UserSettings;

namespace Pelbefen.DataAccess.Entities.Models;

public class UIItemTemplateUIViewDefinitionEF : HorizonEntityBase
{
    public Guid UIItemTemplateId { get; set; }
    public Guid UIViewDefinitionId { get; set; }

    public UIItemTemplateEF UIItemTemplate { get; set; }
    public UIViewDefinitionEF UIViewDefinition { get; set; }
}
