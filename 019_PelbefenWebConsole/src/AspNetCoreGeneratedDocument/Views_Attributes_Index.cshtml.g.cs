#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    #line hidden
    using global::Microsoft.AspNetCore.Mvc;
    #nullable restore
#nullable restore
#nullable disable
    #nullable restore
    using System;

    #line default
    #line hidden
    #nullable disable
    #nullable restore

    #line default
    #line hidden
    #nullable disable
    #nullable restore
    using System.Threading.Tasks;

    #line default
    #line hidden
    #nullable disable
    #nullable restore
    using Microsoft.AspNetCore.Mvc.Rendering;

    #line default
    #line hidden
    #nullable disable
    #nullable restore
    using Kendo.Mvc.UI;

    #line default
    #line hidden
    #nullable disable
    #nullable restore

    #line default
    #line hidden
    #nullable disable
    #nullable restore
    using Pelbefen.Web.Console;

    #line default
    #line hidden
    #nullable disable
    #nullable restore
    using Pelbefen.Web.Console.Models;

    #line default
    #line hidden
    #nullable disable
    #nullable restore
    using Pelbefen.Web.Console.Helpers;

    #line default
    #line hidden
    #nullable disable
    #nullable restore

    #line default
    #line hidden
    #nullable disable
    #nullable restore

    #line default
    #line hidden
    #nullable disable
    #nullable restore
    using Pelbefen.Web.Console.Controllers;

    #line default
    #line hidden
    #nullable disable
    #nullable restore

    #line default
    #line hidden
    #nullable disable
    #nullable restore
    using Pelbefen.Shared;

    #line default
    #line hidden
    #nullable disable
    #nullable restore

    #line default
    #line hidden
    #nullable disable
    #nullable restore

    #line default
    #line hidden
    #nullable disable
    #nullable restore

    #line default
    #line hidden
    #nullable disable
    #nullable restore
    using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;

    #line default
    #line hidden
    #nullable disable
    #nullable restore
    using Pelbefen.Web.Console.Services;

    #line default
    #line hidden
    #nullable disable
    #nullable restore
    using Pelbefen.Web.Console.Services.Navigation;

    #line default
    #line hidden
    #nullable disable
    #nullable restore

    #line default
    #line hidden
    #nullable disable
    #nullable restore

    #line default
    #line hidden
    #nullable disable
    #nullable restore
    using Microsoft.AspNetCore.Mvc.Localization;

    #line default
    #line hidden
    #nullable disable
    #nullable restore

    #line default
    #line hidden
    #nullable disable
    #nullable restore

    #line default
    #line hidden
    #nullable disable
    #nullable restore

    #line default
    #line hidden
    #nullable disable
    #nullable restore

    #line default
    #line hidden
    #nullable disable
    #nullable restore

    #line default
    #line hidden
    #nullable disable
    #nullable restore

    #line default
    #line hidden
    #nullable disable
    #nullable restore

    #line default
    #line hidden
    #nullable disable
    #nullable restore

    #line default
    #line hidden
    #nullable disable
    #nullable restore

    #line default
    #line hidden
    #nullable disable
    #nullable restore
    using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

    #line default
    #line hidden
    #nullable disable

    #nullable restore
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"cf60432b0a5908eeba300372204ac5c70cd0e5ab01a98bf9fbaca9e5b9cb3b55", @"/Views/Attributes/Index.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"db91dd00e5d24ce96e9e59023fc534032f8b40a089f1a76530c5780f49b5e553", @"/Views/_ViewImports.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Attributes/Index.cshtml")]
    #nullable restore
    internal sealed class Views_Attributes_Index : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<Pelbefen.Web.Console.Models.CMDB.AttributeDefinition.AttributeListVM>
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
        private Views_Attributes_Index.__Generated__HorizonGridViewComponentTagHelper __HorizonGridViewComponentTagHelper;
        #pragma warning disable 1998
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            WriteLiteral("\r\n<h1 class=\"sr-only\">");
            Write(SharedLocalizer["Attributes"].Value);
            WriteLiteral("</h1>\r\n\r\n");
