/*
 * Single asset state lookup that declares nothing beyond BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.AssetState.Queries
{
    public class GetAssetStateQuery: BaseQuery
    {
    }
}
