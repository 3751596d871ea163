#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    #line default
    using System;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using Microsoft.AspNetCore.Razor;
    using Microsoft.AspNetCore.Razor.Runtime.TagHelpers;
    using Microsoft.AspNetCore.Mvc.Localization;
    using Pelbefen.Web.Console;
    using Pelbefen.Web.Console.Views.Partial.Dashboards;
    using Kendo.Mvc.UI;
    using Kendo.Mvc.UI.Fluent;
    using Microsoft.AspNetCore.Mvc.TagHelpers;
    using Pelbefen.Web.Console;
    using Pelbefen.Web.Console.Services;

    #line default
    #line hidden
    #nullable restore
    #line 1 "C:\Users\devuser\OneDrive\Dokumenty\GitHub\PelbefenEnterprise\Pelbefen.Enterprise.Web\Public\Tools\helpdesk\Pelbefen.Web.Console\Views\Partial\Dashboards\IssueApprovalListWidgetView.cshtml"

    #line default
    #line hidden
    #nullable disable
    #nullable restore
    #line 2 "C:\Users\devuser\OneDrive\Dokumenty\GitHub\PelbefenEnterprise\Pelbefen.Enterprise.Web\Public\Tools\helpdesk\Pelbefen.Web.Console\Views\Partial\Dashboards\IssueApprovalListWidgetView.cshtml"
    using Pelbefen.Shared;

    #line default
    #line hidden
    #nullable disable
    #nullable restore
    #line 3 "C:\Users\devuser\OneDrive\Dokumenty\GitHub\PelbefenEnterprise\Pelbefen.Enterprise.Web\Public\Tools\helpdesk\Pelbefen.Web.Console\Views\Partial\Dashboards\IssueApprovalListWidgetView.cshtml"

    #line default
    #line hidden
    #nullable disable
    #nullable restore
    #line 4 "C:\Users\devuser\OneDrive\Dokumenty\GitHub\PelbefenEnterprise\Pelbefen.Enterprise.Web\Public\Tools\helpdesk\Pelbefen.Web.Console\Views\Partial\Dashboards\IssueApprovalListWidgetView.cshtml"
    using Pelbefen.Releases;

    #line default
    #line hidden
    #nullable disable
    #nullable restore
    #line 5 "C:\Users\devuser\OneDrive\Dokumenty\GitHub\PelbefenEnterprise\Pelbefen.Enterprise.Web\Public\Tools\helpdesk\Pelbefen.Web.Console\Views\Partial\Dashboards\IssueApprovalListWidgetView.cshtml"

    #line default
    #line hidden
    #nullable disable
    #nullable restore
    #line 6 "C:\Users\devuser\OneDrive\Dokumenty\GitHub\PelbefenEnterprise\Pelbefen.Enterprise.Web\Public\Tools\helpdesk\Pelbefen.Web.Console\Views\Partial\Dashboards\IssueApprovalListWidgetView.cshtml"
    using Pelbefen.Web.Console.Models.Core;

    #line default
    #line hidden
    #nullable disable
    #nullable restore
    #line 7 "C:\Users\devuser\OneDrive\Dokumenty\GitHub\PelbefenEnterprise\Pelbefen.Enterprise.Web\Public\Tools\helpdesk\Pelbefen.Web.Console\Views\Partial\Dashboards\IssueApprovalListWidgetView.cshtml"
    using Pelbefen.Web.Console.Models.HelpDesk;

    #line default
    #line hidden
    #nullable disable
    #nullable restore
    #line 8 "C:\Users\devuser\OneDrive\Dokumenty\GitHub\PelbefenEnterprise\Pelbefen.Enterprise.Web\Public\Tools\helpdesk\Pelbefen.Web.Console\Views\Partial\Dashboards\IssueApprovalListWidgetView.cshtml"
    using Pelbefen.Web.Console.Models.Core.Dashboards;

    #line default
    #line hidden
    #nullable disable
    #nullable restore
    #line 9 "C:\Users\devuser\OneDrive\Dokumenty\GitHub\PelbefenEnterprise\Pelbefen.Enterprise.Web\Public\Tools\helpdesk\Pelbefen.Web.Console\Views\Partial\Dashboards\IssueApprovalListWidgetView.cshtml"
    using Pelbefen.Web.ApiClient;

    #line default
    #line hidden
    #nullable disable
    #nullable restore
    #line 10 "C:\Users\devuser\OneDrive\Dokumenty\GitHub\PelbefenEnterprise\Pelbefen.Enterprise.Web\Public\Tools\helpdesk\Pelbefen.Web.Console\Views\Partial\Dashboards\IssueApprovalListWidgetView.cshtml"
    using Pelbefen.Web.Console.Models.HelpDesk.Workflow;

    #line default
    #line hidden
    #nullable disable
    #nullable restore
    #line 11 "C:\Users\devuser\OneDrive\Dokumenty\GitHub\PelbefenEnterprise\Pelbefen.Enterprise.Web\Public\Tools\helpdesk\Pelbefen.Web.Console\Views\Partial\Dashboards\IssueApprovalListWidgetView.cshtml"
    using Pelbefen.Web.Console.Extensions.HtmlExtensions;

    #line default
    #line hidden
    #nullable disable
    #nullable restore
    #line 12 "C:\Users\devuser\OneDrive\Dokumenty\GitHub\PelbefenEnterprise\Pelbefen.Enterprise.Web\Public\Tools\helpdesk\Pelbefen.Web.Console\Views\Partial\Dashboards\IssueApprovalListWidgetView.cshtml"
    using Pelbefen.Web.Console.Extensions.ControlsExtensions;

    #line default
    #line hidden
    #nullable disable
    [Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"1b2be3ac0022d863838322abd69169aa308d922a9a827334d6b55167ba8b4bf5", @"/Views/Partial/Dashboards/IssueApprovalListWidgetView.cshtml")]
    [Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"db91dd00e5d24ce96e9e59023fc534032f8b40a089f1a76530c5780f49b5e553", @"/Views/_ViewImports.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Partial/Dashboards/IssueApprovalListWidgetView.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Views_Partial_Dashboards_IssueApprovalListWidgetView : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<Pelbefen.Web.Console.Models.Core.Dashboards.WidgetVM>
    {
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("name", "~/Views/Partial/Dashboards/_EditableHeader.cshtml", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_1 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("type", "text/x-kendo-tmpl", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_2 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("id", new global::Microsoft.AspNetCore.Html.HtmlString("issueApprovalBlockTemplate"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_3 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("id", "approval", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        #line hidden
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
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
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.ScriptTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper;
        private global::Pelbefen.Web.Console.Views.Partial.Dashboards.WidgetShellTagHelper __Pelbefen_Web_Console_Views_Partial_Dashboards_WidgetShellTagHelper;
        #pragma warning disable 1998
        public override async global::System.Threading.Tasks.Task ExecuteAsync()
        {
            WriteLiteral("\r\n");
#nullable restore
#line 15 "C:\Users\devuser\OneDrive\Dokumenty\GitHub\PelbefenEnterprise\Pelbefen.Enterprise.Web\Public\Tools\helpdesk\Pelbefen.Web.Console\Views\Partial\Dashboards\IssueApprovalListWidgetView.cshtml"
  
    /**
     * Issue Approval Block Template
     */

#line default
#line hidden
#nullable disable
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("partial", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.SelfClosing, "1b2be3ac0022d863838322abd69169aa308d922a9a827334d6b55167ba8b4bf57506", async() => {
            }
            );
            __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.PartialTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper);
            __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Name = (string)__tagHelperAttribute_0.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_0);
            __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Model = (global::System.Object)(Model);
            __tagHelperExecutionContext.AddTagHelperAttribute("model", __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Model, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n\r\n");
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("script", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "1b2be3ac0022d863838322abd69169aa308d922a9a827334d6b55167ba8b4bf59160", async() => {
                WriteLiteral(@"
    <div class=""box border-gray10 issue-card--subtle"">
      <div class=""issue-card__body"">
        <a class=""issue-card__link k-text-on-app-surface""
           href=""/Issues/Details?id=#: IssueId #""
           target=""_blank""
           rel=""noopener"">

          <div class=""issue-card__header border-gray10"">
            <div class=""issue-card__title font-weight-bold"">#: IssueNumber #</div>

            # if (IssueSubject) { #
              <div class=""issue-card__title"">#: IssueSubject #</div>
            # } #
          </div>
        </a>

          <div class=""issue-card__content"">
            <div class=""issue-card__row"">
                <span class=""far ");
#nullable restore
#line 32 "C:\Users\devuser\OneDrive\Dokumenty\GitHub\PelbefenEnterprise\Pelbefen.Enterprise.Web\Public\Tools\helpdesk\Pelbefen.Web.Console\Views\Partial\Dashboards\IssueApprovalListWidgetView.cshtml"
                                Write(PelbefenIcon.Issue.Reporter);

#line default
#line hidden
#nullable disable
                WriteLiteral("\"></span>\r\n                <span class=\"issue-card__label\">\r\n                    # if(IssueTypeCode == \'");
#nullable restore
#line 34 "C:\Users\devuser\OneDrive\Dokumenty\GitHub\PelbefenEnterprise\Pelbefen.Enterprise.Web\Public\Tools\helpdesk\Pelbefen.Web.Console\Views\Partial\Dashboards\IssueApprovalListWidgetView.cshtml"
                                           Write(Html.Raw(IssueTypeCode.Request));

#line default
#line hidden
#nullable disable
                WriteLiteral("\') { #\r\n                        ");
#nullable restore
#line 35 "C:\Users\devuser\OneDrive\Dokumenty\GitHub\PelbefenEnterprise\Pelbefen.Enterprise.Web\Public\Tools\helpdesk\Pelbefen.Web.Console\Views\Partial\Dashboards\IssueApprovalListWidgetView.cshtml"
                   Write(Html.KendoText(Localizer["Request for"].Value));

#line default
#line hidden
#nullable disable
                WriteLiteral(":\r\n                    # } else { #\r\n                        ");
#nullable restore
#line 37 "C:\Users\devuser\OneDrive\Dokumenty\GitHub\PelbefenEnterprise\Pelbefen.Enterprise.Web\Public\Tools\helpdesk\Pelbefen.Web.Console\Views\Partial\Dashboards\IssueApprovalListWidgetView.cshtml"
                   Write(Html.KendoText(Localizer["Issue reporter"].Value));

#line default
#line hidden
#nullable disable
                WriteLiteral(":\r\n                    # } #\r\n                </span>\r\n                <span>\r\n                    # if(IssueServiceRecipientFullName){ #\r\n                        #: IssueServiceRecipientFullName #\r\n                    # } else { #\r\n                        #: IssueReporterFullName #\r\n                    # } #\r\n                </span>\r\n            </div>\r\n\r\n            <div class=\"issue-card__row\">\r\n              <span class=\"far ");
#nullable restore
#line 48 "C:\Users\devuser\OneDrive\Dokumenty\GitHub\PelbefenEnterprise\Pelbefen.Enterprise.Web\Public\Tools\helpdesk\Pelbefen.Web.Console\Views\Partial\Dashboards\IssueApprovalListWidgetView.cshtml"
                                Write(PelbefenIcon.Issue.Category);

#line default
#line hidden
#nullable disable
                WriteLiteral("\"></span>\r\n              <span class=\"issue-card__label\">");
#nullable restore
#line 49 "C:\Users\devuser\OneDrive\Dokumenty\GitHub\PelbefenEnterprise\Pelbefen.Enterprise.Web\Public\Tools\helpdesk\Pelbefen.Web.Console\Views\Partial\Dashboards\IssueApprovalListWidgetView.cshtml"
                                             Write(Html.KendoText(Localizer["Category"].Value));

#line default
#line hidden
#nullable disable
                WriteLiteral(@":</span>
              <span>#: IssueCategoryName #</span>
            </div>

            <div class=""issue-card__row"">
              <span class=""far ");
#nullable restore
#line 53 "C:\Users\devuser\OneDrive\Dokumenty\GitHub\PelbefenEnterprise\Pelbefen.Enterprise.Web\Public\Tools\helpdesk\Pelbefen.Web.Console\Views\Partial\Dashboards\IssueApprovalListWidgetView.cshtml"
                                Write(PelbefenIcon.Issue.Status);

#line default
#line hidden
#nullable disable
                WriteLiteral("\"></span>\r\n              <span class=\"issue-card__label\">");
#nullable restore
#line 54 "C:\Users\devuser\OneDrive\Dokumenty\GitHub\PelbefenEnterprise\Pelbefen.Enterprise.Web\Public\Tools\helpdesk\Pelbefen.Web.Console\Views\Partial\Dashboards\IssueApprovalListWidgetView.cshtml"
                                             Write(Html.KendoText(Localizer["Status"].Value));

#line default
#line hidden
#nullable disable
                WriteLiteral(@":</span>
              <span class=""font-weight-bold"">#: IssueStatusName ? IssueStatusName : ""-"" #</span>
            </div>

            # var _ws = (WorkflowStageName || """").trim(); #
            # if (_ws.length) { #
              <div class=""issue-card__row"">
                <span class=""far ");
#nullable restore
#line 60 "C:\Users\devuser\OneDrive\Dokumenty\GitHub\PelbefenEnterprise\Pelbefen.Enterprise.Web\Public\Tools\helpdesk\Pelbefen.Web.Console\Views\Partial\Dashboards\IssueApprovalListWidgetView.cshtml"
                                Write(PelbefenIcon.Issue.WorkflowStage);

#line default
#line hidden
#nullable disable
                WriteLiteral("\"></span>\r\n                <span class=\"issue-card__label\">");
#nullable restore
#line 61 "C:\Users\devuser\OneDrive\Dokumenty\GitHub\PelbefenEnterprise\Pelbefen.Enterprise.Web\Public\Tools\helpdesk\Pelbefen.Web.Console\Views\Partial\Dashboards\IssueApprovalListWidgetView.cshtml"
                                             Write(Html.KendoText(Localizer["Workflow stage"].Value));

#line default
#line hidden
#nullable disable
                WriteLiteral(@":</span>
                <span>#: _ws #</span>
              </div>
            # } #

            # if ((ConfigurationItems && ConfigurationItems.length > 0) || (Assets && Assets.length > 0)) { #
              <div class=""issue-card__row"" style=""flex-wrap: wrap; gap: 6px;"">
                <span class=""far ");
#nullable restore
#line 67 "C:\Users\devuser\OneDrive\Dokumenty\GitHub\PelbefenEnterprise\Pelbefen.Enterprise.Web\Public\Tools\helpdesk\Pelbefen.Web.Console\Views\Partial\Dashboards\IssueApprovalListWidgetView.cshtml"
                                Write(PelbefenIcon.Issue.ApprovalItems);

#line default
#line hidden
#nullable disable
                WriteLiteral("\"></span>\r\n                <span class=\"issue-card__label\">\r\n                  ");
#nullable restore
#line 69 "C:\Users\devuser\OneDrive\Dokumenty\GitHub\PelbefenEnterprise\Pelbefen.Enterprise.Web\Public\Tools\helpdesk\Pelbefen.Web.Console\Views\Partial\Dashboards\IssueApprovalListWidgetView.cshtml"
             Write(Html.KendoText(Localizer["Approval items"].Value));

#line default
#line hidden
#nullable disable
                WriteLiteral(@":
                </span>
                # if (ConfigurationItems) { for (var i = 0; i < ConfigurationItems.length; i++) { #
                  <span class=""issue-card__badge border-gray10"">#: ConfigurationItems[i] #</span>
                # } } #

                # if (Assets) { for (var j = 0; j < Assets.length; j++) { #
                  <span class=""issue-card__badge border-gray10"">#: Assets[j] #</span>
                # } } #
              </div>
            # } #
          </div>
      </div>

      <div class=""issue-card__footer issue-card__footer--subtle border-gray10"">
        <button type=""button""
                class=""k-button k-button-md k-rounded-md k-button-solid k-button-solid-primary issue-card__btn""
                onclick=""approveIssue('#: IssueId #', '#: IssueNumber #', '#: IssueTypeId #', '#: Id #')"">
          <span class=""fas fa-check icon-16""></span>&nbsp;");
#nullable restore
#line 86 "C:\Users\devuser\OneDrive\Dokumenty\GitHub\PelbefenEnterprise\Pelbefen.Enterprise.Web\Public\Tools\helpdesk\Pelbefen.Web.Console\Views\Partial\Dashboards\IssueApprovalListWidgetView.cshtml"
                                                                                                                      Write(Html.KendoText(Localizer["Approve"].Value));

#line default
#line hidden
#nullable disable
                WriteLiteral(@"
        </button>

        <button type=""button""
                class=""k-button k-button-md k-rounded-md k-button-solid k-button-solid-base issue-card__btn""
                onclick=""rejectIssue('#: IssueId #', '#: IssueNumber #', '#: IssueTypeId #', '#: Id #')"">
          <span class=""fas fa-times icon-16""></span>&nbsp;");
#nullable restore
#line 91 "C:\Users\devuser\OneDrive\Dokumenty\GitHub\PelbefenEnterprise\Pelbefen.Enterprise.Web\Public\Tools\helpdesk\Pelbefen.Web.Console\Views\Partial\Dashboards\IssueApprovalListWidgetView.cshtml"
                                                                                                                     Write(Html.KendoText(Localizer["Reject"].Value));

#line default
#line hidden
#nullable disable
                WriteLiteral("\r\n        </button>\r\n      </div>\r\n    </div>\r\n");
            }
            );
            __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.ScriptTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper);
            __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper.Type = (string)__tagHelperAttribute_1.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_1);
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_2);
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

<script>
    function approveIssue(issueId, issueNumber, issueTypeId, approvalId) {
        var s = new IssueApprovalService(issueId, issueNumber, issueTypeId, approvalId);
        s.approveIssue();
    }

    function rejectIssue(issueId, issueNumber, issueTypeId, approvalId) {
        var s = new IssueApprovalService(issueId, issueNumber, issueTypeId, approvalId);
        s.rejectIssue();
    }
</script>

");
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("widget-shell", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "1b2be3ac0022d863838322abd69169aa308d922a9a827334d6b55167ba8b4bf521546", async() => {
                WriteLiteral("\r\n    <div id=\"base-approval\">\r\n        ");
#nullable restore
#line 218 "C:\Users\devuser\OneDrive\Dokumenty\GitHub\PelbefenEnterprise\Pelbefen.Enterprise.Web\Public\Tools\helpdesk\Pelbefen.Web.Console\Views\Partial\Dashboards\IssueApprovalListWidgetView.cshtml"
   Write(Html.Kendo().ListView<IssueApprovalWidgetVM>()
            .Name($"ListViewIssueApprovals_" + Model.Definition.Id.ToString())
            .DefaultNoDataTemplate()
            .TagName("div")
            .ClientTemplateId("issueApprovalBlockTemplate")
            .HtmlAttributes(new { style = "border:0;" })
            .DataSource(dataSource =>
            {
                dataSource
                    .Ajax()
                    .Read(read =>
                    {
                        read.Action("AllApprovalsForWidget", "Issues");
                    });
            })
        );

#line default
#line hidden
#nullable disable
                WriteLiteral("\r\n    </div>\r\n");
            }
            );
            __Pelbefen_Web_Console_Views_Partial_Dashboards_WidgetShellTagHelper = CreateTagHelper<global::Pelbefen.Web.Console.Views.Partial.Dashboards.WidgetShellTagHelper>();
            __tagHelperExecutionContext.Add(__Pelbefen_Web_Console_Views_Partial_Dashboards_WidgetShellTagHelper);
            __Pelbefen_Web_Console_Views_Partial_Dashboards_WidgetShellTagHelper.Id = (string)__tagHelperAttribute_3.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_3);
            BeginWriteTagHelperAttribute();
#nullable restore
#line 215 "C:\Users\devuser\OneDrive\Dokumenty\GitHub\PelbefenEnterprise\Pelbefen.Enterprise.Web\Public\Tools\helpdesk\Pelbefen.Web.Console\Views\Partial\Dashboards\IssueApprovalListWidgetView.cshtml"
                           WriteLiteral(Model.Definition.TitleTranslated);

#line default
#line hidden
#nullable disable
            __tagHelperStringValueBuffer = EndWriteTagHelperAttribute();
            __Pelbefen_Web_Console_Views_Partial_Dashboards_WidgetShellTagHelper.Title = __tagHelperStringValueBuffer;
            __tagHelperExecutionContext.AddTagHelperAttribute("title", __Pelbefen_Web_Console_Views_Partial_Dashboards_WidgetShellTagHelper.Title, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            BeginWriteTagHelperAttribute();
            WriteLiteral("far ");
#nullable restore
#line 216 "C:\Users\devuser\OneDrive\Dokumenty\GitHub\PelbefenEnterprise\Pelbefen.Enterprise.Web\Public\Tools\helpdesk\Pelbefen.Web.Console\Views\Partial\Dashboards\IssueApprovalListWidgetView.cshtml"
                               WriteLiteral(PelbefenIcon.Issue.WorkflowApproval);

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
            WriteLiteral(@"

<style>
    #approval {
        display: flex;
        flex-direction: column;
        height: 100%;
        background: url('/images/pelbefen-default/form-bg.png') no-repeat;
    }

    #base-approval {
        scrollbar-color: rgba(0, 0, 0, 0.2);
        scrollbar-width: thin;
    }

        #base-approval::-webkit-scrollbar {
            width: 6px;
        }

        #base-approval::-webkit-scrollbar-thumb {
            background-color: rgba(220, 223, 248, 1);
            border-radius: 1px;
        }
</style>

<script>
    $(document).ready(function () {
        var elHeight = $('[name=""dragg_");
#nullable restore
#line 256 "C:\Users\devuser\OneDrive\Dokumenty\GitHub\PelbefenEnterprise\Pelbefen.Enterprise.Web\Public\Tools\helpdesk\Pelbefen.Web.Console\Views\Partial\Dashboards\IssueApprovalListWidgetView.cshtml"
                             Write(Html.Raw(global::System.Text.Encodings.Web.JavaScriptEncoder.Default.Encode(Model.Definition.TitleTranslated ?? string.Empty)));

#line default
#line hidden
#nullable disable
            WriteLiteral("\"]\').height()\r\n        console.log(elHeight)\r\n        $(\'#base-approval\').css(\'height\', elHeight)\r\n    })\r\n</script>");
        }
        #pragma warning restore 1998
        #nullable restore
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
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<Pelbefen.Web.Console.Models.Core.Dashboards.WidgetVM> Html { get; private set; } = default!;
        #nullable disable
    }
}
#pragma warning restore 1591
