/*
 * List query for sheet headers with an optional InventoryId Guid.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.PhysicalInventory.Queries
{
    public class GetPhysicalInventorySheetHeaderListQuery : BaseListQuery
    {
        public Guid? InventoryId { get; set; }
    }
}
