/*
 * Cleans HTML mail content. SanitizeHtmlMail builds an instance with the caller's allowed custom
 * tags and runs SanitizeMail. SanitizeMail cuts out style and script blocks with a regex, narrows
 * the markup to the body element when there is one, and passes the result to Sanitize. Sanitize
 * removes title elements, appends a shared random suffix to class names and to class selectors in
 * style blocks, and drops comments. It then recursively removes blacklisted elements and dangerous
 * attributes, and finally writes the tree back out through CloseTags. The returned text is
 * therefore rebuilt from the parsed tree rather than copied from the input markup.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using HtmlAgilityPack;

namespace Pelbefen.Utilities.Others;

public class HtmlSanitizer
{
    /// <summary>
    /// Void elements: CloseTags writes these as " /&gt;" when they have no children, instead of
    /// emitting a closing tag.
    /// </summary>
    private static readonly string[] SelfClosingTags = new[]
    {
        "br", "hr", "img", "input", "meta", "link", "source", "area", "base", "col",
        "embed", "track", "wbr", "param"
    };

    /// <summary>
    /// Properties that SanitizeStyle drops from inline style attributes, matched against the
    /// trimmed, lowercased property name.
    /// </summary>
    private static readonly string[] ForbiddenCssProperties = new[]
    {
        // Keine strukturellen Eingriffe in das Layout
        "position", "top", "left", "right", "bottom", "z-index", "transform", "float"
    };

    // all html 5 tags from  https://www.w3schools.com/tags/ref_byfunc.asp and https://developer.mozilla.org/en-US/docs/Web/HTML/Reference/Elements (appended)
    private static readonly string[] Html5Tags = new[]
        { "html", "base", "head", "link", "meta", "base", "link", "script", "style", "title", "style", "title", "body", "address", "article", "aside", "footer", "footer", "header", "h1", "h2", "h3", "h4", "h5", "h6", "h1", "h6", "hgroup", "main", "nav", "section", "search", "blockquote", "cite", "dd", "dt", "dl", "div", "dl", "dt", "dd", "dt", "dl", "dd", "dt", "dd", "figcaption", "figure", "figure", "figcaption", "hr", "li", "ol", "ul", "menu", "menu", "ul", "ul", "li", "ol", "p", "pre", "ul", "a", "abbr", "b", "b", "strong", "bdi", "bdo", "br", "cite", "code", "data", "time", "dfn", "p", "dt", "dd", "dfn", "em", "em", "i", "i", "kbd", "kbd", "mark", "q", "blockquote", "rp", "ruby", "rp", "rt", "rt", "rt", "ruby", "ruby", "s", "s", "s", "del", "ins", "samp", "small", "span", "span", "span", "strong", "sub", "sup", "time", "u", "var", "wbr", "area", "audio", "img", "map", "area", "track", "video", "video", "embed", "fencedframe", "iframe", "iframe", "object", "picture", "source", "img", "source", "svg", "math", "math", "canvas", "noscript", "script", "script", "del", "ins", "ins", "del", "caption", "col", "colgroup", "col", "colgroup", "colgroup", "table", "tbody", "tr", "td", "tr", "tfoot", "tr", "th", "tr", "thead", "tr", "th", "tr", "td", "th", "button", "datalist", "option", "fieldset", "label", "form", "input", "input", "label", "legend", "fieldset", "meter", "optgroup", "select", "option", "select", "optgroup", "datalist", "option", "output", "progress", "select", "selectedcontent", "option", "select", "textarea", "details", "summary", "dialog", "summary", "summary", "details", "slot", "template", "acronym", "big", "center", "content", "slot", "slot", "dir", "ul", "font", "frame", "frameset", "frameset", "frame", "image", "img", "marquee", "menuitem", "nobr", "noembed", "object", "noframes", "frame", "param", "object", "plaintext", "rb", "rb", "rtc", "rb", "ruby", "rb", "rt", "rtc", "shadow", "slot", "strike", "tt", "xmp", "o:p" };

    /// <summary>
    /// Extra element names that CloseTags keeps as real tags besides Html5Tags. They are compared
    /// with the lowercased tag name, so entries must be lowercase to match.
    /// </summary>
    public HashSet<string> CustomTags { get; set; } = new();
    /// <summary>
    /// Elements removed together with their whole subtree in SanitizeHtmlNode, matched on the exact
    /// node name.
    /// </summary>
    public HashSet<string> BlackList = new() { 
        "script", 
        "iframe", 
        "form", 
        "object", 
        "embed",
        "link",
        "head",
        "meta",
        "base"
        
    };

    /// <summary>
    /// SanitizeHtml Whitelist all tags from https://www.w3.org/TR/2013/WD-html5-20130925/index.html#elements
    /// </summary>
    /// <param name="html">html content</param>
    /// <param name="options"></param>
    /// <returns>sanitized html content</returns>
    public static string? SanitizeHtmlMail(string? html, HtmlSanitizerOptions? options = null)
    {
        // A null input returns null; null options give an empty custom tag set.
        return html == null
            ? null
            : new HtmlSanitizer
                {
                    CustomTags = options?.AllowedCustomTags ?? new HashSet<string>()
                }
                .SanitizeMail(html);
    }

    private string? SanitizeMail(string? html)
    {
        if (html == null) return null;

        // Singleline lets "." match line breaks, and the lazy ".+?" stops at the first closing
        // tag, so each style or script block is removed separately along with its contents.
        html = Regex.Replace(html, "(<style.+?</style>)|(<script.+?</script>)", "",
            RegexOptions.IgnoreCase | RegexOptions.Singleline);
        //extract only html body
        try
        {
            var doc = new HtmlDocument();
            doc.LoadHtml(html);
            var bodyNode = doc.DocumentNode.SelectSingleNode("//body");
            // Without a body element the whole input is kept, and a parsing failure here also
            // keeps the input unchanged.
            html = bodyNode?.OuterHtml ?? html;
        }
        catch
        {
        }

        return Sanitize(html);
    }

    private string? Sanitize(string? html)
    {
        // One random token per call, appended to class names both in attributes and in style
        // blocks so that they are renamed the same way.
        var randomPostfix = Path.GetRandomFileName();

        var document = new HtmlDocument();
        document.LoadHtml(html);

        var titleNodes = document.DocumentNode.SelectNodes("//title");
        if (titleNodes != null)
            foreach (var titleNode in titleNodes)
                titleNode.Remove();

        //change all style classes
        var nodesWithClass = document.DocumentNode.SelectNodes("//*[@class]");
        if (nodesWithClass != null)
            foreach (var node in nodesWithClass)
            {
                var classValue = node.GetAttributeValue("class", "");
                // Splits on single spaces, so "a b" becomes "a-SUFFIX b-SUFFIX"; a double space
                // creates an empty entry that also receives the suffix.
                var modifiedClasses = classValue.Split(' ')
                    .Select(c => c + "-" + randomPostfix)
                    .ToList();
                node.SetAttributeValue("class", string.Join(" ", modifiedClasses));
            }

        var styleNodes = document.DocumentNode.SelectNodes("//style");
        if (styleNodes != null)
            foreach (var node in styleNodes)
            {
                var cssContent = node.InnerHtml;
                var regex = new Regex(@"\.([^\s\{]+)", RegexOptions.IgnoreCase);
                node.InnerHtml = regex.Replace(cssContent, match => "." + match.Groups[1].Value + "-" + randomPostfix);
            }

        // Comments are copied into a list before removal so that the Descendants enumeration is
        // not changed while it runs. Comments starting with "<!DOCTYPE" are kept, and any failure
        // is ignored so that sanitising carries on.
        try
        {
            //remove all comments in document (conditionals might be used that are not parsed correctly)
            //should only be <!--[if mso]
            foreach (var comment in document.DocumentNode.Descendants()
                         .OfType<HtmlCommentNode>()
                         .Where(c => !c.Comment.StartsWith("<!DOCTYPE", StringComparison.OrdinalIgnoreCase))
                         .ToList())
                comment.Remove();
        }
        catch
        {
            // ignored
        }

        //sanitize recursive
        SanitizeHtmlNode(document.DocumentNode);

        //close all tags which are not closed (single tags are ok): https://html.spec.whatwg.org/#void-elements
        // This is important to prevent parsing issues in email clients
        string? finalHtml = null;
        // The returned HTML is the text CloseTags writes, not document.OuterHtml.
        using (var stringWriter = new StringWriter())
        {
            CloseTags(document.DocumentNode, stringWriter);
            finalHtml = stringWriter.ToString();
        }

        document = null;
        return finalHtml;
    }

    /// <summary>
    /// Walks the tree depth-first and removes a blacklisted element with all its children without
    /// visiting them. For other elements, attributes are checked from last to first so removals do
    /// not shift indices still to be visited. Names starting with "on" and values containing
    /// "javascript:" after normalising are removed, style is cleaned by SanitizeStyle, and class is
    /// removed. Children are also processed from last to first, because a child may remove itself
    /// from the list.
    /// </summary>
    private void SanitizeHtmlNode(HtmlNode node)
    {
        if (node.NodeType == HtmlNodeType.Element)
        {
            if (BlackList.Contains(node.Name))
            {
                node.Remove();
                return;
            }

            if (node.Name == "style" && string.IsNullOrEmpty(node.InnerText))
                if (node.InnerHtml.Contains("expression") || node.InnerHtml.Contains("javascript:"))
                    node.ParentNode.RemoveChild(node);

            if (node.HasAttributes)
            {
                for (var i = node.Attributes.Count - 1; i >= 0; i--)
                {
                    var attribute = node.Attributes[i];

                    var attributeName = attribute.Name.ToLower();
                    var attributeValue = attribute.Value.ToLower();
                    // Keeps only characters above space except DEL, so "Java Script :" lowercased
                    // becomes "javascript:" and is caught by the check below.
                    attributeValue = new string((from c in attributeValue
                        where c > ' ' && c != 127
                        select c).ToArray()); //Workaround: HTML5 allows control characters between javascript and :

                    if (attributeName.StartsWith("on"))
                        node.Attributes.Remove(attribute); // is inline javascript
                    else if (attributeValue != null && attributeValue.Contains("javascript:"))
                        node.Attributes.Remove(attribute); // is inline javascript
                    else if (attributeName == "style")
                    {
                        var sanitizedStyle = SanitizeStyle(attribute.Value);
                        // If the cleaned style is empty, the attribute is removed instead of being
                        // left as an empty style.
                        if (string.IsNullOrWhiteSpace(sanitizedStyle))
                            node.Attributes.Remove(attribute);
                        else
                            attribute.Value = sanitizedStyle;
                    }
                    else if (attributeName == "class" && attributeValue != null)
                        node.Attributes.Remove(attribute); // is inline class every class will be change for emails
                }

                if (node.Id != null) node.Attributes.Remove("id");
            }
        }

        //recursive
        if (node.HasChildNodes)
            for (var i = node.ChildNodes.Count - 1; i >= 0; i--)
                SanitizeHtmlNode(node.ChildNodes[i]);
    }

    /// <summary>
    /// Returns null or whitespace input unchanged. The whole style is rejected if it contains
    /// "expression", "javascript:" or "vbscript:" (case-sensitive). Otherwise it keeps only
    /// declarations that split on ':' into exactly two parts and whose property is not forbidden,
    /// then joins them with "; " and adds a trailing semicolon. For example, "color:red;
    /// position:absolute; top:0" gives "color:red;". A declaration whose value contains a colon has
    /// more than two parts and is dropped.
    /// </summary>
    private static string SanitizeStyle(string? style)
    {
        if (string.IsNullOrWhiteSpace(style))
            return style;

        //prevent ie expression in css
        if (style.Contains("expression") || style.Contains("javascript:") || style.Contains("vbscript:"))
            return string.Empty;

        var safeStyles = style.Split(';', StringSplitOptions.RemoveEmptyEntries)
            .Where(rule =>
            {
                var parts = rule.Split(':');
                if (parts.Length != 2)
                    return false;

                var property = parts[0].Trim().ToLower();
                return !ForbiddenCssProperties.Contains(property);
            });

        var cleanedStyle = string.Join("; ", safeStyles);
        if (!string.IsNullOrEmpty(cleanedStyle) && !cleanedStyle.EndsWith(";"))
            cleanedStyle += ";";

        return cleanedStyle;
    }

    /// <summary>
    /// Writes elements found in Html5Tags or CustomTags (compared lowercased) as real tags. Their
    /// attributes are quoted, with double quotes escaped as &amp;quot;, attributes whose names
    /// contain a backslash are skipped, and an explicit closing tag is added. Any other element
    /// becomes escaped text such as "&amp;lt;name attr&amp;gt;" that lists only attribute names,
    /// followed by its rendered children and no closing text. Text nodes are written through
    /// InnerText and comments are wrapped in comment markers again; other node types produce no
    /// output.
    /// </summary>
    private void CloseTags(HtmlNode node, TextWriter writer)
    {
        switch (node.NodeType)
        {
            case HtmlNodeType.Document:
                foreach (var contentNode in node.ChildNodes) CloseTags(contentNode, writer);
                break;

            case HtmlNodeType.Element:
                var tag = node.Name;
                // The CustomTags.Any() test only skips the lookup; an empty set would not match
                // anyway.
                if (!(Array.Exists(Html5Tags, x => x == tag.ToLower()) || (CustomTags.Any() && CustomTags.Contains(tag.ToLower()))))
                {
                    writer.Write("&lt;" + tag);
                    if (node.Attributes.Any())
                        writer.Write(" " + string.Join(" ", node.Attributes.Select(x => x.Name)));

                    writer.Write("&gt;");
                    foreach (var child in node.ChildNodes) CloseTags(child, writer);
                }
                else
                {
                    writer.Write("<" + tag);

                    var attributes = node.Attributes.Where(x => !x.Name.Contains("\\"));
                    foreach (var contentAttribute in attributes) 
                        writer.Write($" {contentAttribute.Name}=\"{contentAttribute.Value?.Replace("\"", "&quot;")}\"");

                    // A void element that has children falls through and gets a normal closing
                    // tag.
                    if (!node.HasChildNodes && Array.Exists(SelfClosingTags, x => x == tag.ToLower()))
                    {
                        writer.Write(" />");
                        break;
                    }

                    writer.Write(">");
                    foreach (var child in node.ChildNodes) CloseTags(child, writer);

                    writer.Write("</" + tag + ">");
                }

                break;
            case HtmlNodeType.Text:
                writer.Write(node.InnerText);
                break;
            case HtmlNodeType.Comment:
                writer.Write("<!--" + node.InnerText + "-->");
                break;
        }
    }
}
