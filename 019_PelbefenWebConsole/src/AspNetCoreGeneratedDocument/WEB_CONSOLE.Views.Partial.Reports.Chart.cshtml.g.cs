#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    #line default
    #line hidden
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Threading.Tasks;
    using global::Microsoft.AspNetCore.Builder;
    using global::Microsoft.AspNetCore.Authorization;
    using global::Microsoft.AspNetCore.Components;
    using global::Microsoft.AspNetCore.Diagnostics;
    using global::Microsoft.AspNetCore.Hosting;
    using global::Microsoft.AspNetCore.Http;
    using global::Microsoft.AspNetCore.Http.HttpResults;
    using global::Microsoft.AspNetCore.HttpLogging;
    using global::Microsoft.AspNetCore.HttpOverrides;
    using global::Microsoft.AspNetCore.Mvc;
    using global::Microsoft.AspNetCore.Mvc.Localization;
    using global::Microsoft.AspNetCore.Rewrite;
    using global::Microsoft.AspNetCore.Routing;
    using global::Microsoft.AspNetCore.StaticFiles;
    using global::Microsoft.AspNetCore.WebSockets;
    using global::Pelbefen.Web.Console;
    using global::Pelbefen.Web.Console.Models;
    
    #line default
    #line hidden
    #nullable restore
    #line (5,2)-(5,115) 4 "/Views/Partial/Reports/Chart.cshtml"
using Pelbefen.Web.Console.Controllers;

#line default
#line hidden
#nullable disable
#nullable restore
    #line (6,2)-(6,51) 4 "/Views/Partial/Reports/Chart.cshtml"
using Pelbefen.Web.Console.Helpers;

#line default
#line hidden
#nullable disable
#nullable restore
    #line (7,2)-(7,55) 4 "/Views/Partial/Reports/Chart.cshtml"
using Pelbefen.Web.Console.Models.Reports;

#line default
#line hidden
#nullable disable
#nullable restore
    #line (8,2)-(8,58) 4 "/Views/Partial/Reports/Chart.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
    #line (9,2)-(9,27) 4 "/Views/Partial/Reports/Chart.cshtml"

