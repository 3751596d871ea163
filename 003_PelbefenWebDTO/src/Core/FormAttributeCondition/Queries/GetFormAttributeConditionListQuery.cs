/*
 * List query with an optional form attribute key; null leaves it unset.
 */
namespace Pelbefen.Web.DTO.Core.FormAttributeCondition.Queries;

public class GetFormAttributeConditionListQuery : BaseListQuery
{
    public Guid? AssignedToFormAttributeId { get; set; }
}
