/*
 * Single form attribute query that adds no members to BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.FormAttribute.Queries
{
    public class GetFormAttributeQuery : BaseQuery
    {
    }
}
