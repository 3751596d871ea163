/*
 * Lookup of a single relation; it adds nothing to BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.CIRelation.Queries
{
    public class GetCIRelationQuery : BaseQuery
    {
    }

}
