/*
 * Defines the filter for the organizational structure tree: constructors point the data source at
 * the GetTree action of OrganizationalStructures and build operator dictionaries from the shared
 * localizer, and GetItems offers a single organization field.
 */
using Microsoft.Extensions.Localization;
using Pelbefen.Web.Console.Models.Core.OrganizationalStructure;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonDataSource;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter.FilterItems;
using Pelbefen.Web.ApiClient;
using AutoMapper;

namespace Pelbefen.Web.Console.Models.Reports.Person
{

    public class OrganizationalStructureFilterVM : FilterVM<OrganizationalStructureVM>
    {
        IStringLocalizer _localizer, _sharedlocalizer;


        /// <summary>
        /// Declared nullable, yet both constructors assign every dictionary through
        /// GenerateOperators.
        /// </summary>
        Dictionary<string, string>? dateOperators;

        Dictionary<string, string>? dropDownOperators;

        Dictionary<string, string>? bitOperators;

        Dictionary<string, string>? stringOperators;

        Dictionary<string, string>? numberOperators;
        Dictionary<string, string>? likeOperators;

        public OrganizationalStructureFilterVM() : base("OrganizationalStructureFilter")
        {
            DataSource = new AjaxDataSource("GetTree", "OrganizationalStructures", null, 20);
            GenerateOperators();
        }

        /// <summary>
        /// The shared localizer supplies both the organization label in GetItems and the operator
        /// names.
        /// </summary>
        public OrganizationalStructureFilterVM(IStringLocalizer localizer, IStringLocalizer sharedlocalizer) : base("OrganizationalStructureFilter")
        {
            this._localizer = localizer;
            _sharedlocalizer = sharedlocalizer;
            DataSource = new AjaxDataSource("GetTree", "OrganizationalStructures", null, 20);
            GenerateOperators(sharedlocalizer);
        }




        public override IEnumerable<FilterItem> GetItems()
        {
            // Keyed HorizonFilter.OrganizationIds with drop-down operators and the Editor
            // template; the label needs the shared localizer, which only the two-localizer
            // constructor sets.
            yield return new FilterItem("HorizonFilter.OrganizationIds", _sharedlocalizer["Organization"].Value, "string", dropDownOperators).Template("Editor");
        }

        void GenerateOperators(IStringLocalizer? localizer = null)
        {

            dateOperators = FilterOperators.GetDateOperators(localizer);
            dropDownOperators = FilterOperators.GetDropDownOperators(localizer);
            bitOperators = FilterOperators.GetBitOperators(localizer);
            stringOperators = FilterOperators.GetStringOperators(localizer);
            numberOperators = FilterOperators.GetNumberOperators(localizer);
            // One eq entry labelled Like, falling back to the literal Like when the localizer or
            // its Value is null.
            likeOperators = new Dictionary<string, string>(){
                { "eq", localizer?["Like"].Value ?? "Like" }
            };
        }

        /// <summary>
        /// Nothing is loaded here; the organization item depends only on the localizer.
        /// </summary>
        public override async Task Initialize(ApiContext apiContext, IMapper mapper)
        {
        }
    }
}
