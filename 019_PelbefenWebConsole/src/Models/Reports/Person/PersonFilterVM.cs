/*
 * Builds the filter definition for the persons list, on the same pattern as the organization
 * filter. The constructors set a 20-row AJAX data source and the operator tables, including a
 * single-entry table for the managed-by-me filters. Initialize loads the person attribute
 * definitions and turns them into typed FilterItems. It also fetches the organizational structures
 * and stores them as drop-down tree models under a named key. GetItems yields the attribute items
 * and then seven fixed person filters. Initialize must be awaited before GetItems is enumerated.
 */
using Kendo.Mvc.UI;
using Microsoft.Extensions.Localization;
using NCalc;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Core.OrganizationalStructure;
using Pelbefen.Web.Console.Models.Core.Person;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonDataSource;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter.FilterItems;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Core.OrganizationalStructure;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Shared;

namespace Pelbefen.Web.Console.Models.Reports.Person
{
    public class PersonFilterVM : FilterVM<PersonVM>
    {
        /// <summary>
        /// Assigned only by the two-argument constructor; GetItems reads it for every fixed item
        /// label.
        /// </summary>
        IStringLocalizer localizer;

        Dictionary<string, string> dateOperators;

        Dictionary<string, string> dropDownOperators;

        Dictionary<string, string> bitOperators;

        Dictionary<string, string> stringOperators;

        Dictionary<string, string> numberOperators;

        Dictionary<string, string> likeOperators;

        Dictionary<string, string> managedByOperators;

        /// <summary>
        /// Created by Initialize and read by GetItems, which enumerates it before yielding any
        /// fixed item.
        /// </summary>
        List<FilterItem> attributeValueItems;

        public PersonFilterVM() : base("FilterPerson")
        {
            DataSource = new AjaxDataSource("All", "Persons", pageSize: 20);

            GenerateOperators();
        }

        public PersonFilterVM(IStringLocalizer localizer, IStringLocalizer sharedlocalizer) : base("FilterPerson")
        {
            this.localizer = localizer;
            DataSource = new AjaxDataSource("All", "Persons", pageSize: 20);

            GenerateOperators(sharedlocalizer);
        }

        /// <summary>
        /// Attribute items come first, then the fixed filters in the order written; all but the
        /// last use the Editor template.
        /// </summary>
        public override IEnumerable<FilterItem> GetItems()
        {
            foreach (var item in attributeValueItems)
                yield return item;

            // The relation filter uses the single-entry Like table, so eq is its only operator.
            yield return new FilterItem("HorizonFilter.PersonRelation", localizer["Person related to user"].Value, "string", likeOperators).Template("Editor");
            // Both managed-by-me filters share one table whose only key is eq, labelled Managed by
            // me when no localizer is given.
            yield return new FilterItem("HorizonFilter.FromOrganizationalStructureManagedByMe", localizer["From organizational structure"].Value, "string", managedByOperators).Template("Editor");
            yield return new FilterItem("HorizonFilter.FromLocationStructureManagedByMe", localizer["From location structure"].Value, "string", managedByOperators).Template("Editor");
            yield return new FilterItem("HorizonFilter.OrganizationalStructureId", localizer["Organizational structure"].Value, "string", dropDownOperators).Template("Editor");
            yield return new FilterItem("HorizonFilter.DomainControllerId", localizer["Domain controller"].Value, "string", dropDownOperators).Template("Editor");
            yield return new FilterItem("HorizonFilter.UserGroupId", localizer["User group"].Value, "string", dropDownOperators).Template("Editor");
            // The subordinates filter is a plain boolean with the bit operators and no custom
            // editor template.
            yield return new FilterItem("HorizonFilter.HasSubordinates", localizer["User has subordinates"].Value, "boolean", bitOperators);
        }

