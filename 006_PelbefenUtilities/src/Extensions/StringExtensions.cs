using System.Net.Mail;
using HtmlAgilityPack;

namespace Pelbefen.Utilities.Extensions;

/// <summary>
/// Text helpers used when reading mail bodies, subjects and HTML templates.
/// </summary>
public static class StringExtensions
{
    /// <summary>
    /// The text between the first occurrence of <paramref name="start"/> and the next
    /// <paramref name="end"/> after it; null when either marker is missing.
    /// </summary>
    public static string BetweenFirstOccurrence(this string text, string start, string end)
    {
        if (text == null)
        {
            return null;
        }

        int from = text.IndexOf(start, StringComparison.Ordinal);
        if (from < 0)
        {
            return null;
        }

        from += start.Length;
        int to = text.IndexOf(end, from, StringComparison.Ordinal);
        return to < 0 ? null : text.Substring(from, to - from);
    }

    /// <summary>
    /// True when the whole text is one mail address (no display name, no surrounding text).
    /// </summary>
    public static bool IsValidEmailAddress(this string text)
    {
        if (string.IsNullOrWhiteSpace(text))
        {
            return false;
        }

        string trimmed = text.Trim();
        return MailAddress.TryCreate(trimmed, out MailAddress address) && address.Address == trimmed;
    }

    /// <summary>
    /// Every start index of <paramref name="value"/> in the text, left to right, without overlaps.
    /// </summary>
    public static IEnumerable<int> AllIndexesOf(this string text, string value)
    {
        if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(value))
        {
            yield break;
        }

        int index = text.IndexOf(value, StringComparison.Ordinal);
        while (index >= 0)
        {
            yield return index;
            index = text.IndexOf(value, index + value.Length, StringComparison.Ordinal);
        }
    }

    /// <summary>
    /// The img elements of an HTML text (callers pick the "cid:" ones that refer to stored
    /// resources). An empty list for empty text.
    /// </summary>
    public static List<HtmlNode> GetInlineImageHtmlNodes(this string html)
    {
        if (string.IsNullOrWhiteSpace(html))
        {
            return new List<HtmlNode>();
        }

        var document = new HtmlDocument();
        document.LoadHtml(html);
        return document.DocumentNode.Descendants("img").ToList();
    }
}
