/*
 * Renders a knowledge base quick-access card for a client dashboard. It takes its heading and
 * description from WidgetClientQuickAccessParameters and adds a Kendo button whose click is
 * handled by a browser-side function. The output is fixed markup with three model values inserted,
 * and no data is fetched.
 */
namespace AspNetCoreGeneratedDocument
{
    using System;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using Microsoft.Extensions.Localization;
    using Kendo.Mvc;
    using Kendo.Mvc.UI;
    using Kendo.Mvc.UI.Fluent;
    using Flurl;
    using Pelbefen.Releases;
    using DNTCaptcha.Core;
    using Pelbefen.Shared;
    using Microsoft.AspNetCore.Mvc.Razor.TagHelpers;
    using Microsoft.AspNetCore.Mvc.ApplicationParts;
    using Microsoft.AspNetCore.Mvc.ViewComponents;
    using Microsoft.AspNetCore.Mvc.Localization;
    using Microsoft.AspNetCore.Authorization;
    using global::Pelbefen.Web.Console;
    using global::Pelbefen.Web.Console.Models;
    using global::Pelbefen.Web.Console.Models.Core;
    using global::Pelbefen.Web.Console.Services;
    using global::Pelbefen.Web.Console.Services.Navigation;
    using global::Pelbefen.Web.Console.Extensions;
    using global::Pelbefen.Shared.Dashboards.Widgets;
    #line default
    #line hidden
#nullable restore
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"74398b9735561784f5ffe2f6fd0cf0cc291a9bfb35751e89d4ac1244621416e3", @"/Views/Partial/Dashboards/MiniClientQuickAccessKnowlegdeBase.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"db91dd00e5d24ce96e9e59023fc534032f8b40a089f1a76530c5780f49b5e553", @"/Views/_ViewImports.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Partial/Dashboards/MiniClientQuickAccessKnowlegdeBase.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Views_Partial_Dashboards_MiniClientQuickAccessKnowlegdeBase : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<global::Pelbefen.Shared.Dashboards.Widgets.WidgetClientQuickAccessParameters>
    {
        #pragma warning disable 1998
        /// <summary>
        /// Nothing here is awaited, so the method finishes synchronously even though it is declared
        /// async.
        /// </summary>
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            WriteLiteral("\r\n<div class=\"box radius-12 mb-md-3 mr-md-3 ml-md-3 mb-sm-3 justify-center bg-primary-light box-shadow p-md-3 min-box\">\r\n    <div class=\"flex d-sm-none d-md-flex\">\r\n        <div class=\"padding-18 icon-wrapper\"><i class=\"fal fa-lightbulb-on color-primary\" style=\"font-size:54px;\"></i></div>\r\n        <div class=\"margin-top-12\">\r\n            <div class=\"h5 color-primary\">");
#nullable restore
#line 12 "/Views/Partial/Dashboards/MiniClientQuickAccessKnowlegdeBase.cshtml"
                                    // Html.Raw writes KnowledgeBaseButtonText without encoding, so
                                    // any markup it holds reaches the page as given. The same text
                                    // is reused as the button caption below.
                                    Write(Html.Raw(Model.KnowledgeBaseButtonText));

#line default
#line hidden
#nullable disable
            WriteLiteral("</div>\r\n            <p class=\"color-primary\">");
#nullable restore
#line 13 "/Views/Partial/Dashboards/MiniClientQuickAccessKnowlegdeBase.cshtml"
                                // The description is also inserted without encoding and appears
                                // under the heading in the primary color.
                                Write(Html.Raw(Model.KnowledgeBaseText));

#line default
#line hidden
#nullable disable
            WriteLiteral("<p />\r\n        </div>\r\n    </div>\r\n    <div class=\" justify-center flex\">\r\n        ");
#nullable restore
#line 17 "/Views/Partial/Dashboards/MiniClientQuickAccessKnowlegdeBase.cshtml"
   // The button's Name becomes its element id. Its caption is the raw button text turned back into
   // a string, so it matches the heading. The click handler is given as the name
   // onKnowledgeBaseClick, so a JavaScript function with that name must exist on the page that
   // renders this card, or clicking will fail in the browser.
   Write((Html.Kendo().Button()
        .Name("MinKnowlegdeBase")
        .HtmlAttributes(new { type = "button", @class = "padding-10 mt-md-3 width-100-percent border-none radius-6" })
        .Content(Html.Raw(Model.KnowledgeBaseButtonText).ToString())
        .ThemeColor(Kendo.Mvc.UI.ThemeColor.Primary)
        .Events(e => e.Click("onKnowledgeBaseClick"))));

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n    </div>\r\n</div>\r\n");
        }
        #pragma warning restore 1998
        /// <summary>
        /// These properties are assigned before rendering. Of them, only Html is used in this view,
        /// to build the Kendo button and the unencoded text.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Pelbefen.Web.Console.Services.Navigation.PageNavigationService PageNavigation { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IModelExpressionProvider ModelExpressionProvider { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IUrlHelper Url { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IViewComponentHelper Component { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IJsonHelper Json { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IHtmlHelper<global::Pelbefen.Shared.Dashboards.Widgets.WidgetClientQuickAccessParameters> Html { get; private set; } = default!;
    }
}
#pragma warning restore 1591
