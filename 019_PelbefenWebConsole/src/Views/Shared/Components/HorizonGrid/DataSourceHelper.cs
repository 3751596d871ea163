namespace Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid
{
    /// <summary>
    /// Action names grids read their data from.
    /// </summary>
    public static class DataSourceActionName
    {
        public const string All = "All";
    }

    /// <summary>
    /// Controller names grids read their data from (the controller class name without
    /// "Controller").
    /// </summary>
    public static class DataSourceHelper
    {
        public const string Warehouses = "Warehouses";
        public const string WarehouseInventories = "WarehouseInventories";
        public const string WarehouseInventoryLocations = "WarehouseInventoryLocations";
        public const string WarehouseInventoryRelations = "WarehouseInventoryRelations";
        public const string VDataStores = "VDataStores";
    }
}
