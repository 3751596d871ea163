/*
 * Builds the column layout and AJAX data source for a grid of agents, the `WindowsAgents`
 * controller's `AllForGrid` action. The constructors pick the route values and mode flags.
 * `Initialize` and `InitializeAssetColumns` then load attribute, dictionary and asset metadata
 * through `ApiContext` into private column lists. `GetColumns` lazily reads those lists and emits
 * the columns in a fixed order. Both async initializers must finish before the columns are
 * enumerated, because the registration-status options, the CRUD column and the asset column lists
 * are only set there.
 */
using AutoMapper;
using Kendo.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.AgentInventory.WindowsAgent;
using Pelbefen.Web.Console.Models.CMDB.Asset;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.DTO.CMDB.AssetCIType;
using Pelbefen.Web.DTO.Settings.Configuration;

namespace Pelbefen.Web.Console.Models.Agent;

public class AgentGridVM : GridReportVM<AgentInventory.WindowsAgent.AgentGridInlineVM>
{
    /// <summary>
    /// Built at the end of `Initialize` with the remote-connection and logs actions, and yielded by
    /// `GetColumns` only outside configuration assignment mode.
    /// </summary>
    private GridActionColumn crudColumn;
    /// <summary>
    /// Only the first constructor sets this flag. The other constructors leave it false, so their
    /// grids include the hardware serial columns and the CRUD column.
    /// </summary>
    private readonly bool configurationAssigmentMode;
    private readonly bool editButton;

    /// <summary>
    /// When true, `Initialize` builds and attaches an agent report filter that also covers asset
    /// fields.
    /// </summary>
    public bool ExtraFilter { get; set; }

    public SelectList AvalaibleTypes { get; set; }

    /// <summary>
    /// Filled by `Initialize` with six statuses whose values are the strings "0" through "5", and
    /// used by the `RegistrationStatus` foreign column to show text in place of the stored number.
    /// </summary>
    public SelectList AvailableRegistrationStatuses { get; private set; }

    /// <summary>
    /// One column per user-defined agent attribute. `Initialize` appends to this list without
    /// clearing it, so a second call adds a second set of columns.
    /// </summary>
    private List<GridDataColumn> attributeValueColumns = [];

    /// <summary>
    /// Used as is by any construction path that does not replace it, and sends no extra route
    /// values.
    /// </summary>
    public override GridDataSource DataSource { get; set; } = new AjaxGridDataSource("AllForGrid", "WindowsAgents");

    /// <summary>
    /// Hidden asset system-attribute columns. They are filled by `InitializeAssetColumns` and
    /// exclude those already in `AssetColumnsVisible`.
    /// </summary>
    private List<GridDataColumn> AssetColumns = [];
    /// <summary>
    /// Holds up to four shown asset columns, in the order name, organizational structure, used by
    /// and inventory number. Any of them is left out when its system attribute is missing.
    /// </summary>
    private List<GridDataColumn> AssetColumnsVisible = [];

    /// <summary>
    /// In assignment mode the grid is deferred, and the anonymous object's members travel as route
    /// values so the server can filter by configuration group and organization. Otherwise the grid
    /// is maximized and the default data source stays.
    /// </summary>
    public AgentGridVM(string key = "AgentGrid", bool configurationAssigmentMode = false, Guid? configurationGroupId = null, Guid? organizationId = null, bool filterByOmmitConfigurationGroup = false, Guid? ommitConfigurationGroupId = null, bool editButton = false, bool extraFilter = false) : base(key)
    {
        if (configurationAssigmentMode)
        {
            this.Deffered = true;
            this.DataSource = new AjaxGridDataSource("AllForGrid", "WindowsAgents", new { configurationGroupId, filterByOmmitConfigurationGroup, organizationId, ommitConfigurationGroupId, assigmentMode = true });
        }
        else
        {
            this.Maximize = true;
        }
        this.configurationAssigmentMode = configurationAssigmentMode;
        this.editButton = editButton;
        this.ExtraFilter = extraFilter;
    }

    /// <summary>
    /// Selection-mode grid. `ommitEnabled` is derived from whether an id was given, e.g. a null id
    /// sends `ommitEnabled = false` together with an empty `ommitConfigurationGroupId`.
    /// </summary>
    public AgentGridVM(string key, Guid? ommitConfigurationGroupId = null) : base(key)
    {
        this.DataSource = new AjaxGridDataSource("AllForGrid", "WindowsAgents", new { ommitConfigurationGroupId, ommitEnabled = ommitConfigurationGroupId.HasValue });
        this.SelectionMode = true;
    }

