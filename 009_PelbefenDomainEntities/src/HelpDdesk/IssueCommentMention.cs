/*
 * Records a person mentioned in an issue comment, with the comment id, the person and the creation
 * time.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Users;

namespace Pelbefen.Domain.Entities.HelpDdesk;

public class IssueCommentMention : BaseModel
{
    public IssueCommentMention()
    {
    }

    public Guid IssueCommentId { get; set; }

    public Guid PersonId { get; set; }
    public Person Person { get; set; }

    public DateTime CreatedDate { get; set; }
}
