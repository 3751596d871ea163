#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    #line default
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Threading.Tasks;
    using global::Microsoft.AspNetCore.Mvc;
    using global::Microsoft.AspNetCore.Mvc.Localization;
    using global::Microsoft.AspNetCore.Mvc.Rendering;
    using global::Microsoft.AspNetCore.Mvc.ViewFeatures;
    #nullable restore
#line (1,2)-(3,1) "/Views/_ViewImports.cshtml"
using System;

#line default
#line hidden
#nullable disable
#nullable restore
#line (4,2)-(22,1) "/Views/_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line (23,2)-(24,1) "/Views/_ViewImports.cshtml"
using System.Linq;

#line default
#line hidden
#nullable disable
#nullable restore
#line (25,2)-(26,1) "/Views/_ViewImports.cshtml"
using System.Threading.Tasks;

#line default
#line hidden
#nullable disable
#nullable restore
#line (27,1)-(35,35) "/Views/_ViewImports.cshtml"
using Microsoft.AspNetCore.Mvc;

#line default
#line hidden
#nullable disable
#nullable restore
#line (36,1)-(49,35) "/Views/_ViewImports.cshtml"
using Microsoft.AspNetCore.Mvc.Localization;

#line default
#line hidden
#nullable disable
#nullable restore
#line (50,1)-(60,35) "/Views/_ViewImports.cshtml"
using Microsoft.AspNetCore.Mvc.Rendering;

#line default
#line hidden
#nullable disable
#nullable restore
#line (61,1)-(68,35) "/Views/_ViewImports.cshtml"
using Microsoft.AspNetCore.Mvc.ViewFeatures;

#line default
#line hidden
#nullable disable
#nullable restore
#line (1,2)-(1,71) "/Views/_ViewImports.cshtml"
using Kendo.Mvc.UI;

#line default
#line hidden
#nullable disable
#nullable restore
#line (2,2)-(2,61) "/Views/_ViewImports.cshtml"
using Kendo.Mvc.UI.Fluent;

#line default
#line hidden
#nullable disable
#nullable restore
#line (3,2)-(3,64) "/Views/_ViewImports.cshtml"
using FastReport.Utils;

#line default
#line hidden
#nullable disable
#nullable restore
#line (4,2)-(14,9) "/Views/_ViewImports.cshtml"
using System.Text.Encodings.Web;

#line default
#line hidden
#nullable disable
#nullable restore
#line (23,2)-(24,66) "/Views/_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line (31,2)-(33,3) "/Views/_ViewImports.cshtml"
using Newtonsoft.Json;

#line default
#line hidden
#nullable disable
#nullable restore
#line (34,2)-(35,65) "/Views/_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line (36,2)-(44,35) "/Views/_ViewImports.cshtml"
using Microsoft.AspNetCore.Http;

#line default
#line hidden
#nullable disable
#nullable restore
#line (54,2)-(55,61) "/Views/_ViewImports.cshtml"
using Kendo.Mvc.Extensions;

#line default
#line hidden
#nullable disable
#nullable restore
#line (58,2)-(59,60) "/Views/_ViewImports.cshtml"
using AutoMapper.Configuration.Conventions;

#line default
#line hidden
#nullable disable
#nullable restore
#line (60,2)-(61,52) "/Views/_ViewImports.cshtml"
using NCalc;

#line default
#line hidden
#nullable disable
#nullable restore
#line (62,2)-(65,42) "/Views/_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line (66,2)-(68,38) "/Views/_ViewImports.cshtml"
using System.Diagnostics.Contracts;

#line default
#line hidden
#nullable disable
#nullable restore
#line (69,2)-(71,33) "/Views/_ViewImports.cshtml"
using System.Diagnostics.Metrics;

#line default
#line hidden
#nullable disable
#nullable restore
#line (85,2)-(91,82) "/Views/_ViewImports.cshtml"
using FastReport;

