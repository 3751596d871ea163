/*
 * Builds the filter definition for the asset management report, which loads asset rows through an
 * Ajax data source. The constructors prepare one shared set of operator dictionaries for each
 * value type, such as dates, numbers, strings, dropdowns and yes/no values. Initialize then reads
 * the cached asset attribute definitions and turns them into extra filter items. Custom attributes
 * are mapped by their data type, and system attributes are mapped by their system code. GetItems
 * yields a fixed list of built-in asset filters first and then the items that Initialize
 * collected, so Initialize has to finish before GetItems is enumerated.
 */
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonDataSource;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter.FilterItems;
using System.Linq;

namespace Pelbefen.Web.Console.Models.Reports.CMDB
{
    /// <summary>
    /// Filter model for the asset report: it pairs each filterable asset field with a key, a label,
    /// a value type and the operators allowed for it.
    /// </summary>
    public class AssetManagementFilterVM : FilterVM<Models.CMDB.Asset.AssetVM>
    {
        /// <summary>
        /// Localizer for the filter labels in GetItems and for the label of likeOperators. It is
        /// only assigned by the localizing constructor and stays null after the parameterless one.
        /// </summary>
        private IStringLocalizer _localizer;

        /// <summary>
        /// Operator dictionaries map an operator code to its display label. GenerateOperators fills
        /// them all, and the same instances are handed to every filter item of the matching value
        /// type.
        /// </summary>
        private Dictionary<string, string> DateOperators;
        private Dictionary<string, string> TimeOperators;
        private Dictionary<string, string> DropDownOperators;
        private Dictionary<string, string> StringOperators;
        private Dictionary<string, string> BitOperators;
        private Dictionary<string, string> NumberOperators;
        /// <summary>
        /// Holds a single "eq" entry. It is shown for the "My ..." filters, where the label reads
        /// as Like instead of a plain equality operator.
        /// </summary>
        private Dictionary<string, string> likeOperators;
        /// <summary>
        /// Holds a single "eq" entry whose label is the hierarchy-level text. It is used only by
        /// the OrganizationalStructureLevel filter.
        /// </summary>
        private Dictionary<string, string> organizationalStructureLevelOperators;

        /// <summary>
        /// Parameterless constructor: it uses the default filter key and builds the operators with
        /// a null localizer, so every operator label falls back to its untranslated text.
        /// </summary>
        public AssetManagementFilterVM() : base("FilterAssetManagement")
        {
            // Report rows come from the "AllReportData" endpoint under "Assets".
            DataSource = new AjaxDataSource("AllReportData", "Assets");
            GenerateOperators();
        }
        /// <summary>
        /// Localizing constructor: localizer translates this filter's own labels, sharedlocalizer
        /// translates the common operator labels, and key lets a caller reuse the model under
        /// another filter name.
        /// </summary>
        public AssetManagementFilterVM(IStringLocalizer localizer, IStringLocalizer sharedlocalizer, string key = "FilterAssetManagement") : base(key)
        {
            DataSource = new AjaxDataSource("AllReportData", "Assets");
            // _localizer must be assigned before GenerateOperators runs, because likeOperators
            // reads its label from _localizer. Swapping these two lines would leave the Like label
            // untranslated.
            _localizer = localizer;
            GenerateOperators(sharedlocalizer);
        }

        /// <summary>
        /// Filter items built from attribute definitions. Initialize assigns a new list, and
        /// GetItems appends these items after the fixed ones, so this stays null until Initialize
        /// has run.
        /// </summary>
        public List<FilterItem> attributeValueItems;

        /// <summary>
        /// Loads the asset attribute definitions for the CMDB module and builds one filter item for
        /// each usable custom attribute. It then hands the system attributes to MapSystemAttribute,
        /// which appends its items to the same list. Each call starts from an empty list, so
        /// calling it again rebuilds the items rather than adding duplicates.
        /// </summary>
        public override async Task Initialize(ApiContext apiContext, AutoMapper.IMapper mapper)
        {
            // The list is replaced on every call, so items from an earlier Initialize are dropped.
            attributeValueItems = new List<FilterItem>();
            var attributes = await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.CMDB, BusinessObjectType.Asset, false);
            // Keeps only the first definition for each name, in the order the cache returned them.
            // For example, two definitions both named "Color" yield one filter item, built from
            // whichever came first. This also applies to system attributes, because they are split
            // out of the deduplicated list.
            var uniqueAttributes = attributes.GroupBy(c => c.Name)
                .Select(g => g.First()).ToList();

