/*
 * Fetches one CI relation attribute value using only BaseQuery's fields.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.CIRelationAttributeValue.Queries
{
    public class GetCIRelationAttributeValueQuery : BaseQuery
    {
    }
}
