namespace AspNetCoreGeneratedDocument
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Threading.Tasks;
    using global::Microsoft.AspNetCore.Mvc;
    using global::Microsoft.AspNetCore.Mvc.Rendering;
    using global::Microsoft.AspNetCore.Mvc.ViewFeatures;
    using global::Kendo.Mvc;
    using Microsoft.AspNetCore.Mvc.Razor;
    using Microsoft.AspNetCore.Http;
    using Microsoft.AspNetCore.Mvc.TagHelpers;
    using Microsoft.AspNetCore.Mvc.Localization;
    using Pelbefen.Web.Console;
    using Kendo.Mvc.UI;
    using Kendo.Mvc.UI.Fluent;
    using Newtonsoft.Json;
    using Pelbefen.Web.Console.Helpers;
    using Pelbefen.Web.Console.Models;
    using Pelbefen.Web.Console.Extensions;
    using Pelbefen.Web.Console.Extensions.ControlsExtensions;
    using Pelbefen.Web.Console.Models.Navigation;
    using Pelbefen.Web.Console.Views.Shared.Components.TypeViewsPanel;
    using Pelbefen.Shared;
    using Pelbefen.Shared.AssetManagement;

    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"a694ff7678c523c3978ae9430ace87af331004ee89a5eb154fe8d524d7e9cfd6", @"/Views/Assets/Index.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"db91dd00e5d24ce96e9e59023fc534032f8b40a089f1a76530c5780f49b5e553", @"/Views/_ViewImports.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Assets/Index.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Views_Assets_Index : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<global::Pelbefen.Web.Console.Models.AssetManagement.AssetsIndexVM>
    {
        private __Generated__TypeViewsPanelViewComponentTagHelper __TypeViewsPanelViewComponentTagHelper;
        private __Generated__HorizonGridViewComponentTagHelper __HorizonGridViewComponentTagHelper;
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext = null;
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        private string __tagHelperStringValueBuffer = null;
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __backed__tagHelperScopeManager = null;
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __tagHelperScopeManager
        {
            get
            {
                if (__backed__tagHelperScopeManager == null)
                {
                    __backed__tagHelperScopeManager = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager(StartTagHelperWritingScope, EndTagHelperWritingScope);
                }
                return __backed__tagHelperScopeManager;
            }
        }
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.ScriptTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper;
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.PartialTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper;
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("id", new global::Microsoft.AspNetCore.Html.HtmlString("assetType-template"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_1 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("type", "text/kendo-ui-template", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_2 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("name", "~/Views/UIViewDefinitions/Toolbar.cshtml", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        #pragma warning disable 1998
        public override async global::System.Threading.Tasks.Task ExecuteAsync()
        {
            WriteLiteral("\r\n");
            var config = await this.apiContext.Configuration.GetEntry(ConfigurationKey.OpenDetailsAfterCreateAsset);
            var onCreateOpenDetails = config == "1";
            WriteLiteral("\r\n");
            var protocols = (await this.apiContext.ProtocolClient.GetAllAsync()).Where(x => x.Type == ProtocolType.INCIDENT || x.Type == ProtocolType.PROBLEM || x.Type == ProtocolType.CHANGE || x.Type == ProtocolType.MAINTENANCE).OrderBy(x => x.OrderIndex);
            var actionButtons = await this.apiContext.RuleDefinitions.GetAllWithEventType(EventType.AssetActionOnClick);

            string scanText;
            if (Model.ScanSoftwareApplicationNames?.Count > 0)
            {
                scanText = string.Join(" | ", Model.ScanSoftwareApplicationNames.Values.Distinct());
            }
            else
            {
                scanText = Model.ScanSoftwareApplicationName;
                if (!String.IsNullOrEmpty(scanText) && !String.IsNullOrEmpty(Model.ScanSoftwareApplicationVersion))
                {
                    scanText += $" ({Model.ScanSoftwareApplicationVersion})";
                }
            }

            var breadcrumbItems = await this.PageNavigation.GetBreadcrumbsAsync("asset-management.assets", false, new PageBreadcrumbArguments(null, Model.ScanSoftwareApplicationNames?.Count > 0 ? scanText : string.IsNullOrEmpty(scanText) ? null : $"[{scanText}]", Model.ScanSoftwareApplicationNames?.Count > 0 ? new { pcs = Model.ScanSoftwareApplicationNames.Keys.Distinct().ToArray() } : null));

            ViewData["BreadcrumbItems"] = breadcrumbItems;

            this.ToolBarBuilder.Configure(cfg =>
            {
                if (User.IsAgent())
                {
                    if (User.IsAgent() && User.HasPermission(PermissionCode.PossibilityToAddAsset))
                    {
                        cfg.AddCreateButton("function(e){_page.createNew();}", Localizer["New asset"].Value)
                            .Primary(true);
                    }
                    if (User.IsAgent() && (User.HasPermission(PermissionCode.PossibilityToAssignUsedByToAsset) ||
                        User.HasPermission(PermissionCode.PossibilityToAssignManagedByToAsset) ||
                        User.HasPermission(PermissionCode.PossibilityToAssignUsedByAndManagedByToAsset) ||
                        User.HasPermission(PermissionCode.PossibilityToTransferAsset) ||
                        User.HasPermission(PermissionCode.PossibilityToReturnAsset) ||
                        User.HasPermission(PermissionCode.PossibilityToArchiveAsset) ||
                        User.HasPermission(PermissionCode.PossibilityToLiquidateAsset) ||
                        User.HasPermission(PermissionCode.PossibilityToEditOrganizationalStructureItem) ||
                        User.HasPermission(PermissionCode.PossibilityToEditLocationStructureItem) ||
                        User.HasPermission(PermissionCode.PossibilityToEditDocument) ||
                        User.HasPermission(PermissionCode.PossibilityToChangeAssetType) ||
                        User.HasPermission(PermissionCode.PossibilityToConfirmReceiptOfTransferredAsset)  ||
                        User.HasPermission(PermissionCode.PossibilityToConfirmReturnOfTransferredAsset)||
                        User.HasPermission(PermissionCode.PossibilityToRemoveAsset)))
                    {
                        cfg.Add().Type(CommandType.SplitButton)
                            .Id("DoActionBtn")
                            .Text(Localizer["Actions"].Value)
                            .Click("actionClick")
                            .MenuButtons(buttons =>
                            {
                                if (User.IsAgent() && User.HasPermission(PermissionCode.PossibilityToAssignUsedByToAsset))
                                {
                                    buttons.Add().Text(Localizer["Assign person as used by"].Value).Id("assignUsedBy");
                                }
                                if (User.IsAgent() && User.HasPermission(PermissionCode.PossibilityToAssignManagedByToAsset))
                                {
                                    buttons.Add().Text(Localizer["Assign person as managed by"].Value).Id("assignManagedBy");
                                }
                                if (User.IsAgent() && User.HasPermission(PermissionCode.PossibilityToAssignUsedByAndManagedByToAsset))
                                {
                                    buttons.Add().Text(Localizer["Assign person as used by and managed by"].Value).Id("assignManagedByUsedBy");
                                }
                                if (User.IsAgent() && User.HasPermission(PermissionCode.PossibilityToTransferAsset))
                                {
                                    buttons.Add().Text(Localizer["Transfer"].Value).Id("transferAsset");
                                }
                                if (User.IsAgent() && User.HasPermission(PermissionCode.PossibilityToConfirmReceiptOfTransferredAsset))
                                {
                                    buttons.Add().Text(Localizer["Receipt confirmation"].Value).Id("receiptConfirmation");
                                }
                                if (User.IsAgent() && User.HasPermission(PermissionCode.PossibilityToConfirmReturnOfTransferredAsset))
                                {
                                    buttons.Add().Text(Localizer["Return confirmation"].Value).Id("returnConfirmation");
                                }
                                if (User.IsAgent() && User.HasPermission(PermissionCode.PossibilityToReturnAsset))
                                {
                                    buttons.Add().Text(Localizer["Return"].Value).Id("returnAsset");
                                }
                                if (User.IsAgent() && User.HasPermission(PermissionCode.PossibilityToArchiveAsset))
                                {
                                    buttons.Add().Text(Localizer["Archive"].Value).Id("archive");
                                }
                                if (User.IsAgent() && User.HasPermission(PermissionCode.PossibilityToLiquidateAsset))
                                {
                                    buttons.Add().Text(Localizer["Liquidate"].Value).Id("liquidate");
                                }
                                if (User.IsAgent() && User.HasPermission(PermissionCode.PossibilityToEditOrganizationalStructureItem))
                                {
                                    buttons.Add().Text(Localizer["Assign organizational structure"].Value).Id("assignOrganizationalStructure");
                                }
                                if (User.IsAgent() && User.HasPermission(PermissionCode.PossibilityToEditLocationStructureItem))
                                {
                                    buttons.Add().Text(Localizer["Assign location structure"].Value).Id("assignLocationStructure");
                                }
                                if (User.IsAgent() && User.HasPermission(PermissionCode.PossibilityToEditDocument))
                                {
                                    buttons.Add().Text(Localizer["Assign document"].Value).Id("assignDocument");
                                }
                                if (User.IsAgent() && User.HasPermission(PermissionCode.PossibilityToChangeAssetType))
                                {
                                    buttons.Add().Text(Localizer["Change asset type"].Value).Id("changeAssetType");
                                }
                                if (User.IsAgent() && User.HasPermission(PermissionCode.PossibilityToRemoveAsset))
                                {
                                    buttons.Add().Text(SharedLocalizer["Delete"].Value).Id("removeAssets");
                                }
                            }).Enable(false);
                    }

                    if (actionButtons.Count > 0)
                    {
                        cfg.Add().Type(CommandType.SplitButton)
                            .Id("RuleActionsBtn")
                            .Text(Localizer["Rule actions"].Value)
                            .Click("onRuleActionsClick")
                            .MenuButtons(buttons =>
                            {
                                foreach(var elem in actionButtons.OrderBy(x => x.OrderIndex))
                                {
                                    buttons.Add().Text(elem.Name).Id(elem.Id.ToString());
                                }
                            });
                    }
                    if (protocols.Any() && User.IsAgent() && User.HasPermission(PermissionCode.PossibilityToAddIssue))
                    {
                        cfg.Add().Type(CommandType.SplitButton)
                            .Id("ProtocolsBtn")
                            .Text(Localizer["Protocols"].Value)
                            .Click("protocolClick")
                            .MenuButtons(buttons =>
                            {
                                foreach(var cItem in protocols)
                                {
                                    buttons.Add().Text(cItem.Name).Id(cItem.Id.ToString());
                                }
                            }).Enable(false);
                    }

                    if (User.IsAgent() && User.HasPermission(PermissionCode.AccessToPreviewAssetHardware))
                    {
                        cfg.AddCreateButton("function(e){_page.issueWarehouseGoods();}", Localizer["Issue from warehouse"].Value)
                            .Primary(false);
                    }

                    if (User.HasPermission(PermissionCode.PossibilityToAddIssue) ||
                        User.HasPermission(PermissionCode.PossibilityToAddAgentActionDefinition) ||
                        User.HasPermission(PermissionCode.AccessToPreviewIssueSLAs) ||
                        User.HasPermission(PermissionCode.PossibilityToAddIssue) ||
                        User.HasPermission(PermissionCode.PossibilityToAddIssue))
                    {
                        cfg.Add()
                            .Type(CommandType.Button)
                            .Text(Localizer["Add new ticket"].Value)
                            .Id("addIssueButton")
                            .Enable(false)
                            .Icon("plus")
                            .Click("addNewTicket");

                        cfg.AddSeparator();
                    }
                }
                else if (User.HasPermission(PermissionCode.PossibilityToConfirmReceiptOfTransferredAsset))
                {
                    cfg.AddEditButton("function(e){ ReceiptConfirmationAssets(); }", Localizer["Receipt confirmation"].Value)
                       .Id("btnReceiptConfirmationAssets")
                       .Primary(false);
                }
            });

            var allViewDefinitionsSorted = (await this.apiContext.UserUIViewDefinitions.GetByKeyAsync(Model.AssetGrid.Key, false, false, false, false)).OrderBy(x => x.Name);
            var viewDefinitionsSorted = (await this.apiContext.UserUIViewDefinitions.GetByKeyAsync(Model.AssetGrid.Key, false, true, false, false)).Where(x => !x.IsPredefined).OrderBy(x => x.Name).ToList();
            viewDefinitionsSorted.ForEach(r => r.Name = r.Name.Trim() == "Default" ? SSharedLocalizer["Default"].Value : r.Name);

            TypeViewsPanelViewComponentOptions typeViewsPanelOptions;
            if (!User.IsAgent())
            {
                typeViewsPanelOptions = new TypeViewsPanelViewComponentOptions
                {
                    TypesAction = "GetClientAssetCITypes",
                    TypesController = "AssetCITypes",
                    TypesRouteValues = new
                    {
                        type = AssetCIType.Asset
                    },
                    ShowViewsTab = false,
                    TreeTemplateId = "assetType-template",
                    EnableFilterTypes = true,
                    FilterPlaceholder = Localizer["Filter assets"].Value,
                };
            }
            else
            {
                typeViewsPanelOptions = new TypeViewsPanelViewComponentOptions
                {
                    TypesAction = "GetCITypes",
                    TypesController = "AssetCITypes",
                    TypesRouteValues = new
                    {
                        type = AssetCIType.Asset
                    },
                    GridKey = Model.AssetGrid.Key,
                    TreeTemplateId = "assetType-template",
                    EnableFilterTypes = true,
                    FilterPlaceholder = Localizer["Filter assets"].Value,
                };
            }
            WriteLiteral("\r\n");
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("script", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "a694ff7678c523c3978ae9430ace87af331004ee89a5eb154fe8d524d7e9cfd620926", async() => {
                WriteLiteral("\r\n    <div class=\"d-flex asset-row\">\r\n        <div class=\"asset-icon\">\r\n        # if (item.Icon) { #\r\n            <span class=\"#:item.Icon#\"></span>\r\n        # } else if(item.ImageUrl != '/images/cache/') { #\r\n            <img alt=\"\" src=\"#:item.ImageUrl#?format=png&width=16\" />\r\n        # } #\r\n        </div>\r\n        <div class=\"asset-text flex-grow-1\">\r\n            <span title=\"#: item.Text #\">\r\n                #: item.Text #\r\n            </span>\r\n        </div>\r\n    </div>\r\n");
            }
            );
            __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.ScriptTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper);
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_0);
            __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper.Type = (string)__tagHelperAttribute_1.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_1);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n\r\n<h1 class=\"sr-only\">");
            Write(Localizer["Assets"].Value);
            WriteLiteral("</h1>\r\n\r\n<input type=\"hidden\" id=\"assetCiTypeViewId\" />\r\n\r\n<div class=\"margin-top-10 assets-layout\">\r\n    ");
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("vc:type-views-panel", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.SelfClosing, "a694ff7678c523c3978ae9430ace87af331004ee89a5eb154fe8d524d7e9cfd623087", async() => {
            }
            );
            __TypeViewsPanelViewComponentTagHelper = CreateTagHelper<__Generated__TypeViewsPanelViewComponentTagHelper>();
            __tagHelperExecutionContext.Add(__TypeViewsPanelViewComponentTagHelper);
            __TypeViewsPanelViewComponentTagHelper.options = typeViewsPanelOptions;
            __tagHelperExecutionContext.AddTagHelperAttribute("options", __TypeViewsPanelViewComponentTagHelper.options, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n\r\n    <div id=\"rightPart\">\r\n        <div id=\"collapsedTypePanel\" style=\"display:none;\">\r\n            ");
            Write(Html.Kendo().Button()
                .Name("ButtonToggleTypePanel")
                .Content("<div id='collapsedbutton'><i class='fal fa-angle-right'></i> " + Localizer["Expand"].Value + "</div>")
                .HtmlAttributes(new { @class = "k-primary w-100" })
                .Events(e => e.Click("_page.expandTypes")));
            WriteLiteral("\r\n        </div>\r\n        <div id=\"gridArea\">\r\n            <h2 class=\"sr-only\">");
            Write(Localizer["Assets list"].Value);
            WriteLiteral("</h2>\r\n            ");
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("partial", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.SelfClosing, "a694ff7678c523c3978ae9430ace87af331004ee89a5eb154fe8d524d7e9cfd625587", async() => {
            }
            );
            __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.PartialTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper);
            __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Name = (string)__tagHelperAttribute_2.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_2);
            __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Model = new ViewDefinitionToolbarVM(Model.AssetGrid, default(UIViewType), null);
            __tagHelperExecutionContext.AddTagHelperAttribute("model", __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Model, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n            ");
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("vc:horizon-grid", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "a694ff7678c523c3978ae9430ace87af331004ee89a5eb154fe8d524d7e9cfd627613", async() => {
            }
            );
            __HorizonGridViewComponentTagHelper = CreateTagHelper<__Generated__HorizonGridViewComponentTagHelper>();
            __tagHelperExecutionContext.Add(__HorizonGridViewComponentTagHelper);
            __HorizonGridViewComponentTagHelper.report = Model.AssetGrid;
            __tagHelperExecutionContext.AddTagHelperAttribute("report", __HorizonGridViewComponentTagHelper.report, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n        </div>\r\n    </div>\r\n</div>\r\n\r\n<script>\r\n    var allDefinitions = ");
            Write(Html.Raw(Json.Serialize(allViewDefinitionsSorted)));
            WriteLiteral(";\r\n    var definitions = ");
            Write(Html.Raw(Json.Serialize(viewDefinitionsSorted)));
            WriteLiteral(";\r\n\r\n    var _page = new AssetsIndexPage(\'");
            Write(Model.AssetGrid.Key);
            WriteLiteral("\', allDefinitions, \'");
            Write(onCreateOpenDetails);
            WriteLiteral("\' == \'True\');\r\n    var _issuesPage = new IssuesIndexPage(null);\r\n    var data = { AssignAssets: [] };\r\n    var assetGrid;\r\n    var gridSelectedRows = [];\r\n\r\n    function getItemsById(ids, data) {\r\n        var items = [];\r\n        for (let i = 0; i < data.length; i++) {\r\n            if (ids.indexOf(data[i].Id) >= 0) {\r\n                items.push(data[i]);\r\n            }\r\n        }\r\n        return items;\r\n    }\r\n\r\n    $(document).ready(function () {\r\n\r\n        TypePanel.init({ onViewChange: onAssetViewChange });\r\n\r\n");
            if (User.IsAgent())
            {
                WriteLiteral(@"
                var listbox = $(""#ViewsList"").data(""kendoListBox"");
                const urlParams = new URLSearchParams(window.location.search);
                var dataItem = listbox.dataItems().filter(f => f.Id == urlParams.get('viewDefinitionId'));

                if (dataItem[0]) {
                    let selected = listbox.wrapper.find(""[data-uid='"" + dataItem[0].uid + ""']"");
                    listbox.unbind('change', onAssetViewChange);
                    listbox.select(selected);
                    listbox.bind('change', onAssetViewChange);
                }
            ");
            }
            WriteLiteral("\r\n        assetGrid = new HorizonGrid(\'");
            Write(Model.AssetGrid.Key);
            WriteLiteral(@"');
        analyzeBtnReceiptConfirmationAssets();
        analyzeBtnReturnConfirmationAssets();
        assetGrid.onRead((id) => {
            goToUrl(`/Assets/Details?id=${id}`);
        });
        assetGrid.onUpdate((id, item) => {
            _page.edit(id, item.Name);
        });
        assetGrid.onDelete((id, item) => {
            _page.removeConfigurationItem(id, item.Name);
        });
        assetGrid.onChecked((selectedRows) => {
            var actionSplitButton = $(""#DoActionBtn"").data(""kendoSplitButton"");
            var addIssueButton = $(""#addIssueButton"").data(""kendoButton"");
            var protocolsSplitButton = $(""#ProtocolsBtn"").data(""kendoSplitButton"");

            gridSelectedRows = [];
            for (var i = 0; i < selectedRows.length; i++) {
                gridSelectedRows.push(selectedRows[i]);
            }

            if (actionSplitButton != null || addIssueButton != null || protocolsSplitButton != null) {
                if (selectedRows.length > 0) {
                    if (actionSplitButton != null) {
                        actionSplitButton.enable(true);
                    }

                    data = { A");
            WriteLiteral(@"ssignAssets: selectedRows };

                    if(addIssueButton!= null)
                    {
                        addIssueButton.enable(true);
                    }
                    

                    var isSelectUsedBy = false;
                    let selectedItems = getItemsById(selectedRows, assetGrid.component.dataSource._data);

                    for (let i = 0; i < selectedItems.length && isSelectUsedBy == false; i++) {
                        if (selectedItems[i].UsedBy.Id != null) {
                            isSelectUsedBy = true;
                        }
                    }

                    if (actionSplitButton != null) {
                        actionSplitButton.enable(isSelectUsedBy == false, ""#assignUsedBy"");
                    }
                }
                else {
                    if (actionSplitButton != null) {
                        actionSplitButton.enable(false);
                    }
                    if(addIssueButton!= null)
                    {
                        addIssueButton.enable(false);
                    }
                }

                if (protocolsSplitButton != null) {
                    if (selectedRows.length > 0) {
             ");
            WriteLiteral(@"           protocolsSplitButton.enable(true);
                    }
                    else{
                        protocolsSplitButton.enable(false);
                    }
                }
            }
            analyzeBtnReceiptConfirmationAssets();
            analyzeBtnReturnConfirmationAssets();
        });

        var url = assetGrid.component.dataSource.transport.options.read.url;
        var baseURL = url.split('?')[0];
        var _params = url.split('?').length > 1 ? url.split('?')[1] : """";
        var searchParams = new URLSearchParams(_params);
        var viewId = searchParams.get(""viewDefinitionId"");
        var ciTypeId = searchParams.get(""selectedCITypeId"");
        // TO DO odczyt z url i zapis wybranego



        $(""#ShowTemplates"").click(function () {
            if (this.checked) {
                var dataSource = new kendo.data.DataSource({
                    data: allDefinitions
                });
                var listbox = $(""#ViewsLis");
            WriteLiteral(@"t"").data(""kendoListBox"");
                listbox.setDataSource(dataSource);
            }
            else {
                var dataSource = new kendo.data.DataSource({
                    data: definitions
                });
                var listbox = $(""#ViewsList"").data(""kendoListBox"");
                listbox.setDataSource(dataSource);
            }
        });
    });

    function onAssetViewChange(e) {
        toolbarToolbar");
            Write(Model.AssetGrid.Key);
            WriteLiteral(@".defaultCode = null;
        var listBox = $(""#ViewsList"").data(""kendoListBox"");

        var v = listBox.dataItem(listBox.select());

        $.get(""/UIViewDefinitions/GetViewDefinition?id="" + v.Id, function (view) {
            var g = new HorizonGrid('");
            Write(Model.AssetGrid.Key);
            WriteLiteral(@"');
            var t = new ToolbarPartial(g, '');
            var items = [];
            for (var i = 0; i < allDefinitions.length; i++) {
                if (allDefinitions[i].DefaultCode == view.DefaultCode)
                    items.push({ text: allDefinitions[i].Name, value: allDefinitions[i].Id, isPredefined: allDefinitions[i].IsPredefined });
            }
            t.selectedViewDefinition = view.Id;

            const urlParams = new URLSearchParams(window.location.search);
            urlParams.set('viewDefinitionId', view.Id);
            urlParams.delete('reportId');
            urlParams.delete('selectedCITypeId');
            window.location.search = urlParams;
            return;
        });
    }

    function protocolClick(e) {
        _page.protocolClick(e);
    }

    function actionClick(e) {
        _page.actionClick(e);
    }

    async function onRuleActionsClick(e) {
        if (e.id != 'RuleActionsBtn') {
            var ruleId = e.id;
            var r");
            WriteLiteral(@"uleName = e.sender.options.items.find(item=>item.id == ruleId).text;
            await _page.doRuleAction(ruleId,ruleName);
        } else {
            $(""#RuleActionsBtn"")[0].parentNode.childNodes[1].click();
        }
    }

    function typeSelect(e) {
        var selected = e.sender.dataItem(e.sender.select());
        toolbarToolbar");
            Write(Model.AssetGrid.Key);
            WriteLiteral(".defaultCode = selected.id;\r\n        _page.typeSelect(e);\r\n    }\r\n\r\n    async function addNewTicket() {\r\n        await _issuesPage.addNewTicket(true, JSON.stringify(data));\r\n    }\r\n\r\n    // Sets the \"hidden\" field on items that match the query.\r\n    function filter(dataSource, query) {\r\n        var hasVisibleChildren = false;\r\n        var data = dataSource instanceof kendo.data.HierarchicalDataSource && dataSource.data();\r\n\r\n        for (var i = 0; i < data.length; i++) {\r\n            var item = data[i];\r\n            var text = item.Text.toLowerCase();\r\n            var itemVisible =\r\n                query === true // parent already matches\r\n                || query === \"\" // query is empty\r\n                || text.indexOf(query) >= 0; // item text matches query\r\n\r\n            var anyVisibleChildren = filter(item.children, itemVisible || query); // pass true if parent matches\r\n\r\n            hasVisibleChildren = hasVisibleChildren || anyVisibleChildren || itemVisible;\r\n\r\n            item.hidden = !itemVisible &");
            WriteLiteral(@"& !anyVisibleChildren;
        }

        if (data) {
            // Re-apply the filter on the children.
            dataSource.filter({ field: ""hidden"", operator: ""neq"", value: true });
        }

        return hasVisibleChildren;
    }

    var activeUserId = """);
            Write(User.GetId().ToString());
            WriteLiteral("\";\r\n    var userPossibilityToConfirmReceiptOfTransferredAsset = \"");
            Write(User.HasPermission(PermissionCode.PossibilityToConfirmReceiptOfTransferredAsset));
            WriteLiteral("\".toUpperCase() == \"TRUE\";\r\n    var userPossibilityToConfirmReturnOfTransferredAsset = \"");
            Write(User.HasPermission(PermissionCode.PossibilityToConfirmReturnOfTransferredAsset));
            WriteLiteral(@""".toUpperCase() == ""TRUE"";

    function ReceiptConfirmationAssets() 
    {
        var personId = activeUserId;
        var assets = gridSelectedRows;

        _page.confirmReceipt(assets, getSelectedAssetsToReceiptConfirmation(assets), personId);
    }

    function ReceiptConfirmationAsset(assetId) {
        var personId = activeUserId;
        var assets = [ assetId ];

        _page.confirmReceipt(assets, getSelectedAssetsToReceiptConfirmation(assets), personId);
    }

    function ReturnConfirmationAssets()
    {
        var personId = activeUserId;
        var assets = filterAssetsEnableToConfirmReturn(gridSelectedRows);

        _page.confirmReturn(assets, getSelectedAssetsToReturnConfirmation(assets), personId);
    }

    function ReturnConfirmationAsset(assetId) {
        var personId = activeUserId;
        var assets = [ assetId ];

        _page.confirmReturn(assets, getSelectedAssetsToReturnConfirmation(assets), personId);
    }

    function clearSelectedItemsA");
            WriteLiteral(@"ssetGrid()
    {
        gridSelectedRows = [];
        analyzeBtnReceiptConfirmationAssets();
        analyzeBtnReturnConfirmationAssets();
    }

    function getSelectedAssetsToReceiptConfirmation(selectedRows)
    {
        let selectedItems = getItemsById(selectedRows, assetGrid.component.dataSource._data);
        var str="""";
        for (let i = 0; i < selectedItems.length; i++) 
        {
            if (selectedItems[i].UsedBy.Id == """);
            Write(User.GetPersonId().ToString());
            WriteLiteral(@""" && selectedItems[i].ReceiptConfirmationBy.FullName == null && selectedItems[i].ReceiptConfirmationDate == null)
            {
                if(str != """")
                    str = str + ', ';

                if(selectedItems[i].Name !== null)
                    str = str + selectedItems[i].Name;
                else
                    str = str + '-';
            }
        }
        return str;
    }

    function analyzeBtnReceiptConfirmationAssets()
    {
        var actionSplitButton = $(""#DoActionBtn"").data(""kendoSplitButton"");
        var IsSelectedThatCanReceipt = false;
        let selectedItems = getItemsById(gridSelectedRows, assetGrid.component.dataSource._data);

        for (let i = 0; i < selectedItems.length && IsSelectedThatCanReceipt == false; i++) 
        {
            if (selectedItems[i].UsedBy.Id == """);
            Write(User.GetPersonId().ToString());
            WriteLiteral(@""" && selectedItems[i].ReceiptConfirmationBy.FullName == null && selectedItems[i].ReceiptConfirmationDate == null) {
                IsSelectedThatCanReceipt = true;
            }
        }
         
        if (IsSelectedThatCanReceipt == true) 
        {
            $(""#btnReceiptConfirmationAssets"").show();
            if (actionSplitButton != null)
            {
                actionSplitButton.enable(true, ""#receiptConfirmation"");
            }
        }
        else
        {
            $(""#btnReceiptConfirmationAssets"").hide();
            if (actionSplitButton != null)
            {
                actionSplitButton.enable(false, ""#receiptConfirmation"");
            }
        }
    }


    function filterAssetsEnableToConfirmReturn(selectedRows)
    {
        var assets = [];
        let selectedItems = getItemsById(selectedRows, assetGrid.component.dataSource._data);
        for (let i = 0; i < selectedItems.length; i++)
        {
            if (selectedItems[i].UsedBy");
            WriteLiteral(@".Id == null &&
                selectedItems[i].ReturnConfirmationBy.FullName == null &&
                selectedItems[i].ReturnConfirmationDate == null &&
                selectedItems[i].OldUsedById != null )
            {
                assets.push(selectedItems[i].Id);
            }
        }

        console.log('assets');
        console.log(assets);

        return assets;
    }


    function getSelectedAssetsToReturnConfirmation(selectedRows)
    {
        let selectedItems = getItemsById(selectedRows, assetGrid.component.dataSource._data);
        var str="""";
        for (let i = 0; i < selectedItems.length; i++)
        {
            if (selectedItems[i].UsedBy.Id == null &&
                selectedItems[i].ReturnConfirmationBy.FullName == null && 
                selectedItems[i].ReturnConfirmationDate == null &&
                selectedItems[i].OldUsedById != null )  
            {
                if(str != """")
                    str = str + ', ';

                ");
            WriteLiteral(@"if(selectedItems[i].Name !== null)
                    str = str + selectedItems[i].Name;
                else
                    str = str + '-';
            }
        }
        return str;
    }

    function analyzeBtnReturnConfirmationAssets()
    {
        var actionSplitButton = $(""#DoActionBtn"").data(""kendoSplitButton"");
        var IsSelectedThatCanReturn = false;
           let selectedItems = getItemsById(gridSelectedRows, assetGrid.component.dataSource._data);

        for (let i = 0; i < selectedItems.length && IsSelectedThatCanReturn == false; i++)
        {
            if (selectedItems[i].UsedBy.Id == null && 
                selectedItems[i].ReturnConfirmationBy.FullName == null &&
                selectedItems[i].ReturnConfirmationDate == null &&
                selectedItems[i].OldUsedById != null) {
                IsSelectedThatCanReturn = true;
            }
        }

        if (IsSelectedThatCanReturn == true)
        {
            $(""#btnReturnConfirmationA");
            WriteLiteral(@"ssets"").show();
            if (actionSplitButton != null)
            {
                actionSplitButton.enable(true, ""#returnConfirmation"");
            }
        }
        else
        {
            $(""#btnReturnConfirmationAssets"").hide();
            if (actionSplitButton != null)
            {
                actionSplitButton.enable(false, ""#returnConfirmation"");
            }
        }
    }

</script>

<!--<style>
    .type_panel_toggle {
        width: 20px;
    }

    .k-image {
        max-width: 16px;
        max-height: 16px;
    }

    .k-tabstrip ul li.k-item {
        width: 100%;
    }
</style>-->");
        }
        #pragma warning restore 1998
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Localization.IHtmlLocalizer<global::Pelbefen.Web.Console.Models.SharedResource> SharedLocalizer { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Pelbefen.Web.ApiClient.ApiContext apiContext { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Pelbefen.Web.Console.Helpers.ToolBarBuilder ToolBarBuilder { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.Extensions.Localization.IStringLocalizer<global::Pelbefen.Web.Console.Models.SharedResource> SSharedLocalizer { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Localization.IViewLocalizer Localizer { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Pelbefen.Web.Console.Services.Navigation.PageNavigationService PageNavigation { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<global::Pelbefen.Web.Console.Models.AssetManagement.AssetsIndexVM> Html { get; private set; }

        [global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlTargetElementAttribute("vc:type-views-panel")]
        public class __Generated__TypeViewsPanelViewComponentTagHelper : global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelper
        {
            private readonly global::Microsoft.AspNetCore.Mvc.IViewComponentHelper __helper;
            public __Generated__TypeViewsPanelViewComponentTagHelper(global::Microsoft.AspNetCore.Mvc.IViewComponentHelper helper)
            {
                __helper = helper;
            }
            [global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeNotBoundAttribute]
            [global::Microsoft.AspNetCore.Mvc.ViewFeatures.ViewContextAttribute]
            public global::Microsoft.AspNetCore.Mvc.Rendering.ViewContext ViewContext { get; set; }
            public global::Pelbefen.Web.Console.Views.Shared.Components.TypeViewsPanel.TypeViewsPanelViewComponentOptions options { get; set; }
            public override async global::System.Threading.Tasks.Task ProcessAsync(global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperContext __context, global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperOutput __output)
            {
                (__helper as global::Microsoft.AspNetCore.Mvc.ViewFeatures.IViewContextAware)?.Contextualize(ViewContext);
                global::Microsoft.AspNetCore.Html.IHtmlContent __helperContent = await __helper.InvokeAsync("TypeViewsPanel", ProcessInvokeAsyncArgs(__context));
                __output.TagName = null;
                __output.Content.SetHtmlContent(__helperContent);
            }
            private global::System.Collections.Generic.Dictionary<string, object> ProcessInvokeAsyncArgs(global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperContext __context)
            {
                global::System.Collections.Generic.Dictionary<string, object> __args = new global::System.Collections.Generic.Dictionary<string, object>();
                if (__context.AllAttributes.ContainsName("options"))
                {
                    __args["options"] = options;
                }
                return __args;
            }
        }

        [global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlTargetElementAttribute("vc:horizon-grid")]
        public class __Generated__HorizonGridViewComponentTagHelper : global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelper
        {
            private readonly global::Microsoft.AspNetCore.Mvc.IViewComponentHelper __helper;
            public __Generated__HorizonGridViewComponentTagHelper(global::Microsoft.AspNetCore.Mvc.IViewComponentHelper helper)
            {
                __helper = helper;
            }
            [global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeNotBoundAttribute]
            [global::Microsoft.AspNetCore.Mvc.ViewFeatures.ViewContextAttribute]
            public global::Microsoft.AspNetCore.Mvc.Rendering.ViewContext ViewContext { get; set; }
            public global::Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.IGridReport report { get; set; }
            public override async global::System.Threading.Tasks.Task ProcessAsync(global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperContext __context, global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperOutput __output)
            {
                (__helper as global::Microsoft.AspNetCore.Mvc.ViewFeatures.IViewContextAware)?.Contextualize(ViewContext);
                global::Microsoft.AspNetCore.Html.IHtmlContent __helperContent = await __helper.InvokeAsync("HorizonGrid", ProcessInvokeAsyncArgs(__context));
                __output.TagName = null;
                __output.Content.SetHtmlContent(__helperContent);
            }
            private global::System.Collections.Generic.Dictionary<string, object> ProcessInvokeAsyncArgs(global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperContext __context)
            {
                global::System.Collections.Generic.Dictionary<string, object> __args = new global::System.Collections.Generic.Dictionary<string, object>();
                if (__context.AllAttributes.ContainsName("report"))
                {
                    __args["report"] = report;
                }
                return __args;
            }
        }
    }
}
