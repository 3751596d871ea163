/*
 * Single form attribute lookup that declares nothing beyond BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.AssetCITypeFormAttribute.Queries
{
    public class GetAssetCITypeFormAttributeQuery: BaseQuery
    {
    }
}
