namespace Pelbefen.Web.DTO.Core.FileResource.Queries;

public class GetFileResourceByIssueIdListQuery : BaseListQuery
{
    public Guid IssueId { get; set; }

    /// <summary>
    /// If a file resource is also a content attachment, it wil be omitted from the response
    /// </summary>
    public bool OmmitContentAttachments { get; set; }

    /// <summary>
    /// Only content attachments will be included in the response
    /// </summary>
    public bool OnlyContentAttachments { get; set; }

    public bool IncludeIssueCommentAttachments { get; set; }
}
