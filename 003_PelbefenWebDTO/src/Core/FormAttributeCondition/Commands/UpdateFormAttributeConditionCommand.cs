/*
 * Base update input that the typed condition commands here extend, adding to UpdateCommand Name
 * and Operator strings that are required and at most 255 characters long, a form attribute key and
 * an optional left operand key; unlike the create base, FormAttributeId carries Required.
 */
namespace Pelbefen.Web.DTO.Core.FormAttributeCondition.Commands;

public class UpdateFormAttributeConditionCommand : UpdateCommand
{
    [Required(ErrorMessage = "You should fill out a {0}.")]
    [MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
    public string Name { get; set; }

    [Required(ErrorMessage = "You should fill out a {0}.")]
    [MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
    public string Operator { get; set; }

    [Required(ErrorMessage = "You should fill out a {0}.")]
    public Guid FormAttributeId { get; set; }

    public Guid? LeftOperandAttributeId { get; set; }
}
