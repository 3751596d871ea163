/*
 * Produces plain text from HTML. It parses the input with HtmlAgilityPack and removes script and
 * style elements. It puts a line break before each br, p, div, li and tr element, then
 * HTML-decodes the remaining text and trims it. Null or empty input gives an empty string.
 */
using System.Net;
using HtmlAgilityPack;

namespace Pelbefen.Utilities.Others;

/// <summary>
/// Turns HTML content into the plain text kept beside it for search and previews.
/// </summary>
public static class HtmlHelper
{
    public static string ConvertToPlainText(string? html)
    {
        if (string.IsNullOrEmpty(html))
        {
            return string.Empty;
        }
        var document = new HtmlDocument();
        document.LoadHtml(html);
        // SelectNodes returns null when nothing matches, hence the empty fallback.
        foreach (var node in document.DocumentNode.SelectNodes("//script|//style") ?? Enumerable.Empty<HtmlNode>())
        {
            node.Remove();
        }
        foreach (var node in document.DocumentNode.SelectNodes("//br|//p|//div|//li|//tr") ?? Enumerable.Empty<HtmlNode>())
        {
            node.ParentNode.InsertBefore(document.CreateTextNode(Environment.NewLine), node);
        }
        return WebUtility.HtmlDecode(document.DocumentNode.InnerText).Trim();
    }
}
