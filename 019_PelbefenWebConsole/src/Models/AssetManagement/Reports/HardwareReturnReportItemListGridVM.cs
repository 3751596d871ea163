/*
 * Grid for the hardware return report, loaded from All on HardwareReturnsReport. It mirrors the
 * issuance report layout but binds the return person and the return date.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Resources;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.AssetManagement.Reports
{
    public class HardwareReturnReportItemListGridVM : GridReportVM<HardwareReturnReportItemVM>
    {
        public HardwareReturnReportItemListGridVM() : base("GridHardwareReturnReportItems") { }

        /// <summary>
        /// Expression-bodied, so every read creates a new data source instance.
        /// </summary>
        public override GridDataSource DataSource => new AjaxGridDataSource("All", "HardwareReturnsReport");

        public override IEnumerable<GridColumn> GetColumns() {
            yield return new GridDataColumn("AssetType");
            // Reuses the issuance report's asset name template, and the person column below reuses
            // its person name template.
            yield return new GridDataColumn("AssetName").Template("hardwareIssuanceReportItemAssetNameTemplate");
            yield return new GridDataColumn("AssetSerialNo");
            yield return new GridDataColumn("AssetInventoryNo");
            yield return new GridDataColumn("ReturnPersonName").Template("hardwareIssuanceReportItemPersonNameTemplate");
            // Cost center stays neither filterable nor sortable.
            yield return new GridDataColumn("PersonCostCenter").Filterable(false).Sortable(false);
            // The return date is rendered in the short date-time format.
            yield return new GridDataColumn("ReturnDate").Format(GridDataColumnFormat.ShortDateTime);

            yield return new GridActionColumn();
        }
    }
}
