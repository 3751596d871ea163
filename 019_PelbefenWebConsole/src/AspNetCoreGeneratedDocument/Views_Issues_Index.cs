/*
 * Renders the help-desk issue list page for an IssueGridVM model. ExecuteAsync first loads
 * breadcrumbs, the rule definitions fired on issue action click, and the issue protocols through
 * the API context. It then fills the shared ToolBarBuilder with buttons and search boxes, chosen
 * by the user's permissions and agent status. Only after that does it write a hidden heading, the
 * toolbar partial view and the horizon-grid view component. Last comes a script block that ties an
 * IssuesIndexPage object and a HorizonGrid object to the grid id from Model.Key, optionally adding
 * a SignalR auto-refresh, while the nested tag helper class hands the model to the HorizonGrid
 * view component.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Threading.Tasks;
    using global::Microsoft.AspNetCore.Mvc;
    using global::Microsoft.AspNetCore.Mvc.Rendering;
    using global::Microsoft.AspNetCore.Mvc.ViewFeatures;
    using global::Kendo.Mvc.UI;
    using Pelbefen.Web.Console.Extensions.ControlsExtensions;
    using Pelbefen.Web.Console.Helpers;
    using Pelbefen.Web.Console.Models.HelpDesk.Issue;
    using Pelbefen.Web.Console.Models.Navigation;
    using Pelbefen.Web.Console.Services.Navigation;
    using Pelbefen.Web.Console.Services;
    using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
    using Pelbefen.Web.DTO.HelpDesk.RuleDefinition;
    using Pelbefen.Web.DTO.CMDB.Protocol;
    using Pelbefen.Web.Console.Models;
    using Pelbefen.Web.DTO.CMDB.Asset;
    using Pelbefen.Shared;
    using Pelbefen.Shared.AssetManagement;

    /// <summary>
    /// These attributes tie the class to the view path /Views/Issues/Index.cshtml, the identifier
    /// MVC uses to find this page, together with SHA-256 checksums of that view and of
    /// _ViewImports.cshtml.
    /// </summary>
    [Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"48645747013c5f75c1fd08f8b30013ec11cfdd837894babb9f1fb125fda3d48d", @"/Views/Issues/Index.cshtml")]
    [Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"db91dd00e5d24ce96e9e59023fc534032f8b40a089f1a76530c5780f49b5e553", @"/Views/_ViewImports.cshtml")]
    [Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Issues/Index.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Views_Issues_Index : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<global::Pelbefen.Web.Console.Models.HelpDesk.Issue.IssueGridVM>
    {
        /// <summary>
        /// Holds the context of the tag helper element being processed; Begin replaces it for each
        /// element and End hands back the enclosing one.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        private string __tagHelperStringValueBuffer;
        /// <summary>
        /// A single runner is reused for both tag helper elements on the page, the partial and the
        /// grid component.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __backed__tagHelperScopeManager;
        /// <summary>
        /// Built lazily on first access, because its constructor needs the page's
        /// StartTagHelperWritingScope and EndTagHelperWritingScope methods.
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
        private __Generated__HorizonGridViewComponentTagHelper __HorizonGridViewComponentTagHelper;
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.PartialTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper;
        /// <summary>
        /// Static and shared by every render of this page; its value becomes the partial's Name and
        /// is also recorded as the element's name attribute.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("name", "~/Views/UIViewDefinitions/Toolbar.cshtml", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);

        /// <summary>
        /// Source of the two API calls in ExecuteAsync: rule definitions for the Rule actions menu
        /// and protocols for the Protocols menu.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Pelbefen.Web.ApiClient.ApiContext apiContext { get; private set; }

        /// <summary>
        /// Filled in by the Configure call in ExecuteAsync before any toolbar markup is written.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Pelbefen.Web.Console.Helpers.ToolBarBuilder ToolBarBuilder { get; private set; }

        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Localization.IHtmlLocalizer<global::Pelbefen.Web.Console.Models.SharedResource> SharedLocalizer { get; private set; }

        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Localization.IViewLocalizer Localizer { get; private set; }

        /// <summary>
        /// Supplies the breadcrumb items stored in ViewData at the top of ExecuteAsync.
        /// </summary>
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
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<global::Pelbefen.Web.Console.Models.HelpDesk.Issue.IssueGridVM> Html { get; private set; }

        #pragma warning disable 1998
        /// <summary>
        /// Page body. Every awaited API call and all toolbar configuration finish before the first
        /// element is written, so later output can rely on ViewData and ToolBarBuilder already
        /// being set.
        /// </summary>
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            WriteLiteral("\r\n");

    // The same key is written twice into the script, once for IssuesIndexPage and once for
    // HorizonGrid, so both script objects address the same grid.
    string gridId = Model.Key;
    var reportOrWidgetName = Model.ReportOrWidgetName;

    // The report or widget name is passed as the breadcrumb suffix for the helpdesk.issue-list
    // page, and the result is stored under the BreadcrumbItems key.
    ViewData["BreadcrumbItems"] = await PageNavigation.GetBreadcrumbsAsync("helpdesk.issue-list", arguments: new PageBreadcrumbArguments(Suffix: reportOrWidgetName));

    // Fetches only rules with event type IssueActionOnClick; when none come back, the Rule actions
    // button is left out.
    var actionButtons = await this.apiContext.RuleDefinitions.GetAllWithEventType(EventType.IssueActionOnClick);


    // Sorted by OrderIndex here, and later sorted again by Type for the menu. Because OrderBy is
    // stable, OrderIndex still decides the order among protocols of equal Type.
    var protocols = (await apiContext.ProtocolClient.GetAllForDataType(new List<ProtocolDataType>() { ProtocolDataType.Issue })).OrderBy(x => x.OrderIndex);

    ToolBarBuilder.Configure(cfg =>
    {
        // Holding any one of these permissions is enough to show the primary Add new ticket
        // button. Its click calls the global addNewTicket function, which forwards to
        // _page.addNewTicket.
        if (User.HasPermission(PermissionCode.PossibilityToAddIssueTypeChange) || User.HasPermission(PermissionCode.PossibilityToAddIssueTypeChange) || User.HasPermission(PermissionCode.PossibilityToAddRequest) || User.HasPermission(PermissionCode.PossibilityToAddProblem) || User.HasPermission(PermissionCode.PossibilityToChangeIssueType))
        {
            cfg.Add()
                .Type(Kendo.Mvc.UI.CommandType.Button)
                .Text(Localizer["Add new ticket"].Value)
                .Primary(true)
                .Click("addNewTicket")
                .SpriteCssClass("far fa-plus icon-16");

            cfg.AddSeparator();
        }

        // Agents get a separator, an optional Close issue button and the Actions split button;
        // non-agents get none of these.
        if (User.IsAgent())
        {
            cfg.AddSeparator();

            if (User.HasPermission(PermissionCode.PossibilityToCloseIssue))
            {
                // Calls the global closeSelectedIssues function, which forwards to
                // _page.closeIssues.
                cfg.Add()
                    .Type(Kendo.Mvc.UI.CommandType.Button)
                    .Text(Localizer["Close issue"].Value)
                    .Click("closeSelectedIssues")
                    .SpriteCssClass("far fa-stop icon-16");
            }

            // A click on the main part of this split button runs onActionsClick. That function
            // clicks the second child node of the button's parent element so the dropdown opens.
            // Each menu item's Id is a fixed string.
            cfg.Add()
                .Type(Kendo.Mvc.UI.CommandType.SplitButton)
                .Id("ActionsBtn")
                .Text(Localizer["Actions"].Value)
                .SpriteCssClass($"far {PelbefenIcon.Common.MoreOptions} icon-16")
                .Click("onActionsClick")
                .MenuButtons(buttons =>
                {
                    // Each menu item has its own permission check. Assign to me, Assign document
                    // and Observe all depend on PossibilityToAssignDocument. An agent with none of
                    // these permissions still gets the Actions button, with an empty menu.
                    if (User.HasPermission(PermissionCode.PossibilityToAssignDocument))
                    {
                        buttons.Add().Text(Localizer["Assign to me"].Value).Id("ButtonAssignToMe");
                    }
                    if (User.HasPermission(PermissionCode.PossibilityToAssignDocumentToPerson))
                    {
                        buttons.Add().Text(Localizer["Assign person"].Value).Id("ButtonAssignPerson");
                    }
                    if (User.HasPermission(PermissionCode.PossibilityToAssignAssigneeGroup))
                    {
                        buttons.Add().Text(Localizer["Assign group"].Value).Id("ButtonAssignGroup");
                    }
                    if (User.HasPermission(PermissionCode.PossibilityToAssignDocument))
                    {
                        buttons.Add().Text(Localizer["Assign document"].Value).Id("ButtonAssignDocuments");
                    }
                    if (User.HasPermission(PermissionCode.PossibilityToAssignDocument))
                    {
                        buttons.Add().Text(Localizer["Observe"].Value).Id("ButtonObserveIssue");
                    }
                    if (User.HasPermission(PermissionCode.PossibilityToAddIssueComments))
                    {
                        buttons.Add().Text(Localizer["Comment collectively"].Value).Id("ButtonCommentIssue");
                    }
                    if (User.HasPermission(PermissionCode.PossibilityToRemoveIssue))
                    {
                        buttons.Add().Text(Localizer["Remove"].Value).Id("ButtonRemove");
                    }
                });
        }

        // Shown only when at least one rule was returned and the user may invoke rules. In
        // onRuleActionsClick, an id equal to RuleActionsBtn means the main part was clicked and
        // the menu is opened; any other id is treated as a rule id.
        if (actionButtons.Count > 0 && User.HasPermission(PermissionCode.PossibilityToInvokeRulesInIssueDetails))
        {
            cfg.Add()
                .Type(Kendo.Mvc.UI.CommandType.SplitButton)
                .Id("RuleActionsBtn")
                .Text(Localizer["Rule actions"].Value)
                .SpriteCssClass($"far {PelbefenIcon.Common.Rules} icon-16")
                .Click("onRuleActionsClick")
                .MenuButtons(buttons =>
                {
                    // Each item's Id is the rule's Id as a string. onRuleActionsClick looks the
                    // item up by that id to get the rule name it passes to _page.doAction.
                    foreach (var button in actionButtons.OrderBy(x => x.OrderIndex))
                    {
                        buttons.Add().Text(button.Name).Id(button.Id.ToString());
                    }
                });
        }

        // Requires full protocol access and a non-empty protocol list. Any() enumerates the sorted
        // sequence here, and the menu loop enumerates it again.
        if (User.HasPermission(PermissionCode.FullAccessToDocumentProtocols) && protocols.Any())
        {
            cfg.Add()
                .Type(Kendo.Mvc.UI.CommandType.SplitButton)
                .Id("ProtocolsBtn")
                .Text(Localizer["Protocols"].Value)
                .Click("protocolClick")
                .SpriteCssClass($"far {PelbefenIcon.Common.Protocols} icon-16")
                .MenuButtons(buttons =>
                {
                    // Worked order: with inputs (Type A, OrderIndex 2), (A, 1) and (B, 0), the
                    // first sort gives B0, A1, A2. Sorting by Type then gives A1, A2, B0 (taking A
                    // before B), because equal Types keep their earlier order.
                    foreach (var protocol in protocols.OrderBy(x => x.Type))
                    {
                        buttons.Add().Text(protocol.Name).Id(protocol.Id.ToString());
                    }
                });

        }

        // Always added, so the search box is set apart from the buttons even when no buttons were
        // added.
        cfg.AddSeparator();

        // Ticket number search shown to every user. AutoBind(false) means no request is sent until
        // the combo box needs data. Reads go to Issues/AllForList, ten per page, sorted by
        // AutoNumber ascending. Each row shows a link to the issue details page that opens in a
        // new tab. Selecting a row calls _page.onIssueNumberSelect.
        cfg.Add().Template(
            Html.Kendo().Template().AddComponent(c =>
                c.ComboBox()
                .Name("search")
                .Filter(Kendo.Mvc.UI.FilterType.Contains)
                .AutoBind(false)
                .DataTextField(nameof(IssueGridInlineVM.Number))
                .DataValueField("Id")
                .Template($"<a href='/Issues/Details?id=#: data.Id #' target='_blank'>#: data.Number #</a>")
                .Placeholder(Localizer["Search by ticket number"].Value)
                .DataSource(ds => ds
                    .Ajax()
                    .Read(r => r.Action("AllForList", "Issues"))
                    .PageSize(10)
                    .Sort(x => x
                        .Add(nameof(IssueGridInlineVM.AutoNumber))
                        .Ascending()
                    )
                )
                .Suggest(true)
                .ClearButton(false)
                .Events(e => e.Select("_page.onIssueNumberSelect"))
                .HtmlAttributes(new { style = "width:100%;" })
            )
        );

        // Agent-only global search, otherwise set up like the box above. Its reads go to
        // AllForGlobalSearch, and getGlobalSearchValue attaches the combo box's current text as
        // the globalSearch parameter on every request.
        if (User.IsAgent())
        {
            cfg.Add().Template(
            Html.Kendo().Template().AddComponent(c =>
                c.ComboBox()
                .Name("globalSearch")
                .Filter(Kendo.Mvc.UI.FilterType.Contains)
                .AutoBind(false)
                .DataTextField(nameof(IssueGridInlineVM.Number))
                .DataValueField("Id")
                .Template($"<a href='/Issues/Details?id=#: data.Id #' target='_blank'>#: data.Number #</a>")
                .Placeholder(Localizer["Search in tickets"].Value)
                .DataSource(ds => ds
                    .Ajax()
                    .Read(r => r.Action("AllForGlobalSearch", "Issues").Data("getGlobalSearchValue"))
                    .PageSize(10)
                    .Sort(x => x
                        .Add(nameof(IssueGridInlineVM.AutoNumber))
                        .Ascending()
                    )
                )
                .Suggest(true)
                .ClearButton(false)
                .Events(e => e.Select("_page.onIssueNumberSelect"))
                .HtmlAttributes(new { style = "width:100%;" })
            )
        );
        }
    });

            // The sr-only class keeps the HelpDesk heading available to screen readers without
            // showing it on screen.
            WriteLiteral("\r\n<h1 class=\"sr-only\">");
            Write(SharedLocalizer["HelpDesk"].Value);
            WriteLiteral("</h1>\r\n\r\n");
            // Renders the toolbar partial as a self-closing element with empty child content.
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("partial", Microsoft.AspNetCore.Razor.TagHelpers.TagMode.SelfClosing, "48645747013c5f75c1fd08f8b30013ec11cfdd837894babb9f1fb125fda3d48d13570", async() => {
            }
            );
            __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.PartialTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper);
            __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Name = (string)__tagHelperAttribute_0.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_0);
            // The partial gets a ViewDefinitionToolbarVM built from the page model, with the view
            // type Grid.
            __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Model = new Pelbefen.Web.Console.Models.ViewDefinitionToolbarVM(Model, Pelbefen.Shared.UIViewType.Grid);
            __tagHelperExecutionContext.AddTagHelperAttribute("model", __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Model, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            // When the tag helper did not set content itself, the element's own child content is
            // rendered instead; here that content is empty.
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            // Ends this element's scope so that later output is no longer written into the
            // partial's context.
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n\r\n");
            // Renders the HorizonGrid view component through the nested tag helper class declared
            // below.
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("vc:horizon-grid", Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "48645747013c5f75c1fd08f8b30013ec11cfdd837894babb9f1fb125fda3d48d15578", async() => {
            }
            );
            __HorizonGridViewComponentTagHelper = CreateTagHelper<__Generated__HorizonGridViewComponentTagHelper>();
            __tagHelperExecutionContext.Add(__HorizonGridViewComponentTagHelper);
            // Recording report as an attribute matters: ProcessInvokeAsyncArgs passes report to
            // the component only when the element's attributes contain that name.
            __HorizonGridViewComponentTagHelper.report = Model;
            __tagHelperExecutionContext.AddTagHelperAttribute("report", __HorizonGridViewComponentTagHelper.report, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            // _page is created at global scope, outside the ready handler, so the global click
            // functions later in the script can reach it.
            WriteLiteral(@"


<script>
    var _page = new IssuesIndexPage('");
            Write(gridId);
            WriteLiteral(@"');

    $(document).ready(function () {
        _page.onLoad();

        var grid = new HorizonGrid('");
            Write(gridId);
            // Edit and delete rows go to _page with the row id and issue number. Read navigates to
            // the details page using a relative path. After each data bind, every row's data item
            // is looked up by its uid and passed, with the row element, to
            // externalImages.replaceWithIssueAttachmentPreview.
            WriteLiteral(@"');
        grid.onUpdate((id, item) => {
            _page.editModal(id, item.Number);
        });
        grid.onDelete((id, item) => {
            _page.removeIssue(id, item.Number);
        });
        grid.onRead((id, item) => {
            location.href = ""Issues/Details?id="" + id;
        });
        grid.onDataBound(function (e) {
            $.each(grid.getRows(), function (index, item) {
                var uid = $(item).data(""uid"");
                var dataItem = grid.component.dataSource.getByUid(uid);
                externalImages.replaceWithIssueAttachmentPreview(dataItem.Id, item);
            });

        });


");
         // The SignalR block is written only when auto-refresh is enabled for this list. Otherwise
         // the script holds no connection code.
         if (Model.AutoRefreshIssueList)
        {
            // Reconnect delay: while less than 60000 ms have elapsed, it is random between 0 and
            // 10000 ms; after that it is a fixed 10000 ms. For example, 30000 ms elapsed gives a
            // random wait, and 90000 ms elapsed gives exactly 10000 ms.
            WriteLiteral("\r\n                        var connection = new signalR.HubConnectionBuilder().withUrl(\"/itemChangeHub\").withAutomaticReconnect({\r\n                            nextRetryDelayInMilliseconds: retryContext => {\r\n                                        if (retryContext.elapsedMilliseconds ");
            // The less-than sign is written through Html.Raw so it reaches the script as a real
            // operator and not in HTML-encoded form.
            Write(Html.Raw("<"));
            // Each CreatedIssue message reloads the grid after a random delay of up to 30000 ms,
            // so clients receiving the same message do not all reload at the same moment.
            WriteLiteral(@"60000) {
                                            return Math.random() * 10000;
                                        } else {
                                            return 10000;
                                        }
                                        }
                                    }).build();

                        connection.on(""CreatedIssue"", function (date) {

                            setTimeout(function () {
                                console.log('created new issue, refreshing grid');
                                grid.reload();
                            }, Math.floor(Math.random() * 30000));

                    });
                        function subscribeToIssues() {
                            return connection.invoke(""JoinGroup"", ");
            // Joins the group identified by the integer value of BusinessObjectType.Issue. This
            // runs once after start and again on every reconnect, since a reconnected SignalR
            // connection is not assumed to keep its group membership.
            Write((int)Pelbefen.Shared.Common.BusinessObjectType.Issue);
            WriteLiteral(");\r\n                        }\r\n                        connection.onreconnected(subscribeToIssues);\r\n                        connection.start().then(subscribeToIssues).catch(console.error);\r\n\r\n                ");
        }
            // Closes the document ready handler. The functions after it are global because the
            // toolbar and combo box settings refer to them by name.
            WriteLiteral(@"
                    });

    async function addNewTicket() {
        await _page.addNewTicket();
    }

    async function closeSelectedIssues() {
        await _page.closeIssues();
    }

    async function onRuleActionsClick(e) {
        var ruleId = e.id;
        if (ruleId != 'RuleActionsBtn') {
            var ruleName = e.sender.options.items.find(item => item.id == ruleId).text;
            await _page.doAction(ruleId, ruleName);
        } else {
            $(""#RuleActionsBtn"")[0].parentNode.childNodes[1].click();
        }
    }

    function onActionsClick(e) {
        $(""#ActionsBtn"")[0].parentNode.childNodes[1].click();
    }
    function onAddClick(e) {
        console.log(""e"", e)
        $(""#AdddBtn"")[0].parentNode.childNodes[1].click();
    }

    function protocolClick(e) {
        _page.protocolClick(e);
    }

    function getGlobalSearchValue() {
        return {
            globalSearch: $(""#globalSearch"").data(""kendoComboBox"").text()
        };
    }

    $(function () {
        var ia = new BravinexAccessibility();
        ia.fixSplitButtonAccessibility();
    });
</script>
");
        }
        #pragma warning restore 1998
        /// <summary>
        /// Binds the vc:horizon-grid element to the HorizonGrid view component, passing the report
        /// attribute through as a component argument.
        /// </summary>
        [Microsoft.AspNetCore.Razor.TagHelpers.HtmlTargetElement("vc:horizon-grid")]
        public class __Generated__HorizonGridViewComponentTagHelper : global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelper
        {
            private readonly global::Microsoft.AspNetCore.Mvc.IViewComponentHelper __helper;

            /// <summary>
            /// The view component helper arrives through the constructor when CreateTagHelper
            /// builds this tag helper.
            /// </summary>
            public __Generated__HorizonGridViewComponentTagHelper(global::Microsoft.AspNetCore.Mvc.IViewComponentHelper helper)
            {
                __helper = helper;
            }

            /// <summary>
            /// Filled with the current view context rather than bound from a markup attribute.
            /// </summary>
            [global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeNotBoundAttribute]
            [global::Microsoft.AspNetCore.Mvc.ViewFeatures.ViewContextAttribute]
            public global::Microsoft.AspNetCore.Mvc.Rendering.ViewContext ViewContext { get; set; }
            public Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.IGridReport report { get; set; }

            /// <summary>
            /// Contextualize gives the helper the current view context before invocation. Setting
            /// TagName to null removes the wrapper element, so only the component's HTML is
            /// written.
            /// </summary>
            public override async global::System.Threading.Tasks.Task ProcessAsync(global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperContext __context, global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperOutput __output)
            {
                (__helper as global::Microsoft.AspNetCore.Mvc.ViewFeatures.IViewContextAware)?.Contextualize(ViewContext);
                global::Microsoft.AspNetCore.Html.IHtmlContent __content = await __helper.InvokeAsync("HorizonGrid", ProcessInvokeAsyncArgs(__context));
                __output.TagName = null;
                __output.Content.SetHtmlContent(__content);
            }

            /// <summary>
            /// Builds the component's argument dictionary. When the element has no report attribute
            /// the dictionary stays empty, and the component is invoked without a report.
            /// </summary>
            private global::System.Collections.Generic.Dictionary<string, object> ProcessInvokeAsyncArgs(global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperContext __context)
            {
                global::System.Collections.Generic.Dictionary<string, object> __args =
                    new global::System.Collections.Generic.Dictionary<string, object>();
                if (__context.AllAttributes.ContainsName("report"))
                {
                    __args["report"] = report;
                }
                return __args;
            }
        }
    }
}
#pragma warning restore 1591
