using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.CMDB.Asset
{
    /// <summary>
    /// Grid of asset vendors, loaded by ajax from the AssetVendors controller's All action.
    /// </summary>
    public class AssetVendorGridVM : GridReportVM<AssetVendorVM>
    {
        public AssetVendorGridVM() : base("GridAssetVendors")
        {
        }

        public override GridDataSource DataSource => new AjaxGridDataSource("All", "AssetVendors");

        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn(nameof(AssetVendorVM.Name));
            yield return new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete);
        }
    }
}
