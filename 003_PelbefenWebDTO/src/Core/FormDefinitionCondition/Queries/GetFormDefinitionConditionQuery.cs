/*
 * Single form definition condition query that adds no members to BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.FormDefinitionCondition.Queries
{
    public class GetFormDefinitionConditionQuery : BaseQuery
    {
    }
}
