/*
 * Grid for the hardware issuance report, loaded from All on HardwareIssuancesReport. Each row
 * shows asset type, name, serial and inventory numbers, the recipient, their cost center and the
 * issuance date, followed by an action column.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Resources;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.AssetManagement.Reports
{
    public class HardwareIssuanceReportItemListGridVM : GridReportVM<HardwareIssuanceReportItemVM>
    {
        public HardwareIssuanceReportItemListGridVM() : base("GridHardwareIssuanceReportItems") { }

        /// <summary>
        /// Expression-bodied, so each read creates a new data source instance and the source cannot
        /// be replaced from outside.
        /// </summary>
        public override GridDataSource DataSource => new AjaxGridDataSource("All", "HardwareIssuancesReport");

        public override IEnumerable<GridColumn> GetColumns() {
            yield return new GridDataColumn("AssetType");
            // Asset name and person name render through dedicated templates. The return report
            // grid reuses both templates.
            yield return new GridDataColumn("AssetName").Template("hardwareIssuanceReportItemAssetNameTemplate");
            yield return new GridDataColumn("AssetSerialNo");
            yield return new GridDataColumn("AssetInventoryNo");
            yield return new GridDataColumn("PersonName").Template("hardwareIssuanceReportItemPersonNameTemplate");
            // Cost center is displayed, but users can neither filter nor sort by it.
            yield return new GridDataColumn("PersonCostCenter").Filterable(false).Sortable(false);            
            // The issuance date is rendered in the short date-time format.
            yield return new GridDataColumn("IssuanceDate").Format(GridDataColumnFormat.ShortDateTime);
            yield return new GridActionColumn();
        }
    }
}
