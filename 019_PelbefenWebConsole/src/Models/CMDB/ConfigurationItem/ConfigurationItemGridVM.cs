/*
 * Builds the column set and data-source settings for the configuration item grid. The constructors
 * point an AJAX data source at the AllForGrid action of ConfigurationItems, passing the disabled,
 * type and selection flags as route values. Initialize must then run: it stores the user,
 * attribute definitions and relation types, and prebuilds the dynamic attribute, relation and
 * asset columns. GetColumns lazily yields the fixed columns, then those prebuilt lists, then a
 * CRUD column sized by the user's permissions, and SelectViewDefinition adds the chosen view id
 * and, only when a relation column is visible, an includeRelations flag to the same route data.
 */
using Kendo.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.CMDB.Asset;
using Pelbefen.Web.Console.Models.CMDB.CIRelationType;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.Infrastructure.GridColumns;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using System.Linq;
using System.Security.Claims;

namespace Pelbefen.Web.Console.Models.CMDB.ConfigurationItem {
    public class ConfigurationItemGridVM : GridReportVM<ConfigurationItemGridInlineVM> {
        /// <summary>
        /// Set only by Initialize and read at the end of GetColumns to decide which CRUD actions
        /// the grid offers.
        /// </summary>
        private ClaimsPrincipal _user;

        /// <summary>
        /// Filled by Initialize from the CI types available for configuration items, and used as
        /// the lookup list of the CITypeId column.
        /// </summary>
        public SelectList AvailableTypes { get; set; }

        /// <summary>
        /// Lookup for the VInfrastructureElement.Status column, mapping the stored values 0, 1 and
        /// 2 to localized labels.
        /// </summary>
        public SelectList AvailableVirtualMachineStatuses { get; set; }

        /// <summary>
        /// Lookup for the VInfrastructureElement.State column, mapping the stored values 0, 1 and 2
        /// to localized host-state labels.
        /// </summary>
        public SelectList AvailableVMHostStates { get; set; }

        public ConfigurationItemGridVM()
            : this(HorizonGridKey.GridConfigurationItems) {
        }

        /// <summary>
        /// A call to new ConfigurationItemGridVM() binds to the parameterless constructor above,
        /// because C# prefers an overload that needs no default arguments; both paths reach the key
        /// constructor with includeDisabled false.
        /// </summary>
        public ConfigurationItemGridVM(bool includeDisabled = false)
            : this(HorizonGridKey.GridConfigurationItems, includeDisabled) {
        }

        /// <summary>
        /// Dynamic column lists start empty so GetColumns can enumerate them even before Initialize
        /// fills them.
        /// </summary>
        List<GridColumn> attributeValueColumns = new List<GridColumn>();
        List<GridColumn> relationValueColumns = new List<GridColumn>();
        List<GridColumn> assetValueColumns = new List<GridColumn>();

        List<CIRelationTypeVM> relationTypes = new List<CIRelationTypeVM>();
        List<AttributeDefinitionDto> attributes = new List<AttributeDefinitionDto>();

