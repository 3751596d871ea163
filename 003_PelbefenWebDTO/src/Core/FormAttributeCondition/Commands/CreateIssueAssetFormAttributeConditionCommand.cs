/*
 * Adds a list of asset keys; Required rejects only null, not an empty list.
 */
namespace Pelbefen.Web.DTO.Core.FormAttributeCondition.Commands;

public class CreateIssueAssetFormAttributeConditionCommand : CreateFormAttributeConditionCommand
{
    [Required]
    public List<Guid> AssetIds { get; set; }
}
