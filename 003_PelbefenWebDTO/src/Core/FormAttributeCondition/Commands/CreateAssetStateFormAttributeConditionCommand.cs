/*
 * Adds a list of asset state keys; Required rejects only null, not an empty list.
 */
namespace Pelbefen.Web.DTO.Core.FormAttributeCondition.Commands;

public class CreateAssetStateFormAttributeConditionCommand : CreateFormAttributeConditionCommand
{
    [Required]
    public List<Guid> AssetStateIds { get; set; }
}
