/*
 * Renders the topbar notification dropdown from a list of notification queue entries: a bell
 * button with a count badge, then a hidden panel holding either an empty-state message or one list
 * item per entry (time, title, message, remove button) plus a remove-all button. ExecuteAsync
 * writes the first markup on the server. The embedded script keeps it current by polling an
 * endpoint every minute and rebuilding the items, count, bell icon and hidden flags in the
 * browser. Both remove actions call endpoints and, when they return true, run the same refresh and
 * then restore keyboard focus. The server markup and the script find each other only through
 * shared ids and name attributes (notiffTrigger, notiffBell, notiffCount, notiffItems,
 * pelbefenNotiffItem, notiffEmpty, notiffRemoveAll), so renaming one side alone breaks refreshes.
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
    using Kendo.Mvc;
    using Kendo.Mvc.UI;
    using Kendo.Mvc.TagHelpers;
    using FastReport.Web;
#nullable restore
#line 1 "D:\pelbefen\web\Pelbefen.Web.Console\Views\_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line 2 "D:\pelbefen\web\Pelbefen.Web.Console\Views\_ViewImports.cshtml"
using FastReport.Web;

#line default
#line hidden
#nullable disable
#nullable restore
#line 3 "D:\pelbefen\web\Pelbefen.Web.Console\Views\_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line 4 "D:\pelbefen\web\Pelbefen.Web.Console\Views\_ViewImports.cshtml"
using Pelbefen.Web.Console.Extensions.HtmlExtensions;

#line default
#line hidden
#nullable disable
#nullable restore
#line 5 "D:\pelbefen\web\Pelbefen.Web.Console\Views\_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line 6 "D:\pelbefen\web\Pelbefen.Web.Console\Views\_ViewImports.cshtml"
using NCalc;

#line default
#line hidden
#nullable disable
#nullable restore
#line 7 "D:\pelbefen\web\Pelbefen.Web.Console\Views\_ViewImports.cshtml"
using Microsoft.AspNetCore.SignalR;

#line default
#line hidden
#nullable disable
#nullable restore
#line 8 "D:\pelbefen\web\Pelbefen.Web.Console\Views\_ViewImports.cshtml"
using Pelbefen.Web.Console.Hubs;

#line default
#line hidden
#nullable disable
#nullable restore
#line 9 "D:\pelbefen\web\Pelbefen.Web.Console\Views\_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line 10 "D:\pelbefen\web\Pelbefen.Web.Console\Views\_ViewImports.cshtml"
using Newtonsoft.Json;

#line default
#line hidden
#nullable disable
#nullable restore
#line 11 "D:\pelbefen\web\Pelbefen.Web.Console\Views\_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
    /// <summary>
    /// Sha256 checksums of the view markup and of the shared imports file, plus the identifier path
    /// under which ASP.NET Core registers this view; the model type on the class is the list of
    /// queue entries the whole page reads through queue.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"1db4f3dfc51870226426151ea45d17b5b4c6c96d5aade47e35608c0a93005209", @"/Views/Shared/LayoutParts/_NotificationQueue.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"db91dd00e5d24ce96e9e59023fc534032f8b40a089f1a76530c5780f49b5e553", @"/Views/_ViewImports.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Shared/LayoutParts/_NotificationQueue.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Views_Shared_LayoutParts__NotificationQueue : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<global::System.Collections.Generic.List<Pelbefen.Web.DTO.Core.NotificationQueue.NotificationQueueDto>>
    {
        /// <summary>
        /// Static attribute instances are built once and shared by every render and every button.
        /// type=button stops either Kendo button from acting as a submit button when the topbar
        /// sits inside a form.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("type", new global::Microsoft.AspNetCore.Html.HtmlString("button"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        /// <summary>
        /// Empty class attribute, attached to each per-entry remove button.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_1 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("class", new global::Microsoft.AspNetCore.Html.HtmlString(""), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        /// <summary>
        /// Wires the remove-all button to removeAllNotiff, a function defined in the script block
        /// written near the end of ExecuteAsync.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_2 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("onclick", new global::Microsoft.AspNetCore.Html.HtmlString("removeAllNotiff()"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        /// <summary>
        /// Margin class applied only to the remove-all button.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_3 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("class", new global::Microsoft.AspNetCore.Html.HtmlString("m-2"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        /// <summary>
        /// Holds the context of the tag helper currently being rendered; Begin replaces it and End
        /// restores the enclosing one, so each kendo-button must be closed before the next starts.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        /// <summary>
        /// Receives the text of a tag helper attribute rendered between
        /// BeginWriteTagHelperAttribute and EndWriteTagHelperAttribute, before it is copied onto
        /// the helper's property.
        /// </summary>
        private string __tagHelperStringValueBuffer;
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __backed__tagHelperScopeManager = null;
        /// <summary>
        /// Created lazily on first access so that a render with no kendo-button does not allocate
        /// one. It is bound to StartTagHelperWritingScope and EndTagHelperWritingScope so child
        /// content is captured in its own buffer rather than written straight to the page.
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
        /// One field is reused for every kendo-button. Each use assigns a fresh instance from
        /// CreateTagHelper, so settings from a previous loop item or button never carry over.
        /// </summary>
        private global::Kendo.Mvc.TagHelpers.ButtonTagHelper __Kendo_Mvc_TagHelpers_ButtonTagHelper;
        #pragma warning disable 1998
        /// <summary>
        /// Writes the page in document order: trigger button and tooltip, panel with empty message
        /// and item list, remove-all button, then the script and style blocks. queue.Count is read
        /// without a null check for the aria-label and the badge, so the model must be a non-null
        /// list. The null-conditional tests further down then only ever see a list.
        /// </summary>
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
#nullable restore
#line 1 "D:\pelbefen\web\Pelbefen.Web.Console\Views\Shared\LayoutParts\_NotificationQueue.cshtml"
  
    // Local alias for Model, used by every count test and by the item loop.
    var queue = Model;

#line default
#line hidden
#nullable disable
            // aria-controls ties the trigger to notiffPanel, and aria-expanded starts at false to
            // match the panel's hidden state.
            WriteLiteral("\r\n\r\n<li id=\"notiffToolbar\" class=\"ox-topbar-dropdown\">\r\n    <button type=\"button\"\r\n            class=\"ox-topbar-btn d-none d-md-inline-flex\"\r\n            aria-expanded=\"false\"\r\n            aria-controls=\"notiffPanel\"");
            // Builds the aria-label as the localized label, a space and the count in parentheses,
            // e.g. three entries give "Notifications (3)". announceNotiffCount in the script
            // rewrites it in the same format after each refresh.
            BeginWriteAttribute("aria-label", "\r\n            aria-label=\"", 450, "\"", 526, 4);
#nullable restore
#line 8 "D:\pelbefen\web\Pelbefen.Web.Console\Views\Shared\LayoutParts\_NotificationQueue.cshtml"
WriteAttributeValue("", 476, Localizer["Notifications"].Value, 476, 35, false);

#line default
#line hidden
#nullable disable
            WriteAttributeValue(" ", 511, "(", 512, 2, true);
#nullable restore
#line 8 "D:\pelbefen\web\Pelbefen.Web.Console\Views\Shared\LayoutParts\_NotificationQueue.cshtml"
WriteAttributeValue("", 513, queue.Count, 513, 12, false);

#line default
#line hidden
#nullable disable
            WriteAttributeValue("", 525, ")", 525, 1, true);
            EndWriteAttribute();
            WriteLiteral("\r\n            id=\"notiffTrigger\">\r\n\r\n        <i id=\"notiffBell\"");
            BeginWriteAttribute("class", " class=\"", 590, "\"", 650, 1);
#nullable restore
#line 10 "D:\pelbefen\web\Pelbefen.Web.Console\Views\Shared\LayoutParts\_NotificationQueue.cshtml"
// The bell gets fa-bells when there is at least one entry and fa-bell otherwise. A null list also
// gives fa-bell, because a lifted comparison of null with 0 is false. The refresh script swaps
// between the same two classes.
WriteAttributeValue("", 598, queue?.Count > 0 ? "fas fa-bells" : "fas fa-bell", 598, 52, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(" aria-hidden=\"true\"></i>\r\n\r\n        <span name=\"notiffCount\" aria-hidden=\"true\">");
#nullable restore
#line 12 "D:\pelbefen\web\Pelbefen.Web.Console\Views\Shared\LayoutParts\_NotificationQueue.cshtml"
                                               // Initial badge text. The script later turns this
                                               // span into a Kendo badge and overwrites its text
                                               // with the fetched count.
                                               Write(queue.Count.ToString());

#line default
#line hidden
#nullable disable
            WriteLiteral("</span>\r\n    </button>\r\n    ");
#nullable restore
#line 14 "D:\pelbefen\web\Pelbefen.Web.Console\Views\Shared\LayoutParts\_NotificationQueue.cshtml"
// Attaches the tooltip by the id string notiffTrigger, so this literal must stay equal to the
// button id written above.
Write(Html.TargetedTooltip("notiffTrigger", Localizer["Notifications"].Value, TooltipExtensions.TooltipOption.Create().AutoWidth().Delayed()));

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n\r\n");
            // The panel starts with the hidden attribute. Script not shown here is expected to
            // toggle it together with aria-expanded.
            WriteLiteral("    <div id=\"notiffPanel\" class=\"ox-topbar-panel\" hidden>\r\n    <p id=\"notiffEmpty\" class=\"ox-topbar-panel-empty m-0\"");
            BeginWriteAttribute("hidden", " hidden=\"", 1146, "\"", 1174, 1);
#nullable restore
#line 23 "D:\pelbefen\web\Pelbefen.Web.Console\Views\Shared\LayoutParts\_NotificationQueue.cshtml"
// When a Razor attribute value is a bool, true writes the attribute and false drops it entirely.
// The empty message is therefore hidden exactly when entries exist.
WriteAttributeValue("", 1155, queue?.Count > 0, 1155, 19, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(">");
#nullable restore
#line 23 "D:\pelbefen\web\Pelbefen.Web.Console\Views\Shared\LayoutParts\_NotificationQueue.cshtml"
                                         Write(Localizer["NoNotifications"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</p>\r\n    <ul name=\"notiffItems\" class=\"ox-topbar-panel-list\"");
            BeginWriteAttribute("aria-label", " aria-label=\"", 1272, "\"", 1318, 1);
#nullable restore
#line 24 "D:\pelbefen\web\Pelbefen.Web.Console\Views\Shared\LayoutParts\_NotificationQueue.cshtml"
WriteAttributeValue("", 1285, Localizer["Notifications"].Value, 1285, 33, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(" style=\"overflow-y:auto; max-height:600px;\"");
            BeginWriteAttribute("hidden", " hidden=\"", 1362, "\"", 1393, 1);
#nullable restore
#line 24 "D:\pelbefen\web\Pelbefen.Web.Console\Views\Shared\LayoutParts\_NotificationQueue.cshtml"
// The negation of the empty message's test. Exactly one of the empty message and the list is
// visible, and the refresh script keeps the same pairing with data.length.
WriteAttributeValue("", 1371, !(queue?.Count > 0), 1371, 22, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(">\r\n");
#nullable restore
#line 25 "D:\pelbefen\web\Pelbefen.Web.Console\Views\Shared\LayoutParts\_NotificationQueue.cshtml"
         // Items appear in the model's order. The refresh script prepends instead, so after the
         // first poll the order of the returned array is reversed on screen.
         foreach (var c in queue)
        {

#line default
#line hidden
#nullable disable
            WriteLiteral("            <li");
            BeginWriteAttribute("id", " id=\"", 1461, "\"", 1481, 2);
            WriteAttributeValue("", 1466, "notiff_", 1466, 7, true);
#nullable restore
#line 27 "D:\pelbefen\web\Pelbefen.Web.Console\Views\Shared\LayoutParts\_NotificationQueue.cshtml"
// Item id is notiff_ followed by the entry Id, e.g. Id 42 gives notiff_42; the script template
// builds the same form.
WriteAttributeValue("", 1473, c.Id, 1473, 8, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            // The name pelbefenNotiffItem is how refreshNotificationQueue finds and removes every
            // item before rebuilding, so server and template items must share it.
            WriteLiteral(" name=\"pelbefenNotiffItem\">\r\n                <div class=\"row p-0 mx-0 py-2 border-bottom\" style=\"width:400px;\">\r\n                    <div class=\"col\">\r\n                        <b style=\"word-wrap: break-word;\">[");
#nullable restore
#line 30 "D:\pelbefen\web\Pelbefen.Web.Console\Views\Shared\LayoutParts\_NotificationQueue.cshtml"
                                                    // Short time of the last status change inside square
                                                    // brackets; a null date writes nothing and leaves
                                                    // empty brackets.
                                                    Write(c.LastStatusChangeDate?.ToShortTimeString());

#line default
#line hidden
#nullable disable
            WriteLiteral("] ");
#nullable restore
#line 30 "D:\pelbefen\web\Pelbefen.Web.Console\Views\Shared\LayoutParts\_NotificationQueue.cshtml"
                                                                                                    Write(c.Title);

#line default
#line hidden
#nullable disable
            WriteLiteral("</b>\r\n                        <br />\r\n                        ");
#nullable restore
#line 32 "D:\pelbefen\web\Pelbefen.Web.Console\Views\Shared\LayoutParts\_NotificationQueue.cshtml"
                   // The message is emitted as markup rather than as encoded text; a null message
                   // becomes an empty string and renders nothing.
                   Write(Html.Raw(c.Message ?? ""));

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n                    </div>\r\n                    <div class=\"col-auto\">\r\n                        ");
            // Opens the per-entry kendo-button. The lambda is its child content, a single icon,
            // and the string argument is a fixed key for this tag helper occurrence that the scope
            // manager uses.
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("kendo-button", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "1db4f3dfc51870226426151ea45d17b5b4c6c96d5aade47e35608c0a9300520913318", async() => {
                WriteLiteral("\r\n                            <i");
                BeginWriteAttribute("class", " class=\"", 2273, "\"", 2309, 2);
                WriteAttributeValue("", 2281, "fas", 2281, 3, true);
#nullable restore
#line 35 "D:\pelbefen\web\Pelbefen.Web.Console\Views\Shared\LayoutParts\_NotificationQueue.cshtml"
// The icon class is "fas", a space, and the shared Cancel icon constant.
WriteAttributeValue(" ", 2284, Pelbefen.Shared.PelbefenIcon.Common.Cancel, 2285, 24, false);

#line default
#line hidden
#nullable disable
                EndWriteAttribute();
                WriteLiteral(" aria-hidden=\"true\"></i>\r\n                        ");
            }
            );
            // A new helper is created for every loop item, and then the static and per-item
            // attributes are added in the order they should appear.
            __Kendo_Mvc_TagHelpers_ButtonTagHelper = CreateTagHelper<global::Kendo.Mvc.TagHelpers.ButtonTagHelper>();
            __tagHelperExecutionContext.Add(__Kendo_Mvc_TagHelpers_ButtonTagHelper);
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_0);
            BeginAddHtmlAttributeValues(__tagHelperExecutionContext, "onclick", 3, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            // These three pieces join into onclick="removeNotiff('<Id>')", e.g.
            // removeNotiff('42'), which sends that Id to the remove endpoint.
            AddHtmlAttributeValue("", 1979, "removeNotiff('", 1979, 14, true);
#nullable restore
#line 34 "D:\pelbefen\web\Pelbefen.Web.Console\Views\Shared\LayoutParts\_NotificationQueue.cshtml"
AddHtmlAttributeValue("", 1993, c.Id, 1993, 8, false);

#line default
#line hidden
#nullable disable
            AddHtmlAttributeValue("", 2001, "')", 2001, 2, true);
            EndAddHtmlAttributeValues(__tagHelperExecutionContext);
            BeginAddHtmlAttributeValues(__tagHelperExecutionContext, "aria-label", 3, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
#nullable restore
#line 34 "D:\pelbefen\web\Pelbefen.Web.Console\Views\Shared\LayoutParts\_NotificationQueue.cshtml"
// The aria-label joins the localized remove label, a colon, a space and the title, e.g. "Remove
// notification: Backup finished". This matches the template label the script builds.
AddHtmlAttributeValue("", 2017, Localizer["Remove notification"].Value, 2017, 41, false);

#line default
#line hidden
#nullable disable
            AddHtmlAttributeValue("", 2058, ":", 2058, 1, true);
#nullable restore
#line 34 "D:\pelbefen\web\Pelbefen.Web.Console\Views\Shared\LayoutParts\_NotificationQueue.cshtml"
AddHtmlAttributeValue(" ", 2059, c.Title, 2060, 11, false);

#line default
#line hidden
#nullable disable
            EndAddHtmlAttributeValues(__tagHelperExecutionContext);
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_1);
            BeginWriteTagHelperAttribute();
            // Each render gives the button a fresh name: the prefix followed by a GUID in "N"
            // format (32 hex digits, no hyphens). Every remove button in the loop therefore gets a
            // distinct Kendo name.
            WriteLiteral("actionNotificationQueue36_" + global::System.Guid.NewGuid().ToString("N"));
            __tagHelperStringValueBuffer = EndWriteTagHelperAttribute();
            __Kendo_Mvc_TagHelpers_ButtonTagHelper.Name = __tagHelperStringValueBuffer;
            __tagHelperExecutionContext.AddTagHelperAttribute("name", __Kendo_Mvc_TagHelpers_ButtonTagHelper.Name, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            // Outline fill, small size and base theme colour set the per-item button's look; the
            // template's k-button-sm classes mirror the small size.
            __Kendo_Mvc_TagHelpers_ButtonTagHelper.FillMode = global::Kendo.Mvc.UI.ButtonFillMode.Outline;
            __tagHelperExecutionContext.AddTagHelperAttribute("fill-mode", __Kendo_Mvc_TagHelpers_ButtonTagHelper.FillMode, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            __Kendo_Mvc_TagHelpers_ButtonTagHelper.Size = global::Kendo.Mvc.UI.ComponentSize.Small;
            __tagHelperExecutionContext.AddTagHelperAttribute("size", __Kendo_Mvc_TagHelpers_ButtonTagHelper.Size, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            __Kendo_Mvc_TagHelpers_ButtonTagHelper.ThemeColor = global::Kendo.Mvc.UI.ThemeColor.Base;
            __tagHelperExecutionContext.AddTagHelperAttribute("theme-color", __Kendo_Mvc_TagHelpers_ButtonTagHelper.ThemeColor, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            // Runs the helper, renders the captured child content only if the helper did not set
            // content itself, writes the output, and then End pops the scope. Skipping End would
            // leave the next button nested in this one's context.
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n                    </div>\r\n                </div>\r\n            </li>\r\n");
#nullable restore
#line 42 "D:\pelbefen\web\Pelbefen.Web.Console\Views\Shared\LayoutParts\_NotificationQueue.cshtml"
        }

#line default
#line hidden
#nullable disable
            WriteLiteral("    </ul>\r\n    <div id=\"notiffRemoveAll\"");
            BeginWriteAttribute("hidden", " hidden=\"", 2499, "\"", 2530, 1);
#nullable restore
#line 44 "D:\pelbefen\web\Pelbefen.Web.Console\Views\Shared\LayoutParts\_NotificationQueue.cshtml"
// Remove-all uses the same negated test as the list, so it is only visible when at least one entry
// exists.
WriteAttributeValue("", 2508, !(queue?.Count > 0), 2508, 22, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(">\r\n            ");
            // Opens the remove-all kendo-button, whose child content is just the localized "Remove
            // all" text.
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("kendo-button", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "1db4f3dfc51870226426151ea45d17b5b4c6c96d5aade47e35608c0a9300520919553", async() => {
#nullable restore
#line 45 "D:\pelbefen\web\Pelbefen.Web.Console\Views\Shared\LayoutParts\_NotificationQueue.cshtml"
Write(Localizer["Remove all"].Value);

#line default
#line hidden
#nullable disable
            }
            );
            __Kendo_Mvc_TagHelpers_ButtonTagHelper = CreateTagHelper<global::Kendo.Mvc.TagHelpers.ButtonTagHelper>();
            __tagHelperExecutionContext.Add(__Kendo_Mvc_TagHelpers_ButtonTagHelper);
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_0);
            BeginWriteTagHelperAttribute();
            // The icon class is "far", a space and the shared DeleteList constant, built in the
            // attribute buffer and then assigned to IconClass.
            WriteLiteral("far ");
#nullable restore
#line 45 "D:\pelbefen\web\Pelbefen.Web.Console\Views\Shared\LayoutParts\_NotificationQueue.cshtml"
WriteLiteral(Pelbefen.Shared.PelbefenIcon.Common.DeleteList);

#line default
#line hidden
#nullable disable
            __tagHelperStringValueBuffer = EndWriteTagHelperAttribute();
            __Kendo_Mvc_TagHelpers_ButtonTagHelper.IconClass = __tagHelperStringValueBuffer;
            __tagHelperExecutionContext.AddTagHelperAttribute("icon-class", __Kendo_Mvc_TagHelpers_ButtonTagHelper.IconClass, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_2);
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_3);
            BeginWriteTagHelperAttribute();
            // Same unique naming scheme as the per-item buttons, with its own prefix.
            WriteLiteral("actionNotificationQueue47_" + global::System.Guid.NewGuid().ToString("N"));
            __tagHelperStringValueBuffer = EndWriteTagHelperAttribute();
            __Kendo_Mvc_TagHelpers_ButtonTagHelper.Name = __tagHelperStringValueBuffer;
            __tagHelperExecutionContext.AddTagHelperAttribute("name", __Kendo_Mvc_TagHelpers_ButtonTagHelper.Name, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            // Solid fill and medium size make remove-all stand apart from the small outline
            // per-item buttons.
            __Kendo_Mvc_TagHelpers_ButtonTagHelper.FillMode = global::Kendo.Mvc.UI.ButtonFillMode.Solid;
            __tagHelperExecutionContext.AddTagHelperAttribute("fill-mode", __Kendo_Mvc_TagHelpers_ButtonTagHelper.FillMode, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            __Kendo_Mvc_TagHelpers_ButtonTagHelper.Size = global::Kendo.Mvc.UI.ComponentSize.Medium;
            __tagHelperExecutionContext.AddTagHelperAttribute("size", __Kendo_Mvc_TagHelpers_ButtonTagHelper.Size, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            __Kendo_Mvc_TagHelpers_ButtonTagHelper.ThemeColor = global::Kendo.Mvc.UI.ThemeColor.Base;
            __tagHelperExecutionContext.AddTagHelperAttribute("theme-color", __Kendo_Mvc_TagHelpers_ButtonTagHelper.ThemeColor, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            // On document ready the script only starts the interval timer; it does not fetch at
            // once, so the server-rendered list stands until the first poll 60 seconds later. The
            // count span becomes a small rounded Kendo badge.
            WriteLiteral(@"
    </div>
    </div>

    <span id=""notiffLiveRegion"" class=""visually-hidden"" aria-live=""polite"" role=""status""></span>

    <script>
            $(function () {
                autoRefresh();// refreshNotificationQueue();

                $('[name=notiffCount]').kendoBadge({
                    //themeColor: 'info',
                    shape: 'rounded',
                    size: 'small'
                });
            });

            var notiffLabelBase = '");
#nullable restore
#line 85 "D:\pelbefen\web\Pelbefen.Web.Console\Views\Shared\LayoutParts\_NotificationQueue.cshtml"
                             // The localized label seeds notiffLabelBase, so the script's
                             // announcements match the server-rendered aria-label format.
                             Write(Localizer["Notifications"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("';\r\n            var notiffRemoveLabel = '");
#nullable restore
#line 86 "D:\pelbefen\web\Pelbefen.Web.Console\Views\Shared\LayoutParts\_NotificationQueue.cshtml"
                                // Prefix for the aria-label of each remove button that the refresh
                                // template builds.
                                Write(Localizer["Remove notification"].Value);

#line default
#line hidden
#nullable disable
            // announceNotiffCount updates both the trigger's aria-label and the polite live
            // region, so screen readers hear count changes without moving focus. removeNotiff
            // sends the id as the notidicationId parameter, and both remove functions refresh only
            // when the endpoint answers true. Any other answer or a failed request leaves the list
            // untouched.
            WriteLiteral(@"';

            function announceNotiffCount(count) {
                var label = notiffLabelBase + ' (' + count + ')';
                $('#notiffTrigger').attr('aria-label', label);
                $('#notiffLiveRegion').text(label);
            }

            function removeNotiff(id) {
                $.ajax('/NotificationQueue/Remove', {
                    data: {
                        notidicationId: id
                    }
                }).done(function (result) {
                    if (result == true) {
                        refreshNotificationQueue().done(restoreNotiffFocus);
                    }
                });
            }

            function removeAllNotiff() {

                $.ajax('/NotificationQueue/DeleteAllWwwForCaller', {
                }).done(function (result) {
                    if (result == true) {
                        refreshNotificationQueue().done(restoreNotiffFocus);
                    }
                });

            }

    ");
            // refreshNotificationQueue returns the ajax promise so callers can chain
            // restoreNotiffFocus after the DOM rebuild. On success it sets the badge, announcement
            // and bell class from data.length, removes every existing item, and sets hidden on the
            // list, remove-all and empty message. It then prepends one template item per entry, so
            // data [A, B, C] shows as C, B, A. Titles pass through kendo.htmlEncode, and dates are
            // formatted with Kendo's "t" short time pattern.
            WriteLiteral(@"        // The focused remove button is gone after refresh; move focus to the panel trigger.
            function restoreNotiffFocus() {
                var active = document.activeElement;
                if (!active || active === document.body || !$(active).is(':visible')) {
                    $('#notiffTrigger').trigger('focus');
                }
            }

            function refreshNotificationQueue() {
                return $.ajax('/NotificationQueue/NotifficationQueue', {
                }).done(function (data) {
                    console.log('Refreshed notiffication query');
                    $('[name=notiffCount]').text(data.length);
                    announceNotiffCount(data.length);
                    if (data.length > 0) {
                        $('#notiffBell').removeClass('fas fa-bell');
                        $('#notiffBell').addClass('fas fa-bells');
                    } else {
                        $('#notiffBell').removeClass('fas fa-bells');
                        $('#notiffBell').addClass('fas fa-bell');
                    }

                    $('[name=pelbefenNotiffItem]').remove();
                    $('[name=notiffItems], #notiffRemoveAll').prop('hidden', data.length === 0);
                    $('#notiffEmpty').prop('hidden', data.length > 0);
                    console.log(data);
                    for (var i = 0; i < data.length; i++) {
                        var itemHtml = `<li id=""notiff_${data[i].Id}"" name=""pelbefenNotiffItem"">
                                                    <div class=""row p-0 mx-0 my-2 k-content border-bottom"" style=""width:400px;"">
                                                        <div class=""col"">
                                                            <b style=""word-wrap: break-word;""> [${kendo.toString(new Date(data[i].LastStatusChangeDate), ""t"")}] ${kendo.htmlEncode(data[i].Title)}</b>
                                                            <br />
                                                            ${");
            // Rebuilt items use a plain button with Kendo button classes instead of the
            // kendo-button helper, and they call the same removeNotiff. autoRefresh polls every 1
            // * 60 * 1000 = 60000 ms for as long as the page stays open.
            WriteLiteral(@"data[i].Message}
                                                        </div>
                                                        <div class=""col-auto"">
                                                            <button type=""button""  onclick=""removeNotiff('${data[i].Id}')"" aria-label=""${notiffRemoveLabel}: ${kendo.htmlEncode(data[i].Title)}"" class=""k-button k-button-sm k-rounded-md icon-btn"">
                                                                <i class=""fas fa-times"" aria-hidden=""true""></i>
                                                            </button>
                                                        </div>
                                                    </div>
                                                </li>`;

                        $('[name=notiffItems]').prepend(itemHtml);
                    }
                });
            }


            function autoRefresh() {
                setInterval(refreshNotificationQueue, 1 * 60 * 1000)
            }
    </script>
");
            // visually-hidden shrinks the live region to a clipped 1px box. It stays in the
            // accessibility tree, so announcements are read aloud, but takes no visible space. The
            // closing li ends the element opened at the top of the page.
            WriteLiteral(@"
    <style>
            .visually-hidden {
                position: absolute;
                width: 1px;
                height: 1px;
                padding: 0;
                margin: -1px;
                overflow: hidden;
                clip: rect(0, 0, 0, 0);
                white-space: nowrap;
                border: 0;
            }
    </style>
</li>
");
        }
        #pragma warning restore 1998
        /// <summary>
        /// Injected when the page is activated. Localizer supplies every label in the markup and
        /// script, and each lookup key falls back to the key text itself when no translation
        /// exists.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Localization.IViewLocalizer Localizer { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Pelbefen.Web.ApiClient.ApiContext apiContext { get; private set; } = default!;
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
        /// <summary>
        /// Typed to the same list model as the page; it provides Raw for messages and the
        /// TargetedTooltip extension used on the trigger.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<List<Pelbefen.Web.DTO.Core.NotificationQueue.NotificationQueueDto>> Html { get; private set; } = default!;
        /// <summary>
        /// One runner per page instance, used to execute each kendo-button helper before its output
        /// is written.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
    }
}
#pragma warning restore 1591
