/*
 * Pairs an inventory location's id and name with the grid report shown for it.
 */
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.Warehouse
{
    public class WarehouseInventoryListForLocationVM
    {
        public Guid WarehouseInventoryLocationId { get; set; }
        public string LocationName { get; set; }
        public IGridReport Grid { get; set; }
    }
}