            // Custom attributes only: a name must consist solely of letters and digits, so a name
            // such as "Serial No" or "Part_No" produces no filter item. Definitions that carry a
            // system code are handled separately.
            foreach (var attribute in uniqueAttributes.Where(c => c.Name.All(char.IsLetterOrDigit) && !c.SystemAttributeCode.HasValue))
            {
                // The key encodes the attribute name and the numeric value of its data type. For
                // an attribute named "Color" whose DataType has numeric value 3, the key is
                // "HorizonFilter.Attributes.Color.3". The item starts as a string filter, which
                // the switch may override.
                FilterItem item = new FilterItem($"HorizonFilter.Attributes.{attribute.Name}.{(int)attribute.DataType}", attribute.LabelTranslated, "string");

                // Chooses the value type and operator set from the attribute's data type. A data
                // type not listed here keeps the "string" type from the constructor, gets no
                // operators assigned here, and is still added to the list.
                switch (attribute.DataType)
                {
                    case AttributeDataType.Bit:
                        item.Type = "boolean";
                        item.Operators = BitOperators;
                        break;
                    case AttributeDataType.DateTime:
                        item.Type = "date";
                        item.Operators = DateOperators;
                        break;
                    // Numeric and Decimal attributes both become number filters with the number
                    // operators.
                    case AttributeDataType.Numeric:
                        item.Type = "number";
                        item.Operators = NumberOperators;
                        break;
                    case AttributeDataType.Decimal:
                        item.Type = "number";
                        item.Operators = NumberOperators;
                        break;
                    case AttributeDataType.String:
                        item.Type = "string";
                        item.Operators = StringOperators;
                        break;
                    // Dictionary values are filtered by their numeric id through the dropdown
                    // operators. DictionaryId tells the Editor template which dictionary to offer
                    // as choices.
                    case AttributeDataType.DictionaryValue:
                        item.Type = "number";
                        item.Operators = DropDownOperators;
                        item.DictionaryId = attribute.DictionaryDefinitionId;
                        item.Template("Editor");
                        break;
                    // Dictionary references are also edited with the dictionary-backed Editor
                    // template, but they compare as strings with the string operators.
                    case AttributeDataType.DictionaryReference:
                        item.Type = "string";
                        item.Operators = StringOperators;
                        item.DictionaryId = attribute.DictionaryDefinitionId;
                        item.Template("Editor");
                        break;
                }

                attributeValueItems.Add(item);
            }

            // System attributes are taken from the name-deduplicated list. A system definition
            // that shares its name with an earlier definition is therefore never mapped.
            var systemAttributes = uniqueAttributes.Where(x => x.SystemAttributeCode.HasValue).ToList();

            // Runs after the custom attributes are added, so system attribute items come after
            // them in attributeValueItems and in GetItems.
            MapSystemAttribute(systemAttributes);

        }

        /// <summary>
        /// Fills every operator dictionary from FilterOperators, passing along the given localizer.
        /// With a null localizer, as in the parameterless constructor, the labels are whatever
        /// FilterOperators produces without translation, and the two local single-entry
        /// dictionaries fall back to their English text.
        /// </summary>
        private void GenerateOperators(IStringLocalizer localizer = null)
        {
            DateOperators = FilterOperators.GetDateOperators(localizer);
            TimeOperators = FilterOperators.GetTimeOperators(localizer);
            DropDownOperators = FilterOperators.GetDropDownOperators(localizer);
            BitOperators = FilterOperators.GetBitOperators(localizer);
            NumberOperators = FilterOperators.GetNumberOperators(localizer);
            // String filters accept the string operators plus the null operators, merged into one
            // dictionary keyed by operator code.
            StringOperators = FilterOperators.GetStringOperators(localizer).Concat(FilterOperators.GetNullOperators(localizer)).ToDictionary();
            // Reads the field _localizer rather than the localizer parameter, so this label
            // depends on the field having been set before this method runs.
            likeOperators = new Dictionary<string, string>() { { "eq", _localizer?["Like"].Value ?? "Like" } };
            organizationalStructureLevelOperators = new Dictionary<string, string>() { { "eq", localizer?["Organizational structure level"].Value ?? "Organizational structure level" } };
        }