#line default
#line hidden
#nullable disable
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"9cac7d5b7e06fd8be961fdba47ffe8e5c2c7382892e6f8670b652ce0b7905ff3", @"/Views/Partial/Reports/Chart.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"db91dd00e5d24ce96e9e59023fc534032f8b40a089f1a76530c5780f49b5e553", @"/Views/_ViewImports.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Partial/Reports/Chart.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Views_Partial_Reports_Chart : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<Pelbefen.Web.Console.Models.Reports.ReportDefinitionVM>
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
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.PartialTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper;
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("name", "~/Views/Partial/Reports/Counter.cshtml", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.ScriptTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper;
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_1 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("id", new global::Microsoft.AspNetCore.Html.HtmlString("template_pie"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_2 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("type", "text/x-kendo-template", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        #pragma warning disable 1998
        public override async global::System.Threading.Tasks.Task ExecuteAsync()
        {
            WriteLiteral("\r\n");
            WriteLiteral("\r\n");
#nullable restore
#line (11,2)-(43,4) 6 "/Views/Partial/Reports/Chart.cshtml"

string category = ViewBag.FilterName;
string uniqueId = Guid.NewGuid().ToString().Replace("-", "_");
string chartId = $"chart_{uniqueId}";
string counterId = $"counter_{uniqueId}";
string gridId = $"grid_{uniqueId}";
var gridStyle = "height:100%;";

if (Model.IsNewCloseDynamic())
{
    gridStyle = string.Empty;
}

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n<div");
            BeginWriteAttribute("name", " name=\"", 546, "\"", 561, 1);
#nullable restore
#line (46,15)-(46,22) 6 "/Views/Partial/Reports/Chart.cshtml"
WriteAttributeValue("", 553, chartId, 553, 8, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            BeginWriteAttribute("id", " id=\"", 562, "\"", 575, 1);
#nullable restore
#line (46,23)-(46,30) 6 "/Views/Partial/Reports/Chart.cshtml"
WriteAttributeValue("", 567, chartId, 567, 8, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(" style=\"height:100%;width:100%;\"></div>\r\n<div");
            BeginWriteAttribute("name", " name=\"", 621, "\"", 638, 1);
#nullable restore
#line (47,15)-(47,24) 6 "/Views/Partial/Reports/Chart.cshtml"
WriteAttributeValue("", 628, counterId, 628, 10, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            BeginWriteAttribute("id", " id=\"", 639, "\"", 654, 1);
#nullable restore
#line (47,25)-(47,34) 6 "/Views/Partial/Reports/Chart.cshtml"
WriteAttributeValue("", 644, counterId, 644, 10, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(" style=\"height:100%;\">");
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("partial", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.SelfClosing, "9cac7d5b7e06fd8be961fdba47ffe8e5c2c7382892e6f8670b652ce0b7905ff38804", async() => {
            }
            );
            __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.PartialTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper);
            __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Name = (string)__tagHelperAttribute_0.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_0);
            __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Model = (object)Model;
            __tagHelperExecutionContext.AddTagHelperAttribute("model", __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Model, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("</div>\r\n<div");
            BeginWriteAttribute("name", " name=\"", 760, "\"", 774, 1);
#nullable restore
#line (48,15)-(48,21) 6 "/Views/Partial/Reports/Chart.cshtml"
WriteAttributeValue("", 767, gridId, 767, 7, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            BeginWriteAttribute("id", " id=\"", 775, "\"", 787, 1);
#nullable restore
#line (48,23)-(48,29) 6 "/Views/Partial/Reports/Chart.cshtml"
WriteAttributeValue("", 780, gridId, 780, 7, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            BeginWriteAttribute("style", " style=\"", 788, "\"", 806, 1);
#nullable restore
#line (48,36)-(48,46) 6 "/Views/Partial/Reports/Chart.cshtml"
WriteAttributeValue("", 796, gridStyle, 796, 10, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral("></div>\r\n\r\n");
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("script", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "9cac7d5b7e06fd8be961fdba47ffe8e5c2c7382892e6f8670b652ce0b7905ff311565", async() => {
                WriteLiteral("\r\n    <div style=\"max-width:150px;\">#: category # <br />#= value #</div>\r\n");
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
#nullable restore
#line (59,2)-(72,4) 4 "/Views/Partial/Reports/Chart.cshtml"
if (Model.IsNewCloseDynamic())
{

#line default
#line hidden
#nullable disable
            WriteLiteral("    <div class=\"p-2\">\r\n        <span>x</span>/<span>x</span>\r\n        -\r\n        <span>");
#nullable restore
#line (71,12)-(71,35) 4 "/Views/Partial/Reports/Chart.cshtml"
           Write(Localizer["New"]?.Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</span>/<span>");
#nullable restore
#line (71,45)-(71,70) 4 "/Views/Partial/Reports/Chart.cshtml"
           Write(Localizer["Closed"]?.Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</span>\r\n    </div>\r\n");
#nullable restore
#line 72 "/Views/Partial/Reports/Chart.cshtml"
}

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n<script>\r\n    window.ReportWidgets = window.ReportWidgets || {};\r\n    window.ReportWidgets[\'");
#nullable restore
#line (76,28)-(76,38) 4 "/Views/Partial/Reports/Chart.cshtml"
                       Write(uniqueId);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"'] = (function() {

        let aggregateFieldGlobal = """";
        let subAggregateFieldGlobal = """";
        let reportId;
        let unitType;
        let worklogColumn;
        let unitTypeMask;
        let uiViewDefinitionId;
        let scheduleDefinitionId;

        let toolbar = [];
        let actions = {};

        function init() {
            var expression = JSON.parse(");
#nullable restore
#line (94,41)-(94,109) 4 "/Views/Partial/Reports/Chart.cshtml"
            Write(Html.Raw(Json.Serialize(Model.Configuration.Filters)));

#line default
#line hidden
#nullable disable
            WriteLiteral(", json_deserialize_helper);\r\n            var data = ");
#nullable restore
#line (95,24)-(95,94) 4 "/Views/Partial/Reports/Chart.cshtml"
            Write(Html.Raw(Json.Serialize(Model.Filter.DataSource.RouteData)));

#line default
#line hidden
#nullable disable
            WriteLiteral(";\r\n            var action = \"");
#nullable restore
#line (96,27)-(96,56) 4 "/Views/Partial/Reports/Chart.cshtml"
                    Write(Model.Filter.DataSource.ReadAction);

#line default
#line hidden
#nullable disable
            WriteLiteral("\";\r\n            var controller = \"");
#nullable restore
#line (97,30)-(97,61) 4 "/Views/Partial/Reports/Chart.cshtml"
                        Write(Model.Filter.DataSource.ReadController);

#line default
#line hidden
#nullable disable
            WriteLiteral("\";\r\n            var categoryField = ");
#nullable restore
#line (98,34)-(98,80) 4 "/Views/Partial/Reports/Chart.cshtml"
                           Write(Html.Raw(Json.Serialize(Convert.ToString(Model.Configuration.CategoryField) ?? "")));

#line default
#line hidden
#nullable disable
            WriteLiteral(";\r\n            var field = \"");
#nullable restore
#line (99,26)-(99,53) 4 "/Views/Partial/Reports/Chart.cshtml"
                    Write(Model.Configuration.Field);

#line default
#line hidden
#nullable disable
            WriteLiteral("\";\r\n            var aggregate = \"");
#nullable restore
#line (100,30)-(100,61) 4 "/Views/Partial/Reports/Chart.cshtml"
                        Write(Model.Configuration.Aggregate);

#line default
#line hidden
#nullable disable
            WriteLiteral("\";\r\n            var metricsItem = \"");
#nullable restore
#line (101,31)-(101,66) 4 "/Views/Partial/Reports/Chart.cshtml"
                         Write(Model.Configuration.MetricsItem);

#line default
#line hidden
#nullable disable
            WriteLiteral("\";\r\n            var isGroupped = \"");
#nullable restore
#line (102,31)-(102,63) 4 "/Views/Partial/Reports/Chart.cshtml"
                         Write(Model.Configuration.IsGrouped);

#line default
#line hidden
#nullable disable
            WriteLiteral("\" == \"True\";\r\n            var isStacked = \"");
#nullable restore
#line (103,30)-(103,62) 4 "/Views/Partial/Reports/Chart.cshtml"
                        Write(Model.Configuration.IsStacked);

#line default
#line hidden
#nullable disable
            WriteLiteral("\" == \"True\";\r\n            var type = \"");
#nullable restore
#line (104,25)-(104,60) 4 "/Views/Partial/Reports/Chart.cshtml"
                   Write(Model.ChartType.ToString().ToLower());

#line default
#line hidden
#nullable disable
            WriteLiteral("\";\r\n            var seriesName = \"");
#nullable restore
#line (105,31)-(105,61) 4 "/Views/Partial/Reports/Chart.cshtml"
                         Write(Model.Configuration.Name);

#line default
#line hidden
#nullable disable
            WriteLiteral("\";\r\n            var title = ");
#nullable restore
#line (106,26)-(106,55) 4 "/Views/Partial/Reports/Chart.cshtml"
                    Write(Html.Raw(Json.Serialize(Convert.ToString(Model.Configuration.Title) ?? "")));

#line default
#line hidden
#nullable disable
            WriteLiteral(";\r\n            var condition = ");
#nullable restore
#line (107,30)-(107,64) 4 "/Views/Partial/Reports/Chart.cshtml"
                        Write(Html.Raw(Json.Serialize(Convert.ToString(Model.Configuration.Condition) ?? "")));

#line default
#line hidden
#nullable disable
            WriteLiteral(";\r\n            var conditionValue = ");
#nullable restore
#line (108,33)-(108,75) 4 "/Views/Partial/Reports/Chart.cshtml"
                           Write(Html.Raw(Json.Serialize(Model.Configuration.ConditionValue)));

#line default
#line hidden
#nullable disable
            WriteLiteral(";\r\n            var aggregateField = \"");
#nullable restore
#line (109,34)-(109,69) 4 "/Views/Partial/Reports/Chart.cshtml"
                           Write(Model.Configuration.AggregateField);

#line default
#line hidden
#nullable disable
            WriteLiteral("\";\r\n            var subAggregateField = \"");
#nullable restore
#line (110,37)-(110,75) 4 "/Views/Partial/Reports/Chart.cshtml"
                              Write(Model.Configuration.SubAggregateField);

#line default
#line hidden
#nullable disable
            WriteLiteral("\";\r\n            var dateAggregate = \"");
#nullable restore
#line (111,34)-(111,69) 4 "/Views/Partial/Reports/Chart.cshtml"
                           Write(Model.Configuration.DateAggregate);

#line default
#line hidden
#nullable disable
            WriteLiteral("\";\r\n\r\n            var categoryFieldTitle = \"");
#nullable restore
#line (113,40)-(113,79) 4 "/Views/Partial/Reports/Chart.cshtml"
                                Write(Model.Configuration.CategoryFieldTitle ?? "");

#line default
#line hidden
#nullable disable
            WriteLiteral("\";\r\n            var fieldTitle = \"");
#nullable restore
#line (114,32)-(114,66) 4 "/Views/Partial/Reports/Chart.cshtml"
                        Write(Model.Configuration.FieldTitle ?? "");

#line default
#line hidden
#nullable disable
            WriteLiteral("\";\r\n            var dataTitle = ");
#nullable restore
#line (115,31)-(115,74) 4 "/Views/Partial/Reports/Chart.cshtml"
                         Write(Html.Raw(Json.Serialize(Model.Configuration.MetricsItemTitle ?? "")));

#line default
#line hidden
#nullable disable
            WriteLiteral(";\r\n            var reportType = \"");
#nullable restore
#line (116,31)-(116,64) 4 "/Views/Partial/Reports/Chart.cshtml"
                         Write(Model.ReportDefinitionTypeSystemCode);

#line default
#line hidden
#nullable disable
            WriteLiteral("\";\r\n\r\n            reportId = \"");
#nullable restore
#line (118,25)-(118,36) 4 "/Views/Partial/Reports/Chart.cshtml"
                    Write(Model.Id);

#line default
#line hidden
#nullable disable
            WriteLiteral("\";\r\n            aggregateFieldGlobal = aggregateField;\r\n            subAggregateFieldGlobal = subAggregateField;\r\n            unitType = ");
#nullable restore
#line (121,24)-(121,59) 4 "/Views/Partial/Reports/Chart.cshtml"
                  Write((int)Model.Configuration.UnitType);

#line default
#line hidden
#nullable disable
            WriteLiteral(";\r\n            unitTypeMask = \"");
#nullable restore
#line (122,27)-(122,64) 4 "/Views/Partial/Reports/Chart.cshtml"
                       Write(Model.Configuration.UnitTypeMask);

#line default
#line hidden
#nullable disable
            WriteLiteral("\";\r\n            worklogColumn = \"");
#nullable restore
#line (123,29)-(123,67) 4 "/Views/Partial/Reports/Chart.cshtml"
                        Write(Model.Configuration.WorkLogColumn);

#line default
#line hidden
#nullable disable
            WriteLiteral("\";\r\n            uiViewDefinitionId = \"");
#nullable restore
#line (124,35)-(124,85) 4 "/Views/Partial/Reports/Chart.cshtml"
                            Write(Model.Configuration.UIViewDefinitionId);

#line default
#line hidden
#nullable disable
            WriteLiteral("\";\r\n            scheduleDefinitionId = \"");
#nullable restore
#line (125,38)-(125,90) 4 "/Views/Partial/Reports/Chart.cshtml"
                               Write(Model.Configuration.ScheduleDefinitionId);

#line default
#line hidden
#nullable disable
            WriteLiteral("\";\r\n\r\n            initToolbar(reportType);\r\n            initActions();\r\n\r\n            if (reportType != REPORT_TYPE_USER_DEFINED) {\r\n                action = \'AllBuiltInReportData\';\r\n            }\r\n\r\n            if (type === \"counter\") {\r\n                initCounter(controller, action, data, expression, categoryField);\r\n            } else {\r\n                initChartOrTable(\r\n                    type, controller, action, data, expression,\r\n                    isGroupped, isStacked, field, aggregate, metricsItem,\r\n                    categoryField, condition, conditionValue,\r\n                    categoryFieldTitle, fieldTitle, dataTitle,\r\n                    reportType, aggregateField, subAggregateField, dateAggregate\r\n                );\r\n            }\r\n\r\n            bindToolbarClicks();\r\n        }\r\n\r\n        function initToolbar(reportType) {\r\n");
#nullable restore
#line (151,14)-(151,96) 4 "/Views/Partial/Reports/Chart.cshtml"
            if (User.HasPermission((int)Pelbefen.Shared.PermissionCode.PossibilityToEditReport) && Model.IsPredefined == false)
            {

#line default
#line hidden
#nullable disable
            WriteLiteral("                ");
            WriteLiteral("toolbar = [{ name: \"edit-");
#nullable restore
#line (153,58)-(153,69) 4 "/Views/Partial/Reports/Chart.cshtml"
                                    Write(uniqueId);

#line default
#line hidden
#nullable disable
            WriteLiteral("\", text: translate(\"Edit\"), iconClass: \"k-icon k-i-pencil\" }, \"excel\"];\r\n");
#nullable restore
#line (154,17)-(154,24) 4 "/Views/Partial/Reports/Chart.cshtml"
            }
            else
            {

#line default
#line hidden
#nullable disable
            WriteLiteral("                ");
            WriteLiteral("toolbar = [\"excel\"];\r\n");
#nullable restore
#line (157,17)-(157,24) 4 "/Views/Partial/Reports/Chart.cshtml"
            }

#line default
#line hidden
#nullable disable
            WriteLiteral(@"
            if (reportType == REPORT_TYPE_DORLARIA_SERVICE) {
                toolbar.push({
                    name: ""download-attachments-");
#nullable restore
#line (160,51)-(160,62) 4 "/Views/Partial/Reports/Chart.cshtml"
                                             Write(uniqueId);

#line default
#line hidden
#nullable disable
            WriteLiteral(@""",
                    text: translate(""Download all attachments""),
                    iconClass: ""k-icon k-i-download""
                });
            }
        }

        function initActions() {
            actions = {
                ""k-grid-download-attachments-");
#nullable restore
#line (167,47)-(167,58) 4 "/Views/Partial/Reports/Chart.cshtml"
                                                 Write(uniqueId);

#line default
#line hidden
#nullable disable
            WriteLiteral(@""": function() {
                    window.open('/Reports/GetAttachmentsForReport/");
#nullable restore
#line (168,68)-(168,79) 4 "/Views/Partial/Reports/Chart.cshtml"
                                                               Write(Model.Id);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"');
                },
                ""k-grid-export-excel-server-");
#nullable restore
#line (170,46)-(170,57) 4 "/Views/Partial/Reports/Chart.cshtml"
                                          Write(uniqueId);

#line default
#line hidden
#nullable disable
            WriteLiteral(@""": function() {
                    window.open('/Reports/ExportExcel/");
#nullable restore
#line (171,55)-(171,66) 4 "/Views/Partial/Reports/Chart.cshtml"
                                                        Write(Model.Id);

#line default
#line hidden
#nullable disable
            WriteLiteral("');\r\n                },\r\n                \"k-grid-edit-");
#nullable restore
#line (173,31)-(173,42) 4 "/Views/Partial/Reports/Chart.cshtml"
                            Write(uniqueId);

#line default
#line hidden
#nullable disable
            WriteLiteral(@""": function() {
                    let _pageReports = new ReportsIndexPage();
                    _pageReports.editModal('");
#nullable restore
#line (175,45)-(175,56) 4 "/Views/Partial/Reports/Chart.cshtml"
                                      Write(Model.Id);

#line default
#line hidden
#nullable disable
            WriteLiteral("', ");
#nullable restore
#line (175,62)-(175,88) 4 "/Views/Partial/Reports/Chart.cshtml"
                                           Write(Html.Raw(Json.Serialize(Convert.ToString(Model.NameTranslated) ?? "")));

#line default
#line hidden
#nullable disable
            WriteLiteral(@", 1, function () {
                        location.reload();
                    });
                }
            };
        }

        function initCounter(controller, action, data, expression, categoryField) {
            $(""#");
#nullable restore
#line (183,17)-(183,26) 4 "/Views/Partial/Reports/Chart.cshtml"
           Write(chartId);

#line default
#line hidden
#nullable disable
            WriteLiteral("\").hide();\r\n            $(\"#");
#nullable restore
#line (184,17)-(184,25) 4 "/Views/Partial/Reports/Chart.cshtml"
           Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral(@""").hide();
            data.chartType = ""counter"";
            data.PageSize = 1;

            const dataSource = generateDataSource(controller, action, data, expression, []);
            dataSource.fetch(function () {
                runCounter(this._total);
            });
        }

        function initChartOrTable(
            type, controller, action, data, expression,
            isGroupped, isStacked, field, aggregate, metricsItem,
            categoryField, condition, conditionValue,
            categoryFieldTitle, fieldTitle, dataTitle,
            reportType, aggregateField, subAggregateField, dateAggregate
        ) {
            if (type == ""table"") {
                $(""#");
#nullable restore
#line (201,21)-(201,31) 4 "/Views/Partial/Reports/Chart.cshtml"
               Write(counterId);

#line default
#line hidden
#nullable disable
            WriteLiteral("\").hide();\r\n                $(\"#");
#nullable restore
#line (202,21)-(202,30) 4 "/Views/Partial/Reports/Chart.cshtml"
               Write(chartId);

#line default
#line hidden
#nullable disable
            WriteLiteral("\").hide();\r\n                $(\"[name=\'");
#nullable restore
#line (203,29)-(203,39) 4 "/Views/Partial/Reports/Chart.cshtml"
                    Write(counterId);

#line default
#line hidden
#nullable disable
            WriteLiteral("\']\").hide();\r\n                $(\"[name=\'");
#nullable restore
#line (204,29)-(204,38) 4 "/Views/Partial/Reports/Chart.cshtml"
                    Write(chartId);

#line default
#line hidden
#nullable disable
            WriteLiteral("\']\").hide();\r\n            } else {\r\n                $(\"#");
#nullable restore
#line (206,21)-(206,31) 4 "/Views/Partial/Reports/Chart.cshtml"
               Write(counterId);

#line default
#line hidden
#nullable disable
            WriteLiteral("\").hide();\r\n                $(\"#");
#nullable restore
#line (207,21)-(207,29) 4 "/Views/Partial/Reports/Chart.cshtml"
               Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("\").hide();\r\n                $(\"[name=\'");
#nullable restore
#line (208,29)-(208,39) 4 "/Views/Partial/Reports/Chart.cshtml"
                    Write(counterId);

#line default
#line hidden
#nullable disable
            WriteLiteral("\']\").hide();\r\n                $(\"[name=\'");
#nullable restore
#line (209,29)-(209,37) 4 "/Views/Partial/Reports/Chart.cshtml"
                    Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral("\']\").hide();\r\n            }\r\n\r\n            var chart = new Chart(\"");
#nullable restore
#line (212,35)-(212,44) 4 "/Views/Partial/Reports/Chart.cshtml"
                              Write(chartId);

#line default
#line hidden
#nullable disable
            WriteLiteral("\");\r\n            chart.setType(type);\r\n            chart.setStacked(isStacked);\r\n            chart.setSeriesName(\"");
#nullable restore
#line (215,34)-(215,64) 4 "/Views/Partial/Reports/Chart.cshtml"
                            Write(Model.Configuration.Name);

#line default
#line hidden
#nullable disable
            WriteLiteral(@""");
            //chart.setTitle(");
#nullable restore
#line (216,30)-(216,59) 4 "/Views/Partial/Reports/Chart.cshtml"
                       Write(Html.Raw(Json.Serialize(Convert.ToString(Model.NameTranslated) ?? "")));

#line default
#line hidden
#nullable disable
            WriteLiteral("); teraz jest tytuł widgetu\r\n\r\n            if (reportType != REPORT_TYPE_USER_DEFINED\r\n                && reportType != REPORT_TYPE_ISSUES_WORK_TIME_GROUPED\r\n                && reportType != REPORT_TYPE_ISSUES_WORK_TIME_GROUPED_BY_PERSON_IN_TIME\r\n            )\r\n            {\r\n                chart.setSeries(getChartReportSeries(reportType));\r\n            }\r\n\r\n            // dziwny hack ale działa\r\n            if (reportType == REPORT_TYPE_ISSUES_WORK_TIME_GROUPED_BY_PERSON_IN_TIME && subAggregateField == \'\')\r\n            {\r\n                chart.setSeries(getChartReportSeries(reportType));\r\n            }\r\n\r\n            if (reportType == REPORT_TYPE_ISSUES_SLA_PERCENTAGE) {\r\n                //chart.setType(\"column\");\r\n                //chart.setStacked({ type: \"100%\" });\r\n                //chart.setTooltip({ visible: true, template: \"#= series.stack.group # - #= series.name # #= value #%\" })\r\n            } else if (reportType == REPORT_TYPE_ISSUES_SLA_AVG_TIME) {\r\n                chart.setTooltip({ visible: true, template: \"#= value #\" })\r\n            }\r\n\r\n            g");
            WriteLiteral(@"enerateReport(
                type, chart, controller, action, data, expression,
                isGroupped, field, aggregate, metricsItem,
                categoryField, condition, conditionValue,
                categoryFieldTitle, fieldTitle, dataTitle,
                reportType, aggregateField, subAggregateField, dateAggregate
            );
        }

        function bindToolbarClicks() {
            $(document).on(
                ""click"",
                ""#");
#nullable restore
#line (237,20)-(237,28) 4 "/Views/Partial/Reports/Chart.cshtml"
                 Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral(@" .k-grid-toolbar .k-button"",
                function () {
                    const btn = $(this);
                    Object.keys(actions).forEach(key => {
                        if (btn.hasClass(key)) {
                            actions[key]();
                        }
                    });
                }
            );
        }

        function generateReport(type, chart, controller, action, data, expression, isGrupped, field, aggregate, metricsItem, categoryField, condition, conditionValue, categoryFieldTitle, fieldTitle, dataTitle, reportType, aggregateField, subAggregateField, dateAggregate) {
           data.field = (isGrupped || data.type == 0) ? field : categoryField;
           data.categoryField = type == ""pie"" ? field : categoryField;
           data.condition = condition;
           data.conditionValue = conditionValue;
           data.metricsItem = metricsItem;
           data.aggregateFunctionType = aggregate;
           data.aggregateField = aggregateField;
    ");
            WriteLiteral(@"       data.subAggregateField = subAggregateField;
           data.reportType = reportType;
           data.dateAggregate = dateAggregate;
           data.unitType = unitType;
           data.unitTypeMask = unitTypeMask;
           data.scheduleDefinitionId = scheduleDefinitionId;

           if (worklogColumn)
               data.worklogColumn = worklogColumn;

           var group = [];
           if (isGrupped || data.type == 0) {
               group = { field: ""Field"" };
           }
           if (data.reportType == REPORT_TYPE_ISSUES_WORK_TIME_GROUPED) {
               isGrupped = true;
               group = {
                   field: ""CategoryField"", aggregates: [{ field: ""Data"", aggregate: ""sum"" }]
               };
               categoryFieldTitle = translate(""Group"");
               fieldTitle = translate(""Person"");
               dataTitle = translate(""Work time"");
           }

           if (subAggregateField != '' && reportType == REPORT_TYPE_ISSUES_IN_TIME) {
      ");
            WriteLiteral(@"         group = [{ field: ""AggregateFieldData"" }]
               isGrupped = true;
           }

           if (subAggregateField != '' && reportType == REPORT_TYPE_ISSUES_SLA_PERCENTAGE) {
               group = [{ field: ""Group"" }]
               isGrupped = true;
           }

           if (subAggregateField != '' && reportType == REPORT_TYPE_ISSUES_SLA_EXPIRED) {
               group = [{ field: ""Group"" }]
               isGrupped = true;
           }

           if (subAggregateField != '' && reportType == RAPORT_TYPE_ISSUES_IN_TIME_SLA_EXPIRED) {
               group = [{ field: ""AggregateFieldData"" }]
               isGrupped = true;
           }

           if (subAggregateField != '' && reportType == REPORT_TYPE_ISSUES_SLA_AVG_TIME) {
               group = [{ field: ""Group"" }]
               isGrupped = true;
           }

           if (subAggregateField != '' && reportType == REPORT_TYPE_ISSUES_WORK_TIME_GROUPED_BY_PERSON_IN_TIME) {
               group = [{ field: ""Fiel");
            WriteLiteral(@"d"" }]
               isGrupped = true;
           }

           if (reportType == REPORT_TYPE_ISSUE_QUESTIONNAIRE_VALUE) {
               if (subAggregateField != '') {
                   group = [{ field: ""AggregateField"" }]
                   isGrupped = true;
               }

               data.categoryField = categoryField;
               data.chartField = field;
           }

           var dataSource = generateDataSource(controller, action, data, expression, group);

           if (type == ""table"") {
               generateTableReport(dataSource, isGrupped, categoryFieldTitle, fieldTitle, dataTitle, reportType);
           } else if (type == ""pie"") {
               BravinexAccessibility.applyAccessibleChartLegend(""");
#nullable restore
#line (328,66)-(328,75) 4 "/Views/Partial/Reports/Chart.cshtml"
                                                            Write(chartId);

#line default
#line hidden
#nullable disable
            WriteLiteral(@""");
               chart.generatePieChart(dataSource);
           } else {
               chart.generateChart(dataSource);
           }
       }

        function generateTableReport(dataSource, isGroupped, categoryFieldTitle, fieldTitle, dataTitle, reportType) {
           const builder = new TableReportBuilder(reportId, uiViewDefinitionId);

           let columns = builder.buildUserDefinedeport(categoryFieldTitle, fieldTitle, dataTitle, isGroupped);

           // if (!isGroupped) {
           //     columns = [{
           //         field: ""CategoryField"",
           //         title: categoryFieldTitle,
           //         template: getCategoryFieldTemplate()
           //     }, {
           //         field: ""Data"",
           //         width: 150,
           //         title: dataTitle
           //     }, {
           //         field: ""GroupingObjectId"",
           //         width: 150,
           //         title: '&nbsp;',
           //         template: getGroupingOb");
            WriteLiteral(@"jectIdTemplate()
           //     }, {
           //         field: ""GroupingObjectType"",
           //         hidden: true
           //     }];
           // }

           if (reportType != REPORT_TYPE_USER_DEFINED) {
               columns = getTableReportColumns(reportType, isGroupped);
           }
           if (reportType == REPORT_TYPE_ISSUES_IN_TIME && isDateAggregate(subAggregateFieldGlobal))
           {
               var filterEx = Filter.convertKendoFilterToString(dataSource._filter);

               $.post('/Issues/GetDynamicReportData', {
                   reportType,
                   aggregateField: aggregateFieldGlobal,
                   subAggregateField: subAggregateFieldGlobal,
                   filter: filterEx
               })
               .done(function(response) {
                   var d = fixFieldNames(response.Data);
                   var c = fixColumnFields(response.Columns);
                   generateGrid(d, c, toolbar);
               });
   ");
            WriteLiteral("        }\r\n           else\r\n           {\r\n               if (reportType == REPORT_TYPE_DORLARIA_SERVICE)\r\n               {\r\n                   toolbar.push({\r\n                       name: \"download-attachments-");
#nullable restore
#line (418,50)-(418,61) 4 "/Views/Partial/Reports/Chart.cshtml"
                                              Write(uniqueId);

#line default
#line hidden
#nullable disable
            WriteLiteral(@""",
                       text: translate(""Download all attachments""),
                       iconClass: ""k-icon k-i-download""
                   });
               }

               if (reportType == REPORT_TYPE_WORK_TIME_GROUPED_PER_PERSON_PER_WORK_TYPE ||
                   reportType == REPORT_TYPE_ISSUES_WORK_TIME_GROUPED ||
                   reportType == REPORT_TYPE_ISSUES_WORK_TIME_GROUPED_BY_PERSON_IN_TIME ||
                   reportType == REPORT_TYPE_USER_DEFINED) {

                    if ('");
#nullable restore
#line (428,24)-(428,75) 4 "/Views/Partial/Reports/Chart.cshtml"
                    Write(Model.BusinessObject == (int)Pelbefen.Shared.Common.BusinessObjectType.Product);

#line default
#line hidden
#nullable disable
            WriteLiteral("') === \'True\') {\r\n\r\n                       toolbar.push({\r\n                           name: \"export-excel-server-");
#nullable restore
#line (431,52)-(431,63) 4 "/Views/Partial/Reports/Chart.cshtml"
                                                         Write(uniqueId);

#line default
#line hidden
#nullable disable
            WriteLiteral(@""",
                           text: translate('Excel export server'),
                           iconClass: ""k-icon k-i-file-excel""
                       });
                    }

               }

               generateGrid(dataSource, columns, toolbar);
           }
       }

        function generateGrid(dataSource, columns) {
            $(""#");
#nullable restore
#line (443,17)-(443,25) 4 "/Views/Partial/Reports/Chart.cshtml"
           Write(gridId);

#line default
#line hidden
#nullable disable
            WriteLiteral(@""").kendoGrid({
                dataSource,
                selectable: ""multiple cell"",
                allowCopy: true,
                columns,
                toolbar,
                sortable: { mode: ""single"", allowUnsort: true },
                excel: {
                    allPages: true,
                    fileName: """);
#nullable restore
#line (450,31)-(450,57) 4 "/Views/Partial/Reports/Chart.cshtml"
                          Write(Model.NameTranslated);

#line default
#line hidden
#nullable disable
            WriteLiteral(@".xlsx"",
                    collapsible: true
                },
                excelExport: function(e) {
                    var sheet = e.workbook.sheets[0];

                    sheet.rows.forEach(function(row) {
                        if (row.cells) {
                            row.cells.forEach(function(cell) {
                                if (typeof cell.value === ""string"") {
                                    console.log(""NFC"");
                                    cell.value = cell.value.normalize(""NFC"");
                                }
                            });
                        }
                    });
                },
                messages: {
                    commands: { excel: translate(""Excel export"") }
                }
            });
        }

        function getTableReportColumns(reportType, isGroupped) {
            const builder = new TableReportBuilder(reportId, uiViewDefinitionId);
            let columns;

            if (reportT");
            WriteLiteral(@"ype == REPORT_TYPE_ISSUES_IN_TIME) {
                columns = builder.buildIssueInTimeReport(isGroupped);
            }
            else if (reportType == REPORT_TYPE_ISSUES_RENEWALS) {
                columns = builder.buildIssuesRenewals();
            }
            else if (reportType == REPORT_TYPE_ISSUES_SLA_EXPIRED) {
                columns = builder.buildIssuesSlaExpired(isGroupped);
            }
            else if (reportType == REPORT_TYPE_ISSUES_SLA_AVG_TIME) {
                columns = builder.buildIssuesSlaAvgTime(isGroupped);
            }
            else if (reportType == REPORT_TYPE_ISSUES_WORK_TIME) {
                columns = builder.buildIssuesWorkTime(unitType);
            }
            else if (reportType == REPORT_TYPE_ISSUES_SLA_PERCENTAGE) {
                columns = builder.buildIssuesSlaPrecentage(isGroupped);
            }
            else if (reportType == REPORT_TYPE_ISSUES_WORK_TIME_GROUPED) {
                columns = builder.buildIssuesWorkTimeGrouped(un");
            WriteLiteral(@"itType, worklogColumn);
            }
            else if (reportType == REPORT_TYPE_ISSUES_WORK_TIME_GROUPED_BY_PERSON_IN_TIME) {
                columns = builder.buildIssuesWorkTimeGroupedByPersonInTime(unitType, isGroupped, worklogColumn);
            }
            else if (reportType == RAPORT_TYPE_ISSUES_IN_TIME_SLA_EXPIRED) {
                columns = builder.buildIssuesInTimeSlaExpired(isGroupped);
            }
            else if (reportType == RAPORT_TYPE_ASSET_DUPLICATE) {
                columns = builder.buildAssetDuplicate(aggregateFieldGlobal);
            }
            else if (reportType == RAPORT_TYPE_MTTF) {
                columns = builder.buildMTTF();
            }
            else if (reportType == RAPORT_TYPE_MTBF) {
                columns = builder.buildMTBF();
            }
            else if (reportType == RAPORT_TYPE_MTTR) {
                columns = builder.buildMTTR();
            }
            else if (reportType == REPORT_TYPE_ISSUE_SUMMARY_SLA) {
      ");
            WriteLiteral(@"          columns = builder.buildIssueSummarySla();
            }
            else if (reportType == REPORT_TYPE_BRIVOLIX_MONTHLY_REPORT) {
                columns = builder.buildIssueBrivolixMonthlyReport();
            }
            else if (reportType == REPORT_TYPE_BRIVOLIX_CATEGORY_SUMMARY) {
                columns = builder.buildIssueBrivolixIssuesByCategoryReport();
            }
            else if (reportType == REPORT_TYPE_BRIVOLIX_CATEGORY_CR_SUMMARY) {
                columns = builder.buildIssueBrivolixIssuesByCategoryCRReport();
            }
            else if (reportType == REPORT_TYPE_SOLTEVO_ASSIGNEE_PERSON_ISSUE_OPEN_CLOSE) {
                columns = builder.buildSoltevoAssigneePersonIssueOpenCloseReport();
            }
            else if (reportType == REPORT_TYPE_ISSUE_QUESTIONNAIRE_FILLED_RELATED_TO_NOT_FILLED) {
                columns = builder.buildIssueQuestionnaireFilledRelatedToNotFilledReport();
            }
            else if (reportType == REPORT_TYPE_ISSUE_QUESTIONNAI");
            WriteLiteral(@"RE_VALUE) {
                columns = builder.buildIssueQuestionnaireValueReport(isGroupped);
            }
            else if (reportType == REPORT_TYPE_DOCUMENT_LANVENO_SUMMARY) {
                columns = builder.buildDocumentLanveNoSummaryReport();
            }
            else if (reportType == REPORT_TYPE_DORLARIA_SERVICE) {
                columns = builder.buildDORLARIAService();
            }
            else if (reportType == REPORT_TYPE_TALBEDEX_SLA_RESOLUTION) {
                columns = builder.buildTALBEDEXSlaResolution(unitType);
            }
            else if (reportType == REPORT_TYPE_WORK_TIME_GROUPED_PER_PERSON_PER_WORK_TYPE) {
                columns = builder.buildIssuesWorkTimeGroupedPerPersonPerWorkType(unitType, worklogColumn);
            }
            else if (reportType == REPORT_TYPE_ISSUE_SLA_ANALYSIS) {
                columns = builder.buildIssueSlaAnalysis();
            }
            else if (reportType == REPORT_TYPE_ISSUE_DAILY_CLOSE_AVG) {
               ");
            WriteLiteral(@" columns = builder.buildIssueDailyCloseAvg();
            }
            else if (reportType == REPORT_TYPE_CI_CURRENCY_ATTRIBUTE_CHANGE) {
                columns = builder.buildCurrencyAttributeChange();
            }
            else {
                console.error(`report with type '${reportType}' was not found.`);
            }

            return columns;
        }

        function getChartReportSeries(reportType) {
            const builder = new ChartReportBuilder(reportId);

            switch (reportType) {
                case REPORT_TYPE_ISSUES_IN_TIME:
                    return builder.buildIssuesInTimeReport();

                case REPORT_TYPE_ISSUES_RENEWALS:
                    return builder.buildIssuesRenewalsReport();

                case REPORT_TYPE_ISSUES_SLA_EXPIRED:
                    return builder.buildIssuesSlaExpired();

                case RAPORT_TYPE_ISSUES_IN_TIME_SLA_EXPIRED:
                    return builder.buildIssuesInTimeSlaExpired();

    ");
            WriteLiteral(@"            case REPORT_TYPE_ISSUES_SLA_AVG_TIME:
                    return builder.buildIssuesSlaAvgTime();

                case REPORT_TYPE_ISSUES_WORK_TIME:
                    return builder.buildIssuesWorkTime(unitType);

                case REPORT_TYPE_ISSUES_SLA_PERCENTAGE:
                    return builder.buildIssuesSlaPrecentage();

                case REPORT_TYPE_ISSUES_WORK_TIME_GROUPED:
                    return builder.buildIssuesWorkTimeGrouped(unitType, worklogColumn);

                case REPORT_TYPE_ISSUES_WORK_TIME_GROUPED_BY_PERSON_IN_TIME:
                    return builder.buildIssuesWorkTimeGroupedByPersonInTime(unitType, worklogColumn);

                case RAPORT_TYPE_ISSUES_IN_TIME_SLA_EXPIRED:
                    return builder.buildIssuesInTimeSlaExpired();

                case RAPORT_TYPE_ASSET_DUPLICATE:
                    return builder.buildAssetDuplicate(aggregateFieldGlobal);

                case RAPORT_TYPE_MTTF:
                    return bu");
            WriteLiteral(@"ilder.buildMTTF();

                case RAPORT_TYPE_MTBF:
                    return builder.buildMTBF();

                case RAPORT_TYPE_MTTR:
                    return builder.buildMTTR();

                case REPORT_TYPE_ISSUE_SUMMARY_SLA:
                    return builder.buildIssueSummarySla();

                case REPORT_TYPE_BRIVOLIX_MONTHLY_REPORT:
                    return builder.buildIssueBrivolixMonthlyReport();

                case REPORT_TYPE_BRIVOLIX_CATEGORY_SUMMARY:
                    return builder.buildIssueBrivolixIssuesByCategoryReport();

                case REPORT_TYPE_BRIVOLIX_CATEGORY_CR_SUMMARY:
                    return builder.buildIssueBrivolixIssuesByCategoryCRReport();

                case REPORT_TYPE_SOLTEVO_ASSIGNEE_PERSON_ISSUE_OPEN_CLOSE:
                    return builder.buildSoltevoAssigneePersonIssueOpenCloseReport();

                case REPORT_TYPE_ISSUE_QUESTIONNAIRE_FILLED_RELATED_TO_NOT_FILLED:
                    return builder.buildIssueQue");
            WriteLiteral(@"stionnaireFilledRelatedToNotFilledReport();

                case REPORT_TYPE_ISSUE_QUESTIONNAIRE_VALUE:
                    return builder.buildIssueQuestionnaireValueReport();

                case REPORT_TYPE_DOCUMENT_LANVENO_SUMMARY:
                    return builder.buildDocumentLanveNoSummaryReport();

                case REPORT_TYPE_DORLARIA_SERVICE:
                    return builder.buildDORLARIAService();

                case REPORT_TYPE_TALBEDEX_SLA_RESOLUTION:
                    return builder.buildTALBEDEXSlaResolution(unitType);

                case REPORT_TYPE_WORK_TIME_GROUPED_PER_PERSON_PER_WORK_TYPE:
                    return builder.buildIssuesWorkTimeGroupedPerPersonPerWorkType(unitType);

                case REPORT_TYPE_ISSUE_SLA_ANALYSIS:
                    return builder.buildIssueSlaAnalysis();

                case REPORT_TYPE_ISSUE_DAILY_CLOSE_AVG:
                    return builder.buildIssueDailyCloseAvg();

                case REPORT_TYPE_CI_CURRENCY_ATT");
            WriteLiteral(@"RIBUTE_CHANGE:
                    return builder.buildCurrencyAttributeChange();

                default:
                    console.error(`report with type '${reportType}' was not found.`);
            }

        }

        function generateDataSource(controller, action, data, expression, group) {
            return new kendo.data.DataSource({
                type: ""aspnetmvc-ajax"",
                transport: { read: { url: ""/"" + controller + ""/"" + action, data: data } },
                serverFiltering: true,
                schema: { 
                    data: ""Data"", 
                    total: ""Total"", 
                    errors: ""Errors""
                },
                filter: new Filter().prepareExpression(expression),
                group: group
            });
        }

        function runCounter(len) {
            $('#");
#nullable restore
#line (650,14)-(650,24) 4 "/Views/Partial/Reports/Chart.cshtml"
             Write(counterId);

#line default
#line hidden
#nullable disable
            WriteLiteral(@" #counter_container #counter_numbers').animate({
                counter: len
            }, {
                duration: 2000,
                easing: 'swing',
                step: function (now) {
                    $(this).text(Math.ceil(now));
                }
            });
        }

        function json_deserialize_helper(key, value) {
            if (typeof value === 'string') {
                var regexp = /^{timestamp}(\d*)$/.exec(value);
                if (regexp) {
                    return new Date(+regexp[1]);
                }
            }
            return value;
        }

        function fixColumnFields(columns) {
            return columns.map(col => ({
                ...col,
                field: col.field ? col.field.replace(/\./g, '_') : col.field // '.' -> '_'
            }));
        }

        function fixFieldNames(data) {
            return data.map(item => {
                const newItem = {};
                for (const key in item) {
    ");
            WriteLiteral(@"                const newKey = key.replace(/\./g, '_'); // '.' -> '_'
                    newItem[newKey] = item[key];
                }
                return newItem;
            });
        }

        function isDateAggregate(aggregate) {
            var dateAggregates = ['0', '1', '2', '3', '4']; // Aggregate.cs
            return dateAggregates.includes(aggregate);
        }

        return {
            init,
            debug: function() {
                console.log(""Widget ");
#nullable restore
#line (698,27)-(698,37) 4 "/Views/Partial/Reports/Chart.cshtml"
                              Write(uniqueId);

#line default
#line hidden
#nullable disable
            WriteLiteral(@""", {
                    reportId,
                    unitType,
                    uiViewDefinitionId,
                    aggregateFieldGlobal,
                    subAggregateFieldGlobal
                });
            }
        };

    })();

    $(function() {
        window.ReportWidgets['");
#nullable restore
#line (714,32)-(714,42) 4 "/Views/Partial/Reports/Chart.cshtml"
                           Write(uniqueId);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"'].init();
    });
</script>

<style>
    .ox-sla-percent-bar.sla-danger {
        background: linear-gradient(90deg, #dc3545 0%, #8b0000 100%);
    }

    .ox-sla-percent-bar.sla-warning {
        background: linear-gradient(90deg, #ffc107 0%, #d39e00 100%);
        color: #212529;
    }

    .ox-sla-percent-bar.sla-success {
        background: linear-gradient(90deg, #28a745 0%, #1e7e34 100%);
    }

    .ox-progress .ox-sla-percent-bar {
        height: 25px;
        display: flex;
        align-items: center;
        justify-content: center;
        line-height: 1;
        font-size: 13px;
        padding: 0;
    }
</style>");
        }
        #pragma warning restore 1998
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
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<Pelbefen.Web.Console.Models.Reports.ReportDefinitionVM> Html { get; private set; } = default!;
        #nullable disable
    }
}
#pragma warning restore 1591
