/*
 * Renders the workflow stages of an issue as a heading with the model's title, followed by a Kendo
 * TreeView in the browser. The page writes its output in order: the heading, a small select
 * handler script, a client-side item template, the tree markup and a closing style block. The tree
 * is bound server-side to three levels: stages, then their elements, then the configuration
 * strings of each element. The Id each node is given decides which branch of the template renders
 * it. Tag helper output is framed by Begin and End calls on a shared scope manager, and these
 * calls must stay paired.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using Microsoft.AspNetCore.Mvc.Localization;
    using Microsoft.Extensions.Localization;
    using Pelbefen.Web.Console;
    using Pelbefen.Web.Console.Models;
    using Pelbefen.Web.Console.Services.Navigation;
    #line hidden
    using Microsoft.AspNetCore.Html;
    using Microsoft.AspNetCore.Mvc.TagHelpers;
    using Microsoft.AspNetCore.Mvc.ViewComponents;
    using Microsoft.AspNetCore.Razor.Runtime.TagHelpers;
    using Microsoft.AspNetCore.Razor.TagHelpers;
    using Pelbefen.Shared;
    using Pelbefen.Web.Console.Models.HelpDesk.Workflow;
    using Kendo.Mvc.UI;
    using Kendo.Mvc;

    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"9495b88c8cff41f8f344a69bff0e0816b1c928b022c8567eef179584972c2d4d", @"/Views/Partial/Issues/IssueWorkflowStagesView.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"db91dd00e5d24ce96e9e59023fc534032f8b40a089f1a76530c5780f49b5e553", @"/Views/_ViewImports.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Partial/Issues/IssueWorkflowStagesView.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    #nullable restore
    internal sealed class Views_Partial_Issues_IssueWorkflowStagesView : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<IssueWorkflowStagesVM>
    #nullable disable
    {
        /// <summary>
        /// Holds the context of the tag helper being rendered. Begin replaces it and End restores
        /// the outer one, so each nested tag helper works on its own context.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        private string __tagHelperStringValueBuffer;
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __backed__tagHelperScopeManager = null;
        /// <summary>
        /// Built on first access, because the manager needs the page's StartTagHelperWritingScope
        /// and EndTagHelperWritingScope delegates, which are instance members.
        /// </summary>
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
        /// <summary>
        /// A new instance is created on every render and receives the type attribute before it
        /// runs.
        /// </summary>
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.ScriptTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper;
        #pragma warning disable 1998
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            WriteLiteral("\r\n<div class=\"w-header\">\r\n    <div class=\"row\">\r\n        <div class=\"col k-card-title text-truncate my-auto\">\r\n            <h2 class=\"dashboard-widget-heading\">");
#nullable restore
#line 11 "E:\GitLab\Pelbefen.Old\Pelbefen_Web_Console\Views\Partial\Issues\IssueWorkflowStagesView.cshtml"
                                           // Write on a string HTML-encodes it, so the title
                                           // cannot inject markup into the heading.
                                           Write(Model.Title);

#line default
#line hidden
#nullable disable
            // onStageSelect cancels the tree's select event. The selection the server set from
            // each stage's Current flag therefore stays fixed when a user clicks a node.
            WriteLiteral("</h2>\r\n        </div>\r\n    </div>\r\n</div>\r\n<div class=\"w-body\">\r\n\r\n    <script>\r\n            function onStageSelect(e) {\r\n                e.preventDefault();\r\n            }\r\n    </script>\r\n\r\n    ");
            // The body is the Kendo item template. In it, #: encodes output and #= writes output
            // raw. A node with id '0' (a configuration string) gets an arrow icon and encoded
            // text. Any other id (an element, whose text is built HTML) is written raw. No id (a
            // stage) gets encoded text.
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("script", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "9495b88c8cff41f8f344a69bff0e0816b1c928b022c8567eef179584972c2d4d7571", async() => {
                WriteLiteral("\r\n            <div class=\'w-100\'>\r\n\r\n             # if(item.id == \'0\') { #\r\n                  <i class=\"far fa-long-arrow-alt-right pr-1\"></i> #:item.text#\r\n             # } else if(item.id) { # \r\n                <div class=\"row\" >\r\n                    #=item.text#\r\n                </ div >\r\n            # } else { # \r\n\r\n                <div class=\"float-left text-wrap\">\r\n                    #: item.text #\r\n                </div>\r\n            # }#\r\n            </div>\r\n    ");
            }
            );
            __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.ScriptTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper);
            // The id attribute has to match the TemplateId given to the tree, or the template is
            // not found.
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_0);
            // The text/kendo-ui-template type keeps the browser from running the body as
            // JavaScript.
            __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper.Type = (string)__tagHelperAttribute_1.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_1);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            // When no tag helper replaced the content, the body delegate above runs here to
            // produce it.
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            // Pops this script's context. Without this call, later tag helpers would inherit a
            // stale context.
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n\r\n");
            WriteLiteral(@"    ");
#nullable restore
#line 41 "E:\GitLab\Pelbefen.Old\Pelbefen_Web_Console\Views\Partial\Issues\IssueWorkflowStagesView.cshtml"
// The id in HtmlAttributes is the one the closing style block targets, so the two must stay in
// sync. A null AutomaticallyExpandTree reads as false, which leaves the tree collapsed. Each
// mapping maps one node type, and Children names the property that holds the next level.
Write(Html.Kendo().TreeView()
        .Name("workfow-stage")
        .HtmlAttributes(new { id = "workflowStageTreeView" })
        .TemplateId("worflowStageTemplate")
        .Events(e => e
            .Select("onStageSelect")
        )
        .DataSpriteCssClassField("treelist")
        .ExpandAll(Model.Parameters.AutomaticallyExpandTree.GetValueOrDefault())
        .BindTo(Model.Stages, mappings =>
        {
            // A stage node shows its name and is preselected when Current is true. It sets no Id,
            // so the template encodes its text.
            mappings.For<WorkflowStageVM>(binding => binding.ItemDataBound((item, stage) =>
            {
                item.Text = stage.Name;
                item.Selected = stage.Current;
            }).Children(stage => stage.Elements));

            // An element node's text is an HTML fragment with three parts: an icon picked by
            // element type, a person link, and a date followed by a status icon. Element types
            // other than the three checked get no icon.
            mappings.For<WorkflowStageElementVM>(binding => binding.ItemDataBound((item, element) =>
            {
                var text = "<div class=\"d-flex flex-wrap\"><div class=\"mr-2 \">";
                if (element.ElementType == WorkflowStageElementType.Approval)
                {
                    // Html.Raw returns content whose string form is the localized text unchanged.
                    // That text is what is placed into title and aria-label.
                    var apprDesc = Html.Raw(Localizer["Approval"].Value);
                    text += $"<span class=\"far {PelbefenIcon.Issue.WorkflowApproval} icon-16 mr-2\" title=\"{apprDesc}\" aria-label=\"{apprDesc}\"></span>";
                }
                else if (element.ElementType == WorkflowStageElementType.Form)
                {
                    var frmDesc = Html.Raw(Localizer["Workflow form"].Value);
                    text += $"<span class=\"far {PelbefenIcon.Issue.WorkflowForm} icon-16 mr-2\" title=\"{frmDesc}\" aria-label=\"{frmDesc}\"></span>";
                }
                else if (element.ElementType == WorkflowStageElementType.StageAction)
                {
                    var saDesc = Html.Raw(Localizer["Workflow stage action"].Value);
                    // Only stage actions show a name beside the icon, and that name is
                    // HTML-encoded.
                    text += $"<span class=\"far {PelbefenIcon.Issue.WorkflowAction} icon-16 mr-2\" title=\"{saDesc}\" aria-label=\"{saDesc}\"></span>{(global::System.Net.WebUtility.HtmlEncode(element.StageActionName))}";
                }
                text += "</div>";
                // A stage action that has no processing date yet links to the person who is to
                // process it. Every other element links to its PersonId and PersonName. Both names
                // are encoded.
                if (element.ElementType == WorkflowStageElementType.StageAction && element.ProcessingDate == null)
                {
                    text += $"<div class=\"mr-1 text-wrap font-weight-bolder\"><a href = '/Persons/Details?id={element.ToBeProcessById}' target=\"_blank\">{(global::System.Net.WebUtility.HtmlEncode(element.ToBeProcessByName))}</a></div>";
                }
                else
                {
                    text += $"<div class=\"mr-1 text-wrap font-weight-bolder\"><a href = '/Persons/Details?id={element.PersonId}' target=\"_blank\">{(global::System.Net.WebUtility.HtmlEncode(element.PersonName))}</a></div>";
                }
                text += "<div><span class=\"font-weight-normal\">";
                // Only the first non-null date is shown, checked in this order: approved or
                // rejected, filling, processing, canceled. It is converted to the server's local
                // time and formatted as day.month.year hours:minutes. With none of the dates set,
                // the span stays empty.
                if (element.ApprovedOrRejectedDate != null)
                {
                    text += element.ApprovedOrRejectedDate.Value.ToLocalTime().ToString("dd.MM.yyyy HH:mm");
                }
                else if (element.FillingDate != null)
                {
                    text += element.FillingDate.Value.ToLocalTime().ToString("dd.MM.yyyy HH:mm");
                }
                else if (element.ProcessingDate != null)
                {
                    text += element.ProcessingDate.Value.ToLocalTime().ToString("dd.MM.yyyy HH:mm");
                }
                else if (element.CanceledDate != null)
                {
                    text += element.CanceledDate.Value.ToLocalTime().ToString("dd.MM.yyyy HH:mm");
                }
                else
                {
                    text += "";
                }
                text += "</span>";
                // Status maps to an icon and a localized tooltip. Any status other than Canceled,
                // Done or Rejected is shown as Waiting.
                if (element.Status == WorkflowStageElementStatus.Canceled)
                {
                    var rejDesc = Html.Raw(SharedLocalizer["Canceled"].Value);
                    text += $"<i class=\"far {PelbefenIcon.Issue.ApprovalCanceled} k-icon-md icon-16 k-text-muted ml-2\" title=\"{rejDesc}\" aria-label=\"{rejDesc}\"></i>";
                }
                else if (element.Status == WorkflowStageElementStatus.Done)
                {
                    var rejDesc = Html.Raw(SharedLocalizer["Completed/Accepted"].Value);
                    text += $"<i class=\"far {PelbefenIcon.Issue.ApprovalAccepted} k-icon-md icon-16 k-text-success ml-2\" title=\"{rejDesc}\" aria-label=\"{rejDesc}\"></i>";
                }
                else if (element.Status == WorkflowStageElementStatus.Rejected)
                {
                    var rejDesc = Html.Raw(SharedLocalizer["Rejected"].Value);
                    text += $"<i class=\"far {PelbefenIcon.Issue.ApprovalRejected} k-icon-md icon-16 k-text-error ml-2\" title=\"{rejDesc}\" aria-label=\"{rejDesc}\"></i>";
                }
                else
                {
                    var waiDesc = Html.Raw(SharedLocalizer["Waiting"].Value);
                    text += $"<i class=\"far {PelbefenIcon.Issue.ApprovalWaiting} k-icon-md icon-16 k-text-info ml-2\" title=\"{waiDesc}\" aria-label=\"{waiDesc}\"></i>";
                }
                text += "</div></div></div>";
                // The whole fragment becomes the node text. The template writes it raw because the
                // node has a non-empty Id.
                item.Text = text;
                item.Id = element.Id.ToString();
            }).Children(x => x.ConfigurationItems));

            // Configuration strings get Id "0", which selects the template's arrow branch. Their
            // text is encoded there by #:.
            mappings.For<string>(binding => binding.ItemDataBound((item, element) =>
            {
                item.Id = "0";
                item.Text = element;
            }));
        }));

#line default
#line hidden
#nullable disable
            // Forces each tree leaf to full width so the flex rows of element nodes can wrap. It
            // also removes the left padding of rows.
            WriteLiteral(@"
    <style>
            #workflowStageTreeView .k-treeview-leaf {
                width: 100% !important
            }

            #workflowStageTreeView .row {
                padding-left: 0;
            }
    </style>
</div>");
        }
        #pragma warning restore 1998
        /// <summary>
        /// Properties marked for injection are filled by the view activator before ExecuteAsync
        /// runs. SharedLocalizer supplies the status labels, and Localizer supplies the
        /// element-type labels.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.Extensions.Localization.IStringLocalizer<global::Pelbefen.Web.Console.Models.SharedResource> SharedLocalizer { get; private set; }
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
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<IssueWorkflowStagesVM> Html { get; private set; }
        /// <summary>
        /// Runs the processing of each tag helper added to a context.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        /// <summary>
        /// Shared by every render because the attribute values never change.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("id", new global::Microsoft.AspNetCore.Html.HtmlString("worflowStageTemplate"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_1 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("type", "text/kendo-ui-template", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
    }
}
#pragma warning restore 1591
