#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument {
    #line hidden
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    
    #line 2 "C:/PELBEFEN/AKTUALIZACJE/Release_2.4.0/Pelbefen.Web.Console/Views/_ViewImports.cshtml"
using Kendo.Mvc.UI;

#line default
#line hidden
    
    #line 3 "C:/PELBEFEN/AKTUALIZACJE/Release_2.4.0/Pelbefen.Web.Console/Views/_ViewImports.cshtml"
using Kendo.Mvc.UI.Fluent;

#line default
#line hidden
    
    #line 5 "C:/PELBEFEN/AKTUALIZACJE/Release_2.4.0/Pelbefen.Web.Console/Views/_ViewImports.cshtml"
using Pelbefen.Web.Console;

#line default
#line hidden
    
    #line 6 "C:/PELBEFEN/AKTUALIZACJE/Release_2.4.0/Pelbefen.Web.Console/Views/_ViewImports.cshtml"
using Pelbefen.Web.Console.Models;

#line default
#line hidden
    
    #line 7 "C:/PELBEFEN/AKTUALIZACJE/Release_2.4.0/Pelbefen.Web.Console/Views/_ViewImports.cshtml"

#line default
#line hidden
    
    #line 8 "C:/PELBEFEN/AKTUALIZACJE/Release_2.4.0/Pelbefen.Web.Console/Views/_ViewImports.cshtml"
using Pelbefen.Web.ApiClient;

#line default
#line hidden
    
    #line 10 "C:/PELBEFEN/AKTUALIZACJE/Release_2.4.0/Pelbefen.Web.Console/Views/_ViewImports.cshtml"
using Pelbefen.Shared.Common;

#line default
#line hidden
    
    #line 11 "C:/PELBEFEN/AKTUALIZACJE/Release_2.4.0/Pelbefen.Web.Console/Views/_ViewImports.cshtml"
using Pelbefen.Shared;

#line default
#line hidden
    
    #line 12 "C:/PELBEFEN/AKTUALIZACJE/Release_2.4.0/Pelbefen.Web.Console/Views/_ViewImports.cshtml"
using Pelbefen.Web.Console.Helpers;

#line default
#line hidden
    
    #line 13 "C:/PELBEFEN/AKTUALIZACJE/Release_2.4.0/Pelbefen.Web.Console/Views/_ViewImports.cshtml"
using Pelbefen.Web.Console.Services.Navigation;

#line default
#line hidden
    
    #line 15 "C:/PELBEFEN/AKTUALIZACJE/Release_2.4.0/Pelbefen.Web.Console/Views/_ViewImports.cshtml"
using Pelbefen.Web.Console.Extensions.HtmlExtensions;

#line default
#line hidden
    
    using Pelbefen.Web.Console.Extensions.ControlsExtensions;
    
    #line 17 "C:/PELBEFEN/AKTUALIZACJE/Release_2.4.0/Pelbefen.Web.Console/Views/_ViewImports.cshtml"

#line default
#line hidden
    
    #line 19 "C:/PELBEFEN/AKTUALIZACJE/Release_2.4.0/Pelbefen.Web.Console/Views/_ViewImports.cshtml"

#line default
#line hidden
    
    #line 20 "C:/PELBEFEN/AKTUALIZACJE/Release_2.4.0/Pelbefen.Web.Console/Views/_ViewImports.cshtml"

#line default
#line hidden
    
    #line 21 "C:/PELBEFEN/AKTUALIZACJE/Release_2.4.0/Pelbefen.Web.Console/Views/_ViewImports.cshtml"

