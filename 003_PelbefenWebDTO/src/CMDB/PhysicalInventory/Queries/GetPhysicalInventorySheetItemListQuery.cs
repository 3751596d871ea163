/*
 * List query for sheet items with an optional InventoryHeaderId Guid.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.PhysicalInventory.Queries
{
    public class GetPhysicalInventorySheetItemListQuery : BaseListQuery
    {
        public Guid? InventoryHeaderId { get; set; }
    }
}
