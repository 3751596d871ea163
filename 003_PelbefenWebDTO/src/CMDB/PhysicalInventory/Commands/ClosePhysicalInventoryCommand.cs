/*
 * Request to close a physical inventory; it adds no fields to UpdateCommand.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.CMDB.PhysicalInventory.Commands
{
    public class ClosePhysicalInventoryCommand : UpdateCommand
    {
    }
}
