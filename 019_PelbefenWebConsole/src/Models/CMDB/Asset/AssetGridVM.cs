/*
 * Builds the column layout and data source for the asset grid, including bulk editing and an
 * optional extra filter panel. The constructor points the grid at the AllForGrid action of the
 * Assets controller, with the caller's filter values as route data. Initialize must run before
 * GetColumns: it loads attribute definitions, dictionaries, relation types, agent attributes and
 * asset types into private lists and into AvalaibleTypes. GetColumns then streams fixed columns
 * and those lists in a fixed order. SelectViewDefinition adds include flags to the same route data
 * for each data group whose column is visible in the chosen view.
 */
using System.Security.Claims;
using AutoMapper;
using Kendo.Mvc;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Caching.Distributed;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.Console.Controllers;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Reports.CMDB;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.Infrastructure;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.Infrastructure.GridColumns;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.DTO;
using Pelbefen.Web.DTO.CMDB;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.AssetState;
using Pelbefen.Web.DTO.Reports.ReportDefinition;

namespace Pelbefen.Web.Console.Models.CMDB.Asset;

/// <summary>
/// Grid view model for assets, with rows of type AssetGridInlineVM. As IPelbefenBulkEdit it also
/// supplies the URL that the bulk edit form posts to.
/// </summary>
public class AssetGridVM : GridReportVM<AssetGridInlineVM>, IPelbefenBulkEdit
{
    /// <summary>
    /// Together, these two flags pick the permissions of the CRUD column that ends GetColumns:
    /// agent turns editing on, and isRemovingAvailable decides whether delete is among the allowed
    /// actions.
    /// </summary>
    protected bool agent;
    protected bool isRemovingAvailable;
    /// <summary>
    /// When true, Initialize builds and loads an AssetManagementFilterVM and assigns it to Filter.
    /// When false, Filter keeps whatever the base class holds.
    /// </summary>
    private readonly bool extraFilter;
    /// <summary>
    /// Every optional filter argument goes into the route data of the data source unchanged, nulls
    /// included. The key is passed on to the base grid. The scan software name and version default
    /// to empty strings, not null, so they are always present as values.
    /// </summary>
    public AssetGridVM(bool agent, string key, bool autofill = false, Guid? personId = null, Guid? childAssetId = null, Guid? parentAssetId = null, bool onlyInWarehouse = false, Guid? warehouseInventoryLocationId = null, Guid? usedById = null, bool? assigned = null, bool? agentable = null, Guid? licenseInventoryId = null, string scanSoftwareApplicationName = "", string scanSoftwareApplicationVersion="", bool isRemovingAvailable = true, IList<Guid>? scanSoftwareApplicationIds = null, Guid? warehouseId = null, bool extraFilter = false) : base(key)
    {
        this.agent = agent;
        this.isRemovingAvailable = isRemovingAvailable;
        this.extraFilter = extraFilter;
        AutoFill = autofill;

        // The anonymous object supplies the initial RouteData of the request. SelectViewDefinition
        // later adds keys to this same RouteData, so anything that replaces DataSource with a
        // different type breaks the casts there.
        DataSource = new AjaxGridDataSource("AllForGrid", "Assets", new { 
            personId = personId, 
            childAssetId = childAssetId, 
            parentAssetId = parentAssetId, 
            onlyInWarehouse = onlyInWarehouse, 
            warehouseInventoryLocationId = warehouseInventoryLocationId,
            usedById = usedById,
             assigned = assigned, agentable = agentable, licenseInventoryId = licenseInventoryId, scanSoftwareApplicationName = scanSoftwareApplicationName, scanSoftwareApplicationVersion = scanSoftwareApplicationVersion, scanSoftwareApplicationIds = scanSoftwareApplicationIds, warehouseId = warehouseId});
    }

    /// <summary>
    /// Endpoint that bulk edits from this grid post to, exposed through IPelbefenBulkEdit.
    /// </summary>
    public string ActionUrl => "/Assets/BulkEdit";

    /// <summary>
    /// Asset types returned by the API in Initialize, with Id as the value and NameTranslated as
    /// the text. It stays null until Initialize finishes, and GetColumns passes it straight into
    /// the AssetTypeId foreign column.
    /// </summary>
    public SelectList AvalaibleTypes { get; set; } 

    public Guid? AssetTypeId { get; set; }

    public Guid? AssetView { get; set; }

    /// <summary>
    /// Columns built once in Initialize and replayed by GetColumns. attributeValueColumns holds the
    /// custom attribute columns first, then the system attribute columns from MapSystemAttribute.
    /// relationValueColumns holds one column per relation type, and agentValueColumns holds the
    /// custom agent attribute columns.
    /// </summary>
    private List<GridColumn> attributeValueColumns = new List<GridColumn>();
    private List<GridColumn> relationValueColumns = new List<GridColumn>();
    private List<GridColumn> agentValueColumns = new List<GridColumn>();
    /// <summary>
    /// The full attribute list, duplicates included, as handed to Initialize. GetColumns uses it to
    /// configure its fixed columns from system attribute codes such as AssetType or AssetLicense.
    /// </summary>
    private List<AttributeDefinitionDto> attributes = new List<AttributeDefinitionDto>();
    private IStringLocalizer<SharedResource> localizer;
    private List<CIRelationType.CIRelationTypeVM> relationTypes = new List<CIRelationType.CIRelationTypeVM>();