    /// <summary>
    /// Passes only the `withAsset` flag to the server and leaves every other option at its default.
    /// </summary>
    public AgentGridVM(bool withAsset) : base("AgentGrid")
    {
        this.DataSource = new AjaxGridDataSource("AllForGrid", "WindowsAgents", new { withAsset });
    }

    /// <summary>
    /// Sends the requested asset column names as a route value. The local `AssetColumnsVisible`
    /// list is still filled only by `InitializeAssetColumns`.
    /// </summary>
    public AgentGridVM(params IEnumerable<string> assetColumnsVisible) : base("AgentGrid")
    {
        this.DataSource = new AjaxGridDataSource("AllForGrid", "WindowsAgents", new { assetColumnsVisible });
    }

    /// <summary>
    /// Every variant of this grid shows row checkboxes.
    /// </summary>
    public override bool Checkboxes => true;
    public bool SelectionMode { get; }

    /// <summary>
    /// An iterator, so columns are produced on each enumeration and fixed columns are new objects
    /// every time. Columns taken from the private lists are the same instances each time. Visible
    /// asset columns are spread through the layout: with three, all follow `RegistrationStatus`; a
    /// fourth comes after `ServiceTag`.
    /// </summary>
    public override IEnumerable<GridColumn> GetColumns()
    {
        yield return new GridDataColumn(nameof(AgentGridInlineVM.NetworkName));

        // `AvailableRegistrationStatuses` is null until `Initialize` has run.
        yield return new GridForeignColumn(nameof(AgentGridInlineVM.RegistrationStatus), AvailableRegistrationStatuses).Template("agentRegistrationStatusTemplate");

        if (AssetColumnsVisible.Count > 0) { yield return AssetColumnsVisible[0]; }
        if (AssetColumnsVisible.Count > 1) { yield return AssetColumnsVisible[1]; }
        if (AssetColumnsVisible.Count > 2) { yield return AssetColumnsVisible[2]; }

        yield return new GridDataColumn(nameof(AgentGridInlineVM.LoggedUser));
        yield return new GridDataColumn(nameof(AgentGridInlineVM.ServiceTag));

        if (AssetColumnsVisible.Count > 3) { yield return AssetColumnsVisible[3]; }

        yield return new GridDataColumn(nameof(AgentGridInlineVM.LastSeenDate)).Format(GridDataColumnFormat.ShortDateTime);
        yield return new GridDataColumn(nameof(AgentGridInlineVM.LastIP));
        yield return new GridDataColumn(nameof(AgentGridInlineVM.OperatingSystem));
        yield return new GridDataColumn(nameof(AgentGridInlineVM.OperatingSystemVersion)).Hide();

        yield return new GridDataColumn(nameof(AgentGridInlineVM.OperatingSystemBuildVersion)).Hide();
        yield return new GridDataColumn(nameof(AgentGridInlineVM.AgentVersion));
        // Hardware serial numbers are left out of the narrower assignment-mode grid.
        if (!configurationAssigmentMode)
        {
            yield return new GridDataColumn(nameof(AgentGridInlineVM.HddSerialNumber)).Hide();
            yield return new GridDataColumn(nameof(AgentGridInlineVM.MotherBoardSerialNumber)).Hide();
        }
        yield return new GridDataColumn(nameof(AgentGridInlineVM.LastRebootTime)).Format(GridDataColumnFormat.ShortDateTime).Hide();
        yield return new GridDataColumn(nameof(AgentGridInlineVM.FirstCheckInTime)).Format(GridDataColumnFormat.ShortDateTime).Hide();
        yield return new GridDataColumn(nameof(AgentGridInlineVM.LastCheckInTime)).Format(GridDataColumnFormat.ShortDateTime).Hide();
        yield return new GridDataColumn(nameof(AgentGridInlineVM.MotherBoardManufacturer)).Hide();
        yield return new GridDataColumn(nameof(AgentGridInlineVM.MotherBoardModel)).Hide();
        yield return new GridDataColumn(nameof(AgentGridInlineVM.MotherBoardVersion)).Hide();
        yield return new GridDataColumn(nameof(AgentGridInlineVM.CpuModel)).Hide();
        yield return new GridDataColumn(nameof(AgentGridInlineVM.HddType)).Hide();
        yield return new GridDataColumn(nameof(AgentGridInlineVM.MemorySizeInMegabytes)).Hide();
        yield return new GridDataColumn(nameof(AgentGridInlineVM.MemoryMaxSize)).Hide();
        yield return new GridDataColumn(nameof(AgentGridInlineVM.MemorySlotsNumber)).Hide();
        yield return new GridDataColumn(nameof(AgentGridInlineVM.InstallationId)).Hide();
        yield return new GridDataColumn(nameof(AgentGridInlineVM.ConnectionGatewayIP)).Hide();
        yield return new GridDataColumn(nameof(AgentGridInlineVM.DNSServer1)).Hide();
        yield return new GridDataColumn(nameof(AgentGridInlineVM.DNSServer2)).Hide();
        yield return new GridDataColumn(nameof(AgentGridInlineVM.DHCPServer)).Hide();
        yield return new GridDataColumn(nameof(AgentGridInlineVM.MacAddress)).Hide();
        yield return new GridDataColumn(nameof(AgentGridInlineVM.Model)).Hide();
        yield return new GridDataColumn(nameof(AgentGridInlineVM.Vendor)).Hide();
        yield return new GridDataColumn(nameof(AgentGridInlineVM.SerialNo)).Hide();

        yield return new GridDataColumn(nameof(AgentGridInlineVM.LastLoggedPersonFullName)).Hide();
        yield return new GridDataColumn(nameof(AgentGridInlineVM.LastLoggedUserLogin)).Hide();

        yield return new GridDataColumn(nameof(AgentGridInlineVM.DomainControllerName)).Hide();

        yield return new GridDataColumn("IMEINo").Hide();

        // In assignment mode the configuration group is drawn through a badge template; otherwise
        // it is plain text.
        if (configurationAssigmentMode)
        {
            yield return new GridDataColumn("ConfigurationGroupName").Template("configurationBadgeTemplate");
        }
        else
        {
            yield return new GridDataColumn("ConfigurationGroupName");
        }

        yield return new GridDataColumn("ConditionalAgentGroupFormatted");

        yield return new GridDataColumn("ArchivingDate").Format(GridDataColumnFormat.ShortDateTime).Hide();
        yield return new GridDataColumn("ArchivingByFullName").Hide();

        yield return new GridDataColumn("LiquidatedDate").Format(GridDataColumnFormat.ShortDateTime).Hide();
        yield return new GridDataColumn("LiquidatedByFullName").Hide();

        yield return new GridDataColumn("ChassisType").Hide();
        yield return new GridDataColumn("ChassisSerialNumber").Hide();

        // User-defined attribute columns come after all fixed agent columns and before the asset
        // block.
        foreach (var attrCol in attributeValueColumns)
            yield return attrCol;

        // The creation, remote-access and warranty columns and the action column appear only
        // outside assignment mode.
        if (!this.configurationAssigmentMode)
        {
            yield return new GridDataColumn("CreatedDate").Format(GridDataColumnFormat.ShortDateTime).Hide();
            yield return new GridDataColumn("TeamViewerId").Hide();
            yield return new GridDataColumn("WarrantyExpired").Format(GridDataColumnFormat.ShortDate).Hide();

            yield return crudColumn;
        };

        // Asset fields are reached through the `Asset.` path and carry an "[A]" title prefix.
        // `Hide()` is called on the stored asset columns on each enumeration, so those instances
        // stay hidden.
        yield return new GridDataColumn("Asset.AssetTypeFullName").Titled("[A] AssetTypeFullName").Hide();
        foreach (var col in AssetColumns)
        {
            yield return col.Hide();
        }
        yield return new GridDataColumn("Asset.CreatedBy").Titled("[A] CreatedBy").Hide();
        yield return new GridDataColumn("Asset.CreatedDate").Format(GridDataColumnFormat.ShortDateTime).Titled("[A] CreatedDate").Hide();
        yield return new GridDataColumn("Asset.UpdatedBy").Titled("[A] UpdatedBy").Hide();
        yield return new GridDataColumn("Asset.UpdatedDate").Format(GridDataColumnFormat.ShortDateTime).Titled("[A] UpdatedDate").Hide();
        yield return new GridDataColumn("Asset.LiquidatedDate").Format(GridDataColumnFormat.ShortDateTime).Titled("[A] LiquidatedDate").Hide();
        yield return new GridDataColumn("Asset.LiquidatedByFullName").Titled("[A] LiquidatedByFullName").Hide();
        yield return new GridDataColumn("Asset.OrganizationalStructureFullName").Titled("[A] OrganizationalStructureFullName").Hide();
        yield return new GridDataColumn("Asset.LocationStructureFullName").Titled("[A] LocationStructureFullName").Hide();
        yield return new GridDataColumn("Asset.LocationStructureTerritorialCode").Titled("[A] LocationStructureTerritorialCode").Hide();
        yield return new GridDataColumn("Asset.ProductName").Titled("[A] ProductName").Hide();
        yield return new GridDataColumn("Asset.LicenseName").Titled("[A] LicenseName").Hide();
        yield return new GridDataColumn("Asset.SoftwareProductName").Titled("[A] SoftwareProductName").Hide();
        yield return new GridDataColumn("Asset.WarehouseName").Titled("[A] WarehouseName").Hide();
        yield return new GridDataColumn("Asset.InventoriedDate").Format(GridDataColumnFormat.ShortDateTime).Titled("[A] InventoriedDate").Hide();
        yield return new GridDataColumn("Asset.AutoNumber").Titled("[A] AutoNumber").Hide();
        yield return new GridDataColumn("Asset.Guarantors").Titled("[A] Guarantors").Hide();
        yield return new GridDataColumn("VulnerabilityMaxScore").Template("AgentSoftVulnerabilitiesTemplate").Filterable(false).Hide();
        // The update-only action column depends on `editButton` alone, independent of assignment
        // mode.
        if (this.editButton)
        {
            var col = new GridCrudColumn(GridCrudAction.None).AddAction(new GridUpdateAction());
            yield return col;
        };
    }

