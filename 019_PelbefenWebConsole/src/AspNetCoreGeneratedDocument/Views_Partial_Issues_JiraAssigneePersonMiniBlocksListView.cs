/*
 * Renders a compact list of people assigned to an item, one row per entry in the model's Assignee
 * collection. Each row shows an avatar from the PersonAvatar view component, a hover link to the
 * person's details page, an optional job title, and a tooltip that loads that person's contacts on
 * demand. A per-row identifier built from the person id and a fresh GUID ties the hover link to
 * its tooltip. The nested tag helper class turns the avatar element's attributes into the argument
 * dictionary that the view component receives.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Localization;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using Microsoft.AspNetCore.Razor.Runtime.TagHelpers;
    using Pelbefen.Shared;
    using Pelbefen.Web.Console;
    using Pelbefen.Web.Console.Extensions.HtmlExtensions;
    using Pelbefen.Web.Console.Helpers;
    using Pelbefen.Web.Console.Models.Core;
    using Pelbefen.Web.Console.Models.Core.Person;
    using Pelbefen.Web.Console.Views.Shared;
    using Pelbefen.Web.Console.Views.Shared.Components.PersonAvatar;
    using Pelbefen.Web.Console.Services.Navigation;
    using Pelbefen.Web.DTO;
    using Kendo.Mvc.UI;
    using Kendo.Mvc.UI.Fluent;
    using Microsoft.AspNetCore.Mvc.ModelBinding;
    using Microsoft.Extensions.WebEncoders;
    using Microsoft.Extensions.Localization;
    using Microsoft.AspNetCore.Mvc.TagHelpers;
    using Microsoft.AspNetCore.Html;
    #line default
    /// <summary>
    /// Each attribute pairs a hash algorithm name with the path of a source view this page depends
    /// on, here the view imports file and the view itself.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"db91dd00e5d24ce96e9e59023fc534032f8b40a089f1a76530c5780f49b5e553", @"/Views/_ViewImports.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"79e76d2758441cb23a6e632d9130e9a3fd613f8abe110e74ec21f295f9b0333d", @"/Views/Partial/Issues/JiraAssigneePersonMiniBlocksListView.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Partial/Issues/JiraAssigneePersonMiniBlocksListView.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Views_Partial_Issues_JiraAssigneePersonMiniBlocksListView : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<Pelbefen.Web.Console.Models.Core.Person.AssigneePersonWithAbsentPersonBlockVM>
    {
        /// <summary>
        /// Holds the context of the avatar element being processed; Begin replaces it for each row
        /// and End restores the outer value.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        /// <summary>
        /// Receives each attribute string captured between BeginWriteTagHelperAttribute and
        /// EndWriteTagHelperAttribute before it is copied onto the tag helper.
        /// </summary>
        private string __tagHelperStringValueBuffer;
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __backed__tagHelperScopeManager = null;
        /// <summary>
        /// Created lazily and bound to the page's writing-scope methods, so a render with no
        /// assignees never allocates it.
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
        /// Reassigned on every loop pass, so each row's avatar gets its own tag helper instance and
        /// no attribute values carry over between rows.
        /// </summary>
        private __Generated__PersonAvatarViewComponentTagHelper __PersonAvatarViewComponentTagHelper;
        #pragma warning disable 1998
        /// <summary>
        /// Writes a style block for job titles and two wrapper divs, then one flex row per
        /// assignee, then closes the wrappers; the order of writes is the order of the HTML.
        /// </summary>
        public override async Task ExecuteAsync()
        {
            WriteLiteral("\r\n");
            WriteLiteral(@"<style>
    .assignee-row .job-title {
        /* text-decoration: none !important; */
        font-size: smaller !important;
    }
</style>

<div class=""row p-0 pt-1"">
    <div class=""col pr-0"">
