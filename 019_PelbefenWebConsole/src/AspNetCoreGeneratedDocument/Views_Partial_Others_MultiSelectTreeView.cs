/*
 * Renders a checkbox tree backed by a Kendo TreeView that loads nodes on demand from
 * Model.ControllerName/Model.ActionName, and keeps hidden inputs named Model.ControlName equal to
 * the checked node ids so the selection posts with the surrounding form. The preselected ids in
 * Model.Values are sent, after the first data bind, to GetSelectedNodesPathPost; the returned
 * paths are expanded one at a time, shortest first, and each target node is checked. All client
 * logic sits in a closure stored on window under MultiSelectTreeView_ plus Model.Key, so trees
 * with different keys can share a page. Organization and domain-controller nodes show no checkbox
 * and are unchecked if a check reaches them.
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
using Microsoft.AspNetCore.Mvc.TagHelpers;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Extensions.ControlsExtensions;
using Pelbefen.Web.Console.Extensions.ControlsExtensions;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.Console.Services.Navigation;
using Dates.Recurring;
using Humanizer;
using Kendo.Mvc.TagHelpers;
using Microsoft.AspNetCore.Mvc.Localization;
using Pelbefen.Web.Console.Models;
using System.Net.Mime;
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"642a1603f279600b8ca7ce56f26e7ceb80cd9e0a16d69f21e816c5df29713709", @"/Views/Partial/Others/MultiSelectTreeView.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"db91dd00e5d24ce96e9e59023fc534032f8b40a089f1a76530c5780f49b5e553", @"/Views/_ViewImports.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Partial/Others/MultiSelectTreeView.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    #nullable restore
    internal sealed class Views_Partial_Others_MultiSelectTreeView : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<Pelbefen.Web.Console.Models.Common.MultiSelectTreeVM>
    #nullable disable
    {
        /// <summary>
        /// The template id is fixed rather than built from the key, so every instance on a page
        /// reads the first nodeTemplate element, whose content is the same in each.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("id", new global::Microsoft.AspNetCore.Html.HtmlString("nodeTemplate"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        /// <summary>
        /// A non-JavaScript type keeps the browser from running the template text, which init later
        /// compiles with kendo.template.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_1 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("type", "text/x-kendo-ui-template", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        /// <summary>
        /// Created on first use and tied to the page's writing-scope methods, so the script body is
        /// captured into the tag helper's buffer.
        /// </summary>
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
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.ScriptTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper;
        #pragma warning disable 1998
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            WriteLiteral("\r\n");
            WriteLiteral("\r\n");
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("script", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "642a1603f279600b8ca7ce56f26e7ceb80cd9e0a16d69f21e816c5df297137096508", async() => {
                // #: item.Name # HTML-encodes each node's name when Kendo renders it.
                WriteLiteral("\r\n    <span>#: item.Name #</span>\r\n");
            }
            );
            __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.ScriptTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper);
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_0);
            __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper.Type = (string)__tagHelperAttribute_1.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_1);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n\r\n");
 // The key goes unescaped into CSS selectors and into a window property name, so it must be usable
 // in both; with Key "Groups" the tree is #Groups, the inputs go into #NodeContainerGroups and the
 // API is window.MultiSelectTreeView_Groups.
 var hiddenKey = Model.Key;
            WriteLiteral("\r\n<div");
            BeginWriteAttribute("id", " id=\"", 386, "\"", 401, 1);
WriteAttributeValue("", 391, Model.Key, 391, 10, false);
            EndWriteAttribute();
            WriteLiteral("></div>\r\n\r\n<div");
            // This second div receives only the hidden inputs, and syncHiddenInput empties it on
            // each call.
            BeginWriteAttribute("id", " id=\"", 417, "\"", 446, 2);
            WriteAttributeValue("", 422, "NodeContainer", 422, 13, true);
WriteAttributeValue("", 435, hiddenKey, 435, 11, false);
            EndWriteAttribute();
            WriteLiteral("></div>\r\n\r\n<script>\r\n    window.MultiSelectTreeView_");
                           Write(hiddenKey);
            WriteLiteral(" = (function () {\r\n\r\n        var treeSelector = \"#");
                      Write(Model.Key);
            WriteLiteral("\";\r\n        var containerSelector = \"#NodeContainer");
                                    Write(hiddenKey);
            WriteLiteral("\";\r\n\r\n        var previousValues = [];\r\n        var allowedIds = ");
                    Write(Html.Raw(System.Text.Json.JsonSerializer.Serialize(Model.Values)));
            // first limits path restoration to the first dataBound, since the event fires again
            // each time an on-demand load adds nodes. Checking a parent loads any unloaded
            // children and checks the whole subtree recursively, so on a deep tree one click can
            // start a request for every level.
            WriteLiteral(@";

        var first = true;

        function toggleChildren(node, checked) {
            if (!node.loaded()) {
                node.load().then(function () {
                    processChildren(node, checked);
                });
            } else {
                processChildren(node, checked);
            }
        }

        function processChildren(node, checked) {
            var items = node.items ?? [];

            items.forEach(function (child) {
                child.set(""checked"", checked);
                toggleChildren(child, checked);
            });

            syncHiddenInput();


            if (checked) {
                var tree = $(treeSelector).data(""kendoTreeView"");
                tree.expandTo(node.id);
            }
        }

        function onTreeViewDataBound(e) {
            var tree = $(treeSelector).data(""kendoTreeView"");

            tree.items().each(function () {
                var dataItem = tree.dataItem(this);

                if");
            // This runs on every dataBound because newly loaded nodes arrive without the hidden
            // checkbox style; a node is matched when its id equals its OrganizationId or
            // DomainControllerId, or when isOrganization is set.
            WriteLiteral(@" (
                    dataItem.id === dataItem.OrganizationId ||
                    dataItem.id === dataItem.DomainControllerId ||
                    dataItem.isOrganization
                ) {
                    $(this)
                        .find(""input.k-checkbox"")
                        .css(""display"", ""none"");
                }
            });

            if (!first) return;
            first = false;

            $.ajax({
                url: ""/");
                  Write(Model.ControllerName);
            // Sorting by path length expands shallow paths first, so lengths [3, 1, 2] are
            // processed as 1, 2, 3. expandPath starts the next path only from the previous one's
            // callback, and a node that dataSource.get cannot find is skipped without being
            // checked.
            WriteLiteral(@"/GetSelectedNodesPathPost"",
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
            if (paths.length > 0) {
                expandPath(paths, 0);
            }
        }

        function expandPath(paths, i) {
            if (paths.length == i) return;

            var tree = $(treeSelector).data(""kendoTreeView"");

            tree.expandPath(paths[i].path, function () {
                var dataItem = tree.dataSource.get(paths[i].id);

                if (dataItem) {
                    dataItem.set(""checked"", true);
                }

                syncHiddenInput();
                expandPath(paths, ++i);
            });
        }");
            // A check on an organization or domain-controller node is undone with set("checked",
            // false), and the handler returns before syncing, so such ids never reach the hidden
            // inputs.
            WriteLiteral(@"

        function onTreeViewCheck(e) {
            var tree = $(treeSelector).data(""kendoTreeView"");
            var item = tree.dataItem(e.node);
            console.warn(item)
            if (
                item.id == item.OrganizationId ||
                item.id == item.DomainControllerId ||
                item.isOrganization
            ) {
                item.set(""checked"", false);
                return;
            }

            if (item.hasChildren) {
                toggleChildren(item, item.checked);
            }

            syncHiddenInput();

");
             // When Model.OnCheck is set, it is written as the name of a global function, called
             // with no arguments after the inputs are synced.
             if (!string.IsNullOrWhiteSpace(Model.OnCheck)) {
        Write(Model.OnCheck);
            WriteLiteral("();");
                                     }
            // The inputs are rebuilt from scratch: checked ids are collected recursively through
            // view() of loaded nodes only, then one hidden input is appended per id. Ids 4 and 9
            // checked give two inputs with the same name and values 4 and 9, which a form posts as
            // a list.
            WriteLiteral(@"        }

        function syncHiddenInput() {
            var tree = $(treeSelector).data(""kendoTreeView"");

            var checkedIds = [];
            collectChecked(tree.dataSource.view(), checkedIds);

            var container = $(containerSelector);
            container.empty();

            checkedIds.forEach(function (id) {
                $(""<input>"")
                    .attr(""type"", ""hidden"")
                    .attr(""name"", """);
                                   // ControlName is HTML-encoded into a double-quoted JavaScript
                                   // string.
                                   Write(Model.ControlName);
            WriteLiteral(@""")
                    .val(id)
                    .appendTo(container);
            });

            previousValues = checkedIds.slice();
        }

        function collectChecked(nodes, result) {
            nodes.forEach(function (n) {
                if (n.checked) {
                    result.push(n.id);
                }

                if (n.hasChildren) {
                    collectChecked(n.children.view(), result);
                }
            });
        }

        function init() {
            $(treeSelector).kendoTreeView({
                checkboxes: {
                    checkChildren: true
                },
                loadOnDemand: true,
                template: kendo.template($(""#nodeTemplate"").html()),
                dataSource: {
                    transport: {
                        read: {
                            url: ""/");
                              // With checkChildren and loadOnDemand, Kendo cascades checks only
                              // among loaded nodes and fetches a node's children from
                              // Controller/Action when it is expanded; the schema reads the id and
                              // hasChildren fields from each returned item.
                              Write(Model.ControllerName);
            WriteLiteral("/");
                                               Write(Model.ActionName);
            WriteLiteral(@""",
                            dataType: ""json""
                        }
                    },
                    schema: {
                        model: {
                            id: ""id"",
                            hasChildren: ""hasChildren""
                        }
                    }
                },
                dataBound: onTreeViewDataBound,
                check: onTreeViewCheck
            });
        }

        return {
            init: init
        };

    })();

    window.MultiSelectTreeView_");
                            // init runs at once, which works because the tree div is written above
                            // this script; jQuery and Kendo must already be loaded when this
                            // markup is parsed.
                            Write(hiddenKey);
            WriteLiteral(".init();\r\n</script>");
        }
        #pragma warning restore 1998
        /// <summary>
        /// Set by the view activator before ExecuteAsync; this view itself uses only Html, to write
        /// the serialized values raw.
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
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<Pelbefen.Web.Console.Models.Common.MultiSelectTreeVM> Html { get; private set; } = default!;
        #nullable disable
    }
}
#pragma warning restore 1591