        /// <summary>
        /// The three optional arguments travel unchanged as route values of every data request, so
        /// a grid opened for selection or for one CI type asks the server for that narrower set.
        /// </summary>
        public ConfigurationItemGridVM(string key, bool includeDisabled = false, Guid? ciTypeId = null, bool forSelection = false)
            : base(key) {
            DataSource = new AjaxGridDataSource("AllForGrid", "ConfigurationItems", new { includeDisabled, ciTypeId, forSelection });
        }
        /// <summary>
        /// Must complete before GetColumns is enumerated, because that iterator reads every field
        /// set here, including _user.
        /// </summary>
        public async Task Initialize(ApiContext apiContext
            , ClaimsPrincipal user
            , List<AttributeDefinitionDto> attributes
            , List<CIRelationTypeVM> relationTypes
            , IStringLocalizer<SharedResource> localizer
            , TranslationService translationService) {
            _user = user;
            this.relationTypes = relationTypes;
            this.attributes = attributes;
            Maximize = true;

            // Duplicate names keep only their first definition, so each attribute name yields one
            // column; two definitions named Cost give one Cost column built from the first.
            var visibleAttributes = attributes
                .GroupBy(c => c.Name)
                .Select(g => g.First())
                .ToList();

            // Only names made entirely of letters and digits pass, so a name such as Serial No is
            // skipped, and system attributes and those hidden outside the form get no dynamic
            // column here.
            foreach (var attr in visibleAttributes.Where(c => c.Name.All(char.IsLetterOrDigit) && c.SystemAttributeCode == null && c.IsVisibleOutsideForm)) {
                GridDataColumn col = new GridAttributeValueColumn(attr);
                // Dictionary attributes swap to a foreign column whose lookup pairs each value id
                // with its translated text, so the cell shows the label while filtering works on
                // the id.
                if (attr.DictionaryDefinitionId != null && attr.DataType == AttributeDataType.DictionaryValue) {
                    var dictionary = await apiContext.CachedDictionaryDefinitions.GetAsync(attr.DictionaryDefinitionId.Value);
                    var translatedValues = new List<SelectListItem>();
                    foreach (var dictoinaryValue in dictionary.Values) {
                        // Each dictionary value is translated one at a time and awaited in turn,
                        // so the lookup order follows the dictionary's own order.
                        var translatedValue = await translationService.Translate(dictoinaryValue.Value);

                        translatedValues.Add(new SelectListItem(translatedValue, dictoinaryValue.Id.ToString()));
                    }
                    var dictionaryValues = new SelectList(translatedValues, "Value", "Text");
                    col = new GridAttributeValueForeignColumn(attr, dictionaryValues);
                }
                attributeValueColumns.Add(col);
            }

            foreach (var rt in relationTypes) {
                // The field path uses the relation type id with hyphens turned into underscores,
                // so an id like 1a-2b becomes Relations.1a_2b, the same name SelectViewDefinition
                // later checks for visibility.
                var gc = new GridDataColumn("Relations." + rt.Id.ToString().Replace("-", "_"))
                    .Titled(localizer["Relations"].Value + " [" + rt.DisplayName + "]")
                    .Template("CIRelationsFormattedTemplate")
                    .Sortable(false)
                    .SuggestedFilter(false)
                    .Hide();
                relationValueColumns.Add(gc);
            }

            // Only types offered for configuration items are loaded, and the list binds Id as
            // value and NameTranslated as text.
            var availableTypes = await apiContext.AssetCITypes.GetAllAwaiableFor(Pelbefen.Shared.AssetCIType.ConfigurationItem);
            AvailableTypes = new SelectList(availableTypes, "Id", "NameTranslated");

            AvailableVirtualMachineStatuses = new SelectList(new List<SelectListItem>() {
                new SelectListItem(localizer["VirtualMachineStatus_PoweredOff"].Value, "0"),
                new SelectListItem(localizer["VirtualMachineStatus_PoweredOn"].Value, "1"),
                new SelectListItem(localizer["VirtualMachineStatus_Suspended"].Value, "2")
            }, "Value", "Text");

            AvailableVMHostStates = new SelectList(new List<SelectListItem>() {
                new SelectListItem(localizer["VMHostState_Connected"].Value, "0"),
                new SelectListItem(localizer["VMHostState_NotResponding"].Value, "1"),
                new SelectListItem(localizer["VMHostState_Disconnected"].Value, "2")
            }, "Value", "Text");

            // Asset columns are built last so they can reuse the same API context and localizer.
            await InitializeAssetValueColumns(apiContext, localizer);
        }
        /// <summary>
        /// Rebuilds the asset column list from scratch, so a second call replaces the earlier
        /// columns rather than appending to them.
        /// </summary>
        private async Task InitializeAssetValueColumns(ApiContext apiContext, IStringLocalizer<SharedResource> localizer) {
            assetValueColumns = new List<GridColumn>();
            // Asset attribute definitions come from the cache and are deduplicated by name,
            // keeping the first, before being split into ordinary and system attributes.
            var uniqueAttributes = (await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.CMDB, BusinessObjectType.Asset))
                .GroupBy(c => c.Name)
                .Select(g => g.First())
                .ToList();

