/*
 * Moves inline images between HTML content and the file API. UploadFiles stores form files in the
 * DIR repository and returns their ids, which ReplaceIssueAttachments then assigns to an issue in
 * place of its earlier content attachments. ReplaceImagesToBase64 turns cid: image sources into
 * base64 data URIs, and FRGetImageBase64Content renders one resized file resource as an img tag.
 * All calls share the ApiContext, dralaDexId and optional access key given at construction.
 */
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Utilities.Others;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.DTO.Core.FileRepository;
using Pelbefen.Web.DTO.Core.FileResource;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using Pelbefen.Web.DTO.HelpDesk.IssueRelation;
using Pelbefen.Web.DTO.HelpDesk.IssueRelation.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueRelationContext;
using SixLabors.ImageSharp.Formats;
using SixLabors.ImageSharp.Formats.Png;
using SixLabors.ImageSharp.Processing;
using System.IO;
using System.Net;
using System.Runtime;
using Path = System.IO.Path;
using SixLabors.ImageSharp;
using System.Net.Mime;

namespace Pelbefen.Web.Console.Services;

public class InlineImageReplacingService
{
    /// <summary>
    /// Null unless given to the constructor; passed with every upload.
    /// </summary>
    readonly string? issueAccessKey;
    readonly Guid dralaDexId;
    readonly IStringLocalizer localizer;
    readonly ApiContext apiContext;

    public InlineImageReplacingService(ApiContext apiContext, Guid dralaDexId, IStringLocalizer localizer, string? issueAccessKey = null)
    {
        this.issueAccessKey = issueAccessKey;
        this.dralaDexId = dralaDexId;
        this.localizer = localizer;
        this.apiContext = apiContext;
    }

    /// <summary>
    /// Uses none of the instance state; the work is done by InlineImageReplacer.
    /// </summary>
    public string ReplaceAllImages(string content, FormFileBag files)
    {
        return new InlineImageReplacer().ReplaceWithLinks(content, files);
    }

    /// <summary>
    /// Uploads run first, so if one throws, the issue's existing attachments are left in place. Old
    /// content-context assignments are then removed one by one before the new ids are assigned with
    /// ContentAttachment set.
    /// </summary>
    public async Task ReplaceIssueAttachments(Guid issueId, FormFileBag files)
    {
        List<Guid> fileAttachmentIds = await UploadFiles(files);

        var issue = await apiContext.Issues.WithRelationAttributeValues().GetAsync(issueId);
        var context = await apiContext.IssueRelationContexts.GetBySystemCodeAsync(IssueAttachmentRelationContextCode.ContentAttachment);

        // Only relations that carry a file and belong to the content-attachment context are
        // removed; other relations on the issue are kept. An issue without relations comes back
        // with none listed.
        var existing = (issue.IssueRelationIssue ?? new()).Where(x => x.FileAttachmentId != null && x.IssueRelationContextId == context.Id);
        foreach (var item in existing)
        {
            await apiContext.Issues.RemoveFileAttachmentAssignmentAsync(issueId, item.FileAttachmentId.Value);
        }


        await apiContext.Issues.AssignFileAttachments(new AssignAttachmentsToIssueCommand
        {
            IssueId = issueId,
            FileAttachmentIds = fileAttachmentIds,
            ContentAttachment = true
        });
    }


    public async Task<string> ReplaceImagesToBase64(string content)
    {
        // Null, empty or whitespace-only content is returned as is, without parsing.
        if (string.IsNullOrWhiteSpace(content)) return content;
        var doc = new HtmlAgilityPack.HtmlDocument();
        doc.LoadHtml(content);
        // GetImages gives null when there is no img tag, so an empty list is used and the HTML is
        // only reserialized.
        var tags = GetImages(doc) ?? new List<HtmlAgilityPack.HtmlNode>();

        foreach (var tag in tags)
        {
            var src = tag.GetAttributeValue("src", "");
            // Only cid: sources are fetched; other sources keep their value. For example,
            // "cid:abc" looks up resource "abc".
            if (!string.IsNullOrEmpty(src) && src.StartsWith("cid:"))
            {
                var fileResource = src.Replace("cid:", "");
                var file = await apiContext.FileResources.GetAsync(fileResource);
                using Stream stream = await file.GetContentStream();
                string base64 = stream.ConvertToBase64();
                // The data URI is labelled image/png whatever format the stored file has.
                tag.SetAttributeValue("src", "data:image/png;base64," + base64);
            }
        }
        return doc.DocumentNode.OuterHtml;
    }


