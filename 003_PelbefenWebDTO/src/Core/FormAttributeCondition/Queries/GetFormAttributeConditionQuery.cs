namespace Pelbefen.Web.DTO.Core.FormAttributeCondition.Queries;

/// <summary>
/// Single condition query that adds nothing to BaseQuery.
/// </summary>
public class GetFormAttributeConditionQuery : BaseQuery
{
}