    /// <summary>
    /// Fills every column list that GetColumns reads, so it must finish before columns are
    /// enumerated. It makes several awaited API calls in sequence: report definition, dictionaries,
    /// asset states, attribute definitions, agent attributes and asset types. Any of them throwing
    /// stops initialization partway, with the lists only partly filled.
    /// </summary>
    public async Task Initialize(ApiContext apiContext, List<AttributeDefinitionDto> attributes, List<CIRelationType.CIRelationTypeVM> relationTypes, Guid? reportId, IStringLocalizer<SharedResource> localizer, IStringLocalizer assetLocalizer, IMapper mapper, TranslationService translationService, ILogger<AssetsController>? _logger = null)
    {
        this.attributes = attributes;
        this.localizer = localizer;
        // The filter is built with the asset localizer, the shared localizer and the FilterAssets
        // name, and is loaded through the API and mapper before it is exposed through Filter.
        if (extraFilter)
        {
            var filter = new AssetManagementFilterVM(assetLocalizer, localizer, "FilterAssets");
            await filter.Initialize(apiContext, mapper);
            Filter = filter;
        }
        this.relationTypes = relationTypes;
        Maximize = true;
        // With a report id, the saved DataParameters JSON of the report is parsed as a chart
        // configuration, and only its Filters are kept as the preset HorizonFilters. Without one,
        // HorizonFilters is left as it was.
        if (reportId != null)
        {
            var reportDefinition = await apiContext.ReportDefinitionsClient.GetAsync(reportId.Value);
            HorizonFilters = new AssetManagementChartConfigurationVM().FromJson(reportDefinition.DataParameters).Filters;
        }
        // Keeps the first definition for each Name, so two definitions both named Color produce
        // only one column. The first one in list order decides that column's settings.
        var uniqueAttributes = attributes.GroupBy(c => c.Name).Select(g => g.First()).ToList();
        // A custom attribute gets a column only if every character of its name is a letter or
        // digit, it has no system code, and it is visible outside the form. A name like Serial_No
        // or Cost Center is skipped. System attributes are handled separately by
        // MapSystemAttribute.
        foreach (var attr in uniqueAttributes.Where(c => c.Name.All(char.IsLetterOrDigit) && !c.SystemAttributeCode.HasValue && c.IsVisibleOutsideForm))
        {
            GridDataColumn column = new GridAttributeValueColumn(attr, "", "");
            // The row value is looked up in the Values dictionary of the row by attribute name. A
            // row without that key yields null instead of throwing.
            column.SetValueAccessor<AssetGridInlineVM>(
                x => x.Values.GetValueOrDefault(attr.Name) 
             );
            // Reference attributes backed by a dictionary become foreign-key columns instead. Each
            // dictionary entry is translated one by one, and its Id string becomes the option
            // value, so the grid shows translated text for stored ids.
            if (attr.DictionaryDefinitionId != null &&  attr.DataType == AttributeDataType.Reference)
            {
                var dict = await apiContext.CachedDictionaryDefinitions.GetAsync(attr.DictionaryDefinitionId.Value);
                List<SelectListItem> translatedValues = new List<SelectListItem>();
                foreach (var dictVal in dict.Values)
                {
                    var val = await translationService.Translate(dictVal.Value);
                    translatedValues.Add(new SelectListItem(val, dictVal.Id.ToString()));
                }
                SelectList selectList = new SelectList(translatedValues, "Value", "Text");
                column = new GridAttributeValueForeignColumn(attr, selectList, "", "");
            }
            attributeValueColumns.Add(column);
        }

        // System attributes are taken from the de-duplicated list without the visibility filter
        // above. Their columns are appended after the custom attribute columns, which fixes their
        // position in GetColumns.
        var uniqueSysyemAttributes = uniqueAttributes.Where(x => x.SystemAttributeCode.HasValue).ToList();
        attributeValueColumns.AddRange(await MapSystemAttribute(apiContext, localizer, uniqueSysyemAttributes));

        // One hidden, unsortable column per relation type, titled with the localized word
        // Relations plus the type's display name in brackets.
        foreach (var relationType in relationTypes)
        {
            // Dashes in the relation type id become underscores, so an id 1a2b-… gives the field
            // Relations.1a2b_…. SelectViewDefinition rebuilds the same name to test visibility, so
            // both places must change together.
            var column = new GridDataColumn("Relations." + relationType.Id.ToString()?.Replace("-", "_"))
                .Titled(localizer["Relations"] + " [" + relationType.DisplayName + "]")
                .Template("CIRelationsFormattedTemplate")
                .Sortable(false).Hide();
            relationValueColumns.Add(column);
        }
        // Agent attribute columns are loaded after the asset columns. AvalaibleTypes is filled
        // last, and GetColumns needs it for its first column.
        await InitializeAgentValueColumns(apiContext);
        // Only types available for the Asset CI kind are offered. The list feeds both the type
        // filter and the type column.
        var res = await apiContext.AssetCITypes.GetAllAwaiableFor(Pelbefen.Shared.AssetCIType.Asset);
        AvalaibleTypes = new SelectList(res, "Id", "NameTranslated");
    }

