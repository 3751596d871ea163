/*
 * Single attribute value lookup that declares nothing beyond BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.AssetAttributeValue.Queries
{
    public class GetAssetAttributeValueQuery : BaseQuery
    {
    }
}
