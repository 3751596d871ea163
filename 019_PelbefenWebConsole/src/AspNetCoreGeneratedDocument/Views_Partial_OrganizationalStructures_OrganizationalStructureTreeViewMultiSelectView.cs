/*
 * Renders a checkbox tree of organizational structure nodes into the element whose id is
 * Model.Key, plus a container of hidden inputs that carry the checked ids in a surrounding form
 * post. Children load on demand from /OrganizationalStructures/GetNodeForList, and each read sends
 * the organization id kept in the shared script variable currentOrganizationId. On the first data
 * bind the ids in Model.Values are posted to GetSelectedNodesPathPost, and each returned path is
 * expanded in turn so its end node can be checked. Every check change rebuilds the hidden inputs,
 * named Model.ControlName, and can then call a page-supplied function. Organization and domain
 * controller nodes never stay checked: their checkboxes are hidden and a check on them is
 * reverted.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    #line default
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Threading.Tasks;
    using global::Microsoft.AspNetCore.Mvc;
    using global::Microsoft.AspNetCore.Mvc.Rendering;
    using global::Microsoft.AspNetCore.Mvc.ViewFeatures;
#nullable restore
#line (1,2)-(1,41) "/Views/Partial/OrganizationalStructures/OrganizationalStructureTreeViewMultiSelectView.cshtml"
using System.Text.Json;

#line default
#line hidden
#nullable disable
#nullable restore
#line (2,2)-(7,2) "/Views/Partial/OrganizationalStructures/OrganizationalStructureTreeViewMultiSelectView.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line (8,2)-(16,34) "/Views/Partial/OrganizationalStructures/OrganizationalStructureTreeViewMultiSelectView.cshtml"
using Pelbefen.Web.Console.Controllers;
using Pelbefen.Web.Console.Extensions;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.Core.OrganizationalStructure;
using Pelbefen.Web.Console.Services.Navigation;

#line default
#line hidden
#nullable disable
#nullable restore
#line (17,2)-(35,2) "/Views/Partial/OrganizationalStructures/OrganizationalStructureTreeViewMultiSelectView.cshtml"
using Pelbefen.Web.DTO;
using Microsoft.Extensions.Localization;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Http;
using System;
using System.Linq.Expressions;
using DNTCaptcha.Core;
using Kendo.Mvc.UI.Fluent;
using Pelbefen.Web.Console;
using Microsoft.AspNetCore.Html;

#line default
#line hidden
#nullable disable
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"7db5a67995b661373b9366d8bab87fe670f20454cbf12ab871634fac4e736779", @"/Views/Partial/OrganizationalStructures/OrganizationalStructureTreeViewMultiSelectView.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"db91dd00e5d24ce96e9e59023fc534032f8b40a089f1a76530c5780f49b5e553", @"/Views/_ViewImports.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Partial/OrganizationalStructures/OrganizationalStructureTreeViewMultiSelectView" +
        ".cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Views_Partial_OrganizationalStructures_OrganizationalStructureTreeViewMultiSelectView : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<Pelbefen.Web.Console.Models.Core.OrganizationalStructure.OrganizationalStructureTreeViewMultiSelectVM>
    {
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        private string __tagHelperStringValueBuffer;
        /// <summary>
        /// Backing field for the scope manager below; it stays null until the first tag helper on
        /// the page needs it.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __backed__tagHelperScopeManager = null;
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __tagHelperScopeManager
        {
            get
            {
                if (__backed__tagHelperScopeManager == null)
                {
                    // The scope manager is built once, with the page's own writing-scope
                    // callbacks, so tag helper bodies render into buffers rather than straight
                    // into the response.
                    __backed__tagHelperScopeManager = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager(StartTagHelperWritingScope, EndTagHelperWritingScope);
                }
                return __backed__tagHelperScopeManager;
            }
        }
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.ScriptTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper;
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        #pragma warning disable 1998
        /// <summary>
        /// Writes the markup in a fixed order: the node template, the tree element, the
        /// hidden-input container and the script. Model values are written between literal chunks,
        /// so one chunk's end and the next chunk's start form a single JavaScript statement, as in
        /// $("#" + Key + ").data(...".
        /// </summary>
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            WriteLiteral("\r\n");
            // Renders the script element that holds the node template, which the tree reads by the
            // id organizationalStructureNodeTemplate. Its body writes each node's Name through
            // Kendo's HTML-encoding #: # syntax.
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("script", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "7db5a67995b661373b9366d8bab87fe670f20454cbf12ab871634fac4e7367796732", async() => {
                WriteLiteral("\r\n    <span>#: item.Name #</span>\r\n");
            }
            );
            __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.ScriptTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper);
            // Static attribute 0 gives the element its id, and attribute 1 sets its type both on
            // the element and on the ScriptTagHelper.
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_0);
            __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper.Type = (string)__tagHelperAttribute_1.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_1);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            // The recorded body is written only when no tag helper has already replaced the
            // element's content.
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n\r\n<div");
            // The tree's element id is Model.Key, and every later $("#" + Key) lookup depends on
            // it, so Key must be a usable, unique element id.
            BeginWriteAttribute("id", " id=\"", 355, "\"", 370, 1);
#nullable restore
#line (49, 10) - (49, 20) "/Views/Partial/OrganizationalStructures/OrganizationalStructureTreeViewMultiSelectView.cshtml"
WriteAttributeValue("", 360, Model.Key, 360, 10, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            // currentOrganizationId starts as null, so the first read for the root level sends no
            // organization. onTreeViewExpand stores the expanded node's OrganizationId so the
            // child read that follows passes it as organizationId.
            WriteLiteral("></div>\r\n\r\n<div id=\"OrganizationalUnitsContainer\"></div>\r\n\r\n<script>\r\n    var currentOrganizationId = null;\r\n\r\n    function onTreeViewExpand(e) {\r\n        var tree = $(\"#");
#nullable restore
#line 57 "/Views/Partial/OrganizationalStructures/OrganizationalStructureTreeViewMultiSelectView.cshtml"
                    Write(Model.Key);

#line default
#line hidden
#nullable disable
            // toggleChildren loads an unloaded node's children before it sets their checked state,
            // and then recurses, so checking a collapsed branch pulls in and checks every level
            // below it. The hidden inputs are rebuilt after each level, and a checked node is
            // expanded into view.
            WriteLiteral("\").data(\"kendoTreeView\");\r\n        var item = tree.dataItem(e.node);\r\n\r\n        currentOrganizationId = item.OrganizationId;\r\n    }\r\n\r\n    function toggleChildren(node, checked) {\r\n        if (!node.loaded()) {\r\n            node.load().then(function () {\r\n                var items = node.items ?? [];\r\n                items.forEach(function (child) {\r\n                    child.set(\"checked\", checked);\r\n                    toggleChildren(child, checked);\r\n                });\r\n                syncHiddenInput();\r\n                if(checked){\r\n                    var tree = $(\"#");
#nullable restore
#line 73 "/Views/Partial/OrganizationalStructures/OrganizationalStructureTreeViewMultiSelectView.cshtml"
                            Write(Model.Key);

#line default
#line hidden
#nullable disable
            // Branch for children that are already loaded: the same cascade runs at once without a
            // server read.
            WriteLiteral("\").data(\"kendoTreeView\");\r\n                    tree.expandTo(node.id);\r\n                }\r\n            });\r\n        } else {\r\n             var items = node.items ?? [];\r\n             items.forEach(function (child) {\r\n                child.set(\"checked\", checked);\r\n                toggleChildren(child, checked);\r\n            });\r\n            syncHiddenInput();\r\n            if(checked){\r\n                    var tree = $(\"#");
#nullable restore
#line 86 "/Views/Partial/OrganizationalStructures/OrganizationalStructureTreeViewMultiSelectView.cshtml"
                            Write(Model.Key);

#line default
#line hidden
#nullable disable
            // allowedIds holds the preselected ids from Model.Values; they are posted once, on the
            // first data bind, to restore the checked state.
            WriteLiteral("\").data(\"kendoTreeView\");\r\n                    tree.expandTo(node.id);\r\n                }\r\n        }\r\n    }\r\n\r\n    var previousValues = [];\r\n    var allowedIds = ");
#nullable restore
#line 93 "/Views/Partial/OrganizationalStructures/OrganizationalStructureTreeViewMultiSelectView.cshtml"
              // Html.Raw keeps the serialized JSON unescaped so that it becomes a JavaScript array
              // literal. A list of two ids becomes an array of two quoted strings, and an empty
              // list becomes [].
              Write(Html.Raw(JsonSerializer.Serialize(Model.Values)));

#line default
#line hidden
#nullable disable
            WriteLiteral(";\r\n\r\n    $(\"#");
#nullable restore
#line 95 "/Views/Partial/OrganizationalStructures/OrganizationalStructureTreeViewMultiSelectView.cshtml"
     Write(Model.Key);

#line default
#line hidden
#nullable disable
            // checkChildren lets the tree cascade a check to loaded children, while toggleChildren
            // covers children not yet loaded. With loadOnDemand, every expand triggers a read. The
            // schema maps id and hasChildren, and these drive dataSource.get, collectChecked and
            // the lazy loading. The first flag that follows lets the selection restore run only
            // once, even though dataBound fires for every loaded level.
            WriteLiteral("\").kendoTreeView({\r\n        checkboxes: {\r\n            checkChildren: true\r\n        },\r\n        loadOnDemand: true,\r\n        template: kendo.template($(\"#organizationalStructureNodeTemplate\").html()),\r\n        dataSource: {\r\n            transport: {\r\n                read: {\r\n                    url: \"/OrganizationalStructures/GetNodeForList\",\r\n                    dataType: \"json\",\r\n                    data: function(options) {\r\n                        return {\r\n                            organizationId: currentOrganizationId\r\n                        };\r\n                    }\r\n                }\r\n            },\r\n            schema: {\r\n                model: {\r\n                    id: \"id\",\r\n                    hasChildren: \"hasChildren\"\r\n                }\r\n            }\r\n        },\r\n        expand: onTreeViewExpand,\r\n        dataBound: onTreeViewDataBound,\r\n        check: onTreeViewCheck\r\n    });\r\n\r\n\r\n\r\n    var first = true;\r\n\r\n    function onTreeViewDataBound(e) {\r\n        var tree = $(\"#");
#nullable restore
#line 128 "/Views/Partial/OrganizationalStructures/OrganizationalStructureTreeViewMultiSelectView.cshtml"
                Write(Model.Key);

#line default
#line hidden
#nullable disable
            // On every bind, nodes whose id equals their OrganizationId or DomainControllerId lose
            // their visible checkbox. Only the first bind posts allowedIds. The returned paths are
            // sorted by length, shortest first, so lengths 3, 1, 2 are processed as 1, 2, 3 and
            // shallower nodes are expanded before deeper ones. processPaths takes the first
            // element of the shortest path as the starting organization, and an empty result does
            // nothing.
            WriteLiteral(@""").data(""kendoTreeView"");

        //ukrywamy checkbox dla nazwy organizacji i kontrolera domeny
        tree.items().each(function () {
            var dataItem = tree.dataItem(this);

            if (dataItem.id === dataItem.OrganizationId ||
                dataItem.id === dataItem.DomainControllerId) {

               $(this)
                .find(""input.k-checkbox"")
                .css(""display"", ""none"");
            }
        });

        if (!first) return;
        first = false;

        $.ajax({
            url: ""/OrganizationalStructures/GetSelectedNodesPathPost"",
            type: ""POST"",
            contentType: ""application/json"",
            dataType: ""json"",
            data: JSON.stringify(allowedIds),
            success: function (paths) {
                paths.sort((a, b) => a.path.length - b.path.length);
                processPaths(paths);
            }
        });

    }

    function processPaths(paths) {
        if(paths.length>0){
            currentOrganizationId = paths[0].path[0];
            expandPath(paths,0);
        }
    }

    function expandPath(paths, i){
        if(paths.length == i) return;
        var tree = $(""#");
#nullable restore
#line 166 "/Views/Partial/OrganizationalStructures/OrganizationalStructureTreeViewMultiSelectView.cshtml"
                // expandPath works through the paths one at a time, recursing from each
                // expansion's callback, so a read never starts before the previous path has
                // finished and changed currentOrganizationId. It stops when i reaches
                // paths.length.
                Write(Model.Key);

#line default
#line hidden
#nullable disable
            // After a path is expanded, its target node is looked up by id. If the node is found
            // it is checked and its OrganizationId is used for later reads. If it is not found it
            // is skipped, and the hidden inputs are still synced before the next path.
            WriteLiteral(@""").data(""kendoTreeView"");
        tree.expandPath(paths[i].path, function (){
                
                var dataItem = tree.dataSource.get(paths[i].id);
                if (dataItem) {
                    dataItem.set(""checked"", true);
                    currentOrganizationId = dataItem.OrganizationId;
                }
                syncHiddenInput();
                expandPath(paths, ++i);
            });
    }

    function onTreeViewSelect(e) {
        var tree = $(""#");
#nullable restore
#line 179 "/Views/Partial/OrganizationalStructures/OrganizationalStructureTreeViewMultiSelectView.cshtml"
                Write(Model.Key);

#line default
#line hidden
#nullable disable
            // Selection is cancelled for organization and domain controller nodes, using the same
            // id test as the checkbox hiding.
            WriteLiteral(@""").data(""kendoTreeView"");
        var item = tree.dataItem(e.node);

        if (item.id == item.OrganizationId ||
            item.id == item.DomainControllerId) {
            e.preventDefault();
        }
    }

    function onTreeViewCheck(e) {
        var tree = $(""#");
#nullable restore
#line 188 "/Views/Partial/OrganizationalStructures/OrganizationalStructureTreeViewMultiSelectView.cshtml"
                Write(Model.Key);

#line default
#line hidden
#nullable disable
            // A check on an organization or domain controller node is reverted, and the function
            // returns before any sync or callback. Other nodes with children cascade through
            // toggleChildren, so descendants that are not loaded are loaded too. The hidden inputs
            // are then rebuilt from the whole tree.
            WriteLiteral("\").data(\"kendoTreeView\");\r\n        var item = tree.dataItem(e.node);\r\n\r\n        if (item.id == item.OrganizationId ||\r\n            item.id == item.DomainControllerId) {\r\n\r\n            item.set(\"checked\", false);\r\n            return;\r\n        }\r\n\r\n        if(item.hasChildren){\r\n            toggleChildren(item, item.checked);\r\n        }\r\n\r\n        syncHiddenInput();\r\n");
#nullable restore
#line 202 "/Views/Partial/OrganizationalStructures/OrganizationalStructureTreeViewMultiSelectView.cshtml"
         // A function call is added only when OnCheck is not blank. An OnCheck of refreshList
         // writes refreshList(); after the sync, so that function sees the updated hidden inputs.
         if (!string.IsNullOrWhiteSpace(Model.OnCheck))
        {
   Write(Model.OnCheck + "();");
        }

#line default
#line hidden
#nullable disable
            WriteLiteral("    }\r\n\r\n    function syncHiddenInput() {\r\n        var tree = $(\"#");
#nullable restore
#line 209 "/Views/Partial/OrganizationalStructures/OrganizationalStructureTreeViewMultiSelectView.cshtml"
                Write(Model.Key);

#line default
#line hidden
#nullable disable
            // syncHiddenInput collects every checked id in the tree, clears the container and
            // appends one hidden input per id, all sharing the name Model.ControlName. The form
            // therefore posts one repeated field per id, and none when nothing is checked.
            // previousValues keeps a copy of the ids.
            WriteLiteral("\")\r\n            .data(\"kendoTreeView\");\r\n\r\n        var checkedIds = [];\r\n        collectChecked(tree.dataSource.view(), checkedIds);\r\n\r\n        var container = $(\"#OrganizationalUnitsContainer\");\r\n        container.empty();\r\n\r\n        checkedIds.forEach(function (id) {\r\n            $(\"<input>\")\r\n                .attr(\"type\", \"hidden\")\r\n                .attr(\"name\", \"");
#nullable restore
#line 220 "/Views/Partial/OrganizationalStructures/OrganizationalStructureTreeViewMultiSelectView.cshtml"
                       Write(Model.ControlName);

#line default
#line hidden
#nullable disable
            // collectChecked walks depth first, listing a parent before its children. It adds a
            // checked parent and its checked children separately, and it descends only into nodes
            // flagged hasChildren.
            WriteLiteral("\")\r\n                .val(id)\r\n                .appendTo(container);\r\n        });\r\n        \r\n        previousValues = checkedIds.slice();\r\n    }\r\n\r\n\r\n    function collectChecked(nodes, result) {\r\n        nodes.forEach(function (n) {\r\n            if (n.checked) {\r\n                result.push(n.id);\r\n            }\r\n            if (n.hasChildren) {\r\n                collectChecked(n.children.view(), result);\r\n            }\r\n        });\r\n    }\r\n\r\n</script>\r\n");
        }
        #pragma warning restore 1998
        /// <summary>
        /// These properties are set by injection when the page is activated; Html is the helper
        /// that writes the raw JSON above.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Localization.IHtmlLocalizer<Pelbefen.Web.Console.Models.SharedResource> SharedLocalizer { get; private set; } = default!;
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
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<Pelbefen.Web.Console.Models.Core.OrganizationalStructure.OrganizationalStructureTreeViewMultiSelectVM> Html { get; private set; } = default!;
        #nullable disable
        #nullable restore
        /// <summary>
        /// Fixed attributes for the node template's script element: its id matches the template
        /// lookup in the tree setup, and its type keeps the browser from running the template as
        /// code.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("id", new global::Microsoft.AspNetCore.Html.HtmlString("organizationalStructureNodeTemplate"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_1 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("type", "text/x-kendo-ui-template", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        #line hidden
        #pragma warning restore 1591
    }
}
#pragma warning restore 1591