    /// <summary>
    /// Builds the custom agent attribute columns from the cached CMDB asset attribute definitions,
    /// again keeping the first definition per name. Each field is prefixed with Agent. and each
    /// title with [A], so they match the fixed agent columns in GetColumns.
    /// </summary>
    private async Task InitializeAgentValueColumns(ApiContext apiContext)
    {
        var uniqueAgentAttributes = (await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.CMDB, BusinessObjectType.Asset, false)).GroupBy(c => c.Name).Select(g => g.First()).ToList();
        // Unlike the asset attributes, there is no IsVisibleOutsideForm check here. Only the
        // letter-or-digit name test and the absence of a system code decide inclusion.
        foreach (var attr in uniqueAgentAttributes.Where(c => c.Name.All(char.IsLetterOrDigit) && !c.SystemAttributeCode.HasValue))
        {
            GridDataColumn column = new GridAttributeValueColumn(attr, "Agent.", "[A] ");
            if (attr.DictionaryDefinitionId != null && attr.DataType == AttributeDataType.Reference)
            {
                var dict = await apiContext.CachedDictionaryDefinitions.GetAsync(attr.DictionaryDefinitionId.Value);
                // The dictionary values are used as they are, with Id as the value and Value as
                // the text. Unlike the asset attribute columns, they are not passed through the
                // translation service.
                SelectList selectList = new SelectList(dict.Values, "Id", "Value");
                column = new GridAttributeValueForeignColumn(attr, selectList, "Agent.", "[A] ");
            }
            agentValueColumns.Add(column);
        }
    }

    /// <summary>
    /// Lazy iterator, so each enumeration reads the current lists. Order is: fixed asset columns,
    /// attribute columns (custom, then system), relation columns, fixed agent columns, custom agent
    /// columns, and the CRUD column. Enumerating before Initialize yields no dynamic columns and a
    /// type column with a null list.
    /// </summary>
    public override IEnumerable<GridColumn> GetColumns()
    {
        // Only this column starts visible. Its options come from AvalaibleTypes, and the AssetType
        // system attribute configures it.
        yield return new GridForeignColumn("AssetTypeId", AvalaibleTypes).Template("assetTypeTemplate").ConfigureFromSystemAttribute(attributes, SystemAttributeCode.AssetType);
        yield return new GridDataColumn("AssetTypeFullName").Hide().ConfigureVisibilityFromSystemAttribute(attributes, SystemAttributeCode.AssetType);
        yield return new GridDataColumn("CreatedBy").Hide();
        yield return new GridDataColumn("CreatedDate").Format(GridDataColumnFormat.ShortDateTime).Hide();
        yield return new GridDataColumn("UpdatedBy").Hide();
        yield return new GridDataColumn("UpdatedDate").Format(GridDataColumnFormat.ShortDateTime).Hide();
        yield return new GridDataColumn("LiquidatedDate").Format(GridDataColumnFormat.ShortDateTime).Hide();
        yield return new GridDataColumn("LiquidatedByFullName").Hide().ConfigureFromSystemAttribute(attributes, SystemAttributeCode.AssetLiquidatedBy);
        yield return new GridDataColumn("OrganizationalStructureFullName").Sortable(false).Hide().ConfigureVisibilityFromSystemAttribute(attributes, SystemAttributeCode.AssetOrganizationalStructure);
        yield return new GridDataColumn("LocationStructureFullName").Sortable(false).Hide().ConfigureVisibilityFromSystemAttribute(attributes, SystemAttributeCode.AssetLocationStructure);
        yield return new GridDataColumn("LocationStructureTerritorialCode").Hide().ConfigureVisibilityFromSystemAttribute(attributes, SystemAttributeCode.AssetLocationStructure);
        yield return new GridDataColumn("ProductName").Hide().ConfigureFromSystemAttribute(attributes, SystemAttributeCode.AssetProduct);
        yield return new GridDataColumn("LicenseName").Hide().ConfigureFromSystemAttribute(attributes, SystemAttributeCode.AssetLicense);
        yield return new GridDataColumn("RelationsFormatted").Template("CIRelationsFormattedTemplate").Sortable(false).Hide();
        yield return new GridDataColumn("SoftwareProductName").Hide();
        yield return new GridDataColumn("WarehouseName").Hide();
        yield return new GridDataColumn("RelatedAssetsFormatted").Template("RelatedAssetsFormattedTemplate").Sortable(false).Hide().ConfigureFromSystemAttribute(attributes, SystemAttributeCode.AssetRelatedAssets);
        yield return new GridDataColumn("InventoriedDate").Format(GridDataColumnFormat.ShortDateTime).Hide();
        yield return new GridDataColumn("AutoNumber").Hide();
        yield return new GridDataColumn("ITMAgentId").Titled("ITManager Agent Id").Hide();
        yield return new GridDataColumn("Guarantors").Hide().ConfigureFromSystemAttribute(attributes, SystemAttributeCode.AssetGuarantors);
        yield return new GridDataColumn("DirectoryServiceWorkstationName").Template("DirectoryServiceWorkstationNameTemplate").Hide();
        yield return new GridDataColumn("DirectoryServiceWorkstationIsActive").Template("ActiveCheckIconTemplate").Hide();

        yield return new GridDataColumn("AllUserAccounts").Hide().Template("userAccountsTemplate");
        yield return new GridDataColumn("AllowedUserAccounts").Hide().Template("userAccountsTemplate");
        yield return new GridDataColumn("DisAllowedUserAccounts").Hide().Template("userAccountsTemplate");
        
        // These were built in Initialize, custom attributes before system ones. Reordering the
        // lists there reorders the grid.
        foreach (var col in attributeValueColumns)
            yield return col;
        foreach (var col in relationValueColumns)
            yield return col;

        // Fixed agent fields under Agent., all hidden, with untranslated [A] titles. Their date
        // fields use the short date-time format, except WarrantyExpired, which uses short date.
        yield return new GridDataColumn("Agent.LastIP").Titled("[A] LastIP").Hide();
        yield return new GridDataColumn("Agent.NetworkName").Titled("[A] NetworkName").Hide();
        yield return new GridDataColumn("Agent.AgentVersion").Titled("[A] AgentVersion").Hide();
        yield return new GridDataColumn("Agent.ServiceTag").Titled("[A] ServiceTag").Hide();
        yield return new GridDataColumn("Agent.HddSerialNumber").Titled("[A] HddSerialNumber").Hide();
        yield return new GridDataColumn("Agent.MotherBoardSerialNumber").Titled("[A] MotherBoardSerialNumber").Hide();
        yield return new GridDataColumn("Agent.LastLoggedUserLogin").Titled("[A] LastLoggedUserLogin").Hide();
        yield return new GridDataColumn("Agent.LastSeenDate").Format(GridDataColumnFormat.ShortDateTime).Titled("[A] LastSeenDate").Hide();
        yield return new GridDataColumn("Agent.LastRebootTime").Format(GridDataColumnFormat.ShortDateTime).Titled("[A] LastRebootTime").Hide();
        yield return new GridDataColumn("Agent.FirstCheckInTime").Format(GridDataColumnFormat.ShortDateTime).Titled("[A] FirstCheckInTime").Hide();
        yield return new GridDataColumn("Agent.LastCheckInTime").Format(GridDataColumnFormat.ShortDateTime).Titled("[A] LastCheckInTime").Hide();
        yield return new GridDataColumn("Agent.Name").Titled("[A] Name").Hide();
        yield return new GridDataColumn("Agent.MotherBoardManufacturer").Titled("[A] MotherBoardManufacturer").Hide();
        yield return new GridDataColumn("Agent.MotherBoardModel").Titled("[A] MotherBoardModel").Hide();
        yield return new GridDataColumn("Agent.MotherBoardVersion").Titled("[A] MotherBoardVersion").Hide();
        yield return new GridDataColumn("Agent.HddType").Titled("[A] HddType").Hide();
        yield return new GridDataColumn("Agent.MemorySizeInMegabytes").Titled("[A] MemorySizeInMegabytes").Hide();
        yield return new GridDataColumn("Agent.MemoryMaxSize").Titled("[A] MemoryMaxSize").Hide();
        yield return new GridDataColumn("Agent.MemorySlotsNumber").Titled("[A] MemorySlotsNumber").Hide();
        yield return new GridDataColumn("Agent.InstallationId").Titled("[A] InstallationId").Hide();
        yield return new GridDataColumn("Agent.ConnectionGatewayIP").Titled("[A] ConnectionGatewayIP").Hide();
        yield return new GridDataColumn("Agent.DNSServer1").Titled("[A] DNSServer1").Hide();
        yield return new GridDataColumn("Agent.DNSServer2").Titled("[A] DNSServer2").Hide();
        yield return new GridDataColumn("Agent.DHCPServer").Titled("[A] DHCPServer").Hide();
        yield return new GridDataColumn("Agent.MacAddress").Titled("[A] MacAddress").Hide();
        yield return new GridDataColumn("Agent.Model").Titled("[A] Model").Hide();
        yield return new GridDataColumn("Agent.Vendor").Titled("[A] Vendor").Hide();
        yield return new GridDataColumn("Agent.SerialNo").Titled("[A] SerialNo").Hide();
        yield return new GridDataColumn("Agent.LoggedUser").Titled("[A] LoggedUser").Hide();
        yield return new GridDataColumn("Agent.DomainControllerName").Titled("[A] DomainControllerName").Hide();
        yield return new GridDataColumn("Agent.IMEINo").Titled("[A] IMEINo").Hide();
        yield return new GridDataColumn("Agent.OrganizationalStructureName").Titled("[A] OrganizationalStructureName").Hide();
        yield return new GridDataColumn("Agent.ConfigurationGroupName").Titled("[A] ConfigurationGroupName").Hide();
        yield return new GridDataColumn("Agent.UsedByFullName").Titled("[A] UsedByFullName").Hide();
        yield return new GridDataColumn("Agent.LastLoggedPersonFullName").Titled("[A] LastLoggedPersonFullName").Hide();
        yield return new GridDataColumn("Agent.ArchivingDate").Format(GridDataColumnFormat.ShortDateTime).Titled("[A] ArchivingDate").Hide();
        yield return new GridDataColumn("Agent.ArchivingByFullName").Titled("[A] ArchivingByFullName").Hide();
        yield return new GridDataColumn("Agent.LiquidatedDate").Format(GridDataColumnFormat.ShortDateTime).Titled("[A] LiquidatedDate").Hide();
        yield return new GridDataColumn("Agent.LiquidatedByFullName").Titled("[A] LiquidatedByFullName").Hide();
        yield return new GridDataColumn("Agent.ChassisType").Titled("[A] ChassisType").Hide();
        yield return new GridDataColumn("Agent.ChassisSerialNumber").Titled("[A] ChassisSerialNumber").Hide();
        yield return new GridDataColumn("Agent.CreatedDate").Format(GridDataColumnFormat.ShortDateTime).Titled("[A] CreatedDate").Hide();
        yield return new GridDataColumn("Agent.TeamViewerId").Titled("[A] TeamViewerId").Hide();
        yield return new GridDataColumn("Agent.WarrantyExpired").Format(GridDataColumnFormat.ShortDate).Titled("[A] WarrantyExpired").Hide();

        foreach (var col in agentValueColumns)
            yield return col;
        // Example: agent true with isRemovingAvailable false gives Read and Update only. Agent
        // false gives no actions, whatever isRemovingAvailable says.
        if (agent)
        {
            if (isRemovingAvailable)
            {
                yield return new GridCrudColumn(GridCrudAction.All);
            }
            else
            {
                yield return new GridCrudColumn(GridCrudAction.Read | GridCrudAction.Update);
            }

        }
        else
        {
            yield return new GridCrudColumn(GridCrudAction.None);
        }
    }
    
    /// <summary>
    /// Applies the chosen view, then requests only the extra data groups whose columns are shown.
    /// Each visible column from the mapping below adds its include flag to the route data of the
    /// AllForGrid request.
    /// </summary>
    public override void SelectViewDefinition(Guid? id)
    {
        // The base view selection comes before the IsColumnHidden checks below.
        base.SelectViewDefinition(id);
        
        ((DataSource as AjaxGridDataSource)!.RouteData).TryAdd("viewDefinitionId", id);
        // Example: if InventoriedDate is visible and LicenseName is hidden, the request gets
        // includeInventory=true and no includeLicense key.
        if (!IsColumnHidden("OrganizationalStructuresFormatted")) ((DataSource as AjaxGridDataSource)!.RouteData).TryAdd("includeOrganizationalStructures", true);
        if (!IsColumnHidden("RelatedAssetsFormatted")) ((DataSource as AjaxGridDataSource)!.RouteData).TryAdd("includeAssets", true);
        if (!IsColumnHidden("InventoriedDate")) ((DataSource as AjaxGridDataSource)!.RouteData).TryAdd("includeInventory", true);
        if (!IsColumnHidden("LicenseName")) ((DataSource as AjaxGridDataSource)!.RouteData).TryAdd("includeLicense", true);
        if (!IsColumnHidden("SoftwareProductName")) ((DataSource as AjaxGridDataSource)!.RouteData).TryAdd("includeSoftware", true);
        if (!IsColumnHidden("WarehouseName")) ((DataSource as AjaxGridDataSource)!.RouteData).TryAdd("includeWarehouse", true);
        if (!IsColumnHidden("ITMAgentId")) ((DataSource as AjaxGridDataSource)!.RouteData).TryAdd("includeAgent", true);
        if (!IsColumnHidden("RelationsFormatted")) ((DataSource as AjaxGridDataSource)!.RouteData).TryAdd("includeRelations", true);
        // Any visible per-type relation column also needs the relations data. The loop stops at
        // the first visible one, because includeRelations can be added only once.
        foreach (CIRelationType.CIRelationTypeVM relationType in relationTypes)
        {
            if (!IsColumnHidden("Relations." + relationType.Id.ToString()?.Replace("-", "_")))
            {
                ((DataSource as AjaxGridDataSource)!.RouteData).TryAdd("includeRelations", true);
                break;
            }
        }
    }
    
    /// <summary>
    /// Static, so other callers can reuse it. It returns system attribute columns in a fixed order,
    /// and that order is the one the grid shows. Plain columns are always added and configured from
    /// the matching code. Date, person, state and organization columns are added only when an
    /// attribute with that code is in the list. The state and organization branches each make one
    /// API call.
    /// </summary>
    public static async Task<List<GridDataColumn>> MapSystemAttribute(ApiContext apiContext, IStringLocalizer<SharedResource> localizer, List<AttributeDefinitionDto> uniqueSysyemAttributes)
    {
        List<GridDataColumn> columns = new List<GridDataColumn>();
        // Apart from Name, DNSName, Description and ManagedBy.FullName, the unconditional columns
        // here are hidden after configuration.
        columns.Add(new GridDataColumn("Name").Template("AssetNameTemplate").ConfigureFromSystemAttribute(uniqueSysyemAttributes, SystemAttributeCode.AssetName));
        columns.Add(new GridDataColumn("DNSName").ConfigureFromSystemAttribute(uniqueSysyemAttributes, SystemAttributeCode.AssetDNSName));
        columns.Add(new GridDataColumn("Description").ConfigureFromSystemAttribute(uniqueSysyemAttributes, SystemAttributeCode.AssetDescription));
        columns.Add(new GridDataColumn("InventoryNo").ConfigureFromSystemAttribute(uniqueSysyemAttributes, SystemAttributeCode.AssetInventoryNo).Hide());
        columns.Add(new GridDataColumn("FinancialInventoryNo").ConfigureFromSystemAttribute(uniqueSysyemAttributes, SystemAttributeCode.AssetFinancialInventoryNo).Hide());
        columns.Add(new GridDataColumn("Vendor").ConfigureFromSystemAttribute(uniqueSysyemAttributes, SystemAttributeCode.AssetVendor).Hide());
        columns.Add(new GridDataColumn("Distributor").ConfigureFromSystemAttribute(uniqueSysyemAttributes, SystemAttributeCode.AssetDistributor).Hide());
        columns.Add(new GridDataColumn("DistributorOrganization").ConfigureFromSystemAttribute(uniqueSysyemAttributes, SystemAttributeCode.AssetDistributorOrganization).Hide());
        columns.Add(new GridDataColumn("SerialNo").ConfigureFromSystemAttribute(uniqueSysyemAttributes, SystemAttributeCode.AssetSerialNo).Hide());
        columns.Add(new GridDataColumn("PartNo").ConfigureFromSystemAttribute(uniqueSysyemAttributes, SystemAttributeCode.AssetPartNo).Hide());
        columns.Add(new GridDataColumn("PurchaseInvoiceNo").ConfigureFromSystemAttribute(uniqueSysyemAttributes, SystemAttributeCode.AssetPurchaseInvoiceNo).Hide());
            
        // Date columns follow one pattern. The first attribute with the code decides the control
        // type, and the column is left out entirely when no such attribute exists. The same block
        // is repeated for ManufactureDate, WarrantyExpired, ExpiryDate, SupportDate,
        // LastReviewDate, NextReviewDate and LoanEndDate, so a change here must be made in each
        // copy.
        var att = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate);
        if (att != null)
        {
            var grdc = new GridDataColumn("PurchaseDate").ConfigureFromSystemAttribute(uniqueSysyemAttributes, SystemAttributeCode.AssetPurchaseDate).Hide();
            // The control type picks the rendering: Date uses DateTemplate, Time uses
            // TimeTemplate, DateTime uses DateTimeTemplate. Any other type falls back to the short
            // date format with no template.
            if (att.ControlType == AttributeControlType.Date)
                grdc.Template("DateTemplate");
            else if (att.ControlType == AttributeControlType.Time)
                grdc.Template("TimeTemplate");
            else if (att.ControlType == AttributeControlType.DateTime)
                grdc.Template("DateTimeTemplate");
            else
                grdc.Format(GridDataColumnFormat.ShortDate);
            columns.Add(grdc);
        }
        columns.Add(new GridDataColumn("PurchaseNetValue").ConfigureFromSystemAttribute(uniqueSysyemAttributes, SystemAttributeCode.AssetPurchaseNetValue).Hide());
        columns.Add(new GridDataColumn("PurchaseVAT").ConfigureFromSystemAttribute(uniqueSysyemAttributes, SystemAttributeCode.AssetPurchaseVAT).Hide());
        columns.Add(new GridDataColumn("PurchaseGrossValue").ConfigureFromSystemAttribute(uniqueSysyemAttributes, SystemAttributeCode.AssetPurchaseGrossValue).Hide());
        columns.Add(new GridDataColumn("IMEINo").ConfigureFromSystemAttribute(uniqueSysyemAttributes, SystemAttributeCode.AssetIMEINo).Hide());
        columns.Add(new GridDataColumn("IMSINo").ConfigureFromSystemAttribute(uniqueSysyemAttributes, SystemAttributeCode.AssetIMSINo).Hide());
        columns.Add(new GridDataColumn("IPv4Address").ConfigureFromSystemAttribute(uniqueSysyemAttributes, SystemAttributeCode.AssetIPv4Address).Hide());
        columns.Add(new GridDataColumn("MacAddress").ConfigureFromSystemAttribute(uniqueSysyemAttributes, SystemAttributeCode.AssetMacAddress).Hide());
        columns.Add(new GridDataColumn("Model").ConfigureFromSystemAttribute(uniqueSysyemAttributes, SystemAttributeCode.AssetModel).Hide());
        columns.Add(new GridDataColumn("PhoneNumber").ConfigureFromSystemAttribute(uniqueSysyemAttributes, SystemAttributeCode.AssetPhoneNumber).Hide());

        // Same date pattern as PurchaseDate, keyed on the manufacture date code.
        att = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate);
        if (att != null)
        {
            var grdc = new GridDataColumn("ManufactureDate").ConfigureFromSystemAttribute(uniqueSysyemAttributes, SystemAttributeCode.AssetManufactureDate).Hide();
            if (att.ControlType == AttributeControlType.Date)
                grdc.Template("DateTemplate");
            else if (att.ControlType == AttributeControlType.Time)
                grdc.Template("TimeTemplate");
            else if (att.ControlType == AttributeControlType.DateTime)
                grdc.Template("DateTimeTemplate");
            else
                grdc.Format(GridDataColumnFormat.ShortDate);
            columns.Add(grdc);
        }

        att = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired);
        if (att != null)
        {
            var grdc = new GridDataColumn("WarrantyExpired").ConfigureFromSystemAttribute(uniqueSysyemAttributes, SystemAttributeCode.AssetWarrantyExpired).Hide();
            if (att.ControlType == AttributeControlType.Date)
                grdc.Template("DateTemplate");
            else if (att.ControlType == AttributeControlType.Time)
                grdc.Template("TimeTemplate");
            else if (att.ControlType == AttributeControlType.DateTime)
                grdc.Template("DateTimeTemplate");
            else
                grdc.Format(GridDataColumnFormat.ShortDate);
            columns.Add(grdc);
        }

        att = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate);
        if (att != null)
        {
            var grdc = new GridDataColumn("ExpiryDate").ConfigureFromSystemAttribute(uniqueSysyemAttributes, SystemAttributeCode.AssetExpiryDate).Hide();
            if (att.ControlType == AttributeControlType.Date)
                grdc.Template("DateTemplate");
            else if (att.ControlType == AttributeControlType.Time)
                grdc.Template("TimeTemplate");
            else if (att.ControlType == AttributeControlType.DateTime)
                grdc.Template("DateTimeTemplate");
            else
                grdc.Format(GridDataColumnFormat.ShortDate);
            columns.Add(grdc);
        }

        att = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetSupportDate);
        if (att != null)
        {
            var grdc = new GridDataColumn("SupportDate").ConfigureFromSystemAttribute(uniqueSysyemAttributes, SystemAttributeCode.AssetSupportDate).Hide();
            if (att.ControlType == AttributeControlType.Date)
                grdc.Template("DateTemplate");
            else if (att.ControlType == AttributeControlType.Time)
                grdc.Template("TimeTemplate");
            else if (att.ControlType == AttributeControlType.DateTime)
                grdc.Template("DateTimeTemplate");
            else
                grdc.Format(GridDataColumnFormat.ShortDate);
            columns.Add(grdc);
        }
        columns.Add(new GridDataColumn("OperatingSystem").ConfigureFromSystemAttribute(uniqueSysyemAttributes, SystemAttributeCode.AssetOperatingSystem).Hide());
        columns.Add(new GridDataColumn("OperatingSystemVersion").ConfigureFromSystemAttribute(uniqueSysyemAttributes, SystemAttributeCode.AssetOperatingSystemVersion).Hide());
        columns.Add(new GridDataColumn("CpuModel").ConfigureFromSystemAttribute(uniqueSysyemAttributes, SystemAttributeCode.AssetCpuModel).Hide());
        
        // With a UsedBy attribute, four columns are added. Only the full name link is configured
        // from the attribute and left unhidden. Cost center, logins and assignment date have fixed
        // English titles, and logins cannot be sorted.
        att = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetUsedBy);
        if (att != null)
        {
            columns.Add(new GridDataColumn("UsedBy.FullName").Template("usedByPersonFullNameLinkTemplate").ConfigureFromSystemAttribute(uniqueSysyemAttributes, SystemAttributeCode.AssetUsedBy));
            columns.Add(new GridDataColumn("UsedBy.CostCenter").Titled("Used by - cost center").Hide());
            columns.Add(new GridDataColumn("UsedBy.Logins").Titled("Used by - logins").Sortable(false).Hide());
            columns.Add(new GridDataColumn("UsedByAssignmentDate").Titled("Used by - assignment date").Hide().Format(GridDataColumnFormat.ShortDateTime));
        }

        // Receipt confirmation adds a person link and a date column. The date title is localized
        // and not taken from the attribute.
        att = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationBy);
        if (att != null)
        {
            columns.Add(new GridDataColumn("ReceiptConfirmationBy.FullName").Template("receiptConfirmationByPersonFullNameLinkTemplate").ConfigureFromSystemAttribute(uniqueSysyemAttributes, SystemAttributeCode.AssetReceiptConfirmationBy).Hide());
            columns.Add(new GridDataColumn("ReceiptConfirmationDate").Titled(localizer["Date of receipt confirmation"]).Template("receiptConfirmationByPersonDateTemplate").Hide());
        }

        att = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationBy);
        if (att != null)
        {
            columns.Add(new GridDataColumn("ReturnConfirmationBy.FullName").Template("returnConfirmationByPersonFullNameLinkTemplate").ConfigureFromSystemAttribute(uniqueSysyemAttributes, SystemAttributeCode.AssetReturnConfirmationBy).Hide());
            columns.Add(new GridDataColumn("ReturnConfirmationDate").Titled(localizer["Date of return confirmation"]).Template("returnConfirmationByPersonDateTemplate").Hide());
        }

        columns.Add(new GridDataColumn("ManagedBy.FullName").Template("managedByPersonFullNameLinkTemplate").ConfigureFromSystemAttribute(uniqueSysyemAttributes, SystemAttributeCode.AssetManagedBy));
        
        // Asset states are fetched only when the state attribute exists. They become a foreign
        // column that maps AssetStateId to the translated state name.
        att = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetState);
        if (att != null)
        {
            var assetStates = await apiContext.AssetStates.GetAllAsync();
            SelectList assetStateId = new SelectList(assetStates, "Id", "NameTranslated");
            columns.Add(new GridForeignColumn("AssetStateId", assetStateId).ConfigureFromSystemAttribute(uniqueSysyemAttributes, SystemAttributeCode.AssetState).Hide().Template("assetStateColorTemplate"));
        }

        // Organization adds a name column and a code column. The code column is titled from the
        // asset attribute label and the OrganizationCode label among the cached Structures
        // location attributes.
        att = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetOrganization);
        if (att != null)
        {
            columns.Add(new GridDataColumn("OrganizationName").ConfigureFromSystemAttribute(uniqueSysyemAttributes, SystemAttributeCode.AssetOrganization).Hide());
            var locationAttributes = await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.Structures, BusinessObjectType.Location, false);
            var organizationCodeAttribute = locationAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.OrganizationCode);
            // Example: labels Organization and Code give the title Organization - Code. If no
            // location attribute has the code, the title becomes Organization - Organization code.
            columns.Add(new GridDataColumn("OrganizationCode").Titled(att.LabelTranslated + " - " + (organizationCodeAttribute?.LabelTranslated ?? "Organization code")).Hide());
        }

        // Both columns accept Contains and IsEqualTo filters. SelectViewDefinition checks the
        // visibility of OrganizationalStructuresFormatted to decide on
        // includeOrganizationalStructures.
        columns.Add(new GridDataColumn("OrganizationalStructuresFormatted").AddOperator(FilterOperator.Contains).AddOperator(FilterOperator.IsEqualTo).ConfigureFromSystemAttribute(uniqueSysyemAttributes, SystemAttributeCode.AssetOrganizationalStructure).Hide().Template("ciOrganizationalStructureTemplate"));
        columns.Add(new GridDataColumn("LocationStructureId").AddOperator(FilterOperator.Contains).AddOperator(FilterOperator.IsEqualTo).ConfigureFromSystemAttribute(uniqueSysyemAttributes, SystemAttributeCode.AssetLocationStructure).Hide());

        columns.Add(new GridDataColumn("TeamViewerId").ConfigureFromSystemAttribute(uniqueSysyemAttributes, SystemAttributeCode.AssetTeamViewerId).Hide());
        
        att = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate);
        if (att != null)
        {
            var grdc = new GridDataColumn("LastReviewDate").ConfigureFromSystemAttribute(uniqueSysyemAttributes, SystemAttributeCode.AssetLastReviewDate).Hide();
            if (att.ControlType == AttributeControlType.Date)
                grdc.Template("DateTemplate");
            else if (att.ControlType == AttributeControlType.Time)
                grdc.Template("TimeTemplate");
            else if (att.ControlType == AttributeControlType.DateTime)
                grdc.Template("DateTimeTemplate");
            else
                grdc.Format(GridDataColumnFormat.ShortDate);
            columns.Add(grdc);
        }
        att = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate);
        if (att != null)
        {
            var grdc = new GridDataColumn("NextReviewDate").ConfigureFromSystemAttribute(uniqueSysyemAttributes, SystemAttributeCode.AssetNextReviewDate).Hide();
            if (att.ControlType == AttributeControlType.Date)
                grdc.Template("DateTemplate");
            else if (att.ControlType == AttributeControlType.Time)
                grdc.Template("TimeTemplate");
            else if (att.ControlType == AttributeControlType.DateTime)
                grdc.Template("DateTimeTemplate");
            else
                grdc.Format(GridDataColumnFormat.ShortDate);
            columns.Add(grdc);
        }

        // Unlike the other date columns, this one is always added and always uses
        // DateTimeTemplate, whatever the control type.
        columns.Add(new GridDataColumn("LastSeenDate").ConfigureFromSystemAttribute(uniqueSysyemAttributes, SystemAttributeCode.AssetLastSeenDate).Hide().Template("DateTimeTemplate"));

        columns.Add(new GridDataColumn("Department").ConfigureFromSystemAttribute(uniqueSysyemAttributes, SystemAttributeCode.AssetDepartment).Hide());
        columns.Add(new GridDataColumn("Location").ConfigureFromSystemAttribute(uniqueSysyemAttributes, SystemAttributeCode.AssetLocation).Hide());
        columns.Add(new GridDataColumn("CostCenter").ConfigureFromSystemAttribute(uniqueSysyemAttributes, SystemAttributeCode.AssetCostCenter).Hide());

        // Last copy of the date pattern, for the loan end date.
        att = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate);
        if (att != null)
        {
            var grdc = new GridDataColumn("LoanEndDate").ConfigureFromSystemAttribute(uniqueSysyemAttributes, SystemAttributeCode.AssetLoanEndDate).Hide();
            if (att.ControlType == AttributeControlType.Date)
                grdc.Template("DateTemplate");
            else if (att.ControlType == AttributeControlType.Time)
                grdc.Template("TimeTemplate");
            else if (att.ControlType == AttributeControlType.DateTime)
                grdc.Template("DateTimeTemplate");
            else
                grdc.Format(GridDataColumnFormat.ShortDate);
            columns.Add(grdc);
        }
        // The caller appends this list to the custom attribute columns, so its order is the order
        // these columns appear in GetColumns.
        return columns;
    }
}