#nullable restore
ViewData["BreadcrumbItems"] = await PageNavigation.GetBreadcrumbsAsync("settings.attributes", false);

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n");
#nullable restore
Write(Html.Kendo().TabStrip()
    .HtmlAttributes(new { @class = "ox-tabs" })
    .Name("tabStripForm")
        .Animation(animation => animation.Open(effect => effect.Fade(Kendo.Mvc.UI.FadeDirection.In)))
           .Items(tabStrip =>
           {
               tabStrip.Add().Text(Localizer["Cost centers"].Value).SpriteCssClasses("far fa-dollar-sign mr-2 icon-16").HtmlAttributes(new { @style = "width:20%;" }).Selected(true).Content(item => new global::Microsoft.AspNetCore.Mvc.Razor.HelperResult(async __razor_template_writer =>
               {
                   PushWriter(__razor_template_writer);
                   WriteLiteral("<div>\r\n                <h2 class=\"sr-only\">");
                   Write(Localizer["Cost centers"].Value);
                   WriteLiteral("</h2>\r\n                    ");
                   Write(Html.Kendo().Button().SpriteCssClass("far " + PelbefenIcon.Common.Add + " icon-16").ThemeColor(ThemeColor.Primary).Name("buttonAddCostCenterAttribute").HtmlAttributes(new { @class = "k-primary mt-1 mb-1" }));
                   WriteLiteral("\r\n                    <div class=\"text-left\">\r\n                        ");
                   __tagHelperExecutionContext = __tagHelperScopeManager.Begin("vc:horizon-grid", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "cf60432b0a5908eeba300372204ac5c70cd0e5ab01a98bf9fbaca9e5b9cb3b557686", async () =>
                   {
                   });
                   __HorizonGridViewComponentTagHelper = CreateTagHelper<Views_Attributes_Index.__Generated__HorizonGridViewComponentTagHelper>();
                   __tagHelperExecutionContext.Add(__HorizonGridViewComponentTagHelper);
                   __HorizonGridViewComponentTagHelper.report = Model.CostCenterAttributeDefinitionGrid;
                   __tagHelperExecutionContext.AddTagHelperAttribute("report", __HorizonGridViewComponentTagHelper.report, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
                   await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
                   if (!__tagHelperExecutionContext.Output.IsContentModified)
                   {
                       await __tagHelperExecutionContext.SetOutputContentAsync();
                   }
                   Write(__tagHelperExecutionContext.Output);
                   __tagHelperExecutionContext = __tagHelperScopeManager.End();
                   WriteLiteral("\r\n                    </div>\r\n                </div>");
                   PopWriter();
               }));
               tabStrip.Add().Text(Localizer["Organizations"].Value).SpriteCssClasses("far " + PelbefenIcon.UserManagement.Organization + " mr-2 icon-16 min-w-20").HtmlAttributes(new { @style = "width:20%" }).Content(item => new global::Microsoft.AspNetCore.Mvc.Razor.HelperResult(async __razor_template_writer =>
               {
                   PushWriter(__razor_template_writer);
                   WriteLiteral("<div>\r\n            <h2 class=\"sr-only\">");
                   Write(Localizer["Organizations"].Value);
                   WriteLiteral("</h2>\r\n            <div class=\"text-left\">\r\n                ");
                   Write(Html.Kendo().Button().SpriteCssClass("far " + PelbefenIcon.Common.Add + " icon-16").ThemeColor(ThemeColor.Primary).Name("buttonAddOrganizationAttribute").HtmlAttributes(new { @class = "k-primary mt-1 mb-1" }));
                   WriteLiteral("\r\n                ");
                   __tagHelperExecutionContext = __tagHelperScopeManager.Begin("vc:horizon-grid", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "cf60432b0a5908eeba300372204ac5c70cd0e5ab01a98bf9fbaca9e5b9cb3b5510761", async () =>
                   {
                   });
                   __HorizonGridViewComponentTagHelper = CreateTagHelper<Views_Attributes_Index.__Generated__HorizonGridViewComponentTagHelper>();
                   __tagHelperExecutionContext.Add(__HorizonGridViewComponentTagHelper);
                   __HorizonGridViewComponentTagHelper.report = Model.OrganizationAttributeDefinitionGrid;
                   __tagHelperExecutionContext.AddTagHelperAttribute("report", __HorizonGridViewComponentTagHelper.report, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
                   await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
                   if (!__tagHelperExecutionContext.Output.IsContentModified)
                   {
                       await __tagHelperExecutionContext.SetOutputContentAsync();
                   }
                   Write(__tagHelperExecutionContext.Output);
                   __tagHelperExecutionContext = __tagHelperScopeManager.End();
                   WriteLiteral("\r\n            </div>\r\n        </div>");
                   PopWriter();
               }));
               tabStrip.Add().Text(Localizer["Contacts"].Value).SpriteCssClasses("far " + PelbefenIcon.UserManagement.Contact + " mr-2 icon-16 min-w-20").HtmlAttributes(new { @style = "width:20%" }).Content(item => new global::Microsoft.AspNetCore.Mvc.Razor.HelperResult(async __razor_template_writer =>
               {
                   PushWriter(__razor_template_writer);
                   WriteLiteral("<div>\r\n            <h2 class=\"sr-only\">");
                   Write(Localizer["Contacts"].Value);
                   WriteLiteral("</h2>\r\n            <div class=\"text-left\">\r\n                ");
                   Write(Html.Kendo().Button().SpriteCssClass("far " + PelbefenIcon.Common.Add + " icon-16").ThemeColor(ThemeColor.Primary).Name("buttonAddContactAttribute").HtmlAttributes(new { @class = "k-primary mt-1 mb-1" }));
                   WriteLiteral("\r\n                ");
                   __tagHelperExecutionContext = __tagHelperScopeManager.Begin("vc:horizon-grid", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "cf60432b0a5908eeba300372204ac5c70cd0e5ab01a98bf9fbaca9e5b9cb3b5513801", async () =>
                   {
                   });
                   __HorizonGridViewComponentTagHelper = CreateTagHelper<Views_Attributes_Index.__Generated__HorizonGridViewComponentTagHelper>();
                   __tagHelperExecutionContext.Add(__HorizonGridViewComponentTagHelper);
                   __HorizonGridViewComponentTagHelper.report = Model.ContactAttributeDefinitionGrid;
                   __tagHelperExecutionContext.AddTagHelperAttribute("report", __HorizonGridViewComponentTagHelper.report, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
                   await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
                   if (!__tagHelperExecutionContext.Output.IsContentModified)
                   {
                       await __tagHelperExecutionContext.SetOutputContentAsync();
                   }
                   Write(__tagHelperExecutionContext.Output);
                   __tagHelperExecutionContext = __tagHelperScopeManager.End();
                   WriteLiteral("\r\n            </div>\r\n        </div>\r\n");
                   PopWriter();
               }));
               tabStrip.Add().Text(Localizer["Persons"].Value).SpriteCssClasses("far " + PelbefenIcon.UserManagement.Users + " mr-2 icon-16 min-w-20").HtmlAttributes(new { @style = "width:20%" }).Content(item => new global::Microsoft.AspNetCore.Mvc.Razor.HelperResult(async __razor_template_writer =>
               {
                   PushWriter(__razor_template_writer);
                   WriteLiteral("<div>\r\n              <h2 class=\"sr-only\">");
                   Write(Localizer["Persons"].Value);
                   WriteLiteral("</h2>\r\n            <div class=\"text-left\">\r\n                ");
                   Write(Html.Kendo().Button().SpriteCssClass("far " + PelbefenIcon.Common.Add + " icon-16").ThemeColor(ThemeColor.Primary).Name("buttonAddPersonAttribute").HtmlAttributes(new { @class = "k-primary mt-1 mb-1" }));
                   WriteLiteral("\r\n                ");
                   __tagHelperExecutionContext = __tagHelperScopeManager.Begin("vc:horizon-grid", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "cf60432b0a5908eeba300372204ac5c70cd0e5ab01a98bf9fbaca9e5b9cb3b5516855", async () =>
                   {
                   });
                   __HorizonGridViewComponentTagHelper = CreateTagHelper<Views_Attributes_Index.__Generated__HorizonGridViewComponentTagHelper>();
                   __tagHelperExecutionContext.Add(__HorizonGridViewComponentTagHelper);
                   __HorizonGridViewComponentTagHelper.report = Model.PersonAttributeDefinitionGrid;
                   __tagHelperExecutionContext.AddTagHelperAttribute("report", __HorizonGridViewComponentTagHelper.report, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
                   await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
                   if (!__tagHelperExecutionContext.Output.IsContentModified)
                   {
                       await __tagHelperExecutionContext.SetOutputContentAsync();
                   }
                   Write(__tagHelperExecutionContext.Output);
                   __tagHelperExecutionContext = __tagHelperScopeManager.End();
                   WriteLiteral("\r\n            </div>\r\n          </div>\r\n");
                   PopWriter();
               }));
               tabStrip.Add().Text(Localizer["Location structures"].Value).SpriteCssClasses("far " + PelbefenIcon.UserManagement.LocationStructure + " mr-2 icon-16 min-w-20").HtmlAttributes(new { @style = "width:20%" }).Content(item => new global::Microsoft.AspNetCore.Mvc.Razor.HelperResult(async __razor_template_writer =>
               {
                   PushWriter(__razor_template_writer);
                   WriteLiteral("<div>\r\n    <h2 class=\"sr-only\">");
                   Write(Localizer["Location structures"].Value);
                   WriteLiteral("</h2>\r\n            <div class=\"text-left\">\r\n                ");
                   Write(Html.Kendo().Button().SpriteCssClass("far " + PelbefenIcon.Common.Add + " icon-16").ThemeColor(ThemeColor.Primary).Name("buttonAddLocationStructureAttribute").HtmlAttributes(new { @class = "k-primary mt-1 mb-1" }));
                   WriteLiteral("\r\n                ");
                   __tagHelperExecutionContext = __tagHelperScopeManager.Begin("vc:horizon-grid", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "cf60432b0a5908eeba300372204ac5c70cd0e5ab01a98bf9fbaca9e5b9cb3b5519934", async () =>
                   {
                   });
                   __HorizonGridViewComponentTagHelper = CreateTagHelper<Views_Attributes_Index.__Generated__HorizonGridViewComponentTagHelper>();
                   __tagHelperExecutionContext.Add(__HorizonGridViewComponentTagHelper);
                   __HorizonGridViewComponentTagHelper.report = Model.LocationStructureAttributeDefinitionGrid;
                   __tagHelperExecutionContext.AddTagHelperAttribute("report", __HorizonGridViewComponentTagHelper.report, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
                   await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
                   if (!__tagHelperExecutionContext.Output.IsContentModified)
                   {
                       await __tagHelperExecutionContext.SetOutputContentAsync();
                   }
                   Write(__tagHelperExecutionContext.Output);
                   __tagHelperExecutionContext = __tagHelperScopeManager.End();
                   WriteLiteral("\r\n            </div>\r\n        </div>\r\n");
                   PopWriter();
               }));
           }));

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n\r\n<script>\r\n\r\n    var _page = new AttributesIndexPage();\r\n\r\n    $(document).ready(function () {\r\n        _page.onLoad();\r\n\r\n        var gridCostCenter = new HorizonGrid(\'GridCostCenterAttributes\');\r\n        gridCostCenter.onUpdate((id, item) => {\r\n            _page.editCostCenterAttribute(id, item.Name);\r\n        });\r\n        gridCostCenter.onDelete((id, item) => {\r\n            _page.removeCostCenterAttribute(id, item.Name);\r\n        });\r\n\r\n        var gridOrganization = new HorizonGrid(\'GridOrganizationAttributes\');\r\n        gridOrganization.onUpdate((id, item) => {\r\n            _page.editOrganizationAttribute(id, item.Name);\r\n        });\r\n        gridOrganization.onDelete((id, item) => {\r\n            _page.removeOrganizationAttribute(id, item.Name);\r\n        });\r\n\r\n        var gridContact = new HorizonGrid(\'GridContactAttributes\');\r\n        gridContact.onUpdate((id, item) => {\r\n            _page.editContactAttribute(id, item.Name);\r\n        });\r\n        gridContact.onDelete((id, item) => {\r\n            _p");
            WriteLiteral(@"age.removeContactAttribute(id, item.Name);
        });

        var gridPerson = new HorizonGrid('GridPersonAttributes');
        gridPerson.onUpdate((id, item) => {
            _page.editPersonAttribute(id, item.Name);
        });
        gridPerson.onDelete((id, item) => {
            _page.removePersonAttribute(id, item.Name);
        });

        var gridLS = new HorizonGrid('GridLocationStructureAttributes');
        gridLS.onUpdate((id, item) => {
            _page.editLocationStructureAttribute(id, item.Name);
        });
        gridLS.onDelete((id, item) => {
            _page.removeLocationStructureAttribute(id, item.Name);
        });
    });
</script>");
        }
        #pragma warning restore 1998
        #nullable disable
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Pelbefen.Web.Console.Helpers.ToolBarBuilder ToolBarBuilder { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Localization.IHtmlLocalizer<Pelbefen.Web.Console.Models.SharedResource> SharedLocalizer { get; private set; }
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
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<Pelbefen.Web.Console.Models.CMDB.AttributeDefinition.AttributeListVM> Html { get; private set; }
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        #nullable restore
        [global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlTargetElement("vc:horizon-grid")]
        public class __Generated__HorizonGridViewComponentTagHelper : global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelper
        {
            private readonly global::Microsoft.AspNetCore.Mvc.IViewComponentHelper __helper;
            public __Generated__HorizonGridViewComponentTagHelper(global::Microsoft.AspNetCore.Mvc.IViewComponentHelper helper)
            {
                this.__helper = helper;
            }
            [global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeNotBoundAttribute]
            [global::Microsoft.AspNetCore.Mvc.ViewFeatures.ViewContextAttribute]
            public global::Microsoft.AspNetCore.Mvc.Rendering.ViewContext ViewContext { get; set; }
            public global::Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.IGridReport report { get; set; }
            public async override global::System.Threading.Tasks.Task ProcessAsync(global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperContext __context, global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperOutput __output)
            {
                (__helper as global::Microsoft.AspNetCore.Mvc.ViewFeatures.IViewContextAware)?.Contextualize(ViewContext);
                global::Microsoft.AspNetCore.Html.IHtmlContent __primaryContent = await this.__helper.InvokeAsync("HorizonGrid", ProcessInvokeAsyncArgs(__context));
                __output.TagName = null;
                __output.Content.SetHtmlContent(__primaryContent);
            }
            private global::System.Collections.Generic.Dictionary<string, object> ProcessInvokeAsyncArgs(global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperContext __context)
            {
                global::System.Collections.Generic.Dictionary<string, object> __args = new global::System.Collections.Generic.Dictionary<string, object>();
                if (__context.AllAttributes.ContainsName("report"))
                    __args["report"] = report;
                return __args;
            }
        }
    }
}
#pragma warning restore 1591
