using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonDataSource;

namespace Pelbefen.Web.Console.Models.Product;

/// <summary>
/// Product picker; items load from the AllForList action of the Products controller.
/// </summary>
public class ProductMultiSelectVM : MultiSelectVM<ProductListInlineVM>
{
    public override AjaxDataSource DataSource { get; set; } = new AjaxDataSource("AllForList", "Products");

    public ProductMultiSelectVM(string key) : base(key)
    {
        DataTextField = nameof(ProductListInlineVM.Name);
        DataValueField = nameof(ProductListInlineVM.Id);
    }
}
