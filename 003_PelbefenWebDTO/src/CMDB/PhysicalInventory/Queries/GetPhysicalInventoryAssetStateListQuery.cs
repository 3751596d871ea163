/*
 * List query adding nothing to BaseListQuery; a class of the same name also lives in the
 * PhysicalInventoryAssetState.Queries namespace, so importing both makes the name ambiguous.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.PhysicalInventory.Queries
{
    public class GetPhysicalInventoryAssetStateListQuery : BaseListQuery
    {
    }
}
