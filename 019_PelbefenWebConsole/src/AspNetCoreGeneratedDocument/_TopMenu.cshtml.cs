/*
 * Renders the console's top bar: a breadcrumb trail with a copy-link button, a light/dark theme
 * toggle for two named themes, and a language dropdown. It then renders either the notification,
 * notification-queue and login partials for signed-in users, or a login link for anonymous portal
 * users. ExecuteAsync first awaits the client's notification queue and the localization settings
 * and reads breadcrumb items from ViewData, then writes the HTML in document order. Each partial
 * tag helper runs through one shared execution context, opened and closed in Begin/End pairs. An
 * inline script handles the copy button's placement, opening and closing of the dropdowns,
 * tooltips on keyboard focus, and copying a trimmed page URL; inline styles for the bar follow.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using AutoMapper;
    using Microsoft.AspNetCore.Html;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.ModelBinding;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using Pelbefen.Releases;
    using Pelbefen.Shared;
    using Pelbefen.Web.Console;
    using Pelbefen.Web.Console.Models;
    using Pelbefen.Web.Console.Helpers;
    using Pelbefen.Web.Console.Extensions.HtmlExtensions;
    using Pelbefen.Web.ApiClient;
    using Pelbefen.Web.Console.Services;
    using Pelbefen.Web.Console.Services.Navigation;
#line 1 "Views/Shared/LayoutParts/_TopMenu.cshtml"
using Pelbefen.Web.DTO.Core.NotificationQueue;

#line default
#line hidden
#nullable disable
    /// <summary>
    /// These attributes record SHA-256 checksums of this view and of _ViewImports, which Razor
    /// hosting can compare with the source files to tell whether this class still matches them.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"fb9b3f85c85c3cdf71b8019806124f71ad211db3f82fc43e8b028cfc17ad08f3", @"/Views/Shared/LayoutParts/_TopMenu.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"db91dd00e5d24ce96e9e59023fc534032f8b40a089f1a76530c5780f49b5e553", @"/Views/_ViewImports.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Shared/LayoutParts/_TopMenu.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Views_Shared_LayoutParts__TopMenu : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    {
#nullable restore
    /// <summary>
    /// Properties marked RazorInject are filled by the view activator after construction and before
    /// ExecuteAsync. The default! initializers only quiet nullable warnings, so these properties
    /// are null inside the constructor.
    /// </summary>
    [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
    public Microsoft.Extensions.Localization.IStringLocalizer<global::Pelbefen.Web.Console.Models.BreadcrumbResource> NavigationLocalizer { get; private set; } = default!;
#nullable disable
#nullable restore
    /// <summary>
    /// Supplies the localization settings whose UserAvalaibleLanguages list decides which entries
    /// appear in the language dropdown.
    /// </summary>
    [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
    public global::Pelbefen.Web.Console.Services.TranslationService translationService { get; private set; } = default!;
#nullable disable
#nullable restore
    /// <summary>
    /// Source of the notification queue, which is fetched near the start of every render of this
    /// view, before any markup is written.
    /// </summary>
    [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
    public global::Pelbefen.Web.ApiClient.ApiContext apiContext { get; private set; } = default!;
#nullable disable
#nullable restore
    /// <summary>
    /// Used for every visible label, aria-label and script message in the bar. The code reads
    /// .Value to get the plain string, which is then HTML-encoded when written as an attribute
    /// value.
    /// </summary>
    [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
    public global::Microsoft.AspNetCore.Mvc.Localization.IHtmlLocalizer<global::Pelbefen.Web.Console.Models.SharedResource> SharedLocalizer { get; private set; } = default!;
#nullable disable
#nullable restore
    [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
    public global::Pelbefen.Web.Console.Services.Navigation.PageNavigationService PageNavigation { get; private set; } = default!;
#nullable disable
#nullable restore
    [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
    public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; } = default!;
#nullable disable
#nullable restore
    /// <summary>
    /// Builds the SetDarkMode, SetLanguage and Login links from action and controller names.
    /// </summary>
    [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
    public global::Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; } = default!;
#nullable disable
#nullable restore
    [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
    public global::Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; } = default!;
#nullable disable
#nullable restore
    [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
    public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; } = default!;
#nullable disable
#nullable restore
    /// <summary>
    /// Used for the theme and language tooltips and for writing the JavaScript-encoded script
    /// messages without HTML encoding.
    /// </summary>
    [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
    public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<dynamic> Html { get; private set; } = default!;
#nullable disable
    
    #line hidden
    /// <summary>
    /// Empty on purpose: the injected properties are set later, so no work that needs them can
    /// happen here.
    /// </summary>
    public Views_Shared_LayoutParts__TopMenu()
    {
    }

    /// <summary>
    /// Holds the state of the tag helper currently being rendered, between a Begin and its matching
    /// End. The same field is reused for all four partials, so each Begin must be closed by End
    /// before the next Begin.
    /// </summary>
    private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;

    /// <summary>
    /// Runs the tag helpers registered in an execution context and produces their output. One
    /// runner serves every partial in this view instance.
    /// </summary>
    private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();

    private string __tagHelperStringValueBuffer;

    private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __backed__tagHelperScopeManager = null;

    /// <summary>
    /// Created on first use. It wraps StartTagHelperWritingScope and EndTagHelperWritingScope so
    /// that a tag helper's child content is written to its own buffer, not straight into the page.
    /// </summary>
    private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __tagHelperScopeManager => __backed__tagHelperScopeManager ?? (__backed__tagHelperScopeManager = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager(StartTagHelperWritingScope, EndTagHelperWritingScope));

    /// <summary>
    /// Reassigned for each partial tag. Every tag gets a fresh instance from CreateTagHelper, so a
    /// Name or Model set for one partial never carries over to the next.
    /// </summary>
    private global::Microsoft.AspNetCore.Mvc.TagHelpers.PartialTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper;

    #line hidden

    /// <summary>
    /// Immutable name attribute for the breadcrumb partial. Because it is static, all instances of
    /// this view share it; the name attributes below do the same for the notifications,
    /// notification-queue and login partials.
    /// </summary>
    private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("name", (object) "LayoutParts/_PageBreadcrumbs", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);

    #line hidden

    private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_1 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("name", (object) "LayoutParts/_Notifications", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);

    #line hidden

    private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_2 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("name", (object) "LayoutParts/_NotificationQueue", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);

    #line hidden

    private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_3 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("name", (object) "LayoutParts/_Login", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);

    #line hidden
    #pragma warning disable 1998
    /// <summary>
    /// Writes the whole top bar in one pass, in the order the markup appears. The numeric arguments
    /// to BeginWriteAttribute and WriteAttributeValue are character offsets and lengths in the view
    /// source, used for source mapping. The last argument of BeginWriteAttribute is how many value
    /// parts follow before EndWriteAttribute.
    /// </summary>
    public override async global::System.Threading.Tasks.Task ExecuteAsync()
    {
#nullable restore
#line 3 "Views/Shared/LayoutParts/_TopMenu.cshtml"
  
    // Renders this view without a layout, so only the bar's own markup is written into the page
    // that includes it.
    Layout = null;
    // Sorts the queue newest status change first, so both partials that receive it see that order.
    // If Content is null, OrderByDescending throws ArgumentNullException and the whole bar fails
    // to render, as does a failing await.
    var queue = (await apiContext.NotificationQueue.GetForClient()).Content.OrderByDescending(c => c.LastStatusChangeDate).ToList();
    // Falls back to an empty array when the key is missing or holds another type. For example, a
    // List<PageBreadcrumb> passes the cast, while a string[] makes 'as' yield null, so the
    // breadcrumb partial always gets a non-null model.
    var items = ViewData["BreadcrumbItems"] as IEnumerable<Pelbefen.Web.Console.Models.Navigation.PageBreadcrumb> ?? Array.Empty<Pelbefen.Web.Console.Models.Navigation.PageBreadcrumb>();
    // Awaited before any output is written. Its UserAvalaibleLanguages list filters the language
    // options further down.
    var localizationSettings = await translationService.GetLocalizationSettings();


#line default
#line hidden
#nullable disable
            // #topmenu is the hover target the script binds to. The first column is
            // position:relative so the absolutely placed copy button is positioned against it.
            WriteLiteral("<div class=\"row flex-nowrap align-items-center\" id=\"topmenu\">\r\n    <div class=\"col pl-3 my-auto pr-0\" style=\"position: relative;\">\r\n        ");
            // Opens a scope for a self-closing partial tag. The string is a unique id for this
            // tag, and the empty delegate is its body.
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("partial", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.SelfClosing, "fb9b3f85c85c3cdf71b8019806124f71ad211db3f82fc43e8b028cfc17ad08f37129", async() => {
            }
            );
            __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.PartialTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper);
            __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Name = (string)__tagHelperAttribute_0.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_0);
            // Hands the breadcrumb list to the partial as its model, so an empty list renders an
            // empty trail rather than failing.
            __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Model =
#nullable restore
#line 37 "Views/Shared/LayoutParts/_TopMenu.cshtml"
                                                                              items;

#line default
#line hidden
#nullable disable
            // Also records the model in the context's attribute list, where tag helpers and output
            // can read it like an ordinary attribute.
            __tagHelperExecutionContext.AddTagHelperAttribute("model", __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Model, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            // When the helper left the content unchanged, the tag's own (empty) body is rendered
            // instead.
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            // Closes the scope opened by Begin and restores the outer context. Skipping it would
            // nest the next partial inside this one.
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            // The copy button sits over the breadcrumb area. The script moves it and fades it in
            // on hover or focus.
            WriteLiteral("\r\n        <button type=\"button\"\r\n                id=\"copyCurrentPageAddress\"\r\n                class=\"link-style-button\"");
            BeginWriteAttribute("aria-label", "\r\n                aria-label=\"", 1083, "\"", 1161, 1);
#nullable restore
#line 43 "Views/Shared/LayoutParts/_TopMenu.cshtml"
// Screen readers get a localized label because the button has only an icon.
WriteAttributeValue("", 1113,  SharedLocalizer["Copy current page link"].Value, 1113, 48, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            // Opacity 0 with pointer-events none hides the button from the mouse while keeping it
            // focusable by keyboard. The script's focus handler depends on that to reveal it.
            WriteLiteral(@"
                style=""position:absolute; opacity:0; pointer-events:none; background:none; border:none; cursor:pointer;"">
            <i class=""fa-solid fa-link"" aria-hidden=""true""></i>
        </button>
    </div>


    <div class=""col col-auto my-auto"">
");
            // The script attaches all dropdown and tooltip handlers to this list by event
            // delegation.
            WriteLiteral("        <ul id=\"topMenuNav\" class=\"ox-topbar p-0 m-0\">\r\n");
#nullable restore
#line 53 "Views/Shared/LayoutParts/_TopMenu.cshtml"
             // The path plus the query string becomes the returnUrl, so switching theme or
             // language goes back to the same page with its query. For example, /Tickets?id=5 is
             // passed as "/Tickets?id=5".
             var currentPath = Context.Request.Path + Context.Request.QueryString;
            var themeName = User.GetThemeName();
            // The theme toggle appears only for these two theme names; any other name, or none,
            // hides it.
            var changeLayout = themeName == "PelbefenDefaultTheme" || themeName == "PelbefenDefaultThemeDark";

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n");
#nullable restore
#line 56 "Views/Shared/LayoutParts/_TopMenu.cshtml"
             if (changeLayout)
            {
                var darkModeRequested = Context.Request.IsDarkModeRequested();
                // The label names the action the link will take, which is the opposite of the
                // current mode.
                var themeToggleLabel = SharedLocalizer[darkModeRequested ? "Turn on light mode" : "Turn on dark mode"].Value;

#line default
#line hidden
#nullable disable
            WriteLiteral("                <li>\r\n                    <a id=\"topMenuThemeToggle\"\r\n                       class=\"ox-topbar-btn\"");
            BeginWriteAttribute("href", "\r\n                       href=\"", 2185, "\"", 2305, 1);
#nullable restore
#line 62 "Views/Shared/LayoutParts/_TopMenu.cshtml"
// Sends the negated flag, so a page in dark mode links with enabled=false. Values that are not
// route segments are added to the URL as query-string parameters.
WriteAttributeValue("", 2216,  Url.Action("SetDarkMode", "Home", new { enabled = !darkModeRequested, returnUrl = currentPath }), 2216, 89, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            BeginWriteAttribute("aria-label", "\r\n                       aria-label=\"", 2306, "\"", 2360, 1);
#nullable restore
#line 63 "Views/Shared/LayoutParts/_TopMenu.cshtml"
WriteAttributeValue("", 2343,  themeToggleLabel, 2343, 17, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(">\r\n                        <i");
            BeginWriteAttribute("class", " class=\"", 2390, "\"", 2454, 1);
#nullable restore
#line 64 "Views/Shared/LayoutParts/_TopMenu.cshtml"
// The icon shows the current mode, a moon when dark is requested and a sun otherwise, while the
// label names the switch.
WriteAttributeValue("", 2398,  darkModeRequested ? "fa-solid fa-moon" : "far fa-sun-bright", 2398, 56, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(" aria-hidden=\"true\"></i>\r\n                    </a>\r\n                    ");
#nullable restore
#line 66 "Views/Shared/LayoutParts/_TopMenu.cshtml"
               // Ties the tooltip to the anchor by its id, so the id here must match the element.
               // The script later reads the tooltip from the button's kendoTooltip data to show or
               // hide it.
               Write(Html.TargetedTooltip("topMenuThemeToggle", themeToggleLabel, TooltipExtensions.TooltipOption.Create().AutoWidth().Delayed()));

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n                </li>\r\n");
#nullable restore
#line 68 "Views/Shared/LayoutParts/_TopMenu.cshtml"
            }

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n");
#nullable restore
#line 70 "Views/Shared/LayoutParts/_TopMenu.cshtml"
             // The user's short culture string is shown on the dropdown button and compared with
             // each option's short label to mark the current language.
             var currentCulture = User.GetCulture().GetCultureStringShort();
            // Each tuple holds the language code, the culture sent to SetLanguage, the flag file
            // name, the short label and the localizer key for the aria-label. Their order is the
            // order in the panel; for example, EN_US uses the "gb" flag and the label "EN".
            var languageOptions = new[]
            {
        (LanguageCode.PL_PL, "pl", "pl", "PL", "Switch language to Polish"),
        (LanguageCode.EN_US, "en-US", "gb", "EN", "Switch language to English"),
        (LanguageCode.DE_DE, "de-DE", "de", "DE", "Switch language to German"),
        (LanguageCode.ES_ES, "es-ES", "es", "ES", "Switch language to Spanish"),
        (LanguageCode.FR_FR, "fr-FR", "fr", "FR", "Switch language to French"),
        (LanguageCode.VI_VN, "vi-VN", "vn", "VI", "Switch language to Vietnamese"),
        (LanguageCode.NL_NL, "nl-NL", "nl", "NL", "Switch language to Dutch")
                };

#line default
#line hidden
#nullable disable
            // The script toggles aria-expanded and finds the panel through aria-controls, so
            // aria-controls must match the panel's id.
            WriteLiteral("            <li class=\"ox-topbar-dropdown\">\r\n                <button type=\"button\"\r\n                        id=\"topMenuLanguageToggle\"\r\n                        class=\"ox-topbar-btn\"\r\n                        aria-expanded=\"false\"\r\n                        aria-controls=\"topMenuLanguagePanel\"");
            // Built from three parts. With a current culture of EN, the label reads "Language
            // selection: EN", with the colon as a literal and the culture prefixed by a space.
            BeginWriteAttribute("aria-label", "\r\n                        aria-label=\"", 4077, "\"", 4181, 3);
#nullable restore
#line 87 "Views/Shared/LayoutParts/_TopMenu.cshtml"
WriteAttributeValue("", 4115,  SharedLocalizer["Language selection"].Value, 4115, 44, false);

#line default
#line hidden
#nullable disable
            WriteAttributeValue("", 4159, ":", 4159, 1, true);
#nullable restore
#line 87 "Views/Shared/LayoutParts/_TopMenu.cshtml"
WriteAttributeValue(" ", 4160,  currentCulture, 4161, 20, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(">\r\n                    ");
#nullable restore
#line 88 "Views/Shared/LayoutParts/_TopMenu.cshtml"
               Write(currentCulture);

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n                    <i class=\"far fa-chevron-down ox-topbar-caret\" aria-hidden=\"true\"></i>\r\n                </button>\r\n                ");
#nullable restore
#line 91 "Views/Shared/LayoutParts/_TopMenu.cshtml"
           Write(Html.TargetedTooltip("topMenuLanguageToggle", SharedLocalizer["Language selection"].Value, TooltipExtensions.TooltipOption.Create().AutoWidth().Delayed()));

#line default
#line hidden
#nullable disable
            // Starts with the hidden attribute. The script removes it to open the panel and adds
            // it back to close it.
            WriteLiteral("\r\n                <ul id=\"topMenuLanguagePanel\" class=\"ox-topbar-panel\"");
            BeginWriteAttribute("aria-label", " aria-label=\"", 4588, "\"", 4646, 1);
#nullable restore
#line 92 "Views/Shared/LayoutParts/_TopMenu.cshtml"
WriteAttributeValue("", 4601,  SharedLocalizer["Available languages"].Value, 4601, 45, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(" hidden>\r\n");
#nullable restore
#line 93 "Views/Shared/LayoutParts/_TopMenu.cshtml"
                     // Lists only languages whose code (Item1) is in UserAvalaibleLanguages. If
                     // none match, the panel renders as an empty list. For example, a list of
                     // [EN_US, DE_DE] yields the EN and DE entries in that order.
                     foreach (var (code, culture, flag, shortLabel, ariaLabel) in languageOptions.Where(l => localizationSettings.UserAvalaibleLanguages.Contains(l.Item1)))
                    {

#line default
#line hidden
#nullable disable
            WriteLiteral("                        <li>\r\n");
            WriteLiteral("                            <a");
            BeginWriteAttribute("href", " href=\"", 4978, "\"", 5079, 1);
#nullable restore
#line 96 "Views/Shared/LayoutParts/_TopMenu.cshtml"
// The anonymous object's property name comes from the variable, so German produces culture=de-DE
// along with the return URL.
WriteAttributeValue("", 4985,  Url.Action("SetLanguage", "Home", new { culture, returnUrl = currentPath }), 4985, 94, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            // Three parts give a label such as "DE – Switch language to German", with the key
            // translated by the localizer.
            BeginWriteAttribute("aria-label", "\r\n                               aria-label=\"", 5080, "\"", 5181, 3);
#nullable restore
#line 97 "Views/Shared/LayoutParts/_TopMenu.cshtml"
WriteAttributeValue("", 5125,  shortLabel, 5125, 15, false);

#line default
#line hidden
#nullable disable
            WriteAttributeValue(" ", 5140, "–", 5141, 2, true);
#nullable restore
#line 97 "Views/Shared/LayoutParts/_TopMenu.cshtml"
WriteAttributeValue(" ", 5142,  SharedLocalizer[ariaLabel].Value, 5143, 38, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            BeginWriteAttribute("aria-current", "\r\n                               aria-current=\"", 5182, "\"", 5326, 1);
#nullable restore
#line 98 "Views/Shared/LayoutParts/_TopMenu.cshtml"
// The comparison ignores case, so a current culture of "en" still marks the "EN" entry. A null
// value makes Razor leave the aria-current attribute out for every other entry.
WriteAttributeValue("", 5229,  shortLabel.Equals(currentCulture, StringComparison.OrdinalIgnoreCase) ? "true" : null, 5229, 97, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(">\r\n                                <img");
            // Built from a literal path, the flag name and ".svg". For example, "gb" gives
            // /lib/flag-icons/flags/4x3/gb.svg.
            BeginWriteAttribute("src", " src=\"", 5366, "\"", 5418, 3);
            WriteAttributeValue("", 5372, "/lib/flag-icons/flags/4x3/", 5372, 26, true);
#nullable restore
#line 99 "Views/Shared/LayoutParts/_TopMenu.cshtml"
WriteAttributeValue("", 5398,  flag, 5398, 16, false);

#line default
#line hidden
#nullable disable
            WriteAttributeValue("", 5414, ".svg", 5414, 4, true);
            EndWriteAttribute();
            WriteLiteral(" width=\"20\"");
            // With zero value parts this writes alt="", which marks the flag as decorative so
            // assistive tech reads the text label instead.
            BeginWriteAttribute("alt", " alt=\"", 5430, "\"", 5436, 0);
            EndWriteAttribute();
            WriteLiteral(" />");
#nullable restore
#line 99 "Views/Shared/LayoutParts/_TopMenu.cshtml"
                                                                                      Write(shortLabel);

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n                            </a>\r\n                        </li>\r\n");
#nullable restore
#line 102 "Views/Shared/LayoutParts/_TopMenu.cshtml"
                    }

#line default
#line hidden
#nullable disable
            WriteLiteral("                </ul>\r\n            </li>\r\n");
#nullable restore
#line 105 "Views/Shared/LayoutParts/_TopMenu.cshtml"
            // Anonymous portal users get only a login link. Everyone else gets the notifications
            // partial, possibly the queue partial, and the login partial.
            if (!User.IsAnonymousPortalUser())
            {

#line default
#line hidden
#nullable disable
            WriteLiteral("                ");
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("partial", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.SelfClosing, "fb9b3f85c85c3cdf71b8019806124f71ad211db3f82fc43e8b028cfc17ad08f320453", async() => {
            }
            );
            __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.PartialTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper);
            __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Name = (string)__tagHelperAttribute_1.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_1);
            // The notifications partial receives the same sorted queue list as the queue partial.
            __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Model =
#nullable restore
#line 107 "Views/Shared/LayoutParts/_TopMenu.cshtml"
                                                             queue;

#line default
#line hidden
#nullable disable
            __tagHelperExecutionContext.AddTagHelperAttribute("model", __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Model, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n");
#nullable restore
#line 108 "Views/Shared/LayoutParts/_TopMenu.cshtml"
                // Agents always see the queue partial. Other users see it unless
                // HideNotiffications returns true.
                if (User.IsAgent() || !User.HideNotiffications())
                {

#line default
#line hidden
#nullable disable
            WriteLiteral("                    ");
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("partial", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.SelfClosing, "fb9b3f85c85c3cdf71b8019806124f71ad211db3f82fc43e8b028cfc17ad08f322384", async() => {
            }
            );
            __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.PartialTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper);
            __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Name = (string)__tagHelperAttribute_2.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_2);
            __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Model =
#nullable restore
#line 110 "Views/Shared/LayoutParts/_TopMenu.cshtml"
                                                                     queue;

#line default
#line hidden
#nullable disable
            __tagHelperExecutionContext.AddTagHelperAttribute("model", __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Model, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n");
#nullable restore
#line 111 "Views/Shared/LayoutParts/_TopMenu.cshtml"
                }

#line default
#line hidden
#nullable disable
            WriteLiteral("                ");
            // This partial is given no model attribute, so the partial tag helper passes on this
            // view's own model.
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("partial", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.SelfClosing, "fb9b3f85c85c3cdf71b8019806124f71ad211db3f82fc43e8b028cfc17ad08f324260", async() => {
            }
            );
            __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.PartialTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper);
            __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Name = (string)__tagHelperAttribute_3.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_3);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n");
#nullable restore
#line 113 "Views/Shared/LayoutParts/_TopMenu.cshtml"
            }
            else
            {

#line default
#line hidden
#nullable disable
            WriteLiteral("                <li><a class=\"k-button k-button-md k-rounded-md k-button-solid k-button-solid-base\" style=\"color: unset;\"");
            BeginWriteAttribute("href", " href=\"", 6143, "\"", 6182, 1);
#nullable restore
#line 115 "Views/Shared/LayoutParts/_TopMenu.cshtml"
// Points anonymous users to the Accounts controller's Login action.
WriteAttributeValue("", 6150,  Url.Action("Login", "Accounts"), 6150, 32, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral("><i class=\"fa-solid fa-right-to-bracket\" aria-hidden=\"true\"></i>&nbsp; ");
#nullable restore
#line 115 "Views/Shared/LayoutParts/_TopMenu.cshtml"
                                                                                                                      Write(SharedLocalizer["Login to portal"].Value);

#line default
#line hidden
#nullable disable
            WriteLiteral("</a></li>\r\n");
#nullable restore
#line 116 "Views/Shared/LayoutParts/_TopMenu.cshtml"
            }

#line default
#line hidden
#nullable disable
            // The copy button is placed 10px to the right of the breadcrumb container and 8px from
            // the top; for a 300px-wide trail, left becomes 310. closeDropdown does nothing unless
            // the panel is open, so calling it on a closed dropdown is harmless. Opening a
            // dropdown first closes every other one.
            WriteLiteral("        </ul>\r\n    </div>\r\n</div>\r\n\r\n<script>\r\n\r\n\r\n    function positionAndShowCopyBtn() {\r\n        var tr = $('#breadcrumb .k-breadcrumb-container').width();\r\n        $('#copyCurrentPageAddress').css({ \"left\": tr + 10, \"top\": 8, \"opacity\": 1, \"pointer-events\": \"auto\" });\r\n    }\r\n\r\n    function hideCopyBtn() {\r\n        $('#copyCurrentPageAddress').css({ \"opacity\": 0, \"pointer-events\": \"none\" });\r\n    }\r\n\r\n    $('#topmenu').hover(positionAndShowCopyBtn, hideCopyBtn);\r\n\r\n    $('#copyCurrentPageAddress').on('focus', positionAndShowCopyBtn);\r\n    $('#copyCurrentPageAddress').on('blur', hideCopyBtn);\r\n\r\n    // Disclosure dropdowns in the top bar: button toggles its panel, Esc closes and returns focus,\r\n    // focus or click outside closes. Opening one closes the others.\r\n    (function () {\r\n        var $nav = $('#topMenuNav');\r\n\r\n        function closeDropdown($dropdown, restoreFocus) {\r\n            var $btn = $dropdown.children('[aria-expanded]');\r\n            if ($btn.attr('aria-expanded') !== 'true') return;\r\n ");
            WriteLiteral(@"           $btn.attr('aria-expanded', 'false');
            $('#' + $btn.attr('aria-controls')).prop('hidden', true);
            if (restoreFocus) $btn.trigger('focus');
        }

        function openDropdown($dropdown) {
            $nav.find('.ox-topbar-dropdown').not($dropdown).each(function () { closeDropdown($(this), false); });
            var $btn = $dropdown.children('[aria-expanded]');
            // Tooltip would cover the opened panel.
            $btn.data('kendoTooltip')?.hide();
            $btn.attr('aria-expanded', 'true');
            $('#' + $btn.attr('aria-controls')).prop('hidden', false);
        }

        $nav.on('click', '.ox-topbar-dropdown > [aria-expanded]', function () {
            var $dropdown = $(this).parent();
            if ($(this).attr('aria-expanded') === 'true') closeDropdown($dropdown, false);
            else openDropdown($dropdown);
        });

        // Kendo tooltips here open on mouseenter only; show them on keyboard focus too and allow Esc");
            // Tooltips open on keyboard focus only when :focus-visible matches, so a mouse click
            // does not show them. They also stay hidden while the dropdown is expanded so they do
            // not cover the open panel. stopPropagation keeps Escape handled only by the nearest
            // dropdown.
            WriteLiteral(@" (WCAG 1.4.13).
        $nav.on('focus', '.ox-topbar-btn', function () {
            if (this.matches(':focus-visible') && this.getAttribute('aria-expanded') !== 'true') {
                $(this).data('kendoTooltip')?.show($(this));
            }
        });

        $nav.on('blur', '.ox-topbar-btn', function () {
            $(this).data('kendoTooltip')?.hide();
        });

        $nav.on('keydown', '.ox-topbar-btn', function (e) {
            if (e.key === 'Escape') $(this).data('kendoTooltip')?.hide();
        });

        $nav.on('keydown', '.ox-topbar-dropdown', function (e) {
            if (e.key === 'Escape') {
                closeDropdown($(this), true);
                e.stopPropagation();
            }
        });

        // Close when focus lands outside the dropdown. Clicking non-focusable panel content moves focus
        // to a focusable ancestor (#maincontentbody has tabindex=""-1""); that is not leaving the dropdown.
        $(document).on('focusin', function (e) {
");
            // A dropdown stays open when the focus target is inside it, or when the target
            // contains it, such as a focusable ancestor receiving focus after a click on plain
            // panel text. pointerdown closes on any press outside, deciding before a drag can end
            // elsewhere.
            WriteLiteral(@"            $nav.find('.ox-topbar-dropdown').each(function () {
                if (!this.contains(e.target) && !e.target.contains(this)) closeDropdown($(this), false);
            });
        });

        // Decide on press, not click: a text selection started inside the panel can end outside it,
        // and click then targets a common ancestor outside the dropdown.
        $(document).on('pointerdown', function (e) {
            $nav.find('.ox-topbar-dropdown').each(function () {
                if (!this.contains(e.target)) closeDropdown($(this), false);
            });
        });
    })();

    $('#copyCurrentPageAddress').click(function (e) {
        var popupNotification = $(""#popupNotification"").data(""kendoNotification"");
        var breadCrumbAddress = new URL(window.location.href);
        for (const key of [...breadCrumbAddress.searchParams.keys()]) {
            if (key.toLowerCase().startsWith('grid') || key.toLowerCase().startsWith('kanban')) {
                breadCrumbAd");
            // Loops over a copy of the keys, because deleting while iterating the live keys can
            // skip entries. Names starting with grid or kanban are dropped in any case, so
            // ?id=5&gridPage=2&KanbanView=x is copied as ?id=5.
            WriteLiteral("dress.searchParams.delete(key);\r\n            }\r\n        }\r\n            navigator.clipboard.writeText(breadCrumbAddress.href).then(() => {\r\n                console.log(\'Content copied to clipboard\');\r\n                popupNotification.show({ message: \'");
#nullable restore
#line 261 "Views/Shared/LayoutParts/_TopMenu.cshtml"
                                            // The translated message is JavaScript-encoded, so
                                            // quotes in a translation cannot end the single-quoted
                                            // string. Html.Raw stops HTML encoding, which would
                                            // otherwise turn the escapes into entities shown as
                                            // literal text.
                                            Write(Html.Raw(global::System.Text.Encodings.Web.JavaScriptEncoder.Default.Encode(SharedLocalizer["Current page link has been copied"].Value)));

#line default
#line hidden
#nullable disable
            WriteLiteral("\' }, \'info\');\r\n            }, () => {\r\n                console.error(\'Failed to copy\');\r\n                popupNotification.show({ message: \'");
#nullable restore
#line 264 "Views/Shared/LayoutParts/_TopMenu.cshtml"
                                            // Same encoding as the success message, for the
                                            // failure text shown when the clipboard write is
                                            // rejected.
                                            Write(Html.Raw(global::System.Text.Encodings.Web.JavaScriptEncoder.Default.Encode(SharedLocalizer["Failed to copy current page link"].Value)));

#line default
#line hidden
#nullable disable
            // The panel's high z-index keeps the open dropdown above surrounding page content. All
            // buttons share a 40px height so the bar stays even next to a 32px avatar.
            WriteLiteral("\' }, \'error\');\r\n            });\r\n    });\r\n</script>\r\n<style>\r\n    /*     #topmenu:is(:hover) #copyCurrentPageAddress {\r\n                visibility: visible !important;\r\n            } */\r\n    .ox-topbar {\r\n        display: flex;\r\n        align-items: center;\r\n        gap: 2px;\r\n        list-style: none;\r\n    }\r\n\r\n        .ox-topbar > li {\r\n            position: relative;\r\n        }\r\n\r\n    .ox-topbar-btn {\r\n        display: inline-flex;\r\n        align-items: center;\r\n        gap: 6px;\r\n        min-width: 40px;\r\n        /* Same height for all buttons; fits the 32px avatar. */\r\n        height: 40px;\r\n        padding: 0 6px;\r\n        justify-content: center;\r\n        border: 1px solid transparent;\r\n        border-radius: var(--kendo-border-radius-md, 6px);\r\n        background: none;\r\n        color: inherit;\r\n        font: inherit;\r\n        text-decoration: none;\r\n        cursor: pointer;\r\n        transition: background-color 0.15s ease, border-color 0.15s ease;\r\n    }\r\n\r\n        .ox-topbar-btn:hover,\r\n        .ox-");
            WriteLiteral("topbar-btn[aria-expanded=\"true\"] {\r\n            background-color: color-mix(in srgb, var(--kendo-color-primary) 6%, transparent);\r\n            border-color: color-mix(in srgb, var(--kendo-color-primary) 35%, var(--kendo-color-border));\r\n            color: inherit;\r\n            text-decoration: none;\r\n        }\r\n\r\n        /* Overrides Bootstrap reboot \"button:focus\" outline shown on mouse click; keyboard focus keeps :focus-visible below. */\r\n        .ox-topbar-btn:focus:not(:focus-visible) {\r\n            outline: none;\r\n        }\r\n\r\n        .ox-topbar-btn:focus-visible {\r\n            outline: 2px solid var(--kendo-color-primary);\r\n            outline-offset: 2px;\r\n        }\r\n\r\n    .ox-topbar-caret {\r\n        font-size: 0.75em;\r\n    }\r\n\r\n    .ox-topbar-panel {\r\n        position: absolute;\r\n        top: 100%;\r\n        right: 0;\r\n        z-index: 10010;\r\n        min-width: 100%;\r\n        margin: 4px 0 0;\r\n        padding: 4px 0;\r\n        list-style: none;\r\n        border: 1px solid var(--kendo-color-border);\r\n   ");
            // The explicit display:none for [hidden] keeps the hidden attribute effective even
            // where other rules set display on the panel.
            WriteLiteral("     border-radius: 6px;\r\n        background-color: var(--kendo-color-surface-alt);\r\n        color: var(--kendo-color-on-app-surface);\r\n        box-shadow: 0 4px 12px rgba(0, 0, 0, 0.15);\r\n    }\r\n\r\n        .ox-topbar-panel:not([hidden]) {\r\n            animation: ox-topbar-panel-in 0.15s ease-out;\r\n        }\r\n\r\n        .ox-topbar-panel[hidden] {\r\n            display: none;\r\n        }\r\n\r\n    ");
            // The opening animation slides the panel down 4px while it fades in.
            WriteLiteral(@"@keyframes ox-topbar-panel-in {
        from {
            opacity: 0;
            transform: translateY(-4px);
        }

        to {
            opacity: 1;
            transform: none;
        }
    }

    ");
            // Users who ask for reduced motion get the panel shown at once, with no animation.
            WriteLiteral(@"@media (prefers-reduced-motion: reduce) {
        .ox-topbar-panel:not([hidden]) {
            animation: none;
        }
    }

    .ox-topbar-panel-empty {
        margin: 0;
        padding: 8px 12px;
        white-space: nowrap;
    }

    .ox-topbar-panel-list {
        margin: 0;
        padding: 0;
        list-style: none;
    }

        .ox-topbar-panel li > a {
            display: flex;
            align-items: center;
            gap: 8px;
            padding: 6px 12px;
            color: inherit;
            text-decoration: none;
            white-space: nowrap;
        }

            .ox-topbar-panel li > a:hover,
            .ox-topbar-panel li > a:focus-visible {
                background-color: color-mix(in srgb, var(--kendo-color-primary) 6%, transparent);
            }

            .ox-topbar-panel li > a:focus-visible {
                outline: 2px solid var(--kendo-color-primary);
                outline-offset: -2px;
            }

            .ox-");
            // Bold marks the entry whose aria-current is "true", which is the current language.
            WriteLiteral(@"topbar-panel li > a[aria-current=""true""] {
                font-weight: 700;
            }

/*     #topmenu .breadcrumb-current buttton{
        cursor: text !important;
    } */

    .link-style-button {
        background: none;
        border: none;
        padding: 0;
        margin: 0;
        font: inherit;
        cursor: pointer;
        color: var(--kendo-color-primary);
        text-decoration: none;
    }

        .link-style-button:hover,
        .link-style-button:focus {
            text-decoration: underline;
        }

        .link-style-button:focus-visible {
            outline-offset: 2px;
        }
</style>
");
        }
        #pragma warning restore 1998
    }
}
#pragma warning restore 1591
