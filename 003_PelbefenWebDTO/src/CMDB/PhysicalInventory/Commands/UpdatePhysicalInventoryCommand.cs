/*
 * Request to update an inventory; its only added field is Name, which is null until set despite
 * its non-null type.
 */
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.CMDB.Asset;

namespace Pelbefen.Web.DTO.CMDB.PhysicalInventory.Commands
{
    public class UpdatePhysicalInventoryCommand : UpdateCommand
    {
        public string Name { get; set; } = default!;
    }
}
