/*
 * Fills an HTML issue-report template with an issue's data and renders it to PDF bytes.
 * GenerateIssueProtocol loads the template file named by a protocol record through ApiContext and
 * swaps bracketed placeholders for issue fields and generated lists. It then reparses the result
 * and calls ReplaceWithAttachment to inline cid images as base64 data URIs before
 * HtmlToPdfConverter produces the PDF. The static helpers share no state; each call fetches files
 * through the ApiContext it is given.
 */
using HtmlAgilityPack;
using NReco.PdfGenerator;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.DTO.CMDB.Protocol;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.DTO.CMDB.Protocol.Queries;

namespace Pelbefen.Web.Console.Services
{
    public static class HtmlToPdfExtension
    {
        public static async Task ReplaceWithAttachment(this HtmlDocument document, ApiContext apiContext)
        {
            // SelectNodes yields null rather than an empty list when nothing matches, hence the
            // early return.
            var images = document.DocumentNode.SelectNodes("//img[starts-with(@src, 'cid')]");
            if (images == null)
            {
                return;
            }
            foreach (var image in images) 
            {
                var value = image.GetAttributeValue("src", string.Empty);
                // Keeps the text after the last colon, so "cid:logo.png" gives "logo.png"; without
                // a colon, LastIndexOf returns -1 and the whole value is used.
                var fileNameValue = value.Substring(value.LastIndexOf(":") + 1);
                var content = await GetFileContentAsync(fileNameValue, apiContext);
                var fileBase64Value = content != null ? Convert.ToBase64String(content) : null;

                if (!string.IsNullOrEmpty(fileBase64Value))
                {
                    // The MIME type written is always image/png; an image whose fetched content is
                    // empty keeps its cid source.
                    image.SetAttributeValue("src", "data:image/png;base64," + fileBase64Value);
                }
            }
        }
        private static async Task<byte[]> GetFileContentAsync(string fileName, ApiContext apiContext) 
        {
            var fileResponse = await apiContext.FileResources.GetAsync(fileName);
            // Buffers the whole file response in memory and returns it as one array.
            using var ms = new MemoryStream();
            (await fileResponse.GetContentStream()).CopyTo(ms);
            return ms.ToArray();
        }
        public static string StreamToString(Stream stream)
        {
            // Rewinds first, so the stream must be seekable; the content is decoded as UTF-8.
            stream.Position = 0;
            using StreamReader reader = new StreamReader(stream, Encoding.UTF8);
            return reader.ReadToEnd();
        }
    }
    public class CustomProtocolService
    {
        public async Task<byte[]> GenerateIssueProtocol(IssueProtocolDto issue, ApiContext apiContext, Guid protocolId)
        {
            // The protocol record supplies the id of its HTML template file.
            var protocol = await apiContext.ProtocolClient.GetAsync(protocolId);
            var file = apiContext.FileResources.GetAsync(protocol.ReportFileId.GetValueOrDefault()).Result;
            var reportHtmlStream = await file.GetContentStream();
            var reportHtmlText = HtmlToPdfExtension.StreamToString(reportHtmlStream);
            var htmlDoc = new HtmlDocument();
            htmlDoc.LoadHtml(reportHtmlText);

            // ParsedText is the text that was given to LoadHtml, so placeholders are replaced in
            // the raw template string.
            var templateHtml = htmlDoc.ParsedText;

            // Each Replace swaps every occurrence of its placeholder; fields are HTML-encoded, and
            // the ?? string.Empty guards turn missing names into empty text.
            templateHtml = templateHtml.Replace( "[Issues.Number]", WebUtility.HtmlEncode(issue.Number));
            templateHtml = templateHtml.Replace("[Issues.CommunicationChannelName]", WebUtility.HtmlEncode(issue.CommunicationChannelName));
            templateHtml = templateHtml.Replace("[Issues.CreatedDate]", WebUtility.HtmlEncode(issue.CreatedDate.ToString()));
            templateHtml = templateHtml.Replace("[Issues.Subject]", WebUtility.HtmlEncode(issue.Subject));
            templateHtml = templateHtml.Replace("[Issues.IssueCategoryName]", WebUtility.HtmlEncode(issue.IssueCategoryName));
            templateHtml = templateHtml.Replace("[Issues.IssueStatusName]", WebUtility.HtmlEncode(issue.IssueStatusName ?? string.Empty));
            templateHtml = templateHtml.Replace("[Issues.IssuePriorityName]", WebUtility.HtmlEncode(issue.IssuePriorityName ?? string.Empty));
            templateHtml = templateHtml.Replace("[Issues.IssueImpactName]", WebUtility.HtmlEncode(issue.IssueImpactName ?? string.Empty));
            templateHtml = templateHtml.Replace("[Issues.IssueUrgencyName]", WebUtility.HtmlEncode(issue.IssueUrgencyName ?? string.Empty));
            templateHtml = templateHtml.Replace("[Issues.ReporterFullName]", WebUtility.HtmlEncode(issue.ReporterFullName ?? string.Empty));
            templateHtml = templateHtml.Replace("[Issues.AuthorFullName]", WebUtility.HtmlEncode(issue.AuthorFullName ?? string.Empty));
            templateHtml = templateHtml.Replace("[Issues.AssigneeGroupName]", WebUtility.HtmlEncode(issue.AssigneeGroupName ?? string.Empty));
            templateHtml = templateHtml.Replace("[Issues.AssigneePersonNames]", WebUtility.HtmlEncode(issue.AssigneePersonNames));
            // Description is inserted as it stands, without encoding, so its markup is kept in the
            // report.
            templateHtml = templateHtml.Replace("[Issues.Description]", issue.Description ?? string.Empty);

            StringBuilder sb = new StringBuilder();
            if (issue.Attachments != null)
            {
                foreach (var attachment in issue.Attachments)
                {
                    // Each attachment name becomes an li element; the template supplies the
                    // surrounding list.
                    sb.Append($"<li>{WebUtility.HtmlEncode(attachment.Name)}</li>");
                }
            }
            templateHtml = templateHtml.Replace("[Issues.Attachments.Name]", sb.ToString());

            StringBuilder sb2 = new StringBuilder();
            if (issue.Comments != null)
            {
                foreach (var comment in issue.Comments)
                {
                    sb2.Append("<div class=\"comment\" style=\"clear: both;\">");
                    sb2.Append($"<div style=\"width: 50%; float: left; font-weight: bold; font-style: italic;\">{WebUtility.HtmlEncode(comment.AuthorName)}</div>");
                    sb2.Append($"<div style=\"width: 50%; float: right; font-style: italic; text-align: right;\">{WebUtility.HtmlEncode(comment.CreatedDate.ToString())}</div>");
                    sb2.Append($"<div style=\"width: 100%; float: left; text-align: left;\">{comment.Content}</div>");
                    sb2.Append("</div>");
                }
            }
            // Comments use the singular token [Issue.Comments], unlike the other placeholders;
            // each comment's content, like Description, is inserted without encoding.
            templateHtml = templateHtml.Replace("[Issue.Comments]", sb2.ToString());
            // Uses server local time in the current culture's default format, the same format the
            // issue dates use.
            templateHtml = templateHtml.Replace("[Date]", DateTime.Now.ToString());
            HtmlDocument replacedDoc = new HtmlDocument();
            // The filled text is parsed again so ReplaceWithAttachment can find every image node,
            // including any that come from Description or comment content.
            replacedDoc.LoadHtml(templateHtml);
            await replacedDoc.ReplaceWithAttachment(apiContext);
            var replacedText = replacedDoc.DocumentNode.InnerHtml;

            var pdfConverter = new HtmlToPdfConverter();
            var pdEbytes = pdfConverter.GeneratePdf(replacedText);
            return pdEbytes;
        }

    }
}