");
            // A null model or an empty Assignee sequence skips the loop, leaving only the empty
            // wrapper divs.
            if (Model != null && Model.Assignee.Any())
            {
                foreach (var item in Model.Assignee)
                {
                    // Unique ID for tooltip targeting
                    string mainPersonTargetId = $"person_{item.Person.Id}_{Guid.NewGuid().ToString("N")}";

                    WriteLiteral("                <div class=\"assignee-row\" style=\"display: flex; align-items: center; gap: 10px;\">\r\n                    ");
                    // Opens a scope for the avatar element with empty child content; the long
                    // string is a unique key for this element and is used as given.
                    __tagHelperExecutionContext = __tagHelperScopeManager.Begin("vc:person-avatar", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "79e76d2758441cb23a6e632d9130e9a3fd613f8abe110e74ec21f295f9b0333d6896", async() => {
                    }
                    );
                    // Instances come from the page's tag helper factory, which supplies the
                    // IViewComponentHelper the constructor needs.
                    __PersonAvatarViewComponentTagHelper = CreateTagHelper<__Generated__PersonAvatarViewComponentTagHelper>();
                    __tagHelperExecutionContext.Add(__PersonAvatarViewComponentTagHelper);
                    // Both setting the property and registering the attribute are needed:
                    // ProcessInvokeAsyncArgs passes a value to the component only when its
                    // attribute name is present in the context.
                    __PersonAvatarViewComponentTagHelper.photoFileResourceId = item.Person.PhotoFileResourceId;
                    __tagHelperExecutionContext.AddTagHelperAttribute("photo-file-resource-id", __PersonAvatarViewComponentTagHelper.photoFileResourceId, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
                    // The full name is written into a capture scope and read back as a string, so
                    // the tag helper receives plain text rather than page output.
                    BeginWriteTagHelperAttribute();
                    WriteLiteral(item.Person.FullName);
                    __tagHelperStringValueBuffer = EndWriteTagHelperAttribute();
                    __PersonAvatarViewComponentTagHelper.fullName = __tagHelperStringValueBuffer;
                    __tagHelperExecutionContext.AddTagHelperAttribute("full-name", __PersonAvatarViewComponentTagHelper.fullName, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
                    BeginWriteTagHelperAttribute();
                    WriteLiteral(item.Person.FirstName);
                    __tagHelperStringValueBuffer = EndWriteTagHelperAttribute();
                    __PersonAvatarViewComponentTagHelper.firstName = __tagHelperStringValueBuffer;
                    __tagHelperExecutionContext.AddTagHelperAttribute("first-name", __PersonAvatarViewComponentTagHelper.firstName, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
                    BeginWriteTagHelperAttribute();
                    WriteLiteral(item.Person.LastName);
                    __tagHelperStringValueBuffer = EndWriteTagHelperAttribute();
                    __PersonAvatarViewComponentTagHelper.lastName = __tagHelperStringValueBuffer;
                    __tagHelperExecutionContext.AddTagHelperAttribute("last-name", __PersonAvatarViewComponentTagHelper.lastName, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
                    // Size is always Small in this list; decorative is never registered, so the
                    // component never receives it.
                    __PersonAvatarViewComponentTagHelper.size =PersonAvatarSize.Small;
                    __tagHelperExecutionContext.AddTagHelperAttribute("size", __PersonAvatarViewComponentTagHelper.size, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
                    // Runs ProcessAsync on the registered tag helper; if nothing replaced the
                    // content, SetOutputContentAsync fills it from the empty child content.
                    await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
                    if (!__tagHelperExecutionContext.Output.IsContentModified)
                    {
                        await __tagHelperExecutionContext.SetOutputContentAsync();
                    }
                    Write(__tagHelperExecutionContext.Output);
                    // Ending the scope restores the previous execution context so the next row
                    // starts from a clean state.
                    __tagHelperExecutionContext = __tagHelperScopeManager.End();
                    WriteLiteral("\r\n\r\n                    <div class=\"full-name text-left\" style=\"flex-grow: 1;\">\r\n                        <div>\r\n");
                    WriteLiteral("                            ");
#nullable restore
#line 31 "/Views/Partial/Issues/JiraAssigneePersonMiniBlocksListView.cshtml"
                         // The link points to the person details page by id, receives the result
                         // of the permission check on the current user, and carries
                         // mainPersonTargetId so the tooltip written below can attach to this same
                         // element.
                         Write(Html.HoverLink(url: $"/Persons/Details?id={item.Person.Id}", value: item.Person.FullName, User.HasPermission(PermissionCode.AccessToPreviewIssueAssigneePersonsList), mainPersonTargetId));

#line default
#line hidden
#nullable disable
                    WriteLiteral("\r\n\r\n");
#nullable restore
#line 34 "/Views/Partial/Issues/JiraAssigneePersonMiniBlocksListView.cshtml"
                         // The job title line appears only when the model enables it and the title
                         // has text; for example, a JobTitle of "" skips the br, span and icon.
                         if (Model.ShowJobTitle && !String.IsNullOrEmpty(item.Person.JobTitle))
                        {

#line default
#line hidden
#nullable disable
                    WriteLiteral("                                <br>\r\n                                <span class=\"job-title text-muted\">\r\n                                    <i");
                    // Builds the icon's class attribute from the fixed "far" prefix and the
                    // job-title icon constant, joined by a leading space on the second value.
                    BeginWriteAttribute("class", " class=\"", 2068, "\"", 2114, 2);
                    WriteAttributeValue("", 2076, "far", 2076, 3, true);
                    WriteAttributeValue(" ", 2079, Pelbefen.Shared.PelbefenIcon.UserManagement.JobTitle, 2080, 34, false);
                    EndWriteAttribute();
                    WriteLiteral("></i>\r\n                                    ");
#nullable restore
#line 38 "/Views/Partial/Issues/JiraAssigneePersonMiniBlocksListView.cshtml"
                               Write(item.Person.JobTitle);

#line default
#line hidden
#nullable disable
                    WriteLiteral("\r\n                                </span>\r\n");
#nullable restore
#line 40 "/Views/Partial/Issues/JiraAssigneePersonMiniBlocksListView.cshtml"
                        }

#line default
#line hidden
#nullable disable
                    WriteLiteral("                        </div>\r\n\r\n                        ");
#nullable restore
#line 43 "/Views/Partial/Issues/JiraAssigneePersonMiniBlocksListView.cshtml"
                   // Emits a tooltip bound to the same mainPersonTargetId as the hover link, whose
                   // content comes from the PersonContactsTooltip action of the PersonContacts
                   // controller with this row's PersonId; the fresh GUID keeps targets distinct
                   // even if one person appears twice.
                   Write(Html.TargetedLoadContentFromTooltip<AssigneePersonWithAbsentPersonBlockVM>(
                        targetId: mainPersonTargetId,
                        actionName: "PersonContactsTooltip",
                        controllerName: "PersonContacts",
                        routeValues: new 
                        {
                            PersonId = item.Person.Id
                        }
                    ));

#line default
#line hidden
#nullable disable
                    WriteLiteral("\r\n                    </div>\r\n                </div>\r\n");
#nullable restore
#line 52 "/Views/Partial/Issues/JiraAssigneePersonMiniBlocksListView.cshtml"
                }
            }

#line default
#line hidden
#nullable disable
            // The closing tags are written on every path, including when the loop was skipped.
            WriteLiteral("    </div>\r\n</div>");
        }
        #pragma warning restore 1998
        /// <summary>
        /// The properties below are filled in by the page activator before ExecuteAsync runs; Html
        /// and User-based checks above rely on that.
        /// </summary>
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
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<Pelbefen.Web.Console.Models.Core.Person.AssigneePersonWithAbsentPersonBlockVM> Html { get; private set; }
        /// <summary>
        /// Executes the registered tag helpers' ProcessAsync for an execution context; one runner
        /// serves every row.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();

        /// <summary>
        /// Replaces each vc:person-avatar element with the HTML rendered by the PersonAvatar view
        /// component.
        /// </summary>
        [global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlTargetElementAttribute("vc:person-avatar")]
        public class __Generated__PersonAvatarViewComponentTagHelper : global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelper
        {
            [global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeNotBoundAttribute()]
            [global::Microsoft.AspNetCore.Mvc.ViewFeatures.ViewContextAttribute]
            public Microsoft.AspNetCore.Mvc.Rendering.ViewContext ViewContext { get; set; }
            private readonly global::Microsoft.AspNetCore.Mvc.IViewComponentHelper __helper;
            /// <summary>
            /// The view component helper is kept for ProcessAsync, which invokes the component
            /// through it.
            /// </summary>
            public __Generated__PersonAvatarViewComponentTagHelper(global::Microsoft.AspNetCore.Mvc.IViewComponentHelper helper)
            {
                __helper = helper;
            }
            /// <summary>
            /// Each property below mirrors one kebab-case attribute and is forwarded under its
            /// camel-case name.
            /// </summary>
            public global::System.Nullable<global::System.Guid> photoFileResourceId { get; set; }
            public string fullName { get; set; }
            public string firstName { get; set; }
            public string lastName { get; set; }
            public global::Pelbefen.Web.Console.Views.Shared.Components.PersonAvatar.PersonAvatarSize size { get; set; }
            public bool decorative { get; set; }
            /// <summary>
            /// Gives the helper the current ViewContext when it supports that, invokes PersonAvatar
            /// with the collected arguments, and sets TagName to null so only the component's HTML
            /// is emitted without a wrapping element.
            /// </summary>
            public async override global::System.Threading.Tasks.Task ProcessAsync(global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperContext __context, global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperOutput __output)
            {
                (__helper as global::Microsoft.AspNetCore.Mvc.ViewFeatures.IViewContextAware)?.Contextualize(ViewContext);
                global::Microsoft.AspNetCore.Html.IHtmlContent __tagHelperContent = await __helper.InvokeAsync("PersonAvatar", ProcessInvokeAsyncArgs(__context));
                global::Microsoft.AspNetCore.Html.IHtmlContent __result = __tagHelperContent;
                __output.TagName = null;
                __output.Content.SetHtmlContent(__result);
            }

            /// <summary>
            /// Only attributes actually written on the element become arguments, so an omitted one,
            /// such as decorative in this list, is absent from the dictionary rather than passed as
            /// false or null.
            /// </summary>
            private System.Collections.Generic.Dictionary<string, object> ProcessInvokeAsyncArgs(global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperContext __context)
            {
                System.Collections.Generic.Dictionary<string, object> __args = new System.Collections.Generic.Dictionary<string, object>();
                if (__context.AllAttributes.ContainsName("photo-file-resource-id"))
                {
                    __args["photoFileResourceId"] = photoFileResourceId;
                }

                if (__context.AllAttributes.ContainsName("full-name"))
                {
                    __args["fullName"] = fullName;
                }

                if (__context.AllAttributes.ContainsName("first-name"))
                {
                    __args["firstName"] = firstName;
                }

                if (__context.AllAttributes.ContainsName("last-name"))
                {
                    __args["lastName"] = lastName;
                }

                if (__context.AllAttributes.ContainsName("size"))
                {
                    __args["size"] = size;
                }

                if (__context.AllAttributes.ContainsName("decorative"))
                {
                    __args["decorative"] = decorative;
                }

                return __args;
            }
        }
    }
}
#pragma warning restore 1591
