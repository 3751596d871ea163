/*
 * Turns inline image references in stored HTML into embedded base64 data URIs, and renders one
 * stored image as a width-limited PNG img tag. Both paths look up a FileResource through the
 * repository on the shared DAOContext. They then read its bytes through a FileResourceService
 * built on that same context. ReplaceImagesToBase64 rewrites each img whose src starts with cid:,
 * while FRGetImageBase64Content loads by id, resizes and re-encodes before wrapping the result in
 * markup.
 */
using HtmlAgilityPack;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities;
using Pelbefen.Shared.Common;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Formats.Png;
using SixLabors.ImageSharp.Processing;

namespace Pelbefen.BusinessLogic.Services.Other;

public class InLineImageReplacingService
{
    private readonly DAOContext context;

    public InLineImageReplacingService(DAOContext context)
    {
        this.context = context;
    }

    /// <summary>
    /// Notification html content is loaded from DB and has embedded image in the html cid.
    /// This needs to be replaced by base 64 string to work correctly.
    /// </summary>
    public async Task<string> ReplaceImagesToBase64(string content)
    {
        if (string.IsNullOrWhiteSpace(content)) return content;

        var doc = new HtmlDocument();
        doc.LoadHtml(content);

        // SelectNodes yields null when the document has no img element, so the empty list makes
        // the loop do nothing.
        var images = GetImages(doc) ?? new();

        foreach (var tag in images)
        {
            var src = tag.GetAttributeValue("src", "");
            // Only cid: sources are rewritten; other sources, including existing data: URIs, pass
            // through untouched. The cid: part is stripped to get the repository file name, so
            // cid:logo.png looks up logo.png, and the result is always labelled image/png whatever
            // the stored format.
            if (!string.IsNullOrEmpty(src) && src.StartsWith("cid:"))
            {
                var fileName = src.Replace("cid:", "");
                var content64 = await this.GetBase64FileContent(fileName);
                tag.SetAttributeValue("src", "data:image/png;base64," + content64);
            }
        }

        var newContent = doc.DocumentNode.OuterHtml;

        return newContent;
    }

    private async Task<string> GetBase64FileContent(string fileName)
    {
        return Convert.ToBase64String((await GetFileContent(fileName)));
    }
    private async Task<byte[]> GetFileContent(string fileName)
    {
        var fileResource = context.FileResourceRepository.Get(fileName);

        return await GetFileBytes(fileResource);
    }
    private async Task<byte[]> GetFileContent(Guid fileId)
    {
        var fileResource = context.FileResourceRepository.Get(fileId);

        return await GetFileBytes(fileResource);
    }

    private async Task<byte[]> GetFileBytes(FileResource fileResource)
    {
        var service = new FileResourceService(context);
        var fileInfo = await service.GetFileResource(fileResource);

        return fileInfo.Content;
    }

    private static List<HtmlNode>? GetImages(HtmlDocument document)
    {
        var imageTags = document.DocumentNode.SelectNodes("//img");

        return imageTags?.ToList();
    }

    /// <summary>
    /// Reads FileResource image content to base64 string
    /// </summary>
    public async Task<string> FRGetImageBase64Content(Guid id)
    {
        var content = await GetFileContent(id);
        // Empty file content yields an img tag with an empty data URI instead of attempting to
        // decode an image.
        if (!content.Any()) return "<img src=\"data:image/png;base64,\">";

        var stream = ToStream(content);

        var resizedStream = ResizeImage(stream);

        var content64 = ToBase64(resizedStream);

        return "<img src=\"data:image/png;base64," + content64 + "\">";
    }

    private Stream ToStream(byte[] data)
    {
        return new MemoryStream(data);
    }
    private string ToBase64(Stream stream)
    {
        using MemoryStream ms = new MemoryStream();
        stream.CopyTo(ms);
        return Convert.ToBase64String(ms.ToArray());
    }
    private Stream ResizeImage(Stream data, double maxWidth = 700d)
    {
        using var image = Image.Load(data);

        double width = image.Width;
        double height = image.Height;

        // Downscales proportionally to maxWidth: a 1400x900 image gives quotient 2 and becomes
        // 700x450. Narrower images keep their size but are still re-encoded as PNG, and the int
        // casts truncate fractional pixels.
        if (width > maxWidth)
        {
            double quotient = width / maxWidth;
            width /= quotient;
            height /= quotient;
        }

        image.Mutate(x => x.Resize((int)width, (int)height));
        var stream = new MemoryStream();
        image.Save(stream, new PngEncoder());
        // Rewinds so ToBase64 copies from the start of the encoded data.
        stream.Position = 0;

        return stream;
    }
}
