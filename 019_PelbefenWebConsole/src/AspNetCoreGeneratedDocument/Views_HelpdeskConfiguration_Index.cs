/*
 * Renders the service-desk configuration page: a visually hidden localized heading, a Kendo panel
 * bar on the left whose groups and items depend on the current user's permissions, and a right
 * pane that starts with up to two server-rendered partial views. ExecuteAsync writes these in page
 * order, after first storing breadcrumbs in ViewData, and ends with inline style and script.
 * Selecting a panel item runs onPanelbarItemSelect, which reads the chosen item's id, resets the
 * page's script object and loads the matching fragment into the ConfigurationPlace pane before
 * binding its buttons. The item ids set in C# must match the string cases in that script's switch.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Localization;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using Microsoft.AspNetCore.Razor.Runtime.TagHelpers;
    using Kendo.Mvc.UI;
    using Pelbefen.Shared;
    using Pelbefen.Web.Console;
    using Pelbefen.Web.Console.Controllers;
    using Pelbefen.Web.Console.Helpers;
    using Pelbefen.Web.Console.Models;
    using Pelbefen.Web.Console.Models.Navigation;
    using Pelbefen.Web.Console.Services.Navigation;
    
    #line hidden
    #nullable restore
    /// <summary>
    /// These attributes pair each source view path with a SHA-256 checksum, and the identifier ties
    /// this class to the view it renders. CreateNewOnMetadataUpdate makes a hot-reload update
    /// create a new instance rather than patch this one.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute("Sha256", "b028de3737ef90fab2d9e7b58b07f3e32252e524a05c689d17b4c07070b64ad1", "/Views/HelpdeskConfiguration/Index.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute("Sha256", "db91dd00e5d24ce96e9e59023fc534032f8b40a089f1a76530c5780f49b5e553", "/Views/_ViewImports.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/HelpdeskConfiguration/Index.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Views_HelpdeskConfiguration_Index : Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    #nullable disable
    {
        /// <summary>
        /// Holds the fixed name attribute for the first partial tag in the right pane, the
        /// issue-type blocks list. Its Value is cast to string and assigned to the partial helper's
        /// Name when that block renders.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("name", "~/Views/Partial/HelpdeskConfiguration/IssueTypeWideBlocksListView.cshtml", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        /// <summary>
        /// Holds the name attribute for the second partial tag, the mobile app configuration view,
        /// which is used the same way as the first.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_1 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("name", "~/Views/MobileAgents/MobileAppConfigurationView.cshtml", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        #line hidden
        #pragma warning disable 0169
        private string __tagHelperStringValueBuffer;
        /// <summary>
        /// Holds the context of the tag block currently being rendered. It is replaced by Begin and
        /// restored by End around each partial tag.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        /// <summary>
        /// Runs the tag helpers added to an execution context; a single runner is shared by both
        /// partial blocks.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __backed__tagHelperScopeManager = null;
        /// <summary>
        /// Creates the scope manager lazily on first use. It is wired to the page's own
        /// writing-scope methods so a tag's child content is captured instead of going straight to
        /// the response.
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
        /// A single field is reused for both partial tags; CreateTagHelper replaces it before each
        /// block, so each block works with its own instance.
        /// </summary>
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.PartialTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper;
        #pragma warning restore 0169
        /// <summary>
        /// Writes the whole page in order. The breadcrumbs are awaited before any permission check,
        /// and each partial is awaited in turn, so the right pane's content comes out in the same
        /// order as the code.
        /// </summary>
        public override async global::System.Threading.Tasks.Task ExecuteAsync()
        {
            WriteLiteral("\r\n");
#nullable restore
#line 2 "/Views/HelpdeskConfiguration/Index.cshtml"
  
    // Stores the breadcrumb trail for the "helpdesk.configuration" key in ViewData under
    // "BreadcrumbItems", so anything rendered later in the same request can read it.
    ViewData["BreadcrumbItems"] = await PageNavigation.GetBreadcrumbsAsync("helpdesk.configuration");

#line default
#line hidden
#nullable disable
            WriteLiteral(@"
<h1 class=""sr-only"">");
#nullable restore
#line 6 "/Views/HelpdeskConfiguration/Index.cshtml"
// Localizer looks the text up for this view, and Write HTML-encodes the resulting string inside
// the sr-only heading.
Write(Localizer["ServiceDesk - configuration"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"</h1>

<div class=""row"">
<div  class=""left-part margin-left-18 k-shadow box col-md-3 py-3"">
        ");
#nullable restore
#line 9 "/Views/HelpdeskConfiguration/Index.cshtml"
       // Name sets the element id PanelBarHelpdeskConfiguration, which the script selects to read
       // aria-activedescendant and which the style block targets. Renaming it requires changing
       // both places.
       Write(Html.Kendo().PanelBar()
        .Name("PanelBarHelpdeskConfiguration")
        .ExpandMode(Kendo.Mvc.UI.PanelBarExpandMode.Single)
        .HtmlAttributes(new { @class = "ox-list no-border" })
        .Events(x => x.Select("onPanelbarItemSelect"))
        .Items(panelbar =>
        {
            // Each top-level group is added only when the user passes its any-permission check. A
            // user who passes none gets an empty panel bar and can reach only the partials placed
            // in the right pane below.
            if (User.HasAnyHelpdeskConfigurationDictionariesPermission())
            {
                // Each item in the group gets its own permission check through Visible, so a group
                // can appear with only some of its items shown. The id in HtmlAttributes is the
                // value the select script switches on.
                panelbar.Add().Text(Localizer["Dictionaries"].Value).Expanded(true)
                .Items(x =>
                {
                    x.Add().Text(Localizer["Types"].Value)
                    .Visible(User.HasPermission(PermissionCode.FullAccessToServicedeskConfigurationDictionaries))
                    .HtmlAttributes(new { id = "helpdesk-configuration-types", @class = "ox-list-item no-border" });

                    x.Add().Text(Localizer["Statuses"].Value)
                    .Visible(User.HasPermission(PermissionCode.AccessToHelpdeskConfigurationDictionariesKnowledgeBasePostStatuses))
                    .HtmlAttributes(new { id = "helpdesk-configuration-statuses", @class = "ox-list-item no-border" });

                    x.Add().Text(Localizer["Priorities"].Value)
                    .Visible(User.HasPermission(PermissionCode.FullAccessToIssuePriorities))
                    .HtmlAttributes(new { id = "helpdesk-configuration-priorities", @class = "ox-list-item no-border" });

                    x.Add().Text(Localizer["Impacts"].Value)
                    .Visible(User.HasPermission(PermissionCode.FullAccessToIssueImpacts))
                    .HtmlAttributes(new { id = "helpdesk-configuration-impacts", @class = "ox-list-item no-border" });

                    x.Add().Text(Localizer["Urgencies"].Value)
                    .Visible(User.HasPermission(PermissionCode.FullAccessToIssueUrgencies))
                    .HtmlAttributes(new { id = "helpdesk-configuration-urgencies", @class = "ox-list-item no-border" });

                    // The matrix item is keyed to the same permission code as the urgencies item
                    // above, so both show or hide together.
                    x.Add().Text(Localizer["PrioritiesMatrix"].Value)
                    .Visible(User.HasPermission(PermissionCode.FullAccessToIssueUrgencies))
                    .HtmlAttributes(new { id = "helpdesk-configuration-priorities-matrix", @class = "ox-list-item no-border" });

                    x.Add().Text(Localizer["Communication channels"].Value)
                    .Visible(User.HasPermission(PermissionCode.FullAccessToCommunicationChannels))
                    .HtmlAttributes(new { id = "helpdesk-configuration-communication-channels", @class = "ox-list-item no-border" });

                    x.Add().Text(Localizer["Issue comment types"].Value)
                    .Visible(User.HasPermission(PermissionCode.AccessToPreviewIssueCommentTypeList))
                    .HtmlAttributes(new { id = "helpdesk-configuration-issue-comment-types", @class = "ox-list-item no-border" });

                    x.Add().Text(Localizer["Issue worklog types"].Value)
                    .Visible(User.HasPermission(PermissionCode.AccessToPreviewIssueWorklogTypeList))
                    .HtmlAttributes(new { id = "helpdesk-configuration-issue-worklog-types", @class = "ox-list-item no-border" });

                    x.Add().Text(Localizer["Knowledge base post statuses"].Value)
                    .Visible(User.HasPermission(PermissionCode.AccessToHelpdeskConfigurationDictionariesKnowledgeBasePostStatuses))
                    .HtmlAttributes(new { id = "helpdesk-configuration-kb-post-statuses", @class = "ox-list-item no-border" });

                    // Takes its text from the shared resource localizer rather than this view's
                    // localizer, so its translation lives with the shared strings.
                    x.Add().Text(SharedLocalizer["Info panels"].Value)
                    .Visible(User.HasPermission(PermissionCode.AccessToHelpdeskConfigurationDictionariesInfoPanels))
                    .HtmlAttributes(new { id = "helpdesk-configuration-info-panels", @class = "ox-list-item no-border" });
                });
            }

            // The user interface group holds one item. Its id differs from the Others group's
            // "General" item, so the script can tell the two apart even though both have the same
            // text.
            if (User.HasAnyHelpdeskConfigurationUserInterfacePermission())
            {
                panelbar.Add().Text(Localizer["User interface"].Value).Expanded(true)
                .Items(x =>
                {
                    x.Add().Text(Localizer["General"].Value)
                    .Visible(User.HasPermission(PermissionCode.AccessToHelpdeskConfigurationUserInterfaceGeneral))
                    .HtmlAttributes(new { id = "helpdesk-configuration-userinterface-general", @class = "ox-list-item no-border" });
                });
            }

            if (User.HasAnyHelpdeskConfigurationOthersPermission())
            {
                panelbar.Add().Text(Localizer["Others"].Value).Expanded(true)
                .Items(x =>
                {
                    x.Add().Text(Localizer["General"].Value)
                    .Visible(User.HasPermission(PermissionCode.AccessToHelpdeskConfigurationOthersGeneral))
                    .HtmlAttributes(new { id = "helpdesk-configuration-general", @class = "ox-list-item no-border" });

                    x.Add().Text(Localizer["Issue confirmation"].Value)
                    .Visible(User.HasPermission(PermissionCode.FullAccessToHelpdeskConfiguration))
                    .HtmlAttributes(new { id = "helpdesk-configuration-issue-confirmation", @class = "ox-list-item no-border" });

                    // This item, which loads the mobile application view, is shown under the same
                    // permission code that gates the mobile configuration partial in the right
                    // pane.
                    x.Add().Text(Localizer["Mobile application"].Value)
                    .Visible(User.HasPermission(PermissionCode.PossibilityToAssignServiceCompanyToAsset))
                    .HtmlAttributes(new { id = "helpdesk-configuration-mobile-application", @class = "ox-list-item no-border" });
                });
            }
        })
    );

#line default
#line hidden
#nullable disable
            // Closes the left column and opens the ConfigurationPlace div. The script's load calls
            // replace everything inside it, including the partials rendered here.
            WriteLiteral("\r\n</div>\r\n\r\n<div class=\"right-part col\"  id=\"ConfigurationPlace\">\r\n");
#nullable restore
#line 314 "/Views/HelpdeskConfiguration/Index.cshtml"
  
    // The issue-type blocks partial is rendered on the server only for users with full access to
    // the dictionaries. Without it, this part of the pane starts empty.
    if (User.HasPermission(PermissionCode.FullAccessToServicedeskConfigurationDictionaries))
    {

#line default
#line hidden
#nullable disable
            WriteLiteral("            ");
            // Opens a scope for a self-closing partial tag. The empty delegate supplies its child
            // content, and the long string is a unique id for this tag instance.
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("partial", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.SelfClosing, "b028de3737ef90fab2d9e7b58b07f3e32252e524a05c689d17b4c07070b64ad114358", async() => {
            }
            );
            __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.PartialTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper);
            // Setting Name tells the partial helper which view to render, and recording the
            // attribute keeps it in the context's attribute list.
            __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Name = (string)__tagHelperAttribute_0.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_0);
            // Running the helper renders the named partial into the context's output.
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            // If the helper left the content untouched, the output is filled from the tag's own
            // child content, which is empty here.
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            // Writes the rendered partial to the page, and End then closes the scope so the next
            // block starts cleanly.
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n");
#nullable restore
#line 318 "/Views/HelpdeskConfiguration/Index.cshtml"
    }

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n");
#nullable restore
#line 320 "/Views/HelpdeskConfiguration/Index.cshtml"
  
    // The mobile app configuration partial is added under this permission code and, for a user
    // holding both codes, is written after the issue-type partial in the same pane.
    if (User.HasPermission(PermissionCode.PossibilityToAssignServiceCompanyToAsset))
    {

#line default
#line hidden
#nullable disable
            WriteLiteral("            ");
            // Same steps as the first partial block, with a different unique id and the second
            // name attribute.
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("partial", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.SelfClosing, "b028de3737ef90fab2d9e7b58b07f3e32252e524a05c689d17b4c07070b64ad116043", async() => {
            }
            );
            __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.PartialTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper);
            __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Name = (string)__tagHelperAttribute_1.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_1);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n");
#nullable restore
#line 324 "/Views/HelpdeskConfiguration/Index.cshtml"
    }

#line default
#line hidden
#nullable disable
            // The script creates one page object at load time and initializes the panel bars once
            // the DOM is ready. On each selection it calls PanelBar.onSelect, reads the selected
            // item id from the bar's aria-activedescendant, and replaces _page with a fresh,
            // loaded instance so that bindings from the previous fragment are not carried over.
            WriteLiteral(@"    
</div>
</div>
<style>
   /* #PanelBarHelpdeskConfiguration.k-panelbar .k-group .k-link {
        font-size: 16px;
    }

    #PanelBarHelpdeskConfiguration.k-panelbar .k-header {
        font-size: 16px;
        font-weight: bold;
    }

    */

    #PanelBarHelpdeskConfiguration {
        /*max-width: 400px;*/
        /*margin: 0;*/
        /*font-size: 1.2em;*/
        /*font-family: Verdana;*/
    }
