/*
 * Request to update a team's Name and optional WokerIds Guids, using the same fields as the create
 * request.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.CMDB.PhysicalInventory.Commands
{
    public class UpdatePhysicalInventoryTeamCommand : UpdateCommand
    {
        public string Name { get; set; } = default!;
        public List<Guid>? WokerIds { get; set; }
    }
}
