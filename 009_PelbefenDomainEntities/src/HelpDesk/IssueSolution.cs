/*
 * Links an issue to the knowledge base post recorded as its solution, with optional keys and a
 * creation time.
 */
using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.HelpDesk
{
    public class IssueSolution : BaseModel
    {
        public Guid? IssueId { get; set; }
        public Guid? KnowledgeBasePostId { get; set; }

        public KnowledgeBasePost? KnowledgeBasePost { get; set; }
        public DateTime? CreatedDate { get; set; }
    }
}
