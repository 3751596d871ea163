/*
 * Update request for a UI item template with the create fields; ViewDefinitionIds has no
 * initializer, so it stays null unless sent.
 */
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Settings.UIItemTemplates.Commands;

public class UpdateUIItemTemplateCommand : UpdateCommand
{
    public BusinessObjectType ObjectType { get; set; }
    public string Name { get; set; }
    public string? DataFilter { get; set; }
    public string? DataFilterMapped { get; set; }
    public string? Styles { get; set; }
    public List<Guid> ViewDefinitionIds { get; set; }
}