    /// <summary>
    /// After the base class records the selection, the id is also sent to the server as a route
    /// value. `TryAdd` leaves an existing `viewDefinitionId` entry unchanged, so a later call with
    /// another id keeps the first one.
    /// </summary>
    public override void SelectViewDefinition(Guid? id)
    {
        base.SelectViewDefinition(id);
        (this.DataSource as AjaxGridDataSource).RouteData.TryAdd("viewDefinitionId", id);
    }

    /// <summary>
    /// Must be awaited before `GetColumns` is enumerated. Status labels use the agent localizer
    /// when one is given and fall back to the English text when it is null. `sharedLocalizer` is
    /// used without a null check.
    /// </summary>
    public async Task Initialize(ApiContext apiContext, IStringLocalizer<SharedResource> sharedLocalizer, IStringLocalizer agentLocalizer, IStringLocalizer assetLocalizer, IMapper mapper)
    {
        // Registration status options
        this.AvailableRegistrationStatuses = new SelectList(
            new List<SelectListItem>
            {
                new(agentLocalizer?["Pending approval"].Value ?? "Pending approval", "0"),
                new(agentLocalizer?["Approved"].Value ?? "Approved", "1"),
                new(agentLocalizer?["Active"].Value ?? "Active", "2"),
                new(agentLocalizer?["Rejected"].Value ?? "Rejected", "3"),
                new(agentLocalizer?["Suspended"].Value ?? "Suspended", "4"),
                new(agentLocalizer?["Revoked"].Value ?? "Revoked", "5"),
            },
            "Value", "Text");

        // Both filter initializations are awaited before the filter is attached, so `Filter` is
        // only ever set to a fully loaded instance.
        if (ExtraFilter)
        {
            var filter = new Pelbefen.Web.Console.Models.Reports.Agent.AgentFilterVM(agentLocalizer, sharedLocalizer, ChartReportModule.DesktopAgents);
            await filter.Initialize(apiContext, mapper);
            await filter.InitializeAssetFilter(apiContext, assetLocalizer, sharedLocalizer, mapper);
            this.Filter = filter;
        }

        var meshCommanderConfiguration = await apiContext.Configuration.GetSection<MeshCommanderConfigurationDto>("mesh_commander");

        List<Pelbefen.Web.DTO.CMDB.AttributeDefinition.AttributeDefinitionDto> attributes =
            await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.CMDB, BusinessObjectType.Agent);

