/*
 * Builds the markup for links that show a hover icon, as raw HTML strings for Razor views. Each
 * helper HTML-encodes the visible text and the URL with the default encoder before putting them
 * into the markup. The result is wrapped in HtmlString, so Razor writes it as is. When isLink is
 * false, every helper gives back a plain span with the same encoded text and no icon, so callers
 * can switch one flag instead of changing markup. The link class and the icon class are shared by
 * all helpers, so the markup and the stylesheet must keep them in step.
 */
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;
using System.Text.Encodings.Web;

namespace Pelbefen.Web.Console.Extensions.HtmlExtensions;

/// <summary>
/// Renders the shared "link with hover icon" markup (matches NuGetListLink.cshtml and .link-with-hover-icon CSS).
/// </summary>
public static class HoverLinkIconExtensions
{
    /// <summary>
    /// Public so views and scripts can select these links by the same class name.
    /// </summary>
    public const string LinkClass = "link-with-hover-icon";
    private const string IconClass = "link-with-hover-icon-icon";

    /// <summary>Icon only: <c>&lt;i class="far fa-arrow-up-right-from-square link-with-hover-icon-icon"&gt;&lt;/i&gt;</c></summary>
    public static IHtmlContent HoverLinkIcon(this IHtmlHelper html)
    {
        return new HtmlString(
            $"<i class=\"far fa-arrow-up-right-from-square {IconClass}\"></i>");
    }

    /// <summary>Link with URL and visible text plus icon (DotNetSetupLinks, packagesDownload).</summary>
    public static IHtmlContent HoverLink(this IHtmlHelper html, string url, string value, bool isLink = true)
    {
        // Encoding is needed here because the HtmlString below is emitted unescaped; for example,
        // a value of "a<b" is rendered as "a&lt;b".
        var encodedValue = HtmlEncoder.Default.Encode(value);
        if (!isLink)
        {
            return new HtmlString($"<span>{encodedValue}</span>");
        }

        // The URL is encoded as well, because it goes inside a double-quoted href attribute.
        var encodedUrl = HtmlEncoder.Default.Encode(url);
        // The link and the icon sit inside one anchor, so hovering over the text also reaches the
        // icon for the hover styling.
        return new HtmlString(
            $"<a href=\"{encodedUrl}\" class=\"k-button-link {LinkClass}\">\r\n    {encodedValue}\r\n    <i class=\"far fa-arrow-up-right-from-square {IconClass}\"></i>\r\n</a>");
    }

    /// <summary>Link with ID attribute and icon (for referencing with jQuery selectors).</summary>
    public static IHtmlContent HoverLink(this IHtmlHelper html, string url, string value, bool isLink = true, string? id = null)
    {
        var encodedValue = HtmlEncoder.Default.Encode(value);
        if (!isLink)
        {
            // The id attribute is left out entirely when id is null or empty, so no empty id="" is
            // written.
            var idAttrNoLink = string.IsNullOrEmpty(id) ? string.Empty : $" id=\"{HtmlEncoder.Default.Encode(id)}\"";
            return new HtmlString($"<span{idAttrNoLink}>{encodedValue}</span>");
        }

        var encodedUrl = HtmlEncoder.Default.Encode(url);
        // Same id rule as the span branch: the attribute is written only for a non-empty id, and
        // the value is encoded.
        var idAttr = string.IsNullOrEmpty(id) ? string.Empty : $" id=\"{HtmlEncoder.Default.Encode(id)}\"";
        return new HtmlString(
            $"<a{idAttr} href=\"{encodedUrl}\" class=\"k-button-link {LinkClass}\">\r\n    {encodedValue}\r\n    <i class=\"far fa-arrow-up-right-from-square {IconClass}\"></i>\r\n</a>");
    }

    /// <summary>Link with URL and visible text only, no icon (NuGetListLink when StableVersionIcon not shown).</summary>
    public static IHtmlContent HoverLinkWithoutIcon(this IHtmlHelper html, string url, string value, bool isLink = true)
    {
        var encodedValue = HtmlEncoder.Default.Encode(value);
        if (!isLink)
        {
            return new HtmlString($"<span>{encodedValue}</span>");
        }

        var encodedUrl = HtmlEncoder.Default.Encode(url);
        // Uses the color-primary class in place of k-button-link and adds no icon element, but
        // keeps LinkClass so the shared styling still applies.
        return new HtmlString($"<a href=\"{encodedUrl}\" class=\"color-primary {LinkClass}\">{encodedValue}</a>");
    }
}
