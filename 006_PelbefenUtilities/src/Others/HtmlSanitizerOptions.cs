using System.Collections.Generic;

namespace Pelbefen.Utilities.Others;

/// <summary>
/// Settings for HtmlSanitizer.SanitizeHtmlMail.
/// </summary>
public class HtmlSanitizerOptions
{
    /// <summary>
    /// Tag names, beyond HTML5, that are written as tags instead of being escaped.
    /// </summary>
    public HashSet<string> AllowedCustomTags { get; set; } = new();
}
