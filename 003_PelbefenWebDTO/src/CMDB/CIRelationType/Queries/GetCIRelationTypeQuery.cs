/*
 * Fetches a single relation type using only BaseQuery's fields.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.CIRelationType.Queries
{
    public class GetCIRelationTypeQuery : BaseQuery
    {
    }
}
