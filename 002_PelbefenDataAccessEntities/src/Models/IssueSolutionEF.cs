/*
 * Links an issue to a knowledge base post, with an optional creation date. Both keys are nullable,
 * so GetIssueId can return null.
 */
using System;
using Pelbefen.DataAccess.Entities.ModelPartials;
#nullable enable
namespace Pelbefen.DataAccess.Entities.Models
{
    public partial class IssueSolutionEF : HorizonEntityBase, IIssueUpdatingComponent
    {
        public Guid? IssueId { get; set; }
        public Guid? KnowledgeBasePostId { get; set; }
        public DateTime? CreatedDate { get; set; }
        public IssueEF? Issue { get; set; }

        public KnowledgeBasePostEF? KnowledgeBasePost { get; set; }
        public Guid? GetIssueId() => IssueId;
    }
}
