/*
 * Renders a language picker as a Kendo chip list, with one chip for each language the model
 * allows, and then emits a script that sends the browser to a language-setting endpoint. On the
 * server side it removes culture and ui-culture from the current query and joins the path with the
 * remaining query. It then URL-encodes that result into the script as the return address. The chip
 * list's select event calls the script function by name, so that name must stay the same in both
 * the Events call and the script.
 */
namespace AspNetCoreGeneratedDocument
{
    using System.Linq;
    using Microsoft.AspNetCore.Http;
    using Kendo.Mvc.UI;
    using Pelbefen.Shared;
    using Pelbefen.Web.Console.Helpers;
    #pragma warning disable 1591
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"50b837edf7fe1f6d2d5508dc6da4949f2615f544bb2f8c0e3647b7f8a82d6ad8", @"/Views/Shared/LayoutParts/_LanguageSelect.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"db91dd00e5d24ce96e9e59023fc534032f8b40a089f1a76530c5780f49b5e553", @"/Views/_ViewImports.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Shared/LayoutParts/_LanguageSelect.cshtml")]
    [System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    #nullable restore
    internal sealed class Views_Shared_LayoutParts__LanguageSelect : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<Pelbefen.Web.DTO.Settings.Configuration.LocalizationConfigurationDto>
    #nullable disable
    {
        #pragma warning disable 1998
        public override async global::System.Threading.Tasks.Task ExecuteAsync()
        {
// Only the culture keys are dropped, and every other query pair is kept in its original order. For
// example, /Orders?page=2&culture=de&ui-culture=de becomes the query ?page=2, so the page you
// return to does not carry the old culture values.
var currentParams = QueryString.Create(Context.Request.Query.Where(q =>  q.Key != "culture" && q.Key != "ui-culture" ));
// Adding a PathString and a QueryString gives the path followed by its "?..." part, for example
// /Orders?page=2. This is the value that is later encoded as returnUrl.
var currentUrl = this.Context.Request.Path + currentParams;

            WriteLiteral("\r\n");

            // The chip list allows one selection at a time. The Events call links the select event
            // to the languageSelect function written in the script below.
            Write(
#nullable restore
#line 4 "/Views/Shared/LayoutParts/_LanguageSelect.cshtml"
 (Html.Kendo().ChipList()
    .Name("food-type")
    .Selectable(ChipListSelectableMode.Single)
    .FillMode(ChipFillMode.Outline)
    .Items(item =>
    {
        // The short culture string is read once for each render and compared with every chip
        // label. A chip starts selected only when the two match exactly, so if the string matches
        // none of the labels, no chip is preselected.
        var currentCulture = User.GetCulture().GetCultureStringShort();

        // Each language check stands on its own, so chips appear in the fixed order PL, EN, DE,
        // ES, FR, VI, NL. A language that is not in UserAvalaibleLanguages gets no chip, and if
        // none are listed the chip list has no items.
        if(Model.UserAvalaibleLanguages.Contains(LanguageCode.PL_PL))
        {
            item.Add()
            .Label("PL")
            .Selected(currentCulture == "PL")
            .Icon("globe");
        }

        if (Model.UserAvalaibleLanguages.Contains(LanguageCode.EN_US))
        {
            item.Add()
            .Label("EN")
            .Selected(currentCulture == "EN")
            .Icon("globe");
        }

        if (Model.UserAvalaibleLanguages.Contains(LanguageCode.DE_DE))
        {
            item.Add()
            .Label("DE")
            .Selected(currentCulture == "DE")
            .Icon("globe");
        }

        if (Model.UserAvalaibleLanguages.Contains(LanguageCode.ES_ES))
        {
            item.Add()
            .Label("ES")
            .Selected(currentCulture == "ES")
            .Icon("globe");
        }

        if (Model.UserAvalaibleLanguages.Contains(LanguageCode.FR_FR))
        {
            item.Add()
            .Label("FR")
            .Selected(currentCulture == "FR")
            .Icon("globe");
        }

        if (Model.UserAvalaibleLanguages.Contains(LanguageCode.VI_VN))
        {
            item.Add()
            .Label("VI")
            .Selected(currentCulture == "VI")
            .Icon("globe");
        }

        if (Model.UserAvalaibleLanguages.Contains(LanguageCode.NL_NL))
        {
            item.Add()
            .Label("NL")
            .Selected(currentCulture == "NL")
            .Icon("globe");
        }
    })
     .Events(e => e.Select("languageSelect"))));

#line default
#line hidden
#nullable disable

            // The script maps the clicked label to a culture code. Any label other than PL, EN,
            // ES, DE, FR or VI falls to the else branch and becomes nl-NL. Setting location.href
            // loads a new page, passing culture and returnUrl as query parameters.
            WriteLiteral(@"
<script>
    function languageSelect(e) {
        var label = e.item.options.label;
        var culture = """";
        if (label == ""PL"") {
            culture = ""pl"";
        } else if (label == ""EN"") {
            culture = ""en-US"";
        } else if (label == ""ES"") {
            culture = ""es-ES"";
        } else if (label == ""DE"") {
            culture =  ""de-DE"";
        } else if (label == ""FR"") {
            culture =  ""fr-FR"";
        }else if (label == ""VI"") {
            culture =  ""vi-VN"";
        }else {
            culture = ""nl-NL"";
        }

        window.location.href = `/Home/SetLanguage?culture=${culture}&returnUrl=");

#nullable restore
#line 62 "/Views/Shared/LayoutParts/_LanguageSelect.cshtml"
                                                                       // Encoding keeps the "?" and "&" of the return URL
                                                                       // from splitting the outer query. For example,
                                                                       // /Orders?page=2 becomes %2FOrders%3Fpage%3D2. The
                                                                       // result is placed inside a JavaScript template
                                                                       // literal.
                                                                       Write(System.Net.WebUtility.UrlEncode(currentUrl));

#line default
#line hidden
#nullable disable

            WriteLiteral(@"`;
    }
</script>");
        }
        #pragma warning restore 1998
        /// <summary>
        /// The injected properties are set when the page is activated, before ExecuteAsync runs,
        /// and default! only silences nullable warnings. Html supplies the Kendo() entry point used
        /// above.
        /// </summary>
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
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<Pelbefen.Web.DTO.Settings.Configuration.LocalizationConfigurationDto> Html { get; private set; } = default!;
    }
}
#pragma warning restore 1591
