/*
 * Defines the filter for the configuration item grid, whose data source reads 20 rows at a time
 * from the ConfigurationItems controller's AllForGrid action. The constructors build the operator
 * dictionaries once. Initialize then loads the configuration item attribute definitions and turns
 * each custom attribute into a filter item typed by its data type. It also adds items for the
 * name, description and organizational structure system attributes, and registers the asset CI
 * type tree. GetItems reads the list that Initialize builds, so Initialize must complete before
 * the items are enumerated.
 */
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.CMDB.AssetCIType;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.CMDB.ConfigurationItem;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonDataSource;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter.FilterItems;
using Kendo.Mvc.UI;
using AutoMapper;
using Pelbefen.Web.DTO.CMDB.AssetCIType;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;

namespace Pelbefen.Web.Console.Models.Reports.Configurationitem
{
    public class ConfigurationItemFilterVM : FilterVM<ConfigurationItemVM>
    {
        /// <summary>
        /// Localizer for the item labels; the parameterless constructor leaves it null.
        /// </summary>
        private IStringLocalizer localizer;
        Dictionary<string, string> dateOperators;
        Dictionary<string, string> timeOperators;
        Dictionary<string, string> dropDownOperators;
        Dictionary<string, string> bitOperators;
        Dictionary<string, string> stringOperators;
        Dictionary<string, string> numberOperators;
        Dictionary<string, string> likeOperators;
        Dictionary<string, string> byRelationTypeOperators;
        /// <summary>
        /// Filled by Initialize: custom attribute items come first, then the system attribute items
        /// added by MapSystemAttribute.
        /// </summary>
        List<FilterItem> attributeValueItems;
        Dictionary<string, string> organizationalStructureLevelOperators;

        public ConfigurationItemFilterVM() : base("FilterConfigurationItem")
        {
            DataSource = new AjaxDataSource(
              readAction: "AllForGrid",
              readController: "ConfigurationItems",
              pageSize: 20);
            GenerateOperators();
        }

        /// <summary>
        /// Item labels use localizer, while the operator texts use the shared localizer.
        /// </summary>
        public ConfigurationItemFilterVM(IStringLocalizer localizer, IStringLocalizer sharedlocalizer) : base("FilterConfigurationItem")
        {
            this.localizer = localizer;
            DataSource = new AjaxDataSource(
             readAction: "AllForGrid",
             readController: "ConfigurationItems",
             pageSize: 20);
            GenerateOperators(sharedlocalizer);
        }

        public override IEnumerable<FilterItem> GetItems()
        {
            // Yields the type filter first, then every attribute item in the order Initialize
            // added it, then three fixed items whose operator sets each hold a single eq entry.
            yield return new FilterItem("HorizonFilter.CITypeId", localizer["Configuration item type"].Value, "number", dropDownOperators)
            .Template("Editor");
            foreach (var attValItem in attributeValueItems)
            {
                yield return attValItem;
            }
            yield return new FilterItem("HorizonFilter.MyOrganizationalStructure", localizer["My organizational structure"].Value, "string", likeOperators)
            .Template("Editor");
            yield return new FilterItem("HorizonFilter.MyConfigurationItems", localizer["My configuration items"].Value, "string", byRelationTypeOperators)
            .Template("Editor");
            yield return new FilterItem("HorizonFilter.OrganizationalStructureLevel", localizer["Organizational structure - hierarchy level"].Value, "string", organizationalStructureLevelOperators)
            .Template("Editor");
        }
        public override async Task Initialize(ApiContext apiContext, IMapper mapper)
        {
            // A new list replaces the old one, so running Initialize again rebuilds the items
            // instead of duplicating them.
            attributeValueItems = new List<FilterItem>();
            var attributeDefinitions = await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.CMDB, BusinessObjectType.ConfigurationItem);
            // Definitions that share a Name collapse to the first one, because the name forms part
            // of the filter key. For example, two definitions named Cost keep only the first one's
            // label and data type.
            var uniqueSysyemAttributes = attributeDefinitions.GroupBy(o => o.Name).Select(g => g.First()).ToList();

