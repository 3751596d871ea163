/*
 * Pairs a warehouse's id and name with the grid report listing its inventory.
 */
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.Warehouse
{
    public class WarehouseInventoryListForWarehouseVM
    {
        public Guid WarehouseId { get; set; }
        public string WarehouseName { get; set; }
        public IGridReport Grid { get; set; }
    }
}
