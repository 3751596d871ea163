/*
 * Adds a Required list of dictionary strings, and each entry may itself be null.
 */
namespace Pelbefen.Web.DTO.Core.FormAttributeCondition.Commands;

public class CreateDictionaryFormAttributeConditionCommand : CreateFormAttributeConditionCommand
{
    [Required]
    public List<string?> DictionaryValues { get; set; }
}
