/*
 * Minimal protocol view of an inventory location that carries only its name.
 */
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Warehouse.Protocol
{
    public class WarehouseInventoryLocationProtocolDto : BaseDto
    {
        public string Name { get; set; }
    }
}
