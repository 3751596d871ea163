/*
 * Renders the asset tree grid page for an IGridReport model. It first loads a configuration flag,
 * the protocol list and the asset click rules through apiContext, then configures the shared
 * ToolBarBuilder with buttons that depend on the user's permissions. The API results reach the
 * toolbar only through locals captured by the Configure lambda. Two partial views follow, the
 * toolbar partial and then the grid partial, each rendered through one reused partial tag helper
 * field inside its own begin/end pair on the tag helper scope manager. The page ends with a script
 * that creates the client page objects from Model.Key and defines the global functions the toolbar
 * buttons name as click handlers, so renaming a handler on only one side breaks that button.
 */
namespace AspNetCoreGeneratedDocument
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Html;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Diagnostics;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewComponents;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using Microsoft.AspNetCore.Mvc.Localization;
    using Kendo.Mvc.UI;
    using Pelbefen.Shared;
    using Pelbefen.Shared.AssetManagement;
    using Pelbefen.Web.Console;
    using Pelbefen.Web.Console.Extensions.ControlsExtensions;
    using Pelbefen.Web.Console.Helpers;
    using Pelbefen.Web.Console.Models;
    using Pelbefen.Web.Console.Models.Navigation;
    using Pelbefen.Web.Console.Services.Navigation;
    using Pelbefen.Web.Console.Views;
    using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
    using Pelbefen.Web.ApiClient;
    using Pelbefen.Web.DTO;
    using Pelbefen.Web.DTO.CMDB.Protocol;
    using Pelbefen.Web.DTO.HelpDesk.RuleDefinition;
    using Pelbefen.Web.DTO.Helpers;
    
    // Each checksum attribute pairs a SHA-256 digest with the view or imports file it covers, and
    // the identifier gives the view path this class renders; CreateNewOnMetadataUpdate makes a
    // metadata update (hot reload) replace the type with a new one instead of patching it in
    // place.
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"e02b3b0ec0b9337d615996f90b1466fca17b1ed9095090210eddd259a1569a40", @"/Views/Assets/AssetTreeGrid.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"db91dd00e5d24ce96e9e59023fc534032f8b40a089f1a76530c5780f49b5e553", @"/Views/_ViewImports.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Assets/AssetTreeGrid.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    #nullable restore
    internal sealed class Views_Assets_AssetTreeGrid : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.IGridReport>
    #nullable disable
    {
        /// <summary>
        /// Static because it never changes: the path of the toolbar partial, given to the partial
        /// tag helper as its Name and also recorded on the execution context as a double-quoted
        /// attribute.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("name", "~/Views/UIViewDefinitions/Toolbar.cshtml", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        /// <summary>
        /// Path of the grid partial, used the same way as the toolbar path but for the second
        /// partial, rendered after the toolbar.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_1 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("name", "~/Views/Partial/Assets/_AssetTreeGrid.cshtml", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        /// <summary>
        /// One runner serves both partials; it runs whatever tag helpers have been added to the
        /// execution context it is given.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        private string __tagHelperStringValueBuffer;
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __backed__tagHelperScopeManager = null;
        /// <summary>
        /// Created on first use and not in a field initializer, because it needs
        /// StartTagHelperWritingScope and EndTagHelperWritingScope, which are instance methods of
        /// the page; each Begin on it must be matched by an End, which returns the enclosing
        /// context.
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
        /// Holds the tag helper for the partial being rendered; a fresh CreateTagHelper instance
        /// replaces it before each partial, so nothing set for the toolbar partial carries over to
        /// the grid partial.
        /// </summary>
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.PartialTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper;
        #pragma warning disable 1998
        /// <summary>
        /// Writes the page top to bottom once per request; every await on apiContext finishes
        /// before the toolbar is configured, so the Configure lambda sees loaded data, and the
        /// injected properties at the end of the class are already set when this runs.
        /// </summary>
        public override async Task ExecuteAsync()
        {
            WriteLiteral("\r\n");
#nullable restore
#line 1 "/Views/Assets/AssetTreeGrid.cshtml"
  
    // The flag is true only when the stored entry is exactly the string "1"; any other value, such
    // as "0", "true" or an empty entry, leaves it false.
    bool openDetailsAfterCreateAsset =
        await apiContext.Configuration.GetEntry(ConfigurationKey.OpenDetailsAfterCreateAsset)
        == "1";

    var mainTextColorClass = Context.Request.IsDarkModeRequested()
        ? "k-text-white"
        : "k-text-black";

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n");
#nullable restore
#line 19 "/Views/Assets/AssetTreeGrid.cshtml"
 var isLinkedView = Context.Request.QueryString.Value?.ToLower().Contains("selectedcitypeid=") == true ||
             (!Context.Request.Query.ContainsKey("selectedCiTypeId") && !Context.Request.Query.ContainsKey("viewDefinitionId"));

    var allProtocols = await apiContext.ProtocolClient.GetAllAsync();

    // Keeps only the contract digital, delivery, handover and receipt types, in ascending
    // OrderIndex; the query is deferred, so it is evaluated each time it is enumerated, once by
    // Any() and again when the Protocols menu is filled.
    var protocols = allProtocols
        .Where(x => x.Type == ProtocolType.ContractDigital || x.Type == ProtocolType.Delivery ||
                    x.Type == ProtocolType.Handover || x.Type == ProtocolType.Receipt)
        .OrderBy(x => x.OrderIndex);

    // Rules tied to the asset action click event; each becomes an item of the Rule actions menu,
    // and an empty result leaves that button out entirely.
    var actionButtons = await apiContext.RuleDefinitions.GetAllWithEventType(EventType.AssetActionOnClick);
    #line default
#line hidden
#nullable disable
#nullable restore
#line 32 "/Views/Assets/AssetTreeGrid.cshtml"
// Stores the breadcrumb trail in ViewData under "BreadcrumbItems", so views rendered later in this
// request can read it; the false argument goes to the navigation service unchanged.
ViewData["BreadcrumbItems"] = await PageNavigation.GetBreadcrumbsAsync("asset-management.assets", false);

#line default
#line hidden
#nullable disable
#nullable restore
#line 34 "/Views/Assets/AssetTreeGrid.cshtml"
  
    // Everything added here sits inside a single User.IsAgent() check, so a user who is not an
    // agent gets no buttons from this page; the inner checks then narrow the buttons by
    // permission.
    ToolBarBuilder.Configure(cfg =>
    {
        if (User.IsAgent())
        {
            if (User.IsAgent() && User.HasPermission(PermissionCode.PossibilityToAddAsset))
            {
                
#line default
#line hidden
#nullable disable
#nullable restore
#line 42 "/Views/Assets/AssetTreeGrid.cshtml"
           // Primary create button; the first argument is JavaScript source that becomes the click
           // handler and calls createNew on the _page object created in the script at the end of
           // the page.
           cfg.AddCreateButton("function(e){_page.createNew();}", Localizer["New asset"].Value).Primary(true);

#line default
#line hidden
#nullable disable
#nullable restore
#line 42 "/Views/Assets/AssetTreeGrid.cshtml"
                                                                                                                              
            }  
            
#line default
#line hidden
#nullable disable
#nullable restore
#line 44 "/Views/Assets/AssetTreeGrid.cshtml"
            // The Actions button appears when the user holds at least one of the twelve listed
            // permissions, which match the twelve menu items below, each added only for its own
            // permission; for example, a user holding only the transfer permission gets a menu
            // with just Transfer.
            if (User.IsAgent() && 
                 (User.HasPermission(PermissionCode.PossibilityToAssignUsedByToAsset) || 
                  User.HasPermission(PermissionCode.PossibilityToAssignManagedByToAsset) || 
                  User.HasPermission(PermissionCode.PossibilityToAssignUsedByAndManagedByToAsset) || 
                  User.HasPermission(PermissionCode.PossibilityToTransferAsset) || 
                  User.HasPermission(PermissionCode.PossibilityToReturnAsset) || 
                  User.HasPermission(PermissionCode.PossibilityToArchiveAsset) ||
                  User.HasPermission(PermissionCode.PossibilityToLiquidateAsset) ||
                  User.HasPermission(PermissionCode.PossibilityToAssignOrganizationalStructureToAsset) ||
                  User.HasPermission(PermissionCode.PossibilityToAssignLocationStructureToAsset) ||
                  User.HasPermission(PermissionCode.PossibilityToAssignDocumentToAsset) ||
                  User.HasPermission(PermissionCode.PossibilityToChangeAssetType) ||
                  User.HasPermission(PermissionCode.PossibilityToRemoveAsset)))
            {
                // The split button starts disabled, because Enable(false) follows the menu, and
                // sends clicks to the global actionClick function, which forwards them to
                // _page.actionClick; the fixed item ids such as "transferAsset" are the only part
                // of an item that does not change with the user's language.
                cfg.Add().Type(CommandType.SplitButton).Id("DoActionBtn").Text(Localizer["Actions"].Value).Click("actionClick")
                .MenuButtons(buttons =>
                {
                    
#line default
#line hidden
#nullable disable
#nullable restore
#line 61 "/Views/Assets/AssetTreeGrid.cshtml"
                         if (User.IsAgent() && User.HasPermission(PermissionCode.PossibilityToAssignUsedByToAsset)) 
                        { 
                    
#line default
#line hidden
#nullable disable
#nullable restore
#line 63 "/Views/Assets/AssetTreeGrid.cshtml"
                   buttons.Add().Text(Localizer["Assign person as used by"].Value).Id("assignUsedBy");

#line default
#line hidden
#nullable disable
#nullable restore
#line 64 "/Views/Assets/AssetTreeGrid.cshtml"
                        }
                    
#line default
#line hidden
#nullable disable
#nullable restore
#line 65 "/Views/Assets/AssetTreeGrid.cshtml"
                         if (User.IsAgent() && User.HasPermission(PermissionCode.PossibilityToAssignManagedByToAsset)) 
                        { 
                    
#line default
#line hidden
#nullable disable
#nullable restore
#line 67 "/Views/Assets/AssetTreeGrid.cshtml"
                   buttons.Add().Text(Localizer["Assign person as managed by"].Value).Id("assignManagedBy");

#line default
#line hidden
#nullable disable
#nullable restore
#line 68 "/Views/Assets/AssetTreeGrid.cshtml"
                        }
                    
#line default
#line hidden
#nullable disable
#nullable restore
#line 69 "/Views/Assets/AssetTreeGrid.cshtml"
                         if (User.IsAgent() && User.HasPermission(PermissionCode.PossibilityToAssignUsedByAndManagedByToAsset))
                        { 
                    
#line default
#line hidden
#nullable disable
#nullable restore
#line 71 "/Views/Assets/AssetTreeGrid.cshtml"
                   buttons.Add().Text(Localizer["Assign person as used by and managed by"].Value).Id("assignManagedByUsedBy");

#line default
#line hidden
#nullable disable
#nullable restore
#line 72 "/Views/Assets/AssetTreeGrid.cshtml"
                        }
                    
#line default
#line hidden
#nullable disable
#nullable restore
#line 73 "/Views/Assets/AssetTreeGrid.cshtml"
                         if (User.IsAgent() && User.HasPermission(PermissionCode.PossibilityToTransferAsset)) 
                        { 
                    
#line default
#line hidden
#nullable disable
#nullable restore
#line 75 "/Views/Assets/AssetTreeGrid.cshtml"
                   buttons.Add().Text(Localizer["Transfer"].Value).Id("transferAsset");

#line default
#line hidden
#nullable disable
#nullable restore
#line 76 "/Views/Assets/AssetTreeGrid.cshtml"
                        }
                    
#line default
#line hidden
#nullable disable
#nullable restore
#line 77 "/Views/Assets/AssetTreeGrid.cshtml"
                         if (User.IsAgent() && User.HasPermission(PermissionCode.PossibilityToReturnAsset)) 
                        { 
                    
#line default
#line hidden
#nullable disable
#nullable restore
#line 79 "/Views/Assets/AssetTreeGrid.cshtml"
                   buttons.Add().Text(Localizer["Return"].Value).Id("returnAsset");

#line default
#line hidden
#nullable disable
#nullable restore
#line 80 "/Views/Assets/AssetTreeGrid.cshtml"
                        }
                    
#line default
#line hidden
#nullable disable
#nullable restore
#line 81 "/Views/Assets/AssetTreeGrid.cshtml"
                         if (User.IsAgent() && User.HasPermission(PermissionCode.PossibilityToArchiveAsset)) 
                        { 
                    
#line default
#line hidden
#nullable disable
#nullable restore
#line 83 "/Views/Assets/AssetTreeGrid.cshtml"
                   buttons.Add().Text(Localizer["Archive"].Value).Id("archive");

#line default
#line hidden
#nullable disable
#nullable restore
#line 84 "/Views/Assets/AssetTreeGrid.cshtml"
                        }
                    
#line default
#line hidden
#nullable disable
#nullable restore
#line 85 "/Views/Assets/AssetTreeGrid.cshtml"
                         if (User.IsAgent() && User.HasPermission(PermissionCode.PossibilityToLiquidateAsset)) 
                        { 
                    
#line default
#line hidden
#nullable disable
#nullable restore
#line 87 "/Views/Assets/AssetTreeGrid.cshtml"
                   buttons.Add().Text(Localizer["Liquidate"].Value).Id("liquidate");

#line default
#line hidden
#nullable disable
#nullable restore
#line 88 "/Views/Assets/AssetTreeGrid.cshtml"
                        }
                    
#line default
#line hidden
#nullable disable
#nullable restore
#line 89 "/Views/Assets/AssetTreeGrid.cshtml"
                         if (User.IsAgent() && User.HasPermission(PermissionCode.PossibilityToAssignOrganizationalStructureToAsset)) 
                        { 
                    
#line default
#line hidden
#nullable disable
#nullable restore
#line 91 "/Views/Assets/AssetTreeGrid.cshtml"
                   buttons.Add().Text(Localizer["Assign organizational structure"].Value).Id("assignOrganizationalStructure");

#line default
#line hidden
#nullable disable
#nullable restore
#line 92 "/Views/Assets/AssetTreeGrid.cshtml"
                        }
                    
#line default
#line hidden
#nullable disable
#nullable restore
#line 93 "/Views/Assets/AssetTreeGrid.cshtml"
                         if (User.IsAgent() && User.HasPermission(PermissionCode.PossibilityToAssignLocationStructureToAsset)) 
                        { 
                    
#line default
#line hidden
#nullable disable
#nullable restore
#line 95 "/Views/Assets/AssetTreeGrid.cshtml"
                   buttons.Add().Text(Localizer["Assign location structure"].Value).Id("assignLocationStructure");

#line default
#line hidden
#nullable disable
#nullable restore
#line 96 "/Views/Assets/AssetTreeGrid.cshtml"
                        }
                    
#line default
#line hidden
#nullable disable
#nullable restore
#line 97 "/Views/Assets/AssetTreeGrid.cshtml"
                         if (User.IsAgent() && User.HasPermission(PermissionCode.PossibilityToAssignDocumentToAsset)) 
                        { 
                    
#line default
#line hidden
#nullable disable
#nullable restore
#line 99 "/Views/Assets/AssetTreeGrid.cshtml"
                   buttons.Add().Text(Localizer["Assign document"].Value).Id("assignDocument");

#line default
#line hidden
#nullable disable
#nullable restore
#line 100 "/Views/Assets/AssetTreeGrid.cshtml"
                        }
                    
#line default
#line hidden
#nullable disable
#nullable restore
#line 101 "/Views/Assets/AssetTreeGrid.cshtml"
                         if (User.IsAgent() && User.HasPermission(PermissionCode.PossibilityToChangeAssetType)) 
                        { 
                    
#line default
#line hidden
#nullable disable
#nullable restore
#line 103 "/Views/Assets/AssetTreeGrid.cshtml"
                   buttons.Add().Text(Localizer["Change asset type"].Value).Id("changeAssetType");

#line default
#line hidden
#nullable disable
#nullable restore
#line 104 "/Views/Assets/AssetTreeGrid.cshtml"
                        }
                    
#line default
#line hidden
#nullable disable
#nullable restore
#line 105 "/Views/Assets/AssetTreeGrid.cshtml"
                         if (User.IsAgent() && User.HasPermission(PermissionCode.PossibilityToRemoveAsset)) 
                        { 
                    
#line default
#line hidden
#nullable disable
#nullable restore
#line 107 "/Views/Assets/AssetTreeGrid.cshtml"
                   // Delete takes its label from the shared resource, not from this view's own
                   // resources as the other items do.
                   buttons.Add().Text(SharedLocalizer["Delete"].Value).Id("removeAssets");

#line default
#line hidden
#nullable disable
#nullable restore
#line 108 "/Views/Assets/AssetTreeGrid.cshtml"
                        }
                    
#line default
#line hidden
#nullable disable
#nullable restore
#line 109 "/Views/Assets/AssetTreeGrid.cshtml"
                }).Enable(false);
            }
        
#line default
#line hidden
#nullable disable
#nullable restore
#line 111 "/Views/Assets/AssetTreeGrid.cshtml"
         // With no click rules, the Rule actions button is not added at all.
         if (actionButtons.Count > 0) 
        { 
            // Unlike Actions and Protocols, this button is left enabled; its handler
            // onRuleActionsClick tells a menu item from the main button by the id the click
            // carries.
            cfg.Add().Type(CommandType.SplitButton).Id("RuleActionsBtn").Text(Localizer["Rule actions"].Value).Click("onRuleActionsClick")
            .MenuButtons(buttons =>
            {
                // Items follow ascending OrderIndex; each id is the rule's Id as a string and each
                // label is its Name, so two rules with the same name are still told apart by id.
                foreach (var rule in actionButtons.OrderBy(x => x.OrderIndex))
                {
                    
#line default
#line hidden
#nullable disable
#nullable restore
#line 116 "/Views/Assets/AssetTreeGrid.cshtml"
               // The client handler finds the label again with find, matching this id among the
               // button's items, so it returns the first item with that id.
               buttons.Add().Text(rule.Name).Id(rule.Id.ToString());

#line default
#line hidden
#nullable disable
#nullable restore
#line 117 "/Views/Assets/AssetTreeGrid.cshtml"
                }
            });
        }
        
#line default
#line hidden
#nullable disable
#nullable restore
#line 120 "/Views/Assets/AssetTreeGrid.cshtml"
         // Shown only when at least one of the four protocol types exists and the user is an agent
         // with full access to asset protocols.
         if (protocols.Any() && User.IsAgent() && User.HasPermission(PermissionCode.FullAccessToAssetProtocols)) 
        { 
            // Starts disabled like Actions; clicks go to the global protocolClick, which forwards
            // them to _page.protocolClick.
            cfg.Add().Type(CommandType.SplitButton).Id("ProtocolsBtn").Text(Localizer["Protocols"].Value).Click("protocolClick")
            .MenuButtons(buttons =>
            {
                foreach (var protocol in protocols)
                {
                    
#line default
#line hidden
#nullable disable
#nullable restore
#line 126 "/Views/Assets/AssetTreeGrid.cshtml"
               // Each item id is the protocol's Id as a string, so a click identifies one
               // protocol, not a protocol type.
               buttons.Add().Text(protocol.Name).Id(protocol.Id.ToString());

#line default
#line hidden
#nullable disable
#nullable restore
#line 127 "/Views/Assets/AssetTreeGrid.cshtml"
                }
            }).Enable(false);
        }

        // A second create-style button, not primary, whose inline handler calls
        // _page.issueWarehouseGoods(); it is added only with the warehouse issue permission.
        if (User.IsAgent() && 
            User.HasPermission(PermissionCode.PossibilityToIssueWarehouseGoodsFromAsset))
        {
           
#line default
#line hidden
#nullable disable
#nullable restore
#line 132 "/Views/Assets/AssetTreeGrid.cshtml"
            cfg.AddCreateButton("function(e){_page.issueWarehouseGoods();}", Localizer["Issue from warehouse"].Value).Primary(false);

#line default
#line hidden
#nullable disable
#nullable restore
#line 132 "/Views/Assets/AssetTreeGrid.cshtml"
                                                                                                                                      
        }
        // Any one of the issue, request or agent action definition permissions is enough for the
        // ticket button; this check does not test IsAgent again but still sits inside the outer
        // agent check.
        if(User.HasPermission(PermissionCode.PossibilityToAddIssue)||
            User.HasPermission(PermissionCode.PossibilityToAddIssue)||
            User.HasPermission(PermissionCode.PossibilityToAddRequest)||
            User.HasPermission(PermissionCode.PossibilityToAddRequest)||
            User.HasPermission(PermissionCode.PossibilityToAddAgentActionDefinition))
        {
            // Starts disabled with a plus icon; its Click name refers to the async addNewTicket
            // function in the script, which passes the selected asset ids to
            // _issuesPage.addNewTicket.
            cfg.Add().Type(CommandType.Button).Text(Localizer["Add new ticket"].Value).Id("addIssueButton").Enable(false).Icon("plus").Click("addNewTicket");
        }
        }
    });
#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n");
            // Opens a self-closing partial element with an empty body; the long string is the
            // unique id for this tag helper scope, and the returned context stays current until
            // the matching End call.
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("partial", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.SelfClosing, "e02b3b0ec0b9337d615996f90b1466fca17b1ed9095090210eddd259a1569a4017412", async() => {
            }
            );
            __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.PartialTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper);
            __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Name = (string)__tagHelperAttribute_0.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_0);
