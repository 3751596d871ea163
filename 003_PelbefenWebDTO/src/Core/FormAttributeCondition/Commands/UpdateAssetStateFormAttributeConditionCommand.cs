/*
 * Adds a list of asset state keys; Required rejects only null.
 */
namespace Pelbefen.Web.DTO.Core.FormAttributeCondition.Commands;

public class UpdateAssetStateFormAttributeConditionCommand : UpdateFormAttributeConditionCommand
{
    [Required]
    public List<Guid> AssetStateIds { get; set; }
}
