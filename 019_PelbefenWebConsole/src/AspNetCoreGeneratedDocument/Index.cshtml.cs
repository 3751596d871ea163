#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Threading.Tasks;
    using global::Microsoft.AspNetCore.Mvc;
    using global::Microsoft.AspNetCore.Mvc.Rendering;
    using global::Microsoft.AspNetCore.Mvc.ViewFeatures;
    using global::Kendo.Mvc.UI;
    using global::Pelbefen.Shared;
    using global::Pelbefen.Web.ApiClient;
    using global::Pelbefen.Web.Console.Helpers;
    using global::Pelbefen.Web.Console.Extensions.ControlsExtensions;
    using global::Pelbefen.Web.Console.Views.Shared.Components.TypeViewsPanel;
#nullable restore
#line (1,2)-(11,43) "/Views/_ViewImports.cshtml"
using global::System.Text;

#nullable disable
#nullable restore
#line (1,2)-(11,43) "/Views/_ViewImports.cshtml"
using global::System.Threading.Tasks;

#nullable disable
#nullable restore
#line (1,2)-(11,43) "/Views/_ViewImports.cshtml"
using global::Microsoft.AspNetCore.Mvc;

#nullable disable
#nullable restore
#line (1,2)-(11,43) "/Views/_ViewImports.cshtml"
using global::Microsoft.AspNetCore.Mvc.Rendering;

#nullable disable
#nullable restore
#line (1,2)-(11,43) "/Views/_ViewImports.cshtml"
using global::Microsoft.AspNetCore.Mvc.ViewFeatures;

#nullable disable

#nullable restore
#line (1,2)-(11,43) "/Views/_ViewImports.cshtml"
using global::Microsoft.AspNetCore.Mvc.Localization;

#nullable disable
#nullable restore
#line (1,2)-(11,43) "/Views/_ViewImports.cshtml"
using Pelbefen.Web.Console;

#nullable disable
#nullable restore
#line (1,2)-(11,43) "/Views/_ViewImports.cshtml"
using Pelbefen.Web.Console.Models;

