/*
 * Describes a file attached to an issue, with its content and type.
 */
namespace Pelbefen.Web.DTO.CMDB.Protocol;

public class IssueAttachmentProtocolDto
{
    public System.Guid IssueId { get; set; }
    public string Name { get; set; }
    public string Content { get; set; }
    public string ContentType { get; set; }
    public System.Guid FileId { get; set; }
    /// <summary>
    /// Case-insensitive substring test, so "image/png" or "Image/JPEG" count as images.
    /// </summary>
    public bool IsImage
        => string.IsNullOrEmpty(ContentType) == false && ContentType.ToUpper().Contains("IMAGE");
}
