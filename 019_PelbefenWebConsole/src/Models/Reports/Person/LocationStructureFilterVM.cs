/*
 * Defines the filter for the location structure tree: constructors point the data source at the
 * GetTree action of LocationStructures and build operator dictionaries from the shared localizer,
 * and GetItems offers a single organization field.
 */
using Microsoft.Extensions.Localization;
using Pelbefen.Web.Console.Models.Core.LocationStructure;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonDataSource;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter.FilterItems;
using Pelbefen.Web.ApiClient;
using AutoMapper;

namespace Pelbefen.Web.Console.Models.Reports.Person
{

    public class LocationStructureFilterVM : FilterVM<LocationStructureVM>
    {
        IStringLocalizer _localizer, _sharedlocalizer;


        Dictionary<string, string> dateOperators;

        Dictionary<string, string> dropDownOperators;

        Dictionary<string, string> bitOperators;

        Dictionary<string, string> stringOperators;

        Dictionary<string, string> numberOperators;
        Dictionary<string, string> likeOperators;

        public LocationStructureFilterVM() : base("LocationStructureFilter")
        {
            DataSource = new AjaxDataSource("GetTree", "LocationStructures", null, 20);
            GenerateOperators();
        }

        /// <summary>
        /// The shared localizer supplies the organization label in GetItems as well as the operator
        /// names.
        /// </summary>
        public LocationStructureFilterVM(IStringLocalizer localizer, IStringLocalizer sharedlocalizer) : base("LocationStructureFilter")
        {
            this._localizer = localizer;
            _sharedlocalizer = sharedlocalizer;
            DataSource = new AjaxDataSource("GetTree", "LocationStructures", null, 20);
            GenerateOperators(sharedlocalizer);
        }




        public override IEnumerable<FilterItem> GetItems()
        {
            // The organization field uses the HorizonFilter.OrganizationIds key with drop-down
            // operators and the Editor template; its label comes from the shared localizer, which
            // only the two-localizer constructor sets.
            yield return new FilterItem("HorizonFilter.OrganizationIds", _sharedlocalizer["Organization"].Value, "string", dropDownOperators).Template("Editor");
        }

        void GenerateOperators(IStringLocalizer? localizer = null)
        {

            dateOperators = FilterOperators.GetDateOperators(localizer);
            dropDownOperators = FilterOperators.GetDropDownOperators(localizer);
            bitOperators = FilterOperators.GetBitOperators(localizer);
            stringOperators = FilterOperators.GetStringOperators(localizer);
            numberOperators = FilterOperators.GetNumberOperators(localizer);
            // A single eq entry labelled Like; a null localizer or a null Value falls back to the
            // literal Like.
            likeOperators = new Dictionary<string, string>(){
                { "eq", localizer?["Like"].Value ?? "Like" }
            };
        }

        /// <summary>
        /// Nothing is fetched here; the organization item is built from the localizer alone.
        /// </summary>
        public override async Task Initialize(ApiContext apiContext, IMapper mapper)
        {
            
        }
    }
}
