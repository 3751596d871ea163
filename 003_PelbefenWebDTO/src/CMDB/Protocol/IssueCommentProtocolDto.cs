/*
 * Carries one issue comment, in stored and plain-text form, with its author, internal flag and
 * creation time.
 */
namespace Pelbefen.Web.DTO.CMDB.Protocol;

public class IssueCommentProtocolDto
{
    public System.Guid IssueId { get; set; }
    public string Content { get; set; }
    public string ContentPlainText { get; set; }
    public string AuthorName { get; set; }
    public bool IsInternalEntry { get; set; }
    public System.DateTime CreatedDate { get; set; }
}
