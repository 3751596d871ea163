/*
 * Defines the grid of inventory sheet headers. It can list the headers of every inventory or only
 * those of one inventory, which is passed as an AJAX route value to the AllHeaders action. Its
 * columns reach into the nested location, inventory, team and worker objects by dotted paths.
 * PhysicalInventorySheetHeaderListVM wraps the grid with the inventory id and name.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.AssetManagement.PhysicalInventory
{
    public class PhysicalInventorySheetHeaderGridVM : GridReportVM<PhysicalInventorySheetHeaderVM>
    {
        public PhysicalInventorySheetHeaderGridVM() : base("PhysicalInventorySheetHeadersGrid")
        {
            // The parameterless form sends no route value, so AllHeaders gets no inventoryId.
            this.DataSource = new AjaxGridDataSource("AllHeaders", "PhysicalInventories");
        }

        public PhysicalInventorySheetHeaderGridVM(Guid? inventoryId) : base("PhysicalInventorySheetHeadersGrid")
        {
            // The anonymous object's property name becomes the route parameter name, so it has to
            // match the action's parameter, inventoryId. A null id is still passed as a value.
            this.DataSource = new AjaxGridDataSource("AllHeaders", "PhysicalInventories", new { inventoryId = inventoryId });
        }

        /// <summary>
        /// The property has no initializer, so the value assigned in the constructor is the only
        /// default.
        /// </summary>
        public override GridDataSource? DataSource { get; set; }

        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn(nameof(PhysicalInventorySheetHeaderVM.SheetNumber)).Template("physicalInventorySheetHeaderSheetNumberTemplate");
            yield return new GridDataColumn(nameof(PhysicalInventorySheetHeaderVM.InventoryStart)).Format(GridDataColumnFormat.ShortDateTime);
            yield return new GridDataColumn(nameof(PhysicalInventorySheetHeaderVM.InventoryEnd)).Format(GridDataColumnFormat.ShortDateTime);
            // The column field is the dotted path "LocationStructure.Name", built with nameof so
            // that renaming a member keeps the path correct. The next three columns follow the
            // same pattern.
            yield return new GridDataColumn($"{nameof(PhysicalInventorySheetHeaderVM.LocationStructure)}.{nameof(Core.LocationStructure.LocationStructureVM.Name)}").Titled("Location").Template("physicalInventorySheetHeaderTemplateLocation");
            yield return new GridDataColumn($"{nameof(PhysicalInventorySheetHeaderVM.PhysicalInventory)}.{nameof(PhysicalInventoryVM.Name)}").Titled("Inventory");
            yield return new GridDataColumn($"{nameof(PhysicalInventorySheetHeaderVM.PhysicalInventoryTeam)}.{nameof(PhysicalInventoryTeamVM.Name)}").Titled("Team");
            yield return new GridDataColumn($"{nameof(PhysicalInventorySheetHeaderVM.Worker)}.{nameof(Core.Person.PersonVM.FullName)}").Titled("Worker");
            yield return new GridCrudColumn(GridCrudAction.Read);
        }
    }

    /// <summary>
    /// Groups the grid with the inventory it is filtered by, so the view can show the inventory's
    /// name above the grid.
    /// </summary>
    public class PhysicalInventorySheetHeaderListVM
    {
        public Guid? InventoryId { get; set; }
        public string? InventoryName { get; set; }

        public PhysicalInventorySheetHeaderGridVM Grid { get; set; }
    }
}
