#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.Encodings.Web;
    using Microsoft.AspNetCore.Http;
    using Microsoft.AspNetCore.Razor;
    using Kendo.Mvc.UI.Fluent;
    using Kendo.Mvc.UI;
    using Pelbefen.Shared;
    using AutoMapper;
    using Pelbefen.Web.ApiClient;
    using Pelbefen.Web.Console.Models.Settings;
    using Pelbefen.Web.Console.Helpers;
    using Microsoft.Extensions.Localization;
    using Pelbefen.Web.Console.Models;
    using Pelbefen.Web.Console.Services.Navigation;
    using Pelbefen.Web.Console.Extensions.HtmlExtensions;
    using Pelbefen.Web.Console.Extensions.ControlsExtensions;
    using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter;
    using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
    using static Pelbefen.Web.Console.Extensions.HtmlExtensions.TooltipExtensions;
    using Microsoft.AspNetCore.Mvc.Razor;
    using Microsoft.AspNetCore.Mvc.Localization;

    [Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksum(@"Sha256", @"b26082cb6d08e062ecddaa25221b3cb8434f6367c9ae4ecaf0ab9cae3a6cbde9", @"/Views/UIViewDefinitions/Toolbar.cshtml")]
    [Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksum(@"Sha256", @"db91dd00e5d24ce96e9e59023fc534032f8b40a089f1a76530c5780f49b5e553", @"/Views/_ViewImports.cshtml")]
    [Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/UIViewDefinitions/Toolbar.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Views_UIViewDefinitions_Toolbar : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<Pelbefen.Web.Console.Models.ViewDefinitionToolbarVM>
    {
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        private string __tagHelperStringValueBuffer;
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
        private __Generated__HorizonFilterViewComponentTagHelper __HorizonFilterViewComponentTagHelper;
        #pragma warning disable 1998
        public override async global::System.Threading.Tasks.Task ExecuteAsync()
        {
            WriteLiteral("\r\n\r\n");
            
            #nullable restore
#line (3, 2)-(9, 65) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"

    List<UIViewDefinitionVM> definitions = Model.AvalaibleViewDefinitions;

    if (definitions == null)
    {
        var apiviews = await api.UserUIViewDefinitions.GetByKeyAsync(Model.GridName, false, false, false, false);
        definitions = apiviews.Select(x => new UIViewDefinitionVM()
        {
            Id = x.Id,
            Name = x.Name,
            UserIdentityId = x.UserIdentityId,
            DefaultCode = x.DefaultCode,
            IsPredefined = x.IsPredefined,
        }).ToList();
    }

    
#line default
#line hidden
#nullable disable
#nullable restore
#line (11, 10)-(72, 20) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
definitions.ForEach(r => r.Name =  r.Name.Trim() switch {
        "Default client view template" => SharedLocalizer["Default client view template"],
        "Default view template" => SharedLocalizer["Default view template"],
        "Default view" => SharedLocalizer["Default view"],
        "Default Client Template" => SharedLocalizer["Default client template"],
        "Default Agent Template" => SharedLocalizer["Default agent template"],
        "Default" => SharedLocalizer["Default"],
        _ => r.Name
    }
);

#line default
#line hidden
#nullable disable

            
            #nullable restore
#line (74, 2)-(79, 6) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
    if (User.IsAgent() == false)
    {
        definitions = definitions.Where(x => x.IsUser == true && x.IsAgent == false && x.UserIdentityId == User.GetIdentityId()).ToList();
    }
    

#line default
#line hidden
#nullable disable
            
            #nullable restore
#line (82, 2)-(82, 69) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
bool isTypeView = Context.Request.Query.ContainsKey("selectedCITypeId");

#line default
#line hidden
#nullable disable
            
            #nullable restore
#line (83, 2)-(83, 37) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
var prefix = "Toolbar" + Model.GridName;

#line default
#line hidden
#nullable disable
            
            #nullable restore
#line (84, 2)-(84, 74) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
bool gridUnlocked = Context.Request.Query.ContainsKey(Model.GridName + "_unlocked");

#line default
#line hidden
#nullable disable
            
            #nullable restore
#line (85, 2)-(85, 132) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
bool alwaysShowAddButton = Model.GridName.Contains("GridAssets") || Model.GridName.Contains("GridConfigurationItems");

#line default
#line hidden
#nullable disable
            
            #nullable restore
#line (86, 2)-(86, 33) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
IFilter filter = null;

#line default
#line hidden
#nullable disable
            
            #nullable restore
#line (87, 5)-(87, 39) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
var gridReport = Model.Report as IGridReport;

#line default
#line hidden
#nullable disable
            
            #nullable restore
#line (89, 6)-(91, 20) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
    if (gridReport?.Filter is not null)
    {
        filter = gridReport.Filter;
    }

#line default
#line hidden
#nullable disable
            
            #nullable restore
#line (94, 2)-(94, 34) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
string showAssetTreeView = "";

#line default
#line hidden
#nullable disable
            
            #nullable restore
#line (95, 7)-(98, 19) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
    if (Model.Report.Key == "GridAssets" || Model.Report.Key == "GridTreeAssets")
    {
        showAssetTreeView = await api.Configuration.GetConfigurationValue(ConfigurationKey.ShowAssetTreeView);
    }

#line default
#line hidden
#nullable disable

            
            #nullable restore
#line (100, 5)-(100, 115) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
bool canEdit = User.HasPermission(PermissionCode.PossibilityToEditDefaultViewDefinitions) || User.HasPermission(PermissionCode.PossibilityToEditViewDefinitions);

#line default
#line hidden
#nullable disable
            
            #nullable restore
#line (101, 5)-(101, 76) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
string dashboardActions = Localizer["View actions"].Value;

#line default
#line hidden
#nullable disable
            
            #nullable restore
#line (102, 5)-(102, 76) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
string dashboardSelect = Localizer["Select view"].Value;

#line default
#line hidden
#nullable disable
            
            #nullable restore
#line (103, 5)-(103, 65) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
string editViewLabel = Localizer["Edit view"].Value;

#line default
#line hidden
#nullable disable
            
            #nullable restore
#line (104, 5)-(107, 7) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
var tooltipOption = new TooltipOption()
    {
        Width = null,
        Deferred = true
    };

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n\r\n<!--  User settings start -->\r\n<div class=\"box margin-bottom-10 \">\r\n    ");
            Write(Html.Kendo<ViewDefinitionToolbarVM>().ToolBar().Name("" + prefix + "" + "gridToolbar").HtmlAttributes(new Dictionary<string, object>()
                                             {
                                                 { "style", "border:0; background: transparent;" },
                                                 { "aria-label", dashboardActions }
                                             })
        .Items(cfg =>
        {
            if (User.IsAgent())
            {

#line default
#line hidden
#nullable disable

#nullable restore
#line (117, 17)-(118, 70) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
                
                if (gridUnlocked == false)
                {

#line default
#line hidden
#nullable disable

#nullable restore
#line (121, 21)-(121, 41) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
var reportName = Model.Report.Key;

#line default
#line hidden
#nullable disable

#nullable restore
#line (122, 21)-(130, 30) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
                    if (reportName is "GridIssues" or "KanbanIssues")
                    {
                        cfg.Add()
                                    .Primary(false)
                                    .Type(CommandType.ButtonGroup)
                                    .Buttons(b =>
                                    {
                                        b.Add().Togglable(true).HtmlAttributes(ToTitleAndAriaLabel(Localizer["Grid view"].Value)).Url("/Issues").Selected(Model.Report.Key == "GridIssues").Icon("grid");
                                        b.Add().Togglable(true).HtmlAttributes(ToTitleAndAriaLabel(Localizer["Kanban view"].Value)).Url("/Issues/Kanban").Selected(Model.Report.Key == "KanbanIssues").Icon("display-flex");
                                    });
                    }

#line default
#line hidden
#nullable disable

#nullable restore
#line (132, 21)-(132, 41) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
reportName = Model.Report.Key;

#line default
#line hidden
#nullable disable

#nullable restore
#line (133, 21)-(141, 30) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
                    if (reportName is "GridAssets" or "GridTreeAssets")
                    {
                        cfg.Add()
                                   .Primary(false)
                                   .Type(CommandType.ButtonGroup)
                                   .Buttons(b =>
                                   {
                                       b.Add().Togglable(true).HtmlAttributes(ToTitleAndAriaLabel(Localizer["Grid view"].Value)).Url("/Assets").Selected(Model.Report.Key == "GridAssets").Icon("grid");
                                       if (showAssetTreeView == "1")
                                       {
                                           b.Add().Togglable(true).HtmlAttributes(ToTitleAndAriaLabel(Localizer["Tree view"].Value)).Url("/Assets/AssetTreeGrid").Selected(Model.Report.Key == "GridTreeAssets").Icon("categorize");

                                       }
                                   });
                    }

#line default
#line hidden
#nullable disable

#nullable restore
#line (143, 17)-(143, 56) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
                }

#line default
#line hidden
#nullable disable

#nullable restore
#line (146, 17)-(160, 18) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
                if (Model.Report.Key != "AssetTreeView")
                {
                    if (filter is not null)
                    {
                        cfg.AddSeparator();
                        cfg.Add()
                            .Template<ViewDefinitionToolbarVM>(Html.Kendo<ViewDefinitionToolbarVM>().Template()
                            .AddComponent(c => c.ToggleButton()
                               .Name($"{prefix}btnExtraFilter")
                               .Icon("filter")
                               .Content(Localizer["Advanced filter"].Value)
                               .Events(e => e.Toggle($"{prefix}toogleExtraFilter"))
                               .Deferred(true))
                             );
                    }

#line default
#line hidden
#nullable disable

#nullable restore
#line (162, 13)-(163, 135) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
                    if (User.HasPermission(PermissionCode.PossibilityToEditDefaultViewDefinitions))
                    {
                        cfg.Add()
                        .Type(CommandType.Button)
                        .Icon("arrow-rotate-cw")
                        .Text(Localizer["Apply for all"].Value)
                        .Id($"{prefix}resetViewsBtn")
                        .Click($"{prefix}resetViewHandler")
                        .HtmlAttributes(new { title = Localizer["Reset"].Value });
                    }

#line default
#line hidden
#nullable disable

#nullable restore
#line (167, 18)-(172, 11) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
                    cfg.Add()
                   .Type(CommandType.Separator);

#line default
#line hidden
#nullable disable

#nullable restore
#line (176, 18)-(186, 13) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
                    if (!isTypeView)
                    {
                        if (User.HasPermission(PermissionCode.PossibilityToEditDefaultViewDefinitions) || User.HasPermission(PermissionCode.PossibilityToEditViewDefinitions))
                        {
                            cfg.Add()
                               .Type(CommandType.Button)
                               .Icon("plus")
                               .Text(Localizer["Add view"].Value)
                               .Click($"{prefix}createNewView")
                               .Id($"{prefix}addViewBtn")
                               .Overflow(ShowInOverflowPopup.Always);
                        }
                    }

#line default
#line hidden
#nullable disable

#nullable restore
#line (192, 17)-(200, 25) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
                    // Dashboard dropdown
                    cfg.Add()
                    .Template($"<span id='{prefix}viewTypeWrap'><input id='{prefix}viewTypeDropdown' style='min-width: 350px;' /></span>")
                    .Overflow(ShowInOverflowPopup.Auto);

#line default
#line hidden
#nullable disable

#nullable restore
#line (203, 13)-(226, 71) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
                    //tooltip target
                    if (User.HasPermission(PermissionCode.PossibilityToEditDefaultViewDefinitions) || User.HasPermission(PermissionCode.PossibilityToEditViewDefinitions))
                    {
                        // Modify dashboard properties item
                        cfg.Add()
                        .Type(CommandType.Button)
                        .Id($"{prefix}editViewBtn")
                        .Icon("wrench")
                        .HtmlAttributes(new Dictionary<string, object>()
                        {
                            { "style", "border:0;" },
                            { "aria-label", editViewLabel }
                        })
                        .Click($"{prefix}editViewHandler");

                        if (gridUnlocked && Model.Report.Editable)
                        {
                        // Edit menu
                        cfg.Add()
                       .Type(CommandType.SplitButton)
                       .Primary(true)
                       .Hidden(true)
                       .Id($"{prefix}btnDropdown")
                       .Icon("save")
                       .Text(Localizer["Save view"].Value)
                       .Click($"{prefix}viewClickHandler")
                       .MenuButtons(button =>
                       {
                           // Rename toolbar button
                           button.Add()
                                   .Icon("pencil")
                                   .Text(Localizer["Edit view"].Value)
                                   .Id($"{prefix}btnRenameDashboard");

                           // Delete toolbar button
                           button.Add()
                                   .Icon("trash")
                                   .HtmlAttributes(new { style = "border:0;" })
                                   .Text(Localizer["Delete view"].Value)
                                   .Id($"{prefix}deleteViewBtn");
                       });

                            cfg.Add()
                            .Type(CommandType.Button)
                            .Text(Localizer["Cancel changes"].Value)
                            .Icon("x")
                            .Id("btnCancelEditDashboard")
                            .Click("function(){ btnCancelEditDashboard(); }")
                            .Hidden(true);
                        }
                        else
                        {

                            cfg.Add()
                           .Type(CommandType.SplitButton)
                           .Hidden(true)
                           .Icon("pencil")
                           .Id($"{prefix}btnRenameDashboard")
                           .Text(Localizer["Edit dashboard"].Value)
                           .Click($"{prefix}viewClickHandler")
                           .MenuButtons(button =>
                           {
                               // Delete toolbar button

        button.Add()
                                       .Icon("trash")
                                       .HtmlAttributes(new { style = "border:0;" })
                                       .Text(Localizer["Delete view"].Value)
                                       .Id($"{prefix}deleteViewBtn");
                           });
                        }
                    }
                }
            }
            else
            {
                cfg.Add()
                .Type(CommandType.Separator);

                cfg.Add()
                .Template($"<span id='{prefix}viewTypeWrap'><input id='{prefix}viewTypeDropdown' style='min-width: 350px;' /></span>")
                .Overflow(ShowInOverflowPopup.Auto);

                if (User.HasPermission(PermissionCode.PossibilityToEditDefaultViewDefinitions) || User.HasPermission(PermissionCode.PossibilityToEditViewDefinitions))
                {
#line default
#line hidden
#nullable disable

#nullable restore
#line (234, 21)-(240, 22) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
                    if (!gridUnlocked && Model.Report.Editable)
                    {
                        cfg.Add()
                        .Type(CommandType.Button)
                        .ShowText(ShowIn.Overflow)
                        .Text(Localizer["Edit view"].Value)
                        .Icon(gridUnlocked ? "pencil" : "lock")
                        .Click($"{prefix}editViewHandler");
                    }

#line default
#line hidden
#nullable disable



#nullable restore
#line (242, 24)-(246, 22) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
                    if (gridUnlocked && Model.Report.Editable)
                    {
                        cfg.Add()
                        .Type(CommandType.Button)
                        .ShowText(ShowIn.Overflow)
                        .Text(Localizer["Save view"].Value)
                        .Icon("save")
                        .Id($"{prefix}saveViewBtn")
                        .Click(@"function(){toolbar" + prefix + @".saveViewConfiguration();}");
                    }

#line default
#line hidden
#nullable disable



#nullable restore
#line (246, 24)-(247, 25) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"

                }
            }

#line default
#line hidden
#nullable disable

#nullable restore
#line (248, 17)-(249, 36) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
        })
        .Deferred(true));
        
        #line default
        #line hidden
        #nullable disable
        
        WriteLiteral("\r\n\r\n");
        
        #nullable restore
#line (255, 5)-(256, 108) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"

#line default
#line hidden
#nullable disable

        WriteLiteral("    ");
        
        #nullable restore
#line (256, 28)-(256, 113) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
Write(Html.TargetedTooltip(prefix + "viewTypeWrap", dashboardSelect, tooltipOption));

#line default
#line hidden
#nullable disable
        WriteLiteral("\r\n");
        
        #nullable restore
#line (257, 5)-(258, 28) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
        if (canEdit)
        {

#line default
#line hidden
#nullable disable
        
        #nullable restore
#line (258, 28)-(258, 114) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
      Write(Html.TargetedTooltip(prefix + "editViewBtn", editViewLabel, tooltipOption));

#line default
#line hidden
#nullable disable
        
        #nullable restore
#line (258, 115)-(259, 9) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
        }

#line default
#line hidden
#nullable disable
        WriteLiteral("\r\n");
        
        #nullable restore
#line (260, 9)-(261, 9) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
      


#line default
#line hidden
#nullable disable

        
        #nullable restore
#line (261, 11)-(269, 13) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
    if (filter is not null)
    {

#line default
#line hidden
#nullable disable

        WriteLiteral("        <div");
        BeginWriteAttribute("id", " id=\"", 14009, "\"", 14041, 2);
        WriteAttributeValue("", 14014, prefix, 14014, 9, false);
        WriteAttributeValue("", 14023, "extraFilterWrapper", 14023, 18, true);
        EndWriteAttribute();
        WriteLiteral(" class=\'collapse\'>\r\n            <div class=\"k-panel m-2 p-3\">\r\n                <input type=\"hidden\"");
        BeginWriteAttribute("name", " name=\"", 14141, "\"", 14169, 2);
        WriteAttributeValue("", 14148, prefix, 14148, 9, false);
        WriteAttributeValue("", 14157, "extraFilters", 14157, 12, true);
        EndWriteAttribute();
        WriteLiteral(" id=\"filters\" />\r\n                ");
        __tagHelperExecutionContext = __tagHelperScopeManager.Begin("vc:horizon-filter", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "b26082cb6d08e062ecddaa25221b3cb8434f6367c9ae4ecaf0ab9cae3a6cbde922211", async() => {
        }
        );
        __HorizonFilterViewComponentTagHelper = CreateTagHelper<__Generated__HorizonFilterViewComponentTagHelper>();
        __tagHelperExecutionContext.Add(__HorizonFilterViewComponentTagHelper);
#nullable restore
#line (267, 55)-(267, 61) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
__HorizonFilterViewComponentTagHelper.filter = filter;

#line default
#line hidden
#nullable disable
        __tagHelperExecutionContext.AddTagHelperAttribute("filter", __HorizonFilterViewComponentTagHelper.filter, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
        if (!__tagHelperExecutionContext.Output.IsContentModified)
        {
            await __tagHelperExecutionContext.SetOutputContentAsync();
        }
        Write(__tagHelperExecutionContext.Output);
        __tagHelperExecutionContext = __tagHelperScopeManager.End();
        WriteLiteral("\r\n            </div>\r\n        </div>\r\n");
#nullable restore
#line (270, 5)-(271, 35) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
    }

#line default
#line hidden
#nullable disable
            WriteLiteral("</div>\r\n<!--User settings end-->\r\n\r\n<script>\r\n    var toolbar");
#nullable restore
#line (275, 16)-(275, 21) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
           Write(prefix);

#line default
#line hidden
#nullable disable
            WriteLiteral(" = null;\r\n\r\n    // \'k-split-button-arrow,k-button,k-button-md,k-rounded-md,k-button-solid, k-button-solid-primary, k-icon-button\'\r\n\r\n    $(function () {\r\n        if (\"");
#nullable restore
#line (281, 14)-(281, 36) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
       Write(Model.GridName);

#line default
#line hidden
#nullable disable
            WriteLiteral("\" == \"TreeViewAssets\") return;\r\n        $(document).ready(function () {\r\n\r\n            var grid = ");
#nullable restore
#line (284, 24)-(284, 224) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
                 Write(Html.Raw(Model.ViewType == UIViewType.Grid ? "new HorizonGrid(\"" + Model.GridName + "\")" : (Model.ViewType == UIViewType.Kanban ? "new HorizonKanban(\"" + Model.GridName + "\")" : "new HorizonTreeList(\"" + Model.GridName + "\")")));

#line default
#line hidden
#nullable disable
            WriteLiteral(";\r\n\r\n\r\n\r\n            toolbar");
#nullable restore
#line (288, 23)-(288, 28) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
             Write(prefix);

#line default
#line hidden
#nullable disable
            WriteLiteral(" = new ToolbarPartial(grid, \'");
#nullable restore
#line (288, 50)-(288, 86) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
         Write(Model.SelectedViewDefinition);

#line default
#line hidden
#nullable disable
            WriteLiteral("\');\r\n            toolbar");
#nullable restore
#line (289, 23)-(289, 28) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
             Write(prefix);

#line default
#line hidden
#nullable disable
            WriteLiteral(".initialize(");
#nullable restore
#line (289, 37)-(291, 179) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
                              Write(Html.Raw("[" + string.Join(',', definitions.OrderByDescending(x => x.UserIdentityId).ThenBy(x => x.Name)
                                                                           .Select(d => $"{{ text: \"{JavaScriptEncoder.Default.Encode(d.Name ?? "")}\", value: \"{d.Id}\", isPredefined: {(d.IsPredefined ? "true" : "false")} }}")) + "]"));

#line default
#line hidden
#nullable disable
            WriteLiteral(");\r\n\r\n            var toolbar = $(\"#");
#nullable restore
#line (293, 31)-(293, 36) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
           Write(prefix);

#line default
#line hidden
#nullable disable
            WriteLiteral("gridToolbar\").data(\"kendoToolBar\");\r\n            console.log(\"toolbar\", toolbar);\r\n\r\n");
#nullable restore
#line (295, 13)-(302, 19) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
            if (filter is not null)
            {


#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n                            var extraFilter = $(\'#");
#nullable restore
#line (297, 51)-(297, 62) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
                                       Write(filter.Key);

#line default
#line hidden
#nullable disable
            WriteLiteral("\').data(\'kendoFilter\');\r\n                            var dataSource = grid.component.dataSource;\r\n\r\n\r\n                            extraFilter.bind(\'change\', function (e) {\r\n                                dataSource.filter(e.expression);\r\n                            dataSource.read();\r\n                            var filterButton = $(\'[name=");
#nullable restore
#line (304, 82)-(304, 87) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
                                                                          Write(prefix);

#line default
#line hidden
#nullable disable
            WriteLiteral("btnExtraFilter]\').data(\'kendoToggleButton\');\r\n                                                    //filterButton.badge.text(Filter.countFilters(extraFilter));\r\n                                            });\r\n\r\n                            var savedFilters = JSON.parse(\'");
#nullable restore
#line (308, 60)-(308, 136) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
                                                                                    Write(Html.Raw(JavaScriptEncoder.Default.Encode(filter.Expression ?? "{}")));

#line default
#line hidden
#nullable disable
            WriteLiteral("\');\r\n                            var savedFiltersExpression = new Filter().prepareExpression(savedFilters);\r\n                            if(!$.isEmptyObject(savedFiltersExpression)){\r\n                                //dataSource._filter = savedFiltersExpression;\r\n                            }\r\n\r\n                    ");
#nullable restore
#line (313, 21)-(313, 28) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
                       }

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n");
#nullable restore
#line (314, 13)-(328, 19) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
            if (gridUnlocked)
            {


#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n                            toolbar.show($(\"#");
#nullable restore
#line (316, 45)-(316, 50) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
                                   Write(prefix);

#line default
#line hidden
#nullable disable
            WriteLiteral("btnRenameDashboard\"));\r\n                            toolbar.show($(\"#");
#nullable restore
#line (317, 45)-(317, 50) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
                                   Write(prefix);

#line default
#line hidden
#nullable disable
            WriteLiteral("btnDropdown\"));\r\n                            toolbar.hide($(\"#");
#nullable restore
#line (318, 45)-(318, 50) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
                                   Write(prefix);

#line default
#line hidden
#nullable disable
            WriteLiteral("editViewBtn\"));\r\n                            toolbar.show($(\"#btnCancelEditDashboard\"));\r\n\r\n");
#nullable restore
#line (320, 29)-(323, 36) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
                                if (!alwaysShowAddButton)
                                {


#line default
#line hidden
#nullable disable
            WriteLiteral(" toolbar.hide($(\"#");
#nullable restore
#line (322, 47)-(322, 52) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
                                           Write(prefix);

#line default
#line hidden
#nullable disable
            WriteLiteral("addViewBtn\")); ");
#nullable restore
#line (322, 64)-(323, 36) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
                                }

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n                        //$(\"#");
#nullable restore
#line (324, 47)-(324, 52) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
                                   Write(prefix);

#line default
#line hidden
#nullable disable
            WriteLiteral("dashboardDropdown\").data(\"kendoDropDownList\").enable(false);\r\n\r\n                    ");
#nullable restore
#line (326, 21)-(326, 28) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
                       }
                       else
                       {

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n                            toolbar.hide($(\"#");
#nullable restore
#line (328, 45)-(328, 50) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
                                   Write(prefix);

#line default
#line hidden
#nullable disable
            WriteLiteral("btnRenameDashboard\"));\r\n                            toolbar.hide($(\"#");
#nullable restore
#line (329, 45)-(329, 50) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
                                   Write(prefix);

#line default
#line hidden
#nullable disable
            WriteLiteral("btnDropdown\"));\r\n                            toolbar.show($(\"#");
#nullable restore
#line (330, 45)-(330, 50) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
                                   Write(prefix);

#line default
#line hidden
#nullable disable
            WriteLiteral("editViewBtn\"));\r\n                            toolbar.hide($(\"#btnCancelEditDashboard\"));\r\n                    ");
#nullable restore
#line (332, 21)-(332, 28) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
                       }

#line default
#line hidden
#nullable disable
            WriteLiteral("                });\r\n    });\r\n\r\n    function ");
#nullable restore
#line (335, 13)-(335, 18) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
         Write(prefix);

#line default
#line hidden
#nullable disable
            WriteLiteral("toogleExtraFilter(e) {\r\n        var extraFilter = $(\'#");
#nullable restore
#line (336, 34)-(336, 53) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
                      Write(filter?.Key);

#line default
#line hidden
#nullable disable
            WriteLiteral("\').data(\'kendoFilter\');\r\n        var filterButton = $(\'[name=");
#nullable restore
#line (337, 34)-(337, 39) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
                                   Write(prefix);

#line default
#line hidden
#nullable disable
            WriteLiteral("btnExtraFilter]\').data(\'kendoToggleButton\');\r\n        //filterButton.badge.text(Filter.countFilters(extraFilter));\r\n        $(\'#");
#nullable restore
#line (339, 14)-(339, 19) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
       Write(prefix);

#line default
#line hidden
#nullable disable
            WriteLiteral("extraFilterWrapper\').toggleClass(\'collapse\', !e.checked);\r\n    }\r\n\r\n    function ");
#nullable restore
#line (342, 15)-(342, 20) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
         Write(prefix);

#line default
#line hidden
#nullable disable
            WriteLiteral("createNewView(e) {\r\n        toolbar");
#nullable restore
#line (343, 16)-(343, 21) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
             Write(prefix);

#line default
#line hidden
#nullable disable
            WriteLiteral(".createNewModal(function () {\r\n            location.reload();\r\n        });\r\n    }\r\n\r\n    function ");
#nullable restore
#line (347, 13)-(347, 18) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
         Write(prefix);

#line default
#line hidden
#nullable disable
            WriteLiteral("editViewHandler(e) {\r\n");
#nullable restore
#line (348, 13)-(365, 19) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
            if (gridUnlocked)
            {


#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n                        toolbar");
#nullable restore
#line (350, 32)-(350, 37) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
                             Write(prefix);

#line default
#line hidden
#nullable disable
            WriteLiteral(".editModal(function () {\r\n                            location.reload();\r\n                                        });\r\n                ");
#nullable restore
#line (353, 21)-(353, 28) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
                       }
                       else
                       {


#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n                        var searchParams = new URLSearchParams(window.location.search);\r\n\r\n                        // Collect keys that end with \"unlocked\"\r\n                        for (const key of [...searchParams.keys()]) {\r\n                                            if (key.endsWith(\"_unlocked\")) {\r\n                            searchParams.delete(key);\r\n                                            }\r\n                                        }\r\n\r\n                        searchParams.set(\'");
#nullable restore
#line (365, 44)-(365, 72) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
                                    Write(Model.GridName + "_unlocked");

#line default
#line hidden
#nullable disable
            WriteLiteral("\', true);\r\n                        window.location.search = searchParams.toString();\r\n                ");
#nullable restore
#line (367, 21)-(367, 28) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
                       }

#line default
#line hidden
#nullable disable
            WriteLiteral("            }\r\n\r\n    function ");
#nullable restore
#line (370, 13)-(370, 18) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
         Write(prefix);

#line default
#line hidden
#nullable disable
            WriteLiteral("resetViewHandler(e) {\r\n        toolbar");
#nullable restore
#line (371, 16)-(371, 21) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
             Write(prefix);

#line default
#line hidden
#nullable disable
            WriteLiteral(".resetViews();\r\n    }\r\n\r\n    function ");
#nullable restore
#line (374, 13)-(374, 18) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
         Write(prefix);

#line default
#line hidden
#nullable disable
            WriteLiteral("viewClickHandler(e) {\r\n        if (e.id == \'");
#nullable restore
#line (375, 21)-(375, 26) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
           Write(prefix);

#line default
#line hidden
#nullable disable
            WriteLiteral("deleteViewBtn\') {\r\n            toolbar");
#nullable restore
#line (376, 20)-(376, 25) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
                 Write(prefix);

#line default
#line hidden
#nullable disable
            WriteLiteral(".removeView(toolbar");
#nullable restore
#line (376, 50)-(376, 55) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
                                   Write(prefix);

#line default
#line hidden
#nullable disable
            WriteLiteral(".getSelectedViewId());\r\n        }\r\n        //else if (e.id == \'");
#nullable restore
#line (378, 27)-(378, 32) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
               Write(prefix);

#line default
#line hidden
#nullable disable
            WriteLiteral("addViewBtn\') {\r\n        //        toolbar");
#nullable restore
#line (379, 25)-(379, 30) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
                     Write(prefix);

#line default
#line hidden
#nullable disable
            WriteLiteral(".createNewModal(function () {\r\n        //    location.reload();\r\n        //});\r\n        //}\r\n        //else if (e.id == \'");
#nullable restore
#line (384, 27)-(384, 32) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
               Write(prefix);

#line default
#line hidden
#nullable disable
            WriteLiteral("saveViewBtn\') {\r\n        //        toolbar");
#nullable restore
#line (385, 25)-(385, 30) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
                     Write(prefix);

#line default
#line hidden
#nullable disable
            WriteLiteral(".saveViewConfiguration();\r\n        //}\r\n        //else if (e.id == \'");
#nullable restore
#line (387, 27)-(387, 32) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
               Write(prefix);

#line default
#line hidden
#nullable disable
            WriteLiteral("resetViewsBtn\') {\r\n        //        toolbar");
#nullable restore
#line (388, 25)-(388, 30) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
                     Write(prefix);

#line default
#line hidden
#nullable disable
            WriteLiteral(".resetViews();\r\n        //}\r\n        else if (e.id == \'");
#nullable restore
#line (390, 24)-(390, 29) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
           Write(prefix);

#line default
#line hidden
#nullable disable
            WriteLiteral("btnRenameDashboard\') {\r\n            toolbar");
#nullable restore
#line (391, 20)-(391, 25) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
                 Write(prefix);

#line default
#line hidden
#nullable disable
            WriteLiteral(".editModal(function () {\r\n                location.reload();\r\n            });\r\n        }\r\n        else {\r\n            toolbar");
#nullable restore
#line (394, 21)-(394, 26) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
                 Write(prefix);

#line default
#line hidden
#nullable disable
            WriteLiteral(".saveViewConfiguration();\r\n        }\r\n    }\r\n    function btnResetDashboardForAll(id) {\r\n        var page = new DashboardPage(dashboard.module);\r\n        page.resetDashboardForAll(dashboard.config.Id);\r\n    }\r\n\r\n    function btnCancelEditDashboard() {\r\n        const url = new URL(window.location.href);\r\n\r\n        url.searchParams.delete(\"");
#nullable restore
#line (402, 33)-(402, 55) 37 "/Views/UIViewDefinitions/Toolbar.cshtml"
                            Write(Model.GridName);

#line default
#line hidden
#nullable disable
            WriteLiteral("_unlocked\");\r\n\r\n        window.history.replaceState({}, \"\", url.pathname + url.search + url.hash);\r\n        location.reload();\r\n    }\r\n\r\n</script>\r\n");
        }
        #pragma warning restore 1998
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IMapper mapper { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public ApiContext api { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Pelbefen.Web.Console.Helpers.ToolBarBuilder ToolBarBuilder { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IStringLocalizer<SharedResource> SharedLocalizer { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IViewLocalizer Localizer { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public PageNavigationService PageNavigation { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<Pelbefen.Web.Console.Models.ViewDefinitionToolbarVM> Html { get; private set; } = default!;
        #nullable disable

        internal static Dictionary<string, object> ToTitleAndAriaLabel(string label)
        {
            return new Dictionary<string, object>()
            {
                { "title", label },
                { "aria-label", label }
            };
        }

        [global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlTargetElement("vc:horizon-filter")]
        public class __Generated__HorizonFilterViewComponentTagHelper : global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelper
        {
            private readonly global::Microsoft.AspNetCore.Mvc.IViewComponentHelper __helper;

            public __Generated__HorizonFilterViewComponentTagHelper(global::Microsoft.AspNetCore.Mvc.IViewComponentHelper helper)
            {
                __helper = helper;
            }

            [global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeNotBoundAttribute]
            [global::Microsoft.AspNetCore.Mvc.ViewFeatures.ViewContextAttribute]
            public global::Microsoft.AspNetCore.Mvc.Rendering.ViewContext ViewContext { get; set; }

            public Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter.IFilter filter { get; set; }

            public override async global::System.Threading.Tasks.Task ProcessAsync(global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperContext __context, global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperOutput __output)
            {
                (__helper as global::Microsoft.AspNetCore.Mvc.ViewFeatures.IViewContextAware)?.Contextualize(ViewContext);
                global::Microsoft.AspNetCore.Html.IHtmlContent __content = await __helper.InvokeAsync("HorizonFilter", ProcessInvokeAsyncArgs(__context));
                __output.TagName = null;
                __output.Content.SetHtmlContent(__content);
            }

            private Dictionary<string, object> ProcessInvokeAsyncArgs(global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperContext __context)
            {
                var args = new Dictionary<string, object>();
                if (__context.AllAttributes.ContainsName("filter"))
                {
                    args["filter"] = filter;
                }
                return args;
            }
        }
    }
}
#pragma warning restore 1591