#line default
#line hidden
#nullable restore
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"f66971568e1664a430c7fa7afe30dda90abfad98006f9c0b018dba74e09f830a", @"/Views/Dashboards/Toolbar.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"db91dd00e5d24ce96e9e59023fc534032f8b40a089f1a76530c5780f49b5e553", @"/Views/_ViewImports.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Dashboards/Toolbar.cshtml")]
    internal sealed class Views_Dashboards_Toolbar : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<Pelbefen.Web.Console.Models.Core.Dashboards.DashboardToolbarVM>
    {
        #pragma warning disable 1998
        public override async global::System.Threading.Tasks.Task ExecuteAsync()
        {
            bool canEditAll = User.IsAgent();
            bool canEditDefaultViews = canEditAll && User.HasPermission(PermissionCode.FullAccessToManage);
            bool canEditViews = canEditDefaultViews || (canEditAll && User.HasPermission(PermissionCode.FullAccessToManage));

            string saveChangesTooltip = Localizer["Save changes"].Value;
            string dashboardActionsGroupLabel = Localizer["Dashboard actions"].Value;
            string dashboardSelectLabel = Localizer["Select dashboard"].Value;
            string dashboardListLabel = Localizer["Expand dashboard list"].Value;
            string customizeDashboardLabel = Localizer["Customize dashboard"].Value;
            string saveChangesOptionsLabel = Localizer["More save options"].Value;
            string moreToolsLabel = Localizer["More tools"].Value;
            var tooltipWidth = new TooltipExtensions.TooltipOption { Width = null };

            WriteLiteral("\r\n");
#nullable restore
#line 57 "C:/PELBEFEN/AKTUALIZACJE/Release_2.4.0/Pelbefen.Web.Console/Views/Dashboards/Toolbar.cshtml"
  
    if (canEditAll)
    {

#line default
#line hidden
#nullable disable
            WriteLiteral("    <div class=\"box margin-bottom-10\">\r\n        ");
#nullable restore
#line 60 "C:/PELBEFEN/AKTUALIZACJE/Release_2.4.0/Pelbefen.Web.Console/Views/Dashboards/Toolbar.cshtml"
            Write(Html.Kendo().ToolBar()
                    .Name("dashboardToolbar")
                .HtmlAttributes(new Dictionary<string, object> { { "style", "border:0; background: transparent;" }, { "class", "ox-custom" }, {"aria-label", dashboardActionsGroupLabel} })
                  .Items(toolbar =>
                  {
                    
                    toolbar.AddCreateButton("function(){ page.addWidget(); }", Localizer["Add widget"].Value)
                                        .Id("btnAddWidget")
                                        .Hidden(true).HtmlAttributes(new { @class = "bg-primary-light color-primary  border-none " });

                    if (canEditDefaultViews)
                    {
                        toolbar.Add().Type(CommandType.Button)
                                    .Text(Localizer["Apply for all"].Value)
                                    .SpriteCssClass("fas fa-share-square mr-2 icon-16")
                                    .Id("btnResetDashboardForAll")
                                    .Click("function(){ btnResetDashboardForAll('" + Model.DashboardId.ToString() + "'); }")
                                    .Hidden(true).Primary(false);
                    }

                    toolbar.Add().Type(CommandType.Button)
                        .Text(Localizer["Default configuration"].Value)
                        .SpriteCssClass("fas fa-undo-alt mr-2 icon-16")
                        .Id("btnRevertDefaultDashboard")
                        .Click("function(){ btnRevertDefaultDashboard(); }")
                        .Hidden(true).Primary(false);


                    toolbar.Add().Type(CommandType.Separator);
                    
                    if (canEditViews)
                    {
                        toolbar.Add().Type(CommandType.Button).Icon("plus").HtmlAttributes(new Dictionary<string, object> { { "title", Localizer["Add dashboard"].Value }, { "aria-label", Localizer["Add dashboard"].Value }})
                                .Click("function(){addDashboard();}").Id("btnAddDashboard").Text(Localizer["Add dashboard"].Value).Primary(false).Overflow(ShowInOverflowPopup.Always);
                    }
                    
                    toolbar.Add().Template("<span id='dashboardSelectWrap' class='dashboard-select'><input id='dashboardId' style='width: 250px;' /></span>")
                        .Overflow(ShowInOverflowPopup.Auto).Primary(false);

                    if (canEditViews)
                    {
                        toolbar.Add().Type(CommandType.Button).Id("editDashboardBtn").Icon("wrench")
                            .HtmlAttributes(new Dictionary<string, object> { { "aria-label", customizeDashboardLabel } })
                            .Click("function(e){toggleEdit(true);}").Primary(false);

                        toolbar.Add().Type(CommandType.SplitButton).Id("btnDropdown").Hidden(true).Icon("save").Click("dashboardClickHandler")
                            .Primary(false)
                            .Text(saveChangesTooltip)
                            .MenuButtons(button =>
                            {
                                button.Add().Icon("trash").Text(Localizer["Delete dashboard"].Value).Id("btnDeleteDashboard");
                                button.Add().Icon("pencil").Text(Localizer["Edit dashboard"].Value).Id("btnRenameDashboard");
                            });
                    }

                    toolbar.Add().Type(CommandType.Button).Text(Localizer["Cancel changes"].Value).Icon("x")
                        .Id("btnCancelEditDashboard")
                        .Click("function(){ btnCancelEditDashboard(); }")
                        .Hidden(true).Primary(false);

                    
                }));

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n\r\n");
            WriteLiteral("        ");
#nullable restore
#line 153 "C:/PELBEFEN/AKTUALIZACJE/Release_2.4.0/Pelbefen.Web.Console/Views/Dashboards/Toolbar.cshtml"
   Write(Html.TargetedTooltip("dashboardSelectWrap", dashboardSelectLabel, tooltipWidth));

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n");
#nullable restore
#line 154 "C:/PELBEFEN/AKTUALIZACJE/Release_2.4.0/Pelbefen.Web.Console/Views/Dashboards/Toolbar.cshtml"
     if (canEditViews)
    {

#line default
#line hidden
#nullable disable
#nullable restore
#line 156 "C:/PELBEFEN/AKTUALIZACJE/Release_2.4.0/Pelbefen.Web.Console/Views/Dashboards/Toolbar.cshtml"
   Write(Html.TargetedTooltip("editDashboardBtn", customizeDashboardLabel, tooltipWidth));

#line default
#line hidden
#nullable disable
#nullable restore
#line 156 "C:/PELBEFEN/AKTUALIZACJE/Release_2.4.0/Pelbefen.Web.Console/Views/Dashboards/Toolbar.cshtml"
                                                                                                                     
    }

#line default
#line hidden
#nullable disable
            WriteLiteral("    </div>\r\n");
#nullable restore
#line 158 "C:/PELBEFEN/AKTUALIZACJE/Release_2.4.0/Pelbefen.Web.Console/Views/Dashboards/Toolbar.cshtml"
    }

#line default
#line hidden
#nullable disable
            WriteLiteral(@"
<style>
    .dashboard-block {
        display: flex;
        height: 100px;
        width: 100%;
    }

    .dashboard-block-editable {
        border: 1px dashed rgba(0, 0, 0, 0.1);
    }

    .draggable-widget {
        cursor: move;
        background: gray;
    }

    .draggable {
        cursor: move;
    }

    .non-editable {
        z-index: 9999;
    }

    .highlighted {
        font-size: 20px;
        font-weight: bold;
        background: rgba(0, 0, 0, 0.4);
        opacity: 0.6;
        filter: alpha(opacity=60); /* For IE8 and earlier */
    }

    .dashboard-select {
        display: inline-flex;
        align-items: center;
    }
</style>

<script>

    var page = new DashboardPage(");
#nullable restore
#line 200 "C:/PELBEFEN/AKTUALIZACJE/Release_2.4.0/Pelbefen.Web.Console/Views/Dashboards/Toolbar.cshtml"
                             Write((int)Model.Module);

#line default
#line hidden
#nullable disable
            WriteLiteral(");\r\n    var isTemplate = false;\r\n\r\n    var dashboardSelectLabel = ");
#nullable restore
#line 203 "C:/PELBEFEN/AKTUALIZACJE/Release_2.4.0/Pelbefen.Web.Console/Views/Dashboards/Toolbar.cshtml"
                          Write(Json.Serialize(dashboardSelectLabel));

#line default
#line hidden
#nullable disable
            WriteLiteral(";\r\n    var dashboardListLabel = ");
#nullable restore
#line 204 "C:/PELBEFEN/AKTUALIZACJE/Release_2.4.0/Pelbefen.Web.Console/Views/Dashboards/Toolbar.cshtml"
                         Write(Json.Serialize(dashboardListLabel));

#line default
#line hidden
#nullable disable
            WriteLiteral(";\r\n    var saveChangesLabel = ");
#nullable restore
#line 205 "C:/PELBEFEN/AKTUALIZACJE/Release_2.4.0/Pelbefen.Web.Console/Views/Dashboards/Toolbar.cshtml"
                       Write(Json.Serialize(saveChangesTooltip));

#line default
#line hidden
#nullable disable
            WriteLiteral(";\r\n    var moreSaveOptionsLabel = ");
#nullable restore
#line 206 "C:/PELBEFEN/AKTUALIZACJE/Release_2.4.0/Pelbefen.Web.Console/Views/Dashboards/Toolbar.cshtml"
                           Write(Json.Serialize(saveChangesOptionsLabel));

#line default
#line hidden
#nullable disable
            WriteLiteral(";\r\n    var moreToolsLabel = ");
#nullable restore
#line 207 "C:/PELBEFEN/AKTUALIZACJE/Release_2.4.0/Pelbefen.Web.Console/Views/Dashboards/Toolbar.cshtml"
                     Write(Json.Serialize(moreToolsLabel));

#line default
#line hidden
#nullable disable
            WriteLiteral(";\r\n\r\n    $(function () {\r\n        var agent = \"");
#nullable restore
#line 210 "C:/PELBEFEN/AKTUALIZACJE/Release_2.4.0/Pelbefen.Web.Console/Views/Dashboards/Toolbar.cshtml"
                 Write(Html.Raw(canEditAll));

#line default
#line hidden
#nullable disable
            WriteLiteral("\";\r\n\r\n        if (agent == \'True\') {\r\n\r\n            var ddl = $(\"#dashboardId\").kendoDropDownList({\r\n                dataTextField: \"Name\",\r\n                dataValueField: \"Id\",\r\n                fillMode: \"flat\",\r\n                template: \"<span>#:data.Name# #=viewDefinitionPredefinedTemplate(!data.UserIdentityId)#</span>\",\r\n                valueTemplate: \"<i class=\'fa-light fa-objects-column\' aria-hidden=\'true\'></i> &nbsp;<span>#:data.Name# #=viewDefinitionPredefinedTemplate(!data.UserIdentityId)#</span>\",\r\n                dataSource: {\r\n                    type: \"aspnetmvc-ajax\",\r\n                    transport: {\r\n                        read: {\r\n                            url: \"");
#nullable restore
#line 221 "C:/PELBEFEN/AKTUALIZACJE/Release_2.4.0/Pelbefen.Web.Console/Views/Dashboards/Toolbar.cshtml"
                             Write(Url.Action("All", "Dashboards", new { module = Model.Module}));

#line default
#line hidden
#nullable disable
            WriteLiteral("\"\r\n                        }\r\n                    },\r\n                    serverFiltering: true,\r\n                },\r\n                change: onDashboardChange,\r\n                dataBound: function () {\r\n\r\n                    $.ajax(\'Dashboards/GetOrCreate\', {\r\n                        data: { id: \'");
#nullable restore
#line 232 "C:/PELBEFEN/AKTUALIZACJE/Release_2.4.0/Pelbefen.Web.Console/Views/Dashboards/Toolbar.cshtml"
                               Write(Model.DashboardId);

#line default
#line hidden
#nullable disable
            WriteLiteral("\', module: ");
#nullable restore
#line 232 "C:/PELBEFEN/AKTUALIZACJE/Release_2.4.0/Pelbefen.Web.Console/Views/Dashboards/Toolbar.cshtml"
                                                             Write((int)Model.Module);

#line default
#line hidden
#nullable disable
            WriteLiteral(" }\r\n                    }).done(function (dashboard) {\r\n                        page.initialize(dashboard);\r\n                        page.draw();\r\n                        isTemplate = dashboard.UserIdentityId == null;\r\n                        $(\"#dashboardId\").data(\"kendoDropDownList\").value(dashboard.Id);\r\n                    });\r\n                },\r\n            }).data(\"kendoDropDownList\");\r\n\r\n            applyDashboardAria(ddl);\r\n\r\n        } else {\r\n            $.ajax(\'Dashboards/GetOrCreate\', {\r\n                data: { id: \'");
#nullable restore
#line 253 "C:/PELBEFEN/AKTUALIZACJE/Release_2.4.0/Pelbefen.Web.Console/Views/Dashboards/Toolbar.cshtml"
                       Write(Model.DashboardId);

#line default
#line hidden
#nullable disable
            WriteLiteral("\', module: ");
#nullable restore
#line 253 "C:/PELBEFEN/AKTUALIZACJE/Release_2.4.0/Pelbefen.Web.Console/Views/Dashboards/Toolbar.cshtml"
                                                     Write((int)Model.Module);

#line default
#line hidden
#nullable disable
            WriteLiteral(@" }
            }).done(function (dashboard) {
                page.initialize(dashboard);
                page.draw();
            });
        }
    });

    // Nadpisuje angielskie nazwy dostępne generowane przez Kendo
    function applyDashboardAria(ddl) {
        ddl.wrapper.attr(""aria-label"", dashboardSelectLabel);
        ddl.wrapper.find("".k-input-button"").attr(""aria-label"", dashboardListLabel);

        // Kendo dokleja do nazwy przycisku zapisu angielski dopisek ""splitbutton""
        var saveButton = $(""#btnDropdown"");
        saveButton.attr(""aria-label"", saveChangesLabel);
        saveButton.closest("".k-split-button"").find("".k-split-button-arrow"").attr(""aria-label"", moreSaveOptionsLabel);

        // Przycisk ""..."" generuje Kendo; id służy do podpięcia tooltipa, natywny title usuwamy, by się nie dublował
        $(""#dashboardToolbar .k-toolbar-overflow-button"")
            .attr({ id: ""dashboardOverflowBtn"", ""aria-label"": moreToolsLabel })
            .removeAttr(""title"");
    }

    function addDashboard() {
        page.addDashboard();
    }

    function toggleEdit(toggle) {
        var toolbar = $(""#dashboardToolbar"").data(""kendoToolBar"");
        toolbar.show($(""#btnAddWidget""));
        toolbar.show($(""#btnSaveWidget""));
        toolbar.show($(""#btnCancelEditDashboard""));
        toolbar.hide($(""#editDashboardBtn""));
        toolbar.hide($(""#btnAddDashboard""));
        toolbar.show($(""#btnDropdown""));

        if (isTemplate) {
            toolbar.show($(""#btnResetDashboardForAll""));
        }
        toolbar.show($(""#btnRevertDefaultDashboard""));

        toolbar.enable($(""#btnEditDashboard""), false);

        page.toggleEdit(toggle);

        // Przycisk z fokusem został ukryty - przenosimy fokus na pierwszy element trybu edycji
        $(""#btnAddWidget"").trigger(""focus"");
    }

    function btnCancelEditDashboard() {
        location.reload();
    }

    function dashboardClickHandler(e) {
        if (e.id == 'btnDeleteDashboard') {
            var dashboardId = $('#dashboardId').data(""kendoDropDownList"").value();
            page.removeDashboard(dashboardId);
        }
        else if (e.id == 'btnAddDashboard') {
            page.addDashboard();
        }
        else if (e.id == 'btnRenameDashboard') {

            var dashboardId = $('#dashboardId').data(""kendoDropDownList"").value();
            page.editDashboard(dashboardId);
        }
        else {
            page.saveConfig();
        }
    }

    function onDashboardChange(e) {
        var value = $(""#dashboardId"").data(""kendoDropDownList"").value();
        location.href = location.origin + location.pathname + '?dashboardId=' + value;
    };

    function btnRevertDefaultDashboard() {
        page.revertDefaultAgentDashboard();
    }

    function btnResetDashboardForAll(id) {
        page.resetDashboardForAll(id);
    }

</script>

");
#nullable restore
#line 343 "C:/PELBEFEN/AKTUALIZACJE/Release_2.4.0/Pelbefen.Web.Console/Views/Dashboards/Toolbar.cshtml"
  
    if (canEditViews)
    {

#line default
#line hidden
#nullable disable
#nullable restore
#line 345 "C:/PELBEFEN/AKTUALIZACJE/Release_2.4.0/Pelbefen.Web.Console/Views/Dashboards/Toolbar.cshtml"
    Write(Html.TargetedTooltip("dashboardOverflowBtn", moreToolsLabel, tooltipWidth));

#line default
#line hidden
#nullable disable
#nullable restore
#line 345 "C:/PELBEFEN/AKTUALIZACJE/Release_2.4.0/Pelbefen.Web.Console/Views/Dashboards/Toolbar.cshtml"
                                                                                
    }

#line default
#line hidden
#nullable disable
        }
        #pragma warning restore 1998
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Pelbefen.Web.ApiClient.ApiContext api { get; private set; } = default!;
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
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<Pelbefen.Web.Console.Models.Core.Dashboards.DashboardToolbarVM> Html { get; private set; } = default!;
    }
}
#pragma warning restore 1591
