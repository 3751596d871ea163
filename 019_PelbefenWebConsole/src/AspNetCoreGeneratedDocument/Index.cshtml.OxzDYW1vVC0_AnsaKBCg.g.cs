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
    using Microsoft.AspNetCore.Mvc.Localization;
    using Microsoft.Extensions.Localization;
    using Kendo.Mvc.UI;
    using Kendo.Mvc.UI.Fluent;
    using Pelbefen.Web.Console.Helpers;
    using Pelbefen.Web.Console.Extensions.ControlsExtensions;
    #nullable restore
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"a0743b4b45557ed0bf00a2965794dcad7ca3435efb427c89878a3f9ff26b45e6", @"/Views/CRUContracts/Index.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"db91dd00e5d24ce96e9e59023fc534032f8b40a089f1a76530c5780f49b5e553", @"/Views/_ViewImports.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/CRUContracts/Index.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Views_CRUContracts_Index : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<Pelbefen.Web.Console.Models.Core.Document.CRUContractGridVM>
    {
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("name", "~/Views/UIViewDefinitions/Toolbar.cshtml", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        #line hidden
        #pragma warning disable 0169
        private string __tagHelperStringValueBuffer;
        #pragma warning restore 0169
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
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
        private global::AspNetCoreGeneratedDocument.Views_CRUContracts_Index.__Generated__TypeViewsPanelViewComponentTagHelper __TypeViewsPanelViewComponentTagHelper;
        private global::AspNetCoreGeneratedDocument.Views_CRUContracts_Index.__Generated__HorizonGridViewComponentTagHelper __HorizonGridViewComponentTagHelper;
        #line hidden
        #pragma warning disable 1998
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            WriteLiteral("\r\n");
            WriteLiteral("\r\n<h1 class=\"sr-only\">");
            Write(SharedLocalizer["CRU Contracts"].Value);
            WriteLiteral("</h1>\r\n\r\n");
            ViewData["BreadcrumbItems"] = await PageNavigation.GetBreadcrumbsAsync("document-management.cru-contracts", false, null, null);
            if (User.HasPermission(Pelbefen.Shared.PermissionCode.FullAccessToCRUContracts))
            {
                ToolBarBuilder.Configure(cfg =>
            {
                cfg.AddCreateButton("function(e){_page.createNewModal();}", "")
                .Primary(true)
                .Icon("")
                .Text(Localizer["New contract"].Value)
                .SpriteCssClass("far fa-plus icon-16");
            });
            }
            var definitionsDefault = await apiContext.UserUIViewDefinitions.GetByKeyAsync(Model.Key, false, false, false, false);
            var definitionsAll = definitionsDefault.OrderBy(x => x.Name);
            var definitions = (await apiContext.UserUIViewDefinitions.GetByKeyAsync(Model.Key, false, false, true, false)).Where(x => !x.IsPredefined).OrderBy(x => x.Name);
            bool gridUnlocked = Context.Request.Query.ContainsKey(Model.Key + "_unlocked");
            var componentOptions = new Pelbefen.Web.Console.Views.Shared.Components.TypeViewsPanel.TypeViewsPanelViewComponentOptions
            {
                GridKey = Model.Key,
                TypesMode = Pelbefen.Web.Console.Views.Shared.Components.TypeViewsPanel.TypesTabMode.None,
                ShowViewsTab = true,
                ViewChangeHandler = "onAssetViewChange",
                TypesController = "",
                TypesAction = "",
            };

            WriteLiteral("\r\n<div class=\"margin-top-10 assets-layout\">\r\n    ");
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("vc:type-views-panel", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.SelfClosing, "a0743b4b45557ed0bf00a2965794dcad7ca3435efb427c89878a3f9ff26b45e68446", async() => {
            }
            );
            __TypeViewsPanelViewComponentTagHelper = CreateTagHelper<global::AspNetCoreGeneratedDocument.Views_CRUContracts_Index.__Generated__TypeViewsPanelViewComponentTagHelper>();
            __tagHelperExecutionContext.Add(__TypeViewsPanelViewComponentTagHelper);
            __TypeViewsPanelViewComponentTagHelper.options = componentOptions;
            __tagHelperExecutionContext.AddTagHelperAttribute("options", __TypeViewsPanelViewComponentTagHelper.options, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n    <div id=\"rightPart\">\r\n        <div id=\"collapsedTypePanel\" style=\"width:30px; display:none;\" class=\"float-left\">\r\n            ");
            Write(
#nullable restore
Html.Kendo().Button()
                       .Name("ButtonToggleTypePanel")
                       .Content("<div id='collapsedbutton' style='writing-mode:vertical-rl;text-orientation:upright;'><i class='fal fa-angle-right'></i>  " + Localizer["Expand"].Value + "</div>")
                       .HtmlAttributes(new { @class = "k-primary w-100"})
                       .Events(e => e.Click("_page.expandTypes"))
#line default
#line hidden
#nullable disable
);
            WriteLiteral("\r\n        </div>\r\n        <div class=\"float-left w-100 ml-1\" id=\"gridArea\">\r\n            ");
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("partial", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.SelfClosing, "a0743b4b45557ed0bf00a2965794dcad7ca3435efb427c89878a3f9ff26b45e610802", async() => {
            }
            );
            __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.PartialTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper);
            __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Name = (string)__tagHelperAttribute_0.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_0);
            __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Model = new Pelbefen.Web.Console.Models.ViewDefinitionToolbarVM(Model, Pelbefen.Shared.UIViewType.Grid);
            __tagHelperExecutionContext.AddTagHelperAttribute("model", __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Model, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n            ");
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("vc:horizon-grid", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "a0743b4b45557ed0bf00a2965794dcad7ca3435efb427c89878a3f9ff26b45e612830", async() => {
            }
            );
            __HorizonGridViewComponentTagHelper = CreateTagHelper<global::AspNetCoreGeneratedDocument.Views_CRUContracts_Index.__Generated__HorizonGridViewComponentTagHelper>();
            __tagHelperExecutionContext.Add(__HorizonGridViewComponentTagHelper);
            __HorizonGridViewComponentTagHelper.report = Model;
            __tagHelperExecutionContext.AddTagHelperAttribute("report", __HorizonGridViewComponentTagHelper.report, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n        </div>\r\n    </div>\r\n</div>\r\n\r\n\r\n<script>\r\n    var allDefinitions = ");
            Write(Html.Raw(Json.Serialize(definitionsAll)));
            WriteLiteral(";\r\n\r\n    var _page = new CRUContractIndexPage(\'");
            Write(Model.Key);
            WriteLiteral("\', allDefinitions, ");
            Write(gridUnlocked ? "true" : "false");
            WriteLiteral(");\r\n\r\n    function onAssetViewChange(e) {\r\n        toolbarToolbar");
            Write(Model.Key);
            WriteLiteral(".defaultCode = null;\r\n        var listBox = $(\"#ViewsList\").data(\"kendoListBox\");\r\n\r\n        var v = listBox.dataItem(listBox.select());\r\n\r\n        $.get(\"/UIViewDefinitions/GetViewDefinition?id=\" + v.Id, function (view) {\r\n            var g = new HorizonGrid(\'");
            Write(Model.Key);
            WriteLiteral("\');\r\n            var t = new ToolbarPartial(g, \'\');\r\n            var items = [];\r\n            for (var i = 0; i < allDefinitions.length; i++) {\r\n                if (allDefinitions[i].DefaultCode == view.DefaultCode)\r\n                    items.push({ text: allDefinitions[i].Name, value: allDefinitions[i].Id, isPredefined: allDefinitions[i].IsPredefined });\r\n            }\r\n            t.selectedViewDefinition = view.Id;\r\n\r\n            const urlParams = new URLSearchParams(window.location.search);\r\n            urlParams.set(\'viewDefinitionId\', view.Id);\r\n            window.location.search = urlParams;\r\n            return;\r\n        });\r\n    }\r\n\r\n    function setPublishStatus() {\r\n        var grid = new HorizonGrid(\'");
            Write(Model.Key);
            WriteLiteral("\');\r\n        var selectedIds = grid.getSelectedIds();\r\n\r\n        if (selectedIds.length > 1) {\r\n            kendo.alert(translate(\'Please select only 1 contract\'));\r\n            return;\r\n        }\r\n\r\n        let id = selectedIds[0];\r\n        let contract = grid.getDataItemById(id);\r\n\r\n        if (contract.OxStatus !== 2) {\r\n            kendo.alert(translate(\'Contract must be transferred for publication\'));\r\n            return;\r\n        }\r\n\r\n        var v = new CRUDView();\r\n        v.gridName = \'");
            Write(Model.Key);
            WriteLiteral("\';\r\n        v.windowName = \'SetPublishStatusView\';\r\n        v.contentUrl = `CRUContracts/ForcePublish?id=${id}`;\r\n        v.requestUrl = \'CRUContracts/ForcePublish\';\r\n        v.createWindowTitle = \'");
            Write(FormLocalizer["Set publish status"]);
            WriteLiteral("\' + \" [\" + contract.Number + \"]\";\r\n        v.createNewModal();\r\n    }\r\n\r\n    $(document).ready(function () {\r\n        var grid = new HorizonGrid(\'");
            Write(Model.Key);
            WriteLiteral("\');\r\n        grid.onUpdate((id, item) => {\r\n            _page.editModal(id);\r\n        });\r\n        grid.onDelete((id, item) => {\r\n            _page.remove(id, item.Number);\r\n        });\r\n        grid.onRead((id, item) => {\r\n            location.href = \"CRUContracts/Details?id=\" + id;\r\n        });\r\n\r\n        var listbox = $(\"#ViewsList\").data(\"kendoListBox\");\r\n        const urlParams = new URLSearchParams(window.location.search);\r\n        var dataItem = listbox.dataItems().filter(f => f.Id == urlParams.get(\'viewDefinitionId\'));\r\n\r\n        if (dataItem[0]) {\r\n            let selected = listbox.wrapper.find(\"[data-uid=\'\" + dataItem[0].uid + \"\']\");\r\n            listbox.unbind(\'change\', onAssetViewChange);\r\n            listbox.select(selected);\r\n            listbox.bind(\'change\', onAssetViewChange);\r\n        }\r\n    });\r\n</script>\r\n");
        }
        #pragma warning restore 1998
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Pelbefen.Web.ApiClient.ApiContext apiContext { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.Extensions.Localization.IStringLocalizer<Pelbefen.Web.Console.Models.Core.Document.CRUContractFormVM> FormLocalizer { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.Localization.IHtmlLocalizer<Pelbefen.Web.Console.Models.SharedResource> SharedLocalizer { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.Localization.IViewLocalizer Localizer { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Pelbefen.Web.Console.Helpers.ToolBarBuilder ToolBarBuilder { get; private set; }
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
        public IHtmlHelper<Pelbefen.Web.Console.Models.Core.Document.CRUContractGridVM> Html { get; private set; }
        [global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlTargetElementAttribute("vc:type-views-panel")]
        public class __Generated__TypeViewsPanelViewComponentTagHelper : global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelper
        {
            private readonly global::Microsoft.AspNetCore.Mvc.IViewComponentHelper __helper;
            #pragma warning disable 8618
            public __Generated__TypeViewsPanelViewComponentTagHelper(
                global::Microsoft.AspNetCore.Mvc.IViewComponentHelper helper)
            #pragma warning restore 8618
            {
                __helper = helper;
            }
            [global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeNotBoundAttribute, global::Microsoft.AspNetCore.Mvc.ViewFeatures.ViewContextAttribute]
            public global::Microsoft.AspNetCore.Mvc.Rendering.ViewContext ViewContext { get; set; }
            public Pelbefen.Web.Console.Views.Shared.Components.TypeViewsPanel.TypeViewsPanelViewComponentOptions options { get; set; } = default!;
            public async override global::System.Threading.Tasks.Task ProcessAsync(global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperContext __context, global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperOutput __output)
            {
                (__helper as global::Microsoft.AspNetCore.Mvc.ViewFeatures.IViewContextAware)?.Contextualize(ViewContext);
                global::Microsoft.AspNetCore.Html.IHtmlContent __primaryContent;
                var __result = await __helper.InvokeAsync("TypeViewsPanel",
                    ProcessInvokeAsyncArgs(__context)
                );
                __primaryContent = __result;
                __output.TagName = null;
                __output.Content.SetHtmlContent(__primaryContent);
            }
            private System.Collections.Generic.Dictionary<string, object> ProcessInvokeAsyncArgs(global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperContext __context)
            {
                var __dataDictionary = new System.Collections.Generic.Dictionary<string, object>();
                if (__context.AllAttributes.ContainsName("options")){
                    __dataDictionary["options"] = options;
                }
                return __dataDictionary;
            }
        }
        [global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlTargetElementAttribute("vc:horizon-grid")]
        public class __Generated__HorizonGridViewComponentTagHelper : global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelper
        {
            private readonly global::Microsoft.AspNetCore.Mvc.IViewComponentHelper __helper;
            #pragma warning disable 8618
            public __Generated__HorizonGridViewComponentTagHelper(
                global::Microsoft.AspNetCore.Mvc.IViewComponentHelper helper)
            #pragma warning restore 8618
            {
                __helper = helper;
            }
            [global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeNotBoundAttribute, global::Microsoft.AspNetCore.Mvc.ViewFeatures.ViewContextAttribute]
            public global::Microsoft.AspNetCore.Mvc.Rendering.ViewContext ViewContext { get; set; }
            public Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.IGridReport report { get; set; } = default!;
            public async override global::System.Threading.Tasks.Task ProcessAsync(global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperContext __context, global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperOutput __output)
            {
                (__helper as global::Microsoft.AspNetCore.Mvc.ViewFeatures.IViewContextAware)?.Contextualize(ViewContext);
                global::Microsoft.AspNetCore.Html.IHtmlContent __primaryContent;
                var __result = await __helper.InvokeAsync("HorizonGrid",
                    ProcessInvokeAsyncArgs(__context)
                );
                __primaryContent = __result;
                __output.TagName = null;
                __output.Content.SetHtmlContent(__primaryContent);
            }
            private System.Collections.Generic.Dictionary<string, object> ProcessInvokeAsyncArgs(global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperContext __context)
            {
                var __dataDictionary = new System.Collections.Generic.Dictionary<string, object>();
                if (__context.AllAttributes.ContainsName("report")){
                    __dataDictionary["report"] = report;
                }
                return __dataDictionary;
            }
        }
    }
}
#pragma warning restore 1591
