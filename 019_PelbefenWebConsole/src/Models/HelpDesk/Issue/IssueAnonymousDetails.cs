using Pelbefen.Web.Console.Models.HelpDesk.IssueComment;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue
{
    /// <summary>
    /// Anonymous portal view of one issue, opened with its access key: the issue, its comments and
    /// the form for a new anonymous comment.
    /// </summary>
    public class IssueAnonymousDetails
    {
        public Guid DralaDexId { get; set; }

        public Guid IssueId { get; set; }

        public string Subject { get; set; }

        public string Description { get; set; }

        public string AccessKey { get; set; }

        public IssueVM Issue { get; set; }

        public List<IssueCommentVM> Comments { get; set; }

        public IssueAnonymousCommentFormVM CommentForm { get; set; }
    }
}
