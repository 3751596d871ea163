/*
 * Configures the software product grid: rows come by Ajax from the All action of SoftwareProducts,
 * and it shows only the product name plus edit and delete commands.
 */
using Kendo.Mvc.UI;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.AssetManagement.Licenses
{
    public class SoftwareProductGridVM : GridReportVM<SoftwareProductVM>
    {

        public override GridDataSource DataSource { get; set; } = new AjaxGridDataSource("All", "SoftwareProducts");

        public SoftwareProductGridVM() : base("SoftwareProductsGrid")
        {
            AutoFill = true;
        }

        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn(nameof(SoftwareProductVM.SoftName));
            // Update and Delete only; this column offers no create action.
            yield return new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete);
        }
    }
}