#line default
#line hidden
#nullable disable
#nullable restore
#line (92,2)-(99,38) "/Views/_ViewImports.cshtml"
using FastReport.Data;

#line default
#line hidden
#nullable disable
#nullable restore
#line (100,2)-(103,28) "/Views/_ViewImports.cshtml"
using FastReport.Export;

#line default
#line hidden
#nullable disable
#nullable restore
#line (104,2)-(108,41) "/Views/_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line (115,2)-(118,23) "/Views/_ViewImports.cshtml"
using FastReport.Export.Pdf;

#line default
#line hidden
#nullable disable
#nullable restore
#line (119,2)-(123,35) "/Views/_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line (159,2)-(160,44) "/Views/_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line (161,2)-(165,34) "/Views/_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"34c799c40a7be31dd4324a52d9404d4c42c5fcff2f727129c6d01851ca02a3d9", @"/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"db91dd00e5d24ce96e9e59023fc534032f8b40a089f1a76530c5780f49b5e553", @"/Views/_ViewImports.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Views_Partial_ConfigurationItems_VMHostSummaryDataView : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<Pelbefen.Web.Console.Models.Virtualization.VInfrastructureElementDetailsDataVM>
    {
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("name", "VCustomAttributesView.cshtml", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_1 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("name", "VTagsView.cshtml", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_2 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("name", "VNotesView.cshtml", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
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
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        #pragma warning disable 1998
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
#nullable restore
#line (2,50)-(3,1) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
WriteLiteral("\r\n<div class=\"container-fluid m-2\">\r\n    <div class=\"row\">\r\n        <div class=\"col-4 d-flex\">\r\n            <div class=\"k-card\" style=\"border: 1px dashed lightgray; width: 100%\">\r\n                <div class=\"k-card-header\">\r\n                    <h5 class=\"k-card-title\">");
#nullable restore
#line (9,47)-(9,89) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
 Write(Localizer["System and hardware data"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</h5>\r\n                </div>\r\n                <div class=\"k-card-body\">\r\n                    <dl>\r\n                        <dt><span><i class=\"fa-duotone fa-house\"></i>&nbsp;&nbsp;</span>");
#nullable restore
#line (13,89)-(13,124) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                                                                                  Write(Localizer["Manufacturer"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</dt>\r\n");
#nullable restore
#line (14,37)-(19,33) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                        if (!string.IsNullOrEmpty(Model.Vendor))
                        {

#line default
#line hidden
#nullable disable
            WriteLiteral("                            <dd>");
#nullable restore
#line (16,34)-(16,46) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                           Write(Model.Vendor);

#line default
#line hidden
#nullable disable
            WriteLiteral("</dd>\r\n");
#nullable restore
#line (17,33)-(20,33) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                        }
                        else
                        {

#line default
#line hidden
#nullable disable
            WriteLiteral("                            <dd>-</dd>\r\n");
#nullable restore
#line (20,33)-(21,28) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                        }

#line default
#line hidden
#nullable disable
            WriteLiteral("                        <dt><span><i class=\"fa-duotone fa-box\"></i>&nbsp;&nbsp;</span>");
#nullable restore
#line (22,86)-(22,115) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                                                                               Write(Localizer["Model"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</dt>\r\n");
#nullable restore
#line (23,37)-(28,33) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                        if (!string.IsNullOrEmpty(Model.Model))
                        {

#line default
#line hidden
#nullable disable
            WriteLiteral("                            <dd>");
#nullable restore
#line (25,34)-(25,44) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                           Write(Model.Model);

#line default
#line hidden
#nullable disable
            WriteLiteral("</dd>\r\n");
#nullable restore
#line (26,33)-(29,33) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                        }
                        else
                        {

#line default
#line hidden
#nullable disable
            WriteLiteral("                            <dd>-</dd>\r\n");
#nullable restore
#line (29,33)-(30,28) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                        }

#line default
#line hidden
#nullable disable
            WriteLiteral("                        <dt><span><i class=\"fa-duotone fa-microchip\"></i>&nbsp;&nbsp;</span>");
#nullable restore
#line (31,89)-(31,124) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                                                                                  Write(Localizer["Processor"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</dt>\r\n");
#nullable restore
#line (32,37)-(35,33) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                        if (!string.IsNullOrEmpty(Model.CPUModel))
                        {

#line default
#line hidden
#nullable disable
            WriteLiteral("                            <dd>");
#nullable restore
#line (33,34)-(33,48) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                           Write(Model.CPUModel);

#line default
#line hidden
#nullable disable
            WriteLiteral("</dd>\r\n");
#nullable restore
#line (34,33)-(35,33) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                        }

#line default
#line hidden
#nullable disable
#nullable restore
#line (36,37)-(39,33) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                        if (Model.CPUCoresNumber > 0)
                        {

#line default
#line hidden
#nullable disable
            WriteLiteral("                            <dd><span>");
#nullable restore
#line (37,39)-(37,57) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                                 Write(Model.CPUCoresNumber);

#line default
#line hidden
#nullable disable
            WriteLiteral(" ");
#nullable restore
#line (37,70)-(37,97) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
Write(Localizer["cores"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</span></dd>\r\n");
#nullable restore
#line (38,33)-(39,33) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                        }

#line default
#line hidden
#nullable disable
#nullable restore
#line (40,37)-(43,33) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                        if (string.IsNullOrEmpty(Model.CPUModel) && Model.CPUCoresNumber <= 0)
                        {

#line default
#line hidden
#nullable disable
            WriteLiteral("                            <dd>-</dd>\r\n");
#nullable restore
#line (42,33)-(43,33) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                        }

#line default
#line hidden
#nullable disable
            WriteLiteral("                        <dt><span><i class=\"fa-duotone fa-memory\"></i>&nbsp;&nbsp;</span>");
#nullable restore
#line (44,86)-(44,120) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                                                                                 Write(Localizer["Memory"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</dt>\r\n");
#nullable restore
#line (45,37)-(48,33) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                        if (Model.MemorySizeInMegabytes > 0)
                        {

#line default
#line hidden
#nullable disable
            WriteLiteral("                            <dd>");
#nullable restore
#line (46,34)-(46,65) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                           Write(Model.MemorySizeInGibabytes);

#line default
#line hidden
#nullable disable
            WriteLiteral(" GB</dd>\r\n");
#nullable restore
#line (47,33)-(48,33) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                        }
                        else
                        {

#line default
#line hidden
#nullable disable
            WriteLiteral("                            <dd>-</dd>\r\n");
#nullable restore
#line (48,33)-(48,33) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                        }

#line default
#line hidden
#nullable disable
            WriteLiteral("                        <dt><span><i class=\"fa-duotone fa-database\"></i>&nbsp;&nbsp;</span>");
#nullable restore
#line (49,88)-(49,122) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                                                                                 Write(Localizer["Storage"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</dt>\r\n");
#nullable restore
#line (50,37)-(53,33) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                        if (Model.TotalStorageInMegabytes > 0)
                        {

#line default
#line hidden
#nullable disable
            WriteLiteral("                            <dd>");
#nullable restore
#line (51,34)-(51,65) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                           Write(Model.TotalStorageInTerabytes);

#line default
#line hidden
#nullable disable
            WriteLiteral(" TB</dd>\r\n");
#nullable restore
#line (52,33)-(53,33) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                        }
                        else
                        {

#line default
#line hidden
#nullable disable
            WriteLiteral("                            <dd>-</dd>\r\n");
#nullable restore
#line (53,33)-(53,33) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                        }

#line default
#line hidden
#nullable disable
            WriteLiteral("                        <dt><span><i class=\"fa-duotone fa-desktop\"></i>&nbsp;&nbsp;</span>");
#nullable restore
#line (54,89)-(54,125) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                                                                                  Write(Localizer["Virtual machines"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</dt>\r\n");
#nullable restore
#line (55,37)-(58,33) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                        if (Model.VirtualMachinesCount > 0)
                        {

#line default
#line hidden
#nullable disable
            WriteLiteral("                            <dd>");
#nullable restore
#line (56,34)-(56,60) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                           Write(Model.VirtualMachinesCount);

#line default
#line hidden
#nullable disable
            WriteLiteral("</dd>\r\n");
#nullable restore
#line (57,33)-(58,33) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                        }
                        else
                        {

#line default
#line hidden
#nullable disable
            WriteLiteral("                            <dd>-</dd>\r\n");
#nullable restore
#line (58,33)-(58,33) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                        }

#line default
#line hidden
#nullable disable
            WriteLiteral("                        <dt><span><i class=\"fa-duotone fa-battery-bolt\"></i>&nbsp;&nbsp;</span>");
#nullable restore
#line (59,91)-(59,123) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                                                                                  Write(Localizer["State"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</dt>\r\n");
#nullable restore
#line (60,37)-(68,33) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                        if (Model.State >= 0)
                        {
                            if (Model.State == 0)
                            {

#line default
#line hidden
#nullable disable
            WriteLiteral("                                <dd class=\"k-text-success\">");
#nullable restore
#line (63,61)-(63,93) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                                                      Write(Localizer["Connected"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</dd>\r\n");
#nullable restore
#line (64,32)-(67,32) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                            }
                            else if (Model.State == 1)
                            {

#line default
#line hidden
#nullable disable
            WriteLiteral("                                <dd class=\"k-text-warning\">");
#nullable restore
#line (66,62)-(66,98) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                                                      Write(Localizer["Not responding"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</dd>\r\n");
#nullable restore
#line (67,32)-(70,32) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                            }
                            else if (Model.State == 2)
                            {

#line default
#line hidden
#nullable disable
            WriteLiteral("                                <dd class=\"k-text-error\">");
#nullable restore
#line (69,61)-(69,96) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                                                      Write(Localizer["Disconnected"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</dd>\r\n");
#nullable restore
#line (70,32)-(72,32) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                            }
                            else
                            {

#line default
#line hidden
#nullable disable
            WriteLiteral("                                <dd>-</dd>\r\n");
#nullable restore
#line (72,32)-(75,33) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                            }
                        }
                        else
                        {

#line default
#line hidden
#nullable disable
            WriteLiteral("                            <dd>-</dd>\r\n");
#nullable restore
#line (76,33)-(77,28) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                        }

#line default
#line hidden
#nullable disable
            WriteLiteral("                        <dt><span><i class=\"fa-duotone fa-timer\"></i>&nbsp;&nbsp;</span>");
#nullable restore
#line (78,86)-(78,116) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                                                                               Write(Localizer["Uptime"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</dt>\r\n");
#nullable restore
#line (79,37)-(82,33) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                        if (Model.UptimeInSeconds > 0)
                        {

#line default
#line hidden
#nullable disable
            WriteLiteral("                            <dd>");
#nullable restore
#line (80,34)-(80,60) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                           Write(Model.UptimeInDisplayFormat);

#line default
#line hidden
#nullable disable
            WriteLiteral("</dd>\r\n");
#nullable restore
#line (81,33)-(82,33) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                        }
                        else
                        {

#line default
#line hidden
#nullable disable
            WriteLiteral("                            <dd>-</dd>\r\n");
#nullable restore
#line (82,33)-(82,33) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                        }

#line default
#line hidden
#nullable disable
            WriteLiteral(@"                    </dl>
                </div>
                <div class=""k-actions k-card-actions k-actions-stretched k-actions-vertical"">
                </div>
                <div class=""k-card-footer"">
                </div>
            </div>
        </div>
        <div class=""col-4 d-flex"">
            <div class=""k-card"" style=""border: 1px dashed lightgray; width: 100%"">
                <div class=""k-card-header"">
                    <h5 class=""k-card-title"">");
#nullable restore
#line (93,47)-(93,87) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                                        Write(Localizer["Resources usage"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"</h5>
                </div>
                <div class=""k-card-body"">
                    <div>
                        <div style=""width: 100%"">
                            <div style=""float: left""><b>");
#nullable restore
#line (96,58)-(96,81) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                                                   Write(Localizer["CPU"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</b></div>\r\n                            <div style=\"float: right\">");
#nullable restore
#line (97,57)-(97,81) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                                                  Write(Localizer["Free"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral(": ");
#nullable restore
#line (97,95)-(97,117) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                                                                    Write(Model.CPUUFreeInGHz);

#line default
#line hidden
#nullable disable
            WriteLiteral(" GHz</div>\r\n                        </div>\r\n                        ");
#nullable restore
#line (99,25)-(110,28) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                   Write(Html.Kendo().ProgressBar()
                        .Name("progressBarCPU")                        
                        .ChunkCount(20)
                        .Type(ProgressBarType.Chunk)
                        .Min(0)
                        .Max(Model.TotalCPUInMhz)
                        .Value(Model.CPUUsageInMhz)
                        .ShowStatus(true)
                        .Orientation(ProgressBarOrientation.Vertical)
                        .Animation(a => a.Duration(500))
);

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n                        <div style=\"width: 100%\">\r\n                            <div style=\"float: left\">");
#nullable restore
#line (112,56)-(112,78) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                                                Write(Localizer["Used"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral(": ");
#nullable restore
#line (112,86)-(112,108) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                                                                     Write(Model.CPUUsageInGHz);

#line default
#line hidden
#nullable disable
            WriteLiteral(" GHz</div>\r\n                            <div style=\"float: right\">");
#nullable restore
#line (113,57)-(113,79) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                                                  Write(Localizer["Total"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral(": ");
#nullable restore
#line (113,85)-(113,108) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                                                                    Write(Model.TotalCPUInGHz);

#line default
#line hidden
#nullable disable
            WriteLiteral(" Ghz</div>\r\n                        </div>\r\n                    </div>\r\n                    <br />\r\n                    <br />\r\n                    <div>\r\n                        <div style=\"width: 100%\">\r\n                            <div style=\"float: left\"><b>");
#nullable restore
#line (120,58)-(120,84) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                                                   Write(Localizer["Memory"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</b></div>\r\n                            <div style=\"float: right\">");
#nullable restore
#line (121,57)-(121,81) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                                                  Write(Localizer["Free"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral(": ");
#nullable restore
#line (121,95)-(121,130) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                                                                    Write(Model.MemoryFreeInGigabytes);

#line default
#line hidden
#nullable disable
            WriteLiteral(" GB</div>\r\n                        </div>\r\n                        ");
#nullable restore
#line (123,25)-(134,28) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                   Write(Html.Kendo().ProgressBar()
                        .Name("progressBarMemory")
                        
                        .ChunkCount(20)
                        .Type(ProgressBarType.Chunk)
                        .Min(0)
                        .Max(Model.MemorySizeInMegabytes)
                        .Value(Model.MemoryUsageInMegabytes)
                        .ShowStatus(true)
                        .Orientation(ProgressBarOrientation.Vertical)
                        .Animation(a => a.Duration(500))
);

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n                        <div style=\"width: 100%\">\r\n                            <div style=\"float: left\">");
#nullable restore
#line (136,56)-(136,78) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                                                Write(Localizer["Used"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral(": ");
#nullable restore
#line (136,86)-(136,120) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                                                                     Write(Model.MemoryUsageInGigabytes);

#line default
#line hidden
#nullable disable
            WriteLiteral(" GB</div>\r\n                            <div style=\"float: right\">");
#nullable restore
#line (137,57)-(137,79) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                                                  Write(Localizer["Total"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral(": ");
#nullable restore
#line (137,85)-(137,116) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                                                                    Write(Model.MemorySizeInGibabytes);

#line default
#line hidden
#nullable disable
            WriteLiteral(" GB</div>\r\n                        </div>\r\n                    </div>\r\n                    <br />\r\n                    <br />\r\n                    <div>\r\n                        <div style=\"width: 100%\">\r\n                            <div style=\"float: left\"><b>");
#nullable restore
#line (144,58)-(144,85) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                                                   Write(Localizer["Storage"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</b></div>\r\n                            <div style=\"float: right\">");
#nullable restore
#line (145,57)-(145,81) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                                                  Write(Localizer["Free"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral(": ");
#nullable restore
#line (145,95)-(145,130) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                                                     Write(Model.StorageFreeInTerabytes);

#line default
#line hidden
#nullable disable
            WriteLiteral(" TB</div>\r\n                        </div>\r\n                        ");
#nullable restore
#line (147,25)-(158,28) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                   Write(Html.Kendo().ProgressBar()
                        .Name("progressBarStorage")                        
                        .ChunkCount(20)
                        .Type(ProgressBarType.Chunk)
                        .Min(0)
                        .Max(Model.TotalStorageInMegabytes)
                        .Value(Model.StorageUsageInMegabytes)
                        .ShowStatus(true)
                        .Orientation(ProgressBarOrientation.Vertical)
                        .Animation(a => a.Duration(500))
);

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n                        <div style=\"width: 100%\">\r\n                            <div style=\"float: left\">");
#nullable restore
#line (160,56)-(160,78) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                                                Write(Localizer["Used"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral(": ");
#nullable restore
#line (160,86)-(160,120) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                                                                     Write(Model.StorageUsageInTerabytes);

#line default
#line hidden
#nullable disable
            WriteLiteral(" TB</div>\r\n                            <div style=\"float: right\">");
#nullable restore
#line (161,57)-(161,79) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                                                  Write(Localizer["Total"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral(": ");
#nullable restore
#line (161,85)-(161,117) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                                                                    Write(Model.TotalStorageInTerabytes);

#line default
#line hidden
#nullable disable
            WriteLiteral(@" TB</div>
                        </div>
                    </div>
                </div>
                <div class=""k-actions k-card-actions k-actions-stretched k-actions-vertical"">
                </div>
                <div class=""k-card-footer"">
                </div>
            </div>
        </div>

        <div class=""col-4 d-flex"">
            <div class=""k-card"" style=""border: 1px dashed lightgray; width: 100%"">
                <div class=""k-card-header"">
                    <h5 class=""k-card-title"">");
#nullable restore
#line (178,47)-(178,90) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                                        Write(Localizer["Related objects"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</h5>\r\n                </div>\r\n                <div class=\"k-card-body\">\r\n");
#nullable restore
#line (181,33)-(188,33) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                        if (Model.Cluster != null)
                        {

#line default
#line hidden
#nullable disable
            WriteLiteral("                        <span><b>");
#nullable restore
#line (183,33)-(183,62) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                           Write(Localizer["Cluster"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"</b></span>
                        <div>
                            <span><i class=""fa-duotone fa-server""></i>&nbsp;&nbsp;</span>
");
#nullable restore
#line (186,37)-(188,37) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                             if (Model.Cluster.ConfigurationItemId.HasValue)
                            {

#line default
#line hidden
#nullable disable
            WriteLiteral("                                <a");
            BeginWriteAttribute("href", " href=\"", 10952, "\"", 11027, 2);
            WriteAttributeValue("", 10959, "/ConfigurationItems/Details/", 10959, 28, true);
#nullable restore
#line (188,94)-(188,150) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
WriteAttributeValue("", 10987, Model.Cluster.ConfigurationItemId.Value, 10987, 40, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(">");
#nullable restore
#line (188,151)-(188,175) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                                                                                                                   Write(Model.Cluster.Name);

#line default
#line hidden
#nullable disable
            WriteLiteral("</a>\r\n");
#nullable restore
#line (189,44)-(192,33) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                            }
                            else
                            {

#line default
#line hidden
#nullable disable
#nullable restore
#line (191,34)-(191,60) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                                Write(Model.Cluster.Name);

#line default
#line hidden
#nullable disable
#nullable restore
#line (192,33)-(193,28) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                            }

#line default
#line hidden
#nullable disable
            WriteLiteral("                        </div>\r\n");
#nullable restore
#line (194,33)-(195,28) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                        }

#line default
#line hidden
#nullable disable
            WriteLiteral(@"                </div>
                <div class=""k-actions k-card-actions k-actions-stretched k-actions-vertical"">
                </div>
                <div class=""k-card-footer"">
                </div>
            </div>
        </div>

");
#nullable restore
#line (203,37)-(205,33) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                        if (Model.VirtualizationSource == (int)Pelbefen.Shared.Virtualization.VirtualizationType.RedHatVirtualization)
                        {

#line default
#line hidden
#nullable disable
            WriteLiteral("            <div class=\"col-4 d-flex mt-4\">\r\n                ");
#nullable restore
#line (206,35)-(207,35) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                __tagHelperExecutionContext = __tagHelperScopeManager.Begin("partial", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.SelfClosing, "34c799c40a7be31dd4324a52d9404d4c42c5fcff2f727129c6d01851ca02a3d939834", async() => {
                }
                );
                __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.PartialTagHelper>();
                __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper);
                __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Name = (string)__tagHelperAttribute_0.Value;
                __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_0);
                __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Model =
#nullable restore
#line (208,19)-(208,58) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
Model.CustomAttributeValues;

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
#nullable restore
#line (208,59)-(209,29) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                WriteLiteral("\r\n            </div>\r\n            <div class=\"col-4 d-flex mt-4\">\r\n                ");
#nullable restore
#line (210,35)-(211,35) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                __tagHelperExecutionContext = __tagHelperScopeManager.Begin("partial", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.SelfClosing, "34c799c40a7be31dd4324a52d9404d4c42c5fcff2f727129c6d01851ca02a3d941600", async() => {
                }
                );
                __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.PartialTagHelper>();
                __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper);
                __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Name = (string)__tagHelperAttribute_1.Value;
                __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_1);
                __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Model =
#nullable restore
#line (212,19)-(212,41) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
Model.TagValues;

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
#nullable restore
#line (212,42)-(213,29) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                WriteLiteral("\r\n            </div>\r\n            <div class=\"col-4 d-flex mt-4\">\r\n                ");
#nullable restore
#line (214,35)-(215,35) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                __tagHelperExecutionContext = __tagHelperScopeManager.Begin("partial", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.SelfClosing, "34c799c40a7be31dd4324a52d9404d4c42c5fcff2f727129c6d01851ca02a3d943354", async() => {
                }
                );
                __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.PartialTagHelper>();
                __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper);
                __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Name = (string)__tagHelperAttribute_2.Value;
                __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_2);
                __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Model =
#nullable restore
#line (216,19)-(216,37) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
Model.Notes;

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
#nullable restore
#line (216,38)-(217,29) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                WriteLiteral("\r\n            </div>\r\n");
#nullable restore
#line (218,33)-(219,28) "/Views/Partial/ConfigurationItems/VMHostSummaryDataView.cshtml"
                        }

#line default
#line hidden
#nullable disable
            WriteLiteral("    </div>\r\n</div>");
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
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<Pelbefen.Web.Console.Models.Virtualization.VInfrastructureElementDetailsDataVM> Html { get; private set; } = default!;
    }
}
#pragma warning restore 1591
