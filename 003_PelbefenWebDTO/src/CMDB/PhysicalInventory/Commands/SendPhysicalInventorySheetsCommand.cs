/*
 * Request carrying a batch of sheet headers, each of which may hold its own item rows.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.CMDB.PhysicalInventory.Commands
{
    public class SendPhysicalInventorySheetsCommand : CreateCommand
    {
        public List<PhysicalInventorySheetHeaderDto>? Sheets { get; set; }
    }
}
