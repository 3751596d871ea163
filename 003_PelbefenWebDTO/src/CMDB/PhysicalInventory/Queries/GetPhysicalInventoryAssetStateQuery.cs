/*
 * Single-item query adding nothing to BaseQuery; the same class name also exists under
 * PhysicalInventoryAssetState.Queries.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.PhysicalInventory.Queries
{
    public class GetPhysicalInventoryAssetStateQuery : BaseQuery
    {
    }
}
