/*
 * Moves base64 data-URI images out of HTML and into file attachments. Each img whose src has a
 * "data:" content type and a base64 payload is decoded into a FormFile backed by a MemoryStream
 * and added to the caller's FormFileBag. Its src is rewritten to "cid:" plus the generated file
 * name. The rewritten HTML is returned, and images without inline data are left as they are.
 */
using System;
using System.Collections.Generic;
using System.IO;
using HtmlAgilityPack;
using Microsoft.AspNetCore.Http;

namespace Pelbefen.Utilities.Others;

public class InlineImageReplacer
{
    public string ReplaceWithLinks(string content, FormFileBag files)
    {
        // Null, empty or whitespace content is returned unchanged, without being parsed.
        if (string.IsNullOrWhiteSpace(content)) return content;

        var document = new HtmlDocument();
        document.LoadHtml(content);
        var inlineImages = GetImages(document) ?? new List<HtmlNode>();
        foreach (var img in inlineImages)
        {
            var form = FileFromTag(img);
            if (form != null)
            {
                img.SetAttributeValue("src", $"cid:{form.File.FileName}");
                files.Add(form);
            }
        }

        return document.DocumentNode.OuterHtml;
    }

    private static FormFileAndStream FileFromTag(HtmlNode tag)
    {
        var dataString = GetSrcInlineData(tag);
        var contentType = GetContentTypeInlineData(tag);
        if (contentType == null || dataString == null) return null;

        // Malformed base64 makes Convert.FromBase64String throw FormatException, which propagates
        // out of ReplaceWithLinks.
        var inlineData = Convert.FromBase64String(dataString);
        // A new GUID-based name for each image is used both as the file name and, through the src
        // rewrite, as the content id.
        var fileName = $"issueAtt{Guid.NewGuid()}";
        var stream = new MemoryStream(inlineData);
        return new FormFileAndStream(stream, new FormFile(stream, 0, inlineData.Length, fileName, fileName)
        {
            Headers = new HeaderDictionary(),
            ContentType = contentType
        });
    }

    private static List<HtmlNode> GetImages(HtmlDocument document)
    {
        var tagsList = document.DocumentNode.SelectNodes("//img");
        return tagsList == null ? null : new List<HtmlNode>(tagsList);
    }

    public static string GetSrcInlineData(HtmlNode image)
    {
        var tagMatch = image.GetAttributeValue("src", null);
        if (tagMatch == null) return null;

        const string offsetString = "base64,";
        var offsetStart = tagMatch.IndexOf(offsetString);

        if (!(tagMatch != null && offsetStart != -1)) return null;

        var offset = offsetStart + offsetString.Length;
        // Takes everything after the first "base64,", so "data:image/png;base64,iVBO" yields
        // "iVBO".
        return tagMatch[offset..];
    }

    private static string GetContentTypeInlineData(HtmlNode image)
    {
        var tagMatch = image.GetAttributeValue("src", null);
        if (tagMatch == null) return null;
        // Sources starting with "blob:applewebdata" yield no content type, so those images stay as
        // they are.
        if (tagMatch.ToLower().StartsWith("blob:applewebdata")) return null;

        const string dataString = "data:";
        var offsetStart = tagMatch.IndexOf(dataString);
        if (offsetStart == -1) return null;

        const string offsetString = ";";
        var offsetEnd = tagMatch.IndexOf(offsetString);
        if (offsetEnd == -1) return null;

        var offsetDataString = offsetStart + dataString.Length;
        var offsetOffsetString = offsetEnd - offsetDataString;

        // Takes the text between "data:" and the first ';', so "data:image/png;base64,..." gives
        // "image/png".
        return tagMatch.Substring(offsetDataString, offsetOffsetString);
    }
}