            var visibleAttributes = uniqueAttributes
                .Where(c => c.SystemAttributeCode == null && c.Name.All(char.IsLetterOrDigit))
                .ToList();

            foreach (var attr in visibleAttributes) {
                // The Asset. prefix points the column at the nested asset object of each row, and
                // the [A] prefix marks its title as an asset field.
                GridDataColumn col = new GridAttributeValueColumn(attr, "Asset.", "[A] ");
                if (attr.DictionaryDefinitionId != null && attr.DataType == AttributeDataType.DictionaryValue) {
                    var dictionary = await apiContext.CachedDictionaryDefinitions.GetAsync(attr.DictionaryDefinitionId.Value);
                    // Unlike the configuration item dictionaries, these lookup labels use the raw
                    // Value text with no translation.
                    var dictionaryValues = new SelectList(dictionary.Values, "Id", "Value");
                    col = new GridAttributeValueForeignColumn(attr, dictionaryValues, "Asset.", "[A] ");
                }
                // Every ordinary asset attribute column is neither filterable nor sortable.
                col.Filterable(false);
                col.Sortable(false);
                assetValueColumns.Add(col);
            }

            var systemAttributes = uniqueAttributes
                .Where(x => x.SystemAttributeCode != null)
                .ToList();

            // System attributes are mapped by the asset grid's own logic, then re-pointed below to
            // the nested asset object.
            var systemColumns = await AssetGridVM.MapSystemAttribute(apiContext, localizer, systemAttributes);