#nullable restore
#line 137 "/Views/Assets/AssetTreeGrid.cshtml"
// The toolbar partial gets a view model built from the grid report and the Datatable view type,
// which is also recorded as the model attribute on the context.
__Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Model = new Pelbefen.Web.Console.Models.ViewDefinitionToolbarVM(Model,Pelbefen.Shared.UIViewType.Datatable);

#line default
#line hidden
#nullable disable
            __tagHelperExecutionContext.AddTagHelperAttribute("model", __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Model, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            // Runs the partial tag helper, which renders the named view into the context's output;
            // if the content was left untouched, SetOutputContentAsync fills it from the empty
            // child content before the output is written.
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            // End removes this context and restores the one that was current before Begin, so the
            // field can be reused for the grid partial.
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n\r\n");
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("partial", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.SelfClosing, "e02b3b0ec0b9337d615996f90b1466fca17b1ed9095090210eddd259a1569a4019448", async() => {
            }
            );
            __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.PartialTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper);
            __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Name = (string)__tagHelperAttribute_1.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_1);
            // The grid partial receives the report model itself, with no wrapper.
            __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Model = Model;
            __tagHelperExecutionContext.AddTagHelperAttribute("model", __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Model, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            // From here the page writes an inline script; _page is created with Model.Key as its
            // first argument and null as its second, and the same key is used below as the id of
            // the element that exposes the grid selection.
            WriteLiteral("\r\n\r\n\r\n<script>\r\n    var _page = new AssetsIndexPage(\'");
#nullable restore
#line 161 "/Views/Assets/AssetTreeGrid.cshtml"
                              Write(Model.Key);

#line default
#line hidden
#nullable disable
            WriteLiteral("\', null, \'");
#nullable restore
#line 161 "/Views/Assets/AssetTreeGrid.cshtml"
                                               // Write turns the bool into "True" or "False", and
                                               // the script compares that text with 'True'; with
                                               // the entry "1" the third argument becomes 'True' ==
                                               // 'True', which is true, and for any other entry it
                                               // is false.
                                               Write(openDetailsAfterCreateAsset);

#line default
#line hidden
#nullable disable
            // Defines the global handlers the toolbar names: actionClick and protocolClick forward
            // to _page, and onRuleActionsClick calls _page.doRuleAction with the chosen rule's id
            // and the label found among the sender's items; a click whose id is the main button's
            // own id runs no rule and instead clicks the second child node of the button's parent
            // element.
            WriteLiteral("' == 'True', );\r\n    var _issuesPage = new IssuesIndexPage(null);\r\n    var currentOrganizationId = null;\r\n    var searchText = \"\";\r\n    var pendingExpand = false;\r\n\r\n    function actionClick(e) {\r\n        _page.actionClick(e);\r\n    }\r\n\r\n    function protocolClick(e) {\r\n        _page.protocolClick(e);\r\n    }\r\n\r\n    async function onRuleActionsClick(e) {\r\n        if (e.id != 'RuleActionsBtn') {\r\n            var ruleId = e.id;\r\n            var ruleName = e.sender.options.items.find(item=>item.id == ruleId).text;\r\n            await _page.doRuleAction(ruleId,ruleName);\r\n        } else {\r\n            $(\"#RuleActionsBtn\")[0].parentNode.childNodes[1].click();\r\n        }\r\n    }\r\n\r\n    async function addNewTicket() {\r\n        const gridElement = $(document.getElementById('");
#nullable restore
#line 185 "/Views/Assets/AssetTreeGrid.cshtml"
                                                 Write(Model.Key);

#line default
#line hidden
#nullable disable
            // The selection comes from a function stored under the jQuery data key
            // "getSelectedAssetIds" on the element whose id is Model.Key; if none is stored the
            // ids are an empty array, and they are sent as JSON shaped like {"AssignAssets":
            // [...]} with true as the first argument of _issuesPage.addNewTicket.
            WriteLiteral("\'));\r\n        const getSelectedIds = gridElement.data(\"getSelectedAssetIds\");\r\n\r\n        const assetIds = typeof getSelectedIds === \"function\"\r\n            ? getSelectedIds()\r\n            : [];\r\n         console.log(assetIds);\r\n         var data = {AssignAssets: assetIds };\r\n        await _issuesPage.addNewTicket(true, JSON.stringify(data));\r\n    }\r\n</script>\r\n\r\n \r\n");
        }
        #pragma warning restore 1998
        /// <summary>
        /// Injected properties are set when the page is activated, before ExecuteAsync;
        /// SharedLocalizer reads the shared resource and supplies only the Delete label here.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Localization.IHtmlLocalizer<Pelbefen.Web.Console.Models.SharedResource> SharedLocalizer { get; private set; }
        /// <summary>
        /// API client behind every remote read on this page: the configuration entry, the protocols
        /// and the rule definitions.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Pelbefen.Web.ApiClient.ApiContext apiContext { get; private set; }
        /// <summary>
        /// Receives the button setup through Configure; this page never reads the setup back
        /// directly.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Pelbefen.Web.Console.Helpers.ToolBarBuilder ToolBarBuilder { get; private set; }
        /// <summary>
        /// Looks up this view's own labels, such as "New asset", "Actions" and "Protocols", by key
        /// and reads their Value.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Localization.IViewLocalizer Localizer { get; private set; }
        /// <summary>
        /// Supplies the breadcrumb items stored in ViewData for the "asset-management.assets" page
        /// key.
        /// </summary>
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
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.IGridReport> Html { get; private set; }
    }
}
#pragma warning restore 1591
