#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    using Pelbefen.Shared.Dashboards.Widgets;
    using Pelbefen.Shared;
    using System;
    using System.Linq;
    using System.Text.Encodings.Web;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Html;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Abstractions;
    using Microsoft.AspNetCore.Mvc.ApplicationParts;
    using Microsoft.AspNetCore.Mvc.Localization;
    using Microsoft.AspNetCore.Mvc.ModelBinding;
    using Microsoft.AspNetCore.Mvc.ModelBinding.Binders;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.Routing;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using Microsoft.AspNetCore.Razor;
    using Microsoft.AspNetCore.Razor.Hosting;
    using Microsoft.AspNetCore.Razor.Runtime.TagHelpers;
    using Microsoft.AspNetCore.Routing;
    using Microsoft.AspNetCore.Mvc.Diagnostics;
    using Pelbefen.Web.Console;
    using Microsoft.Extensions.Localization;
    using Microsoft.Data.SqlClient;
    using Dapper;
    using Telerik.Windows.Documents.Spreadsheet.FormatProviders.OpenXml.Xlsx;
    using Microsoft.AspNetCore.Http;
    using Microsoft.AspNetCore.Session;
    using Microsoft.Extensions.Primitives;
    using Pelbefen.Web.Console.Models.Core.Dashboards;
    using Microsoft.AspNetCore.Mvc.TagHelpers;
    using Pelbefen.Web.Console.Views.Partial.Dashboards;
    using Pelbefen.Web.ApiClient;
    using Pelbefen.Web.Console.Services.Navigation;
    using Pelbefen.Web.Console.Extensions.HtmlExtensions;

    [Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"4392d04aa7f15d2f04c3f35f231f264414e2d8f599b704c91584efed1d689145", @"/Views/Partial/Dashboards/IssuesListWidgetView.cshtml")]
    [Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"db91dd00e5d24ce96e9e59023fc534032f8b40a089f1a76530c5780f49b5e553", @"/Views/_ViewImports.cshtml")]
    [Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Partial/Dashboards/IssuesListWidgetView.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    #nullable restore
    internal sealed class Views_Partial_Dashboards_IssuesListWidgetView : Microsoft.AspNetCore.Mvc.Razor.RazorPage<Pelbefen.Web.Console.Models.Core.Dashboards.WidgetVM>
    #nullable disable
    {
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("name", "~/Views/Partial/Dashboards/_EditableHeader.cshtml", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_1 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("type", "text/x-kendo-tmpl", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_2 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("id", new global::Microsoft.AspNetCore.Html.HtmlString("issueListBlockTemplate"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_3 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("id", "parentList", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        #line hidden
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        #pragma warning disable 0169
        private string __tagHelperStringValueBuffer;
        #pragma warning restore 0169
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
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.ScriptTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper;
        private global::Pelbefen.Web.Console.Views.Partial.Dashboards.WidgetShellTagHelper __Pelbefen_Web_Console_Views_Partial_Dashboards_WidgetShellTagHelper;
        #pragma warning disable 1998
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            WriteLiteral("\r\n");
#nullable restore
#line (1,2)-(6,3) 1 "/Views/Partial/Dashboards/IssuesListWidgetView.cshtml"

	var data = Model.GetData<WidgetIssuesListData>();
	var widgetId = Model.Definition.Id;
	var listViewId = "ListViewIssues_" + Model.Definition.Id.ToString();
	var pagerId = "Pager_" + Model.Definition.Id.ToString();
	var viewTemplate = data.ViewTemplate;
	var uniqueId = Guid.NewGuid().ToString().Replace("-", "_");

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n");
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("partial", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.SelfClosing, "4392d04aa7f15d2f04c3f35f231f264414e2d8f599b704c91584efed1d6891457970", async() => {
            }
            );
            __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.PartialTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper);
            __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Name = (string)__tagHelperAttribute_0.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_0);
#nullable restore
#line 8 "/Views/Partial/Dashboards/IssuesListWidgetView.cshtml"
__Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Model = (object)Model;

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
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("script", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "4392d04aa7f15d2f04c3f35f231f264414e2d8f599b704c91584efed1d6891459619", async() => {
                WriteLiteral("\r\n");
#nullable restore
#line 12 "/Views/Partial/Dashboards/IssuesListWidgetView.cshtml"
     if (string.IsNullOrEmpty(data.ViewTemplate))
    {

#line default
#line hidden
#nullable disable
                WriteLiteral(@"        <a class=""issue-card__link k-text-on-app-surface"">

              <div class=""box border-gray10 issue-card--subtle"">

                    <div class=""issue-card__body"">

                        <a class=""issue-card__header border-gray10""
                       href=""/Issues/Details?id=#:Id#""
                       target=""_blank""
                       rel=""noopener""
                       style=""color:inherit;""
                            >
                                    <div style=""display:flex; justify-content:space-between; align-items:flex-start; gap:10px;"">
                                        <div style=""display:flex; flex-direction:column; gap:4px;"">
                                                <div class=""issue-card__title font-weight-bold"">
                                                    #: Number #
                                                </div>

                                                # if (Subject) { #
                                    ");
                WriteLiteral(@"            <div class=""issue-card__title"">
                                                        #: Subject #
                                                </div>
                                                # } #
                                        </div>

                                        <div>
                                              <div style=""display:flex; align-items:center; justify-content:center; gap:6px;"">
                                                    # if(HasNewComment) { #
                                                      <span class=""fas fa-envelope icon-16 k-text-primary""");
                BeginWriteAttribute("title", "\r\n                                              title=\"", 2380, "\"", 2482, 1);
#nullable restore
#line 48 "/Views/Partial/Dashboards/IssuesListWidgetView.cshtml"
WriteAttributeValue("", 2435, KendoTemplateExtensions.KendoText(Html, Localizer["New comment"].Value), 2435, 47, false);

#line default
#line hidden
#nullable disable
                EndWriteAttribute();
                WriteLiteral(@"></span>
                                                    # } #
                                                    # if(NewCommentAuthorIsAgent === true) { #
                                                      <span class=""fas fa-user-tie icon-16 k-text-success""");
                BeginWriteAttribute("title", "\r\n                                              title=\"", 2754, "\"", 2863, 1);
#nullable restore
#line 53 "/Views/Partial/Dashboards/IssuesListWidgetView.cshtml"
WriteAttributeValue("", 2809, KendoTemplateExtensions.KendoText(Html, Localizer["Last agent comment"].Value), 2809, 54, false);

#line default
#line hidden
#nullable disable
                EndWriteAttribute();
                WriteLiteral(@"></span>
                                                    # } #
                                                    # if(NewCommentAuthorIsAgent === false) { #
                                                      <span class=""fas fa-user-tie icon-16 k-text-error""");
                BeginWriteAttribute("title", "\r\n                                              title=\"", 3134, "\"", 3247, 1);
#nullable restore
#line 58 "/Views/Partial/Dashboards/IssuesListWidgetView.cshtml"
WriteAttributeValue("", 3189, KendoTemplateExtensions.KendoText(Html, Localizer["Last non-agent comment"].Value), 3189, 58, false);

#line default
#line hidden
#nullable disable
                EndWriteAttribute();
                WriteLiteral(@"></span>
                                                    # } #
                                              </div>
                                        </div>

                                    </div>
                            </a>

                              <div class=""issue-card__content"">

                                    <div class=""issue-card__row"">
                                          <span");
                BeginWriteAttribute("class", " class=\"", 3682, "\"", 3719, 2);
                WriteAttributeValue("", 3690, "far", 3690, 3, true);
#nullable restore
#line 73 "/Views/Partial/Dashboards/IssuesListWidgetView.cshtml"
WriteAttributeValue(" ", 3693, PelbefenIcon.Issue.Reporter, 3694, 25, false);

#line default
#line hidden
#nullable disable
                EndWriteAttribute();
                WriteLiteral(@"></span>
                                          <span class=""issue-card__label"">
                                                ");
#nullable restore
#line 75 "/Views/Partial/Dashboards/IssuesListWidgetView.cshtml"
                                           Write(KendoTemplateExtensions.KendoText(Html, Localizer["Reporter"].Value));

#line default
#line hidden
#nullable disable
                WriteLiteral(@":
                                          </span>
                                          <span>#: ReporterOrAuthorName #</span>
                                    </div>

                                    <div class=""issue-card__row"">
                                          <span");
                BeginWriteAttribute("class", " class=\"", 4194, "\"", 4231, 2);
                WriteAttributeValue("", 4202, "far", 4202, 3, true);
#nullable restore
#line 81 "/Views/Partial/Dashboards/IssuesListWidgetView.cshtml"
WriteAttributeValue(" ", 4205, PelbefenIcon.Issue.Category, 4206, 25, false);

#line default
#line hidden
#nullable disable
                EndWriteAttribute();
                WriteLiteral(@"></span>
                                          <span class=""issue-card__label"">
                                                ");
#nullable restore
#line 83 "/Views/Partial/Dashboards/IssuesListWidgetView.cshtml"
                                           Write(KendoTemplateExtensions.KendoText(Html, Localizer["Category"].Value));

#line default
#line hidden
#nullable disable
                WriteLiteral(@":
                                          </span>
                                          <span>#: IssueCategoryId ?? '-' #</span>
                                    </div>

                                    <div class=""issue-card__row"">
                                        <span");
                BeginWriteAttribute("class", " class=\"", 4706, "\"", 4741, 2);
                WriteAttributeValue("", 4714, "far", 4714, 3, true);
#nullable restore
#line 89 "/Views/Partial/Dashboards/IssuesListWidgetView.cshtml"
WriteAttributeValue(" ", 4717, PelbefenIcon.Issue.Status, 4718, 23, false);

#line default
#line hidden
#nullable disable
                EndWriteAttribute();
                WriteLiteral(@"></span>
                                          <span class=""issue-card__label"">
                                                ");
#nullable restore
#line 91 "/Views/Partial/Dashboards/IssuesListWidgetView.cshtml"
                                           Write(KendoTemplateExtensions.KendoText(Html, Localizer["Status"].Value));

#line default
#line hidden
#nullable disable
                WriteLiteral(@":
                                          </span>
                                          <span class=""font-weight-bold"">#: IssueStatusId #</span>
                                    </div>

                                    # if (CreatedDate) { #
                                      <div class=""issue-card__row"">
                                            <span");
                BeginWriteAttribute("class", " class=\"", 5296, "\"", 5336, 2);
                WriteAttributeValue("", 5304, "far", 5304, 3, true);
#nullable restore
#line 97 "/Views/Partial/Dashboards/IssuesListWidgetView.cshtml"
WriteAttributeValue(" ", 5307, PelbefenIcon.Issue.CreatedDate, 5308, 28, false);

#line default
#line hidden
#nullable disable
                EndWriteAttribute();
                WriteLiteral(@"></span>
                                            <span class=""issue-card__label"">");
#nullable restore
#line 98 "/Views/Partial/Dashboards/IssuesListWidgetView.cshtml"
                                                                     Write(KendoTemplateExtensions.KendoText(Html, Localizer["Date"].Value));

#line default
#line hidden
#nullable disable
                WriteLiteral(@":</span>
                                            <span>
                                                  #: kendo.toString(kendo.parseDate(CreatedDate), ""dd.MM.yyyy HH:mm"") #
                                            </span>
                                      </div>
                                    # } #

                                    # if (ResponseSLA) { #
                                      <div class=""issue-card__row"">
                                                <span");
                BeginWriteAttribute("class", " class=\"", 5972, "\"", 6013, 2);
                WriteAttributeValue("", 5980, "far", 5980, 3, true);
#nullable restore
#line 107 "/Views/Partial/Dashboards/IssuesListWidgetView.cshtml"
WriteAttributeValue(" ", 5983, PelbefenIcon.Issue.ResponseTime, 5984, 29, false);

#line default
#line hidden
#nullable disable
                EndWriteAttribute();
                WriteLiteral(@"></span>
                                                <span class=""issue-card__label"">
                                                        ");
#nullable restore
#line 109 "/Views/Partial/Dashboards/IssuesListWidgetView.cshtml"
                                                   Write(KendoTemplateExtensions.KendoText(Html, Localizer["Response"].Value));

#line default
#line hidden
#nullable disable
                WriteLiteral(@":
                                                </span>

                                              <div");
                BeginWriteAttribute("title", " title=\"", 6318, "\"", 6375, 1);
#nullable restore
#line 112 "/Views/Partial/Dashboards/IssuesListWidgetView.cshtml"
WriteAttributeValue("", 6326, KendoTemplateExtensions.KendoText(Html, Localizer["Response time"].Value), 6326, 49, false);

#line default
#line hidden
#nullable disable
                EndWriteAttribute();
                WriteLiteral(@" style=""width:30%"">
                                                    #= slaProgressTemplate(ResponseSLA, ");
#nullable restore
#line 113 "/Views/Partial/Dashboards/IssuesListWidgetView.cshtml"
                                                                                   Write(Json.Serialize(Localizer["Response time"].Value));

#line default
#line hidden
#nullable disable
                WriteLiteral(@") #
                                              </div>
                                      </div>
                                    # } #

                                    # if (ResolutionSLA) { #
                                        <div class=""issue-card__row"">
                                                <span");
                BeginWriteAttribute("class", " class=\"", 6870, "\"", 6913, 2);
                WriteAttributeValue("", 6878, "far", 6878, 3, true);
#nullable restore
#line 119 "/Views/Partial/Dashboards/IssuesListWidgetView.cshtml"
WriteAttributeValue(" ", 6881, PelbefenIcon.Issue.ResolutionTime, 6882, 31, false);

#line default
#line hidden
#nullable disable
                EndWriteAttribute();
                WriteLiteral(@"></span>
                                                <span class=""issue-card__label"">
                                                        ");
#nullable restore
#line 121 "/Views/Partial/Dashboards/IssuesListWidgetView.cshtml"
                                                   Write(KendoTemplateExtensions.KendoText(Html, Localizer["Resolution"].Value));

#line default
#line hidden
#nullable disable
                WriteLiteral(@":
                                                </span>

                                                <div");
                BeginWriteAttribute("title", " title=\"", 7222, "\"", 7281, 1);
#nullable restore
#line 124 "/Views/Partial/Dashboards/IssuesListWidgetView.cshtml"
WriteAttributeValue("", 7230, KendoTemplateExtensions.KendoText(Html, Localizer["Resolution time"].Value), 7230, 51, false);

#line default
#line hidden
#nullable disable
                EndWriteAttribute();
                WriteLiteral(@" style=""width:30%"">
                                                    #= slaProgressTemplate(ResolutionSLA, ");
#nullable restore
#line 125 "/Views/Partial/Dashboards/IssuesListWidgetView.cshtml"
                                                                                       Write(Json.Serialize(Localizer["Resolution time"].Value));

#line default
#line hidden
#nullable disable
                WriteLiteral(@") #
                                                </div>
                                        </div>
                                    # } #

                              </div>

                        </div>

                  </div>

            </a>
");
#nullable restore
#line 140 "/Views/Partial/Dashboards/IssuesListWidgetView.cshtml"
    }
    else
    {

#line default
#line hidden
#nullable disable
#nullable restore
#line 143 "/Views/Partial/Dashboards/IssuesListWidgetView.cshtml"
Write(Html.Raw(data.ViewTemplate));

#line default
#line hidden
#nullable disable
#nullable restore
#line 143 "/Views/Partial/Dashboards/IssuesListWidgetView.cshtml"
                          
    }

#line default
#line hidden
#nullable disable
                WriteLiteral("    ");
            }
            );
            __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.ScriptTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper);
            __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper.Type = (string)__tagHelperAttribute_1.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_1);
            __tagHelperExecutionContext.AddHtmlAttribute("id", new global::Microsoft.AspNetCore.Html.HtmlString("issueListBlockTemplate_" + uniqueId), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral(@"

    <style>
        .issue-card--subtle {
            border-radius: 10px;
            overflow: hidden;
            margin: 0 0 10px 0;
        }

        /* .issue-card--subtle:hover {
                    border-color: rgba(0,0,0,.16);
                } */

        .issue-card__body {
            padding: 10px 12px 0 12px;
        }

        .issue-card__link {
            display: block;
            color: inherit;
            text-decoration: none;
        }

        .issue-card__header {
            display: flex;
            flex-direction: column;
            gap: 4px;
            padding-bottom: 8px;
            border-bottom: 1px solid;
        }

        .issue-card__title {
            line-height: 1.25;
        }

        .issue-card__meta {
            display: flex;
            flex-wrap: wrap;
            gap: 6px;
            font-size: .875rem;
            color: rgba(0,0,0,.70);
        }

        .issue-card__content {
            padding: 8px 0 10px 0;
            display: grid;
            gap: 5px;
        }

        .issue-card__row {
            display: flex;
            flex-wrap: wrap;
            gap: 8px;
            align-items: baseline;
        }

        .issue-card__label {
            min-width: 120px;
        }

        .issue-card__badge {
            display: inline-flex;
            padding: 1px 8px;
            border-radius: 999px;
            border: 1px solid;
            font-size: .82rem;
        }

        /* Lista bardziej ""plain"" */
        .issue-card__list--plain {
            margin: 8px 0 0 0;
            padding: 0;
            list-style: none;
            display: grid;
            gap: 4px;
        }

        .issue-card__list-item {
            display: flex;
            align-items: flex-start;
            gap: 8px;
            padding: 2px 0;
            color: rgba(0,0,0,.78);
        }

        .issue-card__dot {
            width: 6px;
            height: 6px;
            border-radius: 50%;
            background: rgba(0,0,0,.35);
            margin-top: 7px;
            flex: 0 0 auto;
        }

        .issue-card__footer--subtle {
            display: flex;
            gap: 10px;
            justify-content: flex-end;
            padding: 8px 12px 10px 12px;
            background: transparent;
            border-top: 1px solid;
        }

        .issue-card__btn {
            min-width: 130px;
        }

        @media (max-width: 560px) {
            .issue-card__footer--subtle {
                flex-direction: column;
                align-items: stretch;
            }

            .issue-card__btn {
                width: 100%;
            }

            .issue-card__label {
                min-width: 0;
            }
        }
    </style>

    ");
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("widget-shell", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "4392d04aa7f15d2f04c3f35f231f264414e2d8f599b704c91584efed1d68914529199", async() => {
                WriteLiteral("\r\n        <div");
                BeginWriteAttribute("id", " id=\"", 10983, "\"", 10999, 1);
#nullable restore
#line 267 "/Views/Partial/Dashboards/IssuesListWidgetView.cshtml"
WriteAttributeValue("", 10988, listViewId, 10988, 11, false);

#line default
#line hidden
#nullable disable
                EndWriteAttribute();
                WriteLiteral("></div>\r\n    ");
            }
            );
            __Pelbefen_Web_Console_Views_Partial_Dashboards_WidgetShellTagHelper = CreateTagHelper<global::Pelbefen.Web.Console.Views.Partial.Dashboards.WidgetShellTagHelper>();
            __tagHelperExecutionContext.Add(__Pelbefen_Web_Console_Views_Partial_Dashboards_WidgetShellTagHelper);
            __Pelbefen_Web_Console_Views_Partial_Dashboards_WidgetShellTagHelper.Id = (string)__tagHelperAttribute_3.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_3);
            BeginWriteTagHelperAttribute();
#nullable restore
#line 268 "/Views/Partial/Dashboards/IssuesListWidgetView.cshtml"
WriteLiteral(Model.Definition.TitleTranslated);

#line default
#line hidden
#nullable disable
            __tagHelperStringValueBuffer = EndWriteTagHelperAttribute();
            __Pelbefen_Web_Console_Views_Partial_Dashboards_WidgetShellTagHelper.Title = __tagHelperStringValueBuffer;
            __tagHelperExecutionContext.AddTagHelperAttribute("title", __Pelbefen_Web_Console_Views_Partial_Dashboards_WidgetShellTagHelper.Title, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            BeginWriteTagHelperAttribute();
#nullable restore
#line 269 "/Views/Partial/Dashboards/IssuesListWidgetView.cshtml"
WriteLiteral(Url.Action(nameof(Pelbefen.Web.Console.Controllers.IssuesController.Index), nameof(Pelbefen.Web.Console.Controllers.IssuesController).Replace("Controller", ""), new { widgetId = (Guid?) Model.Definition?.Id }));

#line default
#line hidden
#nullable disable
            __tagHelperStringValueBuffer = EndWriteTagHelperAttribute();
            __Pelbefen_Web_Console_Views_Partial_Dashboards_WidgetShellTagHelper.TitleUrl = __tagHelperStringValueBuffer;
            __tagHelperExecutionContext.AddTagHelperAttribute("title-url", __Pelbefen_Web_Console_Views_Partial_Dashboards_WidgetShellTagHelper.TitleUrl, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            BeginWriteTagHelperAttribute();
            WriteLiteral("far ");
#nullable restore
#line 270 "/Views/Partial/Dashboards/IssuesListWidgetView.cshtml"
WriteLiteral(PelbefenIcon.ServiceDesk.IssueList);

#line default
#line hidden
#nullable disable
            __tagHelperStringValueBuffer = EndWriteTagHelperAttribute();
            __Pelbefen_Web_Console_Views_Partial_Dashboards_WidgetShellTagHelper.Icon = __tagHelperStringValueBuffer;
            __tagHelperExecutionContext.AddTagHelperAttribute("icon", __Pelbefen_Web_Console_Views_Partial_Dashboards_WidgetShellTagHelper.Icon, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n\r\n    <style>\r\n        #");
#nullable restore
#line 273 "/Views/Partial/Dashboards/IssuesListWidgetView.cshtml"
   Write(listViewId);

#line default
#line hidden
#nullable disable
            WriteLiteral(@" {
            border: 0;
        }

        .k-listview-content {
            scrollbar-color: rgba(0, 0, 0, 0.2);
            scrollbar-width: thin;
        }

            .k-listview-content::-webkit-scrollbar {
                width: 6px;
            }

            .k-listview-content::-webkit-scrollbar-thumb {
                background-color: rgba(220, 223, 248, 1);
                border-radius: 1px;
            }

        #parentList {
            display: flex;
            flex-direction: column;
            height: 100%;
            background: url('/images/pelbefen-default/form-bg.png') no-repeat;
        }
    </style>

    <script>

        $(function () {
            var expression = JSON.parse(");
#nullable restore
#line 303 "/Views/Partial/Dashboards/IssuesListWidgetView.cshtml"
                                  Write(Html.Raw(Json.Serialize(data.Filters)));

#line default
#line hidden
#nullable disable
            WriteLiteral(", json_deserialize_helper);\r\n            var sorts = JSON.parse(");
#nullable restore
#line 304 "/Views/Partial/Dashboards/IssuesListWidgetView.cshtml"
                              Write(Html.Raw(Json.Serialize(data.Sort ?? "{}")));

#line default
#line hidden
#nullable disable
            WriteLiteral(@", json_deserialize_helper);
            if (!sorts || sorts === ""{}"" || $.isEmptyObject(sorts)) {
                sorts = { field: ""CreatedDate"", dir: ""desc"" }
            }

            var dataSource = null;
            dataSource = generateDataSource");
#nullable restore
#line 310 "/Views/Partial/Dashboards/IssuesListWidgetView.cshtml"
                                       Write(uniqueId);

#line default
#line hidden
#nullable disable
            WriteLiteral("(expression, sorts);\r\n\r\n            var listview = $(\"#");
#nullable restore
#line 312 "/Views/Partial/Dashboards/IssuesListWidgetView.cshtml"
           Write(listViewId);

#line default
#line hidden
#nullable disable
            WriteLiteral(@""").kendoListView({
                dataSource: dataSource,
                scrollable: ""endless"",
                height: ""100%"",
                template: kendo.template($(""#issueListBlockTemplate_");
            Write(uniqueId);
            WriteLiteral(@""").html())
            }).data(""kendoListView"");

            function json_deserialize_helper(key, value) {
                if (typeof value === 'string') {
                    var regexp;
                    regexp = /^{timestamp}(\d*)$/.exec(value);
                    if (regexp) {
                        return new Date(+regexp[1]);
                    }
                }
                return value;
            }
        });

        function generateDataSource");
#nullable restore
#line 333 "/Views/Partial/Dashboards/IssuesListWidgetView.cshtml"
                               Write(uniqueId);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"(expression, sorts) {
            return new kendo.data.DataSource({
                type: ""aspnetmvc-ajax"",
                transport: {
                    read: {
                        url: ""/Issues/AllForGrid?includeServiceCompanies=true&includeSLA=true&includeHasNewComment=true"",
                    }
                },
                serverFiltering: true,
                serverPaging: true,
                serverSorting: true,
                schema: {
                    data: ""Data"",
                    total: ""Total"",
                    errors: ""Errors"",
                },
                filter: new Filter().prepareExpression(expression),
                sort: sorts,
                pageSize: 20
            });
        }

    </script>");
        }
        #pragma warning restore 1998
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
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<Pelbefen.Web.Console.Models.Core.Dashboards.WidgetVM> Html { get; private set; }
    }
}
#pragma warning restore 1591
