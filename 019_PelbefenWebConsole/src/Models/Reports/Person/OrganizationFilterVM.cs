/*
 * Builds the filter definition for the organizations list. Each constructor sets a 20-row AJAX
 * data source and the operator tables. Initialize then loads the organization attribute
 * definitions from the cached API client and turns each one into a typed FilterItem. GetItems
 * yields those items and then a fixed organization-type item. The call order is constructor,
 * awaited Initialize, then GetItems.
 */
using Kendo.Mvc.UI;
using Microsoft.Extensions.Localization;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Core.Organization;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonDataSource;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter.FilterItems;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Shared;

namespace Pelbefen.Web.Console.Models.Reports.Person
{
    public class OrganizationFilterVM : FilterVM<OrganizationVM>
    {
        /// <summary>
        /// Set only by the two-argument constructor; GetItems and the DateTime branch of Initialize
        /// read it for label text.
        /// </summary>
        IStringLocalizer localizer;

        Dictionary<string, string> dateOperators;

        Dictionary<string, string> dropDownOperators;

        Dictionary<string, string> bitOperators;

        Dictionary<string, string> stringOperators;

        Dictionary<string, string> numberOperators;

        Dictionary<string, string> likeOperators;

        /// <summary>
        /// Filled only by Initialize, and GetItems enumerates it, so Initialize must finish before
        /// GetItems is enumerated.
        /// </summary>
        List<FilterItem> attributeValueItems;

        public OrganizationFilterVM() : base("FilterOrganization")
        {
            DataSource = new AjaxDataSource("All", "Organizations", pageSize: 20);

            GenerateOperators();
        }

        public OrganizationFilterVM(IStringLocalizer localizer, IStringLocalizer sharedlocalizer) : base("FilterOrganization")
        {
            this.localizer = localizer;
            DataSource = new AjaxDataSource("All", "Organizations", pageSize: 20);

            GenerateOperators(sharedlocalizer);
        }

        /// <summary>
        /// Items are yielded lazily in a fixed order: every attribute item first, then the
        /// organization-type item with drop-down operators and the Editor template.
        /// </summary>
        public override IEnumerable<FilterItem> GetItems()
        {
            foreach (var item in attributeValueItems)
                yield return item;

            yield return new FilterItem("HorizonFilter.OrganizationTypeId", localizer["Organization type"].Value, "number", dropDownOperators).Template("Editor");
        }

        private void GenerateOperators(IStringLocalizer localizer = null)
        {
            dateOperators = FilterOperators.GetDateOperators(localizer);
            dropDownOperators = FilterOperators.GetDropDownOperators(localizer);
            bitOperators = FilterOperators.GetBitOperators(localizer);
            stringOperators = FilterOperators.GetStringOperators(localizer);
            numberOperators = FilterOperators.GetNumberOperators(localizer);
            // With a null localizer, as from the parameterless constructor, the single eq entry
            // falls back to the literal Like.
            likeOperators = new Dictionary<string, string>() { { "eq", localizer?["Like"].Value ?? "Like" } };
        }

        public override async Task Initialize(ApiContext apiContext, AutoMapper.IMapper mapper)
        {
            // attribute definitions
            attributeValueItems = new List<FilterItem>();

            var res = await apiContext.CachedAttributeDefinitions.GetAllAsync(Pelbefen.Shared.Common.MHModule.Structures, Pelbefen.Shared.Common.BusinessObjectType.Organization);
            // GroupBy keeps the first definition for each Name in list order, so of two
            // definitions named Region only the earlier one becomes a filter item.
            var attributeDefinitions = res.ToList();

            // Get Distinct attributes by name
            var uniqueAttributes = attributeDefinitions
                .GroupBy(x => x.Name)
                .Select(g => g.First())
                .ToList();

            // Names with any character other than a letter or digit are skipped, so Cost_Center
            // and Cost Center both drop out; definitions carrying a system attribute code are
            // excluded as well.
            foreach (var attrDef in uniqueAttributes.Where(x => x.Name.All(char.IsLetterOrDigit) && !x.SystemAttributeCode.HasValue))
            {
                // The key joins name and numeric data type, so Region with a DataType value of n
                // gives HorizonFilter.Attributes.Region.n; types the switch does not list keep
                // string and null operators.
                FilterItem item = new("HorizonFilter.Attributes." + attrDef.Name + "." + ((int)attrDef.DataType), attrDef.LabelTranslated, "string", null);

                switch (attrDef.DataType)
                {
                    case AttributeDataType.Bit:
                        item.Type = "boolean";
                        item.Operators = bitOperators;
                        break;
                    case AttributeDataType.DateTime:
                        // Start becomes Start followed by the localized word for date in
                        // parentheses.
                        item.Label = attrDef.LabelTranslated + " (" + localizer["date"].Value + ")";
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
                    // Dictionary values filter as numbers with drop-down operators, while
                    // dictionary references below filter as strings; both carry the dictionary
                    // definition id for the Editor template.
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
        }
    }
}