#nullable disable
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"a810daa6f831a82840d6ac73edd06ff5e5154017dc5951295da94af0132a53ac", @"/Views/ConfigurationItems/Index.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"db91dd00e5d24ce96e9e59023fc534032f8b40a089f1a76530c5780f49b5e553", @"/Views/_ViewImports.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/ConfigurationItems/Index.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Views_ConfigurationItems_Index : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.IGridReport>
    {
        private Views_ConfigurationItems_Index.__Generated__TypeViewsPanelViewComponentTagHelper __TypeViewsPanelViewComponentTagHelper;
        private Views_ConfigurationItems_Index.__Generated__HorizonGridViewComponentTagHelper __HorizonGridViewComponentTagHelper;
        #line hidden
        #pragma warning disable 0169
        private string __tagHelperStringValueBuffer;
        #pragma warning restore 0169
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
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
        #pragma warning disable 1998
        public override async global::System.Threading.Tasks.Task ExecuteAsync()
        {
            ViewData["BreadcrumbItems"] = await PageNavigation.GetBreadcrumbsAsync("cmdb.configuration-items");
#nullable restore
#line (2,1)-(34,25) "/Views/ConfigurationItems/Index.cshtml"

    ToolBarBuilder.Configure(cfg =>
    {
        if (User.IsAgent() && User.HasPermission(Pelbefen.Shared.PermissionCode.PossibilityToAddNewCI))
        {
            cfg.AddCreateButton("function(e){_page.createNew();}", @Localizer["New CI"].Value)
                    .Primary();
        }

        if (User.IsAgent() && User.HasPermission(Pelbefen.Shared.PermissionCode.PossibilityToAddNewCIRelation))
        {
            cfg.AddCreateButton("function(){_page.addRelation();}", @Localizer["Add new relation"].Value)
                    .Primary(false);
        }

        cfg.Add().Type(Kendo.Mvc.UI.CommandType.SplitButton)
           .Id("ReportsBtn")
           .Text(SharedLocalizer["Reports"].Value)
           .Click("reportsClick")
           .MenuButtons(buttons =>
           {
               buttons.Add().Text(SharedLocalizer["Currency attribute change in time"].Value).Id("reportAttributeValueChange");
           });

        cfg.AddCreateButton("function(){_page.addRelationToSchedule();}", @Localizer["Add schedule"].Value).Id("btnAddRelationToSchedule")
                    .Primary(false);

        if (User.IsAgent() && User.HasPermission(Pelbefen.Shared.PermissionCode.PossibilityToRemoveConfigurationItem))
        {
            cfg.AddRemoveButton("async function(){ await _page.removeSelectedConfigurationItems();}", "").Primary(false);
        }
    });


    bool hasVariables = Context.Request.QueryString.Value?.ToLower().Contains("selectedcitypeid=") ?? false;
    bool keepVariablesState = hasVariables || (!Context.Request.Query.ContainsKey("selectedCiTypeId") && (!Context.Request.Query.ContainsKey("viewDefinitionId")));

    var allDefinitions = (await apiContext.UserUIViewDefinitions.GetByKeyAsync(Model.Key))
        .OrderBy(x => x.Name);

    var definitions = (await apiContext.UserUIViewDefinitions.GetByKeyAsync(Model.Key))
                            .Where(x => !x.IsPredefined)
                            .OrderBy(x => x.Name);

    var panelOptions = new TypeViewsPanelViewComponentOptions()
    {
        TypesAction = "GetCITypes",
        TypesController = "AssetCITypes",
        TypesRouteValues = new { systemCode = Pelbefen.Shared.AssetCIType.ConfigurationItem },
        GridKey = Model.Key,
        TypeSelectHandler = "typeSelect",
        ViewChangeHandler = "onCIViewChange",
        TreeTemplateId = "ciType-template",
        ShowSearch = false
    };
#line default
#line hidden

            WriteLiteral("\r\n<h1 class=\"sr-only\">");
#nullable restore
#line (35,20)-(35,61) "/Views/ConfigurationItems/Index.cshtml"
      Write(SharedLocalizer["Configuration items"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</h1>\r\n\r\n<input type=\"hidden\" id=\"assetCiTypeViewId\" />\r\n\r\n");
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("script", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "a810daa6f831a82840d6ac73edd06ff5e5154017dc5951295da94af0132a53ac10366", async() => {
                WriteLiteral(@"
        <div class=""d-flex"">
        <div style=""width:38px; text-align:center;"">
        # if (item.Icon) { #
            <span class='#:item.Icon#'></span>
        # } else if(item.ImageUrl != '/images/cache/') { #
            <img alt="""" src=""#:item.ImageUrl#?format=png&width=16"" />
        # } #
        </div>
        <div class=""flex-grow-1"">
            <span title='#: item.Text #'>
                #: item.Text #
            </span>
        </div>
    <div>
");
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
            WriteLiteral("\r\n\r\n<div class=\"margin-top-10 assets-layout\">\r\n    ");
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("vc:type-views-panel", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.SelfClosing, "a810daa6f831a82840d6ac73edd06ff5e5154017dc5951295da94af0132a53ac12176", async() => {
            }
            );
            __TypeViewsPanelViewComponentTagHelper = CreateTagHelper<Views_ConfigurationItems_Index.__Generated__TypeViewsPanelViewComponentTagHelper>();
            __tagHelperExecutionContext.Add(__TypeViewsPanelViewComponentTagHelper);
#nullable restore
#line (36,71)-(36,83) "/Views/ConfigurationItems/Index.cshtml"
__TypeViewsPanelViewComponentTagHelper.options = panelOptions;

#line default
#line hidden
#nullable disable
            __tagHelperExecutionContext.AddTagHelperAttribute("options", __TypeViewsPanelViewComponentTagHelper.options, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n\r\n    <div id=\"rightPart\">\r\n        <div id=\"collapsedTypePanel\" style=\"display:none;\">\r\n            ");
#nullable restore
#line (47,13)-(47,146) "/Views/ConfigurationItems/Index.cshtml"
       Write(Html.Kendo().Button()
                    .Name("ButtonToggleTypePanel")
                    .Content("<div id='collapsedbutton' style='writing-mode:vertical-rl;text-orientation:upright;'><i class='fal fa-angle-right'></i>  " + Localizer["Expand"].Value + "</div>")
                    .HtmlAttributes(new { @class = "k-primary w-100" })
                    .Events(e => e.Click("_page.expandTypes"))
            );

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n        </div>\r\n        <div id=\"gridArea\">\r\n            <h2 class=\"sr-only\">");
#nullable restore
#line (51,35)-(51,89) "/Views/ConfigurationItems/Index.cshtml"
                         Write(Localizer["Configuration item list"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</h2>\r\n            ");
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("partial", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.SelfClosing, "a810daa6f831a82840d6ac73edd06ff5e5154017dc5951295da94af0132a53ac14776", async() => {
            }
            );
            __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.PartialTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper);
            __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Name = (string)__tagHelperAttribute_2.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_2);
#nullable restore
#line (52,67)-(52,117) "/Views/ConfigurationItems/Index.cshtml"
__Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Model = new ViewDefinitionToolbarVM(Model, Pelbefen.Shared.UIViewType.GridView);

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
            WriteLiteral("\r\n            ");
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("vc:horizon-grid", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "a810daa6f831a82840d6ac73edd06ff5e5154017dc5951295da94af0132a53ac16822", async() => {
            }
            );
            __HorizonGridViewComponentTagHelper = CreateTagHelper<Views_ConfigurationItems_Index.__Generated__HorizonGridViewComponentTagHelper>();
            __tagHelperExecutionContext.Add(__HorizonGridViewComponentTagHelper);
#nullable restore
#line (53,33)-(53,43) "/Views/ConfigurationItems/Index.cshtml"
__HorizonGridViewComponentTagHelper.report = Model;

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
            WriteLiteral("\r\n        </div>\r\n    </div>\r\n</div>\r\n\r\n<script>\r\n     var allDefinitions = ");
#nullable restore
#line (61,27)-(61,52) "/Views/ConfigurationItems/Index.cshtml"
              Write(Html.Raw(Json.Serialize(allDefinitions)));

#line default
#line hidden
#nullable disable
            WriteLiteral(";\r\n    //var definitions = ");
#nullable restore
#line (62,23)-(62,45) "/Views/ConfigurationItems/Index.cshtml"
                 Write(Html.Raw(Json.Serialize(definitions)));

#line default
#line hidden
#nullable disable
            WriteLiteral(";\r\n\r\n    var _page = new ConfigurationItemsIndexPage();\r\n\r\n    $(document).ready(function () {\r\n        var grid = new HorizonGrid('GridConfigurationItems');\r\n        grid.onRead((id) => {\r\n            goToUrl(`/ConfigurationItems/Details?id=${id}`);\r\n        });\r\n        grid.onUpdate((id, item) => {\r\n            _page.edit(id, item.Name);\r\n        });\r\n        grid.onDelete((id, item) => {\r\n            _page.removeConfigurationItem(id, item.Name);\r\n        });\r\n        grid.onChecked((id, item) => {\r\n            analyzeBtnAddSchedule();\r\n        });\r\n        analyzeBtnAddSchedule();\r\n\r\n        var listbox = $(\"#ViewsList\").data(\"kendoListBox\");\r\n        const urlParams = new URLSearchParams(window.location.search);\r\n        var dataItem = listbox.dataItems().filter(f => f.Id == urlParams.get('viewDefinitionId'));\r\n\r\n        if (dataItem[0]) {\r\n            let selected = listbox.wrapper.find(\"[data-uid='\" + d");
            WriteLiteral("ataItem[0].uid + \"']\");\r\n            listbox.unbind(\'change\', onCIViewChange);\r\n            listbox.select(selected);\r\n            listbox.bind(\'change\', onCIViewChange);\r\n        }\r\n    });\r\n\r\n    function analyzeBtnAddSchedule() {\r\n        var grid = new HorizonGrid(_page.gridName);\r\n        var selectedCI = grid.getSelectedIds();\r\n        if (selectedCI.length === 0) {\r\n            $(\"#btnAddRelationToSchedule\").hide();\r\n            $(\"#ReportsBtn_wrapper\").hide();\r\n        }\r\n        else {\r\n            $(\"#btnAddRelationToSchedule\").show();\r\n            $(\"#ReportsBtn_wrapper\").show();\r\n        }\r\n    }\r\n\r\n    function typeSelect(e) {\r\n        _page.typeSelect(e);\r\n    }\r\n\r\n    function onCIViewChange(e) {\r\n        toolbarToolbar");
#nullable restore
#line (107,24)-(107,35) "/Views/ConfigurationItems/Index.cshtml"
Write(Model.Key);

#line default
#line hidden
#nullable disable
            WriteLiteral(@".defaultCode = null;
        var listBox = $(""#ViewsList"").data(""kendoListBox"");

        var v = listBox.dataItem(listBox.select());

        $.get(""/UIViewDefinitions/GetViewDefinition?id="" + v.Id, function (view) {
            var g = new HorizonGrid('");
#nullable restore
#line (111,38)-(111,49) "/Views/ConfigurationItems/Index.cshtml"
                            Write(Model.Key);

#line default
#line hidden
#nullable disable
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

    function reportsClick(e) {
        if (e.target[0].id === 'ReportsBtn') {
            return;
        }

        var grid = new HorizonGrid(_page.gridName);
        var selectedCI = grid.getSelectedIds();

        var data = {
            systemCode: REPORT_TYPE_CI_C");
            WriteLiteral("URRENCY_ATTRIBUTE_CHANGE,\r\n            businessObject: ");
#nullable restore
#line (134,28)-(134,34) "/Views/ConfigurationItems/Index.cshtml"
            Write((int)Pelbefen.Shared.Common.BusinessObjectType.ConfigurationItem);

#line default
#line hidden
#nullable disable
            WriteLiteral(",\r\n            module: ");
#nullable restore
#line (135,22)-(135,27) "/Views/ConfigurationItems/Index.cshtml"
            Write((int)Pelbefen.Shared.Common.MHModule.CMDB);

#line default
#line hidden
#nullable disable
            WriteLiteral(@",
            objectIds: selectedCI
        };

        new ReportHelper().openPredefinedReport(data);
    }
</script>

<style>
    .type_panel_toggle {
        width: 20px;
    }

    .k-image:not(#avatar_img) {
        max-width: 16px;
        max-height: 16px;
    }
</style>
");
        }
        #pragma warning restore 1998
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public ApiContext apiContext { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public ToolBarBuilder ToolBarBuilder { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IHtmlLocalizer<SharedResource> SharedLocalizer { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IViewLocalizer Localizer { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Pelbefen.Web.Console.Services.Navigation.PageNavigationService PageNavigation { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IModelExpressionProvider ModelExpressionProvider { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IUrlHelper Url { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IViewComponentHelper Component { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IJsonHelper Json { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IHtmlHelper<Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.IGridReport> Html { get; private set; }
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("id", new global::Microsoft.AspNetCore.Html.HtmlString("ciType-template"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_1 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("type", "text/kendo-ui-template", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_2 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("name", "~/Views/UIViewDefinitions/Toolbar.cshtml", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        [global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlTargetElementAttribute("vc:type-views-panel")]
        public class __Generated__TypeViewsPanelViewComponentTagHelper : global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelper
        {
            private readonly global::Microsoft.AspNetCore.Mvc.IViewComponentHelper __helper;
            [global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeNotBoundAttribute]
            [global::Microsoft.AspNetCore.Mvc.ViewFeatures.ViewContextAttribute]
            public global::Microsoft.AspNetCore.Mvc.Rendering.ViewContext ViewContext { get; set; }
            public global::Pelbefen.Web.Console.Views.Shared.Components.TypeViewsPanel.TypeViewsPanelViewComponentOptions options { get; set; }
            public __Generated__TypeViewsPanelViewComponentTagHelper(global::Microsoft.AspNetCore.Mvc.IViewComponentHelper helper)
            {
                __helper = helper;
            }
            public override async global::System.Threading.Tasks.Task ProcessAsync(global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperContext __context, global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperOutput __output)
            {
                    (__helper as global::Microsoft.AspNetCore.Mvc.ViewFeatures.IViewContextAware)?.Contextualize(ViewContext);
                    global::Microsoft.AspNetCore.Html.IHtmlContent __content;
                    var __helperContent = await __helper.InvokeAsync("TypeViewsPanel", ProcessInvokeAsyncArgs(__context));
                    __content = __helperContent;
                    __output.TagName = null;
                    __output.Content.SetHtmlContent(__content);
            }
            private global::System.Collections.Generic.Dictionary<string, object> ProcessInvokeAsyncArgs(global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperContext __context)
            {
                var arguments = new global::System.Collections.Generic.Dictionary<string, object>();
                if(__context.AllAttributes.ContainsName("options"))
                {
                    arguments["options"] = options;
                }
                return arguments;
            }
        }
        [global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlTargetElementAttribute("vc:horizon-grid")]
        public class __Generated__HorizonGridViewComponentTagHelper : global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelper
        {
            private readonly global::Microsoft.AspNetCore.Mvc.IViewComponentHelper __helper;
            [global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeNotBoundAttribute]
            [global::Microsoft.AspNetCore.Mvc.ViewFeatures.ViewContextAttribute]
            public global::Microsoft.AspNetCore.Mvc.Rendering.ViewContext ViewContext { get; set; }
            public global::Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.IGridReport report { get; set; }
            public __Generated__HorizonGridViewComponentTagHelper(global::Microsoft.AspNetCore.Mvc.IViewComponentHelper helper)
            {
                __helper = helper;
            }
            public override async global::System.Threading.Tasks.Task ProcessAsync(global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperContext __context, global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperOutput __output)
            {
                    (__helper as global::Microsoft.AspNetCore.Mvc.ViewFeatures.IViewContextAware)?.Contextualize(ViewContext);
                    global::Microsoft.AspNetCore.Html.IHtmlContent __content;
                    var __helperContent = await __helper.InvokeAsync("HorizonGrid", ProcessInvokeAsyncArgs(__context));
                    __content = __helperContent;
                    __output.TagName = null;
                    __output.Content.SetHtmlContent(__content);
            }
            private global::System.Collections.Generic.Dictionary<string, object> ProcessInvokeAsyncArgs(global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperContext __context)
            {
                var arguments = new global::System.Collections.Generic.Dictionary<string, object>();
                if(__context.AllAttributes.ContainsName("report"))
                {
                    arguments["report"] = report;
                }
                return arguments;
            }
        }
    }
}
#pragma warning restore 1591