            foreach (var sc in systemColumns) {
                sc.Name = "Asset." + sc.Name;
                sc.Titled("[A] " + sc.Title);
                // Mapped system columns are forced hidden whatever visibility the mapping gave
                // them.
                sc.Hidden = true;
            }
            assetValueColumns.AddRange(systemColumns);

        }
        /// <summary>
        /// A lazy iterator: nothing runs until enumeration, and the order of yields sets the column
        /// order, with fixed CI columns first, then attribute, relation and asset columns, and the
        /// CRUD column last.
        /// </summary>
        public override IEnumerable<GridColumn> GetColumns() {
            // The CI type column shows the type name through AvailableTypes while the row holds
            // only the id.
            yield return new GridForeignColumn("CITypeId", AvailableTypes).Template("ciTypeTemplate").ConfigureFromSystemAttribute(attributes, SystemAttributeCode.CIType);
            yield return new GridDataColumn("Id").Hide();
            yield return new GridDataColumn("Name").Template("CINameTemplate").ConfigureFromSystemAttribute(attributes, SystemAttributeCode.CIName);
            yield return new GridDataColumn("Description").ConfigureFromSystemAttribute(attributes, SystemAttributeCode.CIDescription);

            yield return new GridDataColumn("AssetName").Hide().ConfigureFromSystemAttribute(attributes, SystemAttributeCode.CIAsset);
            yield return new GridDataColumn("PerosnFullName").Hide().ConfigureFromSystemAttribute(attributes, SystemAttributeCode.CIPerson);
            yield return new GridDataColumn("DocumentName").Hide().ConfigureFromSystemAttribute(attributes, SystemAttributeCode.CIDocument);
            // Organizational and location structures each appear twice, as a short name and a full
            // path, both configured from the same system attribute.
            yield return new GridDataColumn("OrganizationalStructuresFormatted").AddOperator(FilterOperator.Contains).AddOperator(FilterOperator.IsEqualTo).Hide().ConfigureFromSystemAttribute(attributes, SystemAttributeCode.CIOrganizationalStructure);
            yield return new GridDataColumn("OrganizationalStructureFullPathName").AddOperator(FilterOperator.Contains).Hide().ConfigureFromSystemAttribute(attributes, SystemAttributeCode.CIOrganizationalStructure);
            yield return new GridDataColumn("LocationStructureName").AddOperator(FilterOperator.Contains).AddOperator(FilterOperator.IsEqualTo).Hide().ConfigureFromSystemAttribute(attributes, SystemAttributeCode.CILocationStructure);
            yield return new GridDataColumn("LocationStructureFullPathName").AddOperator(FilterOperator.Contains).Hide().ConfigureFromSystemAttribute(attributes, SystemAttributeCode.CILocationStructure);
            yield return new GridDataColumn("IsActive").Titled("Active").Template("ActiveCheckIconTemplate").Hide();

            yield return new GridDataColumn("RelationsFormatted")
                .Template("CIRelationsFormattedTemplate")
                .Sortable(false)
                .SuggestedFilter(false)
                .Hide();

            yield return new GridForeignColumn("VInfrastructureElement.Status", AvailableVirtualMachineStatuses)
                .Titled("[V] Status")
                .Template("CIVMOrHostStatusTemplate")
                .Hide();

            yield return new GridForeignColumn("VInfrastructureElement.State", AvailableVMHostStates)
                .Titled("[V] State")
                .Template("CIVMOrHostStateTemplate")
                .Hide();

            yield return new GridDataColumn("VInfrastructureElement.Vendor").Titled("[V] Vendor").Hide();
            yield return new GridDataColumn("VInfrastructureElement.Model").Titled("[V] Model").Hide();
            yield return new GridDataColumn("VInfrastructureElement.DNSName").Titled("[V] DNS Name").Hide();
            yield return new GridDataColumn("VInfrastructureElement.IPv4Address").Titled("[V] IP Address").Hide();
            yield return new GridDataColumn("VInfrastructureElement.OperatingSystem").Titled("[V] Operating system").Hide();

            yield return new GridDataColumn("VInfrastructureElement.CPUModel").Titled("[V] Processor").Hide();
            yield return new GridDataColumn("VInfrastructureElement.CPUCoresNumber").Titled("[V] Cores number").Hide();
            // Memory and storage columns cannot be filtered, unlike the other [V] columns.
            yield return new GridDataColumn("VInfrastructureElement.MemorySizeInGibabytes").Titled("[V] Memory [GB]").Hide().Filterable(false);
            yield return new GridDataColumn("VInfrastructureElement.TotalStorageInTerabytes").Titled("[V] Storage [TB]").Hide().Filterable(false);
            yield return new GridDataColumn("VInfrastructureElement.TotalStorageInGigabytes").Titled("[V] Storage [GB]").Hide().Filterable(false);

            yield return new GridDataColumn("VInfrastructureElement.VirtualMachinesCount").Titled("[V] VM count").Hide();

            // The deployment date template follows the control type of the CIDeploymentDate system
            // attribute when one exists.
            var controlType = attributes
                .FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.CIDeploymentDate)?
                .ControlType;
            // A missing attribute leaves controlType null, which also fails these checks, so the
            // fallback to DateTime guarantees controlType.Value below has a value.
            if (controlType != AttributeControlType.Date &&
                controlType != AttributeControlType.Date &&
                controlType != AttributeControlType.DateTime) {
                controlType = AttributeControlType.DateTime;
            }