</style>

<script>
    var _page = new HelpdeskConfigurationIndexPage();

    $(document).ready(function () {
        _page.onLoad();

        PanelBar.initAll();
    });

    function onPanelbarItemSelect(e) {
        PanelBar.onSelect(e);
        
        var id = $('#PanelBarHelpdeskConfiguration').attr('aria-activedescendant');

        /*Reset page*/
        _page = new HelpdeskConfigurationIndexPage();
        _page.onLoad();
        /*Reset page*/

        switch (id) {
            case 'helpdesk-configuration-types':
                $('#ConfigurationPlace");
            // The script is written as several back-to-back literals whose breaks fall in the
            // middle of statements. Only their concatenation forms valid JavaScript, so an edit
            // near a break must keep both sides intact.
            WriteLiteral(@"').load('IssueTypes/GetIssueTypesListView', function () {
                    //_page.bindToButtonAddNewIssueTypeClick();
                });
                break;
            case 'helpdesk-configuration-statuses':
                $('#ConfigurationPlace').load('IssueStatuses/GetIssueStatusesListView', function () {
                    _page.bindToButtonAddNewIssueStatusClick();
                });
                break;
            case 'helpdesk-configuration-priorities':
                $('#ConfigurationPlace').load('IssuePriorities/GetIssuePrioritiesListView', function () {
                    _page.bindToButtonAddNewIssuePriorityClick();
                });
                break;
            case 'helpdesk-configuration-impacts':
                $('#ConfigurationPlace').load('IssueImpacts/GetIssueImpactsListView', function () {
                    _page.bindToButtonAddNewIssueImpactClick();
                });
                break;
            case 'helpdesk-configuration-urgencies':
    ");
            WriteLiteral(@"            $('#ConfigurationPlace').load('IssueUrgencies/GetIssueUrgenciesListView', function () {
                    _page.bindToButtonAddNewIssueUrgencyClick();
                });
                break;
            case 'helpdesk-configuration-priorities-matrix':
                $('#ConfigurationPlace').load('IssuePrioritiesMatrix/GetIssuePrioritiesMatrixBlockView', function () {
                    _page.bindToButtonEditIssuePriorityMattrixClick();
                    _page.bindToButtonSaveIssuePriorityMattrixClick();
                });
                break;
            case 'helpdesk-configuration-communication-channels':
                $('#ConfigurationPlace').load('CommunicationChannels/GetCommunicationChannelsListView', function () {
                    _page.bindToButtonAddNewCommunicationChannelClick();
                });
                break;
            case 'helpdesk-configuration-issue-comment-types':
                $('#ConfigurationPlace').load('IssueCommentTypes/Ge");
            WriteLiteral(@"tIssueCommentTypesListView', function () {
                    _page.bindToButtonAddNewIssueCommentTypeClick();
                });
                break;
            case 'helpdesk-configuration-issue-worklog-types':
                $('#ConfigurationPlace').load('WorkLogTypes/GetIssueWorklogTypesListView', function () {
                    // _page.bindToButtonAddNewIssueWorklogTypeClick();
                });
                break;
            case 'helpdesk-configuration-kb-post-statuses':
                $('#ConfigurationPlace').load('KnowledgeBasePostStatuses/GetKnowledgeBasePostStatusesListView', function () {
                    _page.bindToButtonAddNewKbPostStatusClick();
                });
                break;
            case 'helpdesk-configuration-info-panels':
                $('#ConfigurationPlace').load('InfoPanels/GetInfoPanelsListView', function () {
                    _page.bindToButtonAddNewInfoPanelClick();
                });
                break;
            case");
            // The three settings fragments, for issue confirmation, general and user interface
            // general, are served by the same Configurations controller, each with its own save
            // binding.
            WriteLiteral(@" 'helpdesk-configuration-issue-confirmation':
                $('#ConfigurationPlace').load('Configurations/IssueConfirmation', function () {
                    _page.bindToButtonSaveIssueConfirmationClick();
                });
                break;
            case 'helpdesk-configuration-general':
                $('#ConfigurationPlace').load('Configurations/IssueGeneral', function () {
                    _page.bindToButtonSaveIssueGeneralClick();
                });
                break;
            case 'helpdesk-configuration-userinterface-general':
                $('#ConfigurationPlace').load('Configurations/UserInterfaceGeneral', function () {
                    _page.bindToButtonSaveUserInterfaceGeneralClick();
                });
                break;
            case 'helpdesk-configuration-relation-context-issue':
                $('#ConfigurationPlace').load('IssueRelationContexts/GetIssueRelationContextsListView?relationType=0', function () {
                    _page.bin");
            // The relation-context cases share one list view and differ only in relationType,
            // which runs from 0 to 6. The same number goes both in the query string and to the
            // bind call, so the two must change together.
            WriteLiteral(@"dToButtonAddNewIssueRelationContextClick(0);
                });
                break;
            case 'helpdesk-configuration-relation-context-person':
                $('#ConfigurationPlace').load('IssueRelationContexts/GetIssueRelationContextsListView?relationType=1', function () {
                    _page.bindToButtonAddNewIssueRelationContextClick(1);
                });
                break;
            case 'helpdesk-configuration-relation-context-ci':
                $('#ConfigurationPlace').load('IssueRelationContexts/GetIssueRelationContextsListView?relationType=2', function () {
                    _page.bindToButtonAddNewIssueRelationContextClick(2);
                });
                break;
            case 'helpdesk-configuration-relation-context-organization':
                $('#ConfigurationPlace').load('IssueRelationContexts/GetIssueRelationContextsListView?relationType=3', function () {
                    _page.bindToButtonAddNewIssueRelationContextClick(3);
          ");
            WriteLiteral(@"      });
                break;
            case 'helpdesk-configuration-relation-context-document':
                $('#ConfigurationPlace').load('IssueRelationContexts/GetIssueRelationContextsListView?relationType=4', function () {
                    _page.bindToButtonAddNewIssueRelationContextClick(4);
                });
                break;
            case 'helpdesk-configuration-relation-context-cost-center':
                $('#ConfigurationPlace').load('IssueRelationContexts/GetIssueRelationContextsListView?relationType=5', function () {
                    _page.bindToButtonAddNewIssueRelationContextClick(5);
                });
                break;
            case 'helpdesk-configuration-relation-context-contact':
                $('#ConfigurationPlace').load('IssueRelationContexts/GetIssueRelationContextsListView?relationType=6', function () {
                    _page.bindToButtonAddNewIssueRelationContextClick(6);
                });
                break;
            cas");
            // The mobile application fragment loads with an empty callback, so no buttons are
            // bound for it.
            WriteLiteral(@"e 'helpdesk-configuration-mobile-application':
                $('#ConfigurationPlace').load('HelpDesk/GetMobileApplicationConfigurationView', function () {
                });
                break;
        }
    }
</script>");
        }
        #pragma warning restore 1998
        /// <summary>
        /// Each property marked this way is filled by the view activator from dependency injection
        /// before ExecuteAsync runs. The default! initializers only silence nullable warnings until
        /// then.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IHtmlLocalizer<SharedResource> SharedLocalizer { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IViewLocalizer Localizer { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public PageNavigationService PageNavigation { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IModelExpressionProvider ModelExpressionProvider { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IUrlHelper Url { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IViewComponentHelper Component { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IJsonHelper Json { get; private set; } = default!;
        /// <summary>
        /// Provides the Kendo() entry point used to build the panel bar.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IHtmlHelper<dynamic> Html { get; private set; } = default!;
    }
}
#pragma warning restore 1591
