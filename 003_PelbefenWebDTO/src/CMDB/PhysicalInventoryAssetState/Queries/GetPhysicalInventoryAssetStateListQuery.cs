/*
 * List query for asset states, adding no fields to BaseListQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.PhysicalInventoryAssetState.Queries
{
    public class GetPhysicalInventoryAssetStateListQuery : BaseListQuery
    {
    }
}
