/*
 * Link row joining one UI item template to one view definition, with its own id.
 */
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Settings.UIItemTemplates;

public class UIItemTemplateUIViewDefinitionDto : BaseDto
{
    public Guid Id { get; set; }
    public Guid UIItemTemplateId { get; set; }
    public Guid UIViewDefinitionId { get; set; }
}
