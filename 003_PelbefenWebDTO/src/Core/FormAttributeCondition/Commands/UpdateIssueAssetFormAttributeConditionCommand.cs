/*
 * Adds a list of asset keys; Required rejects only null, not an empty list.
 */
namespace Pelbefen.Web.DTO.Core.FormAttributeCondition.Commands;

public class UpdateIssueAssetFormAttributeConditionCommand : UpdateFormAttributeConditionCommand
{
    [Required]
    public List<Guid> AssetIds { get; set; }
}
