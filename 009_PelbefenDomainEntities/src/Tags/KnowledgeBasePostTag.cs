/*
 * Joins a knowledge base post to a tag, keeping both the Id and the object for each side.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDesk;

namespace Pelbefen.Domain.Entities.Tags
{
    public class KnowledgeBasePostTag : BaseModel
    {
        public Guid KnowledgeBasePostId { get; set; }
        public KnowledgeBasePost KnowledgeBasePost { get; set; }

        public Guid TagId { get; set; }
        public Tag Tag { get; set; }
    }
}
