#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    #line default
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using Microsoft.AspNetCore.Razor.TagHelpers;
    #nullable restore
    #line 3 "/Views/_ViewImports.cshtml"
    using System.Net

    #line default
    #line hidden
    #nullable disable
    ;
    #nullable restore
    #line 4 "/Views/_ViewImports.cshtml"
    using System.Net.Http

    #line default
    #line hidden
    #nullable disable
    ;
    #nullable restore
    #line 5 "/Views/_ViewImports.cshtml"
    using System.Security.Claims

    #line default
    #line hidden
    #nullable disable
    ;
    #nullable restore
    #line 6 "/Views/_ViewImports.cshtml"
    using Flurl

    #line default
    #line hidden
    #nullable disable
    ;
    #nullable restore
    #line 8 "/Views/_ViewImports.cshtml"
    using Microsoft.AspNetCore.Mvc.Localization

    #line default
    #line hidden
    #nullable disable
    ;
    #nullable restore
    #line 10 "/Views/_ViewImports.cshtml"
    using Pelbefen.Shared

    #line default
    #line hidden
    #nullable disable
    ;
    #nullable restore
    #line 11 "/Views/_ViewImports.cshtml"
    using dto = Pelbefen.Web.DTO

    #line default
    #line hidden
    #nullable disable
    ;
    #nullable restore
    #line 12 "/Views/_ViewImports.cshtml"
    using DNTCaptcha.Core

    #line default
    #line hidden
    #nullable disable
    ;
    #nullable restore
    #line 14 "/Views/_ViewImports.cshtml"
    using Pelbefen.Releases

    #line default
    #line hidden
    #nullable disable
    ;
    #nullable restore
    #line 15 "/Views/_ViewImports.cshtml"
    using Microsoft.AspNetCore.Mvc.TagHelpers

    #line default
    #line hidden
    #nullable disable
    ;
    #nullable restore
    #line 16 "/Views/_ViewImports.cshtml"
    using Microsoft.AspNetCore.Mvc.Rendering

    #line default
    #line hidden
    #nullable disable
    ;
    #nullable restore
    #line 17 "/Views/_ViewImports.cshtml"

    #line default
    #line hidden
    #nullable disable
    #nullable restore
    #line 18 "/Views/_ViewImports.cshtml"
    using Dates.Recurring

    #line default
    #line hidden
    #nullable disable
    ;
    #nullable restore
    #line 19 "/Views/_ViewImports.cshtml"
    using Kendo.Mvc.UI.Fluent

    #line default
    #line hidden
    #nullable disable
    ;
    #nullable restore
    #line 20 "/Views/_ViewImports.cshtml"
    using Kendo.Mvc.UI

    #line default
    #line hidden
    #nullable disable
    ;
    #nullable restore
    #line 21 "/Views/_ViewImports.cshtml"
    using Microsoft.AspNetCore.Localization

    #line default
    #line hidden
    #nullable disable
    ;
    #nullable restore
    #line 22 "/Views/_ViewImports.cshtml"
    using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid

    #line default
    #line hidden
    #nullable disable
    ;
    #nullable restore
    #line 23 "/Views/_ViewImports.cshtml"
    using Pelbefen.Web.Console.Helpers

    #line default
    #line hidden
    #nullable disable
    ;
    #nullable restore
    #line 25 "/Views/_ViewImports.cshtml"
    using Pelbefen.Web.Console.Models

    #line default
    #line hidden
    #nullable disable
    ;
    #nullable restore
    #line 26 "/Views/_ViewImports.cshtml"

    #line default
    #line hidden
    #nullable disable
    #nullable restore
    #line 27 "/Views/_ViewImports.cshtml"
    using Pelbefen.Web.Console.Models.Navigation

    #line default
    #line hidden
    #nullable disable
    ;
    #nullable restore
    #line 28 "/Views/_ViewImports.cshtml"

    #line default
    #line hidden
    #nullable disable
    #nullable restore
    #line 29 "/Views/_ViewImports.cshtml"

    #line default
    #line hidden
    #nullable disable
    #nullable restore
    #line 30 "/Views/_ViewImports.cshtml"

    #line default
    #line hidden
    #nullable disable
    #nullable restore
    #line 31 "/Views/_ViewImports.cshtml"

    #line default
    #line hidden
    #nullable disable
    #nullable restore
    #line 32 "/Views/_ViewImports.cshtml"

    #line default
    #line hidden
    #nullable disable
    #nullable restore
    #line 33 "/Views/_ViewImports.cshtml"

    #line default
    #line hidden
    #nullable disable
    #nullable restore
    #line 34 "/Views/_ViewImports.cshtml"

    #line default
    #line hidden
    #nullable disable
    #nullable restore
    #line 35 "/Views/_ViewImports.cshtml"

    #line default
    #line hidden
    #nullable disable
    #nullable restore
    #line 36 "/Views/_ViewImports.cshtml"

    #line default
    #line hidden
    #nullable disable
    #nullable restore
    #line 37 "/Views/_ViewImports.cshtml"
    using Pelbefen.Web.Console.Extensions

    #line default
    #line hidden
    #nullable disable
    ;
    #nullable restore
    #line 38 "/Views/_ViewImports.cshtml"
    using Pelbefen.Web.Console.Extensions.ControlsExtensions

    #line default
    #line hidden
    #nullable disable
    ;
    #nullable restore
    #line 39 "/Views/_ViewImports.cshtml"
    using Pelbefen.Shared

    #line default
    #line hidden
    #nullable disable
    ;
    #nullable restore
    #line 40 "/Views/_ViewImports.cshtml"

    #line default
    #line hidden
    #nullable disable
    #nullable restore
    #line 41 "/Views/_ViewImports.cshtml"
    using Pelbefen.Web.ApiClient

    #line default
    #line hidden
    #nullable disable
    ;
    #nullable restore
    #line 42 "/Views/_ViewImports.cshtml"
    using Pelbefen.Web.ApiClient.Client

    #line default
    #line hidden
    #nullable disable
    ;
    #nullable restore
    #line 43 "/Views/_ViewImports.cshtml"

    #line default
    #line hidden
    #nullable disable
    #nullable restore
    #line 44 "/Views/_ViewImports.cshtml"

    #line default
    #line hidden
    #nullable disable
    #nullable restore
    #line 45 "/Views/_ViewImports.cshtml"

    #line default
    #line hidden
    #nullable disable
    #nullable restore
    #line 46 "/Views/_ViewImports.cshtml"
    using Newtonsoft.Json

    #line default
    #line hidden
    #nullable disable
    ;
    #nullable restore
    #line 47 "/Views/_ViewImports.cshtml"
    using Microsoft.Extensions.Primitives

    #line default
    #line hidden
    #nullable disable
    ;
    #nullable restore
    #line 48 "/Views/_ViewImports.cshtml"
    using Pelbefen.Web.Console.Helpers

    #line default
    #line hidden
    #nullable disable
    ;
    #nullable restore
    #line 49 "/Views/_ViewImports.cshtml"
    using Pelbefen.Web.Console.Models

    #line default
    #line hidden
    #nullable disable
    ;
    #nullable restore
    #line 50 "/Views/_ViewImports.cshtml"
    using Microsoft.AspNetCore.Mvc.DataAnnotations

    #line default
    #line hidden
    #nullable disable
    ;
    #nullable restore
    #line 51 "/Views/_ViewImports.cshtml"
    using System.Configuration

    #line default
    #line hidden
    #nullable disable
    ;
    #nullable restore
    #line 52 "/Views/_ViewImports.cshtml"
    using System.ComponentModel.DataAnnotations

    #line default
    #line hidden
    #nullable disable
    ;
    #nullable restore
    #line 53 "/Views/_ViewImports.cshtml"
    using System.ComponentModel.DataAnnotations.Schema

    #line default
    #line hidden
    #nullable disable
    ;
    #nullable restore
    #line 54 "/Views/_ViewImports.cshtml"
    using System.Text.Encodings.Web

    #line default
    #line hidden
    #nullable disable
    ;
    #nullable restore
    #line 55 "/Views/_ViewImports.cshtml"
    using Pelbefen.Web.Console

    #line default
    #line hidden
    #nullable disable
    ;
    #nullable restore
    #line 56 "/Views/_ViewImports.cshtml"
    using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid

    #line default
    #line hidden
    #nullable disable
    ;
    #nullable restore
    #line 57 "/Views/_ViewImports.cshtml"

    #line default
    #line hidden
    #nullable disable
    #nullable restore
    #line 58 "/Views/_ViewImports.cshtml"

    #line default
    #line hidden
    #nullable disable
    #nullable restore
    #line 59 "/Views/_ViewImports.cshtml"
    using Pelbefen.Web.Console.Services.Navigation

    #line default
    #line hidden
    #nullable disable
    ;
    #nullable restore
    #line 60 "/Views/_ViewImports.cshtml"

    #line default
    #line hidden
    #nullable disable
    #nullable restore
    #line 61 "/Views/_ViewImports.cshtml"
    using AutoMapper

    #line default
    #line hidden
    #nullable disable
    ;
    #nullable restore
    #line 62 "/Views/_ViewImports.cshtml"
    using Microsoft.Extensions.Configuration

    #line default
    #line hidden
    #nullable disable
    ;