    public async Task<string> FRGetImageBase64Content(Guid Id)
    {

        var file = await apiContext.FileResources.GetAsync(Id);
        using Stream stream = await file.GetContentStream();
        // ResizeImage re-encodes as PNG, so the data URI label below matches the bytes.
        Stream resizedStream = ResizeImage(stream);

        string base64 = resizedStream.ConvertToBase64();
        return "<img src=\"data:image/png;base64," + base64 + "\">";
    }

    public async Task<List<Guid>> UploadFiles(FormFileBag files)
    {
        // A null bag, null Items or an empty list returns an empty list without querying the
        // repository.
        if (files?.Items?.Any() != true) return new List<Guid>();
        // The repository configuration is fetched once and reused for every file in the loop.
        var uploadConfig = await apiContext.FileRepositoryClient.GetByType(Shared.FileRepositoryType.DIR, dralaDexId);
        var Guids = new List<Guid>();
        foreach (var file in files.Items)
        {
            // Each form file is disposed after its upload attempt, even when that attempt throws.
            using (file)
            {
                try
                {
                    var response = await apiContext.FileResources.UploadFile(file.File, uploadConfig.Id, dralaDexId, issueAccessKey);
                    Guids.Add(response.Content.Id);
                    // A 400 response raises a localized message naming the file; any other
                    // unsuccessful response raises a plain exception. Either stops the loop, so
                    // later files are not uploaded while earlier ones stay stored.
                    if (response.StatusCode == HttpStatusCode.BadRequest)
                    {
                        throw new Exception(string.Format(localizer["File {0} is not allowed, check file extension and type."], file.File.Name));
                    }
                    if (response.IsSuccess == false) throw new Exception();
                }
                catch (Exception e)
                {

                    throw e;
                }
            }
        }

        return Guids;
    }

    /// <summary>
    /// HtmlAgilityPack's SelectNodes returns null rather than an empty collection when nothing
    /// matches.
    /// </summary>
    static List<HtmlAgilityPack.HtmlNode>? GetImages(HtmlAgilityPack.HtmlDocument document)
    {
        var imageTags = document.DocumentNode.SelectNodes("//img");
        if (imageTags == null) return null;
        return imageTags.ToList();
    }

    public async Task RemoveFiles(List<Guid> contentAttachmentIds)
    {
        // A null list is ignored; ids are removed in list order, one request each.
        if (contentAttachmentIds == null) return;
        foreach (var resources in contentAttachmentIds)
        {
            await apiContext.FileResources.RemoveFile(resources);
        }
    }


    /// <summary>
    /// Example: a 1400x900 image has factor 2 and becomes 700x450; for 1000x333 the factor is about
    /// 1.43 and the height truncates to 233. Images up to 700 wide keep their size but are still
    /// re-encoded.
    /// </summary>
    Stream ResizeImage(Stream data, double maxWidth = 700)
    {
        using var image = Image.Load(data);

        // Calculate the new dimensions while maintaining the aspect ratio
        double targetWidth = image.Width;
        double targetHeight = image.Height;
        if (targetWidth > maxWidth)
        {
            var scalingfactor = (targetWidth / maxWidth);
            targetWidth = (int)(targetWidth / scalingfactor);
            targetHeight = (int)(targetHeight / scalingfactor);
        }

        // Resize the image while preserving the aspect ratio
        image.Mutate(x => x.Resize((int)targetWidth, (int)targetHeight));

        // Save the resized image to a memory stream
        var memoryStream = new MemoryStream();
        // The returned stream is not disposed here; the caller owns it.
        image.Save(memoryStream, new PngEncoder());

        // Reset the memory stream position to the beginning before returning
        memoryStream.Position = 0; // Ensure the stream is at the start

        return memoryStream;
    }


}
