/*
 * Links one issue comment to one file resource by id and navigation, with a ContentAttachment
 * flag.
 */
using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.HelpDdesk;

public class IssueCommentAttachment : BaseModel
{
    public Guid IssueCommentId { get; set; }
    public FileResource FileResource { get; set; }
    public Guid FileResourceId { get; set; }

    public bool ContentAttachment { get; set; }
}