        /// <summary>
        /// Iterator that yields the filter items lazily, so the labels are looked up only when a
        /// caller enumerates it. The built-in asset filters always come first and in this order,
        /// followed by every item Initialize collected. Most items with Editor use a dropdown or
        /// lookup editor, while items without it use the default editor for their type.
        /// </summary>
        public override IEnumerable<FilterItem> GetItems()
        {
            // Asset type is chosen by numeric id from a dropdown, so it uses the dropdown
            // operators and the Editor template.
            yield return new FilterItem("HorizonFilter.AssetTypeId", _localizer["Asset type"].Value, "number", DropDownOperators).Template("Editor");

            // The "My ..." filters are string filters whose only operator is "eq", shown to the
            // user as Like.
            yield return new FilterItem("HorizonFilter.MyOrganizationalStructure", _localizer["My organizational structure"].Value, "string", likeOperators).Template("Editor");

            // The hierarchy level filter also offers a single "eq" operator, labelled with the
            // level text instead of Like.
            yield return new FilterItem("HorizonFilter.OrganizationalStructureLevel", _localizer["Organizational structure - hierarchy level"].Value, "string", organizationalStructureLevelOperators).Template("Editor");

            yield return new FilterItem("HorizonFilter.MyLocationStructure", _localizer["My location structure"].Value, "string", likeOperators).Template("Editor");

            yield return new FilterItem("HorizonFilter.MyAssets", _localizer["My assets"].Value, "string", likeOperators).Template("Editor");

            yield return new FilterItem("HorizonFilter.OrganizationTypeId", _localizer["Organization type"].Value, "number", DropDownOperators).Template("Editor");

            yield return new FilterItem("HorizonFilter.InstalledSoftware", _localizer["Installed software"].Value, "string", StringOperators).Template("Editor");

            // A yes/no filter with the bit operators and no Editor template.
            yield return new FilterItem("HorizonFilter.DisallowedUserAccountsWithAdministrativePrivileges", _localizer["Disallowed user accounts with administrative privileges"].Value, "boolean", BitOperators);

            yield return new FilterItem("HorizonFilter.ReceiptConfirmationDate", _localizer["Date of confirmation receipt"].Value, "date", DateOperators);

            yield return new FilterItem("HorizonFilter.CpuModel", _localizer["Cpu model"].Value, "string", StringOperators).Template("Editor");

            yield return new FilterItem("HorizonFilter.AssetTypeFullName", _localizer["Asset type full name"].Value, "string", StringOperators);

            // Created by and Updated by filter on numeric user ids through the dropdown operators,
            // while their dates use the date operators.
            yield return new FilterItem("HorizonFilter.CreatedByUserId", _localizer["Created by"].Value, "number", DropDownOperators).Template("Editor");

            yield return new FilterItem("HorizonFilter.CreatedDate", _localizer["Created date (date)"].Value, "date", DateOperators);

            yield return new FilterItem("HorizonFilter.UpdatedByUserId", _localizer["Updated by"].Value, "number", DropDownOperators).Template("Editor");

            yield return new FilterItem("HorizonFilter.UpdatedDate", _localizer["Updated date (date)"].Value, "date", DateOperators);

            yield return new FilterItem("HorizonFilter.OrganizationalStructureId", _localizer["Organizational structure"].Value, "number", DropDownOperators).Template("Editor");

            yield return new FilterItem("HorizonFilter.LocationStructureId", _localizer["Location structure"].Value, "number", DropDownOperators).Template("Editor");

            yield return new FilterItem("HorizonFilter.LocationStructureTerritorialCode", _localizer["Location structure territorial code"].Value, "string", StringOperators);

            yield return new FilterItem("HorizonFilter.ProductName", _localizer["Product name"].Value, "string", StringOperators);

            yield return new FilterItem("HorizonFilter.LicenseName", _localizer["License name"].Value, "string", StringOperators);

            yield return new FilterItem("HorizonFilter.SoftwareProductName", _localizer["License - software product name"].Value, "string", StringOperators);

            yield return new FilterItem("HorizonFilter.WarehouseName", _localizer["Warehouse name"].Value, "string", StringOperators);

            yield return new FilterItem("HorizonFilter.InventoriedDate", _localizer["Inventoried date (date)"].Value, "date", DateOperators);

            // The remaining items pass the LocalizedString itself rather than its Value, and it
            // converts implicitly to the string label.
            yield return new FilterItem("HorizonFilter.UsedBy.Logins", _localizer["Used by - logins"], "string", StringOperators);

            // Filters on the agent id as a plain number, so it uses NumberOperators rather than a
            // dropdown.
            yield return new FilterItem("HorizonFilter.ITMAgentId", _localizer["ITManager Agent Id"], "number", NumberOperators);

            yield return new FilterItem("HorizonFilter.UsedBy.CostCenter", _localizer["Used by - cost center"], "string", StringOperators);

            yield return new FilterItem("HorizonFilter.Guarantors", _localizer["Guarantors"], "string", StringOperators);

            yield return new FilterItem("HorizonFilter.LastScanSoftware", _localizer["Software product name"], "string", StringOperators);

            // Attribute items follow the built-in ones, custom attributes first and then system
            // attributes, which is the order Initialize added them.
            foreach (var item in attributeValueItems)
            {
                yield return item;
            }
        }

