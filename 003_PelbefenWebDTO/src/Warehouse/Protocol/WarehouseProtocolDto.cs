/*
 * Minimal protocol view of a warehouse that carries only its name.
 */
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Warehouse.Protocol
{
    public class WarehouseProtocolDto : BaseDto
    {
        public string Name { get; set; }

    }
}
