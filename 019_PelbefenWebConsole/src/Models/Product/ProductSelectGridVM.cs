/*
 * Configures the grid used to pick products. The constructor fixes its behaviour and points it at
 * the All action of the Products controller. GetColumns then yields the columns in display order.
 */
namespace Pelbefen.Web.Console.Models.Product;

using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

/// <summary>
/// Product grid used for picking products: a row click does not open details and grid state stays
/// out of the URL.
/// </summary>
public class ProductSelectGridVM : GridReportVM<ProductVM>
{
    public ProductSelectGridVM(string key, bool disableFiltering = false, bool deffered = false) : base(key)
    {
        this.RowClickDetails = false;
        this.PersistStateToUrl = false;
        this.DisableFiltering = disableFiltering;
        this.Deffered = deffered;
        this.DataSource = new AjaxGridDataSource("All", "Products");
    }

    public override IEnumerable<GridColumn> GetColumns()
    {
        yield return new GridDataColumn(nameof(ProductVM.Identifier));
        yield return new GridDataColumn(nameof(ProductVM.NameTranslated)).Titled("Name");
        // The nested path is given as a string, not through nameof, so renaming a ProductVM member
        // won't update it. The column renders with nullableRefTemplate.
        yield return new GridDataColumn("ProductType.NameTranslated").Titled("Product type").Template("nullableRefTemplate");
        yield return new GridDataColumn(nameof(ProductVM.Vendor));
        yield return new GridDataColumn(nameof(ProductVM.VendorModel));
        // {0:n} adds group separators and the culture's default two decimals, so 1234.5 shows as
        // 1,234.50 under en-US.
        yield return new GridDataColumn(nameof(ProductVM.NetPrice)).Format("{0:n}");
    }
}
