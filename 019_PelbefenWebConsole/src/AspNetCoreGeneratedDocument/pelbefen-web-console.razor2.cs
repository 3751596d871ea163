/*
 * Renders the user area of the top bar. Anonymous users get a login link. Signed-in users get a
 * toggle button with an avatar and their name, a tooltip, and a hidden panel that lists their
 * organizations and account actions. The avatar comes from a view component, invoked through a
 * nested tag helper class that builds its arguments only from the attributes the markup sets.
 * Running the tag helper follows a fixed order of begin, create, add, run, write and end, using a
 * shared execution-context field and a scope manager that is created on first use. Claim checks on
 * the user decide which menu entries appear, and a style block is written after both branches.
 */
namespace AspNetCoreGeneratedDocument
{
    using System;
    using System.Linq;
    using Microsoft.AspNetCore.Mvc;
    using Pelbefen.Web.Console.Helpers;
    using static Pelbefen.Web.Console.Extensions.HtmlExtensions.TooltipExtensions;
    #pragma warning disable 1591
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"0ce445ef8275978310c48b9a10cd23160212dd1537b76639ceef6f77edb5cc12", @"/Views/Shared/LayoutParts/_Login.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"db91dd00e5d24ce96e9e59023fc534032f8b40a089f1a76530c5780f49b5e553", @"/Views/_ViewImports.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Shared/LayoutParts/_Login.cshtml")]
    [System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    #nullable restore
    internal sealed class Views_Shared_LayoutParts__Login : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    #nullable disable
    {
        /// <summary>
        /// Holds the context of the tag helper currently being rendered. Begin sets it and End
        /// returns the enclosing one, which here is null because only one tag helper runs.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        #pragma warning restore 0169
        /// <summary>
        /// A reusable buffer that carries an attribute string, rendered by
        /// EndWriteTagHelperAttribute, over to the property assignment that consumes it.
        /// </summary>
        private string __tagHelperStringValueBuffer;
        /// <summary>
        /// Stays null until a tag helper first runs, so the anonymous branch, which uses no tag
        /// helpers, never creates a scope manager.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __backed__tagHelperScopeManager = null;
        /// <summary>
        /// Created on first access and bound to this page's Start/EndTagHelperWritingScope. That
        /// binding lets tag helper content be captured into its own buffers instead of going
        /// straight to the page output.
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
        /// Runs ProcessAsync for every tag helper added to a given execution context.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        /// <summary>
        /// Filled anew on each render through CreateTagHelper, and then referenced while its
        /// attributes are set and while it runs.
        /// </summary>
        private __Generated__PersonAvatarViewComponentTagHelper __PersonAvatarViewComponentTagHelper;
        #pragma warning disable 1998
        public override async global::System.Threading.Tasks.Task ExecuteAsync()
        {
            WriteLiteral("\r\n\r\n");
#nullable restore
#line (6,156)-(18,1) 25 "/Views/Shared/LayoutParts/_Login.cshtml"
// Being signed in or not chooses between the login link and the full user menu. The style block at
// the end is written in both cases.
if (!this.Context.User.Identity.IsAuthenticated)
{


#line default
#line hidden
#nullable disable

            WriteLiteral("    <li><a class=\"ox-topbar-btn\"");
            // The final argument gives the number of value parts that follow before
            // EndWriteAttribute, which is one here.
            BeginWriteAttribute("href", " href=\"", 269, "\"", 308, 1);
#nullable restore
#line 9 "/Views/Shared/LayoutParts/_Login.cshtml"
WriteAttributeValue("", 276, Url.Action("Login","Accounts"), 276, 32, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral("><span class=\"k-icon k-font-icon k-i-user\" aria-hidden=\"true\"></span> ");
#nullable restore
#line 9 "/Views/Shared/LayoutParts/_Login.cshtml"
                                                                                                          // The localizer is keyed by the English text. If a
                                                                                                          // key has no translation, the key itself is
                                                                                                          // returned, and Write HTML-encodes the string.
                                                                                                          Write(Localizer["Login"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</a></li>\r\n");
#nullable restore
#line (10,7)-(98,1) 25 "/Views/Shared/LayoutParts/_Login.cshtml"
}
else
{
    // Falls back to "???" when the identity has no name. The same value feeds the button's
    // aria-label, the avatar's full-name, the visible name span and the list's aria-label.
    var userDisplayName = this.User.Identity.Name ?? "???";


#line default
#line hidden
#nullable disable

            WriteLiteral("    <li class=\"ox-topbar-dropdown\">\r\n        <button type=\"button\"\r\n                id=\"topMenuUserToggle\"\r\n                class=\"ox-topbar-btn\"\r\n                aria-expanded=\"false\"\r\n                aria-controls=\"topMenuUserPanel\"");
            // This attribute has three value parts: the localized "User menu", an en dash and the
            // display name. Each part after the first gets a leading space, which gives for
            // example "User menu – admin".
            BeginWriteAttribute("aria-label", "\r\n                aria-label=\"", 721, "\"", 801, 3);
#nullable restore
#line 19 "/Views/Shared/LayoutParts/_Login.cshtml"
WriteAttributeValue("", 751, Localizer["User menu"].Value, 751, 31, false);

#line default
#line hidden
#nullable disable
            WriteAttributeValue(" ", 782, "–", 783, 2, true);
            WriteAttributeValue(" ", 784, 
#nullable restore
#line 19 "/Views/Shared/LayoutParts/_Login.cshtml"
                                                                     userDisplayName

#line default
#line hidden
#nullable disable
            , 785, 16, false);
            EndWriteAttribute();
            WriteLiteral(">\r\n            ");
            // Begin opens a context for the vc:person-avatar element, and the id string identifies
            // this element instance. The empty async lambda is the element body, because the
            // element has no child content.
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("vc:person-avatar", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "0ce445ef8275978310c48b9a10cd23160212dd1537b76639ceef6f77edb5cc128114", async() => {
            }
            );
            // CreateTagHelper builds the nested class through activation, and activation supplies
            // its IViewComponentHelper constructor argument.
            __PersonAvatarViewComponentTagHelper = CreateTagHelper<__Generated__PersonAvatarViewComponentTagHelper>();
            __tagHelperExecutionContext.Add(__PersonAvatarViewComponentTagHelper);
#nullable restore
#line 20 "/Views/Shared/LayoutParts/_Login.cshtml"
// TryParse fails when the claim is missing or is not a GUID. In that case the avatar gets null
// instead of an exception being thrown.
__PersonAvatarViewComponentTagHelper.photoFileResourceId = Guid.TryParse(this.User.GetLogoFileResourceId(), out var photoId) ? photoId : null;

#line default
#line hidden
#nullable disable
            // Registering the attribute on the context is what makes ProcessInvokeAsyncArgs pass
            // photoFileResourceId. Setting the property alone would leave it out of the component
            // call.
            __tagHelperExecutionContext.AddTagHelperAttribute("photo-file-resource-id", __PersonAvatarViewComponentTagHelper.photoFileResourceId, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            // The display name is written into a temporary buffer and read back as a string, and
            // that string becomes the full-name attribute value.
            BeginWriteTagHelperAttribute();
            WriteLiteral(userDisplayName);
            __tagHelperStringValueBuffer = EndWriteTagHelperAttribute();
#nullable disable
            __PersonAvatarViewComponentTagHelper.fullName = __tagHelperStringValueBuffer;
            __tagHelperExecutionContext.AddTagHelperAttribute("full-name", __PersonAvatarViewComponentTagHelper.fullName, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
#nullable restore
#line 21 "/Views/Shared/LayoutParts/_Login.cshtml"
                                                                                            // The avatar is always requested in the Small size
                                                                                            // here.
                                                                                            __PersonAvatarViewComponentTagHelper.size = Pelbefen.Web.Console.Views.Shared.Components.PersonAvatar.PersonAvatarSize.Small;

#line default
#line hidden
#nullable disable
            // Registering size here is what makes the size argument reach the view component.
            __tagHelperExecutionContext.AddTagHelperAttribute("size", __PersonAvatarViewComponentTagHelper.size, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            // Runs the avatar helper, which invokes the view component and places its HTML in the
            // output content.
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            // The body is rendered only when no tag helper has set content. The avatar helper sets
            // content in ProcessAsync, so for it this step is skipped.
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            // ProcessAsync clears TagName, so only the component's HTML is written and no
            // vc:person-avatar wrapper element appears.
            Write(__tagHelperExecutionContext.Output);
            // Must be paired with the Begin above. It closes the avatar's context and returns the
            // enclosing one.
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n            <span class=\"d-none d-md-inline\">");
#nullable restore
#line 22 "/Views/Shared/LayoutParts/_Login.cshtml"
                                        // The name text uses the d-none d-md-inline classes, so it
                                        // is hidden on small screens while the avatar stays
                                        // visible.
                                        Write(userDisplayName);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"</span>
            <i class=""far fa-chevron-down ox-topbar-caret"" aria-hidden=""true""></i>
        </button>
        ");
#nullable restore
#line 24 "/Views/Shared/LayoutParts/_Login.cshtml"
   // Attaches the tooltip by element id, so topMenuUserToggle must match the button's id above.
   Write(Html.TargetedTooltip("topMenuUserToggle", Localizer["User menu"].Value, TooltipOption.Create().AutoWidth().Delayed()));

#line default
#line hidden
#nullable disable
            // The panel starts out with the hidden attribute. Its id matches the button's
            // aria-controls value.
            WriteLiteral(@"

        <div id=""topMenuUserPanel"" class=""ox-topbar-panel pb-0"" hidden>
");
#nullable restore
#line 27 "/Views/Shared/LayoutParts/_Login.cshtml"
            // The ?. and ?? false make a null result behave like an empty one, which skips the
            // whole organizations section. The foreach below only calls GetPersonOrganizations
            // again after this check has passed.
            if (User.GetPersonOrganizations()?.Any() ?? false)
            {

#line default
#line hidden
#nullable disable
            WriteLiteral("                <div class=\"ox-org-info\">\r\n                    <p id=\"topMenuUserOrgsHeading\" class=\"ox-org-info-heading mb-2\">\r\n                        <i");
            // Combines the fixed "far" class with the organization icon constant, separated by a
            // space.
            BeginWriteAttribute("class", " class=\"", 1841, "\"", 1891, 2);
            WriteAttributeValue("", 1849, "far", 1849, 3, true);
#nullable restore
#line 30 "/Views/Shared/LayoutParts/_Login.cshtml"
WriteAttributeValue(" ", 1852, Pelbefen.Shared.PelbefenIcon.UserManagement.Organization, 1853, 38, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(" aria-hidden=\"true\"></i>\r\n                        ");
#nullable restore
#line 31 "/Views/Shared/LayoutParts/_Login.cshtml"
                   Write(Localizer["User organizations"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n                    </p>\r\n                    <ul aria-labelledby=\"topMenuUserOrgsHeading\">\r\n");
#nullable restore
#line 33 "/Views/Shared/LayoutParts/_Login.cshtml"
                        // Each organization is written as its own list item. Write HTML-encodes
                        // string values.
                        foreach (var o in User.GetPersonOrganizations())
                        {

#line default
#line hidden
#nullable disable
            WriteLiteral("                            <li>");
#nullable restore
#line 35 "/Views/Shared/LayoutParts/_Login.cshtml"
                           Write(o);

#line default
#line hidden
#nullable disable
            WriteLiteral("</li>\r\n");
#nullable restore
#line 36 "/Views/Shared/LayoutParts/_Login.cshtml"
                        }

#line default
#line hidden
#nullable disable
            WriteLiteral("                    </ul>\r\n                </div>\r\n");
#nullable restore
#line 39 "/Views/Shared/LayoutParts/_Login.cshtml"
            }

#line default
#line hidden
#nullable disable
            WriteLiteral("            <ul class=\"ox-topbar-panel-list\"");
            // The panel list is labeled the same way as the toggle button: "User menu", an en
            // dash, then the display name.
            BeginWriteAttribute("aria-label", " aria-label=\"", 2359, "\"", 2422, 3);
#nullable restore
#line 40 "/Views/Shared/LayoutParts/_Login.cshtml"
WriteAttributeValue("", 2372, Localizer["User menu"].Value, 2372, 31, false);

#line default
#line hidden
#nullable disable
            WriteAttributeValue(" ", 2403, "–", 2404, 2, true);
            WriteAttributeValue(" ", 2405, 
#nullable restore
#line 40 "/Views/Shared/LayoutParts/_Login.cshtml"
                                                                           userDisplayName

#line default
#line hidden
#nullable disable
            , 2406, 16, false);
            EndWriteAttribute();
            WriteLiteral(">\r\n");
#nullable restore
#line 41 "/Views/Shared/LayoutParts/_Login.cshtml"
                // The Switch portal entry appears if either check passes. If both fail, the entry
                // is left out and the remaining items are still written.
                if (User.IsAgent() || this.User.HastTicketToAgentPortal())
                {

#line default
#line hidden
#nullable disable
            WriteLiteral("                    <li><a");
            BeginWriteAttribute("href", " href=\"", 2542, "\"", 2658, 1);
#nullable restore
#line 42 "/Views/Shared/LayoutParts/_Login.cshtml"
// Unlike the language picker, this return URL keeps the full current query string. Url.Action adds
// returnUrl as a query value and encodes it, for example /Orders?page=2 becoming
// returnUrl=%2FOrders%3Fpage%3D2.
WriteAttributeValue("", 2549, Url.Action("SwitchPortal","Accounts", new { returnUrl=this.Context.Request.Path+this.Context.Request.QueryString} ), 2549, 109, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral("><i class=\"far fa-repeat\" aria-hidden=\"true\"></i> ");
#nullable restore
#line 42 "/Views/Shared/LayoutParts/_Login.cshtml"
                                                                                                                                                                                                                                 Write(Localizer["Switch portal"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</a></li>\r\n");
#nullable restore
#line 43 "/Views/Shared/LayoutParts/_Login.cshtml"
                }

#line default
#line hidden
#nullable disable
#nullable restore
#line 44 "/Views/Shared/LayoutParts/_Login.cshtml"
                // The change-password link is shown only for users who are neither a Windows
                // identity nor a domain account. If either check is true, the link is omitted.
                if (!User.IsWindowsIdentity() && !this.User.IsDomainAccount())
                {

#line default
#line hidden
#nullable disable
            WriteLiteral("                        <li><a");
            BeginWriteAttribute("href", " href=\"", 2897, "\"", 2945, 1);
#nullable restore
#line 45 "/Views/Shared/LayoutParts/_Login.cshtml"
WriteAttributeValue("", 2904, Url.Action("ChangePassword","Accounts"), 2904, 41, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral("><i class=\"far fa-key\" aria-hidden=\"true\"></i> ");
#nullable restore
#line 45 "/Views/Shared/LayoutParts/_Login.cshtml"
                                                                                                                                                                                                   Write(Localizer["Change password"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</a></li>\r\n");
#nullable restore
#line 46 "/Views/Shared/LayoutParts/_Login.cshtml"
                }

#line default
#line hidden
#nullable disable
#nullable restore
#line 47 "/Views/Shared/LayoutParts/_Login.cshtml"
                // The two-factor settings link depends only on this user check and is independent
                // of the entries above.
                if (User.AccessTo2FactorAuthentication())
                {

#line default
#line hidden
#nullable disable
            WriteLiteral("                        <li><a");
            BeginWriteAttribute("href", " href=\"", 3167, "\"", 3212, 1);
#nullable restore
#line 48 "/Views/Shared/LayoutParts/_Login.cshtml"
WriteAttributeValue("", 3174, Url.Action("Settings2FA","Accounts"), 3174, 38, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral("><i");
            // Builds the icon class from "far" and the Settings2FA icon constant, joined by a
            // space.
            BeginWriteAttribute("class", " class=\"", 3216, "\"", 3265, 2);
            WriteAttributeValue("", 3224, "far", 3224, 3, true);
#nullable restore
#line 48 "/Views/Shared/LayoutParts/_Login.cshtml"
WriteAttributeValue(" ", 3227, Pelbefen.Shared.PelbefenIcon.UserManagement.Settings2FA, 3228, 37, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(" aria-hidden=\"true\"></i> ");
#nullable restore
#line 48 "/Views/Shared/LayoutParts/_Login.cshtml"
                                                                                                                                                            Write(Localizer["Settings 2FA"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</a></li>\r\n");
#nullable restore
#line 49 "/Views/Shared/LayoutParts/_Login.cshtml"
                }

#line default
#line hidden
#nullable disable
            WriteLiteral("                <li><a");
            BeginWriteAttribute("href", " href=\"", 3375, "\"", 3415, 1);
#nullable restore
#line 50 "/Views/Shared/LayoutParts/_Login.cshtml"
// The Logout entry has no condition, so every signed-in user gets it as the last item in the
// panel.
WriteAttributeValue("", 3382, Url.Action("Logout","Accounts"), 3382, 33, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral("><i class=\"far fa-left-from-bracket\" aria-hidden=\"true\"></i> ");
#nullable restore
#line 50 "/Views/Shared/LayoutParts/_Login.cshtml"
                                                                                                                                                                                                   Write(Localizer["Logout"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</a></li>\r\n            </ul>\r\n        </div>\r\n    </li>\r\n");
#nullable restore
#line 53 "/Views/Shared/LayoutParts/_Login.cshtml"
}

#line default
#line hidden
#nullable disable

            // The panel styles are emitted after both branches, so anonymous pages include them as
            // well.
            WriteLiteral(@"
<style>
    #topMenuUserPanel {
        min-width: 280px;
        max-width: calc(100vw - 32px);
    }

    .ox-org-info {
        padding: 6px 12px 8px;
        border-bottom: 1px solid var(--kendo-color-border);
    }

        .ox-org-info-heading {
            margin: 0 0 4px;
            font-weight: 700;
        }

        .ox-org-info ul {
            margin: 0;
            padding-left: 22px;
        }
</style>
");
        }
        #pragma warning restore 1998
        /// <summary>
        /// Localizer is used for every visible label and aria-label text on this page.
        /// </summary>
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
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<dynamic> Html { get; private set; } = default!;

        /// <summary>
        /// Maps the vc:person-avatar element to a call to the PersonAvatar view component. Each
        /// public property stands for one attribute the markup can set.
        /// </summary>
        [global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlTargetElementAttribute("vc:person-avatar")]
        public class __Generated__PersonAvatarViewComponentTagHelper : global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelper
        {
            private readonly global::Microsoft.AspNetCore.Mvc.IViewComponentHelper __helper;
            /// <summary>
            /// The helper arrives through activation when CreateTagHelper builds this class.
            /// </summary>
            public __Generated__PersonAvatarViewComponentTagHelper(global::Microsoft.AspNetCore.Mvc.IViewComponentHelper helper)
            {
                __helper = helper;
            }
            /// <summary>
            /// Filled from the current view context instead of from markup, so setting an attribute
            /// in HTML cannot change it.
            /// </summary>
            [global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeNotBoundAttribute]
            [global::Microsoft.AspNetCore.Mvc.ViewFeatures.ViewContextAttribute]
            public global::Microsoft.AspNetCore.Mvc.Rendering.ViewContext ViewContext { get; set; }
            public global::System.Guid? photoFileResourceId { get; set; }
            public string fullName { get; set; }
            public string firstName { get; set; }
            public string lastName { get; set; }
            public global::Pelbefen.Web.Console.Views.Shared.Components.PersonAvatar.PersonAvatarSize size { get; set; }
            public bool decorative { get; set; }
            /// <summary>
            /// Contextualize binds the helper to the current view before the call. Setting TagName
            /// to null drops the element itself, so only the component's HTML is written.
            /// </summary>
            public override async global::System.Threading.Tasks.Task ProcessAsync(global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperContext __context, global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperOutput __output)
            {
                (__helper as global::Microsoft.AspNetCore.Mvc.ViewFeatures.IViewContextAware)?.Contextualize(ViewContext);
                var __helperContent = await __helper.InvokeAsync("PersonAvatar", ProcessInvokeAsyncArgs(__context));
                __output.TagName = null;
                __output.Content.SetHtmlContent(__helperContent);
            }
            /// <summary>
            /// Builds the component arguments only from attributes present on the element. On this
            /// page only photo-file-resource-id, full-name and size are added, so firstName,
            /// lastName and decorative are not passed at all, rather than being passed as null or
            /// false.
            /// </summary>
            private global::System.Collections.Generic.Dictionary<string, object> ProcessInvokeAsyncArgs(global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperContext __context)
            {
                var __args = new global::System.Collections.Generic.Dictionary<string, object>();
                // Each dictionary key is the component parameter name, while the check uses the
                // kebab-case attribute name, for example photo-file-resource-id mapping to
                // photoFileResourceId.
                if (__context.AllAttributes.ContainsName("photo-file-resource-id"))
                {
#nullable restore
#line 21 "/Views/Shared/LayoutParts/_Login.cshtml"
                  __args["photoFileResourceId"] = photoFileResourceId;

#line default
#line hidden
#nullable disable
                }
                if (__context.AllAttributes.ContainsName("full-name"))
                {
#nullable restore
#line 21 "/Views/Shared/LayoutParts/_Login.cshtml"
                                                      __args["fullName"] = fullName;

#line default
#line hidden
#nullable disable
                }
                if (__context.AllAttributes.ContainsName("first-name"))
                {
#nullable restore
#line 21 "/Views/Shared/LayoutParts/_Login.cshtml"
                                                                               __args["firstName"] = firstName;

#line default
#line hidden
#nullable disable
                }
                if (__context.AllAttributes.ContainsName("last-name"))
                {
#nullable restore
#line 21 "/Views/Shared/LayoutParts/_Login.cshtml"
                                                                                                   __args["lastName"] = lastName;

#line default
#line hidden
#nullable disable
                }
                if (__context.AllAttributes.ContainsName("size"))
                {
#nullable restore
#line 21 "/Views/Shared/LayoutParts/_Login.cshtml"
                                                                                                                             __args["size"] = size;

#line default
#line hidden
#nullable disable
                }
                if (__context.AllAttributes.ContainsName("decorative"))
                {
#nullable restore
#line 21 "/Views/Shared/LayoutParts/_Login.cshtml"
                                                                                                                                                     __args["decorative"] = decorative;

#line default
#line hidden
#nullable disable
                }
                return __args;
            }
        }
    }
}
#pragma warning restore 1591