            // Only custom attributes whose names are made of letters or digits become items. A
            // name with a space or an underscore is skipped, and an empty name passes because All
            // is true for no characters.
            foreach (var attDefinitnion in uniqueSysyemAttributes.Where(p => p.Name.All(char.IsLetterOrDigit) && !p.SystemAttributeCode.HasValue))
            {
                // The key embeds the name and the integer value of the data type. A data type the
                // switch does not list keeps the string type and whatever operators this
                // three-argument constructor gives.
                var attributeVm = new FilterItem($"HorizonFilter.Attributes.{attDefinitnion.Name}.{(int)attDefinitnion.DataType}", attDefinitnion.LabelTranslated, "string");
                switch (attDefinitnion.DataType)
                {
                    case AttributeDataType.Bit:
                        attributeVm.Type = "boolean";
                        attributeVm.Operators = bitOperators;
                        break;
                    case AttributeDataType.DateTime:
                        attributeVm.Type = "date";
                        attributeVm.Operators = dateOperators;
                        break;
                    case AttributeDataType.Decimal:
                        attributeVm.Type = "number";
                        attributeVm.Operators = numberOperators;
                        break;
                    case AttributeDataType.Numeric:
                        attributeVm.Type = "number";
                        attributeVm.Operators = numberOperators;
                        break;
                    case AttributeDataType.String:
                        attributeVm.Type = "string";
                        attributeVm.Operators = stringOperators;
                        break;
                    // Dictionary values are filtered as numbers with drop-down operators and carry
                    // their dictionary id for the editor template.
                    case AttributeDataType.DictionaryValue:
                        attributeVm.Type = "number";
                        attributeVm.Operators = dropDownOperators;
                        attributeVm.DictionaryId = attDefinitnion.DictionaryDefinitionId;
                        attributeVm.Template("Editor");
                        break;
                    // Dictionary references are matched as strings, yet they still carry their
                    // dictionary id for the editor.
                    case AttributeDataType.DictionaryReference:
                        attributeVm.Type = "string";
                        attributeVm.Operators = stringOperators;
                        attributeVm.DictionaryId = attDefinitnion.DictionaryDefinitionId;
                        attributeVm.Template("Editor");
                        break;
                }
                attributeValueItems.Add(attributeVm);
            }

            //Mapping system attributes
            var attributeDefinitionsSys = uniqueSysyemAttributes.Where(x => x.SystemAttributeCode != null).ToList();
            // System attributes are taken from the name-deduplicated list, so a system attribute
            // that shares its name with an earlier custom one is dropped.
            MapSystemAttribute(attributeDefinitionsSys);

            var dropDownTreeItemModelConverter = new DropDownTreeItemModelConverter();
            // CI types available for assets are mapped to view models, converted to drop-down tree
            // items and sorted by text, then stored under the CITypes key.
            var assetCiTypes = await apiContext.AssetCITypes.GetAllAwaiableFor(AssetCIType.Asset);
            var ciTypesVM = mapper.Map<List<AssetCITypeVM>>(assetCiTypes);
            var ciTypes = dropDownTreeItemModelConverter.Convert(ciTypesVM.Cast<IDropDownTreeItemModel>().ToList()).OrderBy(x => x.Text).ToList();

            DropDoownTreeModels.Add("CITypes", ciTypes);
        }
        /// <summary>
        /// Called with null from the parameterless constructor, where the three single-operator
        /// dictionaries fall back to their plain keys.
        /// </summary>
        private void GenerateOperators(IStringLocalizer localizer = null)
        {
            this.dateOperators = FilterOperators.GetDateOperators(localizer);
            this.timeOperators = FilterOperators.GetTimeOperators(localizer);
            this.dropDownOperators = FilterOperators.GetDropDownOperators(localizer);
            this.bitOperators = FilterOperators.GetBitOperators(localizer);
            this.stringOperators = FilterOperators.GetStringOperators(localizer);
            this.numberOperators = FilterOperators.GetNumberOperators(localizer);
            this.likeOperators = new Dictionary<string, string>()
            {
                ["eq"] = localizer?["Like"].Value ?? "Like"
            };
            // Each of these single-entry sets holds only an eq operator, and its text names the
            // special filter the set belongs to.
            this.byRelationTypeOperators = new Dictionary<string, string>()
            {
                ["eq"] = localizer?["Connected by relation of type"].Value ?? "Connected by relation of type"
            };
            this.organizationalStructureLevelOperators = new Dictionary<string, string>()
            {
                ["eq"] = localizer?["Organizational structure level"].Value ?? "Organizational structure level"
            };
        }

        /// <summary>
        /// Looks up each of the three system attribute codes once and adds an item only when a
        /// definition with that code exists. The item uses a fixed key rather than the attribute
        /// name, and the organizational structure item uses drop-down operators and the editor
        /// template.
        /// </summary>
        private void MapSystemAttribute(List<AttributeDefinitionDto> uniqueSysyemAttributes)
        {
            //Name
            var attDefinitnion = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.CIName);
            if (attDefinitnion != null)
                attributeValueItems.Add(new FilterItem($"HorizonFilter.Name", attDefinitnion.LabelTranslated, "string", stringOperators));
            //Description
            attDefinitnion = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.CIDescription);
            if (attDefinitnion != null)
                attributeValueItems.Add(new FilterItem($"HorizonFilter.Description", attDefinitnion.LabelTranslated, "string", stringOperators));
            //OrganizationalStructure
            attDefinitnion = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.CIOrganizationalStructure);
            if (attDefinitnion != null)
                attributeValueItems.Add(new FilterItem($"HorizonFilter.OrganizationalStructureId", attDefinitnion.LabelTranslated, "string", dropDownOperators)
                .Template("Editor"));
        }
    }
}
