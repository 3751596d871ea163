/*
 * Renders the issue details page: it gathers the issue's display number, breadcrumbs and related
 * settings, then writes the page markup and a client script that drives it. ExecuteAsync first
 * awaits every service call it needs, before any markup is written, so all server data is ready
 * before output starts. It then writes a toolbar section, a heading, a dashboard partial and a
 * Kendo notification, and emits a script block. That script builds IssueDetailsPage and
 * DetailsDashboardPage from server values and subscribes to SignalR change events. Once the
 * dashboard reports that its widgets have loaded, it wires the page's event handlers.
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
    using Kendo.Mvc.UI;
    using Pelbefen.Shared;
    using Pelbefen.Shared.AssetManagement;
    using Pelbefen.Shared.Helpdesk;
    using Pelbefen.Utilities;
    using Pelbefen.Web.Console.Helpers;
    using Pelbefen.Web.DTO.CMDB.Protocol;
    using Pelbefen.Web.DTO.HelpDesk.RuleDefinition;
    using Pelbefen.Web.DTO.Settings.Configuration;
    
    #line 1 "C:\projects\Pelbefen.Mandalorian\src\Pelbefen.Web.Console\Views\Issues\Details.cshtml"
    using System.Threading.Tasks;
    
    #line default
    #line hidden
    #nullable restore
    /// <summary>
    /// A Razor page typed to IssueDetailsVM, so Model is always an IssueDetailsVM. Its service
    /// properties are filled by injection before ExecuteAsync runs.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Issues/Details.cshtml")]
    [Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA256", @"6f73a78407c297d2b0755f02d1cff6cebf7b88efa59c2d482ff5d5a067f56cf9", @"/Views/Issues/Details.cshtml")]
    [Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA256", @"db91dd00e5d24ce96e9e59023fc534032f8b40a089f1a76530c5780f49b5e553", @"/Views/_ViewImports.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Views_Issues_Details : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<Pelbefen.Web.Console.Models.HelpDesk.Issue.IssueDetailsVM>
    #nullable disable
    {
        /// <summary>
        /// Static because the attribute is immutable: it names the toolbar partial view that is
        /// rendered inside the ToolbarBottom section.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("name", "~/Views/Partial/Issues/DetailsToolbar.cshtml", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        /// <summary>
        /// Names the dashboard partial that is rendered in the page body. It shares the name
        /// "DetailsToolbar.cshtml" with the other attribute but lives in a different folder.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_1 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("name", "~/Views/Dashboards/DetailsToolbar.cshtml", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        /// <summary>
        /// Holds the context of the tag helper currently being rendered. It is replaced by each
        /// Begin call and restored by the matching End call, so the two calls must stay paired.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        /// <summary>
        /// Runs the tag helpers registered in an execution context. One instance is reused for both
        /// partial renderings on the page.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        private string __tagHelperStringValueBuffer;
        /// <summary>
        /// Backing field for the lazily created scope manager. It stays null on pages that never
        /// reach a tag helper.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __backed__tagHelperScopeManager = null;
        /// <summary>
        /// Creates the scope manager on first access. Its constructor receives the page's start and
        /// end writing-scope callbacks, so tag helper output is captured separately from the main
        /// page output.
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
        /// A single field is reused for both partial tag helpers. Each rendering assigns a fresh
        /// instance from CreateTagHelper before setting Name and Model.
        /// </summary>
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.PartialTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper;
        #pragma warning disable 1998
        /// <summary>
        /// Runs in source order. It awaits all API calls first, then writes markup, and the script
        /// block comes last so that its inline values are already computed.
        /// </summary>
        public override async Task ExecuteAsync()
        {
#nullable restore
#line 1 "C:\projects\Pelbefen.Mandalorian\src\Pelbefen.Web.Console\Views\Issues\Details.cshtml"


    // The translated number is reused in the heading, breadcrumbs, script arguments and PDF title.
    // A null Number becomes "???" before translation, so issueNumber is never built from null.
    string issueNumber = await TranslationService.Translate(Model.Issue.Number ?? "???");
    // The breadcrumb label appends the external key in brackets only when one exists. For example,
    // a translated number "IS-12" with ExternalKey "EXT-3" gives "IS-12 [EXT-3]", while an empty
    // key gives just "IS-12".
    ViewData["BreadcrumbItems"] = await PageNavigation.GetBreadcrumbsAsync("issues.index.details", false, new(issueNumber + (!string.IsNullOrEmpty(Model.Issue.ExternalKey)? " [" + Model.Issue.ExternalKey + "]": "")));

// Rule definitions for the click event and protocol definitions for requestors are awaited here,
// in sequence, before any markup is written.
List<RuleDefinitionDto>? definitions = await apiContext.RuleDefinitions.GetAllWithEventType(EventType.IssueActionOnClick);
    List<ProtocolDefinitionDto>? protocols = await apiContext.ProtocolClient.GetAllForDataType([ProtocolDataType.Requestor]);
    // Approvals are requested for this issue and the current person, identified by GetPersonId,
    // and only the response Content is kept.
    var issueApprovals = (await apiContext.WorkflowClient.AllApprovals(Model.Issue.Id, this.User.GetPersonId(), true)).Content;
    // Reads the "jira" configuration section. The link and transfer flag below depend on it.
    var jiraConf = await apiContext.Configuration.GetSection<JiraConfigurationDto>("jira");
    // Defaults apply when the issue has no JiraIssueId or the configuration is empty: no hidden
    // link input is written, and isJiraTransferred renders as "False".
    string jiraLink = "";
    bool isJiraTransferred = false;
    // Both a stored JiraIssueId and a non-empty configuration are required before the remote issue
    // is fetched.
    if (!string.IsNullOrEmpty(Model.Issue.JiraIssueId) && !jiraConf.IsNullOrEmpty())
    {

        // Fetches the remote issue by its stored id. Only its Key is used below, to build the
        // browse link.
        var jiraIssue = (await apiContext.Jira.GetAsync(Model.Issue.JiraIssueId)).Content;

        // The link is built only when the configured base URL passes IsValidUrl, so an invalid
        // setting leaves jiraLink empty without throwing from the Uri constructor. For example,
        // key "ABC-7" gives the base URL with "/browse/ABC-7" added through the Append extension.
        if(jiraConf.JiraApiBaseUrl.IsValidUrl())
        {
            jiraLink = new Uri(jiraConf.JiraApiBaseUrl).Append("/browse/" + jiraIssue.Key).ToString();
        }

        // Set whenever the issue carries an id and configuration exists, even if the base URL was
        // invalid and no link was produced.
        isJiraTransferred = true;
    }
    // The general issue configuration is serialized as JSON into the IssueDetailsPage constructor
    // call further down.
    var config = await apiContext.Configuration.GetIssueGeneralConfiguration();

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n");
            WriteLiteral("\r\n");
            WriteLiteral("\r\n");
            // Defines the ToolbarBottom section for the layout to render. The wrapping div id
            // issueDetailsToolbarDiv is the element whose HTML the SignalR change handler later
            // replaces with a freshly fetched toolbar.
            DefineSection("ToolbarBottom", async() => {
                WriteLiteral("\r\n    <div id=\"issueDetailsToolbarDiv\">\r\n        ");
                // Begins a self-closing partial tag with a unique id string. The child-content
                // delegate is empty because the tag has no body.
                __tagHelperExecutionContext = __tagHelperScopeManager.Begin("partial", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.SelfClosing, "6f73a78407c297d2b0755f02d1cff6cebf7b88efa59c2d482ff5d5a067f56cf99206", async() => {
                }
                );
                // The helper is created and registered in the context before its Name is set from
                // the static attribute, so the runner sees a fully configured partial.
                __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.PartialTagHelper>();
                __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper);
                __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Name = (string)__tagHelperAttribute_0.Value;
                __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_0);
#nullable restore
#line 53 "C:\projects\Pelbefen.Mandalorian\src\Pelbefen.Web.Console\Views\Issues\Details.cshtml"
// The whole view model is handed to the toolbar partial.
__Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Model = Model;

#line default
#line hidden
#nullable disable
                // Records the model as a tag helper attribute in the execution context, with
                // single-quote style.
                __tagHelperExecutionContext.AddTagHelperAttribute("model", __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Model, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.SingleQuotes);
                // When the partial helper leaves the output content unmodified, the empty child
                // content is set instead, so Write always gets complete output.
                await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
                if (!__tagHelperExecutionContext.Output.IsContentModified)
                {
                    await __tagHelperExecutionContext.SetOutputContentAsync();
                }
                Write(__tagHelperExecutionContext.Output);
                // End pops the scope opened by Begin and restores any outer context. A missing End
                // would leave later helpers writing into the wrong scope.
                __tagHelperExecutionContext = __tagHelperScopeManager.End();
                WriteLiteral("\r\n    </div>\r\n");
            }
            );
            WriteLiteral("\r\n<h1 class=\"sr-only\">");
#nullable restore
#line 58 "C:\projects\Pelbefen.Mandalorian\src\Pelbefen.Web.Console\Views\Issues\Details.cshtml"
                // The localized template receives the translated number in place of {0}, e.g.
                // "Issue IS-12 details dashboard". The heading is visually hidden by the sr-only
                // class.
                Write(string.Format(Localizer["Issue {0} details dashboard"].Value, issueNumber));

#line default
#line hidden
#nullable disable
            WriteLiteral("</h1>\r\n\r\n");
            // Repeats the same Begin, create, run, write and End sequence for the dashboard
            // partial, this time outside any section and with the same view model.
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("partial", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.SelfClosing, "6f73a78407c297d2b0755f02d1cff6cebf7b88efa59c2d482ff5d5a067f56cf911314", async() => {
            }
            );
            __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.PartialTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper);
            __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Name = (string)__tagHelperAttribute_1.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_1);
#nullable restore
#line 61 "C:\projects\Pelbefen.Mandalorian\src\Pelbefen.Web.Console\Views\Issues\Details.cshtml"
__Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Model = Model;

#line default
#line hidden
#nullable disable
            __tagHelperExecutionContext.AddTagHelperAttribute("model", __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Model, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.SingleQuotes);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n\r\n");
#nullable restore
#line 63 "C:\projects\Pelbefen.Mandalorian\src\Pelbefen.Web.Console\Views\Issues\Details.cshtml"
// The client script finds this notification by the name issueNotiffication. In Kendo,
// AutoHideAfter(0) keeps each message on screen until it is dismissed, and the position is pinned
// 10 pixels from the top.
Write(Html.Kendo().Notification()
    .Name("issueNotiffication")
    .Position(x =>
    {
        x.Top(10f).Pinned(true);
    })
    .AutoHideAfter(0));

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n");
            // An empty container. The client dashboard fills it with widget tiles.
            WriteLiteral("<div class=\"dashboard-wrapper\">\r\n    <div id=\"tilelayout\"></div>\r\n</div>\r\n\r\n");
#nullable restore
#line 72 "C:\projects\Pelbefen.Mandalorian\src\Pelbefen.Web.Console\Views\Issues\Details.cshtml"
 // The hidden link input exists only when a link was built, so client code must check that it is
 // present.
 if (!string.IsNullOrEmpty(jiraLink))
{

#line default
#line hidden
#nullable disable
            WriteLiteral("    <input id=\"jiraIssueLink\"");
            BeginWriteAttribute("value", " value=\"", 2635, "\"", 2652, 1);
#nullable restore
#line 74 "C:\projects\Pelbefen.Mandalorian\src\Pelbefen.Web.Console\Views\Issues\Details.cshtml"
WriteAttributeValue("", 2643, jiraLink, 2643, 9, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(" hidden />\r\n");
#nullable restore
#line 75 "C:\projects\Pelbefen.Mandalorian\src\Pelbefen.Web.Console\Views\Issues\Details.cshtml"
}

#line default
#line hidden
#nullable disable
            // Always written. bool.ToString renders "True" or "False", so client code compares the
            // value as text.
            WriteLiteral("<input id=\"isJiraTransferred\"");
            BeginWriteAttribute("value", " value=\"", 2697, "\"", 2734, 1);
#nullable restore
#line 76 "C:\projects\Pelbefen.Mandalorian\src\Pelbefen.Web.Console\Views\Issues\Details.cshtml"
WriteAttributeValue("", 2705, isJiraTransferred.ToString(), 2705, 29, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            // The IssueDetailsPage arguments are, in order: the issue id, the translated number,
            // the configuration object, the issue type id and the author agent id.
            WriteLiteral(" hidden />\r\n\r\n<script>\r\n    var _page = new IssueDetailsPage(\'");
#nullable restore
#line 82 "C:\projects\Pelbefen.Mandalorian\src\Pelbefen.Web.Console\Views\Issues\Details.cshtml"
                                Write(Model.Issue.Id);

#line default
#line hidden
#nullable disable
            WriteLiteral("\', \'");
#nullable restore
#line 82 "C:\projects\Pelbefen.Mandalorian\src\Pelbefen.Web.Console\Views\Issues\Details.cshtml"
                                                 Write(issueNumber);

#line default
#line hidden
#nullable disable
            WriteLiteral("\', ");
#nullable restore
#line 82 "C:\projects\Pelbefen.Mandalorian\src\Pelbefen.Web.Console\Views\Issues\Details.cshtml"
                                                                     // Html.Raw writes the serialized configuration
                                                                     // unquoted, so it arrives as a JavaScript object
                                                                     // literal rather than a string.
                                                                     Write(Html.Raw(Json.Serialize(config)));

#line default
#line hidden
#nullable disable
            WriteLiteral(", \'");
#nullable restore
#line 82 "C:\projects\Pelbefen.Mandalorian\src\Pelbefen.Web.Console\Views\Issues\Details.cshtml"
                                                                                                                      Write(Model.Issue.IssueTypeId);

#line default
#line hidden
#nullable disable
            WriteLiteral("\', \'");
#nullable restore
#line 82 "C:\projects\Pelbefen.Mandalorian\src\Pelbefen.Web.Console\Views\Issues\Details.cshtml"
                                                                                                                                                    Write(Model.Issue.AuthorAgentId);

#line default
#line hidden
#nullable disable
            // DetailsDashboardPage receives a leading 0, the issue type id, the dashboard id and
            // the issue id. A null DashboardId becomes an empty string.
            WriteLiteral(@"');
    this.dashboard = new DetailsDashboardPage(0, '");
#nullable restore
#line 83 "C:\projects\Pelbefen.Mandalorian\src\Pelbefen.Web.Console\Views\Issues\Details.cshtml"
                                            Write(Model.Issue.IssueTypeId);

#line default
#line hidden
#nullable disable
            WriteLiteral("\', \'");
#nullable restore
#line 83 "C:\projects\Pelbefen.Mandalorian\src\Pelbefen.Web.Console\Views\Issues\Details.cshtml"
                                                             Write(Model.DashboardId?.ToString() ?? "");

#line default
#line hidden
#nullable disable
            WriteLiteral("\', \'");
#nullable restore
#line 83 "C:\projects\Pelbefen.Mandalorian\src\Pelbefen.Web.Console\Views\Issues\Details.cshtml"
                                                                                                 Write(Model.Issue.Id);

#line default
#line hidden
#nullable disable
            WriteLiteral("\', ");
#nullable restore
#line 83 "C:\projects\Pelbefen.Mandalorian\src\Pelbefen.Web.Console\Views\Issues\Details.cshtml"
                                                                                                                   // Written as a bare true or false literal with no
                                                                                                                   // quotes. The value is the inverse of
                                                                                                                   // IsIssueServiceByWorkflowStageActions.
                                                                                                                   Write(!Model.IsIssueServiceByWorkflowStageActions? "true" : "false");

#line default
#line hidden
#nullable disable
            WriteLiteral(", \'");
#nullable restore
#line 83 "C:\projects\Pelbefen.Mandalorian\src\Pelbefen.Web.Console\Views\Issues\Details.cshtml"
                                                                                                                                                                                Write(Model.Issue.CategoryId);

#line default
#line hidden
#nullable disable
            WriteLiteral("\', ");
#nullable restore
#line 83 "C:\projects\Pelbefen.Mandalorian\src\Pelbefen.Web.Console\Views\Issues\Details.cshtml"
                                                                                                                                                                                                                      // The excluded widget list is inserted as a raw JSON
                                                                                                                                                                                                                      // value, unquoted, right after the category id.
                                                                                                                                                                                                                      Write(Html.Raw(Json.Serialize(Model.WidgetsExcludedFromStageActionDisabling)));

#line default
#line hidden
#nullable disable
            WriteLiteral(", \'");
#nullable restore
#line 83 "C:\projects\Pelbefen.Mandalorian\src\Pelbefen.Web.Console\Views\Issues\Details.cshtml"
                                                                                                                                                                                                                                                                                       Write(Model.OpinionOnChangeGridViewDefinitionId);

#line default
#line hidden
#nullable disable
            WriteLiteral("\', \'");
#nullable restore
#line 83 "C:\projects\Pelbefen.Mandalorian\src\Pelbefen.Web.Console\Views\Issues\Details.cshtml"
                                                                                                                                                                                                                                                                                                                                    Write(Model.AssessmentOnChangeViewDefinitionId);

#line default
#line hidden
#nullable disable
            // The rest of the script waits for onWidgetsLoaded, because the handlers and maximize
            // buttons target widget markup that exists only after loading. Maximizing moves a
            // card's .w-external children into widgetModal, and closing moves them back and
            // unbinds the resize handler.
            WriteLiteral(@"');

    var self = this;

    dashboard.onWidgetsLoaded(function () {
        //console.log(""loaded"");
        _page.initializeHandlers();

        $('[name^=buttonMaximize]').click(function (e) {

            if (e.delegateTarget.id === ""buttonMaximizeComments"") {
                expandAllComments();
            }

            PageLayout.addWindowToRenderBodyContent('widgetModal');

            var cardDiv = $(this).closest('.k-card');
            //console.log(cardDiv);
            cardDiv.find('.w-external').children().appendTo($('#widgetModal'));

            var windowResize = function (e) {
                PageLayout.adjustWindowSizeResponsive('widgetModal');
            };


            var windowModal = $('#widgetModal').data(""kendoWindow"");
            windowModal.setOptions({
                size: WINDOW_SIZE_LARGE,
                modal: true,
                title: cardDiv.find('.left-part').html(),
                close: function (e) {
                    $(e.sender.element).children().appendTo(cardDiv.find('.w-external'));
                    $(window).off(""resize"", windowResize);
                    $('#widgetModal').empty();
                },
            });


            $(window).resize(windowResize);

            windowModal.center().open();
            PageLayout.adjustWindowSizeResponsive('widgetModal');

        });

        //$.ajax(""/Issues/GetAllRelatedObservers"", {
        //    data: {
        //        issueId: '");
#nullable restore
#line 131 "C:\projects\Pelbefen.Mandalorian\src\Pelbefen.Web.Console\Views\Issues\Details.cshtml"
            Write(Model.Issue.Id);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"'
        //    }
        //}).done(function (result) {
        //    //$(""#AllRelatedObserversCount"").text(result.length);
        //    //var text = result.map(function (r) { return r.FullName }).join(', ');
        //    //$(""#AllRelatedObserversCountTitle"").prop('title', text);

        //    var alreadyObserving = result.some(function (r) { return r.Id == '");
#nullable restore
#line 137 "C:\projects\Pelbefen.Mandalorian\src\Pelbefen.Web.Console\Views\Issues\Details.cshtml"
                                                                           Write(User.GetId());

#line default
#line hidden
#nullable disable
            WriteLiteral(@"' });


        //    var toolbar = $(""#mainToolBar"").data(""kendoToolBar"");

        //    if (alreadyObserving) {
        //        toolbar.show($(""#btnStopObserving""));
        //    } else {
        //        toolbar.show($(""#btnObserve""));
        //    }
        //});

        // $.ajax(""/Issues/ExistsIssueForm?issueId={0}&formType={1}"".replace('{0}', '");
#nullable restore
#line 146 "C:\projects\Pelbefen.Mandalorian\src\Pelbefen.Web.Console\Views\Issues\Details.cshtml"
                                                                                            Write(Model.Issue.Id);

#line default
#line hidden
#nullable disable
            // Receives item-change events from /itemChangeHub with automatic reconnect. After a
            // reconnect the group is joined again, because group membership is not restored on its
            // own.
            WriteLiteral(@"').replace('{1}', FORM_DEFINITION_TYPE_ISSUE_QUESTIONNAIRE)).done(function (result) {
        //     if (result.ExistsForm) {
        //         console.warn('test');
        //         var toolbar = $(""#issueDetailsToolbar"").data(""kendoToolBar"");
        //         toolbar.show($(""#btnQuestionnaire""));
        //     }
        // }); sprawdzanie czy istnieje ankieta dla zgłoszenia przeniesione do modelu zwracanego z DetailsToolbarPartial/Details IssueController

        var connection = new signalR.HubConnectionBuilder()
            .withUrl(""/itemChangeHub"")
            .withAutomaticReconnect().build();

        connection.onreconnected(function () {
            console.log('reconnected');
            connection.invoke(""JoinGroup"", ");
#nullable restore
#line 160 "C:\projects\Pelbefen.Mandalorian\src\Pelbefen.Web.Console\Views\Issues\Details.cshtml"
                                      // The group key is the numeric value of
                                      // BusinessObjectType.Issue. The same number is used when
                                      // joining after start and after reconnect.
                                      Write((int)Pelbefen.Shared.Common.BusinessObjectType.Issue);

#line default
#line hidden
#nullable disable
            WriteLiteral(@");
        });
        connection.on(""ItemChanged"", function (boType, itemId, changeType) {
            console.log('changed');
            if (itemId == '");
#nullable restore
#line 163 "C:\projects\Pelbefen.Mandalorian\src\Pelbefen.Web.Console\Views\Issues\Details.cshtml"
                     // Events for other items are ignored: only an itemId equal to this issue's id
                     // triggers a refresh.
                     Write(Model.Issue.Id);

#line default
#line hidden
#nullable disable
            // On a change the toolbar partial is fetched again and swapped in only when the
            // response reports Succeed. An info notification is shown regardless of the result.
            WriteLiteral("\') {\r\n\r\n                $.ajax(\"/Issues/DetailsToolbarPartial?id=");
#nullable restore
#line 165 "C:\projects\Pelbefen.Mandalorian\src\Pelbefen.Web.Console\Views\Issues\Details.cshtml"
                                                    Write(Model.Issue.Id);

#line default
#line hidden
#nullable disable
            // Widgets reload only outside dashboard edit mode. The issue block widget reloads only
            // while ButtonSaveGeneral is hidden, so a reload does not run over an edit in
            // progress.
            WriteLiteral(@""").done(function(result){
                    if(result.Succeed){
                        console.log(result);
                        $('#issueDetailsToolbarDiv').html(result._PartialView);
                    }
                });

                var notiff = $('#issueNotiffication').data('kendoNotification');
                notiff.show(translate('Issue has been changed'), 'info');


                if (!self.dashboard.editable) {
                    if ($('#personWidgetBody').length) {
                        self.dashboard.reloadWidget($('#personWidgetBody').parent());
                    }
                    if ($('#issueBlockWidgetBody').length && $('#ButtonSaveGeneral').is("":hidden"")) {
                        self.dashboard.reloadWidget($('#issueBlockWidgetBody').parent());
                    }

                    if ($('#approvalWidgetBody').length) {
                        self.dashboard.reloadWidget($('#approvalWidgetBody').parent());
                    }
                }
            }
        });
        console.log('connection join');
        connection.start().then(function (e) {
            connection.invoke(""JoinGroup"", ");
#nullable restore
#line 193 "C:\projects\Pelbefen.Mandalorian\src\Pelbefen.Web.Console\Views\Issues\Details.cshtml"
                                      // JoinGroup is invoked only after start resolves, because
                                      // invoking on a connection that has not started would fail.
                                      Write((int)Pelbefen.Shared.Common.BusinessObjectType.Issue);

#line default
#line hidden
#nullable disable
            WriteLiteral(@");
            console.log('Join group');
        });

        //if (!this.scrolledOnce) {
        //    $('#formMsg')[0].scrollIntoView(false);
        //    this.scrolledOnce = true;
        //}
    });

    $(function () {
");
#nullable restore
#line 202 "C:\projects\Pelbefen.Mandalorian\src\Pelbefen.Web.Console\Views\Issues\Details.cshtml"
            // The choice between initializeAgent and initializeUser is made on the server from
            // User.IsAgent. Only one of the two calls appears in the script sent to the client.
            if (User.IsAgent())
            {

#line default
#line hidden
#nullable disable
            WriteLiteral("dashboard.initializeAgent(); ");
#nullable restore
#line 203 "C:\projects\Pelbefen.Mandalorian\src\Pelbefen.Web.Console\Views\Issues\Details.cshtml"
                                                    }
            else
            {

#line default
#line hidden
#nullable disable
            WriteLiteral("dashboard.initializeUser(); ");
#nullable restore
#line 206 "C:\projects\Pelbefen.Mandalorian\src\Pelbefen.Web.Console\Views\Issues\Details.cshtml"
                                                   }

#line default
#line hidden
#nullable disable
            WriteLiteral(@"

        if ($(""#btnQuestionnaire"")[0] && '");
#nullable restore
#line 208 "C:\projects\Pelbefen.Mandalorian\src\Pelbefen.Web.Console\Views\Issues\Details.cshtml"
                                    // The bool is written as "True" or "False" and compared with
                                    // 'True'. The questionnaire button is clicked only if it
                                    // exists on the page.
                                    Write(Model.OpenQuestionnaire);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"' === 'True') {
            $(""#btnQuestionnaire"").click();
        }

        if ('");
#nullable restore
#line 212 "C:\projects\Pelbefen.Mandalorian\src\Pelbefen.Web.Console\Views\Issues\Details.cshtml"
        Write(Model.OpenWorkflowForm);

#line default
#line hidden
#nullable disable
            WriteLiteral("' === 'True' && '");
#nullable restore
#line 212 "C:\projects\Pelbefen.Mandalorian\src\Pelbefen.Web.Console\Views\Issues\Details.cshtml"
                                                          // Both values are compared as text, so the form
                                                          // button opens only when OpenWorkflowForm is true
                                                          // and a WorkflowFormId is present.
                                                          Write(Model.WorkflowFormId.HasValue);

#line default
#line hidden
#nullable disable
            WriteLiteral("\') {\r\n            $(\"#");
#nullable restore
#line 213 "C:\projects\Pelbefen.Mandalorian\src\Pelbefen.Web.Console\Views\Issues\Details.cshtml"
           // The workflow form id is used directly as the element id of the button to click.
           Write(Model.WorkflowFormId);

#line default
#line hidden
#nullable disable
            WriteLiteral("\").click();\r\n        }\r\n\r\n");
#nullable restore
#line 216 "C:\projects\Pelbefen.Mandalorian\src\Pelbefen.Web.Console\Views\Issues\Details.cshtml"
         // Opens the approve dialog at load only when the requested action is ApproveIssue and an
         // approval id was supplied. The reject branch below follows the same rule.
         if (Model.IssueAction == (int)Pelbefen.Shared.EventType.ApproveIssue && Model.IssueApprovalIdToOpen != null)
        {

#line default
#line hidden
#nullable disable
            WriteLiteral("_page.approveIssue(\'");
#nullable restore
#line 218 "C:\projects\Pelbefen.Mandalorian\src\Pelbefen.Web.Console\Views\Issues\Details.cshtml"
                          Write(Model.IssueApprovalIdToOpen);

#line default
#line hidden
#nullable disable
            WriteLiteral("\');");
#nullable restore
#line 218 "C:\projects\Pelbefen.Mandalorian\src\Pelbefen.Web.Console\Views\Issues\Details.cshtml"
                                                        ;
        }
        if (Model.IssueAction == (int)Pelbefen.Shared.EventType.RejectIssue && Model.IssueApprovalIdToOpen != null)
        {

#line default
#line hidden
#nullable disable
            WriteLiteral("_page.rejectIssue(\'");
#nullable restore
#line 221 "C:\projects\Pelbefen.Mandalorian\src\Pelbefen.Web.Console\Views\Issues\Details.cshtml"
                         Write(Model.IssueApprovalIdToOpen);

#line default
#line hidden
#nullable disable
            WriteLiteral("\');");
#nullable restore
#line 221 "C:\projects\Pelbefen.Mandalorian\src\Pelbefen.Web.Console\Views\Issues\Details.cshtml"
                                                       ;
        }

#line default
#line hidden
#nullable disable
            WriteLiteral("    \r\n        if (\'");
#nullable restore
#line 224 "C:\projects\Pelbefen.Mandalorian\src\Pelbefen.Web.Console\Views\Issues\Details.cshtml"
         // The outcome rests on the equality check, since 'True' and 'False' are both non-empty
         // strings. For example, IssueAction equal to ResumedIssue's integer value makes both
         // sides equal. A null IssueAction writes an empty string, which never matches.
         Write(Model.IssueAction.HasValue);

#line default
#line hidden
#nullable disable
            WriteLiteral("\' && \'");
#nullable restore
#line 224 "C:\projects\Pelbefen.Mandalorian\src\Pelbefen.Web.Console\Views\Issues\Details.cshtml"
                                   Write(Model.IssueAction);

#line default
#line hidden
#nullable disable
            WriteLiteral("\' === \'");
#nullable restore
#line 224 "C:\projects\Pelbefen.Mandalorian\src\Pelbefen.Web.Console\Views\Issues\Details.cshtml"
                                                       Write(Convert.ToInt32(Pelbefen.Shared.EventType.ResumedIssue));

#line default
#line hidden
#nullable disable
            // The issueAction parameter is stripped from the URL before resuming, so a page reload
            // does not trigger the resume again.
            WriteLiteral("\') {\r\n            removeParamFromURL(\'issueAction\');\r\n            _page.resumeIssue" +
"();\r\n        }\r\n    });\r\n\r\n    function editIssue() {\r\n        _page.editModal(\'");
#nullable restore
#line 229 "C:\projects\Pelbefen.Mandalorian\src\Pelbefen.Web.Console\Views\Issues\Details.cshtml"
                      Write(Model.Issue.Id);

#line default
#line hidden
#nullable disable
            WriteLiteral("\', \'");
#nullable restore
#line 229 "C:\projects\Pelbefen.Mandalorian\src\Pelbefen.Web.Console\Views\Issues\Details.cshtml"
                                       // The number is JavaScript-encoded and written raw, so
                                       // quotes or backslashes in it cannot end the quoted string
                                       // argument early.
                                       Write(Html.Raw(global::System.Text.Encodings.Web.JavaScriptEncoder.Default.Encode(issueNumber)));

#line default
#line hidden
#nullable disable
            WriteLiteral("\', null);\r\n    }\r\n\r\n    function editIssueWorkflowForm(issueWorkflowFormId) {\r\n   " +
"     _page.editModal(\'");
#nullable restore
#line 233 "C:\projects\Pelbefen.Mandalorian\src\Pelbefen.Web.Console\Views\Issues\Details.cshtml"
                          Write(Model.Issue.Id);

#line default
#line hidden
#nullable disable
            WriteLiteral("\', \'");
#nullable restore
#line 233 "C:\projects\Pelbefen.Mandalorian\src\Pelbefen.Web.Console\Views\Issues\Details.cshtml"
                                       Write(Html.Raw(global::System.Text.Encodings.Web.JavaScriptEncoder.Default.Encode(issueNumber)));

#line default
#line hidden
#nullable disable
            WriteLiteral("\', issueWorkflowFormId);\r\n    }\r\n\r\n    function addTask() {\r\n        _page.crea" +
"teNewIssueModal(\'");
#nullable restore
#line 237 "C:\projects\Pelbefen.Mandalorian\src\Pelbefen.Web.Console\Views\Issues\Details.cshtml"
                                  // The task type code becomes the string argument for the
                                  // new-issue modal.
                                  Write(IssueTypeCode.Task);

#line default
#line hidden
#nullable disable
            // Close, resume, cancel and restore each pass a callback that reloads the whole page
            // once the action succeeds, because the status change affects the toolbar and widgets.
            WriteLiteral("\');\r\n    }\r\n\r\n    function closeIssue() {\r\n        var onActionCompletedSu" +
@"ccessfully = function(){
            location.reload();
        }
        _page.closeIssue(onActionCompletedSuccessfully);
    }

    function resumeIssue() {
         var onActionCompletedSuccessfully = function(){
            location.reload();
        }
        _page.resumeIssue(onActionCompletedSuccessfully);
    }

    function cancelIssue() {
        var onActionCompletedSuccessfully = function(){
            location.reload();
        }
        _page.cancelIssue(onActionCompletedSuccessfully);
    }

    function restoreIssue(){
        var onActionCompletedSuccessfully = function(){
            location.reload();
        }
        _page.restoreIssue(onActionCompletedSuccessfully);
    }

    function confirmIssue() {
        _page.confirmIssue();
    }

     function unconfirmIssue() {
        _page.unconfirmIssue();
    }

    function fillQuestionnaire() {
        _page.fillQuestionnaire();
    }

    function addIssueAp");
            // Several toolbar handlers click childNodes[1] of the button's parent, which relies on
            // the toolbar markup keeping that element at index 1. Workflow actions go through
            // invokeWorkflowAction unless the click came from the container button itself.
            WriteLiteral(@"proval() {
        _page.addIssueApproval(dashboard);
    }

    function btnAddIssueChecklistItemSelect() {
        _page.btnAddIssueChecklistItemSelect();
    }

    function onRuleActionClick(e) {
        if (e.id == 'RuleActionsBtn') {
            $(""#RuleActionsBtn"")[0].parentNode.childNodes[1].click();
        }
    }

    function onActionClick(e) {
        if (e.id == 'ActionsBtn') {
            $(""#ActionsBtn"")[0].parentNode.childNodes[1].click();
        }
    }

    function onApprovalsClick(e) {
            $(""#BtnApprovals"")[0].parentNode.childNodes[1].click();
    }

    function onRejectsClick(e) {
            $(""#BtnRejects"")[0].parentNode.childNodes[1].click();
    }

    function protocolClick(e) {
        if (e.id == 'ProtocolsBtn') {
            $(""#ProtocolsBtn"")[0].parentNode.childNodes[1].click();
        }
    }

    function onWorkflowActionClick(e) {
        if (e.id != 'WorkflowActionsBtn') {
            _page.invokeWorkflowAction(e.id, dashboard);
        } else {
            $(""#WorkflowActionsBtn"")[0].parentNode.childNodes[1].click();
        }
    }

    function invokeWorkflowStageAction(e) {
        _page.invokeWorkflowAction(e.id, dashboard);
    }

    function issueToolbarClicked(e){
        // var btn = $(`#${e.id}`);
        var data = $(e.target).data();
        console.log(data);
        _page.executeAction(e.id, data, dashboard);
        // console.log(btn.parent());
        // console.log(e);
    }

    function onAssignClick() {
        $(""#AssignBtn"")[0].parentNode.childNodes[1].click();
    }

    function registerWork() {
        _page.assignWorkLog();
    }

    function approveIssue(e) {
        _page.approveIssue(e.id);
    }

    function approveAll(e) {
        _page.approveAll();
    }

    function rejectIssue(e) {
        _page.rejectIssue(e.id);
    }

    function rejectAll(e) {
        _page.rejectAll();
    }

    function editWorkflowForm(e) {
        editIssueWorkflowForm(e.id);
    }

    function changeIssueType(e) {
        _page.changeIssueType();
    }

    var _this = this;
    function exportDasboardToPdf(e) {
        var title = '");
#nullable restore
#line 366 "C:\projects\Pelbefen.Mandalorian\src\Pelbefen.Web.Console\Views\Issues\Details.cshtml"
                // The translated issue number becomes the PDF title. It is inserted between single
                // quotes without JavaScript encoding.
                Write(issueNumber);

#line default
#line hidden
#nullable disable
            // The remote connection window posts to SelectAssetForRemoteConnection with the issue
            // id. On success it closes the window and starts a remote desktop session for the
            // returned AssetId.
            WriteLiteral(@"';
        _page.printIsuueToPdf(_this.dashboard, title);
    }

    function onRemoteConnectionClick(e){
        var _this = this;
        var v = new CRUDView();
        v.windowName = 'WindowSelectAssetToRemoteConnection';
        v.createWindowTitle = translate('Select an asset');
       
        v.contentUrl = '/Issues/SelectAssetForRemoteConnection';
        v.requestUrl = '/Issues/SelectAssetForRemoteConnection';
        v.createWindowData = {issueId:'");
#nullable restore
#line 376 "C:\projects\Pelbefen.Mandalorian\src\Pelbefen.Web.Console\Views\Issues\Details.cshtml"
                              Write(Model.Issue.Id);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"'};

        v.onSaveSuccess = function (res) {
           new _Window('WindowSelectAssetToRemoteConnection').close();
           var remoteDesktop = new RemoteDesktop();
           remoteDesktop.selectAssetRemoteConnection(res.AssetId);
        };
        v.createNewModal(null, null, ""fas fa-display"");
     }
</script>");
        }
        #pragma warning restore 1998
        /// <summary>
        /// Supplies Translate, which this page uses for the issue number shown in breadcrumbs, the
        /// heading and the scripts.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Pelbefen.Web.Console.Services.TranslationService TranslationService { get; private set; }
        /// <summary>
        /// The API client behind every awaited data call at the start of ExecuteAsync: rule
        /// definitions, protocols, approvals, configuration and the remote issue.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Pelbefen.Web.ApiClient.ApiContext apiContext { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Pelbefen.Web.Console.Helpers.ToolBarBuilder ToolBarBuilder { get; private set; }
        /// <summary>
        /// Resolves the heading's localized format string.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.Localization.IViewLocalizer Localizer { get; private set; }
        /// <summary>
        /// Builds the breadcrumb items stored in ViewData under "BreadcrumbItems" for the layout to
        /// read.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Pelbefen.Web.Console.Services.Navigation.PageNavigationService PageNavigation { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; }
        /// <summary>
        /// Serializes the configuration and the excluded-widget list into the script as raw JSON
        /// values.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; }
        /// <summary>
        /// A typed HTML helper used for Html.Raw output and the Kendo() notification builder.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<Pelbefen.Web.Console.Models.HelpDesk.Issue.IssueDetailsVM> Html { get; private set; }
        #nullable restore
    }
}
#pragma warning restore 1591
