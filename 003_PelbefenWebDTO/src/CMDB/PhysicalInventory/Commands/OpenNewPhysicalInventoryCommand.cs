/*
 * Request to open a new inventory with a Name and an optional list of location structure Guids.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.CMDB.PhysicalInventory.Commands
{
    public class OpenNewPhysicalInventoryCommand : CreateCommand
    {
        public string Name { get; set; } = default!;
        public List<Guid>? LocationStructures { get; set; }
    }
}
