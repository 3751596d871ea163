/*
 * Adds a FormAttributeId to the members DeleteCommand already carries.
 */
namespace Pelbefen.Web.DTO.Core.FormAttribute.Commands;

public class RemoveFormAttributeCommand : DeleteCommand
{
    public Guid FormAttributeId { get; set; }
}
