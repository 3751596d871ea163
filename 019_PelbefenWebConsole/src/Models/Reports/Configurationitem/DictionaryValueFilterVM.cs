/*
 * Defines the filter for the value grid of one dictionary definition. Its data source reads 20
 * rows at a time from the DictionaryDefinitions controller's ValuesForGrid action and passes the
 * dictionary definition id as route data. The filter offers a single item, the value text with
 * string operators, and its Initialize does nothing, so the item list is the same before and after
 * that call.
 */
using Microsoft.Extensions.Localization;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.CMDB.ConfigurationItem;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonDataSource;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter.FilterItems;
using AutoMapper;

namespace Pelbefen.Web.Console.Models.Reports.Configurationitem
{
    public class DictionaryValueFilterVM : FilterVM<DictionaryValueVM>
    {
        /// <summary>
        /// Both constructors pass this name as the base filter key.
        /// </summary>
        const string _filterName = "FilterDictionaryValue";
        private IStringLocalizer _localizer;
        /// <summary>
        /// GetItems reads the Value label from this shared localizer; the constructor without
        /// localizers leaves it null.
        /// </summary>
        private IStringLocalizer _sharedlocalizer;
        Dictionary<string, string> dateOperators;
        Dictionary<string, string> timeOperators;
        Dictionary<string, string> dropDownOperators;
        Dictionary<string, string> bitOperators;
        Dictionary<string, string> stringOperators;
        Dictionary<string, string> numberOperators;
        Dictionary<string, string> likeOperators;
        Dictionary<string, string> byRelationTypeOperators;
        List<FilterItem> attributeValueItems;
        Dictionary<string, string> organizationalStructureLevelOperators;

        public DictionaryValueFilterVM(Guid dictionaryDefinitionId) : base(_filterName)
        {
            // The id travels as route data, so each instance reads only the values of its own
            // dictionary.
            DataSource = new AjaxDataSource(
              readAction: "ValuesForGrid",
              readController: "DictionaryDefinitions",
              routeData: new { dictionaryDefinitionId },
              pageSize: 20);
            GenerateOperators();
        }
        public DictionaryValueFilterVM(Guid dictionaryDefinitionId, IStringLocalizer localizer, IStringLocalizer sharedlocalizer) : base(_filterName)
        {
            _localizer = localizer;
            _sharedlocalizer = sharedlocalizer;
            DataSource = new AjaxDataSource(
              readAction: "ValuesForGrid",
              readController: "DictionaryDefinitions",
              routeData: new { dictionaryDefinitionId },
              pageSize: 20);
            // Operator texts use the shared localizer, the same one GetItems uses for the label.
            GenerateOperators(sharedlocalizer);
        }

        public override IEnumerable<FilterItem> GetItems()
        {

            // The key is the bare column name, Value, rather than a HorizonFilter path.
            yield return new FilterItem($"Value", _sharedlocalizer["Value"].Value, "string", stringOperators);
        }
        public override async Task Initialize(ApiContext apiContext, IMapper mapper)
        {

        }
        /// <summary>
        /// The parameterless constructor passes null here, and the like-operator label then falls
        /// back to its plain key.
        /// </summary>
        private void GenerateOperators(IStringLocalizer localizer = null)
        {
            this.dateOperators = FilterOperators.GetDateOperators(localizer);
            this.dropDownOperators = FilterOperators.GetDropDownOperators(localizer);
            this.bitOperators = FilterOperators.GetBitOperators(localizer);
            this.stringOperators = FilterOperators.GetStringOperators(localizer);
            this.numberOperators = FilterOperators.GetNumberOperators(localizer);
            this.likeOperators = new Dictionary<string, string>()
            {
                ["eq"] = localizer?["Like"].Value ?? "Like"
            };
        }
    }
}