        #region Dynamic attribute columns based on attribute metadata

        // Duplicate names keep their first definition, and system attributes are skipped. Only
        // names made entirely of letters or digits are kept, because the name is appended to
        // `Values.` to form the column's field path; e.g. "CostCenter" gives `Values.CostCenter`,
        // while "Cost Center" is dropped.
        var userDefinedAttributes =
            attributes.GroupBy(c => c.Name).Select(g => g.First()).Where(c => c.SystemAttributeCode == null && c.Name.All(char.IsLetterOrDigit)).ToList();
        foreach (var attr in userDefinedAttributes)
        {
            // Every attribute column starts hidden and is titled with the translated label.
            var column = new GridDataColumn("Values." + attr.Name).Hide().Titled(attr.LabelTranslated);

            // Dictionary-backed attributes, except formatted text, are replaced by a multi-value
            // foreign column. Its options come from the cached dictionary, with `Id` as the value
            // and `Value` as the text.
            if (attr.DictionaryDefinitionId is not null && attr.DataType != Pelbefen.Shared.AttributeDataType.FormattedTextValue)
            {
                var dictionaryValues = await apiContext.CachedDictionaryDefinitions.GetAsync(attr.DictionaryDefinitionId.Value);

                var dictionaryItems = new SelectList(dictionaryValues.Values, "Id", "Value");
                column = new GridForeignColumn("Values." + attr.Name, dictionaryItems).Multi().Hide().Titled(attr.LabelTranslated).Template("DictionaryReferenceTemplate");
            }

            // Sets the column's data type for filtering and formatting. Decimal also gets the
            // money template, and unlisted data types stay untyped.
            switch (attr.DataType)
            {
                case Pelbefen.Shared.AttributeDataType.Bit:
                    column.OfType(typeof(bool));
                    break;
                case Pelbefen.Shared.AttributeDataType.DateTime:
                    column.OfType(typeof(DateTime));
                    break;
                case Pelbefen.Shared.AttributeDataType.Numeric:
                    column.OfType(typeof(double));
                    break;
                case Pelbefen.Shared.AttributeDataType.Decimal:
                    column.OfType(typeof(decimal));
                    column.Template("moneyTemplate");
                    break;
                case Pelbefen.Shared.AttributeDataType.String:
                    column.OfType(typeof(string));
                    break;
                case Pelbefen.Shared.AttributeDataType.Reference:
                    column.OfType(typeof(Guid?));
                    break;
                case Pelbefen.Shared.AttributeDataType.FormattedTextValue:
                    column.OfType(typeof(string));
                    break;
                default:
                    break;
            }

            // This runs after the data-type switch. A control-type template replaces any set in
            // the switch; the fallback template is not applied to dictionary or money columns.
            if (attr.ControlType is Pelbefen.Shared.AttributeControlType.MultiLineText)
            {
                column.Template("MultiLineTextTemplate");
            }
            else if (attr.ControlType is Pelbefen.Shared.AttributeControlType.Date)
            {
                column.Template("DateTemplate");
            }
            else if (attr.ControlType is Pelbefen.Shared.AttributeControlType.Time)
            {
                column.Template("TimeTemplate");
            }
            else if (attr.ControlType is Pelbefen.Shared.AttributeControlType.DateTime)
            {
                column.Template("DateTimeTemplate");
            }
            else if (attr.DataType != Pelbefen.Shared.AttributeDataType.Decimal && (attr.DictionaryDefinitionId is null || attr.DataType == Pelbefen.Shared.AttributeDataType.FormattedTextValue))
            {
                // Reached only when no control-type template applies. For example, a String
                // attribute with no dictionary and no special control type gets this template,
                // while a Decimal keeps `moneyTemplate`.
                column.Template("nullableRefTemplate");
            }

            attributeValueColumns.Add(column);
        }
        #endregion

