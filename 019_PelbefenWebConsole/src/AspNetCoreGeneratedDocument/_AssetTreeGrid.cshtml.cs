/*
 * Renders an asset tree view: a container div, a hidden error alert and a script that builds a
 * Kendo TreeList whose rows are organizations, asset types (possibly nested) and assets, each
 * branch fetched lazily from the AllForTreeGrid action of the Assets controller. The server side
 * first localizes the report's visible columns, reads the saved UI configuration stored under the
 * report key in the selected view definition, and collects action buttons and custom filters.
 * These values are serialized into script constants. The client code then restores saved column
 * order, width, sort and filter, maps every field to an "Asset."-prefixed name, and keeps checkbox
 * selection and expanded nodes in sets that survive reloads. It also dispatches action buttons
 * back through HorizonTreeList.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.Encodings.Web;
    using System.Text.Json;
    using System.Threading.Tasks;
    using Kendo.Mvc;
    using Kendo.Mvc.Infrastructure;
    using Kendo.Mvc.UI;
    using Kendo.Mvc.UI.Fluent;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Localization;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using Microsoft.Extensions.Localization;
    using Microsoft.Extensions.Primitives;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using Pelbefen.Web.Console;
    using Pelbefen.Web.Console.Models;
    using Pelbefen.Web.Console.Models.CMDB.Asset;
    using Pelbefen.Web.Console.Models.CMDB.UIViewDataFilters;
    using Pelbefen.Web.Console.Models.Navigation;
    using Pelbefen.Web.Console.Models.Reports;
    using Pelbefen.Web.Console.Models.Settings;
    using Pelbefen.Web.Console.Services;
    using Pelbefen.Web.Console.Services.Navigation;
    using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
#line hidden
#pragma warning restore 1591

    /// <summary>
    /// The page model is an IGridReport, so every Model access below reads columns, the key,
    /// hidden-column rules and the selected view definition from that report.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"c73aba77f97253d8a9097b52aa5ce51d1cd3c8c729b7ae1712e492221bbd1041", @"/Views/Partial/Assets/_AssetTreeGrid.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"db91dd00e5d24ce96e9e59023fc534032f8b40a089f1a76530c5780f49b5e553", @"/Views/_ViewImports.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Partial/Assets/_AssetTreeGrid.cshtml")]
    [System.Runtime.CompilerServices.CreateNewOnMetadataUpdate]
    internal sealed class Views_Partial_Assets__AssetTreeGrid : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.IGridReport>
    {
        #pragma warning disable 1998
        /// <summary>
        /// All C# preparation runs before the first script text is written, so every value the
        /// script embeds (key, unlock flag, configuration, filters, actions, columns) already
        /// exists when it is emitted.
        /// </summary>
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            WriteLiteral("\r\n");
            WriteLiteral("\r\n");
            WriteLiteral("\r\n");
            WriteLiteral("\r\n\r\n");
#nullable restore
#line 40 "/Views/Shared/Components/HorizonGrid/Partial/_ConversionAndJS.cshtml"
      
   
    // MakeGenericType builds IStringLocalizer<T> for whatever row type the report declares in
    // DataType, so one view can localize titles with that type's resources; the generic service is
    // then used through the non-generic interface.
    var localizer =
        (IStringLocalizer)Serviceprovider.GetService(
            typeof(IStringLocalizer<>).MakeGenericType(
                Model.DataType
            )
        );

    // Both data columns and action columns pass this filter; later steps split them with OfType so
    // each kind is handled separately.
    List<GridColumn> visibleColumns = Model.Columns
        .Where(x => x.IsVisibleOnGrid)
        .ToList();

    // Titles and hidden flags are set on the report's own column objects, so the anonymous
    // descriptors built after this loop already carry the translated titles and default
    // visibility.
    foreach (var column in visibleColumns.OfType<GridDataColumn>())
    {
        // TranslationService is awaited for each column in turn, so a report with many columns
        // makes one translation call per data column before any markup is written.
        column.Titled(await TranslationService.Translate(column.Title));
        // The localizer key is the column title, or, when the title is null, the Display name of
        // the matching DataType property, falling back to the bare column name; IStringLocalizer
        // returns the key itself when no resource matches, so an untranslated title still shows
        // text.
        column.Titled(localizer[column.Title ?? GetPropertyLocalizationName(column.Name)].Value);
         
        // This is only the default visibility; on the client, restoreColumns replaces it with the
        // saved hidden flag whenever the saved configuration lists the column.
        column.Hidden = Model.IsColumnHidden(column.Name);

    }

    // Konfiguracje widoku nie zawierają kolumny akcji.
    var configuredColumns = visibleColumns
        .OfType<GridDataColumn>()
        .Where(x => x.IsVisibleOnGrid)
        .Select(column => new
        {
            name = column.Name,
            title = column.Title,
            hidden = column.Hidden,
            format = column.DataFormat,
            sortable = column.IsSortable,
            filterable = column.IsFilterable,
            type = GetKendoFieldType(column.GetReturnType(Model)),
            hasTemplate = column.HasTemplate,
            templateName = column.TemplateName,
            isDetailsColumn = column is GridDetailsColumn,
            detailsLink = (column as GridDetailsColumn)?.DetailsLink
        })
        .ToList();

    var serializerSettings = new Newtonsoft.Json.JsonSerializerSettings
    {
        StringEscapeHandling = Newtonsoft.Json.StringEscapeHandling.EscapeHtml
    };

    // Klucz konfiguracji.
    string treeConfigurationKey = Model.Key;

    // Only the presence of the query key matters, not its value: for a report key K, any URL with
    // ?K_unlocked turns on column resizing, reordering and the column menu.
    bool gridUnlocked =
        Context.Request.Query.ContainsKey($"{treeConfigurationKey}_unlocked");

    // Each null-conditional step yields null when there is no selected view definition, no UI
    // configurations or no entry for this key, and all of these cases end up as an empty
    // configuration below.
    string configurationValue =
        Model.SelectedViewDefinition?.UIConfigurations?
            .FirstOrDefault(x => x.Key == treeConfigurationKey)?
            .Value;

    // An empty JObject serializes as {}, so the script finds savedConfiguration.columns, .sort and
    // .filter undefined and keeps the defaults; text that is not valid JSON makes JObject.Parse
    // throw during rendering.
    var savedConfiguration = string.IsNullOrWhiteSpace(configurationValue)
        ? new JObject()
        : JObject.Parse(configurationValue);

    // Only the first action column is used; its actions become the buttons of the client-side
    // action column, while the column itself never reaches configuredColumns because that list
    // keeps only GridDataColumn instances.
    var actionColumn = visibleColumns
        .OfType<GridActionColumn>()
        .FirstOrDefault();

    // ActionName is kept as the identifier sent back through sendCallback, the title is localized
    // with the row type's localizer, and the icon is a CSS class; without an action column the
    // whole value is null.
    var crudActions = actionColumn?.Actions
        .Select(action => new
        {
            actionName = action.ActionName,
            title = localizer[action.Name].Value,
            icon = action.Icon
        })
        .ToList();

    // Filters are flattened into key/value pairs in sequence, e.g. two filters give [key1, value1,
    // key2, value2]; with no view definition or no filters the result is an empty array rather
    // than null.
    var customFilters = Model.SelectedViewDefinition?.DataFilters?
        .SelectMany(filter => new[] { filter.Key, filter.GetFilterString() })
        .ToArray() ?? Array.Empty<string>();

#line default
#line hidden
#nullable disable
            // The tree container's id is the report key, which the script later finds by the same
            // id.
            WriteLiteral("\r\n<div");
            BeginWriteAttribute("id", " id=\"", 3345, "\"", 3357, 1);
#nullable restore
#line 146 "/Views/Partial/Assets/_AssetTreeGrid.cshtml"
// The key is written as a non-literal attribute value, so it is HTML-encoded in the id attribute.
WriteAttributeValue("", 3350, treeConfigurationKey, 3350, 7, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            // The data-asset-tree-grid marker lets other page scripts find this container without
            // knowing the report key.
            WriteLiteral(" data-asset-tree-grid=\"true\"></div>\r\n\r\n<div");
            // The error alert's id is the key followed by "Error", written as two attribute
            // values.
            BeginWriteAttribute("id", " id=\"", 3401, "\"", 3420, 2);
#nullable restore
#line 148 "/Views/Partial/Assets/_AssetTreeGrid.cshtml"
WriteAttributeValue("", 3406, treeConfigurationKey, 3406, 9, false);

#line default
#line hidden
#nullable disable
            // This suffix must stay identical to the gridId + "Error" lookup in the script, or
            // errors from the data source would have nowhere to appear.
            WriteAttributeValue("", 3415, "Error", 3415, 5, true);
            EndWriteAttribute();
            // The alert starts hidden and is shown only by the data source error handler; the
            // whole script runs inside a jQuery ready callback, so both divs already exist when it
            // looks them up.
            WriteLiteral("\r\n     role=\"alert\"\r\n     class=\"text-danger\"\r\n     style=\"display:none\"></div>\r\n\r\n<script>\r\n    $(function () {\r\n          const gridId = ");
#nullable restore
#line 157 "/Views/Partial/Assets/_AssetTreeGrid.cshtml"
                      // System.Text.Json's default encoder escapes HTML-sensitive characters, so
                      // the key becomes a quoted JavaScript string that stays a plain literal even
                      // when written raw.
                      Write(Html.Raw(System.Text.Json.JsonSerializer.Serialize(treeConfigurationKey)));

#line default
#line hidden
#nullable disable
            // getElementById is used instead of a "#" selector so that keys containing characters
            // meaningful in CSS selectors, such as dots or colons, still resolve to the right
            // element.
            WriteLiteral(";\r\n\r\n    const $grid = $(document.getElementById(gridId));\r\n    const $error = $(document.getElementById(gridId + \"Error\"));\r\n\r\n    const gridUnlocked = ");
#nullable restore
#line 164 "/Views/Partial/Assets/_AssetTreeGrid.cshtml"
                    // The unlock flag is written as a bare JavaScript boolean; it gates resizable,
                    // reorderable and columnMenu in the TreeList options.
                    Write(gridUnlocked ? "true" : "false");

#line default
#line hidden
#nullable disable
            WriteLiteral(";\r\n\r\n    const viewDefinitionId = ");
#nullable restore
#line 166 "/Views/Partial/Assets/_AssetTreeGrid.cshtml"
                        // With no selected view definition this serializes to null, and the read
                        // transport then leaves viewDefinitionId out of its request.
                        Write(Html.Raw(System.Text.Json.JsonSerializer.Serialize(Model.SelectedViewDefinition?.Id)));

#line default
#line hidden
#nullable disable
            WriteLiteral(";\r\n\r\n    const savedConfiguration = ");
#nullable restore
#line 168 "/Views/Partial/Assets/_AssetTreeGrid.cshtml"
                          // The saved configuration lands as an object literal whose columns, sort
                          // and filter keys drive restoreColumns and the data source's initial
                          // sort and filter.
                          Write(Html.Raw(JsonConvert.SerializeObject(savedConfiguration, serializerSettings)));

#line default
#line hidden
#nullable disable
            WriteLiteral(";\r\n    const customFilters = ");
#nullable restore
#line 169 "/Views/Partial/Assets/_AssetTreeGrid.cshtml"
                      // The flattened custom filter pairs are emitted as a string array; only the
                      // first pair is used by the script below.
                      Write(Html.Raw(JsonConvert.SerializeObject(customFilters, serializerSettings)));

#line default
#line hidden
#nullable disable
            // customFilterEntry joins just the first pair into one bracketed string, e.g.
            // ["Status", "Open"] becomes "[Status, Open]"; any further pairs are ignored, and with
            // fewer than two entries the value is null.
            WriteLiteral(@";
    const customFilterEntry = customFilters.length >= 2
            ? ""["" + customFilters[0] + "", "" + customFilters[1] + ""]""
            : null;

    const crudActions = ");
#nullable restore
#line 173 "/Views/Partial/Assets/_AssetTreeGrid.cshtml"
                    // After the action list, the script registers HorizonTreeList read, update and
                    // delete handlers for gridId and keeps selected asset ids in a Set, which
                    // other scripts read through the getSelectedAssetIds function stored in the
                    // container's jQuery data.
                    Write(Html.Raw(JsonConvert.SerializeObject(crudActions, serializerSettings)));

#line default
#line hidden
#nullable disable
            // restoreColumns orders columns by the saved list first, skips saved fields that no
            // longer exist, and appends unsaved columns in default order, with Label always first
            // and visible. For example, defaults [Label, Asset.A, Asset.B, Asset.C] with saved
            // [{field:"C", hidden:true, width:"250"}, {field:"A"}] give [Label, C hidden at 250, A
            // visible at its default width, B unchanged]. A saved width counts only when it parses
            // to a positive finite number, and hidden only when it is exactly true. A duplicated
            // saved field is used once, because the first match removes it from availableColumns.
            WriteLiteral(@";

    const treeGrid = new HorizonTreeList(gridId);

    treeGrid.onRead((id) => {
        goToUrl(`/Assets/Details?id=${id}`);
    });
    treeGrid.onUpdate((id, item) => {
        _page.edit(id, item.Name);
    });
    treeGrid.onDelete((id, item) => {
        _page.removeConfigurationItem(id, item.Name);
    });

    const selectedAssetIds = new Set();

    function getSelectedAssetIds() {
        return Array.from(selectedAssetIds);
    }

    $grid.data(""getSelectedAssetIds"", getSelectedAssetIds);

    function configurationField(field) {
        // W konfiguracji zapisujemy nazwy jak w HorizonGrid:
        // SerialNo, UsedBy.FullName, Values.RAM.
        return field && field.startsWith(""Asset."")
            ? field.substring(""Asset."".length)
            : field;
    }

        function restoreColumns(defaultColumns, configuration) {
        const savedColumns = configuration?.columns || [];

        const normalizeField = field =>
            field?.startsWith(""Asset."")
                ? field.substring(""Asset."".length)
                : field;

        const savedByField = new Map(
            savedColumns.map(column => [
                normalizeField(column.field),
                column
            ])
        );

        function restoreColumn(column) {
            const saved = savedByField.get(normalizeField(column.field));

            if (!saved) {
                return { ...column };
            }

            const width = Number.parseFloat(saved.width);

            return {
                ...column,
                hidden: column.field === ""Label""
                    ? false
                    : saved.hidden === true,
                width: Number.isFinite(width) && width > 0
                    ? width
                    : column.width
            };
        }

        const hierarchyColumn = defaultColumns.find(
            column => column.field === ""Label""
        );

        const availableColumns = new Map(
            defaultColumns
                .filter(column => column.field !== ""Label"")
                .map(column => [normalizeField(column.field), column])
        );

        const restoredColumns = [];

        // Odtwarzamy kolejność, widoczność i szerokość.
        for (const saved of savedColumns) {
            const field = normalizeField(saved.field);
            const column = availableColumns.get(field);

            if (!column) {
                continue;
            }

            restoredColumns.push(restoreColumn(column));
            availableColumns.delete(field);
        }

        // Kolumny dodane do modelu po zapisaniu widoku.
        for (const column of availableColumns.values()) {
            restoredColumns.push(restoreColumn(column));
        }

        return hierarchyColumn
            ? [
                { ...restoreColumn(hierarchyColumn), hidden: false },
                ...restoredColumns
            ]
            : restoredColumns;
    }


        ");
            WriteLiteral("const readUrl = ");
#nullable restore
#line 276 "/Views/Partial/Assets/_AssetTreeGrid.cshtml"
                              // Every branch request, root or child, goes to this one URL;
                              // Url.Action resolves it from routing, and the result is serialized
                              // as a JavaScript string.
                              Write(Html.Raw(System.Text.Json.JsonSerializer.Serialize(Url.Action("AllForTreeGrid", "Assets"))));

#line default
#line hidden
#nullable disable
            // Load levels are written as the integer values of the server enum, so the level
            // parameter sent with each read matches what the server expects without any name
            // mapping.
            WriteLiteral(@";

        const levels = {
            organizations: ");
#nullable restore
#line 279 "/Views/Partial/Assets/_AssetTreeGrid.cshtml"
                       Write((int)Pelbefen.Web.DTO.CMDB.Asset.TreeGrid.AssetTreeLoadLevel.Organizations);

#line default
#line hidden
#nullable disable
            WriteLiteral(",\r\n            types: ");
#nullable restore
#line 280 "/Views/Partial/Assets/_AssetTreeGrid.cshtml"
               Write((int)Pelbefen.Web.DTO.CMDB.Asset.TreeGrid.AssetTreeLoadLevel.AssetTypes);

#line default
#line hidden
#nullable disable
            WriteLiteral(",\r\n            assets: ");
#nullable restore
#line 281 "/Views/Partial/Assets/_AssetTreeGrid.cshtml"
                Write((int)Pelbefen.Web.DTO.CMDB.Asset.TreeGrid.AssetTreeLoadLevel.Assets);

#line default
#line hidden
#nullable disable
            // Node kinds come from a separate server enum and are compared with === against each
            // node's Kind, so the server must return Kind as a number, not as a name.
            WriteLiteral(@"
        };

        const kinds = {
            organization: ");
#nullable restore
#line 285 "/Views/Partial/Assets/_AssetTreeGrid.cshtml"
                     Write((int)Pelbefen.Web.DTO.CMDB.Asset.TreeGrid.AssetTreeNodeKind.Organization);

#line default
#line hidden
#nullable disable
            WriteLiteral(",\r\n            type: ");
#nullable restore
#line 286 "/Views/Partial/Assets/_AssetTreeGrid.cshtml"
             Write((int)Pelbefen.Web.DTO.CMDB.Asset.TreeGrid.AssetTreeNodeKind.AssetType);

#line default
#line hidden
#nullable disable
            WriteLiteral(",\r\n            asset: ");
#nullable restore
#line 287 "/Views/Partial/Assets/_AssetTreeGrid.cshtml"
              Write((int)Pelbefen.Web.DTO.CMDB.Asset.TreeGrid.AssetTreeNodeKind.Asset);

#line default
#line hidden
#nullable disable
            // getValue tries the exact name first and then the camel-cased one, e.g. "SerialNo"
            // finds serialNo; a property present with value null returns null and does not fall
            // back. normalizeNode copies node fields and a few asset fields to the top level, and
            // IsLeafType and hasChildren become true only for a real boolean true.
            WriteLiteral(@"
        };


        // Obsługa zarówno PascalCase, jak i camelCase odpowiedzi MVC.
        function getValue(obj, name) {
            if (!obj) {
                return null;
            }

            return obj[name] !== undefined
                ? obj[name]
                : obj[name.charAt(0).toLowerCase() + name.slice(1)];
        }

        function normalizeNode(dto) {
            const asset = getValue(dto, ""Asset"");

            return {
                NodeId: getValue(dto, ""NodeId""),
                ParentNodeId: getValue(dto, ""ParentNodeId""),
                Kind: getValue(dto, ""Kind""),
                Label: getValue(dto, ""Label""),
                OrganizationId: getValue(dto, ""OrganizationId""),
                AssetTypeId: getValue(dto, ""AssetTypeId""),
                AssetId: getValue(dto, ""AssetId""),
                IsLeafType: getValue(dto, ""IsLeafType"") === true,

                // Kendo wymaga tej nazwy z małej litery.
                hasChildren: getValue(dt");
            // getBranchParameters chooses what to load under a parent: no parent loads
            // organizations; an organization loads its top-level types; a leaf type loads its
            // assets for that organization and type; a non-leaf type loads its child types through
            // nodeParentAssetTypeId. Any other node, such as an asset, throws.
            WriteLiteral(@"o, ""HasChildren"") === true,

                Asset: asset,
                InventoryNo: getValue(asset, ""InventoryNo""),
                SerialNo: getValue(asset, ""SerialNo""),
                Model: getValue(asset, ""Model""),
                OrganizationName: getValue(asset, ""OrganizationName"")
            };
        }

        function getBranchParameters(parent) {
            if (!parent) {
                return {
                    level: levels.organizations
                };
            }

            if (parent.Kind === kinds.organization) {
                return {
                    level: levels.types,
                    nodeOrganizationId: parent.OrganizationId
                };
            }

            if (parent.Kind === kinds.type) {
                if (parent.IsLeafType) {
                    return {
                        level: levels.assets,
                        nodeOrganizationId: parent.OrganizationId,
                        nodeAssetTypeId: parent.A");
            // The error thrown for an unexpandable node is caught inside transport.read and
            // reported through the data source error handler, so it shows in the alert div instead
            // of escaping as an uncaught exception.
            WriteLiteral(@"ssetTypeId
                    };
                }

                return {
                    level: levels.types,
                    nodeOrganizationId: parent.OrganizationId,
                    nodeParentAssetTypeId: parent.AssetTypeId
                };
            }

            throw new Error(""This node cannot be expanded."");
        }
            const configuredColumns =
        ");
#nullable restore
#line 371 "/Views/Partial/Assets/_AssetTreeGrid.cshtml"
   // The column descriptors are serialized with the same HTML-escaping settings as the other
   // embedded JSON.
   Write(Html.Raw(JsonConvert.SerializeObject(
                configuredColumns,
                serializerSettings
            )));

#line default
#line hidden
#nullable disable
            // readAssetValue walks a dotted path, returning null as soon as a step is null; at
            // Values or Relations the rest of the path becomes a single dictionary key, so
            // "Values.RAM.Size" reads Values["RAM.Size"], while "UsedBy.FullName" reads
            // asset.UsedBy then FullName. renderAssetValue returns an empty string for null or an
            // empty string.
            WriteLiteral(@";

    // Odczytuje np. UsedBy.FullName lub Agent.LastIP.
    // Klucze słownika Values zachowują wielkość liter.
    function readAssetValue(asset, path) {
        const parts = path.split(""."");
        let current = asset;

        for (let i = 0; i < parts.length; i++) {
            if (current == null) {
                return null;
            }

            if (parts[i] === ""Values"" || parts[i] === ""Relations"") {
                const dictionary = getValue(current, parts[i]);
                const key = parts.slice(i + 1).join(""."");

                return dictionary && key
                    ? dictionary[key]
                    : dictionary;
            }

            current = getValue(current, parts[i]);
        }

        return current;
    }

    function renderAssetValue(value, format, type) {
        if (value == null || value === """") {
            return """";
        }

        let typedValue = value;

        if (type === ""date"" && !(value instanceof Date)) ");
            // Values of date or number columns are parsed when they are not already typed; a
            // failed parse, or a non-finite number, shows the original text encoded. A format wins
            // over the later rules, e.g. "12.5" with {0:n2} renders 12.50 under the en-US culture;
            // unformatted booleans show Tak or Nie, and arrays are joined with ", ".
            WriteLiteral(@"{
            typedValue = kendo.parseDate(value);
        } else if (type === ""number"" && typeof value !== ""number"") {
            typedValue = kendo.parseFloat(value);
        }

        // Jeśli konwersja się nie udała, pokaż pierwotną wartość.
        if (typedValue == null ||
            (typeof typedValue === ""number"" && !Number.isFinite(typedValue))) {
            return kendo.htmlEncode(String(value));
        }

        if (format) {
            return kendo.htmlEncode(kendo.format(format, typedValue));
        }

        if (typeof typedValue === ""boolean"") {
            return typedValue ? ""Tak"" : ""Nie"";
        }

        if (Array.isArray(typedValue)) {
            return kendo.htmlEncode(typedValue.join("", ""));
        }

        return kendo.htmlEncode(String(typedValue));
    }

    const treeColumns = [
        {
            field: ""Label"",
            title: translate(""Organization / type / asset""),
            expandable: true,
            width: 360,
      ");
            // The Label column is the only expandable one and cannot be sorted or filtered;
            // organization and type rows render bold. getAssetTreeColumn looks in the live
            // TreeList's columns once the widget exists, so templates see current hidden flags and
            // widths, and falls back to activeTreeColumns before initialization.
            WriteLiteral(@"      sortable: false,
            filterable: false,
            template: function (item) {
                const label = kendo.htmlEncode(item.Label || """");

                return item.Kind === kinds.asset
                    ? label
                    : ""<strong>"" + label + ""</strong>"";
            }
        }
    ];

    // Funkcje lokalne tego widoku. Nie zastępują helperów HorizonGrid.
    let activeTreeColumns = treeColumns;
    const templateWarnings = new Set();

    function getAssetTreeColumn(fieldName) {
        const field = ""Asset."" + configurationField(fieldName);
        const tree = $grid.data(""kendoTreeList"");
        const columns = tree ? tree.columns : activeTreeColumns;
        return columns.find(column => column.field === field);
    }

    function reportAssetTreeTemplateError(column, error) {
        const key = column.name + "":"" + column.templateName;
        if (templateWarnings.has(key)) return;
        templateWarnings.add(key);
        console.error");
            // Template errors are logged once per column and template pair, so a failing template
            // logs only one console error rather than one per row on every redraw.
            WriteLiteral(@"(""Błąd szablonu TreeGridu:"", {
            column: column.name,
            template: column.templateName,
            error: error
        });
    }

    // Atrybuty Values mogą zwracać tekst ""True"" / ""False"".
    // Nie używamy Boolean(value), bo Boolean(""False"") daje true.
    function normalizeAssetTreeBoolean(value) {
        if (value === true || value === false || value == null) return value;
        if (value === 1) return true;
        if (value === 0) return false;
        if (typeof value === ""string"") {
            const normalized = value.trim().toLowerCase();
            if (normalized === ""true"" || normalized === ""1"") return true;
            if (normalized === ""false"" || normalized === ""0"") return false;
            if (normalized === """") return null;
        }
        return value;
    }

    function assetTreeBooleanTemplate(rowData, cellData) {
        const value = normalizeAssetTreeBoolean(cellData);
        if (value == null) return """";
        if (value !== true");
            // normalizeAssetTreeBoolean maps " TRUE " or "1" to true, "false" or "0" to false, 1
            // and 0 likewise, and "" to null; any other value such as "yes" passes through
            // unchanged, and the boolean template then shows it as encoded text instead of an
            // icon.
            WriteLiteral(@" && value !== false) {
            return kendo.htmlEncode(String(value));
        }
        const text = typeof window.translate === ""function""
            ? window.translate(value ? ""True"" : ""False"")
            : (value ? ""Tak"" : ""Nie"");
        // Znaki Unicode nie wymagają fontu ikon Font Awesome.
        return '<span class=""' + (value ? 'k-text-success' : 'k-text-error') +
            '"" title=""' + kendo.htmlEncode(text) + '"" aria-label=""' +
            kendo.htmlEncode(text) + '"">' + (value ? '&#10003;' : '&#10007;') + '</span>';
    }

    function assetTreeAgentRegistrationStatusTemplate(rowData, cellData) {
        // this.column wskazuje dokładnie renderowaną kolumnę, także Agent.*.
        const option = this.column?.values?.find(item => item.value == cellData);
        const text = kendo.htmlEncode(String(option?.text ?? cellData ?? """"));
        if (cellData == null || cellData === """") return """";
        const classes = {
            0: ""warning"", 1: ""primary"", 2: ""success"",
");
            // The status template is called with this.column set to the rendered tree column, and
            // it matches the column's values list with loose equality, so "2" finds the option for
            // 2. Statuses without a color entry render as plain text; empty cells render nothing.
            WriteLiteral(@"            3: ""error"", 4: ""warning"", 5: ""error""
        };
        const color = classes[cellData];
        return color
            ? '<span class=""ox-badge k-badge k-badge-solid-' + color + '"">' + text + '</span>'
            : text;
    }

        function applyAssetTreeTableWidth(tree) {
            const visibleColumns = tree.columns.filter(column => !column.hidden);

            const widths = visibleColumns.map(column =>
                Number.parseFloat(column.width)
            );

            if (widths.some(width => !Number.isFinite(width) || width <= 0)) {
                return;
            }

            const totalWidth = widths.reduce((sum, width) => sum + width, 0);

            // Dotyczy tabeli nagłówka i danych, bez tabel wewnątrz szablonów.
            tree.wrapper
                .find("".k-grid-header-wrap > table, .k-grid-content > table"")
                .css({
                    width: totalWidth + ""px"",
                    minWidth: ""0"",
                 ");
            // The table width is the sum of visible column widths, e.g. 44 + 360 + 180 + 120 =
            // 704px, applied with a fixed layout to the header and content tables. If any visible
            // width is missing or not positive, nothing is changed and the widget keeps its own
            // layout.
            WriteLiteral(@"   tableLayout: ""fixed""
                });
        }

    // Tylko szablony wymagające dostosowania otrzymują lokalne odpowiedniki.
        const assetTreeTemplates = {
        BitTemplate: assetTreeBooleanTemplate,
        ActiveCheckIconTemplate: assetTreeBooleanTemplate,
        agentRegistrationStatusTemplate: assetTreeAgentRegistrationStatusTemplate,

        DateTemplate: function (rowData, cellData, format) {
            return renderAssetValue(cellData, format || ""{0:d}"", ""date"");
        },

        TimeTemplate: function (rowData, cellData, format) {
            return renderAssetValue(cellData, format || ""{0:T}"", ""date"");
        },

        DateTimeTemplate: function (rowData, cellData, format) {
            return renderAssetValue(cellData, format || ""{0:G}"", ""date"");
        },

        NumericTemplate: function (rowData, cellData, format) {
            return renderAssetValue(cellData, format || ""{0:n0}"", ""number"");
        },

        DecimalTemplate: function (rowDa");
            // Local templates are found first by name, ahead of any global function with the same
            // name. Each one supplies a default format when the column has none, e.g.
            // NumericTemplate renders 1234.7 as 1,235 with {0:n0} under the en-US culture.
            WriteLiteral(@"ta, cellData, format) {
            return renderAssetValue(cellData, format || ""{0:n2}"", ""number"");
        }
    };


    function renderAssetTreeCell(item, column) {
        if (item.Kind !== kinds.asset || !item.Asset) return """";

        const treeColumn = getAssetTreeColumn(column.name);
        if (treeColumn?.hidden) return """";

        const asset = item.Asset;
        let value = readAssetValue(asset, column.name);
        if (column.type === ""boolean"") {
            value = normalizeAssetTreeBoolean(value);
        }

        if (!(column.hasTemplate || column.isDetailsColumn) || !column.templateName) {
            return renderAssetValue(value, column.format, column.type);
        }

        const templateFunction = assetTreeTemplates[column.templateName] ||
            window[column.templateName];

        if (typeof templateFunction !== ""function"") {
            reportAssetTreeTemplateError(column, ""Nie znaleziono funkcji szablonu."");
            return renderAssetValu");
            // renderAssetTreeCell renders nothing for non-asset rows and for hidden columns. It
            // uses plain rendering when the column has no template name, and looks a template up
            // locally, then on window. A template is called with this set to {gridId, column,
            // getColumn} and receives the asset, the value, and either the details link or the
            // format; a null result becomes an empty string.
            WriteLiteral(@"e(value, column.format, column.type);
        }

        try {
            return templateFunction.call(
                {
                    gridId: gridId,
                    column: treeColumn,
                    getColumn: getAssetTreeColumn
                },
                asset,
                value,
                column.isDetailsColumn ? column.detailsLink : column.format
            ) ?? """";
        } catch (error) {
            reportAssetTreeTemplateError(column, error);
            return renderAssetValue(value, column.format, column.type);
        }
    }

    configuredColumns.forEach(function (column) {
        treeColumns.push({
            field: ""Asset."" + column.name,
            title: column.title || column.name,
            width: 180,
            hidden: column.hidden,
            sortable: column.sortable === true,
           filterable: column.filterable === true
            ? {
                cell: {
                    operator: column.type === ");
            // Each configured column becomes an "Asset."-prefixed tree column with a default width
            // of 180; sorting and filtering are enabled only for an exact true. String columns
            // filter with "contains" through a Kendo TextBox stretched to the cell, and all other
            // types use "eq".
            WriteLiteral(@"""string"" ? ""contains"" : ""eq"",
                    showOperators: true,

                    ...(column.type === ""string""
                        ? {
                               template: function (args) {
                                args.element
                                    .attr(""type"", ""text"")
                                    .removeClass(""k-textbox"")
                                    .kendoTextBox();

                                args.element
                                    .data(""kendoTextBox"")
                                    .wrapper
                                    .css(""width"", ""100%"");
                            }
                        }
                        : {})
                }
            }
            : false,

            template: function (item) {
                return renderAssetTreeCell(item, column);
            }
        });
    });

        const modelFields = {
        NodeId: {
            type: ""string"",
          ");
            // Model field types come from GetKendoFieldType through each descriptor's type, which
            // decides which filter operators the row offers; the asset fields are nullable and
            // read-only because the tree never edits data.
            WriteLiteral(@"  editable: false
        },
        ParentNodeId: {
            type: ""string"",
            nullable: true,
            editable: false
        },
        Kind: { type: ""number"" },
        Label: { type: ""string"" },
        IsLeafType: { type: ""boolean"" },
        hasChildren: { type: ""boolean"" },
        InventoryNo: { type: ""string"" },
        SerialNo: { type: ""string"" },
        Model: { type: ""string"" },
        OrganizationName: { type: ""string"" }
    };

    configuredColumns.forEach(function (column) {
        modelFields[""Asset."" + column.name] = {
            type: column.type,
            nullable: true,
            editable: false
        };
    });

        function mapFilterFields(filter, mapField) {
        if (!filter) {
            return null;
        }

        if (Array.isArray(filter.filters)) {
            return {
                ...filter,
                filters: filter.filters.map(function (child) {
                    return mapFilterFields(child, ");
            // mapFilterFields rebuilds a filter tree recursively, renaming every leaf field with
            // mapField and keeping logic operators intact. Strings of the form
            // "{timestamp}<digits>" become Date objects, e.g. "{timestamp}86400000" becomes new
            // Date(86400000). A missing filter yields null.
            WriteLiteral(@"mapField);
                })
            };
        }

        let value = filter.value;

        // Daty zapisane przez HorizonGridConfiguration.
        if (typeof value === ""string"") {
            const timestamp = /^\{timestamp\}(\d+)$/.exec(value);

            if (timestamp) {
                value = new Date(Number(timestamp[1]));
            }
        }

        return {
            ...filter,
            field: mapField(filter.field),
            value: value
        };
    }

    const mvcTransport =
    new kendo.data.transports[""aspnetmvc-ajax""]({
        prefix: """"
    });


        const dataSource = new kendo.data.TreeListDataSource({
            serverSorting: true,

            // Odtworzenie sortowania zapisanego przez ToolbarPartial.
            sort: (savedConfiguration.sort || []).map(function (sort) {
                return {
                    field: sort.field.startsWith(""Asset."")
                        ? sort.field
                        : ""Ass");
            // The aspnetmvc-ajax transport is created only to use its parameterMap for filter
            // serialization. Saved sort entries and filter fields get the "Asset." prefix so they
            // match the tree's field names; entries already carrying the prefix are left as they
            // are.
            WriteLiteral(@"et."" + sort.field,
                    dir: sort.dir
                };
            }),

            serverFiltering: true,

            filter: mapFilterFields(
                savedConfiguration.filter,
                function (field) {
                    return field.startsWith(""Asset."")
                        ? field
                        : ""Asset."" + field;
            }),

            transport: {
                read: function (options) {
                    $error.hide().text("""");

                    try {
                        const parentId = options.data.id;

                        const parent = parentId != null
                            ? dataSource.get(parentId)
                            : null;

                        if (parentId != null && !parent) {
                            throw new Error(""Parent node was not found."");
                        }

                        const parameters = getBranchParameters(parent);

                         ");
            // With server sorting and filtering, Kendo hands sort and filter to read in
            // options.data rather than applying them locally. options.data.id is the expanded
            // parent's id, absent for the root read; a parent id not present in the data source is
            // reported as an error. Sorts on Label, or with any direction other than asc or desc,
            // are dropped.
            WriteLiteral(@"   if (viewDefinitionId) {
                                parameters.viewDefinitionId = viewDefinitionId;
                            }

                            const sorts = (options.data.sort || [])
                            .filter(function (sort) {
                                return sort.field &&
                                    sort.field !== ""Label"" &&
                                    (sort.dir === ""asc"" || sort.dir === ""desc"");
                            })
                            .map(function (sort) {
                                return {
                                    field: configurationField(sort.field),
                                    dir: sort.dir
                                };
                            });

                        // Format oczekiwany przez MVC DataSourceRequest,
                        // np. Name-asc~InventoryNo-desc.
                        parameters.sort = sorts
                            .map(function (sort) {
");
            // Sorts are joined in the DataSourceRequest form, e.g. [{field:"Name",dir:"asc"},
            // {field:"SerialNo",dir:"desc"}] becomes "Name-asc~SerialNo-desc". Filter fields lose
            // the "Asset." prefix before parameterMap turns them into the MVC filter string, and
            // an empty string is sent when there is no filter.
            WriteLiteral(@"                                return sort.field + ""-"" + sort.dir;
                            })
                            .join(""~"");

                                const backendFilter = mapFilterFields(
                            options.data.filter,
                            configurationField);

                        const filterParameters = mvcTransport.parameterMap(
                            { filter: backendFilter },
                            ""read"",
                            false);

                            parameters.filter = filterParameters.filter || """";
                                                                            
                        $.ajax({
                            url: readUrl,
                            type: ""GET"",
                            dataType: ""json"",
                            data: {
                                ...parameters,
                                customFilters: customFilterEntry
                      ");
            // traditional: true makes jQuery serialize parameters without bracketed names. A
            // response whose Data (or data) is not an array is reported as "Invalid tree
            // response." through options.error; a transport failure passes the xhr itself, so the
            // error handler can read its responseJSON.Errors.
            WriteLiteral(@"      },
                            traditional: true
                        })
                        .done(function (response) {
                            const rows = getValue(response, ""Data"");

                            if (!Array.isArray(rows)) {
                                options.error({
                                    responseJSON: {
                                        Errors: ""Invalid tree response.""
                                    }
                                });
                                return;
                            }

                            options.success(rows.map(normalizeNode));
                        })
                        .fail(function (xhr) {
                            options.error(xhr);
                        });
                    }
                    catch (error) {
                        options.error({
                            responseJSON: {
                                Errors: error.message
     ");
            // Thrown errors are wrapped as {responseJSON: {Errors}} so that they follow the same
            // path as server failures. The schema links rows by NodeId and ParentNodeId and starts
            // every node collapsed. The error handler shows a string Errors value, or a fixed
            // message for anything else.
            WriteLiteral(@"                       }
                        });
                    }
                }
            },

            schema: {
                 model: {
                    id: ""NodeId"",
                    parentId: ""ParentNodeId"",
                    expanded: false,
                    fields: modelFields
                }
            },

            error: function (e) {
                const message = getValue(
                    e.xhr && e.xhr.responseJSON,
                    ""Errors"");

                $error
                    .text(typeof message === ""string""
                        ? message
                        : ""Nie udało się pobrać danych drzewa."")
                    .show();
            }
        });

        const selectionColumn = {
            title: """",
            width: 44,
            expandable: false,
            sortable: false,
            filterable: false,
            menu: false,

            attributes: {
                class: ""k-s");
            // The cell ignores pointer events while the checkbox re-enables them, so only clicks
            // on the box toggle selection. Checked state is re-read from selectedAssetIds at every
            // render, so selection survives collapse, re-sorting and reloads. Rows without an
            // asset id get no checkbox, and ids are kept as strings to match the data-asset-id
            // value read back on change.
            WriteLiteral(@"elect-checkbox-wrapper"",
                style: ""pointer-events:none;""
            },

            template: function (item) {
                const assetId = item.AssetId ?? getValue(item.Asset, ""Id"");

                if (!assetId) {
                    return """";
                }

                const id = String(assetId);
                const isChecked = selectedAssetIds.has(id);

                return '<span class=""k-checkbox-wrap"">' +
                    '<input type=""checkbox""' +
                    ' tabindex=""0""' +
                    ' class=""k-checkbox k-checkbox-md k-rounded-md asset-tree-select""' +
                    ' aria-label=""Wybierz wiersz""' +
                    ' aria-checked=""' + isChecked + '""' +
                    ' data-asset-id=""' + kendo.htmlEncode(id) + '""' +
                    ' style=""pointer-events:all;""' +
                    (isChecked ? ' checked' : '') +
                    ' />' +
                    '</span>';
            }
        };

  ");
            // Each action becomes a button carrying its encoded action name and asset id in data
            // attributes; clicks are handled by one delegated handler on the container rather than
            // per-button listeners.
            WriteLiteral(@"          const crudActionTreeColumn = {
        field: ""__crudActions"",
        title: "" "",
        width: 120,
        sortable: false,
        filterable: false,
        menu: false,

        template: function (item) {
            const assetId = getValue(item, ""AssetId"")
                ?? getValue(getValue(item, ""Asset""), ""Id"");

            if (!assetId) {
                return """";
            }

            const buttons = crudActions.map(action => {
                const title = kendo.htmlEncode(action.title || """");
                const actionName = kendo.htmlEncode(action.actionName || """");
                const icon = kendo.htmlEncode(action.icon || """");

                return '<button type=""button""' +
                    ' class=""ox-octagon k-button k-button-md k-button-rectangle' +
                    ' k-rounded-md k-button-solid k-button-solid-base asset-tree-crud-action""' +
                    ' data-action-name=""' + actionName + '""' +
                    ' data-ass");
            // expandedNodeIds is filled and emptied by the TreeList expand and collapse events, so
            // it holds the nodes the user left open; restoringExpansion stops a restore from
            // starting while another is still running, since each expansion triggers dataBound,
            // which calls restoreExpandedNodes again.
            WriteLiteral(@"et-id=""' + kendo.htmlEncode(String(assetId)) + '""' +
                    ' title=""' + title + '""' +
                    ' aria-label=""' + title + '"">' +
                    '<i class=""' + icon + '"" aria-hidden=""true""></i>' +
                    '</button>';
            });

            return '<div class=""d-inline-flex grid-action-buttons icons"">' +
                buttons.join(""&nbsp;"") +
                '</div>';
        }
    };



            const expandedNodeIds = new Set();
    let restoringExpansion = false;

    async function restoreExpandedNodes(tree) {
        if (restoringExpansion || expandedNodeIds.size === 0) {
            return;
        }

        restoringExpansion = true;

        // Zabezpieczenie przed ponawianiem tego samego węzła
        // w ramach jednego odtwarzania.
        const attempted = new Set();

        try {
            while (true) {
                let rowToExpand = null;
                let nodeId = null;

                // Szukamy tyl");
            // Each pass expands the first visible row that is remembered as open, has children and
            // is not yet expanded, then looks again, so nested branches reopen top-down as their
            // parents load. attempted ensures each node is tried once, ending the loop even if an
            // expansion leaves the row collapsed.
            WriteLiteral(@"ko widocznych wierszy.
                // Dzieci pojawią się po rozwinięciu rodziców.
                tree.tbody.children(""tr[data-uid]:visible"")
                    .each(function () {
                        const item = tree.dataItem(this);

                        if (!item ||
                            !item.hasChildren ||
                            item.expanded ||
                            !expandedNodeIds.has(item.NodeId) ||
                            attempted.has(item.NodeId)) {
                            return;
                        }

                        rowToExpand = $(this);
                        nodeId = item.NodeId;

                        return false;
                    });

                if (!rowToExpand) {
                    break;
                }

                attempted.add(nodeId);

                await tree.expand(rowToExpand);
            }
        } catch (error) {
            console.error(
                ""Nie udało się odtworz");
            // The final columns are the selection column, the restored tree columns, and the
            // action column last. They are assigned to activeTreeColumns before the widget is
            // created, so getAssetTreeColumn has a column list even during the first render.
            WriteLiteral(@"yć rozwinięcia drzewa."",
                error);
        } finally {
            restoringExpansion = false;
        }
    }

            activeTreeColumns = [
                    selectionColumn,
                    ...restoreColumns(treeColumns, savedConfiguration),
                        crudActionTreeColumn
                ];

        $grid.kendoTreeList({
            dataSource: dataSource,
            height: 650,
            navigatable: true,

            expand: function (e) {
                expandedNodeIds.add(e.model.NodeId);
            },

            collapse: function (e) {
                expandedNodeIds.delete(e.model.NodeId);
            },

            resizable: gridUnlocked,
            reorderable: gridUnlocked,

            sortable: {
                mode: ""multiple"",
                allowUnsort: true
            },

            filterable: {
                mode: ""row"",
                operators: {
                    string: {
                 ");
            // Operator labels come from the shared localizer and are serialized as JavaScript
            // strings. String columns offer only "contains", matching the operator set on their
            // filter cells.
            WriteLiteral("       contains: ");
#nullable restore
#line 901 "/Views/Partial/Assets/_AssetTreeGrid.cshtml"
                             Write(Html.Raw(Json.Serialize(SharedLocalizer["Contains"].Value)));

#line default
#line hidden
#nullable disable
            // Date columns offer equality, range and null checks.
            WriteLiteral("\r\n                    },\r\n                    date: {\r\n                        eq: ");
#nullable restore
#line 904 "/Views/Partial/Assets/_AssetTreeGrid.cshtml"
                         Write(Html.Raw(Json.Serialize(SharedLocalizer["Is equal to"].Value)));

#line default
#line hidden
#nullable disable
            WriteLiteral(",\r\n                        gte: ");
#nullable restore
#line 905 "/Views/Partial/Assets/_AssetTreeGrid.cshtml"
                         Write(Html.Raw(Json.Serialize(SharedLocalizer["Is greater than or equal to"].Value)));

#line default
#line hidden
#nullable disable
            WriteLiteral(",\r\n                        lte: ");
#nullable restore
#line 906 "/Views/Partial/Assets/_AssetTreeGrid.cshtml"
                         Write(Html.Raw(Json.Serialize(SharedLocalizer["Is less than or equal to"].Value)));

#line default
#line hidden
#nullable disable
            WriteLiteral(",\r\n                        isnull: ");
#nullable restore
#line 907 "/Views/Partial/Assets/_AssetTreeGrid.cshtml"
                           Write(Html.Raw(Json.Serialize(SharedLocalizer["Is null"].Value)));

#line default
#line hidden
#nullable disable
            WriteLiteral(",\r\n                        isnotnull: ");
#nullable restore
#line 908 "/Views/Partial/Assets/_AssetTreeGrid.cshtml"
                              Write(Html.Raw(Json.Serialize(SharedLocalizer["Is not null"].Value)));

#line default
#line hidden
#nullable disable
            // Enum columns offer equality, inequality and null checks.
            WriteLiteral("\r\n                    },\r\n                    enums: {\r\n                        eq: ");
#nullable restore
#line 911 "/Views/Partial/Assets/_AssetTreeGrid.cshtml"
                         Write(Html.Raw(Json.Serialize(SharedLocalizer["Is equal to"].Value)));

#line default
#line hidden
#nullable disable
            WriteLiteral(",\r\n                        neq: ");
#nullable restore
#line 912 "/Views/Partial/Assets/_AssetTreeGrid.cshtml"
                          Write(Html.Raw(Json.Serialize(SharedLocalizer["Is not equal to"].Value)));

#line default
#line hidden
#nullable disable
            WriteLiteral(",\r\n                        isnull: ");
#nullable restore
#line 913 "/Views/Partial/Assets/_AssetTreeGrid.cshtml"
                           Write(Html.Raw(Json.Serialize(SharedLocalizer["Is null"].Value)));

#line default
#line hidden
#nullable disable
            WriteLiteral(",\r\n                        isnotnull: ");
#nullable restore
#line 914 "/Views/Partial/Assets/_AssetTreeGrid.cshtml"
                              Write(Html.Raw(Json.Serialize(SharedLocalizer["Is not null"].Value)));

#line default
#line hidden
#nullable disable
            // The column menu exists only when the grid is unlocked, and it has no filter section
            // because filtering already happens in the filter row.
            WriteLiteral("\r\n                    }\r\n                }\r\n            },\r\n\r\n           columnMenu: gridUnlocked\r\n            ? {\r\n                columns: true,\r\n                sortable: true,\r\n                filterable: false,\r\n                messages: {\r\n                    setColumnPosition: ");
#nullable restore
#line 925 "/Views/Partial/Assets/_AssetTreeGrid.cshtml"
                                  Write(Html.Raw(Json.Serialize(SharedLocalizer["Set Column Position"].Value)));

#line default
#line hidden
#nullable disable
            WriteLiteral(",\r\n                    moveNext: ");
#nullable restore
#line 926 "/Views/Partial/Assets/_AssetTreeGrid.cshtml"
                          Write(Html.Raw(Json.Serialize(SharedLocalizer["Move Next"].Value)));

#line default
#line hidden
#nullable disable
            WriteLiteral(",\r\n                    movePrev: ");
#nullable restore
#line 927 "/Views/Partial/Assets/_AssetTreeGrid.cshtml"
                          Write(Html.Raw(Json.Serialize(SharedLocalizer["Move Previous"].Value)));

#line default
#line hidden
#nullable disable
            // columnMenuInit re-sorts the column checkbox list by the columns' titles, falling
            // back to item text. Titles starting with "[A]" go after all others. The collator uses
            // the page language or "pl", ignores case and accents, and compares digits
            // numerically, so "Disk 2" sorts before "Disk 10".
            WriteLiteral("\r\n                }\r\n            }\r\n            : false,\r\n\r\n            columnMenuInit: function (e) {\r\n                const menu = e.container.find(\".k-columns-item ul\");\r\n                const items = menu.children(\"li\").get();\r\n\r\n                const titles = new Map(\r\n                    e.sender.columns\r\n                        .filter(column => column.field)\r\n                        .map(column => [\r\n                            column.field,\r\n                            column.title ?? column.field\r\n                        ])\r\n                );\r\n\r\n                function getTitle(element) {\r\n                    const $item = $(element);\r\n\r\n                    const field = $item.find(\"input[data-field]\").attr(\"data-field\")\r\n                        || $item.attr(\"data-field\");\r\n\r\n                    return String(titles.get(field) ?? $item.text()).trim();\r\n                }\r\n\r\n                const collator = new Intl.Collator(\r\n                    document.documentElement.lang || \"pl\",\r\n            ");
            // Appending the sorted elements moves them rather than copying them. A resize stores
            // the new width on the column before the table width is recomputed, so the sum
            // includes the new value; showing or hiding a column and every data bind recompute it
            // as well.
            WriteLiteral(@"        {
                        sensitivity: ""base"",
                        numeric: true
                    }
                );

                items.sort(function (a, b) {
                    const aTitle = getTitle(a);
                    const bTitle = getTitle(b);

                    const aIsAttribute = aTitle.startsWith(""[A]"");
                    const bIsAttribute = bTitle.startsWith(""[A]"");

                    if (aIsAttribute !== bIsAttribute) {
                        return aIsAttribute ? 1 : -1;
                    }

                    return collator.compare(aTitle, bTitle);
                });

                menu.append(items);
            },

            columns: activeTreeColumns,

            scrollable: true,

            columnResize: function (e) {
                e.column.width = e.newWidth;
                applyAssetTreeTableWidth(e.sender);
            },

            columnShow: function (e) {
                applyAssetTreeTableWidth(e.sen");
            // Each data bind also replays remembered expansions. The checkbox click is stopped
            // from bubbling so that the TreeList does not also treat it as a row click; the change
            // handler then adds or removes the string id.
            WriteLiteral(@"der);
            },

            columnHide: function (e) {
                applyAssetTreeTableWidth(e.sender);
            },

            dataBound: function (e) {
                applyAssetTreeTableWidth(e.sender);
                restoreExpandedNodes(e.sender);
            }
        });

        $grid.on(""click.assetSelection"", "".asset-tree-select"", function (e) {
            e.stopPropagation();
        });

        $grid.on(""change.assetSelection"", "".asset-tree-select"", function () {
            const assetId = this.getAttribute(""data-asset-id"");

            if (this.checked) {
                selectedAssetIds.add(assetId);
            } else {
                selectedAssetIds.delete(assetId);
            }

            var actionSplitButton = $(""#DoActionBtn"").data(""kendoSplitButton"");
            var addIssueButton = $(""#addIssueButton"").data(""kendoButton"");
            var protocolsSplitButton = $(""#ProtocolsBtn"").data(""kendoSplitButton"");
            
            if(s");
            // The toolbar buttons are looked up by id on each change and skipped when absent; they
            // are enabled only while at least one asset is selected.
            WriteLiteral(@"electedAssetIds.size > 0)
            {
                if (actionSplitButton != null) {
                    actionSplitButton.enable(true);
                    actionSplitButton.enable(true, ""#assignUsedBy"");
                }

                if(addIssueButton!= null) {
                    addIssueButton.enable(true);
                }

                if (protocolsSplitButton != null) {
                    protocolsSplitButton.enable(true);
                }
            }
            else
            {
                if (actionSplitButton != null) {
                    actionSplitButton.enable(false);
                    actionSplitButton.enable(false, ""#assignUsedBy"");
                }

                if(addIssueButton!= null) {
                    addIssueButton.enable(false);
                }

                if (protocolsSplitButton != null) {
                    protocolsSplitButton.enable(false);
                }
            }


            $grid.trigger(""assetSel");
            // assetSelectionChanged carries a fresh array of ids, so listeners cannot change the
            // internal set through it. Enter and Space on an action button are stopped from
            // bubbling so that the navigatable tree does not also handle the keystroke. A click
            // resolves the row's data item and sends the action name, asset id and asset to
            // sendCallback.
            WriteLiteral(@"ectionChanged"", [
                getSelectedAssetIds()
            ]);
        });

        $grid.on(
            ""keydown.assetCrudKeyboard"",
            "".asset-tree-crud-action"",
            function (e) {
                if (e.key === ""Enter"" || e.key === "" "" || e.code === ""Space"") {
                    e.stopPropagation();
                }
            }
        );

        $grid.on(""click.assetCrud"", "".asset-tree-crud-action"", function (e) {
            e.preventDefault();
            e.stopPropagation();

            const actionName = this.getAttribute(""data-action-name"");
            const assetId = this.getAttribute(""data-asset-id"");
            const tree = $grid.data(""kendoTreeList"");
            const row = $(this).closest(""tr"");
            const node = tree.dataItem(row);
            const asset = getValue(node, ""Asset"");

            new HorizonTreeList(gridId).sendCallback(
                actionName,
                assetId,
                asset
            );");
            // The focus-visible outline keeps keyboard focus visible on action buttons reached
            // through navigation.
            WriteLiteral("\r\n        });\r\n    });\r\n\r\n\r\n</script>\r\n\r\n<style>\r\n    .asset-tree-crud-action:focus-visible {\r\n        outline: 2px solid currentColor;\r\n        outline-offset: 2px;\r\n    }\r\n</style>\r\n\r\n");
#nullable restore
#line 1272 "/Views/Partial/Assets/_AssetTreeGrid.cshtml"
        
        
#line default
#line hidden
#nullable disable
            }
            #pragma warning restore 1998
#nullable restore
#line 260 "/Views/Partial/Assets/_AssetTreeGrid.cshtml"

    /// <summary>
    /// Used only when a column has no title, to supply a localizer key from the property's Display
    /// attribute.
    /// </summary>
    private string GetPropertyLocalizationName(string property)
    {
        // GetProperty returns null when DataType has no public property of that name, and the
        // null-conditional below then falls back to the name itself.
        System.Reflection.PropertyInfo propertyInfo =
            Model.DataType.GetProperty(property);

        // Inherited Display attributes are included, so a name declared on a base class property
        // is still found.
        System.ComponentModel.DataAnnotations.DisplayAttribute displayAttribute =
            propertyInfo?.GetCustomAttributes(
                    typeof(System.ComponentModel.DataAnnotations.DisplayAttribute),
                    true)
                .OfType<System.ComponentModel.DataAnnotations.DisplayAttribute>()
                .FirstOrDefault();

        // GetName returns the localized display name when the attribute names a resource type,
        // otherwise its Name, and null when no Name is set, which also falls back to the property
        // name.
        return displayAttribute?.GetName() ?? property;
    }

    // Typy CLR muszą zostać przetłumaczone na typy logiczne Kendo,
    // inaczej menu filtrów pokazuje nieodpowiednie operatory.
    private string GetKendoFieldType(System.Type type)
    {
        // A column with no known return type is treated as text.
        if (type == null)
        {
            return "string";
        }

        // Nullable types are unwrapped first, so int? maps the same way as int and becomes
        // "number".
        type = Nullable.GetUnderlyingType(type) ?? type;

        // DateTimeOffset maps to "date" along with DateTime.
        if (type == typeof(DateTime) ||
            type == typeof(DateTimeOffset))
        {
            return "date";
        }

        if (type == typeof(bool))
        {
            return "boolean";
        }

        // Only these numeric types count as numbers; unsigned types, enums, Guid and every other
        // type fall through to "string".
        if (type == typeof(byte) ||
            type == typeof(short) ||
            type == typeof(int) ||
            type == typeof(long) ||
            type == typeof(float) ||
            type == typeof(double) ||
            type == typeof(decimal))
        {
            return "number";
        }

        return "string";
    }

#line default
#line hidden
#nullable disable
#nullable restore
#line 12 "/Views/_ViewImports.cshtml"
                                                                                                                                                                                                        
        /// <summary>
        /// Supplies the filter operator and column menu labels written into the script.
        /// </summary>
        [Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInject]
        public IHtmlLocalizer<SharedResource> SharedLocalizer { get; private set; } = default!;

#line default
#line hidden
#nullable disable
#nullable restore
#line 11 "/Views/_ViewImports.cshtml"
                                                                           
        [Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInject]
        public PageNavigationService PageNavigation { get; private set; } = default!;

#line default
#line hidden
#nullable disable
#nullable restore
#line 8 "/Views/_ViewImports.cshtml"
                      
    /// <summary>
    /// Awaited once per visible data column to translate its title before localization.
    /// </summary>
    [Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInject]
    public Pelbefen.Web.Console.Services.TranslationService TranslationService { get; private set; } = default!;

#line default
#line hidden
#nullable disable
#nullable restore
#line 6 "/Views/_ViewImports.cshtml"
                          
    /// <summary>
    /// Used to resolve the localizer for the report's data type at render time.
    /// </summary>
    [Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInject]
    public IServiceProvider Serviceprovider { get; private set; } = default!;

#line default
#line hidden
#nullable disable
#nullable restore
#line 15 "/Views/_ViewImports.cshtml"
                                                                               
        [Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInject]
        public IModelExpressionProvider ModelExpressionProvider { get; private set; } = default!;

#line default
#line hidden
#nullable disable
#nullable restore
#line 9 "/Views/_ViewImports.cshtml"
                                                                       
        /// <summary>
        /// Resolves the tree's read URL from routing.
        /// </summary>
        [Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInject]
        public IUrlHelper Url { get; private set; } = default!;

#line default
#line hidden
#nullable disable
#nullable restore
#line 10 "/Views/_ViewImports.cshtml"
                                                                          
        [Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInject]
        public IViewComponentHelper Component { get; private set; } = default!;

#line default
#line hidden
#nullable disable
#nullable restore
#line 13 "/Views/_ViewImports.cshtml"
                                                                      
        /// <summary>
        /// Serializes the localized operator and menu labels as JavaScript strings.
        /// </summary>
        [Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInject]
        public IJsonHelper Json { get; private set; } = default!;

#line default
#line hidden
#nullable disable
#nullable restore
#line 14 "/Views/_ViewImports.cshtml"
                                                                                        
        /// <summary>
        /// Typed to the report model; used here mainly for Raw output of values already serialized
        /// as JSON.
        /// </summary>
        [Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInject]
        public IHtmlHelper<Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.IGridReport> Html { get; private set; } = default!;

#line default
#line hidden
#nullable disable
    }
}
#pragma warning restore 1591
