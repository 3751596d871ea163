/*
 * Builds the user group filter with two text fields, name and description, both using string
 * operators. The constructors set the UserGroups data source and build the operator dictionaries.
 * The two-localizer constructor keeps the first localizer to label the fields and passes the
 * second to FilterOperators. Initialize only resets attributeValueItems and makes no API calls.
 */
using AutoMapper;
using Microsoft.Extensions.Localization;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Core.UserGroup;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonDataSource;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter.FilterItems;

namespace Pelbefen.Web.Console.Models.Reports.UserGroup;

public class UserGroupFilterVM : FilterVM<UserGroupVM>
{
    /// <summary>
    /// Stays null after the parameterless constructor; GetItems reads it when enumerated.
    /// </summary>
    private IStringLocalizer localizer;

    private Dictionary<string, string> dateOperators;
    private Dictionary<string, string> dropDownOperators;
    private Dictionary<string, string> bitOperators;
    private Dictionary<string, string> stringOperators;
    private Dictionary<string, string> numberOperators;
    private Dictionary<string, string> likeOperators;
    private List<FilterItem>           attributeValueItems;

    public UserGroupFilterVM() : base("FilterUserGroup")
    {
        DataSource = new AjaxDataSource("All", "UserGroups", null, 20);
        GenerateOperators();
    }

    public UserGroupFilterVM(IStringLocalizer localizer, IStringLocalizer sharedlocalizer) : base("FilterUserGroup")
    {
        this.localizer = localizer;
        DataSource     = new AjaxDataSource("All", "UserGroups", null, 20);
        GenerateOperators(sharedlocalizer);
    }

    /// <summary>
    /// Lazy: the labels are resolved at enumeration, after construction has built stringOperators.
    /// </summary>
    public override IEnumerable<FilterItem> GetItems()
    {
       yield return new FilterItem($"HorizonFilter.{nameof(UserGroupVM.Name)}",
                                   localizer["Name"].Value, "string", stringOperators);
       yield return new FilterItem($"HorizonFilter.{nameof(UserGroupVM.Description)}",
                                   localizer["Description"].Value, "string", stringOperators);
    }


    /// <summary>
    /// Builds every operator set from FilterOperators; with no localizer, the like operator's label
    /// is the literal "Like".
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
    /// <summary>
    /// Replaces attributeValueItems with a new empty list on each call; nothing is awaited.
    /// </summary>
    public override async Task Initialize(ApiContext apiContext, IMapper mapper)
    {
        attributeValueItems = new List<FilterItem>();
    }
}
