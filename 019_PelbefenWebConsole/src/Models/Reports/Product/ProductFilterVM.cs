/*
 * Builds the product filter, which offers one field: the product type as a drop-down. The
 * constructors point the data source at Products and fill the operator dictionaries through
 * FilterOperators using the shared localizer. The separate localizer labels the field when
 * GetItems is enumerated.
 */
using AutoMapper;
using Microsoft.Extensions.Localization;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Product;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonDataSource;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter.FilterItems;

namespace Pelbefen.Web.Console.Models.Reports.Product;

public class ProductFilterVM : FilterVM<ProductVM>
{
    /// <summary>
    /// Set only by the two-localizer constructor; GetItems reads it for the field label.
    /// </summary>
    private IStringLocalizer localizer;

    private Dictionary<string, string> dateOperators;
    private Dictionary<string, string> dropDownOperators;
    private Dictionary<string, string> bitOperators;
    private Dictionary<string, string> stringOperators;
    private Dictionary<string, string> numberOperators;
    private Dictionary<string, string> likeOperators;
    private List<FilterItem>           attributeValueItems;

    public ProductFilterVM() : base("FilterProduct")
    {
        DataSource = new AjaxDataSource("All", "Products", null, 20);
        GenerateOperators();
    }

    public ProductFilterVM(IStringLocalizer localizer, IStringLocalizer sharedlocalizer) : base("FilterProduct")
    {
        this.localizer = localizer;
        DataSource     = new AjaxDataSource("All", "Products", null, 20);
        GenerateOperators(sharedlocalizer);
    }


    public override IEnumerable<FilterItem> GetItems()
    {
        // The key is a literal string, unlike the nameof keys in the other filters, so renaming a
        // ProductVM property does not change it.
        yield return new FilterItem("HorizonFilter.ProductTypeId",
                                    localizer["Product type"].Value, "number", dropDownOperators).Template("Editor");
    }


    /// <summary>
    /// The operator sets come from FilterOperators with a localizer that may be null; without one,
    /// the like label falls back to "Like".
    /// </summary>
    private void GenerateOperators(IStringLocalizer localizer = null)
    {
        this.dateOperators     = FilterOperators.GetDateOperators(localizer);
        this.dropDownOperators = FilterOperators.GetDropDownOperators(localizer);
        this.bitOperators      = FilterOperators.GetBitOperators(localizer);
        this.stringOperators   = FilterOperators.GetStringOperators(localizer);
        this.numberOperators   = FilterOperators.GetNumberOperators(localizer);
        this.likeOperators     = new Dictionary<string, string> { { "eq", localizer?["Like"].Value ?? "Like" } };
    }
}
