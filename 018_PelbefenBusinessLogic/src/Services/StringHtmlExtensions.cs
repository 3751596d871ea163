using HtmlAgilityPack;

namespace Pelbefen.BusinessLogic.Services;

/// <summary>
/// Turns HTML bodies into the plain text sent to outside trackers (Jira issues and comments).
/// </summary>
public static class StringHtmlExtensions
{
    /// <summary>
    /// Drops the tags of <paramref name="html"/> and keeps its text; each image becomes the text that
    /// <paramref name="imageReplacement"/> gives for it (an image it cannot describe is dropped).
    /// Entities are left encoded: callers decode them.
    /// </summary>
    public static string StripHtmlAndTryReplaceImages(this string html, Func<HtmlNode, string> imageReplacement)
    {
        if (string.IsNullOrEmpty(html))
        {
            return html;
        }

        var document = new HtmlDocument();
        document.LoadHtml(html);
        foreach (var node in document.DocumentNode.SelectNodes("//script|//style")?.ToList() ?? [])
        {
            node.Remove();
        }
        foreach (var image in document.DocumentNode.SelectNodes("//img")?.ToList() ?? [])
        {
            string text;
            try
            {
                text = imageReplacement(image) ?? string.Empty;
            }
            catch (Exception)
            {
                text = string.Empty;
            }
            image.ParentNode.ReplaceChild(document.CreateTextNode(text), image);
        }
        return document.DocumentNode.InnerText;
    }
}
