/*
 * Adds a Required list of document type keys to the update base fields.
 */
namespace Pelbefen.Web.DTO.Core.FormAttributeCondition.Commands;

public class UpdateDocumentTypeFormAttributeConditionCommand : UpdateFormAttributeConditionCommand
{
    [Required]
    public List<Guid> DocumentTypeIds { get; set; }
}