        // Loads the CI types available for assets into a select list keyed by `Id`, with
        // translated names.
        var supportedTypes = await apiContext.AssetCITypes.GetAllAwaiableFor(AssetCIType.Asset);
        this.AvalaibleTypes = new SelectList(supportedTypes, "Id", "NameTranslated");

        // Action keys `remote_connection` and `logs` identify the clicked action. The labels come
        // from the shared localizer.
        this.crudColumn = new GridCrudColumn(GridCrudAction.None)
            .AddAction(new GridAction(sharedLocalizer["Remote connection"].Value, "remote_connection", "far fa-display"))
            .AddAction(new GridAction(sharedLocalizer["Logs"].Value, "logs", "far fa-file-lines"));
    }

    /// <summary>
    /// Separate from `Initialize`, but it must also run before `GetColumns` is enumerated, or both
    /// asset lists stay empty and no asset columns beyond the fixed `Asset.*` ones appear.
    /// </summary>
    public async Task InitializeAssetColumns(ApiContext apiContext, IStringLocalizer<SharedResource> localizer)
    {
        List<Pelbefen.Web.DTO.CMDB.AttributeDefinition.AttributeDefinitionDto> allAssetAttributes =
            await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.CMDB, BusinessObjectType.Asset);

        // Attribute definitions are deduplicated by name, keeping the first, so each asset
        // attribute yields at most one column.
        var uniqueAssets = allAssetAttributes
            .GroupBy(c => c.Name)
            .Select(g => g.First())
            .ToList();

        var uniqueSystemAttributes = uniqueAssets
            .Where(x => x.SystemAttributeCode is not null)
            .ToList();

        // Builds the candidate columns for every system attribute, from which the shown ones are
        // later excluded.
        var systemAttributeColumns = await AssetGridVM.MapSystemAttribute(apiContext, localizer, uniqueSystemAttributes);

        var visible = new List<GridDataColumn>();

        // Each of the four shown columns is added only when its system attribute exists, so the
        // visible count ranges from zero to four and shifts their positions in `GetColumns`.
        var nameattr = uniqueSystemAttributes.FirstOrDefault(x => x.SystemAttributeCode == Pelbefen.Shared.SystemAttributeCode.AssetName);
        if (nameattr is not null)
            visible.Add(new GridDataColumn("Name").Titled(nameattr.LabelTranslated).Template("AssetNameTemplate"));

        var correspName = uniqueSystemAttributes.FirstOrDefault(x => x.SystemAttributeCode == Pelbefen.Shared.SystemAttributeCode.AssetOrganizationalStructure);
        // Although hidden here, this column is shown again by the `Show()` call when the list is
        // prefixed below.
        if (correspName is not null)
            visible.Add(new GridDataColumn("OrganizationalStructuresFormatted").Titled(correspName.LabelTranslated)
                .AddOperator(FilterOperator.Contains)
                .AddOperator(FilterOperator.IsEqualTo)
                .Hide());

        var usedBy = uniqueSystemAttributes.FirstOrDefault(x => x.SystemAttributeCode == Pelbefen.Shared.SystemAttributeCode.AssetUsedBy);
        if (usedBy is not null)
            visible.Add(new GridDataColumn("UsedBy.FullName").Titled(usedBy.LabelTranslated).Template("usedByPersonFullNameLinkTemplate"));

        var inventoryNo = uniqueSystemAttributes.FirstOrDefault(x => x.SystemAttributeCode == Pelbefen.Shared.SystemAttributeCode.AssetInventoryNo);
        if (inventoryNo is not null)
            visible.Add(new GridDataColumn("InventoryNo").Titled(inventoryNo.LabelTranslated));

        // Mutates the columns in place. For example, `InventoryNo` becomes `Asset.InventoryNo`
        // with title "[A] " plus its label, and every one of them is marked shown.
        AssetColumnsVisible = visible.Select(c =>
        {
            c.Name = "Asset." + c.Name;
            c.Titled("[A] " + c.Title);
            return c.Show();
        }).ToList();

        // The names in `AssetColumnsVisible` already carry the `Asset.` prefix, so system columns
        // are matched against them by suffix. For example, `InventoryNo` matches
        // `Asset.InventoryNo` and is dropped. A system column named `Name` is dropped whenever any
        // shown name ends with "Name", such as `Asset.UsedBy.FullName`.
        AssetColumns = systemAttributeColumns
            .Where(c => !AssetColumnsVisible.Any(v => v.Name.EndsWith(c.Name)))
            .Select(c =>
            {
                c.Name = "Asset." + c.Name;
                c.Titled("[A] " + c.Title);
                return c;
            }).ToList();
    }
}
