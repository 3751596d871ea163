/*
 * Unlike the create counterpart, this list is nullable and not marked Required.
 */
namespace Pelbefen.Web.DTO.Core.FormAttributeCondition.Commands;

public class UpdateDictionaryFormAttributeConditionCommand : UpdateFormAttributeConditionCommand
{
    public List<string?>? DictionaryValues { get; set; }
}
