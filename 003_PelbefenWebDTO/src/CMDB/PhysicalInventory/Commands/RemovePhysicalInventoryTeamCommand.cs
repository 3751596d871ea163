/*
 * Request to delete an inventory team; it adds nothing to DeleteCommand.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.CMDB.PhysicalInventory.Commands
{
    public class RemovePhysicalInventoryTeamCommand : DeleteCommand
    {
    }
}
