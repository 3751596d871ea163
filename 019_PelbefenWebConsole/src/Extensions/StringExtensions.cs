/*
 * String helpers for views: capitalising, cutting text between markers, turning bare URLs into
 * anchors, and preparing format strings and attribute values for Kendo widgets. AutoLink splits
 * the text around existing anchors and links only the plain text between them.
 */
using System.Net;
using System.Text.RegularExpressions;

namespace Pelbefen.Web.Console.Extensions
{
    
    public static class StringExtensions
    {
        
        /// <summary>
        /// Null and empty input throw. Otherwise only the first character is uppercased with the
        /// current culture, for example "abc" becomes "Abc".
        /// </summary>
        public static string FirstCharToUpper(this string input) =>
            input switch
            {
                null => throw new ArgumentNullException(nameof(input)),
                "" => throw new ArgumentException($"{nameof(input)} cannot be empty", nameof(input)),
                _ => input.First().ToString().ToUpper() + input[1..]
            };

        
        public static string GetSubstringByString(this string input, string a, string b)
        {
            // Uses the first occurrence of each marker. For example, with "x[abc]y", "[" and "]":
            // the start is 1+1=2 and the length is 5-1-1=3, which gives "abc".
            return input.Substring(input.IndexOf(a) + a.Length, input.IndexOf(b) - input.IndexOf(a) - a.Length);
        }
        
        private static readonly Regex UrlRegex = new(
            @"(?:(http|https)://[^\s<]+|www\.[^\s<]+)",
            RegexOptions.IgnoreCase);

        
        private static readonly Regex AnchorRegex = new(
            @"<a\b[^>]*>.*?</a>",
            RegexOptions.IgnoreCase | RegexOptions.Singleline);
        /// <summary>
        /// Any exception returns the input unchanged, so a failure shows the original text instead
        /// of an error.
        /// </summary>
        public static string AutoLink(string input)
        {
            try
            {
                if (string.IsNullOrEmpty(input))
                    return input;
                
                return AnchorRegex.Replace(input, match =>
                {
                    return match.Value;
                }).SplitByAnchorsAndRebuild();
            }
            catch
            {
                return input;
            }
        }

        private static string SplitByAnchorsAndRebuild(this string input)
        {
            var parts = AnchorRegex.Split(input);
            var anchors = AnchorRegex.Matches(input);

            string result = "";
            int anchorIndex = 0;

            foreach (var part in parts)
            {
                // Existing anchors are never passed to this replace, so links that are already in
                // the text are not wrapped a second time.
                var replaced = UrlRegex.Replace(part, match =>
                {
                    string url = match.Value;

                    // add https:// for www. links
                    string href = url.StartsWith("www.", StringComparison.OrdinalIgnoreCase)
                        ? "https://" + url
                        : url;

                    string display = WebUtility.HtmlEncode(url);
                    string encodedHref = WebUtility.HtmlEncode(href);

                    return $"<a href=\"{encodedHref}\" target=\"_blank\" rel=\"noopener noreferrer\">{display}</a>";
                });

                result += replaced;

                if (anchorIndex < anchors.Count)
                {
                    result += anchors[anchorIndex++].Value;
                }
            }

            return result;
        }
        
        /// <summary>
        /// Turns a .NET composite format such as "{0:yyyy.MM.dd.}" into "yyyy.MM.dd." for Kendo,
        /// and removes backslash escapes. Any other non-blank string is returned unchanged, and
        /// blank input gives null.
        /// </summary>
        public static string? ExtractKendoFormat(this string netFormat)
        {
            if (string.IsNullOrWhiteSpace(netFormat))
                return null;

            // Matches patterns like: {0:yyyy.MM.dd.}
            var match = System.Text.RegularExpressions.Regex.Match(
                netFormat,
                @"^\{0:(.+)\}$"
            );

            if (!match.Success)
                return netFormat; // already a Kendo style format

            // Extract inner content: yyyy.MM.dd.
            var inner = match.Groups[1].Value;

            // Remove escaping backslashes
            inner = inner.Replace("\\", "");

            return inner;
        }

        /// <summary>
        /// Null becomes empty. The ampersand is replaced first so the entities added later are not
        /// encoded twice. The hash is escaped with a backslash because Kendo templates treat # as a
        /// code marker.
        /// </summary>
        public static string EncodeForKendoAttr(this string? s)
            => (s ?? string.Empty)
                .Replace("&", "&amp;")
                .Replace("<", "&lt;")
                .Replace(">", "&gt;")
                .Replace("'", "&apos;")
                .Replace("\"", "&quot;")
                .Replace("#", "\\#");
    }
}
