/*
 * Metadata of a file resource without its content: name, content type, an int ContentLength,
 * creation date, a content-attachment flag and an IssueAttachmentSource.
 */
using Pelbefen.Shared.Helpdesk;

namespace Pelbefen.Web.DTO.Core.FileResource;

public class FileResourceDto
{
    public Guid Id { get; set; }

    public string? Name { get; set; }

    public string? ContentType { get; set; }

    public int ContentLength { get; set; }

    public bool ContentAttachment { get; set; }

    public DateTime? CreatedDate { get; set; }

    public IssueAttachmentSource AttachmentSource { get; set; }
}
