/*
 * Modal content for creating or editing a configuration-item diagram, always rendered with the
 * EditableConfigurationItemDiagramView path. It is filled from a ConfigurationItemDiagramDto and
 * turned back into a create or an update command, and each command carries only part of its
 * fields.
 */
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.CMDB.ConfigurationItem;

public class ConfigurationItemDiagramVM : ModalContentVM
{
    public ConfigurationItemDiagramVM()
        : base("ConfigurationItems/EditableConfigurationItemDiagramView")
    { }

    public Guid Id { get; set; }

    /// <summary>
    /// Validation requires a name of at most 255 characters, so a 256-character name fails.
    /// </summary>
    [Display(Name = "Name")]
    [Required(ErrorMessage = "Name is required!")]
    [MaxLength(255, ErrorMessage = "Name shouldn't have more than 255 characters!")]
    public string Name { get; set; }
    public string DiagramData { get; set; }
    public Guid? ConfigurationItemId { get; set; }
    public Guid? OwnerId { get; set; }
    public int AccessType { get; set; }
    public bool IsDefault { get; set; }
    public bool IsTemplate { get; set; }
    public bool IsSystem { get; set; }

    public ConfigurationItemDiagramVM(ConfigurationItemDiagramDto dto) : base("ConfigurationItems/EditableConfigurationItemDiagramView")
    {
        Id = dto.Id;
        Name = dto.Name;
        DiagramData = dto.DiagramData;
        ConfigurationItemId = dto.ConfigurationItemId;
        OwnerId = dto.OwnerId;
        AccessType = dto.AccessType;
        IsDefault = dto.IsDefault;
        IsTemplate = dto.IsTemplate;
        IsSystem = dto.IsSystem;
    }

    /// <summary>
    /// Carries the name, CI link, owner, access type and the default and template flags; Id,
    /// DiagramData and IsSystem are left out.
    /// </summary>
    public CreateConfigurationItemDiagramCommand GetCreateConfigurationItemDiagramCommand()
    {
        var command = new CreateConfigurationItemDiagramCommand();
        command.Name = Name;
        command.ConfigurationItemId = ConfigurationItemId;
        command.OwnerId = OwnerId;
        command.AccessType = AccessType;
        command.IsDefault = IsDefault;
        command.IsTemplate = IsTemplate;
        return command;
    }

    /// <summary>
    /// Same as the create command but without ConfigurationItemId, so the CI link is not sent;
    /// there is no Id either, so the target diagram is not set here.
    /// </summary>
    public UpdateConfigurationItemDiagramCommand GetUpdateConfigurationItemDiagramCommand()
    {
        var command = new UpdateConfigurationItemDiagramCommand();
        command.Name = Name;
        command.OwnerId = OwnerId;
        command.AccessType = AccessType;
        command.IsDefault = IsDefault;
        command.IsTemplate = IsTemplate;
        return command;
    }
}
