/*
 * Defines the physical inventory list grid, which loads its rows by AJAX from the AllForGrid
 * action of PhysicalInventories. The AutoFill flag is set by the constructor and later decides in
 * GetColumns which single action column is added.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.AssetManagement.PhysicalInventory
{
    public class PhysicalInventoryGridVM : GridReportVM<PhysicalInventoryVM>
    {
        /// <summary>
        /// The property initializer runs before either constructor body, so both constructors get
        /// the same data source.
        /// </summary>
        public override GridDataSource? DataSource { get; set; } = new AjaxGridDataSource("AllForGrid", "PhysicalInventories");

        public PhysicalInventoryGridVM() : base("PhysicalInventoriesGrid")
        {
        }

        /// <summary>
        /// The parameterless constructor leaves AutoFill at whatever GridReportVM sets. This
        /// overload lets the caller choose between the editable grid and the read-only grid.
        /// </summary>
        public PhysicalInventoryGridVM(bool autofill) : base("PhysicalInventoriesGrid")
        {
            this.AutoFill = autofill;
        }

        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn(nameof(PhysicalInventoryVM.Name)).Template("physicalInventoryNameTemplate");
            yield return new GridDataColumn(nameof(PhysicalInventoryVM.InventoryStart)).Format(GridDataColumnFormat.ShortDateTime).Template("physicalInventoryStartTemplate");
            yield return new GridDataColumn(nameof(PhysicalInventoryVM.InventoryEnd)).Format(GridDataColumnFormat.ShortDateTime);
            // The location path column can be filtered but not sorted, and is hidden at first. It
            // renders through the HTML template, so the path value is shown as markup.
            yield return new GridDataColumn(nameof(PhysicalInventoryVM.LocationStructureFormattedPath)).Sortable(false).Filterable(true).Template("htmlTemplate").Hide();
            // With AutoFill true, the last column is an update button; otherwise it is a read
            // button. The grid never has both.
            if (AutoFill)
            {
                yield return new GridCrudColumn(GridCrudAction.Update);
            }
            else
            {
                yield return new GridCrudColumn(GridCrudAction.Read);
            }
        }
    }
}