        private void GenerateOperators(IStringLocalizer localizer = null)
        {
            dateOperators = FilterOperators.GetDateOperators(localizer);
            dropDownOperators = FilterOperators.GetDropDownOperators(localizer);
            bitOperators = FilterOperators.GetBitOperators(localizer);
            stringOperators = FilterOperators.GetStringOperators(localizer);
            numberOperators = FilterOperators.GetNumberOperators(localizer);
            likeOperators = new Dictionary<string, string>() { { "eq", localizer?["Like"].Value ?? "Like" } };
            // The ?? fallback keeps an English label whenever GenerateOperators is called without
            // a localizer.
            managedByOperators = new Dictionary<string, string>() { { "eq", localizer?["Managed by me"].Value ?? "Managed by me" } };
        }
        public override async Task Initialize(ApiContext apiContext, AutoMapper.IMapper mapper)
        {
            // attribute definitions
            attributeValueItems = new List<FilterItem>();

            var res = await apiContext.CachedAttributeDefinitions.GetAllAsync(Pelbefen.Shared.Common.MHModule.Structures, Pelbefen.Shared.Common.BusinessObjectType.Person);
            // As in the grouping below, duplicate names collapse to their first definition in list
            // order before any filtering.
            var attributeDefinitions = res.ToList();

            // Get Distinct attributes by name
            var uniqueAttributes = attributeDefinitions
                .GroupBy(x => x.Name)
                .Select(g => g.First())
                .ToList();

            // Only names made entirely of letters or digits and without a system attribute code
            // become attribute items; Home Office, with its space, is skipped.
            foreach (var attrDef in uniqueAttributes.Where(x => x.Name.All(char.IsLetterOrDigit) && !x.SystemAttributeCode.HasValue))
            {
                // The key is HorizonFilter.Attributes.Name.n, where n is the integer value of
                // DataType; any DataType not listed keeps the string type and null operators.
                FilterItem item = new("HorizonFilter.Attributes." + attrDef.Name + "." + ((int)attrDef.DataType), attrDef.LabelTranslated, "string", null);

                switch (attrDef.DataType)
                {
                    case AttributeDataType.Bit:
                        item.Type = "boolean";
                        item.Operators = bitOperators;
                        break;
                    case AttributeDataType.DateTime:
                        // Unlike the organization filter, date labels here get no date suffix.
                        item.Type = "date";
                        item.Operators = dateOperators;
                        break;
                    case AttributeDataType.Numeric:
                        item.Type = "number";
                        item.Operators = numberOperators;
                        break;
                    case AttributeDataType.Decimal:
                        item.Type = "number";
                        item.Operators = numberOperators;
                        break;
                    case AttributeDataType.String:
                        item.Type = "string";
                        item.Operators = stringOperators;
                        break;
                    // Dictionary values filter as numbers with drop-down operators, and references
                    // filter as strings; both pass DictionaryDefinitionId to the Editor template.
                    case AttributeDataType.DictionaryValue:
                        item.Type = "number";
                        item.Operators = dropDownOperators;
                        item.DictionaryId = attrDef.DictionaryDefinitionId;
                        item.Template("Editor");
                        break;
                    case AttributeDataType.DictionaryReference:
                        item.Type = "string";
                        item.Operators = stringOperators;
                        item.DictionaryId = attrDef.DictionaryDefinitionId;
                        item.Template("Editor");
                        break;
                }

                attributeValueItems.Add(item);
            }

            // System attributes
            var systemAttributes = uniqueAttributes.Where(x => x.SystemAttributeCode.HasValue).ToList();
            MapSystemAttribute(systemAttributes);

            //organization structures
            DropDownTreeItemModelConverter dropDownConverter = new();
            // The structures are fetched without any filter, then AutoMapper converts the DTOs
            // into OrganizationalStructureVM objects.
            var organizationalStructureDtos = await apiContext.OrganizationalStructures.GetAllAsync();

            List<OrganizationalStructureVM> organizationalStructureVMs = mapper.Map<List<OrganizationalStructureVM>>(organizationalStructureDtos);

            // Cast throws InvalidCastException if any view model does not implement
            // IDropDownTreeItemModel; the converter receives the list in mapped order.
            List<DropDownTreeItemModel> dropDownOrganizationalStructureModels = dropDownConverter.Convert(organizationalStructureVMs.Cast<IDropDownTreeItemModel>().ToList());

            // The tree is registered under the OrganizationalStructures key, which the drop-down
            // lookup for this filter uses.
            DropDoownTreeModels.Add("OrganizationalStructures", dropDownOrganizationalStructureModels);

        }

        private void MapSystemAttribute(List<AttributeDefinitionDto> uniqueSysyemAttributes)
        {

        }
    }
}
