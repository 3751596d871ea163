/*
 * Single location query that adds no members to BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.LocationStructure.Queries
{
    public class GetLocationStructureQuery : BaseQuery
    {
    }
}
