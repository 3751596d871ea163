/*
 * Single history entry lookup that declares nothing beyond BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.AssetHistory.Queries
{
    public class GetAssetHistoryQuery: BaseQuery
    {
    }
}
