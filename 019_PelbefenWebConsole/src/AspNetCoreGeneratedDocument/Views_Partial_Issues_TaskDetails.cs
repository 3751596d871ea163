/*
 * Renders a task's details fragment. It writes the model's description as raw markup. Only when a
 * completing person is set, it adds a separator, a link to that person's details page and the
 * completion date. The model is dynamic, so every member lookup is resolved at run time. The
 * injected properties are filled in before ExecuteAsync runs, and it relies on Localizer and Html.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Threading.Tasks;
    using Flurl;
    using Kendo.Mvc;
    using Kendo.Mvc.UI;
    using Kendo.Mvc.UI.Fluent;
    using Microsoft.AspNetCore.Antiforgery;
    using Microsoft.AspNetCore.Html;
    using Microsoft.AspNetCore.Http;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Abstractions;
    using Microsoft.AspNetCore.Mvc.Localization;
    using Microsoft.AspNetCore.Mvc.Razor;
    using Microsoft.AspNetCore.Mvc.Razor.Internal;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using Microsoft.AspNetCore.Routing;
    using Microsoft.Extensions.Configuration;
    using Microsoft.Extensions.Diagnostics.HealthChecks;
    using Microsoft.Extensions.Hosting;
    using Microsoft.Extensions.Localization;
    using Microsoft.Extensions.Logging;
    using Microsoft.Extensions.Options;
    using Pelbefen.Web.Console.Services.Navigation;

    [Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Partial/Issues/TaskDetails.cshtml")]
    internal sealed class Views_Partial_Issues_TaskDetails : RazorPage<dynamic>
    {
        #pragma warning disable 1998
        public async override Task ExecuteAsync()
        {
            // A model without Description or CompletedBy fails here at run time with a binder
            // exception, not at build time.
            var item = this.Model;

            WriteLiteral("\r\n");
            // Html.Raw skips HTML encoding, so markup inside Description reaches the page
            // unchanged.
            Write(Html.Raw(item.Description));
            WriteLiteral("\r\n\r\n");

            // When CompletedBy is null, output stops after the description and blank lines.
            if (item.CompletedBy != null)
            {
                WriteLiteral("    <hr aria-hidden=\"true\" />\r\n    <p class=\"text-muted\">");
                Write(Localizer["Completed by:"]);
                WriteLiteral(" <a");
                // The href is built from two parts: a literal prefix, then the encoded id. An id
                // of 42 yields /Persons/Details?id=42.
                BeginWriteAttribute("href", " href=\"", 240, "\"", 288, 2);
                WriteAttributeValue("", 247, "/Persons/Details?id=", 247, 20, true);
                WriteAttributeValue("", 267, item.CompletedBy.Id, 267, 21, false);
                EndWriteAttribute();
                WriteLiteral(">");
                // Unlike Description, FullName goes through Write and is HTML-encoded.
                Write(item.CompletedBy.FullName);
                WriteLiteral("</a></p>\r\n    <p class=\"text-muted\">");
                Write(Localizer["Completed date:"]);
                WriteLiteral(" ");
                Write(item.CompletedDate);
                WriteLiteral("</p>\r\n");
            }
        }
        #pragma warning restore 1998

        /// <summary>
        /// Entries such as "Completed by:" are resolved for this view, and a missing entry falls
        /// back to the key text itself.
        /// </summary>
        [RazorInject]
        public IViewLocalizer Localizer { get; private set; }

        [RazorInject]
        public PageNavigationService PageNavigation { get; private set; }

        [RazorInject]
        public IModelExpressionProvider ModelExpressionProvider { get; private set; }

        [RazorInject]
        public IUrlHelper Url { get; private set; }

        [RazorInject]
        public IViewComponentHelper Component { get; private set; }

        [RazorInject]
        public IJsonHelper Json { get; private set; }

        [RazorInject]
        public IHtmlHelper<dynamic> Html { get; private set; }
    }
}
#pragma warning restore 1591
