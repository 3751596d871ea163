/*
 * Alignment type query that adds no members to BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.FormDefinition.Queries
{
    public class GetFormAttributeAlignmentTypeQuery : BaseQuery
    {
    }
}