        /// <summary>
        /// Maps each supported system attribute code to a fixed filter key and value type, and uses
        /// the definition's translated label. It takes the first definition for each code and adds
        /// an item only when one exists, so codes with no definition produce no filter. Items are
        /// appended in the order of the checks below, not in the order of the input list.
        /// </summary>
        private void MapSystemAttribute(List<DTO.CMDB.AttributeDefinition.AttributeDefinitionDto> uniqueSysyemAttributes)
        {
            // Text fields such as name, description, inventory and serial numbers are string
            // filters with StringOperators.
            var attribute = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetName);
            if (attribute != null) { attributeValueItems.Add(new FilterItem("HorizonFilter.Name", attribute.LabelTranslated, "string", StringOperators)); }

            attribute = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetDescription);
            if (attribute != null) { attributeValueItems.Add(new FilterItem("HorizonFilter.Description", attribute.LabelTranslated, "string", StringOperators)); }

            attribute = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetInventoryNo);
            if (attribute != null) { attributeValueItems.Add(new FilterItem("HorizonFilter.InventoryNo", attribute.LabelTranslated, "string", StringOperators)); }

            attribute = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetFinancialInventoryNo);
            if (attribute != null) { attributeValueItems.Add(new FilterItem("HorizonFilter.FinancialInventoryNo", attribute.LabelTranslated, "string", StringOperators)); }

            attribute = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetVendor);
            if (attribute != null) { attributeValueItems.Add(new FilterItem("HorizonFilter.Vendor", attribute.LabelTranslated, "string", StringOperators)); }

            attribute = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetSerialNo);
            if (attribute != null) { attributeValueItems.Add(new FilterItem("HorizonFilter.SerialNo", attribute.LabelTranslated, "string", StringOperators)); }

            attribute = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetPartNo);
            if (attribute != null) { attributeValueItems.Add(new FilterItem("HorizonFilter.PartNo", attribute.LabelTranslated, "string", StringOperators)); }

            attribute = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetPurchaseInvoiceNo);
            if (attribute != null) { attributeValueItems.Add(new FilterItem("HorizonFilter.PurchaseInvoiceNo", attribute.LabelTranslated, "string", StringOperators)); }

            // Purchase date is a date filter, and the purchase net, VAT and gross amounts that
            // follow are number filters with NumberOperators.
            attribute = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate);
            if (attribute != null) { attributeValueItems.Add(new FilterItem("HorizonFilter.PurchaseDate", attribute.LabelTranslated, "date", DateOperators)); }

            attribute = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetPurchaseNetValue);
            if (attribute != null) { attributeValueItems.Add(new FilterItem("HorizonFilter.PurchaseNetValue", attribute.LabelTranslated, "number", NumberOperators)); }

            attribute = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetPurchaseVAT);
            if (attribute != null) { attributeValueItems.Add(new FilterItem("HorizonFilter.PurchaseVAT", attribute.LabelTranslated, "number", NumberOperators)); }

            attribute = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetPurchaseGrossValue);
            if (attribute != null) { attributeValueItems.Add(new FilterItem("HorizonFilter.PurchaseGrossValue", attribute.LabelTranslated, "number", NumberOperators)); }

            attribute = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetIMEINo);
            if (attribute != null) { attributeValueItems.Add(new FilterItem("HorizonFilter.IMEINo", attribute.LabelTranslated, "string", StringOperators)); }

            attribute = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetIMSINo);
            if (attribute != null) { attributeValueItems.Add(new FilterItem("HorizonFilter.IMSINo", attribute.LabelTranslated, "string", StringOperators)); }

            attribute = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetIPv4Address);
            if (attribute != null) { attributeValueItems.Add(new FilterItem("HorizonFilter.IPv4Address", attribute.LabelTranslated, "string", StringOperators)); }

            attribute = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetMacAddress);
            if (attribute != null) { attributeValueItems.Add(new FilterItem("HorizonFilter.MacAddress", attribute.LabelTranslated, "string", StringOperators)); }

            attribute = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetModel);
            if (attribute != null) { attributeValueItems.Add(new FilterItem("HorizonFilter.Model", attribute.LabelTranslated, "string", StringOperators)); }

            attribute = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate);
            if (attribute != null) { attributeValueItems.Add(new FilterItem("HorizonFilter.ManufactureDate", attribute.LabelTranslated, "date", DateOperators)); }

            attribute = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired);
            if (attribute != null) { attributeValueItems.Add(new FilterItem("HorizonFilter.WarrantyExpired", attribute.LabelTranslated, "date", DateOperators)); }

            attribute = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate);
            if (attribute != null) { attributeValueItems.Add(new FilterItem("HorizonFilter.ExpiryDate", attribute.LabelTranslated, "date", DateOperators)); }

            // Used by is chosen from a dropdown by numeric id, using the Editor template.
            attribute = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetUsedBy);
            if (attribute != null) { attributeValueItems.Add(new FilterItem("HorizonFilter.UsedById", attribute.LabelTranslated, "number", DropDownOperators).Template("Editor")); }

            // Managed by, state, organizational structure and location structure also use the
            // dropdown operators with the Editor template, but they are declared with the "string"
            // value type.
            attribute = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetManagedBy);
            if (attribute != null) { attributeValueItems.Add(new FilterItem("HorizonFilter.ManagedById", attribute.LabelTranslated, "string", DropDownOperators).Template("Editor")); }

            attribute = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetState);
            if (attribute != null) { attributeValueItems.Add(new FilterItem("HorizonFilter.AssetStateId", attribute.LabelTranslated, "string", DropDownOperators).Template("Editor")); }

            attribute = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetOrganizationalStructure);
            if (attribute != null) { attributeValueItems.Add(new FilterItem("HorizonFilter.OrganizationalStructureId", attribute.LabelTranslated, "string", DropDownOperators).Template("Editor")); }

            attribute = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetLocationStructure);
            if (attribute != null) { attributeValueItems.Add(new FilterItem("HorizonFilter.LocationStructureId", attribute.LabelTranslated, "string", DropDownOperators).Template("Editor")); }

            attribute = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetTeamViewerId);
            if (attribute != null) { attributeValueItems.Add(new FilterItem("HorizonFilter.TeamViewerId", attribute.LabelTranslated, "string", StringOperators)); }

            attribute = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate);
            if (attribute != null) { attributeValueItems.Add(new FilterItem("HorizonFilter.LastReviewDate", attribute.LabelTranslated, "date", DateOperators)); }

            attribute = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate);
            if (attribute != null) { attributeValueItems.Add(new FilterItem("HorizonFilter.NextReviewDate", attribute.LabelTranslated, "date", DateOperators)); }

            // Receipt and return confirmation are numeric dropdown filters with the Editor
            // template, like Used by.
            attribute = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationBy);
            if (attribute != null) { attributeValueItems.Add(new FilterItem("HorizonFilter.ReceiptConfirmationBy", attribute.LabelTranslated, "number", DropDownOperators).Template("Editor")); }

            attribute = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationBy);
            if (attribute != null) { attributeValueItems.Add(new FilterItem("HorizonFilter.ReturnConfirmationBy", attribute.LabelTranslated, "number", DropDownOperators).Template("Editor")); }

            // Operating system, CPU, department, cost center, location, DNS name, distributor and
            // phone number are plain string filters.
            attribute = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetOperatingSystem);
            if (attribute != null) { attributeValueItems.Add(new FilterItem("HorizonFilter.OperatingSystem", attribute.LabelTranslated, "string", StringOperators)); }

            attribute = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetOperatingSystemVersion);
            if (attribute != null) { attributeValueItems.Add(new FilterItem("HorizonFilter.OperatingSystemVersion", attribute.LabelTranslated, "string", StringOperators)); }

            attribute = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetCpuModel);
            if (attribute != null) { attributeValueItems.Add(new FilterItem("HorizonFilter.CpuModel", attribute.LabelTranslated, "string", StringOperators)); }

            attribute = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetDepartment);
            if (attribute != null) { attributeValueItems.Add(new FilterItem("HorizonFilter.Department", attribute.LabelTranslated, "string", StringOperators)); }

            attribute = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetCostCenter);
            if (attribute != null) { attributeValueItems.Add(new FilterItem("HorizonFilter.CostCenter", attribute.LabelTranslated, "string", StringOperators)); }

            attribute = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetLocation);
            if (attribute != null) { attributeValueItems.Add(new FilterItem("HorizonFilter.Location", attribute.LabelTranslated, "string", StringOperators)); }

            attribute = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetDNSName);
            if (attribute != null) { attributeValueItems.Add(new FilterItem("HorizonFilter.DNSName", attribute.LabelTranslated, "string", StringOperators)); }

            attribute = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetDistributor);
            if (attribute != null) { attributeValueItems.Add(new FilterItem("HorizonFilter.Distributor", attribute.LabelTranslated, "string", StringOperators)); }

            attribute = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetPhoneNumber);
            if (attribute != null) { attributeValueItems.Add(new FilterItem("HorizonFilter.PhoneNumber", attribute.LabelTranslated, "string", StringOperators)); }

            // Support, last seen and loan end dates use the date operators, like the other date
            // system attributes.
            attribute = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetSupportDate);
            if (attribute != null) { attributeValueItems.Add(new FilterItem("HorizonFilter.SupportDate", attribute.LabelTranslated, "date", DateOperators)); }

            // The organization system attribute filters on the organization's name as a string,
            // not on its id.
            attribute = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetOrganization);
            if (attribute != null) { attributeValueItems.Add(new FilterItem("HorizonFilter.OrganizationName", attribute.LabelTranslated, "string", StringOperators)); }

            attribute = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate);
            if (attribute != null) { attributeValueItems.Add(new FilterItem("HorizonFilter.LastSeenDate", attribute.LabelTranslated, "date", DateOperators)); }

            attribute = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate);
            if (attribute != null) { attributeValueItems.Add(new FilterItem("HorizonFilter.LoanEndDate", attribute.LabelTranslated, "date", DateOperators)); }
        }
    }
}
