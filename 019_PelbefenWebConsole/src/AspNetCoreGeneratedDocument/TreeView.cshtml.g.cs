#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    #line default
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Localization;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.TagHelpers;
    using Microsoft.AspNetCore.Razor.TagHelpers;
    using Kendo.Mvc;
    using Kendo.Mvc.UI;
    using Pelbefen.Web.Console.Helpers;
    using Pelbefen.Web.Console.Extensions.ControlsExtensions;
    using Pelbefen.Web.Console.Models.CMDB.Asset;
    using Pelbefen.Shared;
    using Pelbefen.Shared.AssetManagement;
    #line 1 "C:\pelbefen.ai\pelbefen.platform\Pelbefen.Web.Console\Views\_ViewImports.cshtml"
    using Pelbefen.Web.Console;

    #line default
    #line 2 "C:\pelbefen.ai\pelbefen.platform\Pelbefen.Web.Console\Views\_ViewImports.cshtml"
    using Pelbefen.Web.Console.Models;

    #line default
    #line 3 "C:\pelbefen.ai\pelbefen.platform\Pelbefen.Web.Console\Views\_ViewImports.cshtml"
    using Microsoft.AspNetCore.Mvc.Localization;

    #line default
    #line 4 "C:\pelbefen.ai\pelbefen.platform\Pelbefen.Web.Console\Views\_ViewImports.cshtml"
    using Kendo.Mvc;

    #line default
    #line 9 "C:\pelbefen.ai\pelbefen.platform\Pelbefen.Web.Console\Views\_ViewImports.cshtml"
    using MessagePack;

    #line default
    #line 10 "C:\pelbefen.ai\pelbefen.platform\Pelbefen.Web.Console\Views\Assets\TreeView.cshtml"
    using Kendo.Mvc.UI;

    #line default
    #line 11 "C:\pelbefen.ai\pelbefen.platform\Pelbefen.Web.Console\Views\Assets\TreeView.cshtml"
    using Pelbefen.Web.Console.Helpers;

    #line default
    #line 12 "C:\pelbefen.ai\pelbefen.platform\Pelbefen.Web.Console\Views\Assets\TreeView.cshtml"
    using Pelbefen.Web.Console.Extensions.ControlsExtensions;

    #line default
    #line 13 "C:\pelbefen.ai\pelbefen.platform\Pelbefen.Web.Console\Views\Assets\TreeView.cshtml"
    using Pelbefen.Shared;

    #line default
    [Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"3674b7fb09aebf290c76688edce14aad1d5196054bc05a7d1a46e7c8cef4aff3", @"/Views/Assets/TreeView.cshtml")]
    [Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"db91dd00e5d24ce96e9e59023fc534032f8b40a089f1a76530c5780f49b5e553", @"/Views/_ViewImports.cshtml")]
    #nullable restore
    internal sealed class Views_Assets_TreeView : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<AssetTreeViewVM>
    #nullable disable
    {
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("name", "~/Views/UIViewDefinitions/Toolbar.cshtml", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_1 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("id", new global::Microsoft.AspNetCore.Html.HtmlString("organization-template"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_2 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("type", "text/kendo-ui-template", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_3 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("id", new global::Microsoft.AspNetCore.Html.HtmlString("assetType-template"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_4 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("id", new global::Microsoft.AspNetCore.Html.HtmlString("asset-template"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        #pragma warning disable 1998
        public override async global::System.Threading.Tasks.Task ExecuteAsync()
        {
#nullable restore
#line (1,5)-(1,327) 11 "C:\pelbefen.ai\pelbefen.platform\Pelbefen.Web.Console\Views\Assets\TreeView.cshtml"

    var openDetailsAfterCreateAsset = await apiContext.Configuration.GetEntry(ConfigurationKey.OpenDetailsAfterCreateAsset) == "1";
    string textClass = Context.Request.IsDarkModeRequested() ? "k-text-white" : "k-text-black";

#line default
#line hidden
#nullable disable
            WriteLiteral("    \r\n");
#nullable restore
#line (4,2)-(4,357) 13 "C:\pelbefen.ai\pelbefen.platform\Pelbefen.Web.Console\Views\Assets\TreeView.cshtml"
var hasSelectedCiTypeQuery = (Context.Request.QueryString.Value?.ToLower().Contains("selectedcitypeid=") ?? false) || (!Context.Request.Query.ContainsKey("selectedCiTypeId") && !Context.Request.Query.ContainsKey("viewDefinitionId"));
var protocols = (await apiContext.ProtocolClient.GetAllAsync()).Where(x => x.Type == ProtocolType.ProvideAsset || x.Type == ProtocolType.ReturnAsset || x.Type == ProtocolType.Transfer || x.Type == ProtocolType.ReservationReturn).OrderBy(x => x.OrderIndex);
var actionButtons = await apiContext.RuleDefinitions.GetAllWithEventType(EventType.AssetActionOnClick);


#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n");
#nullable restore
#line (9,9)-(9,90) 13 "C:\pelbefen.ai\pelbefen.platform\Pelbefen.Web.Console\Views\Assets\TreeView.cshtml"
ViewData["BreadcrumbItems"] = await PageNavigation.GetBreadcrumbsAsync("asset-management.assets", false);

#line default
#line hidden
#nullable disable
#nullable restore
#line (11,4)-(99,6) 23 "C:\pelbefen.ai\pelbefen.platform\Pelbefen.Web.Console\Views\Assets\TreeView.cshtml"
ToolBarBuilder.Configure(cfg =>
    {
        if(User.IsAgent()){
            if(User.IsAgent() && User.HasPermission(PermissionCode.PossibilityToAddAsset))
            {
                cfg.AddCreateButton("function(e){_page.createNew();}", Localizer["New asset"].Value).Primary(false);
            }

            if (User.IsAgent() && (
                User.HasPermission(PermissionCode.PossibilityToAssignAssetToAsset) ||
                User.HasPermission(PermissionCode.PossibilityToAssignAssetToAsset) ||
                User.HasPermission(PermissionCode.PossibilityToAssignAssetToAsset) ||
                User.HasPermission(PermissionCode.PossibilityToTransferAsset) ||
                User.HasPermission(PermissionCode.PossibilityToReturnAsset) ||
                User.HasPermission(PermissionCode.PossibilityToArchiveAsset) ||
                User.HasPermission(PermissionCode.PossibilityToLiquidateAsset) ||
                User.HasPermission(PermissionCode.PossibilityToAssignOrganizationalStructureToAsset) ||
                User.HasPermission(PermissionCode.PossibilityToAssignLocationStructureToAsset) ||
                User.HasPermission(PermissionCode.PossibilityToAssignDocumentToAsset) ||
                User.HasPermission(PermissionCode.PossibilityToChangeAssetType) ||
                User.HasPermission(PermissionCode.PossibilityToRemoveAsset)
            ))
            {
                cfg.Add()
                    .Type(CommandType.SplitButton)
                    .Id("DoActionBtn")
                    .Text(Localizer["Actions"].Value)
                    .Click("actionClick")
                    .MenuButtons(buttons =>
                    {
                        if (User.IsAgent() && User.HasPermission(PermissionCode.PossibilityToAssignAssetToAsset))
                        {
                            buttons.Add().Text(Localizer["Assign person as used by"].Value).Id("assignUsedBy");
                        }

                        if (User.IsAgent() && User.HasPermission(PermissionCode.PossibilityToAssignAssetToAsset))
                        {
                            buttons.Add().Text(Localizer["Assign person as managed by"].Value).Id("assignManagedBy");
                        }

                        if (User.IsAgent() && User.HasPermission(PermissionCode.PossibilityToAssignAssetToAsset))
                        {
                            buttons.Add().Text(Localizer["Assign person as used by and managed by"].Value).Id("assignManagedByUsedBy");
                        }

                        if (User.IsAgent() && User.HasPermission(PermissionCode.PossibilityToTransferAsset))
                        {
                            buttons.Add().Text(Localizer["Transfer"].Value).Id("transferAsset");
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

                        if (User.IsAgent() && User.HasPermission(PermissionCode.PossibilityToAssignOrganizationalStructureToAsset))
                        {
                            buttons.Add().Text(Localizer["Assign organizational structure"].Value).Id("assignOrganizationalStructure");
                        }

                        if (User.IsAgent() && User.HasPermission(PermissionCode.PossibilityToAssignLocationStructureToAsset))
                        {
                            buttons.Add().Text(Localizer["Assign location structure"].Value).Id("assignLocationStructure");
                        }

                        if (User.IsAgent() && User.HasPermission(PermissionCode.PossibilityToAssignDocumentToAsset))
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
                    })
                    .Enable(false);
            }

            if (actionButtons.Count > 0)
            {
                cfg.Add()
                    .Type(CommandType.SplitButton)
                    .Id("RuleActionsBtn")
                    .Text(Localizer["Rule actions"].Value)
                    .Click("onRuleActionsClick")
                    .MenuButtons(buttons =>
                    {
                        foreach (var button in actionButtons.OrderBy(x => x.OrderIndex))
                        {
                            buttons.Add().Text(button.Name).Id(button.Id.ToString());
                        }
                    });
            }

            if (protocols.Any() && User.IsAgent() && User.HasPermission(PermissionCode.AccessToPreviewAssetRelatedProtocolsList))
            {
                cfg.Add()
                    .Type(CommandType.SplitButton)
                    .Id("ProtocolsBtn")
                    .Text(Localizer["Protocols"].Value)
                    .Click("protocolClick")
                    .MenuButtons(buttons =>
                    {
                        foreach (var protocol in protocols)
                        {
                            buttons.Add().Text(protocol.Name).Id(protocol.Id.ToString());
                        }
                    })
                    .Enable(false);
            }

            if (User.IsAgent() && User.HasPermission(PermissionCode.FullAccessToAssets))
            {
                cfg.AddCreateButton("function(e){_page.issueWarehouseGoods();}", Localizer["Issue from warehouse"].Value).Primary(false);
            }
            if(User.HasPermission(PermissionCode.PossibilityToAddIssueRelatedAsset) || User.HasPermission(PermissionCode.PossibilityToAddIssueRelatedAsset) || User.HasPermission(PermissionCode.PossibilityToAddIssue) || User.HasPermission(PermissionCode.PossibilityToAddIssue) || User.HasPermission(PermissionCode.PossibilityToAddTask)){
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
    });

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n");
#nullable restore
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("partial", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.SelfClosing, "3674b7fb09aebf290c76688edce14aad1d5196054bc05a7d1a46e7c8cef4aff318511", async() => {
            }
            );
            __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.PartialTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper);
            __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Name = (string)__tagHelperAttribute_0.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_0);
#nullable restore
#line 101 "C:\pelbefen.ai\pelbefen.platform\Pelbefen.Web.Console\Views\Assets\TreeView.cshtml"
__Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Model = new Pelbefen.Web.Console.Models.ViewDefinitionToolbarVM(Model, UIViewType.AssetTreeView, null);

#line default
#line hidden
#nullable disable
            __tagHelperExecutionContext.AddTagHelperAttribute("model", __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Model, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n\r\n");
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("script", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "3674b7fb09aebf290c76688edce14aad1d5196054bc05a7d1a46e7c8cef4aff320528", async() => {
                WriteLiteral(@"
    <div class=""asset-tree-node asset-tree-organization"">

        <div class=""asset-tree-icon"">
            # if (item.ImageUrl && item.ImageUrl !== '/images/cache/') { #
                <img src=""#: item.ImageUrl #?format=png&width=32""
                     class=""asset-tree-image""
                     alt="""" />
            # } else { #
                <span class=""asset-tree-default-icon"">
                    <i class=""far fa-sitemap""></i>
                </span>
            # } #
        </div>

        <div class=""asset-tree-name"">
            #: item.Name #
        </div>

         <span class=""ml-2 k-badge k-badge-solid k-badge-solid-secondary k-badge-sm k-rounded-md k-badge-rounded k-badge-inline"">
            #: item.Count #
        </span>

    </div>
");
            }
            );
            __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.ScriptTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper);
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_1);
            __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper.Type = (string)__tagHelperAttribute_2.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_2);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n\r\n");
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("script", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "3674b7fb09aebf290c76688edce14aad1d5196054bc05a7d1a46e7c8cef4aff322607", async() => {
                WriteLiteral(@"
    <div class=""asset-tree-node asset-tree-type"">

        <div class=""asset-tree-icon"">

            # if (item.ImageUrl && item.ImageUrl !== '/images/cache/') { #

                <img src=""#: item.ImageUrl #?format=png&width=24""
                     class=""asset-tree-image""
                     alt="""" />

            # } else if (item.Icon) { #

                <span class=""#: item.Icon #""></span>

            # } else { #

                <span class=""fa-solid fa-cube""></span>

            # } #

        </div>

        <div class=""asset-tree-name"">
            #: item.Name #
        </div>

        <span class=""ml-2 k-badge k-badge-solid k-badge-solid-secondary k-badge-sm k-rounded-sm k-badge-rounded k-badge-inline"">
            #: item.Count #
        </span>

    </div>
");
            }
            );
            __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.ScriptTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper);
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_3);
            __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper.Type = (string)__tagHelperAttribute_2.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_2);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n\r\n");
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("script", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "3674b7fb09aebf290c76688edce14aad1d5196054bc05a7d1a46e7c8cef4aff324711", async() => {
                WriteLiteral(@"
    <div class=""asset-tree-node asset-tree-asset"">

        <div class=""asset-tree-name"">
            #: item.Name #
        </div>

        <div class=""asset-actions"">

            # if ('");
#nullable restore
#line (268,19)-(268,63) 21 "C:\pelbefen.ai\pelbefen.platform\Pelbefen.Web.Console\Views\Assets\TreeView.cshtml"
Write(User.HasPermission(PermissionCode.AccessToAssetDetails));

#line default
#line hidden
#nullable disable
                WriteLiteral(@"' == 'True') { #
                <a href=""/Assets/Details?id=#: item.id #""
                   target=""_blank""
                   title=""#: translate('Read') #"">
                    <i class=""far ");
#nullable restore
#line (272,36)-(272,64) 21 "C:\pelbefen.ai\pelbefen.platform\Pelbefen.Web.Console\Views\Assets\TreeView.cshtml"
Write(PelbefenIcon.Common.Details);

#line default
#line hidden
#nullable disable
                WriteLiteral(" ");
#nullable restore
#line (272,65)-(272,73) 21 "C:\pelbefen.ai\pelbefen.platform\Pelbefen.Web.Console\Views\Assets\TreeView.cshtml"
Write(textClass);

#line default
#line hidden
#nullable disable
                WriteLiteral(@"""></i>
                </a>
            # } #

            # if ('");
#nullable restore
#line (276,19)-(276,61) 21 "C:\pelbefen.ai\pelbefen.platform\Pelbefen.Web.Console\Views\Assets\TreeView.cshtml"
Write(User.HasPermission(PermissionCode.PossibilityToEditAsset));

#line default
#line hidden
#nullable disable
                WriteLiteral(@"' == 'True') { #
                <button type=""button""
                        class=""icon-btn""
                        data-asset-id=""#: item.id #""
                        data-asset-name=""#: item.Name #""
                        onclick=""_page.edit(this.getAttribute('data-asset-id'), this.getAttribute('data-asset-name'))""
                        title=""#: translate('Edit') #"">
                    <i class=""far ");
#nullable restore
#line (280,36)-(280,58) 21 "C:\pelbefen.ai\pelbefen.platform\Pelbefen.Web.Console\Views\Assets\TreeView.cshtml"
Write(PelbefenIcon.Common.Edit);

#line default
#line hidden
#nullable disable
                WriteLiteral(" ");
#nullable restore
#line (280,59)-(280,67) 21 "C:\pelbefen.ai\pelbefen.platform\Pelbefen.Web.Console\Views\Assets\TreeView.cshtml"
Write(textClass);

#line default
#line hidden
#nullable disable
                WriteLiteral(@"""></i>
                </button>
            # } #

            # if ('");
#nullable restore
#line (284,19)-(284,59) 21 "C:\pelbefen.ai\pelbefen.platform\Pelbefen.Web.Console\Views\Assets\TreeView.cshtml"
Write(User.HasPermission(PermissionCode.PossibilityToRemoveAsset));

#line default
#line hidden
#nullable disable
                WriteLiteral(@"' == 'True') { #
                <button type=""button""
                        class=""icon-btn""
                        data-asset-id=""#: item.id #""
                        data-asset-name=""#: item.Name #""
                        onclick=""_page.removeConfigurationItem(this.getAttribute('data-asset-id'), this.getAttribute('data-asset-name'))""
                        title=""#: translate('Delete') #"">
                    <i class=""far ");
#nullable restore
#line (288,36)-(288,60) 21 "C:\pelbefen.ai\pelbefen.platform\Pelbefen.Web.Console\Views\Assets\TreeView.cshtml"
Write(PelbefenIcon.Common.Delete);

#line default
#line hidden
#nullable disable
                WriteLiteral(" ");
#nullable restore
#line (288,61)-(288,69) 21 "C:\pelbefen.ai\pelbefen.platform\Pelbefen.Web.Console\Views\Assets\TreeView.cshtml"
Write(textClass);

#line default
#line hidden
#nullable disable
                WriteLiteral(@"""></i>
                </button>
            # } #

        </div>

    </div>
");
            }
            );
            __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.ScriptTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper);
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_4);
            __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper.Type = (string)__tagHelperAttribute_2.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_2);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral(@"

<div class=""d-flex mb-2"" style=""gap:8px;"">
    ");
#nullable restore
#line (298,6)-(302,78) 13 "C:\pelbefen.ai\pelbefen.platform\Pelbefen.Web.Console\Views\Assets\TreeView.cshtml"
Write(Html.Kendo().TextBox()
            .Name("assetSearch")
            .HtmlAttributes(new { style = "width:320px", onkeydown = "return onSearchKeyDown(event)" })
);

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n\r\n    ");
#nullable restore
#line (305,6)-(308,78) 13 "C:\pelbefen.ai\pelbefen.platform\Pelbefen.Web.Console\Views\Assets\TreeView.cshtml"
Write(Html.Kendo().Button()
            .Name("assetSearchBtn")
            .Content(SharedLocalizer["Search"].Value)
            .Icon("search")
            .Events(e => e.Click("searchTree")));

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n</div>\r\n\r\n<div class=\"box\">\r\n    <div");
            BeginWriteAttribute("id", " id=\"", 14245, "\"", 14260, 1);
#nullable restore
#line (312,16)-(312,26) 13 "C:\pelbefen.ai\pelbefen.platform\Pelbefen.Web.Console\Views\Assets\TreeView.cshtml"
WriteAttributeValue("", 14250,  Model.Key, 14250,  10, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral("></div>\r\n</div>\r\n<script>\r\n    var _page = new AssetsIndexPage(\'");
#nullable restore
#line (325,39)-(325,49) 13 "C:\pelbefen.ai\pelbefen.platform\Pelbefen.Web.Console\Views\Assets\TreeView.cshtml"
Write(Model.Key);

#line default
#line hidden
#nullable disable
            WriteLiteral("\', null, \'");
#nullable restore
#line (325,50)-(325,78) 13 "C:\pelbefen.ai\pelbefen.platform\Pelbefen.Web.Console\Views\Assets\TreeView.cshtml"
Write(openDetailsAfterCreateAsset);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"' == 'True', );
    var _issuesPage = new IssuesIndexPage(null);
    var currentOrganizationId = null;
    var searchText = """";
    var pendingExpand = false;

    var organizationTemplate = kendo.template($(""#organization-template"").html());

    var assetTypeTemplate = kendo.template($(""#assetType-template"").html());

    var assetTemplate = kendo.template($(""#asset-template"").html());

    function actionClick(e) {
        _page.actionClick(e);
    }

    function protocolClick(e) {
        _page.protocolClick(e);
    }

    async function onRuleActionsClick(e) {
        if (e.id != 'RuleActionsBtn') {
            var ruleId = e.id;
            var ruleName = e.sender.options.items.find(item=>item.id == ruleId).text;
            await _page.doRuleAction(ruleId,ruleName);
        } else {
            $(""#Ru");
            WriteLiteral(@"leActionsBtn"")[0].parentNode.childNodes[1].click();
        }
    }

    async function addNewTicket() {
         var tree = $(""#");
#nullable restore
#line (365,14)-(365,24) 13 "C:\pelbefen.ai\pelbefen.platform\Pelbefen.Web.Console\Views\Assets\TreeView.cshtml"
Write(Model.Key);

#line default
#line hidden
#nullable disable
            WriteLiteral("\").data(\"kendoTreeView\");\r\n         var selectedNode = tree.select();\r\n         \r\n         var dataItem = tree.dataItem(selectedNode);\r\n\r\n         console.log(dataItem);\r\n         var data = {AssignAssets: [dataItem.id] };\r\n        await _issuesPage.addNewTicket(true, JSON.stringify(data));\r\n    }\r\n\r\n\r\n    function onTreeViewExpand(e) {\r\n        var tree = $(\"#");
#nullable restore
#line (374,23)-(374,33) 13 "C:\pelbefen.ai\pelbefen.platform\Pelbefen.Web.Console\Views\Assets\TreeView.cshtml"
Write(Model.Key);

#line default
#line hidden
#nullable disable
            WriteLiteral(@""").data(""kendoTreeView"");
        var item = tree.dataItem(e.node);
        currentOrganizationId = item.OrganizationId;
    }

    function onTreeViewSelect(e) {
        $("".asset-actions"").hide();

        var treeView = $(""#");
#nullable restore
#line (381,23)-(381,33) 13 "C:\pelbefen.ai\pelbefen.platform\Pelbefen.Web.Console\Views\Assets\TreeView.cshtml"
Write(Model.Key);

#line default
#line hidden
#nullable disable
            WriteLiteral(@""").data(""kendoTreeView"");
        var dataItem = treeView.dataItem(e.node);
        console.log(dataItem);

        var actionSplitButton = $(""#DoActionBtn"").data(""kendoSplitButton"");
        var addIssueButton = $(""#addIssueButton"").data(""kendoButton"");
        var protocolsSplitButton = $(""#ProtocolsBtn"").data(""kendoSplitButton"");

        if(dataItem.id !== dataItem.OrganizationId &&  dataItem.id !== dataItem.AssetTypeId)
        {
            var node = $(e.node);
            node.find("".asset-actions"").show();

            if (actionSplitButton != null) {
                actionSplitButton.enable(true);
                actionSplitButton.enable(dataItem.UsedById == null, ""#assignUsedBy"");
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
            if (actionSplitButton ");
            WriteLiteral(@"!= null) {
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
    }

     function onSearchKeyDown(e) {
        if (e.key === ""Enter"") {
            e.preventDefault();
            searchTree();
        }
    }

    function searchTree() {

        searchText = $(""#assetSearch"").val().trim();
        currentOrganizationId = null;
        pendingExpand = searchText !== """";

        var tree = $(""#");
#nullable restore
#line (427,14)-(427,24) 13 "C:\pelbefen.ai\pelbefen.platform\Pelbefen.Web.Console\Views\Assets\TreeView.cshtml"
Write(Model.Key);

#line default
#line hidden
#nullable disable
            WriteLiteral(@""").data(""kendoTreeView"");

        tree.dataSource.read();
    }

    function onTreeDataBound() {

        if (!pendingExpand)
            return;

        $.ajax({
            url: ""/Assets/GetSearchPaths"",
            type: ""POST"",
            contentType: ""application/json"",
            data: JSON.stringify(searchText),
            success: function (paths) {

                pendingExpand = false;

                paths.sort((a, b) => a.path.length - b.path.length);

                expandSearchPaths(paths, 0);
            }
        });
    }

    function expandSearchPaths(paths, index) {

        if (index == paths.length)
            return;

        var tree = $(""#");
#nullable restore
#line (462,14)-(462,24) 13 "C:\pelbefen.ai\pelbefen.platform\Pelbefen.Web.Console\Views\Assets\TreeView.cshtml"
Write(Model.Key);

#line default
#line hidden
#nullable disable
            WriteLiteral(@""").data(""kendoTreeView"");
        
        var i = tree.dataSource.get(paths[index].path[0]);
       
        currentOrganizationId = i.OrganizationId;    
        
        tree.expandPath(paths[index].path, function () {

             var item = tree.dataSource.get(paths[index].id);
            // if (item) {
            //     tree.select(tree.findByUid(item.uid));
            // }
            currentOrganizationId = item.OrganizationId;

            expandSearchPaths(paths, index + 1);
        });
    }

    $(""#");
#nullable restore
#line (488,9)-(488,19) 13 "C:\pelbefen.ai\pelbefen.platform\Pelbefen.Web.Console\Views\Assets\TreeView.cshtml"
Write(Model.Key);

#line default
#line hidden
#nullable disable
            WriteLiteral(@""").kendoTreeView({
        loadOnDemand: true,
        template: function(items) {
            var item = items.item;
            if (item.id === item.OrganizationId) {
                return organizationTemplate(items);
            }
            if (item.id === item.AssetTypeId) {
                return assetTypeTemplate(items);
            }
            return assetTemplate(items);
        },
        dataSource: {
            transport: {
                read: {
                    url: """);
#nullable restore
#line (502,26)-(502,74) 13 "C:\pelbefen.ai\pelbefen.platform\Pelbefen.Web.Console\Views\Assets\TreeView.cshtml"
Write(Url.Action("GetNodeForList", "Assets"));

#line default
#line hidden
#nullable disable
            WriteLiteral(@""",
                    dataType: ""json"",
                    data: function () {
                        return {
                            organizationId: currentOrganizationId,
                            search: searchText
                        };
                    }
                }
            },
            schema: {
                model: {
                    id: ""id"",
                    hasChildren: ""hasChildren""
                }
            }
        },
        
        expand: onTreeViewExpand,
        select: onTreeViewSelect,
        dataBound: onTreeDataBound
    });

</script>

<style>
    /* =========================================================
           TREE VIEW
           ========================================================= */

    #");
#nullable restore
#line (530,8)-(530,18) 13 "C:\pelbefen.ai\pelbefen.platform\Pelbefen.Web.Console\Views\Assets\TreeView.cshtml"
Write(Model.Key);

#line default
#line hidden
#nullable disable
            WriteLiteral(@" .asset-tree-node {
        display: flex;
        align-items: center;
        margin: 0;
        padding: 0 6px;
        border-radius: 5px;
        transition: background-color .15s ease;
        font-family: inherit;
    }


    /* =========================================================
           ORGANIZATION
           ========================================================= */

    #");
#nullable restore
#line (549,8)-(549,18) 13 "C:\pelbefen.ai\pelbefen.platform\Pelbefen.Web.Console\Views\Assets\TreeView.cshtml"
Write(Model.Key);

#line default
#line hidden
#nullable disable
            WriteLiteral(@" .asset-tree-organization {
        height: 36px;
        min-height: 36px;
        padding: 0 6px;
        font-size: 14px;
    }


    /* =========================================================
           ASSET TYPE
           ========================================================= */

    #");
#nullable restore
#line (563,8)-(563,18) 13 "C:\pelbefen.ai\pelbefen.platform\Pelbefen.Web.Console\Views\Assets\TreeView.cshtml"
Write(Model.Key);

#line default
#line hidden
#nullable disable
            WriteLiteral(@" .asset-tree-type {
        height: 30px;
        min-height: 30px;
        padding: 0 6px;
        font-size: 13px;
    }


    /* =========================================================
           ASSET
           ========================================================= */

    #");
#nullable restore
#line (577,8)-(577,18) 13 "C:\pelbefen.ai\pelbefen.platform\Pelbefen.Web.Console\Views\Assets\TreeView.cshtml"
Write(Model.Key);

#line default
#line hidden
#nullable disable
            WriteLiteral(@" .asset-tree-asset {
        height: 24px;
        min-height: 24px;
        padding: 0 6px;
        font-size: 13px;
    }


    /* =========================================================
           ICONS - ORGANIZATION / ASSET TYPE
           ========================================================= */

    #");
#nullable restore
#line (591,8)-(591,18) 13 "C:\pelbefen.ai\pelbefen.platform\Pelbefen.Web.Console\Views\Assets\TreeView.cshtml"
Write(Model.Key);

#line default
#line hidden
#nullable disable
            WriteLiteral(@" .asset-tree-icon {
        width: 28px;
        min-width: 28px;
        height: 28px;
        display: flex;
        align-items: center;
        justify-content: center;
        margin-right: 6px;
        font-size: 15px;
    }

    #");
#nullable restore
#line (601,8)-(601,18) 13 "C:\pelbefen.ai\pelbefen.platform\Pelbefen.Web.Console\Views\Assets\TreeView.cshtml"
Write(Model.Key);

#line default
#line hidden
#nullable disable
            WriteLiteral(@" .asset-tree-organization .asset-tree-icon {
        width: 32px;
        min-width: 32px;
        height: 32px;
        margin-right: 6px;
    }


    /* =========================================================
           IMAGES
           ========================================================= */

    #");
#nullable restore
#line (614,8)-(614,18) 13 "C:\pelbefen.ai\pelbefen.platform\Pelbefen.Web.Console\Views\Assets\TreeView.cshtml"
Write(Model.Key);

#line default
#line hidden
#nullable disable
            WriteLiteral(@" .asset-tree-image {
        width: 20px;
        height: 20px;
        object-fit: contain;
    }

    #");
#nullable restore
#line (619,8)-(619,18) 13 "C:\pelbefen.ai\pelbefen.platform\Pelbefen.Web.Console\Views\Assets\TreeView.cshtml"
Write(Model.Key);

#line default
#line hidden
#nullable disable
            WriteLiteral(@" .asset-tree-organization .asset-tree-image {
        width: 30px;
        height: 30px;
    }


    /* =========================================================
           DEFAULT ICON
           ========================================================= */

    #");
#nullable restore
#line (630,8)-(630,18) 13 "C:\pelbefen.ai\pelbefen.platform\Pelbefen.Web.Console\Views\Assets\TreeView.cshtml"
Write(Model.Key);

#line default
#line hidden
#nullable disable
            WriteLiteral(@" .asset-tree-default-icon {
        display: flex;
        align-items: center;
        justify-content: center;
        width: 24px;
        height: 24px;
    }


    /* =========================================================
           NAME
           ========================================================= */

    #");
#nullable restore
#line (641,8)-(641,18) 13 "C:\pelbefen.ai\pelbefen.platform\Pelbefen.Web.Console\Views\Assets\TreeView.cshtml"
Write(Model.Key);

#line default
#line hidden
#nullable disable
            WriteLiteral(@" .asset-tree-name {
        flex: 1;
        min-width: 0;
        overflow: hidden;
        text-overflow: ellipsis;
        white-space: nowrap;
    }


    /* =========================================================
           ASSET ACTIONS
           ========================================================= */

    #");
#nullable restore
#line (655,8)-(655,18) 13 "C:\pelbefen.ai\pelbefen.platform\Pelbefen.Web.Console\Views\Assets\TreeView.cshtml"
Write(Model.Key);

#line default
#line hidden
#nullable disable
            WriteLiteral(@" .asset-actions {
        display: flex;
        align-items: center;
        gap: 1px;
        margin-left: 5px;
        opacity: 0;
        transition: opacity .15s ease;
    }

    #");
#nullable restore
#line (663,8)-(663,18) 13 "C:\pelbefen.ai\pelbefen.platform\Pelbefen.Web.Console\Views\Assets\TreeView.cshtml"
Write(Model.Key);

#line default
#line hidden
#nullable disable
            WriteLiteral(@" .asset-tree-node:hover .asset-actions {
        opacity: 1;
    }

    #");
#nullable restore
#line (667,8)-(667,18) 13 "C:\pelbefen.ai\pelbefen.platform\Pelbefen.Web.Console\Views\Assets\TreeView.cshtml"
Write(Model.Key);

#line default
#line hidden
#nullable disable
            WriteLiteral(@" .asset-actions a {
        width: 23px;
        height: 23px;
        display: flex;
        align-items: center;
        justify-content: center;
        border-radius: 4px;
        text-decoration: none;
        cursor: pointer;
    }

        #");
#nullable restore
#line (678,12)-(678,22) 13 "C:\pelbefen.ai\pelbefen.platform\Pelbefen.Web.Console\Views\Assets\TreeView.cshtml"
Write(Model.Key);

#line default
#line hidden
#nullable disable
            WriteLiteral(@" .asset-actions a:hover {
            background-color: rgba(0, 0, 0, .07);
        }

    #");
#nullable restore
#line (682,8)-(682,18) 13 "C:\pelbefen.ai\pelbefen.platform\Pelbefen.Web.Console\Views\Assets\TreeView.cshtml"
Write(Model.Key);

#line default
#line hidden
#nullable disable
            WriteLiteral(@" .asset-actions i {
        font-size: 11px;
    }


    /* =========================================================
           KENDO SELECTED
           ========================================================= */

    #");
#nullable restore
#line (691,8)-(691,18) 13 "C:\pelbefen.ai\pelbefen.platform\Pelbefen.Web.Console\Views\Assets\TreeView.cshtml"
Write(Model.Key);

#line default
#line hidden
#nullable disable
            WriteLiteral(@" .k-treeview .k-in.k-selected {
        background-color: rgba(0, 123, 255, .10);
        border-radius: 5px;
    }

        #");
#nullable restore
#line (695,12)-(695,22) 13 "C:\pelbefen.ai\pelbefen.platform\Pelbefen.Web.Console\Views\Assets\TreeView.cshtml"
Write(Model.Key);

#line default
#line hidden
#nullable disable
            WriteLiteral(@" .k-treeview .k-in.k-selected:hover {
            background-color: rgba(0, 123, 255, .14);
        }


    /* =========================================================
           KENDO - REMOVE EXTRA SPACING
           ========================================================= */

    #");
#nullable restore
#line (704,8)-(704,18) 13 "C:\pelbefen.ai\pelbefen.platform\Pelbefen.Web.Console\Views\Assets\TreeView.cshtml"
Write(Model.Key);

#line default
#line hidden
#nullable disable
            WriteLiteral(@" .k-treeview .k-treeview-item,
    #");
#nullable restore
#line (705,8)-(705,18) 13 "C:\pelbefen.ai\pelbefen.platform\Pelbefen.Web.Console\Views\Assets\TreeView.cshtml"
Write(Model.Key);

#line default
#line hidden
#nullable disable
            WriteLiteral(" .k-treeview .k-item {\r\n        margin-top: 0;\r\n        margin-bottom: 0;\r\n    }\r\n\r\n    #");
#nullable restore
#line (709,8)-(709,18) 13 "C:\pelbefen.ai\pelbefen.platform\Pelbefen.Web.Console\Views\Assets\TreeView.cshtml"
Write(Model.Key);

#line default
#line hidden
#nullable disable
            WriteLiteral(@" .k-treeview .k-in {
        margin-top: 0;
        margin-bottom: 0;
    }
</style>

 
");
        }
        #pragma warning restore 1998
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Localization.IHtmlLocalizer<SharedResource> SharedLocalizer { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Pelbefen.Web.ApiClient.ApiContext apiContext { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Pelbefen.Web.Console.Helpers.ToolBarBuilder ToolBarBuilder { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Localization.IViewLocalizer Localizer { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Pelbefen.Web.Console.Services.Navigation.PageNavigationService PageNavigation { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<AssetTreeViewVM> Html { get; private set; } = default!;
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        private string __tagHelperStringValueBuffer;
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
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __backed__tagHelperScopeManager;
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.PartialTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper;
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.ScriptTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper;
    }
}
#pragma warning restore 1591
