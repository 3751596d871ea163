/*
 * Request to create an inventory team from a Name and an optional list of worker Guids in
 * WokerIds.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.CMDB.PhysicalInventory.Commands
{
    public class CreatePhysicalInventoryTeamCommand : CreateCommand
    {
        public string Name { get; set; } = default!;
        public List<Guid>? WokerIds { get; set; }
    }
}
