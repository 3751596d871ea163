#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    #line default
    using System;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using Microsoft.AspNetCore.Mvc.Localization;
    using Pelbefen.Web.Console;
    using Pelbefen.Web.Console.Models;
    using Pelbefen.Web.Console.Services.Navigation;
    using Microsoft.AspNetCore.Mvc.TagHelpers;
    #nullable restore
    #line (1,2)-(1,21) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\_ViewImports.cshtml"

    #line default
    #line hidden
#nullable disable
    [Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"2a455d7f16a7c33801e96e07c3f951bce384690a0c437b6c8d8d7275b85e243e", @"/Views/Partial/ConfigurationItems/VMSummaryDataView.cshtml")]
    #nullable restore
    [Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"db91dd00e5d24ce96e9e59023fc534032f8b40a089f1a76530c5780f49b5e553", @"/Views/_ViewImports.cshtml")]
    #nullable disable
    [Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Partial/ConfigurationItems/VMSummaryDataView.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Views_Partial_ConfigurationItems_VMSummaryDataView : Microsoft.AspNetCore.Mvc.Razor.RazorPage<Pelbefen.Web.Console.Models.Virtualization.VInfrastructureElementDetailsDataVM>
    {
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("name", (object)"VCustomAttributesView.cshtml", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_1 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("name", (object)"VTagsView.cshtml", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_2 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("name", (object)"VNotesView.cshtml", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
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
        #pragma warning disable 1998
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            WriteLiteral("\r\n<div class=\"container-fluid m-2\">\r\n    <div class=\"row\">\r\n        <div class=\"col-4 d-flex\">\r\n            <div class=\"k-card\" style=\"border: 1px dashed lightgray; width: 100%\">\r\n                <div class=\"k-card-header\">\r\n                    <h5 class=\"k-card-title\">");
#nullable restore
#line (15,46)-(15,88) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
Write(Localizer["System and hardware data"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</h5>\r\n                </div>\r\n                <div class=\"k-card-body\">\r\n                    <dl>\r\n                        <dt><span><i class=\"fa-duotone fa-battery-bolt\"></i>&nbsp;&nbsp;</span>");
#nullable restore
#line (19,101)-(19,126) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
Write(Localizer["Status"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</dt>\r\n");
#nullable restore
#line (20,33)-(20,46) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
                         if (Model.Status >= 0)
                        {
                            

#line default
#line hidden
#nullable disable

#nullable restore
#line (22,33)-(26,33) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
                         if(Model.Status == 0)
                        {
                            WriteLiteral("                                <dd class=\"k-text-error\">");
#nullable restore
#line (24,60)-(24,94) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
Write(Localizer["Powered off"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</dd>\r\n");
#nullable restore
#line (25,35)-(29,33) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
                        }
                        else if (Model.Status == 1)
                        {
                            

#line default
#line hidden
#nullable disable
            WriteLiteral("                                <dd class=\"k-text-success\">");
#nullable restore
#line (31,63)-(31,96) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
Write(Localizer["Powered on"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</dd>\r\n");
#nullable restore
#line (32,35)-(36,33) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
                        }
                        else if (Model.Status == 2)
                        {
                            

#line default
#line hidden
#nullable disable
            WriteLiteral("                                <dd class=\"k-text-warning\">");
#nullable restore
#line (38,64)-(38,96) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
Write(Localizer["Suspended"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</dd>\r\n");
#nullable restore
#line (39,35)-(43,33) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
                        }
                        else
                        {
                            

#line default
#line hidden
#nullable disable
            WriteLiteral("                                <dd>-</dd>\r\n");
#nullable restore
#line (45,33)-(47,33) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
                        }
                    }
                    else
                    {
                        

#line default
#line hidden
#nullable disable
            WriteLiteral("                            <dd>-</dd>\r\n");
#nullable restore
#line (50,33)-(51,29) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
                    }
WriteLiteral("                        <dt><span><i class=\"fa-brands fa-windows\"></i>&nbsp;&nbsp;</span>");
#nullable restore
#line (52,92)-(52,131) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
Write(Localizer["Operating system"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</dt>\r\n");
#nullable restore
#line (53,33)-(56,33) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
                        if (!string.IsNullOrEmpty(Model.OperatingSystem))
                        {
                            

#line default
#line hidden
#nullable disable
            WriteLiteral("                            <dd>");
#nullable restore
#line (55,32)-(55,64) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
Write(Model.OperatingSystem);

#line default
#line hidden
#nullable disable
            WriteLiteral("</dd>\r\n");
#nullable restore
#line (56,35)-(60,33) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
                        }
                        else
                        {
                            

#line default
#line hidden
#nullable disable
            WriteLiteral("                            <dd>-</dd>\r\n");
#nullable restore
#line (62,33)-(63,29) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
                        }
WriteLiteral("                        <dt><span><i class=\"fa-duotone fa-globe\"></i>&nbsp;&nbsp;</span>");
#nullable restore
#line (64,85)-(64,119) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
Write(Localizer["DNS Name"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</dt>\r\n");
#nullable restore
#line (65,33)-(68,33) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
                        if (!string.IsNullOrEmpty(Model.DNSName))
                        {
                            

#line default
#line hidden
#nullable disable
            WriteLiteral("                            <dd>");
#nullable restore
#line (67,32)-(67,52) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
Write(Model.DNSName);

#line default
#line hidden
#nullable disable
            WriteLiteral("</dd>\r\n");
#nullable restore
#line (68,35)-(72,33) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
                        }
                        else
                        {
                            

#line default
#line hidden
#nullable disable
            WriteLiteral("                            <dd>-</dd>\r\n");
#nullable restore
#line (74,33)-(75,29) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
                        }
WriteLiteral("                        <dt><span><i class=\"fa-duotone fa-network-wired\"></i>&nbsp;&nbsp;</span>");
#nullable restore
#line (76,93)-(76,128) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
Write(Localizer["IP Address"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</dt>\r\n");
#nullable restore
#line (77,33)-(80,33) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
                        if (!string.IsNullOrEmpty(Model.IPv4Address))
                        {
                            

#line default
#line hidden
#nullable disable
            WriteLiteral("                            <dd>");
#nullable restore
#line (79,32)-(79,56) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
Write(Model.IPv4Address);

#line default
#line hidden
#nullable disable
            WriteLiteral("</dd>\r\n");
#nullable restore
#line (80,35)-(84,33) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
                        }
                        else
                        {
                            

#line default
#line hidden
#nullable disable
            WriteLiteral("                            <dd>-</dd>\r\n");
#nullable restore
#line (86,33)-(87,29) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
                        }
WriteLiteral("                        <dt><span><i class=\"fa-duotone fa-microchip\"></i>&nbsp;&nbsp;</span>");
#nullable restore
#line (88,89)-(88,122) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
Write(Localizer["Processor"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</dt>\r\n");
#nullable restore
#line (89,33)-(92,33) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
                        if (!string.IsNullOrEmpty(Model.CPUModel))
                        {
                            

#line default
#line hidden
#nullable disable
            WriteLiteral("                            <dd>");
#nullable restore
#line (91,32)-(91,50) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
Write(Model.CPUModel);

#line default
#line hidden
#nullable disable
            WriteLiteral("</dd>\r\n");
#nullable restore
#line (92,35)-(97,33) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
                        }
                        if (Model.CPUCoresNumber > 0)
                        {
                            

#line default
#line hidden
#nullable disable
            WriteLiteral("                            <dd><span>");
#nullable restore
#line (94,37)-(94,58) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
Write(Model.CPUCoresNumber);

#line default
#line hidden
#nullable disable
            WriteLiteral(" ");
#nullable restore
#line (94,59)-(94,89) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
Write(Localizer["cores"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</span></dd>\r\n");
#nullable restore
#line (95,35)-(98,33) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
                        }
                        if (string.IsNullOrEmpty(Model.CPUModel) && Model.CPUCoresNumber <= 0)
                        {
                            

#line default
#line hidden
#nullable disable
            WriteLiteral("                            <dd>-</dd>\r\n");
#nullable restore
#line (99,33)-(102,29) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
                        }
WriteLiteral("                        <dt><span><i class=\"fa-duotone fa-memory\"></i>&nbsp;&nbsp;</span>");
#nullable restore
#line (103,83)-(103,112) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
Write(Localizer["Memory"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</dt>\r\n");
#nullable restore
#line (104,33)-(107,33) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
                        if(Model.MemorySizeInMegabytes > 0)
                        {
                            

#line default
#line hidden
#nullable disable
            WriteLiteral("                            <dd>");
#nullable restore
#line (106,32)-(106,58) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
Write(Model.MemorySizeInGibabytes);

#line default
#line hidden
#nullable disable
            WriteLiteral(" GB</dd>\r\n");
#nullable restore
#line (107,35)-(111,33) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
                        }
                        else
                        {
                            

#line default
#line hidden
#nullable disable
            WriteLiteral("                            <dd>-</dd>\r\n");
#nullable restore
#line (113,33)-(114,29) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
                        }
WriteLiteral("                        <dt><span><i class=\"fa-duotone fa-database\"></i>&nbsp;&nbsp;</span>");
#nullable restore
#line (115,82)-(115,110) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
Write(Localizer["Storage"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</dt>\r\n");
#nullable restore
#line (116,33)-(119,33) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
                        if (Model.TotalStorageInMegabytes > 0)
                        {
                            

#line default
#line hidden
#nullable disable
            WriteLiteral("                            <dd>");
#nullable restore
#line (118,32)-(118,60) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
Write(Model.TotalStorageInGigabytes);

#line default
#line hidden
#nullable disable
            WriteLiteral(" GB</dd>\r\n");
#nullable restore
#line (119,35)-(123,33) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
                        }
                        else
                        {
                            

#line default
#line hidden
#nullable disable
            WriteLiteral("                            <dd>-</dd>\r\n");
#nullable restore
#line (125,33)-(127,29) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
                        }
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
#line (139,46)-(139,86) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
Write(Localizer["Resources usage"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</h5>\r\n                </div>\r\n                <div class=\"k-card-body\">\r\n                    <div class=\"row\">\r\n                        <div class=\"col-6\">\r\n                            <div>\r\n                                <span class=\"h5\">");
#nullable restore
#line (144,49)-(144,75) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
Write(Localizer["CPU"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</span>\r\n                            </div>\r\n                            <div>\r\n");
#nullable restore
#line (147,33)-(150,33) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
                                if (Model.VirtualizationSource == (int)Pelbefen.Shared.Virtualization.VirtualizationType.VMWare)
                                {

#line default
#line hidden
#nullable disable
            WriteLiteral("                                    <span class=\"h4\">");
#nullable restore
#line (148,57)-(148,78) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
Write(Model.CPUUsageInMhz);

#line default
#line hidden
#nullable disable
            WriteLiteral("</span><span>&nbsp;MHz ");
#nullable restore
#line (148,92)-(148,116) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
Write(Localizer["used"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</span>\r\n");
#nullable restore
#line (149,34)-(153,33) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
                                }
                                else
                                {

#line default
#line hidden
#nullable disable
            WriteLiteral("                                    <span class=\"h4\">");
#nullable restore
#line (151,57)-(151,78) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
Write(Model.CPUUsageInMhz);

#line default
#line hidden
#nullable disable
            WriteLiteral("</span><span>&nbsp;% ");
#nullable restore
#line (151,90)-(151,114) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
Write(Localizer["used"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</span>\r\n");
#nullable restore
#line (152,34)-(154,33) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
                                }
                            

#line default
#line hidden
#nullable disable
            WriteLiteral(@"                            </div>
                        </div>
                        <div class=""col-6"" style=""text-align: right"">
                            <div>
                                <span><b>");
#nullable restore
#line (158,40)-(158,64) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
Write(Model.CPUCoresNumber);

#line default
#line hidden
#nullable disable
            WriteLiteral(" ");
#nullable restore
#line (158,65)-(158,96) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
Write(Localizer["CPUs"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</b></span>\r\n                            </div>\r\n                            <div>\r\n                                <span>");
#nullable restore
#line (161,38)-(161,66) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
Write(Localizer["allocated"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"</span>
                            </div>
                        </div>
                    </div>
                    <hr aria-hidden=""true"" />
                    <div class=""row"">
                        <div class=""col-6"">
                            <div>
                                <span class=""h5"">");
#nullable restore
#line (169,49)-(169,79) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
Write(Localizer["Memory"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</span>\r\n                            </div>\r\n                            <div>\r\n                                <span class=\"h4\">");
#nullable restore
#line (172,51)-(172,91) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
Write(Model.MemoryUsageInMegabytes);

#line default
#line hidden
#nullable disable
            WriteLiteral("</span><span>&nbsp;MB ");
#nullable restore
#line (172,108)-(172,134) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
Write(Localizer["used"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"</span>
                            </div>
                        </div>
                        <div class=""col-6"" style=""text-align: right"">
                            <div>
                                <span><b>");
#nullable restore
#line (176,40)-(176,66) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
Write(Model.MemorySizeInGibabytes);

#line default
#line hidden
#nullable disable
            WriteLiteral(" GB</b></span>\r\n                            </div>\r\n                            <div>\r\n                                <span>");
#nullable restore
#line (179,38)-(179,66) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
Write(Localizer["allocated"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"</span>
                            </div>
                        </div>
                    </div>
                    <hr aria-hidden=""true"" />
                    <div class=""row"">
                        <div class=""col-6"">
                            <div>
                                <span class=""h5"">");
#nullable restore
#line (187,49)-(187,79) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
Write(Localizer["Storage"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</span>\r\n                            </div>\r\n                            <div>\r\n");
#nullable restore
#line (190,33)-(193,33) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
                                if (Model.VirtualizationSource == (int)Pelbefen.Shared.Virtualization.VirtualizationType.VMWare)
                                {

#line default
#line hidden
#nullable disable
            WriteLiteral("                                    <span class=\"h4\">");
#nullable restore
#line (192,57)-(192,96) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
Write(Model.StorageUsageInGigabytes);

#line default
#line hidden
#nullable disable
            WriteLiteral("</span><span>&nbsp;GB ");
#nullable restore
#line (192,110)-(192,134) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
Write(Localizer["used"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</span>\r\n");
#nullable restore
#line (193,35)-(195,33) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
                                }
                            

#line default
#line hidden
#nullable disable
            WriteLiteral(@"                            </div>
                        </div>
                        <div class=""col-6"" style=""text-align: right"">
                            <div>
                                <span><b>");
#nullable restore
#line (198,40)-(198,68) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
Write(Model.TotalStorageInGigabytes);

#line default
#line hidden
#nullable disable
            WriteLiteral(" GB</b></span>\r\n                            </div>\r\n                            <div>\r\n                                <span>");
#nullable restore
#line (201,38)-(201,66) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
Write(Localizer["allocated"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"</span>
                            </div>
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
#line (216,46)-(216,81) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
Write(Localizer["Related objects"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</h5>\r\n                </div>\r\n                <div class=\"k-card-body\">\r\n                    <dl>\r\n\r\n                        <dd>\r\n");
#nullable restore
#line (221,33)-(221,48) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
                             if (Model.Cluster != null)
                            {

#line default
#line hidden
#nullable disable
            WriteLiteral("                                <span><b>");
#nullable restore
#line (223,42)-(223,72) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
Write(Localizer["Cluster"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</b></span>\r\n                                <div>\r\n                                    <span><i class=\"fa-duotone fa-server\"></i>&nbsp;&nbsp;</span>\r\n");
#nullable restore
#line (226,37)-(228,37) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
                                     if (Model.Cluster.ConfigurationItemId != null)
                                    {

#line default
#line hidden
#nullable disable
            WriteLiteral("                                        <a");
            BeginWriteAttribute("href", " href=\"", 9915, "\"", 9990, 2);
            WriteAttributeValue("", 9922, "/ConfigurationItems/Details/", 9922, 28, true);
#nullable restore
#line (228,78)-(228,123) 1 "C:\Git\Pelbefen\CS-Dotnet\Applications\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
WriteAttributeValue("", 9950, Model.Cluster.ConfigurationItemId.Value, 9950, 40, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(">");
#nullable restore
#line (228,130)-(228,156) 1 "C:\Git\Pelbefen\CS-Dotnet\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
Write(Model.Cluster.Name);

#line default
#line hidden
#nullable disable
            WriteLiteral("</a>\r\n");
#nullable restore
#line (229,37)-(233,37) 1 "C:\Git\Pelbefen\CS-Dotnet\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
                                    }
                                    else
                                    {

#line default
#line hidden
#nullable disable
#nullable restore
#line (231,43)-(231,62) 1 "C:\Git\Pelbefen\CS-Dotnet\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
Write(Model.Cluster.Name);

#line default
#line hidden
#nullable disable
#nullable restore
#line (232,37)-(235,33) 1 "C:\Git\Pelbefen\CS-Dotnet\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
                                    }
                                

#line default
#line hidden
#nullable disable
            WriteLiteral("                                </div>\r\n");
#nullable restore
#line (236,35)-(240,33) 1 "C:\Git\Pelbefen\CS-Dotnet\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
                            }
                            

#line default
#line hidden
#nullable disable
            WriteLiteral("                        </dd>\r\n\r\n                        <dd>\r\n");
#nullable restore
#line (243,33)-(243,44) 1 "C:\Git\Pelbefen\CS-Dotnet\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
                             if (Model.Host != null)
                            {

#line default
#line hidden
#nullable disable
            WriteLiteral("                                <span><b>");
#nullable restore
#line (245,42)-(245,68) 1 "C:\Git\Pelbefen\CS-Dotnet\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
Write(Localizer["Host"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</b></span>\r\n                                <div>\r\n                                    <span><i class=\"fa-duotone fa-circle-nodes\"></i>&nbsp;&nbsp;</span>\r\n");
#nullable restore
#line (248,37)-(250,37) 1 "C:\Git\Pelbefen\CS-Dotnet\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
                                     if (Model.Host.ConfigurationItemId != null)
                                    {

#line default
#line hidden
#nullable disable
            WriteLiteral("                                        <a");
            BeginWriteAttribute("href", " href=\"", 10842, "\"", 10914, 2);
            WriteAttributeValue("", 10849, "/ConfigurationItems/Details/", 10849, 28, true);
#nullable restore
#line (250,78)-(250,119) 1 "C:\Git\Pelbefen\CS-Dotnet\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
WriteAttributeValue("", 10877, Model.Host.ConfigurationItemId.Value, 10877, 37, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(">");
#nullable restore
#line (250,126)-(250,149) 1 "C:\Git\Pelbefen\CS-Dotnet\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
Write(Model.Host.Name);

#line default
#line hidden
#nullable disable
            WriteLiteral("</a>\r\n");
#nullable restore
#line (251,37)-(253,37) 1 "C:\Git\Pelbefen\CS-Dotnet\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
                                    }
                                    else
                                    {

#line default
#line hidden
#nullable disable
#nullable restore
#line (253,49)-(253,63) 1 "C:\Git\Pelbefen\CS-Dotnet\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
Write(Model.Host.Name);

#line default
#line hidden
#nullable disable
#nullable restore
#line (254,37)-(257,33) 1 "C:\Git\Pelbefen\CS-Dotnet\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
                                    }
                                

#line default
#line hidden
#nullable disable
            WriteLiteral("                                </div>\r\n");
#nullable restore
#line (258,36)-(262,33) 1 "C:\Git\Pelbefen\CS-Dotnet\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
                            }
                            

#line default
#line hidden
#nullable disable
            WriteLiteral("                        </dd>\r\n\r\n                        <dd>\r\n");
#nullable restore
#line (265,33)-(265,86) 1 "C:\Git\Pelbefen\CS-Dotnet\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
                             if (Model.RelatedNetworks != null && Model.RelatedNetworks.Count > 0)
                            {

#line default
#line hidden
#nullable disable
            WriteLiteral("                                <span><b>");
#nullable restore
#line (267,42)-(267,73) 1 "C:\Git\Pelbefen\CS-Dotnet\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
Write(Localizer["Networks"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</b></span>\r\n");
#nullable restore
#line (268,35)-(272,33) 1 "C:\Git\Pelbefen\CS-Dotnet\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
                            }
                            if (Model.RelatedNetworks != null) foreach (var network in Model.RelatedNetworks)
                            {

#line default
#line hidden
#nullable disable
            WriteLiteral("                                <div>\r\n                                    <span><i class=\"fa-duotone fa-network-wired\"></i>&nbsp;&nbsp;</span>\r\n");
#nullable restore
#line (274,37)-(276,37) 1 "C:\Git\Pelbefen\CS-Dotnet\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
                                     if (network.ConfigurationItemId != null)
                                    {

#line default
#line hidden
#nullable disable
            WriteLiteral("                                        <a");
            BeginWriteAttribute("href", " href=\"", 11935, "\"", 11998, 2);
            WriteAttributeValue("", 11942, "/ConfigurationItems/Details/", 11942, 28, true);
#nullable restore
#line (276,78)-(276,111) 1 "C:\Git\Pelbefen\CS-Dotnet\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
WriteAttributeValue("", 11970, network.ConfigurationItemId.Value, 11970, 28, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(">");
#nullable restore
#line (276,118)-(276,134) 1 "C:\Git\Pelbefen\CS-Dotnet\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
Write(network.Name);

#line default
#line hidden
#nullable disable
            WriteLiteral("</a>\r\n");
#nullable restore
#line (277,37)-(279,37) 1 "C:\Git\Pelbefen\CS-Dotnet\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
                                    }
                                    else
                                    {

#line default
#line hidden
#nullable disable
#nullable restore
#line (279,49)-(279,64) 1 "C:\Git\Pelbefen\CS-Dotnet\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
Write(network.Name);

#line default
#line hidden
#nullable disable
#nullable restore
#line (280,37)-(283,33) 1 "C:\Git\Pelbefen\CS-Dotnet\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
                                    }
                                

#line default
#line hidden
#nullable disable
            WriteLiteral("                                </div>\r\n");
#nullable restore
#line (284,35)-(286,33) 1 "C:\Git\Pelbefen\CS-Dotnet\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
                            }
                            

#line default
#line hidden
#nullable disable
            WriteLiteral("                        </dd>\r\n\r\n                        <dd>\r\n");
#nullable restore
#line (289,33)-(289,102) 1 "C:\Git\Pelbefen\CS-Dotnet\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
                             if (Model.RelatedDataStores != null && Model.RelatedDataStores.Count > 0)
                            {

#line default
#line hidden
#nullable disable
            WriteLiteral("                                <span><b>");
#nullable restore
#line (291,42)-(291,70) 1 "C:\Git\Pelbefen\CS-Dotnet\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
Write(Localizer["Storage"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</b></span>\r\n");
#nullable restore
#line (292,35)-(296,33) 1 "C:\Git\Pelbefen\CS-Dotnet\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
                            }
                            if (Model.RelatedDataStores != null) foreach (var dataStore in Model.RelatedDataStores)
                            {

#line default
#line hidden
#nullable disable
            WriteLiteral("                                <div>\r\n                                    <span><i class=\"fa-duotone fa-hard-drive\"></i>&nbsp;&nbsp;</span>\r\n");
#nullable restore
#line (298,37)-(300,37) 1 "C:\Git\Pelbefen\CS-Dotnet\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
                                     if (dataStore.ConfigurationItemId != null)
                                    {

#line default
#line hidden
#nullable disable
            WriteLiteral("                                        <a");
            BeginWriteAttribute("href", " href=\"", 13003, "\"", 13066, 2);
            WriteAttributeValue("", 13010, "/ConfigurationItems/Details/", 13010, 28, true);
#nullable restore
#line (300,78)-(300,113) 1 "C:\Git\Pelbefen\CS-Dotnet\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
WriteAttributeValue("", 13038, dataStore.ConfigurationItemId.Value, 13038, 28, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(">");
#nullable restore
#line (300,120)-(300,140) 1 "C:\Git\Pelbefen\CS-Dotnet\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
Write(dataStore.Name);

#line default
#line hidden
#nullable disable
            WriteLiteral("</a>\r\n");
#nullable restore
#line (301,37)-(303,37) 1 "C:\Git\Pelbefen\CS-Dotnet\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
                                    }
                                    else
                                    {

#line default
#line hidden
#nullable disable
#nullable restore
#line (303,49)-(303,67) 1 "C:\Git\Pelbefen\CS-Dotnet\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
Write(dataStore.Name);

#line default
#line hidden
#nullable disable
#nullable restore
#line (304,37)-(307,33) 1 "C:\Git\Pelbefen\CS-Dotnet\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
                                    }
                                

#line default
#line hidden
#nullable disable
            WriteLiteral("                                </div>\r\n");
#nullable restore
#line (308,35)-(310,33) 1 "C:\Git\Pelbefen\CS-Dotnet\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
                            }
                            

#line default
#line hidden
#nullable disable
            WriteLiteral("                        </dd>\r\n                    </dl>\r\n                </div>\r\n                <div class=\"k-actions k-card-actions k-actions-stretched k-actions-vertical\">\r\n                </div>\r\n                <div class=\"k-card-footer\">\r\n                </div>\r\n            </div>\r\n        </div>\r\n\r\n");
#nullable restore
#line (321,29)-(322,25) 1 "C:\Git\Pelbefen\CS-Dotnet\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
            if (Model.VirtualizationSource == (int)Pelbefen.Shared.Virtualization.VirtualizationType.VMWare)
            {
WriteLiteral("            <div class=\"col-4 d-flex mt-4\">\r\n                ");
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("partial", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.SelfClosing, "2a455d7f16a7c33801e96e07c3f951bce384690a0c437b6c8d8d7275b85e243e47540", async() => {
            }
            );
            __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.PartialTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper);
            __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Name = (string)__tagHelperAttribute_0.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_0);
#nullable restore
#line (323,58)-(323,100) 1 "C:\Git\Pelbefen\CS-Dotnet\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
__Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Model = (object)Model.CustomAttributeValues;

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
WriteLiteral("\r\n            </div>\r\n            <div class=\"col-4 d-flex mt-4\">\r\n                ");
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("partial", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.SelfClosing, "2a455d7f16a7c33801e96e07c3f951bce384690a0c437b6c8d8d7275b85e243e49302", async() => {
            }
            );
            __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.PartialTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper);
            __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Name = (string)__tagHelperAttribute_1.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_1);
#nullable restore
#line (327,58)-(327,90) 1 "C:\Git\Pelbefen\CS-Dotnet\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
__Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Model = (object)Model.TagValues;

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
WriteLiteral("\r\n            </div>\r\n            <div class=\"col-4 d-flex mt-4\">\r\n                ");
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("partial", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.SelfClosing, "2a455d7f16a7c33801e96e07c3f951bce384690a0c437b6c8d8d7275b85e243e51052", async() => {
            }
            );
            __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.PartialTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper);
            __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Name = (string)__tagHelperAttribute_2.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_2);
#nullable restore
#line (331,58)-(331,84) 1 "C:\Git\Pelbefen\CS-Dotnet\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
__Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Model = (object)Model.Notes;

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
WriteLiteral("\r\n            </div>\r\n");
#nullable restore
#line (333,29)-(334,24) 1 "C:\Git\Pelbefen\CS-Dotnet\WebConsole\Views\Partial\ConfigurationItems\VMSummaryDataView.cshtml"
            }
            

#line default
#line hidden
#nullable disable
            WriteLiteral("    </div>\r\n</div>");
        }
        #pragma warning restore 1998
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Localization.IViewLocalizer Localizer { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Pelbefen.Web.Console.Services.Navigation.PageNavigationService PageNavigation { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<Pelbefen.Web.Console.Models.Virtualization.VInfrastructureElementDetailsDataVM> Html { get; private set; }
    }
}
#pragma warning restore 1591
