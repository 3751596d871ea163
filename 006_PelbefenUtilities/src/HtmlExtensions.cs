/*
 * Renders lists of backslash-separated paths as one nested HTML unordered list. BuildTree first
 * folds every path into a tree of Node objects and merges equal leading parts. Write then walks
 * that tree depth-first and appends the markup to a single StringBuilder. Both public methods take
 * this same path and differ only in whether the item text is wrapped in a styled span.
 */
using System.Net;
using System.Text;
using Microsoft.AspNetCore.Html;

namespace Pelbefen.Utilities;

/// <summary>
/// HTML for values that hold backslash-separated paths (e.g. "Company\Department\Team"): the
/// paths are merged into one nested list, so shared leading parts are shown once.
/// </summary>
public static class HtmlExtensions
{
    public static HtmlString GenerateTreeHTML(List<string> pathItems, string styleForUl, string styleForList)
        => new HtmlString(BuildTree(pathItems, styleForUl, styleForList, null));

    /// <summary>
    /// Same tree as GenerateTreeHTML, with the item text in grey.
    /// </summary>
    public static HtmlString GenerateGreyTreeHTML(List<string> pathItems, string styleForUl, string styleForList)
        => new HtmlString(BuildTree(pathItems, styleForUl, styleForList, "color: grey"));

    private sealed class Node
    {
        /// <summary>
        /// Children are kept as a list of pairs rather than a dictionary, so they render in the
        /// order their names first appeared.
        /// </summary>
        public readonly List<(string Name, Node Child)> Children = new();
    }

    private static string BuildTree(IEnumerable<string> pathItems, string styleForUl, string styleForList, string? textStyle)
    {
        var root = new Node();
        foreach (var path in pathItems ?? Enumerable.Empty<string>())
        {
            var node = root;
            // Whitespace-only parts are dropped and the rest are trimmed, so "A\ B" and "A\B"
            // share both nodes; a path made only of separators adds nothing.
            foreach (var part in path.Split('\\', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Trim()).Where(p => p.Length > 0))
            {
                var existing = node.Children.FirstOrDefault(c => c.Name == part);
                // A name not yet present gives the default tuple, whose Child is null, so a new
                // node is added; names are compared case-sensitively.
                if (existing.Child is null)
                {
                    existing = (part, new Node());
                    node.Children.Add(existing);
                }
                node = existing.Child;
            }
        }

        var html = new StringBuilder();
        Write(root, html, styleForUl, styleForList, textStyle);
        return html.ToString();
    }

    private static void Write(Node node, StringBuilder html, string styleForUl, string styleForList, string? textStyle)
    {
        // Leaves emit no empty list element, and a null or empty input yields an empty string.
        if (node.Children.Count == 0)
            return;

        html.Append("<ul style=\"").Append(WebUtility.HtmlEncode(styleForUl)).Append("\">");
        foreach (var (name, child) in node.Children)
        {
            html.Append("<li style=\"").Append(WebUtility.HtmlEncode(styleForList)).Append("\">");
            if (textStyle is null)
                html.Append(WebUtility.HtmlEncode(name));
            else
                html.Append("<span style=\"").Append(textStyle).Append("\">").Append(WebUtility.HtmlEncode(name)).Append("</span>");
            Write(child, html, styleForUl, styleForList, textStyle);
            html.Append("</li>");
        }
        html.Append("</ul>");
    }
}