            yield return new GridDataColumn("DeploymentDate").Template(controlType.Value).Hide().ConfigureFromSystemAttribute(attributes, SystemAttributeCode.CIDeploymentDate);
            // These prebuilt columns come from Initialize; without it they stay empty and none are
            // yielded.
            foreach (var attr in attributeValueColumns) {
                yield return attr;
            }
            foreach (var rt in relationValueColumns) {
                yield return rt;
            }
            yield return new GridDataColumn("Asset.AssetTypeName").Titled("[A] Type").Hide();
            yield return new GridDataColumn("Asset.AssetTypeFullName").Titled("[A] Type fullpath").Hide();
            yield return new GridDataColumn("Asset.CreatedBy").Titled("[A] CreatedBy").Hide();
            yield return new GridDataColumn("Asset.CreatedDate").Titled("[A] CreatedDate").Template("DateTimeTemplate").Hide();
            yield return new GridDataColumn("Asset.UpdatedBy").Titled("[A] UpdatedBy").Hide();
            yield return new GridDataColumn("Asset.UpdatedDate").Titled("[A] UpdatedDate").Template("DateTimeTemplate").Hide();
            yield return new GridDataColumn("Asset.LiquidatedDate").Titled("[A] LiquidatedDate").Template("DateTimeTemplate").Hide();
            yield return new GridDataColumn("Asset.LiquidatedByFullName").Titled("[A] LiquidatedByFullName").Hide();
            yield return new GridDataColumn("Asset.ProductName").Titled("[A] ProductName").Hide();
            yield return new GridDataColumn("Asset.SoftwareProductName").Titled("[A] Software").Hide();
            yield return new GridDataColumn("Asset.WarehouseName").Titled("[A] Warehouse").Hide();
            yield return new GridDataColumn("Asset.InventoriedDate").Titled("[A] Inventoried date").Template("DateTimeTemplate").Hide();
            yield return new GridDataColumn("Asset.AutoNumber").Titled("[A] AutoNumber").Hide();
            yield return new GridDataColumn("Asset.ITMAgentId").Titled("[A] ITManager Agent Id").Hide();
            yield return new GridDataColumn("Asset.OrganizationalStructureFullName").Titled("[A] OrganizationalStructureFullName").Hide();
            yield return new GridDataColumn("Asset.LocationStructureFullName").Titled("[A] LocationStructureFullName").Hide();
            yield return new GridDataColumn("Asset.LocationStructureTerritorialCode").Titled("[A] LocationStructureTerritorialCode").Hide();
            foreach (var attr in assetValueColumns) {
                yield return attr;
            }
            // Actions accumulate as flags; for example a user with only the remove and preview
            // permissions gets Delete combined with Read, and one with no matching permission gets
            // None.
            var gridActions = GridCrudAction.None;
            // Full access sets Update by plain assignment, which is safe because it is the first
            // flag applied.
            if (_user.HasPermission(PermissionCode.FullAccessToConfigurationItems)) {
                gridActions = GridCrudAction.Update;
            }
            if (_user.HasPermission(PermissionCode.PossibilityToRemoveConfigurationItem)) {
                gridActions |= GridCrudAction.Delete;
            }
            if (_user.HasPermission(PermissionCode.AccessToPreviewCIList)) {
                gridActions |= GridCrudAction.Read;
            }
            yield return new GridCrudColumn(gridActions);
        }

        /// <summary>
        /// Besides the base handling, keeps the AJAX route data consistent with the chosen view and
        /// the columns it shows.
        /// </summary>
        public override void SelectViewDefinition(Guid? id) {
            base.SelectViewDefinition(id);

            (DataSource as AjaxGridDataSource).RouteData.TryAdd("viewDefinitionId", id);

            // These checks come after the base call, so they read column visibility as it stands
            // once the base has handled the id.
            if (!IsColumnHidden("RelationsFormatted")) {
                (DataSource as AjaxGridDataSource).RouteData.TryAdd("includeRelations", true);
            }

            // Per-type relation columns also need the flag; the loop stops at the first visible
            // one because a single entry is enough.
            foreach (var rt in relationTypes) {
                if (!IsColumnHidden("Relations." + rt.Id.ToString().Replace("-", "_"))) {
                    (DataSource as AjaxGridDataSource).RouteData.TryAdd("includeRelations", true);
                    break;
                }
            }
        }
    }

}
