/*
 * Renders a widget-shell element as a dashboard widget: an outer div holding a header with the
 * title and optional icon, and a body div holding the element's rendered child content. The title
 * becomes a link when TitleUrl is set.
 */
using Microsoft.AspNetCore.Razor.TagHelpers;
using System.Net;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Views.Partial.Dashboards
{
    [HtmlTargetElement("widget-shell")]
    public class WidgetShellTagHelper : TagHelper
    {
        public string Title { get; set; }
        public string TitleUrl { get; set; }  // href optional
        public string Icon { get; set; }  // bootstrap oder eigene CSS-classe
        public string Id { get; set; }

        public override async Task ProcessAsync(TagHelperContext context, TagHelperOutput output)
        {
            // Child content is rendered first and inserted unchanged as HTML into the body div.
            var childHtml = await output.GetChildContentAsync();
            var bodyContent = childHtml.GetContent();

            output.TagName = "div";
            // SetAttribute replaces any class written on the element, so the outer div carries
            // only the widget class.
            output.Attributes.SetAttribute("class", "dashboard-widget");

            if (!string.IsNullOrEmpty(Id))
            {
                output.Attributes.SetAttribute("id", Id);
            }

            // Icon classes are inserted without encoding; an empty Icon produces no icon element.
            var iconHtml = string.IsNullOrEmpty(Icon)
                ? ""
                : $"<i class=\"{Icon} dashboard-widget-heading-icon\"></i>";

            var encodedTitle = WebUtility.HtmlEncode(Title); // WebUtility.HtmlEncode prevents HTML injection
            var titleHtml = string.IsNullOrEmpty(TitleUrl)
                ? encodedTitle
                : $"<a href=\"{WebUtility.HtmlEncode(TitleUrl)}\">{encodedTitle}</a>";


            output.Content.SetHtmlContent($@"
            <div class=""dashboard-widget-header"">
                <h2 class=""dashboard-widget-heading"">{titleHtml}</h2>
                {iconHtml}
            </div>
            <div class=""px-1 dashboard-widget-body"">{bodyContent}</div>");
        }
    }
}
