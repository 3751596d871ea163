/*
 * Defines the contract filter with a single field, OxStatus, which uses drop-down operators built
 * from the localizer passed to the constructor. The field label is a fixed string and is not
 * looked up in the localizer.
 */
using AutoMapper;
using Microsoft.Extensions.Localization;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Core.Document;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonDataSource;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter.FilterItems;

namespace Pelbefen.Web.Console.Models.Reports.Issue;

public class CRUContractFilterVM : FilterVM<CRUContractInlineVM>
{
    private Dictionary<string, string> DropDownOperators;

    public CRUContractFilterVM(IStringLocalizer localizer) : base("FilterCRUContract")
    {
        this.DropDownOperators = FilterOperators.GetDropDownOperators(localizer);
    }

    public override IEnumerable<FilterItem> GetItems()
    {
        // Typed as number and shown through the Editor template; nameof ties the key to the
        // property name.
        yield return new FilterItem($"HorizonFilter.{nameof(CRUContractInlineVM.OxStatus)}", "Status procesowy umowy", "number", DropDownOperators).Template("Editor");
    }
}
