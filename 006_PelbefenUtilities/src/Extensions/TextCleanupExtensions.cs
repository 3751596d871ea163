using System.Text.RegularExpressions;

namespace Pelbefen.Utilities.Extensions;

/// <summary>
/// Text clean-up used when message contents are built (SMS, JSON payloads, labels).
/// </summary>
public static class TextCleanupExtensions
{
    private static readonly Regex HtmlTag = new("<[^>]*>", RegexOptions.Compiled);
    private static readonly Regex MultipleSpaces = new("[ ]{2,}", RegexOptions.Compiled);
    private static readonly Regex LineBreaks = new(@"\r\n|\r|\n", RegexOptions.Compiled);
    private static readonly Regex WhiteSpace = new(@"\s+", RegexOptions.Compiled);

    /// <summary>
    /// Escapes the text for use inside a JSON string literal (without the surrounding quotes).
    /// </summary>
    public static string EscapeForJsonString(this string text)
    {
        if (string.IsNullOrEmpty(text))
            return text;

        string quoted = Newtonsoft.Json.JsonConvert.ToString(text);
        return quoted.Substring(1, quoted.Length - 2);
    }

    /// <summary>
    /// Removes HTML tags, leaving the text between them.
    /// </summary>
    public static string StripHTML(this string text)
    {
        return string.IsNullOrEmpty(text) ? text : HtmlTag.Replace(text, string.Empty);
    }

    public static string ReplaceLineBreaks(this string text, string replacement)
    {
        return string.IsNullOrEmpty(text) ? text : LineBreaks.Replace(text, replacement ?? string.Empty);
    }

    /// <summary>
    /// Collapses each run of two or more spaces into the replacement.
    /// </summary>
    public static string ReplaceMultipleSpaces(this string text, string replacement)
    {
        return string.IsNullOrEmpty(text) ? text : MultipleSpaces.Replace(text, replacement ?? string.Empty);
    }

    /// <summary>
    /// Trims the text and turns each run of white space into a dash ("needs review" -> "needs-review").
    /// </summary>
    public static string ReplaceWhiteSpaceWithDash(this string text)
    {
        return string.IsNullOrEmpty(text) ? text : WhiteSpace.Replace(text.Trim(), "-");
    }

    /// <summary>
    /// Joins the values that are not null, empty or white space.
    /// </summary>
    public static string JoinNonEmpty(this IEnumerable<string> values, string separator)
    {
        return values == null ? string.Empty : string.Join(separator, values.Where(v => !string.IsNullOrWhiteSpace(v)));
    }

    public static bool IsNullOrEmpty(this string? text)
    {
        return string.IsNullOrEmpty(text);
    }
}
