/*
 * Holds five grid reports for the warehouses index: inventory, documents, products, warehouses and
 * inventory locations, each set by the caller.
 */
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.Warehouse
{
    public class WarehousesIndexVM
    {
        public IGridReport InventoryListGrid {  get; set; }
        public IGridReport DocumentListGrid {  get; set; }
        public IGridReport ProductListGrid {  get; set; }
        public IGridReport WarehouseListGrid { get; set; }
        public IGridReport InventoryLocationListGrid { get; set; }
    }
}