#nullable restore
#line 1 "/Views/Warehouses/Index.cshtml"
using Pelbefen.Web.Console.Helpers;

#line default
#line hidden
#nullable disable
#nullable restore
#line 2 "/Views/Warehouses/Index.cshtml"
using Pelbefen.Web.Console.Models.Warehouse;

#line default
#line hidden
#nullable disable
#nullable restore
#line 3 "/Views/Warehouses/Index.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line 4 "/Views/Warehouses/Index.cshtml"
using Pelbefen.Web.Console.Services.Navigation;

#line default
#line hidden
#nullable disable
#nullable restore
#line 5 "/Views/Warehouses/Index.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line 6 "/Views/Warehouses/Index.cshtml"
using Microsoft.AspNetCore.Html;

#line default
#line hidden
#nullable disable
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"10d440d76ad5f4241424968f04769b5f6606c314df1785fa738c9247aa961140", @"/Views/Warehouses/Index.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"db91dd00e5d24ce96e9e59023fc534032f8b40a089f1a76530c5780f49b5e553", @"/Views/_ViewImports.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Warehouses/Index.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    #nullable restore
    internal sealed class Views_Warehouses_Index : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<WarehousesIndexVM>
    #nullable disable
    {
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        private string __tagHelperStringValueBuffer;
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
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.PartialTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper;
        private __Generated__HorizonGridViewComponentTagHelper __HorizonGridViewComponentTagHelper;
        #pragma warning disable 1998
        public override async Task ExecuteAsync()
        {
            ViewData["BreadcrumbItems"] = await PageNavigation.GetBreadcrumbsAsync("asset-management.warehouses");
            ToolBarBuilder.Configure(cfg =>
            {
                cfg.Add()
                                                    .Type(CommandType.ButtonGroup)
                                                    .Id("newWarehouseDocument")
                                                    .Text(Localizer["New document"].Value)
                                                    .Buttons(buttons =>
                                                    {
                                                        if(User.HasPermission(PermissionCode.PossibilityToAddWarehouseDocumentGRN))
                                                        {
                                                            buttons.Add().HtmlAttributes(new { @class = " margin-right-3" })
                                                                .Text(Localizer["Goods received note (GRN)"].Value)
                                                                .Id("newGoodsReceivedNote")
                                                                .Url(Url.Action("Create", "WarehouseDocuments", new { type = WarehouseDocumentType.GoodsReceivedNote }));
                                                        }
                                                        if(User.HasPermission(PermissionCode.PossibilityToAddWarehouseDocumentIGRN))
                                                        {
                                                            buttons.Add().HtmlAttributes(new { @class = " margin-right-3 margin-left-3" })
                                                                .Text(Localizer["Internal goods received note (IGRN)"].Value)
                                                                .Id("newInternalGoodsReceivedNote")
                                                                .Url(Url.Action("Create", "WarehouseDocuments", new { type = WarehouseDocumentType.InternalGoodsReceivedNote }));
                                                        }
                                                        if(User.HasPermission(PermissionCode.PossibilityToAddWarehouseDocumentIGIN))
                                                        {
                                                            buttons.Add().HtmlAttributes(new { @class = " margin-right-3 margin-left-3" })
                                                                .Text(Localizer["Internal goods issued note (GIN)"].Value)
                                                                .Id("newInternalGoodsIssuedNote")
                                                                .Url(Url.Action("Create", "WarehouseDocuments", new { type = WarehouseDocumentType.InternalGoodsIssuedNote }));
                                                        }
                                                        if(User.HasPermission(PermissionCode.PossibilityToAddWarehouseDocumentIT))
                                                        {
                                                            buttons.Add().HtmlAttributes(new { @class = " margin-right-3 margin-left-3" })
                                                                .Text(Localizer["Interbranch transfer"].Value)
                                                                .Id("newInterbranchTransfer")
                                                                .Url(Url.Action("Create", "WarehouseDocuments", new { type = WarehouseDocumentType.InterbranchTransfer }));
                                                        }
                                                    });

                if(User.HasPermission(PermissionCode.PossibilityToAddWarehouseProduct))
                {
                    cfg.AddSeparator();
                        cfg.Add().Type(CommandType.Button)
                            .Text(Localizer["New product"].Value)
                            .Click("function(e){ _pageWarehouseProduct.create(); }")
                            .Primary(false);
                }
                if(User.HasPermission(PermissionCode.PossibilityToAddWarehouse))
                {
                    cfg.AddSeparator();
                        cfg.Add().Type(CommandType.Button)
                            .Text(Localizer["New warehouse"].Value)
                            .Click("function(e){ _pageWarehouse.create(); }")
                            .Primary(false);
                }
                if(User.HasPermission(PermissionCode.AccessToPreviewWarehouseInventoryList))
                {
                    cfg.AddSeparator();
                        cfg.Add().Type(CommandType.Button)
                            .Text(Localizer["New location"].Value)
                            .Click("function(e){ _pageWarehouseInventoryLocation.create(); }")
                            .Primary(false);
                }
                if(User.HasPermission(PermissionCode.PossibilityToAddWarehouseSupplier))
                {
                    cfg.AddSeparator();
                        cfg.Add().Type(CommandType.Button)
                            .Text(Localizer["New supplier"].Value)
                            .Click("function(e){ _organizationsPage.createNewSupplier(); }")
                            .Primary(false);
                }
            });
            WriteLiteral("\r\n<h1 class=\"sr-only\">");
            Write(SharedLocalizer["Warehouses"].Value);
            WriteLiteral("</h1>\r\n\r\n");
            Write(Html.Kendo().TabStrip()
                .Name("TabStripWarehouseMain")
                .HtmlAttributes(new { @class = "ox-tabs" })
                .Items(items =>
                {
                    if(User.HasPermission(PermissionCode.AccessToPreviewWarehouseInventoryList))
                    {
                        items.Add().Text(Localizer["Inventory"].Value).Selected(true)
                                        .SpriteCssClasses("fa-duotone fa-cubes mr-2 icon-16 min-w-20")
                             .Content(item => new global::Microsoft.AspNetCore.Mvc.Razor.HelperResult(async (__razor_template_writer) =>
            {
                PushWriter(__razor_template_writer);
                WriteLiteral("<div>\r\n                <h2 class=\"sr-only\">");
                Write(Localizer["Inventory"].Value);
                WriteLiteral("</h2>\r\n    ");
                __tagHelperExecutionContext = __tagHelperScopeManager.Begin("partial", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.SelfClosing, "10d440d76ad5f4241424968f04769b5f6606c314df1785fa738c9247aa96114011718", async() => {
                }
                );
                __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.PartialTagHelper>();
                __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper);
#nullable restore
#line 103 "/Views/Warehouses/Index.cshtml"
__Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Name = (string)__tagHelperAttribute_0.Value;

#line default
#line hidden
#nullable disable
                __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_0);
#nullable restore
#line 103 "/Views/Warehouses/Index.cshtml"
                                                                                                                                    __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Model = new ViewDefinitionToolbarVM(Model.InventoryListGrid, UIViewType.Grid) { SelectedViewDefinitionParameterName = "inventoryViewDefinitionId" };

#line default
#line hidden
#nullable disable
                __tagHelperExecutionContext.AddTagHelperAttribute("model", __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Model, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.SingleQuotes);
                await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
                if (!__tagHelperExecutionContext.Output.IsContentModified)
                {
                    await __tagHelperExecutionContext.SetOutputContentAsync();
                }
                Write(__tagHelperExecutionContext.Output);
                __tagHelperExecutionContext = __tagHelperScopeManager.End();
                WriteLiteral("\r\n                  ");
                __tagHelperExecutionContext = __tagHelperScopeManager.Begin("vc:horizon-grid", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "10d440d76ad5f4241424968f04769b5f6606c314df1785fa738c9247aa96114013903", async() => {
                }
                );
                __HorizonGridViewComponentTagHelper = CreateTagHelper<__Generated__HorizonGridViewComponentTagHelper>();
                __tagHelperExecutionContext.Add(__HorizonGridViewComponentTagHelper);
#nullable restore
#line 106 "/Views/Warehouses/Index.cshtml"
__HorizonGridViewComponentTagHelper.report = Model.InventoryListGrid;

#line default
#line hidden
#nullable disable
                __tagHelperExecutionContext.AddTagHelperAttribute("report", __HorizonGridViewComponentTagHelper.report, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
                await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
                if (!__tagHelperExecutionContext.Output.IsContentModified)
                {
                    await __tagHelperExecutionContext.SetOutputContentAsync();
                }
                Write(__tagHelperExecutionContext.Output);
                __tagHelperExecutionContext = __tagHelperScopeManager.End();
                WriteLiteral("\r\n                </div>");
                PopWriter();
            }
            ));
                    }
                    if(User.HasPermission(PermissionCode.AccessToPreviewWarehouseDocumentList))
                    {
                        items.Add().Text(Localizer["Documents"].Value)
                                .SpriteCssClasses("fa-duotone fa-file mr-2 icon-16 min-w-20")
                            .Content(item => new global::Microsoft.AspNetCore.Mvc.Razor.HelperResult(async (__razor_template_writer) =>
            {
                PushWriter(__razor_template_writer);
                WriteLiteral("<div>\r\n                    <h2 class=\"sr-only\">");
                Write(Localizer["Documents"].Value);
                WriteLiteral("</h2>\r\n                    ");
                __tagHelperExecutionContext = __tagHelperScopeManager.Begin("partial", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.SelfClosing, "10d440d76ad5f4241424968f04769b5f6606c314df1785fa738c9247aa96114016437", async() => {
                }
                );
                __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.PartialTagHelper>();
                __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper);
#nullable restore
#line 114 "/Views/Warehouses/Index.cshtml"
__Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Name = (string)__tagHelperAttribute_0.Value;

#line default
#line hidden
#nullable disable
                __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_0);
#nullable restore
#line 114 "/Views/Warehouses/Index.cshtml"
                                                                                                                                    __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Model = new ViewDefinitionToolbarVM(Model.DocumentListGrid, UIViewType.Grid) { SelectedViewDefinitionParameterName = "documentsViewDefinitionId" };

#line default
#line hidden
#nullable disable
                __tagHelperExecutionContext.AddTagHelperAttribute("model", __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Model, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.SingleQuotes);
                await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
                if (!__tagHelperExecutionContext.Output.IsContentModified)
                {
                    await __tagHelperExecutionContext.SetOutputContentAsync();
                }
                Write(__tagHelperExecutionContext.Output);
                __tagHelperExecutionContext = __tagHelperScopeManager.End();
                WriteLiteral("\r\n                    ");
                __tagHelperExecutionContext = __tagHelperScopeManager.Begin("vc:horizon-grid", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "10d440d76ad5f4241424968f04769b5f6606c314df1785fa738c9247aa96114018629", async() => {
                }
                );
                __HorizonGridViewComponentTagHelper = CreateTagHelper<__Generated__HorizonGridViewComponentTagHelper>();
                __tagHelperExecutionContext.Add(__HorizonGridViewComponentTagHelper);
#nullable restore
#line 117 "/Views/Warehouses/Index.cshtml"
__HorizonGridViewComponentTagHelper.report = Model.DocumentListGrid;

#line default
#line hidden
#nullable disable
                __tagHelperExecutionContext.AddTagHelperAttribute("report", __HorizonGridViewComponentTagHelper.report, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
                await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
                if (!__tagHelperExecutionContext.Output.IsContentModified)
                {
                    await __tagHelperExecutionContext.SetOutputContentAsync();
                }
                Write(__tagHelperExecutionContext.Output);
                __tagHelperExecutionContext = __tagHelperScopeManager.End();
                WriteLiteral("\r\n                </div>");
                PopWriter();
            }
            ));
                    }
                    if(User.HasPermission(PermissionCode.AccessToPreviewWarehouseProductList))
                    {
                        items.Add().Text(Localizer["Products"].Value)
                                .SpriteCssClasses("fa-duotone fa-box-open mr-2 icon-16 min-w-20")
                            .Content(item => new global::Microsoft.AspNetCore.Mvc.Razor.HelperResult(async (__razor_template_writer) =>
            {
                PushWriter(__razor_template_writer);
                WriteLiteral("<div>\r\n                <h2 class=\"sr-only\">");
                Write(Localizer["Products"].Value);
                WriteLiteral("</h2>\r\n                ");
                __tagHelperExecutionContext = __tagHelperScopeManager.Begin("partial", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.SelfClosing, "10d440d76ad5f4241424968f04769b5f6606c314df1785fa738c9247aa96114021178", async() => {
                }
                );
                __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.PartialTagHelper>();
                __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper);
#nullable restore
#line 125 "/Views/Warehouses/Index.cshtml"
__Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Name = (string)__tagHelperAttribute_0.Value;

#line default
#line hidden
#nullable disable
                __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_0);
#nullable restore
#line 125 "/Views/Warehouses/Index.cshtml"
                                                                                                                                    __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Model = new ViewDefinitionToolbarVM(Model.ProductListGrid, UIViewType.Grid) { SelectedViewDefinitionParameterName = "productsViewDefinitionId" };

#line default
#line hidden
#nullable disable
                __tagHelperExecutionContext.AddTagHelperAttribute("model", __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Model, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.SingleQuotes);
                await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
                if (!__tagHelperExecutionContext.Output.IsContentModified)
                {
                    await __tagHelperExecutionContext.SetOutputContentAsync();
                }
                Write(__tagHelperExecutionContext.Output);
                __tagHelperExecutionContext = __tagHelperScopeManager.End();
                WriteLiteral("\r\n                ");
                __tagHelperExecutionContext = __tagHelperScopeManager.Begin("vc:horizon-grid", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "10d440d76ad5f4241424968f04769b5f6606c314df1785fa738c9247aa96114023364", async() => {
                }
                );
                __HorizonGridViewComponentTagHelper = CreateTagHelper<__Generated__HorizonGridViewComponentTagHelper>();
                __tagHelperExecutionContext.Add(__HorizonGridViewComponentTagHelper);
#nullable restore
#line 128 "/Views/Warehouses/Index.cshtml"
__HorizonGridViewComponentTagHelper.report = Model.ProductListGrid;

#line default
#line hidden
#nullable disable
                __tagHelperExecutionContext.AddTagHelperAttribute("report", __HorizonGridViewComponentTagHelper.report, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
                await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
                if (!__tagHelperExecutionContext.Output.IsContentModified)
                {
                    await __tagHelperExecutionContext.SetOutputContentAsync();
                }
                Write(__tagHelperExecutionContext.Output);
                __tagHelperExecutionContext = __tagHelperScopeManager.End();
                WriteLiteral("\r\n                \r\n            </div>");
                PopWriter();
            }
            ));
                    }
                    if(User.HasPermission(PermissionCode.AccessToPreviewWarehouseList))
                    {
                        items.Add().Text(Localizer["Warehouses"].Value)
                                .SpriteCssClasses("far fa-light fa-warehouse mr-2 icon-16 min-w-20")
                            .Content(item => new global::Microsoft.AspNetCore.Mvc.Razor.HelperResult(async (__razor_template_writer) =>
            {
                PushWriter(__razor_template_writer);
                WriteLiteral("<div>\r\n                <h2 class=\"sr-only\">");
                Write(Localizer["Warehouses"].Value);
                WriteLiteral("</h2>\r\n                ");
                __tagHelperExecutionContext = __tagHelperScopeManager.Begin("vc:horizon-grid", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "10d440d76ad5f4241424968f04769b5f6606c314df1785fa738c9247aa96114025911", async() => {
                }
                );
                __HorizonGridViewComponentTagHelper = CreateTagHelper<__Generated__HorizonGridViewComponentTagHelper>();
                __tagHelperExecutionContext.Add(__HorizonGridViewComponentTagHelper);
#nullable restore
#line 134 "/Views/Warehouses/Index.cshtml"
__HorizonGridViewComponentTagHelper.report = Model.WarehouseListGrid;

#line default
#line hidden
#nullable disable
                __tagHelperExecutionContext.AddTagHelperAttribute("report", __HorizonGridViewComponentTagHelper.report, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
                await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
                if (!__tagHelperExecutionContext.Output.IsContentModified)
                {
                    await __tagHelperExecutionContext.SetOutputContentAsync();
                }
                Write(__tagHelperExecutionContext.Output);
                __tagHelperExecutionContext = __tagHelperScopeManager.End();
                WriteLiteral("\r\n            </div>");
                PopWriter();
            }
            ));
                    }
                    if(User.HasPermission(PermissionCode.AccessToPreviewWarehouseList))
                    {
                        items.Add().Text(Localizer["Inventory locations"].Value)
                                .SpriteCssClasses("fa-duotone fa-location-dot mr-2 icon-16 min-w-20")
                            .Content(item => new global::Microsoft.AspNetCore.Mvc.Razor.HelperResult(async (__razor_template_writer) =>
            {
                PushWriter(__razor_template_writer);
                WriteLiteral("<div>\r\n                <h2 class=\"sr-only\">");
                Write(Localizer["Inventory locations"].Value);
                WriteLiteral("</h2>\r\n                ");
                __tagHelperExecutionContext = __tagHelperScopeManager.Begin("vc:horizon-grid", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "10d440d76ad5f4241424968f04769b5f6606c314df1785fa738c9247aa96114028459", async() => {
                }
                );
                __HorizonGridViewComponentTagHelper = CreateTagHelper<__Generated__HorizonGridViewComponentTagHelper>();
                __tagHelperExecutionContext.Add(__HorizonGridViewComponentTagHelper);
#nullable restore
#line 140 "/Views/Warehouses/Index.cshtml"
__HorizonGridViewComponentTagHelper.report = Model.InventoryLocationListGrid;

#line default
#line hidden
#nullable disable
                __tagHelperExecutionContext.AddTagHelperAttribute("report", __HorizonGridViewComponentTagHelper.report, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
                await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
                if (!__tagHelperExecutionContext.Output.IsContentModified)
                {
                    await __tagHelperExecutionContext.SetOutputContentAsync();
                }
                Write(__tagHelperExecutionContext.Output);
                __tagHelperExecutionContext = __tagHelperScopeManager.End();
                WriteLiteral("\r\n           \r\n            </div>");
                PopWriter();
            }
            ));
                    }
                })
                .Events(e =>
                {
                    e.Select("onTabSelect_WarehouseMain")
                        .Activate("TabStrip.onTabActive");
                })
                .Deferred(true));
            WriteLiteral("\r\n\r\n<div id=\"warehouseInventoryDialog\"></div>\r\n<div id=\"ProductDocumentsDialog\"></div>\r\n\r\n<script>\r\n    var warehouseMain = null;\r\n\r\n    var selectTab = function (position) {\r\n        if ($(\"#TabStripWarehouseMain\").length) {\r\n            $(\"#TabStripWarehouseMain\").data(\"kendoTabStrip\").select(position);\r\n        }\r\n    };\r\n\r\n    var _pageWarehouse = new WarehousePage(\"WarehouseListGrid\", {\r\n        onCreateClose: function () {\r\n            selectTab(3);\r\n            var grid = new HorizonGrid('WarehouseListGrid');\r\n            grid.reload();\r\n        }\r\n    });\r\n    var _pageWarehouseInventory = new WarehouseInventoryPage(\"WarehouseInventoryListGrid\", {\r\n        mode: \"grid\",\r\n        detailsSelector: \"warehouseInventoryDialog\"\r\n    });\r\n    var _pageWarehouseProduct = new ProductPage(\"WarehouseProductListGrid\", {\r\n        mode: \"grid\",\r\n         onCreateClose: function () {\r\n             selectTab(2);\r\n            _pageWarehouseProduct.reload();\r\n        }\r\n    });\r\n    var _pageWarehouseDocument = new War");
            WriteLiteral("ehouseDocumentPage(\"WarehouseDocumentListGrid\", {\r\n        onCreateClose: function () {\r\n            selectTab(1);\r\n            var grid = new HorizonGrid(\"WarehouseDocumentListGrid\");\r\n            grid.reload();\r\n        },\r\n        onEditClose: function () {\r\n            var grid = new HorizonGrid(\"WarehouseDocumentListGrid\");\r\n            grid.reload();\r\n        }\r\n    });\r\n    var _pageWarehouseInventoryLocation = new WarehouseInventoryLocationPage(\"WarehouseInventoryLocationListGrid\", {\r\n        onCreateClose: function () {\r\n            selectTab(4);\r\n            var grid = new HorizonGrid('WarehouseInventoryLocationListGrid');\r\n            grid.reload();\r\n        }\r\n    });\r\n\r\n    var _organizationsPage = new OrganizationsIndexPage();\r\n\r\n    $(function () {\r\n        TabStrip.initAll();\r\n        // selectTab(0);\r\n\r\n        _pageWarehouseDocument.addNewDocumentBtn(\"#newGoodsReceivedNote\");\r\n        _pageWarehouseDocument.addNewDocumentBtn(\"#newInternalGoodsReceivedNote\");\r\n        _pageWarehouseDocument.a");
            WriteLiteral("ddNewDocumentBtn(\"#newInternalGoodsIssuedNote\");\r\n        _pageWarehouseDocument.addNewDocumentBtn(\"#newInterbranchTransfer\");\r\n        //_pageWarehouseDocument.addNewDocumentBtn(\"#newStocktaking\");\r\n    });\r\n\r\n    $(document).ready(function () {\r\n        var gridInventoryList = new HorizonGrid('WarehouseInventoryListGrid');\r\n        gridInventoryList.onRead((id, item) => {\r\n            _pageWarehouseInventory.details(id, item.ProductName);\r\n        });\r\n\r\n        var gridDocumentList = new HorizonGrid('WarehouseDocumentListGrid');\r\n        gridDocumentList.onRead((id) => {\r\n            _pageWarehouseDocument.generateDocument(id);\r\n        });\r\n        gridDocumentList.onUpdate((id, item) => {\r\n            _pageWarehouseDocument.edit(id, item.Number);\r\n        });\r\n        gridDocumentList.onDelete((id, item) => {\r\n            _pageWarehouseDocument.remove(id, item.Number);\r\n        });\r\n\r\n        var gridProductList = new HorizonGrid('WarehouseProductListGrid');\r\n        gridProductList.onUpdate((id, item) =");
            WriteLiteral("> {\r\n            _pageWarehouseProduct.edit(id, item.NameTranslated);\r\n        });\r\n        gridProductList.onDelete((id, item) => {\r\n            _pageWarehouseProduct.remove(id, item.NameTranslated);\r\n        });\r\n        gridProductList.onAction((action, id, item) => {\r\n            if (action == 'Documents') {\r\n                _pageWarehouseProduct.showDocuments(id, item.NameTranslated);\r\n            }\r\n        });\r\n\r\n        var gridProductList = new HorizonGrid('WarehouseListGrid');\r\n        gridProductList.onUpdate((id, item) => {\r\n            _pageWarehouse.edit(id, item.NameTranslated);\r\n        });\r\n        gridProductList.onDelete((id, item) => {\r\n            _pageWarehouse.remove(id, item.NameTranslated);\r\n        });\r\n        gridProductList.onAction((action, id, item) => {\r\n            if (action == 'AssetsInWarehouse') {\r\n                new WarehouseInventoryDetailsPage().detailsForWarehouse(id, item.NameTranslated);\r\n            }\r\n        });\r\n\r\n        var gridInventoryLocationList = new Hori");
            WriteLiteral("zonGrid('WarehouseInventoryLocationListGrid');\r\n        gridInventoryLocationList.onUpdate((id, item) => {\r\n            _pageWarehouseInventoryLocation.edit(id, item.Name);\r\n        });\r\n        gridInventoryLocationList.onDelete((id, item) => {\r\n            _pageWarehouseInventoryLocation.remove(id, item.Name);\r\n        });\r\n        gridInventoryLocationList.onAction((action, id, item) => {\r\n            if (action == 'AssetsInLocation') {\r\n                new WarehouseInventoryDetailsPage().detailsForLocation(id, item.Name);\r\n            }\r\n        });\r\n\r\n        $(\"#WarehouseInventoryListGrid\").on(\"click\", \".btn-details\", function (event) {\r\n            event.preventDefault();\r\n\r\n            var id = $(this).data(\"id\");\r\n            var name = $(this).data(\"name\");\r\n\r\n            _pageWarehouseInventory.details(id, name);\r\n        })\r\n\r\n        $(\"#WarehouseDocumentListGrid\").on(\"click\", \".btn-details\", function (event) {\r\n            event.preventDefault();\r\n\r\n            var id = $(this).data(\"id\");\r\n\r\n  ");
            WriteLiteral("          _pageWarehouseDocument.generateDocument(id);\r\n        })\r\n\r\n        $(\"#WarehouseProductListGrid\").on(\"click\", \".btn-edit\", function (event) {\r\n            event.preventDefault();\r\n\r\n            var id = $(this).data(\"id\");\r\n            var name = $(this).data(\"name\");\r\n\r\n            _pageWarehouseProduct.edit(id, name);\r\n        })\r\n\r\n        $(\"#WarehouseListGrid\").on(\"click\", \".btn-edit\", function (event) {\r\n            event.preventDefault();\r\n\r\n            var id = $(this).data(\"id\");\r\n            var name = $(this).data(\"name\");\r\n\r\n            _pageWarehouse.edit(id, name);\r\n        })\r\n\r\n        $(\"#WarehouseInventoryLocationListGrid\").on(\"click\", \".btn-edit\", function (event) {\r\n            event.preventDefault();\r\n\r\n            var id = $(this).data(\"id\");\r\n            var name = $(this).data(\"name\");\r\n\r\n            _pageWarehouseInventoryLocation.edit(id, name);\r\n        })\r\n    });\r\n\r\n    function onTabSelect_WarehouseMain(e) {\r\n        //var x = e.item;\r\n        //var selectedIndex = $(e");
            WriteLiteral(".item).index();\r\n\r\n        //if (selectedIndex == 0) {\r\n        //    new Grid('WarehouseInventoryListGrid').reload();\r\n        //} else if (selectedIndex == 1) {\r\n        //    new Grid('WarehouseDocumentListGrid').reload();\r\n        //} else if(selectedIndex == 2) {\r\n        //    new Grid('WarehouseProductListGrid').reload();\r\n        //} else if(selectedIndex == 3) {\r\n        //    new Grid('WarehouseListGrid').reload();\r\n        //} else if(selectedIndex == 4) {\r\n        //    new Grid('WarehouseInventoryLocationListGrid').reload();\r\n        //}\r\n    }\r\n\r\n    function confirmSelectedDocuments() {\r\n        _pageWarehouseDocument.confirmSelectedDocuments();\r\n    }\r\n\r\n    function cancelSelectedDocuments() {\r\n        _pageWarehouseDocument.cancelSelectedDocuments();\r\n    }\r\n</script>");
        }
        #pragma warning restore 1998
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Pelbefen.Web.Console.Helpers.ToolBarBuilder ToolBarBuilder { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Localization.IHtmlLocalizer<Pelbefen.Web.Console.Models.SharedResource> SharedLocalizer { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Localization.IViewLocalizer Localizer { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public PageNavigationService PageNavigation { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<WarehousesIndexVM> Html { get; private set; }
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("name", "~/Views/UIViewDefinitions/MiniToolbar.cshtml", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        [global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlTargetElementAttribute("vc:horizon-grid")]
        public class __Generated__HorizonGridViewComponentTagHelper : global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelper
        {
            private readonly global::Microsoft.AspNetCore.Mvc.IViewComponentHelper __helper;

            public __Generated__HorizonGridViewComponentTagHelper(
                global::Microsoft.AspNetCore.Mvc.IViewComponentHelper helper)
            {
                __helper = helper;
            }

            [global::Microsoft.AspNetCore.Mvc.ViewFeatures.ViewContextAttribute]
            [global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeNotBoundAttribute]
            public global::Microsoft.AspNetCore.Mvc.Rendering.ViewContext ViewContext { get; set; }
            public IGridReport report { get; set; }

            public async override global::System.Threading.Tasks.Task ProcessAsync(global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperContext __context, global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperOutput __output)
            {
                (__helper as global::Microsoft.AspNetCore.Mvc.ViewFeatures.IViewContextAware)?.Contextualize(ViewContext);
                var __helperResult = (await __helper.InvokeAsync("HorizonGrid", ProcessInvokeAsyncArgs(__context)));
                global::Microsoft.AspNetCore.Html.IHtmlContent __content = __helperResult;
                __output.TagName = null;
                __output.Content.SetHtmlContent(__content);
            }

            private global::System.Collections.Generic.Dictionary<string, object> ProcessInvokeAsyncArgs(global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperContext __context)
            {
                var __invokeArgs = new global::System.Collections.Generic.Dictionary<string, object>();
                if (__context.AllAttributes.ContainsName("report"))
                {
                    __invokeArgs["report"] = report;
                }
                return __invokeArgs;
            }
        }
    }
}
#pragma warning restore 1591
