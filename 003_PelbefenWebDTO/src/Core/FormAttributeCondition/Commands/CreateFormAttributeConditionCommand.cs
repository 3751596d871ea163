/*
 * Base create input that the typed condition commands here extend: a form attribute key, Name and
 * Operator strings that are required and at most 255 characters long, and an optional left operand
 * attribute key.
 */
namespace Pelbefen.Web.DTO.Core.FormAttributeCondition.Commands;

public class CreateFormAttributeConditionCommand : CreateCommand
{
    public Guid FormAttributeId { get; set; }

    [Required(ErrorMessage = "You should fill out a {0}.")]
    [MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
    public string Name { get; set; }

    [Required(ErrorMessage = "You should fill out a {0}.")]
    [MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
    public string Operator { get; set; }

    public Guid? LeftOperandAttributeId { get; set; }
}
